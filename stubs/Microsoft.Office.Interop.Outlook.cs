// Stand-in for Microsoft.Office.Interop.Outlook (Outlook's interop assembly, not served here):
// only the interfaces and the enum the program calls, with no implementation. The program creates
// Outlook through COM (Marshal.GetTypeFromCLSID / Activator.CreateInstance), which Mono lacks, so
// "add the PST to Outlook" fails at creation and ends in the program's own catch.
using System.Collections;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlStoreType { olStoreDefault = 1, olStoreUnicode = 2, olStoreANSI = 3 }

    public interface Application
    {
        NameSpace GetNamespace(string Type);
    }

    public interface NameSpace
    {
        void AddStoreEx(object Store, OlStoreType Type);
        Folders Folders { get; }
    }

    public interface Folders : IEnumerable { }

    public interface MAPIFolder
    {
        string FolderPath { get; }
    }
}
