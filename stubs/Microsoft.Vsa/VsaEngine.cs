// Stand-in for JScript .NET's engine (Microsoft.JScript.Vsa.VsaEngine), which Mono lacks. Code items are
// JavaScript run by the Jint package: Compile parses them and reports syntax errors to the site's
// OnCompilerError; Run executes them in order on one Jint engine, with each global item bound to the
// site's GetGlobalInstance and the types of the referenced assemblies reachable through importNamespace.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Acornima;
using Acornima.Ast;
using Jint;
using Jint.Runtime;
using Microsoft.Vsa;

namespace Microsoft.JScript.Vsa
{
    /// <summary>
    /// Items are kept in creation order. Compile keeps the parsed code items only when every one
    /// parses, and CreateItem drops that result, so Run throws until Compile succeeds after the
    /// last item is added. Run builds a fresh Jint engine on each call and loads each reference by
    /// its file name without the extension.
    /// </summary>
    public class VsaEngine : IVsaEngine, IVsaItems
    {
        private ArrayList items = new ArrayList();
        private ArrayList compiled;
        private Engine engine;

        /// <summary>
        /// This stub stores these four properties but never reads them, whereas JScript .NET's
        /// engine uses RootNamespace and GenerateDebugInfo when it compiles.
        /// </summary>
        public string RootMoniker { get; set; }
        public IVsaSite Site { get; set; }
        public string RootNamespace { get; set; }
        public bool GenerateDebugInfo { get; set; }

        public IVsaItems Items
        {
            get { return this; }
        }

        public void InitNew()
        {
            if (Site == null)
                throw new VsaException("The engine has no site.");
        }

        public IVsaItem CreateItem(string name, VsaItemType itemType, VsaItemFlag itemFlag)
        {
            foreach (Item item in items)
                if (string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase))
                    throw new VsaException("An item named '" + name + "' already exists.");
            Item created = new Item(name, itemType);
            items.Add(created);
            compiled = null;
            return created;
        }

        /// <summary>
        /// Parses every code item; each syntax error goes to the site. False when any item failed.
        /// </summary>
        public bool Compile()
        {
            ArrayList scripts = new ArrayList();
            bool ok = true;
            foreach (Item item in items)
            {
                if (item.ItemType != VsaItemType.Code)
                    continue;
                try
                {
                    scripts.Add(new object[] { item, Engine.PrepareScript(item.SourceText ?? string.Empty, item.Name) });
                }
                catch (ScriptPreparationException e)
                {
                    ParseErrorException error = (ParseErrorException)e.InnerException;
                    ok = false;
                    if (!Site.OnCompilerError(new Error(item, error.LineNumber, error.Description)))
                        break;
                }
            }
            compiled = ok ? scripts : null;
            return ok;
        }

        public void Run()
        {
            if (compiled == null)
                throw new VsaException("The engine has not been compiled.");

            ArrayList assemblies = new ArrayList();
            foreach (Item item in items)
                if (item.ItemType == VsaItemType.Reference)
                    assemblies.Add(Assembly.Load(Path.GetFileNameWithoutExtension(item.AssemblyName ?? item.Name)));
            engine = new Engine(options => options.AllowClr((Assembly[])assemblies.ToArray(typeof(Assembly))));
            foreach (Item item in items)
                if (item.ItemType == VsaItemType.AppGlobal)
                    engine.SetValue(item.Name, Site.GetGlobalInstance(item.Name));

            foreach (object[] script in compiled)
            {
                Prepared<Script> prepared = (Prepared<Script>)script[1];
                try
                {
                    engine.Execute(in prepared);
                }
                catch (JavaScriptException e)
                {
                    throw new VsaException(((Item)script[0]).Name + "(" + e.Location.Start.Line + "): " + e.Message, e);
                }
            }
        }

        private class Item : IVsaReferenceItem, IVsaCodeItem, IVsaGlobalItem
        {
            public Item(string name, VsaItemType itemType)
            {
                Name = name;
                ItemType = itemType;
            }

            public string Name { get; private set; }
            public VsaItemType ItemType { get; private set; }
            public string AssemblyName { get; set; }
            public string SourceText { get; set; }
            public string TypeString { get; set; }
        }

        private class Error : IVsaError
        {
            public Error(IVsaItem sourceItem, int line, string description)
            {
                SourceItem = sourceItem;
                Line = line;
                Description = description;
            }

            public IVsaItem SourceItem { get; private set; }
            public int Line { get; private set; }
            public string Description { get; private set; }
        }
    }
}
