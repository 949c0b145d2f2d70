// Stand-in for Stimulsoft Reports.Net: the report dictionary (data sources and variables).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Stimulsoft.Report.Dictionary
{
    public partial class StiDictionary
    {
        private readonly StiReport _report;

        public StiDictionary(StiReport report)
        {
            _report = report;
        }

        public StiDataSourcesCollection DataSources { get; } = new StiDataSourcesCollection();
        public StiVariablesCollection Variables { get; } = new StiVariablesCollection();

        /// <summary>Adds a data source for each table of the DataSet's schema.</summary>
        public void ImportXMLSchema(DataSet dataSet)
        {
            foreach (DataTable tabela in dataSet.Tables)
                DataSources.Adicionar(tabela.TableName);
        }

        /// <summary>Merges a dictionary saved as XML (the Dictionary element of a template).</summary>
        public void Merge(Stream stream)
        {
            XDocument doc = XDocument.Load(stream);
            XElement dicionario = doc.Root.Name.LocalName == "Dictionary" ? doc.Root : doc.Root.Element("Dictionary");
            if (dicionario != null)
                Ler(dicionario);
        }

        /// <summary>Adds a data source for each registered table not yet in the dictionary.</summary>
        public void Synchronize()
        {
            foreach (DataTable tabela in _report.DataStore)
                DataSources.Adicionar(tabela.TableName);
        }

        internal void Ler(XElement dicionario)
        {
            XElement fontes = dicionario.Element("DataSources");
            if (fontes != null)
            {
                foreach (XElement f in fontes.Elements())
                {
                    string nome = (string)f.Element("Name") ?? f.Name.LocalName;
                    StiDataSource ds = DataSources.Adicionar(nome);
                    ds.NameInSource = (string)f.Element("NameInSource") ?? nome;
                }
            }
            XElement variaveis = dicionario.Element("Variables");
            if (variaveis != null)
            {
                foreach (XElement v in variaveis.Elements())
                {
                    string nome = (string)v.Element("Name") ?? v.Name.LocalName;
                    if (!Variables.Contains(nome))
                        Variables.Add(new StiVariable(nome, (string)v.Element("Value")));
                }
            }
        }
    }

    public partial class StiDataSource
    {
        public string Name { get; set; }
        public string NameInSource { get; set; }
    }

    public partial class StiDataSourcesCollection : List<StiDataSource>
    {
        internal StiDataSource Adicionar(string nome)
        {
            StiDataSource ds = Find(d => string.Equals(d.Name, nome, StringComparison.OrdinalIgnoreCase));
            if (ds == null)
            {
                ds = new StiDataSource { Name = nome, NameInSource = nome };
                Add(ds);
            }
            return ds;
        }

        public StiDataSource this[string name]
        {
            get { return Find(d => d.Name == name); }
        }
    }

    public partial class StiVariable
    {
        public StiVariable() { }

        public StiVariable(string name, object value)
        {
            Name = name;
            ValueObject = value;
            Type = value == null ? typeof(string) : value.GetType();
        }

        public string Name { get; set; }
        public Type Type { get; set; } = typeof(string);
        public object ValueObject { get; set; }

        public string Value
        {
            get { return Convert.ToString(ValueObject); }
            set { ValueObject = value; }
        }
    }

    public partial class StiVariablesCollection : List<StiVariable>
    {
        public bool Contains(string name)
        {
            return Exists(v => v.Name == name);
        }

        /// <summary>The variable of that name (added when missing, as the designer does on assignment).</summary>
        public StiVariable this[string name]
        {
            get
            {
                StiVariable v = Find(x => x.Name == name);
                if (v == null)
                {
                    v = new StiVariable(name, null);
                    Add(v);
                }
                return v;
            }
        }
    }
}
