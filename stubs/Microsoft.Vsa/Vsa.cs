// Stand-in for the script engine interfaces of JScript .NET (Microsoft.Vsa), which Mono lacks: the
// members that PinicolaGui's JScriptAdapter calls. The engine itself is Microsoft.JScript.Vsa.VsaEngine
// (VsaEngine.cs beside this file).
using System;

namespace Microsoft.Vsa
{
    public enum VsaItemType
    {
        Reference,
        AppGlobal,
        Code
    }

    public enum VsaItemFlag
    {
        None
    }

    public class VsaException : Exception
    {
        public VsaException(string message) : base(message)
        {
        }

        public VsaException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public interface IVsaItem
    {
        string Name { get; }
    }

    public interface IVsaReferenceItem : IVsaItem
    {
        string AssemblyName { get; set; }
    }

    public interface IVsaCodeItem : IVsaItem
    {
        string SourceText { get; set; }
    }

    public interface IVsaGlobalItem : IVsaItem
    {
        string TypeString { get; set; }
    }

    public interface IVsaItems
    {
        IVsaItem CreateItem(string name, VsaItemType itemType, VsaItemFlag itemFlag);
    }

    public interface IVsaError
    {
        IVsaItem SourceItem { get; }
        int Line { get; }
        string Description { get; }
    }

    /// <summary>
    /// The host's side: global objects by name, and compile errors.
    /// </summary>
    public interface IVsaSite
    {
        object GetEventSourceInstance(string itemName, string eventSourceName);
        object GetGlobalInstance(string name);
        void Notify(string notify, object info);
        bool OnCompilerError(IVsaError error);
        void GetCompiledState(out byte[] pe, out byte[] debugInfo);
    }

    public interface IVsaEngine
    {
        string RootMoniker { get; set; }
        IVsaSite Site { get; set; }
        string RootNamespace { get; set; }
        bool GenerateDebugInfo { get; set; }
        IVsaItems Items { get; }
        void InitNew();
        bool Compile();
        void Run();
    }
}
