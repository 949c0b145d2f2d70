/*
 * Registers SqlServer.SqlServerFactory and gives each test its own temp folder, named in the
 * connection string as "Data Source=<folder>". Resposta writes the answer a query or procedure of
 * that name will read, as a DataSet XML file. Comandos returns the lines of commands.log in that
 * folder if it exists. Dispose removes the folder.
 */
using System;
using System.Data;
using System.IO;

namespace PriveLin.Tests
{
    /// <summary>Temp folder of the SQL Server stand-in with the answer files a test writes.</summary>
    public sealed class BancoStandIn : IDisposable
    {
        public string Pasta { get; }
        public string StringConexao => "Data Source=" + Pasta;

        public BancoStandIn()
        {
            // The factory is registered before any test opens a connection with StringConexao.
            SqlServer.SqlServerFactory.Registrar();
            Pasta = Path.Combine(Path.GetTempPath(), "privelin_bd_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Pasta);
        }

        /// <summary>Writes &lt;nome&gt;.xml with one table of the given columns and rows.</summary>
        public void Resposta(string nome, string[] colunas, params object[][] linhas)
        {
            var tabela = new DataTable("Table");
            foreach (string c in colunas)
                tabela.Columns.Add(c, typeof(string));
            foreach (object[] l in linhas)
                tabela.Rows.Add(l);
            var ds = new DataSet("NewDataSet");
            ds.Tables.Add(tabela);
            // WriteSchema keeps the column definitions in the file, so the answer reads back with
            // the same columns even when it has no rows.
            ds.WriteXml(Path.Combine(Pasta, nome + ".xml"), XmlWriteMode.WriteSchema);
        }

        public string[] Comandos()
        {
            string log = Path.Combine(Pasta, "commands.log");
            // No log file means no command ran, so an empty array is returned.
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        public void Dispose()
        {
            // Only IOException is ignored, so a folder still in use stays behind without failing
            // the test.
            try { Directory.Delete(Pasta, true); } catch (IOException) { }
        }
    }
}
