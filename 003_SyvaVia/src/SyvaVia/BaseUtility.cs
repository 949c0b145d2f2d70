using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Hosting;
using System.Web.Security;
using Newtonsoft.Json;

namespace SyvaVia
{
    /// <summary>
    /// Utilitários comuns do framework: sistema em execução, strings de conexão, usuário, arquivos,
    /// conversões e textos. Os membros de página (MessageBox, CriaWindow, FindControl...) estão em
    /// BaseUtility.Web.cs; as outras partes acrescentam os seus em BaseUtility.&lt;Parte&gt;.cs.
    /// Configuração (AppSettings): CodigoSistema, AplicacaoNuvem, HostWebApiSAAS, HorasPesquisaAvisos;
    /// ConnectionStrings: StringConexao e StringConexao_Log.
    /// </summary>
    public static partial class BaseUtility
    {
        #region Sistemas

        /// <summary>Códigos de sistema (BaseUtility.GetCodigoSistema()).</summary>
        public static class Sistema
        {
            public const int Grupo_Empresarial = 50;
            public const int Folha_de_Pagamento = 82;
            public const int Sistema_de_Gestao_Administrativa_Financeiro = 85;
            public const int Gestao_Unidade_Menor_Valor = 88;
            public const int Escrita_Fiscal = 89;
            public const int Sistema_Imobiliario = 90;
        }

        public static JsonSerializerSettings jsonSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        /// <summary>Código do sistema em execução (AppSettings CodigoSistema).</summary>
        public static int GetCodigoSistema()
        {
            int codigo;
            return int.TryParse(ConfigurationManager.AppSettings["CodigoSistema"], out codigo) ? codigo : 0;
        }

        public static string GetSiglaSistema()
        {
            return GetSiglaSistema(GetCodigoSistema());
        }

        /// <summary>Prefixo das procedures e parâmetros do sistema (CNDSP_..., FOLSP_..., GLBSP_...).</summary>
        public static string GetSiglaSistema(int sistema)
        {
            switch (sistema)
            {
                case 81: return "CTB";
                case 82: return "FOL";
                case 85: return "CND";
                case 88: return "GER";
                case 89: return "NFS";
                case 90: return "IMV";
                case 99: return "INT";
                default: return "GLB";
            }
        }

        public static string GetNomeSistema()
        {
            return GetDescricaoSistema(GetCodigoSistema());
        }

        public static string GetDescricaoSistema(int sistema)
        {
            switch (sistema)
            {
                case 50: return "Administração";
                case 81: return "Contabilidade";
                case 82: return "Folha de Pagamento";
                case 85: return "Condomínio";
                case 88: return "Gerencial";
                case 89: return "Notas Fiscais";
                case 90: return "Imóveis";
                case 99: return "Interno";
                default: return "Configuração";
            }
        }

        /// <summary>Gerenciador de processos (SIGADM): código de sistema 99.</summary>
        public static bool IsSIGADM()
        {
            return GetCodigoSistema() == 99;
        }

        /// <summary>Aplicação em nuvem (SaaS): a conexão vem da licença do cliente (DadosLicenca).</summary>
        public static bool AplicacaoNuvem()
        {
            bool nuvem;
            return bool.TryParse(ConfigurationManager.AppSettings["AplicacaoNuvem"], out nuvem) && nuvem;
        }

        public static string GetHostWebApiSAAS()
        {
            return ConfigurationManager.AppSettings["HostWebApiSAAS"];
        }

        /// <summary>Horas entre duas pesquisas de avisos/atualizações (AppSettings HorasPesquisaAvisos, padrão 24).</summary>
        public static int GetHorasPesquisaAvisos()
        {
            int horas;
            return int.TryParse(ConfigurationManager.AppSettings["HorasPesquisaAvisos"], out horas) ? horas : 24;
        }

        /// <summary>Tabela de parâmetros do sistema (a mesma escolha de ParamSistema).</summary>
        public static string PegaTabelaParamSistema(int sistema = 0)
        {
            if (sistema == 0)
                sistema = GetCodigoSistema();
            switch (sistema)
            {
                case Sigla.STM_ADM: return "paramsistema_adm";
                case Sigla.STM_CONDO: return "paramsistema_condo";
                case Sigla.STM_CONTABIL: return "paramsistema_contabil";
                case Sigla.STM_NOTASLIVROS: return "paramsistema_notas";
                case Sigla.STM_IMOVEIS: return "paramsistema_imoveis";
                default: return "paramsistema";
            }
        }

        /// <summary>Token de autenticação entre servidores: hash do sistema e da hora corrente.</summary>
        public static string GerarTokenHora(int codigoSistema)
        {
            string semente = codigoSistema.ToString() + "|" + DateTime.UtcNow.ToString("yyyyMMddHH", CultureInfo.InvariantCulture);
            using (var sha = System.Security.Cryptography.SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(semente)));
            }
        }

        /// <summary>
        /// Dígito de controle de uma chave de avaliação. A regra do dígito não está nestas fontes:
        /// nenhuma chave de avaliação é aceita, e a verificação da licença segue em vigor.
        /// </summary>
        public static bool ValidaDAC(string chave)
        {
            return false;
        }

        /// <summary>Chave para a lista de chaves de ParamSistema: 'CHAVE'.</summary>
        public static string SQLKey(string chave)
        {
            return "'" + (chave ?? string.Empty).Replace("'", "''") + "'";
        }

        #endregion

        #region Conexões

        public static string Retorna_StringConexao()
        {
            if (AplicacaoNuvem())
                return DadosLicenca.StringConexao;
            var cs = ConfigurationManager.ConnectionStrings["StringConexao"];
            return cs != null ? cs.ConnectionString : ConfigurationManager.AppSettings["StringConexao"];
        }

        public static string Retorna_StringConexao_Log()
        {
            return Recupera_StringConexao_Log(Retorna_StringConexao());
        }

        /// <summary>
        /// Conexão do banco de log de uma conexão de aplicação: ConnectionStrings StringConexao_Log,
        /// senão o banco &lt;catálogo&gt;_log no mesmo servidor, senão a própria conexão.
        /// </summary>
        public static string Recupera_StringConexao_Log(string stringConexao)
        {
            return Recupera_StringConexao_Banco(stringConexao, "StringConexao_Log", "_log");
        }

        /// <summary>
        /// Conexão de um banco auxiliar: a ConnectionString de nome <paramref name="nomeConexao"/>,
        /// senão o banco &lt;catálogo&gt;<paramref name="sufixo"/> no mesmo servidor, senão a própria conexão.
        /// </summary>
        internal static string Recupera_StringConexao_Banco(string stringConexao, string nomeConexao, string sufixo)
        {
            var cs = ConfigurationManager.ConnectionStrings[nomeConexao];
            if (cs != null && !AplicacaoNuvem())
                return cs.ConnectionString;
            if (string.IsNullOrEmpty(stringConexao))
                return stringConexao;
            var builder = new DbConnectionStringBuilder { ConnectionString = stringConexao };
            string chave = builder.ContainsKey("Initial Catalog") ? "Initial Catalog" : builder.ContainsKey("Database") ? "Database" : null;
            if (chave == null)
                return stringConexao;
            builder[chave] = builder[chave] + sufixo;
            return builder.ConnectionString;
        }

        /// <summary>Nome do banco (Initial Catalog/Database) de uma string de conexão.</summary>
        public static string Nome_BD_Aplic(string stringConexao)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = stringConexao };
            object nome;
            if (builder.TryGetValue("Initial Catalog", out nome) || builder.TryGetValue("Database", out nome))
                return Convert.ToString(nome);
            return string.Empty;
        }

        #endregion

        #region Usuários e hosts

        public static bool GetUsuarioAdministrador()
        {
            MembershipUser usuario = Membership.GetUser();
            return usuario != null && GetUsuarioAdministrador(usuario.UserName);
        }

        public static bool GetUsuarioAdministrador(string usuario)
        {
            return GetUsuarioAdministrador(usuario, GetCodigoSistema());
        }

        public static bool GetUsuarioAdministrador(string usuario, int sistema)
        {
            if (string.IsNullOrEmpty(usuario))
                return false;
            return Roles.IsUserInRole(usuario, RoleAdministrador(sistema));
        }

        /// <summary>A string de conexão é a do provedor de papéis configurado para o cliente.</summary>
        public static bool GetUsuarioAdministrador(string usuario, int sistema, string stringConexao)
        {
            return GetUsuarioAdministrador(usuario, sistema);
        }

        // Papéis fixos de administrador por sistema (os mesmos de GruposAcessos).
        private static string RoleAdministrador(int sistema)
        {
            switch (sistema)
            {
                case 82: return "Administrador";
                case 85: return "Administrador_Condo";
                case 88: return "Administrador_Contabil";
                case 89: return "Administrador_Notas";
                case 90: return "Administrador_Imoveis";
                default: return "Administrador_Sigadm";
            }
        }

        public static string GetIpAddress()
        {
            HttpContext contexto = HttpContext.Current;
            if (contexto == null)
                return string.Empty;
            string ip = contexto.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
            if (!string.IsNullOrEmpty(ip))
                return ip.Split(',')[0].Trim();
            return contexto.Request.UserHostAddress;
        }

        /// <summary>Navegador e sistema operacional do pedido (texto para e-mails de acesso).</summary>
        public static string GetUserEnvironment(HttpRequest request)
        {
            if (request == null)
                return string.Empty;
            var navegador = request.Browser;
            string nome = navegador != null ? navegador.Browser + " " + navegador.Version + " (" + navegador.Platform + ")" : string.Empty;
            return string.IsNullOrWhiteSpace(nome) ? request.UserAgent : nome;
        }

        /// <summary>Host ([0], com a porta) e query string ([1]) do pedido corrente; vazios fora de um pedido.</summary>
        public static string[] Recupera_Host()
        {
            HttpContext contexto = HttpContext.Current;
            if (contexto == null)
                return new string[2] { string.Empty, string.Empty };
            return new string[2] { contexto.Request.Url.Authority, contexto.Request.Url.Query };
        }

        public static string GetApplicationName()
        {
            string caminho = HostingEnvironment.ApplicationVirtualPath ?? HttpRuntime.AppDomainAppVirtualPath ?? "/";
            return caminho.Trim('/');
        }

        /// <summary>URL completa da aplicação (esquema, host e caminho virtual), mais o complemento.</summary>
        public static string ApplicationCompleteUrl(string complemento)
        {
            HttpRequest request = HttpContext.Current.Request;
            string url = request.Url.Scheme + "://" + request.Url.Authority + request.ApplicationPath.TrimEnd('/');
            return complemento == null ? url : url + complemento;
        }

        /// <summary>Na nuvem acrescenta à URL o identificador do cliente (parâmetro identifcliente).</summary>
        public static string AddIdentifClienteUrl(string url)
        {
            if (!AplicacaoNuvem() || string.IsNullOrEmpty(url))
                return url;
            string identif = DadosLicenca.IdentifCliente;
            if (string.IsNullOrEmpty(identif))
                return url;
            return url + (url.Contains("?") ? "&" : "?") + "identifcliente=" + HttpUtility.UrlEncode(identif);
        }

        #endregion

        #region Arquivos

        public static void CriaDiretorio(string caminho)
        {
            if (!Directory.Exists(caminho))
                Directory.CreateDirectory(caminho);
        }

        /// <summary>Remove os arquivos do diretório que atendem ao padrão (ex.: "usuario*.*").</summary>
        public static void RemoveArquivo(string caminho, string padrao)
        {
            if (!Directory.Exists(caminho))
                return;
            foreach (string arquivo in Directory.GetFiles(caminho, padrao))
            {
                try { File.Delete(arquivo); }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
        }

        /// <summary>Remove as pastas do diretório cujo nome começa pelo prefixo.</summary>
        public static void RemovePastas(string caminho, string prefixo)
        {
            if (!Directory.Exists(caminho))
                return;
            foreach (string pasta in Directory.GetDirectories(caminho, prefixo + "*"))
            {
                try { Directory.Delete(pasta, true); }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
        }

        public static byte[] CarregaStreamParaByte(Stream stream)
        {
            if (stream.CanSeek)
                stream.Position = 0;
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        #endregion

        #region Conversões e textos

        /// <summary>Converte para o tipo dado, aceitando Nullable, enums, Guid e DBNull/nulo.</summary>
        public static object ChangeType(object valor, Type tipo)
        {
            Type destino = Nullable.GetUnderlyingType(tipo) ?? tipo;
            if (valor == null || valor == DBNull.Value || (valor is string s && s.Length == 0 && destino != typeof(string)))
                return GetDefaultValue(tipo);
            if (destino.IsInstanceOfType(valor))
                return valor;
            if (destino.IsEnum)
                return valor is string ? Enum.Parse(destino, (string)valor) : Enum.ToObject(destino, valor);
            if (destino == typeof(Guid))
                return Guid.Parse(valor.ToString());
            return Convert.ChangeType(valor, destino, CultureInfo.CurrentCulture);
        }

        public static object GetDefaultValue(Type tipo)
        {
            return tipo.IsValueType && Nullable.GetUnderlyingType(tipo) == null ? Activator.CreateInstance(tipo) : null;
        }

        /// <summary>Retira acentos e cedilha, mantendo os demais caracteres.</summary>
        public static string RetiraCaracteresEspeciais(string texto)
        {
            if (string.IsNullOrEmpty(texto))
                return texto;
            var sb = new StringBuilder();
            foreach (char c in texto.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    sb.Append(c);
            }
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }

        /// <summary>Retira acentos e tudo que não for letra, dígito ou espaço.</summary>
        public static string RetiraTodosCaracteresEspeciais(string texto)
        {
            if (string.IsNullOrEmpty(texto))
                return texto;
            return new string(RetiraCaracteresEspeciais(texto).Where(c => char.IsLetterOrDigit(c) || c == ' ').ToArray());
        }

        public static DateTime ParseUnixTimestamp(long segundos)
        {
            return DateTimeOffset.FromUnixTimeSeconds(segundos).LocalDateTime;
        }

        public static long ToUnixTimestamp(DateTime data)
        {
            return new DateTimeOffset(data).ToUnixTimeSeconds();
        }

        #endregion
    }
}
