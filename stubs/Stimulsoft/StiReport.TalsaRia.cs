// Stand-in for Stimulsoft Reports (see shared/design.md §2): the members 006 TalsaRia adds to StiReport,
// saving a template to a file (cheque template import/export). Variables given by value: StiDictionary.cs.
using System.IO;

namespace Stimulsoft.Report
{
    public partial class StiReport
    {
        public void Save(string path)
        {
            File.WriteAllBytes(path, SaveToByteArray());
        }
    }
}
