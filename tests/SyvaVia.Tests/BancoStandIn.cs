using System;
using System.Data;
using System.IO;

namespace SyvaVia.Tests
{
    /// <summary>Pasta temporária do stand-in do SQL Server, com os arquivos de resposta do teste.</summary>
    public sealed class BancoStandIn : IDisposable
    {
        public string Pasta { get; }
        public string StringConexao => "Data Source=" + Pasta;

        public BancoStandIn()
        {
            Configuracao.Iniciar();
            SqlServer.SqlServerFactory.Registrar();
            Pasta = Path.Combine(Path.GetTempPath(), "syvavia_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Pasta);
            // The product's default connection (ConnectionStrings StringConexao in App.config) points here.
            AppDomain.CurrentDomain.SetData("DataDirectory", Pasta);
        }

        /// <summary>Grava &lt;nome&gt;.xml com uma tabela (colunas e linhas dadas).</summary>
        public void Resposta(string nome, string[] colunas, params object[][] linhas)
        {
            var tabela = new DataTable("Table");
            foreach (string c in colunas)
                tabela.Columns.Add(c, typeof(string));
            foreach (object[] l in linhas)
                tabela.Rows.Add(l);
            Resposta(nome, tabela);
        }

        /// <summary>Grava &lt;nome&gt;.xml com as tabelas dadas (DataSet XML com esquema).</summary>
        public void Resposta(string nome, params DataTable[] tabelas)
        {
            var ds = new DataSet("NewDataSet");
            foreach (DataTable t in tabelas)
                ds.Tables.Add(t);
            ds.WriteXml(Path.Combine(Pasta, nome + ".xml"), XmlWriteMode.WriteSchema);
        }

        public string[] Comandos()
        {
            string log = Path.Combine(Pasta, "commands.log");
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        public void Dispose()
        {
            try { Directory.Delete(Pasta, true); } catch (IOException) { }
        }
    }
}
