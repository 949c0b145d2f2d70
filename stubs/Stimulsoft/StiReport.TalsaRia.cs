// Stand-in for Stimulsoft Reports (see shared/design.md §2): the members 006 TalsaRia adds to StiReport,
// saving a template to a file (cheque template import/export) and variables given by value (payment slips).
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

namespace Stimulsoft.Report.Dictionary
{
    public partial class StiVariablesCollection
    {
        /// <summary>A variable holding a value (its type is the value's).</summary>
        public void Add(string name, object value)
        {
            Add(new StiVariable(string.Empty, name, value == null ? typeof(string) : value.GetType()) { ValueObject = value });
        }
    }
}
