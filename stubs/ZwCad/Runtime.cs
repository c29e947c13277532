// Stand-in for ZWCAD's .NET API (ZWCAD is not rebuilt): command registration, plug-in entry and errors.
using System;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZwSoft.ZwCAD.Runtime
{
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) { GlobalName = globalName; }
        public string GlobalName { get; }
    }

    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    public enum ErrorStatus { OK, InvalidInput, AmbiguousOutput }

    public class Exception : System.Exception
    {
        public Exception(ErrorStatus status) : base(status.ToString()) { ErrorStatus = status; }
        public ErrorStatus ErrorStatus { get; }
    }
}
