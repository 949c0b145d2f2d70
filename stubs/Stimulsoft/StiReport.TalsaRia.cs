// Stand-in for Stimulsoft Reports: the members 006 TalsaRia adds to StiReport,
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

namespace Stimulsoft.Report.Dictionary
{
    public partial class StiDictionary
    {
        /// <summary>The data sources as a data set schema (one table per source, with its columns) under the given name.</summary>
        public System.Data.DataSet ExportXMLSchema(string name)
        {
            System.Data.DataSet ds = new System.Data.DataSet(name);
            foreach (StiDataSource source in DataSources.Items)
            {
                System.Data.DataTable table = ds.Tables.Add(source.Name);
                foreach (StiDataColumn c in source.Columns)
                    table.Columns.Add(c.Name, c.Type ?? typeof(string));
            }
            return ds;
        }
    }
}
