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

        /// <summary>
        /// Lê a configuração do processo quando o assembly de testes é carregado, antes de qualquer
        /// teste iniciar o System.Web.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Iniciar()
        {
            System.GC.KeepAlive(ConfiguracaoProcesso);
        }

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
            Apagar(Pasta);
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

        /// <summary>
        /// Apaga a pasta do teste. A fila de solicitações cria nela pastas com '\' no nome, que o
        /// MONO_IOMAP não deixa apagar pelo .NET: essas vão pelo rm.
        /// </summary>
        private static void Apagar(string pasta)
        {
            if (!Directory.Exists(pasta))
                return;
            try
            {
                Directory.Delete(pasta, true);
            }
            catch (IOException)
            {
                using (var rm = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("rm", "-rf \"" + Path.GetFullPath(pasta) + "\"") { UseShellExecute = false }))
                    rm.WaitForExit();
            }
        }

        public void Dispose()
        {
            Apagar(Pasta);
        }
    }
}

namespace System.Runtime.CompilerServices
{
    // O .NET Framework 4.8 não traz o atributo; o compilador o reconhece pelo nome.
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
