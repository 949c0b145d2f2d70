// Stand-in for Stimulsoft Reports (see shared/design.md §2): the members 006 TalsaRia adds to StiReport,
// loading a template from a file and saving it to one (cheque template import/export).
using System.IO;

namespace Stimulsoft.Report
{
    public partial class StiReport
    {
        public void Load(string path)
        {
            Load(File.ReadAllBytes(path));
        }

        public void Save(string path)
        {
            File.WriteAllBytes(path, SaveToByteArray());
        }
    }
}
