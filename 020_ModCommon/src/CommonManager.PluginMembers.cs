/*
 * Exposes the manager's plugin members: a display name looked up by key in a language map, plus
 * empty install, update, uninstall and dispose hooks. Name and GetNodeName build a new LanguageMap
 * on each call.
 */
using System;
using Any;
using Any.Engine;
using Any.Model;

namespace Mod_Common
{
    public partial class CommonManager : ILang, IMod, IPlugin, IDisposable
    {  
        #region Implement of Interface : IPlugin
       
        public string Name
        {
            get
            {
                // A missing key gives an empty name, and a failed lookup throws.
                return GetNodeName("mod.common.tag.name");
            }
        }

        public void Update(string version)
        {
        }

        public void Install()
        {

        }

        public void Uninstall()
        {

        }

        public void SetCulture(string lang)
        {
            LanguageMap lm = new LanguageMap(lang);
        }

        public string GetNodeName(string nodeKey)
        {   
            try
            {
                LanguageMap lm=new LanguageMap();
                // Find runs only on a non-empty list; otherwise node stays null.
                var node = lm.GetList().Count != 0 ? lm.GetList().Find(delegate(LangNode nd) { return nd.Key == nodeKey; }) : null;
                return node == null ? string.Empty : node.Name;
            }
            catch
            {
                // Any failure becomes a new exception naming the key, without the original as
                // inner exception.
                throw new Exception(string.Format("语言节：{0}没有定义名称", nodeKey)); 
            }        
        }

        public LangList GetNodeList()
        {
            // Callers must handle a null list.
            return null;
        }
        #endregion GetNodeName

        ~CommonManager()
        {             
        }
        #region  IDispose Method Implement

        public void Dispose()
        {
        }       
        #endregion
        
    }
}
