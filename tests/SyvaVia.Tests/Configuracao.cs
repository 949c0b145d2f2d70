using System;
using System.Collections;
using System.Web.Configuration;
using System.Configuration;
using System.Reflection;

namespace SyvaVia.Tests
{
    /// <summary>
    /// AppSettings que o código lê, definidas em tempo de execução: os stand-ins abrem numa porta livre,
    /// então o endereço só é conhecido no teste.
    /// </summary>
    public static class Configuracao
    {
        /// <summary>Pasta da aplicação web do processo de testes (o temp\ que o código usa fica nela).</summary>
        public static readonly string PastaAplicacao = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "syvavia_app_" + System.Diagnostics.Process.GetCurrentProcess().Id);

        // O System.Web (Membership, páginas) troca o sistema de configuração do processo e, fora de um
        // servidor, só lê o machine.config: o sistema web é posto já e recebe as AppSettings e
        // ConnectionStrings do App.config.
        static Configuracao()
        {
            System.IO.Directory.CreateDirectory(PastaAplicacao);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { System.IO.Directory.Delete(PastaAplicacao, true); } catch (Exception) { } };
            AppDomain.CurrentDomain.SetData(".appPath", PastaAplicacao + System.IO.Path.DirectorySeparatorChar);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var mapa = new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile };
            var arquivo = ConfigurationManager.OpenMappedExeConfiguration(mapa, ConfigurationUserLevel.None);
            WebConfigurationManager.GetSection("appSettings");
            foreach (var configuracao in Configuracoes())
                foreach (ConnectionStringSettings c in arquivo.ConnectionStrings.ConnectionStrings)
                    if (configuracao.ConnectionStrings.ConnectionStrings[c.Name] == null)
                        configuracao.ConnectionStrings.ConnectionStrings.Add(new ConnectionStringSettings(c.Name, c.ConnectionString, c.ProviderName));
            foreach (KeyValueConfigurationElement e in arquivo.AppSettings.Settings)
                Definir(e.Key, e.Value);
        }

        private static System.Collections.Generic.List<System.Configuration.Configuration> Configuracoes()
        {
            var lista = new System.Collections.Generic.List<System.Configuration.Configuration>();
            var tabela = (Hashtable)typeof(WebConfigurationManager).GetField("configurations", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            lock (tabela.SyncRoot)
                foreach (DictionaryEntry e in tabela)
                    lista.Add((System.Configuration.Configuration)e.Value);
            return lista;
        }

        /// <summary>Põe a configuração web do processo no lugar (chamado antes de qualquer teste usar o banco).</summary>
        public static void Iniciar() { }

        public static void Definir(string chave, string valor)
        {
            // Muda-se a seção de cada configuração carregada pelo sistema web e limpa-se o cache de seções.
            foreach (var configuracao in Configuracoes())
            {
                configuracao.AppSettings.Settings.Remove(chave);
                if (valor != null)
                    configuracao.AppSettings.Settings.Add(chave, valor);
            }
            object cache = typeof(WebConfigurationManager).GetField("sectionCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            cache.GetType().GetMethod("Clear").Invoke(cache, null);
        }

        /// <summary>Sistema em execução (o banco do teste é o DataDirectory, posto por BancoStandIn).</summary>
        public static void Banco(BancoStandIn banco, int sistema)
        {
            Definir("CodigoSistema", sistema.ToString());
        }
            /// <summary>
        /// Pedido web corrente (HttpContext) para o código que lê cookies e o pedido fora de um servidor.
        /// </summary>
        public static IDisposable ContextoWeb(string url)
        {
            System.Web.HttpContext.Current = new System.Web.HttpContext(
                new System.Web.HttpRequest("", url, new Uri(url).Query.TrimStart('?')), new System.Web.HttpResponse(new System.IO.StringWriter()));
            return new FimContexto();
        }

        private sealed class FimContexto : IDisposable
        {
            public void Dispose() { System.Web.HttpContext.Current = null; }
        }
    }
}
