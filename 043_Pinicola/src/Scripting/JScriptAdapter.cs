/*
 * Wraps a JScript VSA engine so the host can register assembly references, named source texts and
 * host objects, then compile and run them. Each source text is stored under a generated internal
 * name, and a map back to the caller's name lets compiler errors be logged under that name. Global
 * objects are kept in a table that the engine reads through GetGlobalInstance. The expected order
 * is: construct, add items, Compile, then Run. VSA failures while adding, compiling or running are
 * rethrown as JScriptException.
 */
using Microsoft.JScript.Vsa;
using Microsoft.Vsa;
using System.Collections;
using System.Reflection;
using log4net;

namespace Pinicola.Scripting
{
  public class JScriptAdapter: IVsaSite
  {
    private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
    private IVsaEngine scriptEngine;
    /// <summary>
    /// Maps each generated internal item name to the name given to AddSourceCode; its count also
    /// tells Compile and Run whether any source exists.
    /// </summary>
    private Hashtable sourceNames = new Hashtable();
    /// <summary>
    /// Holds objects from AddGlobalObject under the same name given to the engine, so
    /// GetGlobalInstance can return them when the engine asks.
    /// </summary>
    private Hashtable globalObjects= new Hashtable();
    private int sourceNameId = 0;

    //--------------------------------------------------------------------
    public JScriptAdapter(string rootNamespace)
    {
      scriptEngine = new VsaEngine();
      // The moniker and Site are assigned before InitNew, which needs them; the root namespace and
      // debug flag are set after it.
      scriptEngine.RootMoniker = @"pinicola://script";
      scriptEngine.Site = this;
      scriptEngine.InitNew();
      scriptEngine.RootNamespace = rootNamespace;
      scriptEngine.GenerateDebugInfo = true;
    }
    //--------------------------------------------------------------------
    #region IVsaSite Members

    public object GetEventSourceInstance(string itemName, string eventSourceName)
    {
      return null;
    }

    public object GetGlobalInstance(string name)
    {
      // Gives null for a name that was never added, because Hashtable indexing returns null for a
      // missing key.
      return globalObjects[name];
    }

    public void Notify(string notify, object info)
    {
    }

    public bool OnCompilerError(IVsaError e)
    {
      string sourceName = e.SourceItem.Name;
      // Error items carry the generated names, so this translates back to the caller's name and
      // keeps the internal name if no mapping is found.
      string item = (string)sourceNames[sourceName];
      if (item != null)
        sourceName = item;

      log.Error(string.Format("Ошибка компиляции JScript: {0}({1}): {2}",
        sourceName,
        e.Line,
        e.Description));
      
      return true;
    }

    public void GetCompiledState(out byte[] pe, out byte[] debugInfo)
    {
      pe = null;
      debugInfo = null;
    }

    #endregion
    //--------------------------------------------------------------------
    public void AddAssemblyReference(string assemblyName)
    {
      try
      {
        IVsaReferenceItem referenceItem;
        referenceItem = (IVsaReferenceItem)
          scriptEngine.Items.CreateItem(assemblyName,
          VsaItemType.Reference,
          VsaItemFlag.None);

        referenceItem.AssemblyName = assemblyName;
      }
      catch (VsaException e)
      {
        throw new JScriptException(@"Ошибка добавления ссылки на сборку '" + assemblyName + @"'", e);
      }
    }
    //--------------------------------------------------------------------
    public void AddSourceCode(string name, string sourceText)
    {
      try
      {
        // Post-increment yields SourceCode_0, SourceCode_1 and so on, so repeated caller names
        // never collide in the engine or in sourceNames.
        string internalName = @"SourceCode_" + sourceNameId++;
        IVsaCodeItem codeItem;
        codeItem = (IVsaCodeItem)
          scriptEngine.Items.CreateItem(internalName, VsaItemType.Code, VsaItemFlag.None);
        codeItem.SourceText = sourceText;
        sourceNames.Add(internalName, name);
      }
      catch (VsaException e)
      {
        throw new JScriptException(@"Ошибка добавления исходного кода с идентификатором '" + name + @"'", e);
      }
    }
    //--------------------------------------------------------------------
    public void AddGlobalObject(string name, object reference)
    {
      try
      {
        IVsaGlobalItem globalItem;

        globalItem = (IVsaGlobalItem)
          scriptEngine.Items.CreateItem(name, VsaItemType.AppGlobal, VsaItemFlag.None);

        // The engine gets only the type name here, and the instance itself is handed over later
        // through GetGlobalInstance. A null reference throws NullReferenceException here, which
        // the VsaException handler does not catch.
        globalItem.TypeString = reference.GetType().FullName;
        globalObjects.Add(name, reference);
      }
      catch (VsaException e)
      {
        throw new JScriptException(@"Ошибка добавления глобального объекта с идентификатором '" + name + @"'", e);
      }

    }
    //--------------------------------------------------------------------
    public void Compile()
    {
      try
      {
        // When no source has been added, the engine is not compiled, so references and globals on
        // their own trigger no engine call.
        if (sourceNames.Count>0)
          scriptEngine.Compile();
      }
      catch (VsaException e)
      {
        throw new JScriptException(@"Ошибка компиляции", e);
      }

    }
    //--------------------------------------------------------------------
    public void Run()
    {
      try
      {
        if (sourceNames.Count>0)
          scriptEngine.Run();
      }
      catch (VsaException e)
      {
        throw new JScriptException(@"Ошибка запуска исполнения глобального кода", e);
      }

    }
    //--------------------------------------------------------------------
  }
}
