using System;

namespace SyraNor
{
    /// <summary>
    /// Settings of the document cataloguing screens, as loaded by the last
    /// Configuracao_ControleDocto_Inical: the folder of the scanned files, the default file type,
    /// how documents are identified (TipoVerificacao), whether barcodes are read (OCR), whether a
    /// data-extraction file comes with the scans (ExtracaoDados, ArqExtracaoDados,
    /// TipoExtracaoDados 0 = XML, 1 = JSON) and whether every document carries its own label.
    /// </summary>
    public static class Configuracao_ControleDocto
    {
        public static string Path_Documentos { get; set; }
        public static int TipoArquivo { get; set; }
        public static int TipoVerificacao { get; set; }
        public static bool OCR { get; set; }
        public static bool ExtracaoDados { get; set; }
        public static string ArqExtracaoDados { get; set; }
        public static int TipoExtracaoDados { get; set; }
        public static bool TodosDocumentosTemEtiqueta { get; set; }
    }

    /// <summary>
    /// Loads Configuracao_ControleDocto from the system's parameters (wsTalsaRia
    /// ListaParametrosValor). The cataloguing screen (Catalogo = false) and the screen that links
    /// documents to entries (Catalogo = true) keep separate sets, under the prefixes
    /// CONTROLEDOCTO_ and CATALOGODOCTO_; the configuration screens save them with GravaParametros
    /// under the same names. A key without a value leaves the setting empty, zero or false.
    /// </summary>
    public class Configuracao_ControleDocto_Inical
    {
        public const string PATH_DOCUMENTOS = "PATH_DOCUMENTOS";
        public const string TIPO_ARQUIVO = "TIPO_ARQUIVO";
        public const string TIPO_VERIFICACAO = "TIPO_VERIFICACAO";
        public const string OCR = "OCR";
        public const string EXTRACAO_DADOS = "EXTRACAO_DADOS";
        public const string ARQ_EXTRACAO_DADOS = "ARQ_EXTRACAO_DADOS";
        public const string TIPO_EXTRACAO_DADOS = "TIPO_EXTRACAO_DADOS";
        public const string TODOS_DOCUMENTOS_ETIQUETA = "TODOS_DOCUMENTOS_ETIQUETA";

        public static string Prefixo(bool Catalogo)
        {
            return Catalogo ? "CATALOGODOCTO_" : "CONTROLEDOCTO_";
        }

        public Configuracao_ControleDocto_Inical(int Sistema, bool Catalogo)
        {
            string prefixo = Prefixo(Catalogo);
            string[] chaves = { PATH_DOCUMENTOS, TIPO_ARQUIVO, TIPO_VERIFICACAO, OCR, EXTRACAO_DADOS, ARQ_EXTRACAO_DADOS, TIPO_EXTRACAO_DADOS, TODOS_DOCUMENTOS_ETIQUETA };

            SyraNor.wsTalsaRia.AutenticaWs oAutentica = new SyraNor.wsTalsaRia.AutenticaWs();
            oAutentica.Usuario = Parametros.Usuario;
            oAutentica.Senha = SolvaDex.CryptorEngine.Encrypt(Parametros.Senha, true);
            oAutentica.Controle = SolvaDex.CryptorEngine.Encrypt("CONTROLE_WS_PLACEHOLDER", true);
            oAutentica.ApplicationName = Parametros.ApplicationName;

            using (SyraNor.wsTalsaRia.wsTalsaRia oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia())
            {
                oComplementos.Url = Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
                oComplementos.AutenticaWsValue = oAutentica;

                object[] ret = oComplementos.ListaParametrosValor(0, "'" + prefixo + string.Join("','" + prefixo, chaves) + "'", Sistema, Parametros.IdentifCliente, Parametros.Usuario);

                Configuracao_ControleDocto.Path_Documentos = Valor(ret, prefixo + PATH_DOCUMENTOS);
                Configuracao_ControleDocto.TipoArquivo = Inteiro(Valor(ret, prefixo + TIPO_ARQUIVO));
                Configuracao_ControleDocto.TipoVerificacao = Inteiro(Valor(ret, prefixo + TIPO_VERIFICACAO));
                Configuracao_ControleDocto.OCR = Logico(Valor(ret, prefixo + OCR));
                Configuracao_ControleDocto.ExtracaoDados = Logico(Valor(ret, prefixo + EXTRACAO_DADOS));
                Configuracao_ControleDocto.ArqExtracaoDados = Valor(ret, prefixo + ARQ_EXTRACAO_DADOS);
                Configuracao_ControleDocto.TipoExtracaoDados = Inteiro(Valor(ret, prefixo + TIPO_EXTRACAO_DADOS));
                Configuracao_ControleDocto.TodosDocumentosTemEtiqueta = Logico(Valor(ret, prefixo + TODOS_DOCUMENTOS_ETIQUETA));
            }
        }

        // The reply is a flat list of key and value pairs.
        private static string Valor(object[] ret, string chave)
        {
            for (int i = 0; ret != null && i + 1 < ret.Length; i += 2)
            {
                if (Convert.ToString(ret[i]) == chave)
                    return Convert.ToString(ret[i + 1]);
            }
            return string.Empty;
        }

        private static int Inteiro(string valor)
        {
            int i;
            return int.TryParse(valor, out i) ? i : 0;
        }

        private static bool Logico(string valor)
        {
            return valor == "1" || valor.Equals("true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
