using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObteRa.Tests
{
    /// <summary>
    /// Pasta temporária do stand-in do SQL Server, apontada pelas configurações que o ObteRa lê
    /// (Provider, ManterConexao, StringConexao, CodigoSistema).
    /// </summary>
    public sealed class Ambiente : IDisposable
    {
        public string Pasta { get; }
        public string StringConexao => "Data Source=" + Pasta;

        // Sempre a mesma pasta (a configuração lida fica em cache no processo); cada teste começa com ela vazia.
        private static readonly string PastaExecucao = Path.Combine(Path.GetTempPath(), "obtera_tests");
        private static bool _configurado;

        public Ambiente()
        {
            Pasta = PastaExecucao;
            if (Directory.Exists(Pasta))
                Directory.Delete(Pasta, true);
            Directory.CreateDirectory(Pasta);
            if (!_configurado)
            {
                Configurar("Provider", "System.Data.SqlClient");
                Configurar("ManterConexao", "false");
                Configurar("StringConexao", StringConexao);
                Configurar("CodigoSistema", "85");
                _configurado = true;
            }
            SqlServer.SqlServerFactory.Registrar();
        }

        /// <summary>
        /// Altera uma configuração (AppSettings) do processo de teste: grava o arquivo de
        /// configuração do domínio e recarrega a seção.
        /// </summary>
        public static void Configurar(string chave, string valor)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings.Remove(chave);
            config.AppSettings.Settings.Add(chave, valor);
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }

        /// <summary>Grava a resposta (DataSet XML com esquema) de uma procedure ou tabela.</summary>
        public void Resposta(string nome, params System.Data.DataTable[] tabelas)
        {
            var ds = new System.Data.DataSet("NewDataSet");
            foreach (var t in tabelas)
                ds.Tables.Add(t);
            ds.WriteXml(Path.Combine(Pasta, nome + ".xml"), System.Data.XmlWriteMode.WriteSchema);
        }

        /// <summary>Tabela de colunas texto com as linhas dadas.</summary>
        public static System.Data.DataTable Tabela(string nome, string[] colunas, params object[][] linhas)
        {
            var tabela = new System.Data.DataTable(nome);
            foreach (string c in colunas)
                tabela.Columns.Add(c, typeof(string));
            foreach (object[] l in linhas)
                tabela.Rows.Add(l);
            return tabela;
        }

        public string[] Comandos()
        {
            string log = Path.Combine(Pasta, "commands.log");
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        public static int PortaLivre()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int porta = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return porta;
        }

        public void Dispose()
        {
            try { Directory.Delete(Pasta, true); } catch (IOException) { }
        }
    }
}
