// Stand-in for the Stimulsoft Reports engine (not served by any registry):
// the StiReport members that SyraNor (Cheque.ImprimirCheque) and GoRelatorio call. A template
// (.mrt) is read and written in its plainest XML form: the report name, the dictionary's data
// sources with their columns, the variables, and the text components of the pages. Render lays out
// the page texts once per row of the first data source, with {Source.Column} and {Variable}
// replaced by the registered values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Stimulsoft.Report.Dictionary;

namespace Stimulsoft.Report
{
    public partial class StiReport : IDisposable
    {
        private StiDictionary dictionary;
        private DataSet registeredData;

        public StiReport()
        {
            dictionary = new StiDictionary();
            ReportName = "Report";
            PageTexts = new List<string>();
            RenderedLines = new List<string>();
        }

        public string ReportName { get; set; }

        /// <summary>Texts of the page components, in page order.</summary>
        public List<string> PageTexts { get; private set; }

        /// <summary>Lines laid out by the last Render.</summary>
        public List<string> RenderedLines { get; private set; }

        public bool IsModified { get; set; }

        public StiDictionary Dictionary { get { return dictionary; } }

        public StiDataSourcesCollection DataSources { get { return dictionary.DataSources; } }

        public void Load(byte[] bytes)
        {
            using (var ms = new MemoryStream(bytes))
            {
                XElement root = XElement.Load(ms);
                ReportName = (string)root.Element("ReportName") ?? "Report";
                dictionary = new StiDictionary();
                XElement dic = root.Element("Dictionary");
                if (dic != null)
                {
                    foreach (XElement ds in dic.Element("DataSources")?.Elements() ?? Enumerable.Empty<XElement>())
                    {
                        var source = new StiDataSource((string)ds.Element("Name") ?? ds.Name.LocalName, (string)ds.Element("NameInSource") ?? "");
                        foreach (XElement col in ds.Element("Columns")?.Elements("value") ?? Enumerable.Empty<XElement>())
                        {
                            string[] p = col.Value.Split(',');
                            source.Columns.Add(new StiDataColumn(p[0], p.Length > 1 ? Type.GetType(p[1]) ?? typeof(string) : typeof(string)));
                        }
                        dictionary.DataSources.Add(source);
                    }
                    foreach (XElement v in dic.Element("Variables")?.Elements("value") ?? Enumerable.Empty<XElement>())
                    {
                        // Category,Name,Alias,Type,Value
                        string[] p = v.Value.Split(',');
                        var variable = new StiVariable(p[0], p[1], Type.GetType(p.Length > 3 ? p[3] : "") ?? typeof(string));
                        if (p.Length > 4 && p[4] != "") variable.ValueObject = p[4];
                        dictionary.Variables.Add(variable);
                    }
                }
                PageTexts = root.Element("Pages")?.Descendants("Text").Select(t => t.Value).ToList() ?? new List<string>();
                if (root.Element("Pages") != null) LerPaginas(root);
            }
            IsModified = false;
        }

        public byte[] SaveToByteArray()
        {
            var root = new XElement("StiSerializer",
                new XAttribute("version", "1.02"), new XAttribute("type", "Net"), new XAttribute("application", "StiReport"),
                new XElement("Dictionary",
                    new XElement("DataSources", dictionary.DataSources.Items.Select(s =>
                        new XElement(s.Name,
                            new XElement("Name", s.Name),
                            new XElement("NameInSource", s.NameInSource),
                            new XElement("Columns", s.Columns.Select(c => new XElement("value", c.Name + "," + c.Type.FullName)))))),
                    new XElement("Variables", dictionary.Variables.Cast<StiVariable>().Select(v =>
                        new XElement("value", string.Join(",", v.Category, v.Name, v.Name, v.Type.FullName,
                            v.ValueObject is string ? (string)v.ValueObject : "")))))
                ,
                new XElement("Pages", new XElement("Page1", PageTexts.Select(t => new XElement("Text", t)))),
                new XElement("ReportName", ReportName));
            using (var ms = new MemoryStream())
            {
                root.Save(ms);
                return ms.ToArray();
            }
        }

        /// <summary>Registers the data that Render lays out (the copy flag is accepted as is).</summary>
        public void RegData(DataSet dataSet, bool copy)
        {
            registeredData = dataSet;
        }

        /// <summary>
        /// The showProgress argument is ignored here, while Stimulsoft shows a progress window
        /// during rendering when it is true. Rows come from the first data source whose name
        /// matches a registered table, else the data set's first table; with no such table the page
        /// texts are laid out once with no row.
        /// </summary>
        public void Render(bool showProgress)
        {
            RenderedLines = new List<string>();
            DataTable first = null;
            if (registeredData != null)
            {
                foreach (StiDataSource s in dictionary.DataSources.Items)
                {
                    first = registeredData.Tables.Contains(s.Name) ? registeredData.Tables[s.Name] : null;
                    if (first != null) break;
                }
                if (first == null && registeredData.Tables.Count > 0) first = registeredData.Tables[0];
            }
            IEnumerable<DataRow> rows = first != null ? first.Rows.Cast<DataRow>() : new DataRow[] { null };
            foreach (DataRow row in rows)
                foreach (string text in PageTexts)
                    RenderedLines.Add(Regex.Replace(text, @"\{([^{}]+)\}", m => Valor(m.Groups[1].Value, first, row)));
        }

        /// <summary>
        /// Only two forms are replaced: "Table.Column", matched case-insensitively against the
        /// chosen table's name, and a plain variable name (for example "{Empresa}" gives that
        /// variable's value). Any other text in braces is left as written, while Stimulsoft
        /// evaluates the braces as a full expression.
        /// </summary>
        private string Valor(string expressao, DataTable tabela, DataRow row)
        {
            string[] p = expressao.Split('.');
            if (p.Length == 2 && tabela != null && row != null && tabela.Columns.Contains(p[1])
                && string.Equals(p[0], tabela.TableName, StringComparison.OrdinalIgnoreCase))
                return Convert.ToString(row[p[1]]);
            StiVariable v = dictionary.Variables[expressao];
            return v != null ? Convert.ToString(v.ValueObject) : "{" + expressao + "}";
        }

        /// <summary>Nothing to release: the registered data stays, so a report handed on still renders it when exported later.</summary>
        public void Dispose()
        {
        }
    }
}

namespace Stimulsoft.Report.Dictionary
{
    public partial class StiDictionary
    {
        public StiDictionary()
        {
            DataSources = new StiDataSourcesCollection();
            Variables = new StiVariablesCollection();
        }

        public StiDataSourcesCollection DataSources { get; private set; }

        public StiVariablesCollection Variables { get; private set; }

        /// <summary>Adds a data source for every table of the data set, under the data set's name as category.</summary>
        public void ImportXMLSchema(DataSet dataSet)
        {
            foreach (DataTable table in dataSet.Tables)
                DataSources.Add(FromTable(table, dataSet.DataSetName));
        }

        /// <summary>Merges a data set schema: new tables become sources, new columns join the existing sources.</summary>
        public void Merge(Stream schema)
        {
            var ds = new DataSet();
            ds.ReadXmlSchema(schema);
            foreach (DataTable table in ds.Tables)
            {
                StiDataSource existing = DataSources.Items.FirstOrDefault(s => s.Name == table.TableName);
                if (existing == null)
                {
                    DataSources.Add(FromTable(table, ds.DataSetName));
                    continue;
                }
                foreach (DataColumn c in table.Columns)
                    if (!existing.Columns.Any(x => x.Name == c.ColumnName))
                        existing.Columns.Add(new StiDataColumn(c.ColumnName, c.DataType));
            }
        }

        private static StiDataSource FromTable(DataTable table, string category)
        {
            var s = new StiDataSource(table.TableName, category + "." + table.TableName);
            foreach (DataColumn c in table.Columns)
                s.Columns.Add(new StiDataColumn(c.ColumnName, c.DataType));
            return s;
        }
    }

    public partial class StiDataSourcesCollection
    {
        private readonly List<StiDataSource> items = new List<StiDataSource>();

        public int Count { get { return items.Count; } }

        public StiDataSource this[int index] { get { return items[index]; } }

        public StiDataSource[] Items { get { return items.ToArray(); } }

        public void Add(StiDataSource source)
        {
            items.Add(source);
        }
    }

    public partial class StiDataSource
    {
        public StiDataSource(string name, string nameInSource)
        {
            Name = name;
            NameInSource = nameInSource;
            Columns = new List<StiDataColumn>();
        }

        public string Name { get; set; }

        /// <summary>"Category.Table".</summary>
        public string NameInSource { get; set; }

        public List<StiDataColumn> Columns { get; private set; }

        public string GetCategoryName()
        {
            int i = NameInSource.IndexOf('.');
            return i < 0 ? NameInSource : NameInSource.Substring(0, i);
        }
    }

    public partial class StiDataColumn
    {
        public StiDataColumn(string name, Type type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; set; }

        public Type Type { get; set; }
    }

    public partial class StiVariable
    {
        public StiVariable(string category, string name, Type type)
        {
            Category = category;
            Name = name;
            Type = type;
        }

        public string Category { get; set; }

        public string Name { get; set; }

        public Type Type { get; set; }

        public object ValueObject { get; set; }
    }

    public partial class StiVariablesCollection : IEnumerable
    {
        private readonly List<StiVariable> items = new List<StiVariable>();

        /// <summary>The variable of that name, or null.</summary>
        public StiVariable this[string name] { get { return items.FirstOrDefault(v => v.Name == name); } }

        public void Add(StiVariable variable)
        {
            items.Add(variable);
        }

        public void Add(string category, string name, Type type)
        {
            items.Add(new StiVariable(category, name, type ?? typeof(string)));
        }

        public void Remove(string name)
        {
            items.RemoveAll(v => v.Name == name);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
