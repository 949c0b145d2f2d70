using System;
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

        // Configuração do processo de teste (App.config). Quando o System.Web se inicia (Membership,
        // HttpUtility), o Mono troca a configuração pela da aplicação web, que aqui não existe:
        // cada teste volta à do processo.
        private static readonly FieldInfo CampoConfiguracao = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
        private static readonly object ConfiguracaoProcesso = LerConfiguracao();

        private static object LerConfiguracao()
        {
            string provider = ConfigurationManager.AppSettings["Provider"];
            return CampoConfiguracao?.GetValue(null);
        }

        public Ambiente()
        {
            if (CampoConfiguracao != null && ConfiguracaoProcesso != null)
                CampoConfiguracao.SetValue(null, ConfiguracaoProcesso);
            // A pasta é a da configuração (App.config): lida uma só vez pelo processo.
            Pasta = ConfigurationManager.AppSettings["StringConexao"].Substring("Data Source=".Length);
            if (Directory.Exists(Pasta))
                Directory.Delete(Pasta, true);
            Directory.CreateDirectory(Pasta);
            SqlServer.SqlServerFactory.Registrar();
        }

        /// <summary>
        /// Altera uma configuração (AppSettings) do processo: grava o arquivo de configuração e faz
        /// a configuração do processo relê-lo.
        /// </summary>
        public static void Configurar(string chave, string valor)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings.Remove(chave);
            config.AppSettings.Settings.Add(chave, valor);
            config.Save(ConfigurationSaveMode.Modified);
            ConfiguracaoProcesso?.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance)?.SetValue(ConfiguracaoProcesso, null);
        }

        /// <summary>Parâmetros do sistema (xxxSP_PARAMSISTEMA_VALOR_LISTA): chave, valor.</summary>
        public void Parametros(string sigla, params string[] chaveValor)
        {
            var t = new System.Data.DataTable("t");
            t.Columns.Add("chave");
            t.Columns.Add("valor");
            for (int i = 0; i < chaveValor.Length; i += 2)
                t.Rows.Add(chaveValor[i], chaveValor[i + 1]);
            Resposta(sigla + "SP_PARAMSISTEMA_VALOR_LISTA", t);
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
