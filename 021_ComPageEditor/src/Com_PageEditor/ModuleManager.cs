/*
 * Keeps a static registry of module nodes, keyed by lowercased plugin key, which callers fill with
 * RegistModules and read through GetModules.
 */
using System;
using System.Collections.Generic;
using Any;

namespace Com_PageEditor
{
    public class ModuleManager
    {
        static Dictionary<string, ModuleNode> _Modules = new Dictionary<string, ModuleNode>();
        public static void RegistModules(string pluginKey, ModuleNode moduleNode)
        {

            // Keys that differ only by case collide, and the first registration is kept.
            if (!_Modules.ContainsKey(pluginKey.ToLower()))
            {
                _Modules.Add(pluginKey.ToLower(), moduleNode);
            }

        }
        public static Dictionary<string, ModuleNode> GetModules()
        {
            return _Modules;
        }
    }
}
