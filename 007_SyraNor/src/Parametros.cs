/*
 * Licenca reads per-system licence values from the wsTalsaRia service. Its constructor derives the
 * key names from the system number and builds a client authenticated from Parametros. LeLicenca
 * sends those keys as one quoted, comma-separated list, walks the reply as key/value pairs,
 * decrypts most values and converts them into fields exposed by read-only properties. Parametros
 * holds the process-wide settings that Licenca and GoLOG both read when they build their clients,
 * so it must be filled before either is constructed.
 */
using System;

namespace SyraNor
{
    public class Licenca
    {
        /// <summary>
        /// Service client created in the constructor; only LeLicenca uses it.
        /// </summary>
        private wsTalsaRia.wsTalsaRia oComplementos;

        /// <summary>
        /// Typed licence values. They keep their defaults (0, DateTime.MinValue, null, false or
        /// empty) until LeLicenca finds the matching key in the reply.
        /// </summary>
        private int _Sistema;
        private int _CodigoCliente;
        private DateTime _AtualizadoEm;
        private DateTime? _DataAtualizacao;

        /// <summary>
        /// One flag per licensed module, each set from its own key.
        /// </summary>
        private bool _Gominio;
        private bool _Folhaweb;
        private bool _Condominioweb;
        private bool _Imovelweb;
        private bool _Imoveldesk;
        private bool _Contabilidadeweb;
        private bool _Contabilidadedesk;
        private bool _Notasfiscaisweb;
        private bool _Conciliacaoweb;
        private bool _Caixaweb;
        private bool _Captacao;
        private bool _Gosatiweb;

        /// <summary>
        /// Key names sent to the service and compared against the reply. All the system-specific
        /// ones are set in the constructor.
        /// </summary>
        private string _chaveLicenca = string.Empty;
        private string _chaveChave = string.Empty;
        private string _chaveCodigoCliente = string.Empty;
        private string _chaveAtualizadoEm = string.Empty;
        private string _chaveDataAtualizacao = string.Empty;
        private string _chaveVersaoDatabase = string.Empty;

        private string _chaveGominio = string.Empty;
        private string _chaveFolhaweb = string.Empty;
        private string _chaveCondominioweb = string.Empty;
        private string _chaveImovelweb = string.Empty;
        private string _chaveImoveldesk = string.Empty;
        private string _chaveContabilidadeweb = string.Empty;
        private string _chaveContabilidadedesk = string.Empty;
        private string _chaveNotasFiscaisWeb = string.Empty;
        private string _chaveConciliacaoweb = string.Empty;
        private string _chaveCaixaweb = string.Empty;
        private string _chaveCaptacao = string.Empty;
        private string _chaveGosatiweb = string.Empty;

        private string _Licenca = string.Empty;
        private string _Chave = string.Empty;
        private string _Token = string.Empty;
        private string _IdentificacaoServidor = string.Empty;
        private string _VersaoDatabase = string.Empty;

        /// <summary>
        /// Read-only views of the fields; values change only when LeLicenca runs.
        /// </summary>
        public int CodigoCliente { get { return _CodigoCliente; } }
        public int CodigoSistema { get { return _Sistema; } }
        public DateTime AtualizadoEm { get { return _AtualizadoEm; } }
        public DateTime? DataAtualizacao { get { return _DataAtualizacao; } }
        public string LicenciadoPara { get { return _Licenca; } }
        public string Chave { get { return _Chave; } }
        public string IdentificacaoServidor { get { return _IdentificacaoServidor; } }
        public string VersaoDatabase { get { return _VersaoDatabase; } }
        public bool Gominio { get { return _Gominio; } }
        public bool Folhaweb { get { return _Folhaweb; } }
        public bool Condominioweb { get { return _Condominioweb; } }
        public bool Imovelweb { get { return _Imovelweb; } }
        public bool Imoveldesk { get { return _Imoveldesk; } }
        public bool Contabilidadeweb { get { return _Contabilidadeweb; } }
        public bool Contabilidadedesk { get { return _Contabilidadedesk; } }
        public bool Notasfiscaisweb { get { return _Notasfiscaisweb; } }
        public bool Conciliacaoweb { get { return _Conciliacaoweb; } }
        public bool Caixaweb { get { return _Caixaweb; } }
        public bool Captacao { get { return _Captacao; } }
        public bool Gosatiweb { get { return _Gosatiweb; } }

        /// <summary>
        /// Only sets key names and the client; nothing is fetched from the service until LeLicenca
        /// is called.
        /// </summary>
        public Licenca(int Sistema)
        {
            _Sistema = Sistema;
            // Keys are "TELMERIX" + system number + a two-digit suffix; for system 5, the licence
            // key is "TELMERIX501". The numbering leaves suffixes 03 to 06 unused.
            _chaveLicenca = "TELMERIX" + _Sistema.ToString() + "01";
            _chaveChave = "TELMERIX" + _Sistema.ToString() + "02";
            _chaveCodigoCliente = "TELMERIX" + _Sistema.ToString() + "07";
            _chaveGominio = "TELMERIX" + _Sistema.ToString() + "08";
            _chaveFolhaweb = "TELMERIX" + _Sistema.ToString() + "09";
            _chaveCondominioweb = "TELMERIX" + _Sistema.ToString() + "10";
            _chaveImovelweb = "TELMERIX" + _Sistema.ToString() + "11";
            _chaveContabilidadeweb = "TELMERIX" + _Sistema.ToString() + "12";
            _chaveConciliacaoweb = "TELMERIX" + _Sistema.ToString() + "13";
            _chaveCaixaweb = "TELMERIX" + _Sistema.ToString() + "14";
            _chaveCaptacao = "TELMERIX" + _Sistema.ToString() + "15";
            _chaveGosatiweb = "TELMERIX" + _Sistema.ToString() + "16";
            _chaveNotasFiscaisWeb = "TELMERIX" + _Sistema.ToString() + "17";
            _chaveContabilidadedesk = "TELMERIX" + _Sistema.ToString() + "18";
            _chaveImoveldesk = "TELMERIX" + _Sistema.ToString() + "19";
            // The database-version key does not include the system number, so every system reads
            // the same key.
            _chaveVersaoDatabase = "VERSAO@DATABASE";
            wsTalsaRia.AutenticaWs wsAuthHeader = new wsTalsaRia.AutenticaWs();

            // Built the same way as the header in GoLOG. Usuario, Senha, ApplicationName and the
            // base path are copied from Parametros now, so later changes do not reach this
            // instance.
            wsAuthHeader.Usuario = Parametros.Usuario;

            wsAuthHeader.Senha = SolvaDex.CryptorEngine.Encrypt(Parametros.Senha, true);
            wsAuthHeader.Controle = SolvaDex.CryptorEngine.Encrypt("#CONTROLE_PLACEHOLDER@", true);
            wsAuthHeader.ApplicationName = Parametros.ApplicationName;

            oComplementos = new wsTalsaRia.wsTalsaRia();
            // Plain concatenation, so Path_AdministracaoWeb must end with '/'.
            oComplementos.Url = Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            oComplementos.AutenticaWsValue = wsAuthHeader;
        }


        public void LeLicenca()
        {
            // Each key is wrapped in single quotes and separated by commas; for system 5 the list
            // starts "'TELMERIX502','TELMERIX501',".
            string parChaves = "'"
                                    + _chaveChave + "','"
                                    + _chaveLicenca + "','"
                                    + _chaveCodigoCliente + "','"
                                    + _chaveAtualizadoEm + "','"
                                    + _chaveDataAtualizacao + "','"
                                    + _chaveVersaoDatabase + "','','"
                                    + _chaveGominio + "','"
                                    + _chaveFolhaweb + "','"
                                    + _chaveCondominioweb+ "','"
                                    + _chaveImovelweb + "','"
                                    + _chaveContabilidadeweb + "','"
                                    + _chaveConciliacaoweb + "','"
                                    + _chaveCaixaweb + "','"
                                    + _chaveCaptacao + "','"
                                    + _chaveGosatiweb + "','"
                                    + _chaveNotasFiscaisWeb + "','"
                                    + _chaveContabilidadedesk + "','"
                                    + _chaveImoveldesk
                                + "'";

            try 
	        {	 
		        // The request passes 0, the key list, the system number, and the client id and
		        // user read from Parametros at call time. A null or empty reply leaves every field
		        // as it was.
		        object[] ret = oComplementos.ListaParametrosValor(0, parChaves, _Sistema, Parametros.IdentifCliente, Parametros.Usuario);

                if (ret != null)
                {
		            if (ret.Length!=0)
		            {
                        // The reply is a flat array of key/value pairs, so i moves by two. For
                        // example, {"TELMERIX501", v1, "TELMERIX502", v2} is read at i = 0 and i =
                        // 2, with values at i + 1.
                        for (int i = 0; i < ret.Length; i++, i++)
                        {
                            // Each key is cast to string, so a non-string key throws
                            // InvalidCastException. Keys that match nothing are skipped, and a key
                            // that appears twice leaves the later value in place.
                            if ((string)ret[i] == _chaveChave)
                            {
                                // Values are passed through SolvaDex.CryptorEngine.Decrypt before
                                // being stored.
                                _Chave = SolvaDex.CryptorEngine.Decrypt(ret[i + 1].ToString(), true);
                            }
                            else if ((string)ret[i] == _chaveLicenca)
                            {
                                _Licenca = SolvaDex.CryptorEngine.Decrypt(ret[i + 1].ToString(), true);
                            }
                            else if ((string)ret[i] == _chaveCodigoCliente)
                            {
                                // The decrypted text must be an integer; otherwise Convert.ToInt32
                                // throws FormatException.
                                _CodigoCliente = Convert.ToInt32(SolvaDex.CryptorEngine.Decrypt(ret[i + 1].ToString(), true));
                            }
                            else if ((string)ret[i] == _chaveAtualizadoEm)
                            {
                                // Unlike the other entries, this value is not decrypted; it is
                                // converted directly from its text.
                                _AtualizadoEm = Convert.ToDateTime(ret[i + 1].ToString());
                            }
                            else if ((string)ret[i] == _chaveDataAtualizacao)
                            {
                                _DataAtualizacao = Convert.ToDateTime(SolvaDex.CryptorEngine.Decrypt(ret[i + 1].ToString(), true));
                            }
                            else if ((string)ret[i] == _chaveVersaoDatabase)
                            {
                                _VersaoDatabase = SolvaDex.CryptorEngine.Decrypt(ret[i + 1].ToString(), true);
                            }
                            else if ((string)ret[i] == _chaveGominio)
                            {
                                // Convert.ToBoolean accepts only "True" or "False", in any case;
                                // any other decrypted text throws FormatException.
                                _Gominio = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(ret[i + 1].ToString(), true));
                            }
                            else if ((string)ret[i] == _chaveFolhaweb)
                            {
                                _Folhaweb = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(ret[i + 1].ToString(), true));
                            }
                            else if ((string)ret[i] == _chaveCondominioweb)
                            {
                                _Condominioweb = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(ret[i + 1].ToString(), true));
                            }
                            else if ((string)ret[i] == _chaveImovelweb)
                            {
                                _Imovelweb = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(ret[i + 1].ToString(), true));
                            }
                            else if ((string)ret[i] == _chaveContabilidadeweb)
                            {
                                _Contabilidadeweb = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(ret[i + 1].ToString(), true));
                            }
                            else if ((string)ret[i] == _chaveConciliacaoweb)
                            {
                                _Conciliacaoweb = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(ret[i + 1].ToString(), true));
                            }
                            else if ((string)ret[i] == _chaveCaixaweb)
                            {
                                _Caixaweb = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(ret[i + 1].ToString(), true));
                            }
                            else if ((string)ret[i] == _chaveCaptacao)
                            {
                                _Captacao = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(ret[i + 1].ToString(), true));
                            }
                            else if ((string)ret[i] == _chaveGosatiweb)
                            {
                                _Gosatiweb = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(ret[i + 1].ToString(), true));
                            } 
                            else if ((string)ret[i] == _chaveNotasFiscaisWeb)
                            {
                                _Notasfiscaisweb = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(ret[i + 1].ToString(), true));
                            }
                            else if ((string)ret[i] == _chaveContabilidadedesk)
                            {
                                _Contabilidadedesk = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(ret[i + 1].ToString(), true));
                            }
                            else if ((string)ret[i] == _chaveImoveldesk)
                            {
                                _Imoveldesk = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(ret[i + 1].ToString(), true));
                            }                               
                        }
		            }
                }
	        }
	        catch (Exception ex)
	        {
                // Any failure, whether cast, conversion or service error, reaches the caller as a
                // plain Exception carrying only the message. Fields set before the failure keep
                // their new values.
                throw new Exception(ex.Message);
	        }
        }
    }

    /// <summary>
    /// Static settings shared by the whole process and stored without any checks.
    /// Path_AdministracaoWeb, Usuario, Senha and ApplicationName are copied into each client when
    /// GoLOG or Licenca is constructed. IdentifCliente and Usuario are also read again on each
    /// service call.
    /// </summary>
    public static class Parametros
    {
        private static string _PathAdmWeb;
        private static string _Usuario;
        private static string _Senha;
        private static string _ApplicationName;
        private static string _IdentifCliente;

        /// <summary>
        /// Sent with every ListarLog, GravarLog and ListaParametrosValor call to identify the
        /// client.
        /// </summary>
        public static string IdentifCliente
        {
            get { return _IdentifCliente; }
            set { _IdentifCliente = value; }
        }

        /// <summary>
        /// Base path that the service file name is appended to; it must end with '/'.
        /// </summary>
        public static string Path_AdministracaoWeb
        {
            get { return _PathAdmWeb; }
            set { _PathAdmWeb = value; }
        }

        public static string Usuario
        {
            get { return _Usuario; }
            set { _Usuario = value; }
        }

        /// <summary>
        /// Kept as it was set; it is encrypted only when copied into a request header.
        /// </summary>
        public static string Senha
        {
            get { return _Senha; }
            set { _Senha = value; }
        }

        public static string ApplicationName
        {
            get { return _ApplicationName; }
            set { _ApplicationName = value; }
        }
    }
}
