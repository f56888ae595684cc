/*
 * Keeps a static registry of module nodes keyed by lower-cased plugin key: RegistModules adds
 * entries under syncRoot, and GetModules hands back the dictionary itself.
 */
using System;
using System.Collections.Generic;
using Any;

namespace Mod_Common
{
    public class ModuleManager
    {
        private static readonly object syncRoot = new object();

        /// <summary>
        /// 将返回LocalPluginKey.All的键值对
        /// </summary>
        private static Dictionary<string, ModuleNode> _moduleNodes = new Dictionary<string, ModuleNode>();

        /// <summary>
        /// 载入Any框架内加载的模块插件节点
        /// </summary>
        public static void RegistModules(string pluginKey,ModuleNode moduleNode)
        {
            lock (syncRoot)
            {
                if (_moduleNodes == null)
                {
                    throw new Exception("模块操作尚没有操作对象。");
                }
                // Keys are lower-cased, so "Foo" and "FOO" share one entry; a repeated key keeps
                // the first node and ignores later ones, and a null pluginKey throws from ToLower.
                if (!_moduleNodes.ContainsKey(pluginKey.ToLower()))
                {
                    _moduleNodes.Add(pluginKey.ToLower(), moduleNode);
                }
            }
        }

        public static Dictionary<string, ModuleNode> GetModules()
        {
            Dictionary<string, ModuleNode> modules;
            lock (syncRoot)
            {
                // The lock guards only this reference read; callers receive the shared dictionary
                // rather than a copy.
                modules = _moduleNodes;
            }
            return modules;
        }
    }
}
