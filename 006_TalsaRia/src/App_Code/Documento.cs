/*
 * Builds a document record whose details are kept as a list of keyed entries, filled either from a
 * parsed barcode (or PIX link) or from an imported XML record. Each entry gets its key from a
 * numeric type through Documento_Info, and Documento_Info_Adiciona keeps only the first entry per
 * key. When a company registration number is present, the record asks the wsTalsaRia web service
 * for the matching condominium or landlord code and name. It stores that code in _Condo, and the
 * XML path reads _Condo to decide whether a lookup is still needed. The two collection classes are
 * plain list wrappers that only append.
 */
using SyraNor;
using SyraNor.wsTalsaRia;
using BaseUtility = SyraNor.Utility;
using System;
using System.Collections.Generic;

namespace TalsaRia.App_Code
{
    /// <summary>
    /// The state is split in two. The underscore properties are set by the constructors and by the
    /// XML loader. Info_Docto holds the keyed details. Every constructor builds its own
    /// authenticated service proxy.
    /// </summary>
    public class Documento
    {
        /// <summary>
        /// This proxy is created in each constructor with credentials and a URL taken from
        /// SyraNor.Parametros. Every lookup method below goes through it.
        /// </summary>
        private wsTalsaRia oComplementos;

        public DateTime _Data { get; set; }
        public string _Nome { get; set; }
        public string _ID { get; set; }
        public string _Info { get; set; }
        public string _Titulo { get; set; }
        public bool _Confirmar { get; set; }
        public int _PaiFilho { get; set; }
        public int? _Sequencia { get; set; }
        public int? _Condo { get; set; }
        public int? _Locador { get; set; }
        public int _CatalogoInfo { get; set; }
        /// <summary>
        /// Entries are unique by _Chave because everything is added through
        /// Documento_Info_Adiciona. The order of the list follows the order in which the Cria_
        /// methods add entries.
        /// </summary>
        public List<Documento_Info> Info_Docto;

        /// <summary>
        /// Only configures the service proxy. No document properties are set here, and Info_Docto
        /// is not created.
        /// </summary>
        public Documento()
        {
            // Instancia o WS
            AutenticaWs ws = new AutenticaWs();
            ws.Usuario = SyraNor.Parametros.Usuario;
            // The password is encrypted before it goes into the authentication header. The service
            // therefore receives the encrypted value and never the plain value from Parametros.
            ws.Senha = new CryptorEngine().Encrypt(SyraNor.Parametros.Senha, true);
            // The control value is a fixed literal, encrypted in the same way as the password.
            ws.Controle = new CryptorEngine().Encrypt("#CONTROLE_PLACEHOLDER@", true);
            ws.ApplicationName = SyraNor.Parametros.ApplicationName;
            oComplementos = new wsTalsaRia();
            // The endpoint is the configured base path with the file name appended directly. The
            // base path must therefore already end with a separator.
            oComplementos.Url = SyraNor.Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            oComplementos.AutenticaWsValue = ws;
        }

        /// <summary>
        /// Starts a document stamped with the current time and an empty detail list. _Confirmar,
        /// _Condo, _Locador and _CatalogoInfo keep their default values.
        /// </summary>
        public Documento(string Nome, string ID)
        {
            _Data = DateTime.Now;
            _Nome = Nome;
            _ID = ID;
            _Info = string.Empty;
            _Titulo = string.Empty;
            _Sequencia = null;
            Info_Docto = new List<Documento_Info>();

            // Instancia o WS
            AutenticaWs ws = new AutenticaWs();
            ws.Usuario = SyraNor.Parametros.Usuario;
            ws.Senha = new CryptorEngine().Encrypt(SyraNor.Parametros.Senha, true);
            ws.Controle = new CryptorEngine().Encrypt("#CONTROLE_PLACEHOLDER@", true);
            ws.ApplicationName = SyraNor.Parametros.ApplicationName;
            oComplementos = new wsTalsaRia();
            oComplementos.Url = SyraNor.Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            oComplementos.AutenticaWsValue = ws;
        }

        /// <summary>
        /// Unlike the two-argument constructor, this one takes the date from the caller and derives
        /// _CatalogoInfo from the ID and the confirmation flag.
        /// </summary>
        public Documento(string Nome, string ID, DateTime Data, bool Confirmar)
        {
            _Data = Data;
            _Nome = Nome;
            _ID = ID;
            _Info = string.Empty;
            _Titulo = string.Empty;
            _Confirmar = Confirmar;
            _Sequencia = null;
            _Condo = null;
            _Locador = null;
            // A blank or whitespace ID gives 0. Otherwise Confirmar true gives 1 and false gives
            // 2. For example, ID "57" with Confirmar false gives 2.
            _CatalogoInfo = string.IsNullOrWhiteSpace(ID) ? 0 : (Confirmar ? 1 : 2);
            Info_Docto = new List<Documento_Info>();

            // Instancia o WS
            AutenticaWs ws = new AutenticaWs();
            ws.Usuario = SyraNor.Parametros.Usuario;
            ws.Senha = new CryptorEngine().Encrypt(SyraNor.Parametros.Senha, true);
            ws.Controle = new CryptorEngine().Encrypt("#CONTROLE_PLACEHOLDER@", true);
            ws.ApplicationName = SyraNor.Parametros.ApplicationName;
            oComplementos = new wsTalsaRia();
            oComplementos.Url = SyraNor.Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            oComplementos.AutenticaWsValue = ws;
        }


        /// <summary>
        /// Adds an entry only if no entry with the same key exists, so the first value stored for a
        /// key wins. Calling both Cria_ methods on one document keeps the earlier values for shared
        /// keys such as VALOR or TIPO_PAGAMENTO.
        /// </summary>
        private void Documento_Info_Adiciona(Documento_Info di)
        {
            if (Info_Docto.Exists(x => x._Chave == di._Chave))
                return;

            Info_Docto.Add(di);
        }

        /// <summary>
        /// Turns a barcode reading into detail entries, one per field that holds a usable value. A
        /// valid barcode yields entries of types 1 to 15. An invalid one only yields the PIX link
        /// and the payment type.
        /// </summary>
        public void Cria_Documentos_Info(CodigoBarras barra)
        {
            Documento_Info di = null;

            // When _Valido is false, the else branch below treats the reading as PIX data. None of
            // the boleto fields are read in that case.
            if (barra._Valido)
            {
                // Codigo de Barras e Linha Digitavel
                if (!string.IsNullOrEmpty(barra._CodBarras) && !string.IsNullOrEmpty(barra._LinhaDig))
                {
                    // The barcode and the digit line are added only as a pair. If either one is
                    // missing, neither is stored.
                    di = new Documento_Info(1, barra._CodBarras);
                    Documento_Info_Adiciona(di);
                    di = new Documento_Info(2, barra._LinhaDig);
                    Documento_Info_Adiciona(di);
                }
                // Valor
                if (barra._Valor > 0)
                {
                    di = new Documento_Info(3, barra._Valor.ToString());
                    Documento_Info_Adiciona(di);
                }
                // Vencimento
                if (barra._Vencto.Year != 1)
                {
                    di = new Documento_Info(4, barra._Vencto.ToString());
                    Documento_Info_Adiciona(di);
                }
                // Inscricao
                if (!string.IsNullOrEmpty(barra._Inscricao.ToString()) && barra._Inscricao != 0)
                {
                    // Tipo Inscricao
                    di = new Documento_Info(6, barra._Tp_Inscricao);
                    Documento_Info_Adiciona(di);
                    // Pesquisa Codigo e Nome do Condominio
                    di = new Documento_Info(7, barra._Inscricao.ToString());
                    Documento_Info_Adiciona(di);
                    // The lookup runs only after the type and number entries have been stored. If
                    // it returns a result, element 0 becomes EMPRESA_COD and _Condo, and element 1
                    // becomes EMPRESA_NOME.
                    List<string> condo = Pesquisa_Condominio(barra._Inscricao);
                    if (condo != null && condo.Count > 0)
                    {
                        di = new Documento_Info(8, condo[0]);
                        Documento_Info_Adiciona(di);
                        // Convert.ToInt32 throws if the returned code is not numeric. In that case
                        // the code entry has already been added but the name entry is not.
                        _Condo = Convert.ToInt32(condo[0]);
                        di = new Documento_Info(9, condo[1]);
                        Documento_Info_Adiciona(di);
                    }
                }
                // Cod Fornecedor
                if (barra._CodFornec != null && !string.IsNullOrEmpty(barra._CodFornec.ToString()))
                {
                    // The supplier code is stored under EMPRESA_ORGAO (type 11). Its mapped code,
                    // if any, goes under COD_FORNECEDOR (type 15).
                    di = new Documento_Info(11, barra._CodFornec);
                    Documento_Info_Adiciona(di);
                    // The mapping comes from ControleDocumentos.Fornecedor_Mapa. A null or empty
                    // result simply adds nothing.
                    string cod_mapa = new ControleDocumentos().Fornecedor_Mapa(barra._CodFornec.ToString());
                    if (cod_mapa != null && !string.IsNullOrEmpty(cod_mapa))
                    {
                        di = new Documento_Info(15, cod_mapa);
                        Documento_Info_Adiciona(di);
                    }
                }
                // Nome Fornecedor
                if (barra._NomeFornec != null && !string.IsNullOrEmpty(barra._NomeFornec.ToString()))
                {
                    di = new Documento_Info(12, barra._NomeFornec);
                    Documento_Info_Adiciona(di);
                }
                // Cnpj Fornecedor
                if (!string.IsNullOrEmpty(barra._Inscricao_Fornecedor.ToString()) && barra._Inscricao_Fornecedor != 0)
                {
                    di = new Documento_Info(5, barra._Inscricao_Fornecedor.ToString());
                    Documento_Info_Adiciona(di);
                }
                // Tipo Pagto
                if (barra._Tp_Pagto != null && !string.IsNullOrEmpty(barra._Tp_Pagto.ToString()))
                {
                    di = new Documento_Info(10, barra._Tp_Pagto);
                    Documento_Info_Adiciona(di);
                }
                // Nro Documento
                if (barra._NroDocto != null && !string.IsNullOrEmpty(barra._NroDocto.ToString()))
                {
                    di = new Documento_Info(13, barra._NroDocto);
                    Documento_Info_Adiciona(di);
                }
                // Cod Receita
                if (barra._CodigoReceita != null && !string.IsNullOrEmpty(barra._CodigoReceita.ToString()))
                {
                    di = new Documento_Info(14, barra._CodigoReceita);
                    Documento_Info_Adiciona(di);
                }
            }
            else
            {
                // Abrir no formato de PIX
                // Link do PIX
                if (!string.IsNullOrEmpty(barra._LinkPix))
                {
                    // The PIX link is stored under LINKPIX (type 21). This is the only entry type
                    // that this branch adds besides the payment type.
                    di = new Documento_Info(21, barra._LinkPix);
                    Documento_Info_Adiciona(di);
                }
                // Tipo Pagto
                if (barra._Tp_Pagto != null && !string.IsNullOrEmpty(barra._Tp_Pagto.ToString()))
                {
                    di = new Documento_Info(10, barra._Tp_Pagto);
                    Documento_Info_Adiciona(di);
                }
            }
        }

        /// <summary>
        /// Copies an imported XML record into detail entries. It also overwrites _ID when the
        /// record has a positive ID. The sistema argument chooses between the condominium and
        /// landlord lookups.
        /// </summary>
        public void Cria_Documentos_Info_XML(Documento_XML docto, int sistema)
        {
            Documento_Info di = null;

            // Id Catalago
            if (!string.IsNullOrEmpty(docto._ID.ToString()) && docto._ID > 0)
            {
                _ID = docto._ID.ToString();
                di = new Documento_Info(20, docto._ID.ToString());
                Documento_Info_Adiciona(di);
            }
            // Codigo de Barras
            if (!string.IsNullOrEmpty(docto._CodBarras))
            {
                di = new Documento_Info(1, docto._CodBarras);
                Documento_Info_Adiciona(di);
            }
            // Linha Digitavel
            if (!string.IsNullOrEmpty(docto._LinhaDig))
            {
                di = new Documento_Info(2, docto._LinhaDig);
                Documento_Info_Adiciona(di);
            }
            // Valor
            if (!string.IsNullOrEmpty(docto._Valor.ToString()))
            {
                di = new Documento_Info(3, docto._Valor.ToString());
                Documento_Info_Adiciona(di);
            }
            // Vencimento
            if (!string.IsNullOrEmpty(docto._Vencto.ToString()))
            {
                di = new Documento_Info(4, docto._Vencto.ToString());
                Documento_Info_Adiciona(di);
            }
            // Nome Condominio
            if (!string.IsNullOrEmpty(docto._Condominio))
            {
                di = new Documento_Info(9, docto._Condominio);
                Documento_Info_Adiciona(di);
            }
            // Cod Fornecedor
            if (docto._Fornecedor != null && !string.IsNullOrEmpty(docto._Fornecedor))
            {
                di = new Documento_Info(16, docto._Fornecedor);
                Documento_Info_Adiciona(di);
            }
            // Cnpj Fornecedor
            if (docto._CNPJ_Fornecedor != null && !string.IsNullOrEmpty(docto._CNPJ_Fornecedor))
            {
                di = new Documento_Info(5, docto._CNPJ_Fornecedor);
                Documento_Info_Adiciona(di);
            }

            // Cnpj Condominio
            if (!string.IsNullOrEmpty(docto._CNPJ_Condominio))
            {
                // Tipo Inscricao
                di = new Documento_Info(6, "0001,0002,0003,0004,0005,0006,0007,0008,0009".Contains(BaseUtility.SoNumeros(docto._CNPJ_Condominio, 14).Substring(8, 4)) ? "J" : "F");
                Documento_Info_Adiciona(di);
                // CNPJ Inscricao
                di = new Documento_Info(7, docto._CNPJ_Condominio);
                Documento_Info_Adiciona(di);
                // Pesquisa Codigo e Nome do Condominio
                if (!_Condo.HasValue || _Condo == 0)
                {
                    List<string> cond;

                    // Every other value of sistema goes to the landlord lookup. Both lookups
                    // receive the digits of the CNPJ as a long, so punctuation in the XML does not
                    // matter.
                    if (sistema == 85) // SIGADM
                        cond = Pesquisa_Condominio(Convert.ToInt64(BaseUtility.SoNumeros(docto._CNPJ_Condominio, 14)));
                    else
                        cond = Pesquisa_Locador(Convert.ToInt64(BaseUtility.SoNumeros(docto._CNPJ_Condominio, 14)));

                    if (cond != null && cond.Count > 0)
                    {
                        di = new Documento_Info(8, cond[0]);
                        Documento_Info_Adiciona(di);
                        _Condo = Convert.ToInt32(cond[0]);
                        di = new Documento_Info(9, cond[1]);
                        Documento_Info_Adiciona(di);
                    }
                }
            }
            // Numero Documento
            if (!string.IsNullOrEmpty(docto._NumeroDocto))
            {
                di = new Documento_Info(13, docto._NumeroDocto);
                Documento_Info_Adiciona(di);
            }
            // Nro NF
            if (!string.IsNullOrEmpty(docto._NumeroNF))
            {
                di = new Documento_Info(17, docto._NumeroNF);
                Documento_Info_Adiciona(di);
            }
            // Data Emissão
            if (!string.IsNullOrEmpty(docto._DataEmissaoNF.ToString()))
            {
                di = new Documento_Info(18, docto._DataEmissaoNF.ToString());
                Documento_Info_Adiciona(di);
            }
            // Cod Serviço
            if (!string.IsNullOrEmpty(docto._CodServico))
            {
                di = new Documento_Info(19, docto._CodServico);
                Documento_Info_Adiciona(di);
            }
        }

        /// <summary>
        /// Queries the service by registration number. When the result has elements, the caller
        /// gets a two-item list: element 0 is used as the code and element 1 as the name. A null or
        /// empty array gives null, and callers check for that.
        /// </summary>
        public List<string> Pesquisa_Condominio(long Inscricao)
        {
            try
            {
                string[] retorno = oComplementos.Pesquisa_Condominio(Inscricao, SyraNor.Parametros.Usuario, SyraNor.Parametros.IdentifCliente);
                if (retorno != null && retorno.Length > 0)
                {
                    // Only the first two elements are kept. Any further elements in the service's
                    // array are dropped.
                    List<string> cond = new List<string>(2) { retorno[0].ToString(), retorno[1].ToString() };
                    return cond;
                }
                else
                    return null;
            }
            catch (GoException ex)
            {
                // Each catch throws a new exception of the same type that carries only the
                // original message. Callers can still tell GoException and GoExceptionOperacional
                // apart, but the original exception object is not passed on.
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// This overload looks up by internal code rather than registration number and returns the
        /// service's string unchanged, which may be null.
        /// </summary>
        public string Pesquisa_Condominio(int codigo)
        {
            try
            {
                string retorno = oComplementos.Pesquisa_Condo(codigo, SyraNor.Parametros.Usuario, SyraNor.Parametros.IdentifCliente);
                return retorno;
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same shape as the condominium lookup by registration number, but it calls the landlord
        /// service. The client identifier and user are passed in the order that Pesquisa_Locador
        /// expects.
        /// </summary>
        public List<string> Pesquisa_Locador(long Inscricao)
        {
            try
            {
                string[] retorno = oComplementos.Pesquisa_Locador(Inscricao, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
                if (retorno != null && retorno.Length > 0)
                {
                    List<string> cond = new List<string>(2) { retorno[0].ToString(), retorno[1].ToString() };
                    return cond;
                }
                else
                    return null;
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the landlord service's string for an internal code without changing it. Errors
        /// are rethrown with the same pattern as the other lookups.
        /// </summary>
        public string Pesquisa_Locador(int codigo)
        {
            try
            {
                string retorno = oComplementos.Pesquisa_Locad(codigo, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
                return retorno;
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }

    /// <summary>
    /// A single key/value detail of a document. The key is either given directly or derived from a
    /// numeric type.
    /// </summary>
    public class Documento_Info
    {
        public string _Chave { get; set; }
        public string _Valor { get; set; }
        public int _Tipo { get; set; }

        /// <summary>
        /// With this constructor _Tipo stays 0. The key is used exactly as given.
        /// </summary>
        public Documento_Info(string Chave, string Valor)
        {
            _Chave = Chave;
            _Valor = Valor;
        }

        /// <summary>
        /// _Tipo must be assigned before Recupera_Chave runs, because the key is derived from it.
        /// </summary>
        public Documento_Info(int Tipo, string Valor)
        {
            _Tipo = Tipo;
            _Chave = Recupera_Chave();
            _Valor = Valor;
        }

        /// <summary>
        /// Maps the types 1 to 21 used by Documento to fixed key names. For example, type 8 becomes
        /// EMPRESA_COD.
        /// </summary>
        private string Recupera_Chave()
        {
            switch (_Tipo)
            {
                case 1:
                    return "CODBARRA";
                case 2:
                    return "LINHADIG";
                case 3:
                    return "VALOR";
                case 4:
                    return "VENCTO";
                case 5:
                    return "CNPJ_FORNECEDOR";
                case 6:
                    return "TIPO_INSCRICAO_EMPRESA";
                case 7:
                    return "INSCRICAO_EMPRESA";
                case 8:
                    return "EMPRESA_COD";
                case 9:
                    return "EMPRESA_NOME";
                case 10:
                    return "TIPO_PAGAMENTO";
                case 11:
                    return "EMPRESA_ORGAO";
                case 12:
                    return "EMPRESA_ORGAO_DESCRICAO";
                case 13:
                    return "NRO_DOCUMENTO";
                case 14:
                    return "CODIGO_RECEITA";
                case 15:
                    return "COD_FORNECEDOR";
                case 16:
                    return "FORNECEDOR";
                case 17:
                    return "NUMERO_NF";
                case 18:
                    return "DATA_EMISSAO_NF";
                case 19:
                    return "COD_SERVICO";
                case 20:
                    return "ID_CATALOGO";
                case 21:
                    return "LINKPIX";
            }
            // Any other type gets an empty key. Because of de-duplication by key, a document keeps
            // only the first such entry.
            return "";
        }
    }

    /// <summary>
    /// Appends documents without checking for duplicates or nulls.
    /// </summary>
    public class DocumentoColecao
    {
        public List<Documento> Colecao;

        public DocumentoColecao()
        {
            Colecao = new List<Documento>();
        }

        public void Adiciona(Documento Doc)
        {
            Colecao.Add(Doc);
        }
    }

    /// <summary>
    /// Holds one imported record with its text fields already converted. The numeric ID and the
    /// amount default to 0, and the two dates stay null when their input is empty.
    /// </summary>
    public class Documento_XML
    {
        public long _ID { get; set; }
        public string _Nome { get; set; }
        public string _Fornecedor { get; set; }
        public string _CNPJ_Fornecedor { get; set; }
        public string _Condominio { get; set; }
        public string _CNPJ_Condominio { get; set; }
        public DateTime? _Vencto { get; set; }
        public decimal _Valor { get; set; }
        public string _CodBarras { get; set; }
        public string _LinhaDig { get; set; }
        public string _NumeroNF { get; set; }
        public DateTime? _DataEmissaoNF { get; set; }
        public string _NumeroDocto { get; set; }
        public string _CodServico { get; set; }

        /// <summary>
        /// All inputs arrive as strings. The conversions use Convert, so malformed numbers or dates
        /// throw from this constructor.
        /// </summary>
        public Documento_XML(string ID, string Nome, string Fornecedor, string CNPJ_Fornecedor, string Condominio, string CNPJ_Condominio, string Vencto, string Valor, string CodBarras, string LinhaDig, string NumeroNF, string DataEmissaoNF, string NumeroDocto, string CodServico)
        {
            if (!string.IsNullOrEmpty(ID))
            {
                _ID = Convert.ToInt64(ID);
            }
            _Nome = Nome;
            _Fornecedor = Fornecedor;
            _CNPJ_Fornecedor = CNPJ_Fornecedor;
            _Condominio = Condominio;
            _CNPJ_Condominio = CNPJ_Condominio;
            if (!string.IsNullOrEmpty(Valor))
            {
                // When both separators are present, dots are treated as thousands separators and
                // removed. Any remaining dot then becomes a comma. For example, "1.234,56" becomes
                // "1234,56" and "1234.56" becomes "1234,56". Both are parsed with the current
                // culture.
                if (Valor.Contains(".") && Valor.Contains(","))
                    Valor = Valor.Replace(".", "");
                _Valor = Convert.ToDecimal(Valor.Replace('.', ','));
            }
            if (!string.IsNullOrEmpty(Vencto))
            {
                // Parsed with the current culture. An empty string leaves the due date null, which
                // makes Cria_Documentos_Info_XML skip it.
                _Vencto = Convert.ToDateTime(Vencto);
            }
            _CodBarras = CodBarras;
            _LinhaDig = LinhaDig;
            _NumeroNF = NumeroNF;
            if (!string.IsNullOrEmpty(DataEmissaoNF))
            {
                _DataEmissaoNF = Convert.ToDateTime(DataEmissaoNF);
            }
            _NumeroDocto = NumeroDocto;
            _CodServico = CodServico;
        }
    }

    /// <summary>
    /// Appends imported records in order, with no de-duplication.
    /// </summary>
    public class DocumentoXMLColecao
    {
        public List<Documento_XML> Colecao;

        public DocumentoXMLColecao()
        {
            Colecao = new List<Documento_XML>();
        }

        public void Adiciona(Documento_XML Doc)
        {
            Colecao.Add(Doc);
        }
    }
}
