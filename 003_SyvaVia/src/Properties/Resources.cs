/*
 * Reads files embedded in the assembly under the manifest name prefix "SyvaVia.Resources.". Texto
 * returns a file as text and Bytes returns it as a byte array, and both open it through Abrir.
 * Each property below is expression-bodied, so every read opens and decodes the resource again and
 * nothing is cached. Settings works the same way: each read looks up AppSettings and falls back to
 * a built-in address when the key is absent.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace SyvaVia.Properties
{
    /// <summary>
    /// Recursos do projeto (modelos de e-mail, textos SQL da fila de segundo plano, localização dos
    /// relatórios, imagens), embutidos a partir da pasta 003_SyvaVia/Resources.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// StreamReader uses UTF-8 unless the file starts with a byte order mark. The reader and
        /// the resource stream are both disposed before the text is returned.
        /// </summary>
        internal static string Texto(string arquivo)
        {
            using (Stream stream = Abrir(arquivo))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// The whole resource is copied into a MemoryStream, so each call returns a new array that
        /// the caller may change freely.
        /// </summary>
        internal static byte[] Bytes(string arquivo)
        {
            using (Stream stream = Abrir(arquivo))
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        private static Stream Abrir(string arquivo)
        {
            // The resource name is the prefix plus the file name as given, e.g.
            // "modelo_alerta.html" becomes "SyvaVia.Resources.modelo_alerta.html". The lookup is
            // case-sensitive.
            Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("SyvaVia.Resources." + arquivo);
            // Throwing here means Texto and Bytes never get a null stream, so a misnamed or
            // unembedded file fails with its full resource name in the message.
            if (stream == null)
                throw new MissingManifestResourceException("SyvaVia.Resources." + arquivo);
            return stream;
        }

        private class MissingManifestResourceException : Exception
        {
            public MissingManifestResourceException(string nome) : base("Recurso não encontrado: " + nome) { }
        }

        // Modelos de e-mail
        internal static string modelo_alerta => Texto("modelo_alerta.html");
        /// <summary>
        /// Each access reads the template again and returns a fresh string. Read it once into a
        /// local when it is used several times in one operation.
        /// </summary>
        internal static string modelo_ocorrencia => Texto("modelo_ocorrencia.html");
        internal static string senha_alterada => Texto("senha_alterada.html");
        internal static string novo_usuario => Texto("novo_usuario.html");
        internal static string esqueci_senha => Texto("esqueci_senha.html");
        internal static string acesso_detectado => Texto("acesso_detectado.html");
        internal static string envio_codigo_a2f => Texto("envio_codigo_a2f.html");
        /// <summary>
        /// The MemoryStream stays open because a GDI+ Bitmap built from a stream needs that stream
        /// for the bitmap's lifetime. Each access creates a new Bitmap, which the caller owns and
        /// should dispose.
        /// </summary>
        internal static Bitmap GP_Erro => new Bitmap(new MemoryStream(Bytes("GP_Erro.gif")));

        // Localização dos relatórios (Stimulsoft)
        internal static string pt_BR => Texto("pt_BR.xml");

        // Textos SQL da fila de tarefas em segundo plano (SyvaVia.common.SegundoPlano)
        internal static string SegPlano_Alterar_Prioridade => Texto("SegPlano_Alterar_Prioridade.sql");
        /// <summary>
        /// The SQL texts are returned exactly as stored, and each read loads the file again.
        /// </summary>
        internal static string SegPlano_Atualiza_ClasseBase => Texto("SegPlano_Atualiza_ClasseBase.sql");
        internal static string SegPlano_Atualizar_Status => Texto("SegPlano_Atualizar_Status.sql");
        internal static string SegPlano_GetPDF => Texto("SegPlano_GetPDF.sql");
        internal static string SegPlano_Grava_Notificacao => Texto("SegPlano_Grava_Notificacao.sql");
        internal static string SegPlano_GravarAlertaEmail => Texto("SegPlano_GravarAlertaEmail.sql");
        internal static string SegPlano_GravarAlertaUsr => Texto("SegPlano_GravarAlertaUsr.sql");
        internal static string SegPlano_GravarFtp => Texto("SegPlano_GravarFtp.sql");
        internal static string SegPlano_GravarResultado => Texto("SegPlano_GravarResultado.sql");
        internal static string SegPlano_Incluir_Tarefa => Texto("SegPlano_Incluir_Tarefa.sql");
        internal static string SegPlano_Lista => Texto("SegPlano_Lista.sql");
        internal static string SegPlano_Lista_Alteracao => Texto("SegPlano_Lista_Alteracao.sql");
        internal static string SegPlano_Lista_Envio_Email => Texto("SegPlano_Lista_Envio_Email.sql");
        internal static string SegPlano_Lista_Ftp => Texto("SegPlano_Lista_Ftp.sql");
        internal static string SegPlano_Lista_Tarefa => Texto("SegPlano_Lista_Tarefa.sql");
        internal static string SegPlano_Lista_Tarefas => Texto("SegPlano_Lista_Tarefas.sql");
        internal static string SegPlano_Lista_Usuarios_Notificacao => Texto("SegPlano_Lista_Usuarios_Notificacao.sql");
        internal static string SegPlano_PrestacaoContas => Texto("SegPlano_PrestacaoContas.sql");
        internal static string SegPlano_Processa_Agendamentos => Texto("SegPlano_Processa_Agendamentos.sql");
        internal static string SegPlano_Tarefas_Pendentes => Texto("SegPlano_Tarefas_Pendentes.sql");
        internal static string SegPlano_Tarefas_Pendentes_PrestacaoContas => Texto("SegPlano_Tarefas_Pendentes_PrestacaoContas.sql");
    }

    /// <summary>Modelos de relatório (.mrt) embutidos.</summary>
    internal static class Resource_Stimul
    {
        /// <summary>
        /// Each access returns a newly read array of the report template bytes.
        /// </summary>
        internal static byte[] RelatorioPerfil => Resources.Bytes("RelatorioPerfil.mrt");
        internal static byte[] RelatorioPerfil_condo => Resources.Bytes("RelatorioPerfil_condo.mrt");
    }

    /// <summary>Endereços padrão dos serviços (sobrepostos pelas AppSettings wsgosoft.*).</summary>
    internal sealed class Settings
    {
        /// <summary>
        /// A single shared instance. It holds no state, so every value is read from configuration
        /// on access.
        /// </summary>
        private static readonly Settings defaultInstance = new Settings();

        public static Settings Default => defaultInstance;

        /// <summary>
        /// The ?? fallback applies only when the key is missing. A key present with an empty value
        /// returns "" rather than the default address.
        /// </summary>
        public string SyvaVia_wsgosoft_WsLicenca =>
            System.Configuration.ConfigurationManager.AppSettings["SyvaVia_wsgosoft_WsLicenca"] ?? "http://127.0.0.1/wslicenca/WsLicenca.asmx";

        public string SyvaVia_pribelia_WsAtualizacao =>
            System.Configuration.ConfigurationManager.AppSettings["SyvaVia_pribelia_WsAtualizacao"] ?? "http://127.0.0.1/wsatualizacao/WsAtualizacao.asmx";

        public string SyvaVia_wsCorreios_AtendeClienteService =>
            System.Configuration.ConfigurationManager.AppSettings["SyvaVia_wsCorreios_AtendeClienteService"] ?? "https://apps.correios.com.br/SigepMasterJPA/AtendeClienteService/AtendeCliente";
    }
}
