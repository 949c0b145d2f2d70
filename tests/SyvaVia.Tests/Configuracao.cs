using System;
using System.Collections;
using System.Collections.Specialized;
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
        public static void Definir(string chave, string valor)
        {
            // O código lê as AppSettings também pelo System.Web (Membership, páginas), que troca o sistema
            // de configuração do processo: muda-se a seção de cada configuração carregada por ele e
            // limpa-se o cache de seções.
            Type web = typeof(WebConfigurationManager);
            WebConfigurationManager.GetSection("appSettings");
            var configuracoes = web.GetField("configurations", BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null) as Hashtable;
            if (configuracoes == null)
            {
                NameValueCollection app = ConfigurationManager.AppSettings;
                typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(app, false, null);
                if (valor == null) app.Remove(chave); else app[chave] = valor;
                return;
            }
            lock (configuracoes.SyncRoot)
            {
                foreach (DictionaryEntry e in configuracoes)
                {
                    var configuracao = (System.Configuration.Configuration)e.Value;
                    configuracao.AppSettings.Settings.Remove(chave);
                    if (valor != null)
                        configuracao.AppSettings.Settings.Add(chave, valor);
                }
            }
            object cache = web.GetField("sectionCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            cache.GetType().GetMethod("Clear").Invoke(cache, null);
        }

        /// <summary>DAL padrão (BaseUtility.Retorna_StringConexao) no banco do teste, sistema dado.</summary>
        public static void Banco(BancoStandIn banco, int sistema)
        {
            Definir("Provider", "System.Data.SqlClient");
            Definir("ManterConexao", "false");
            Definir("StringConexao", banco.StringConexao);
            Definir("CodigoSistema", sistema.ToString());
        }
    }
}
