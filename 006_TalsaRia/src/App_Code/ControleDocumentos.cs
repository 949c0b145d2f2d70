/*
 * Connects document cataloguing to the remote service and reads extracted-data files from disk.
 * The two Catalogo_Informacoes_Inserir methods walk a Documento's Info_Docto list. Each fills the
 * type 8 value from docto._Condo or docto._Locador, or from a default, and saves every row. When
 * no type 8 row was present, each adds an EMPRESA_COD row. LerExtracaoDados checks
 * Configuracao_ControleDocto, then parses the configured file as XML or JSON into a
 * DocumentoXMLColecao with fourteen text fields per entry. All service calls share one proxy
 * authenticated in the constructor.
 */
using System;
using System.IO;
using System.Xml;
using System.Data;
using System.Data.Common;
using Newtonsoft.Json;
using SyraNor;
using SyraNor.wsTalsaRia;


namespace TalsaRia.App_Code
{
    public class ControleDocumentos
    {
        wsTalsaRia oComplementos;

        /// <summary>
        /// The header is built the same way as in the other service wrappers: user, encrypted
        /// password, encrypted control value and application name, all fixed at construction.
        /// </summary>
        public ControleDocumentos()
        {
            AutenticaWs autenticaWs = new AutenticaWs();

            autenticaWs.Usuario = Parametros.Usuario;
            autenticaWs.Senha = (new CryptorEngine().Encrypt(Parametros.Senha, true));
            autenticaWs.Controle = (new CryptorEngine().Encrypt("CONTROLE_WS_PLACEHOLDER", true));
            autenticaWs.ApplicationName = Parametros.ApplicationName;

            oComplementos = new wsTalsaRia();
            oComplementos.Url = Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            oComplementos.AutenticaWsValue = autenticaWs;
        }

        /// <summary>
        /// The one-line wrappers pass IdentifCliente and then Usuario after their own arguments.
        /// They rethrow failures as new exceptions that hold only the message.
        /// </summary>
        public DataTable Lista_Tipo_Arquivo(int sistema)
        {
            try { return oComplementos.Lista_Tipo_Arquivo(sistema, Parametros.IdentifCliente, Parametros.Usuario); }
            catch (GoException gex)
            { throw new GoException(gex.Message); }
            catch (GoExceptionOperacional geo)
            { throw new GoExceptionOperacional(geo.Message); }
            catch (Exception ex)
            { throw new Exception(ex.Message); }
        }
        /// <summary>
        /// This check takes both id and sistema, while Catalogo_Tem_Documento below checks by id
        /// alone.
        /// </summary>
        public bool Catalogo_Existe(decimal id, int sistema)
        {
            try { return oComplementos.Catalogo_Existe(id, sistema, Parametros.IdentifCliente, Parametros.Usuario); }
            catch (GoException gex)
            { throw new GoException(gex.Message); }
            catch (GoExceptionOperacional geo)
            { throw new GoExceptionOperacional(geo.Message); }
            catch (Exception ex)
            { throw new Exception(ex.Message); }
        }
        public bool Catalogo_Tem_Documento(decimal id)
        {
            try { return oComplementos.Catalogo_Tem_Documento(id, Parametros.IdentifCliente, Parametros.Usuario); }
            catch (GoException gex)
            { throw new GoException(gex.Message); }
            catch (GoExceptionOperacional geo)
            { throw new GoExceptionOperacional(geo.Message); }
            catch (Exception ex)
            { throw new Exception(ex.Message); }
        }
        /// <summary>
        /// Saves every information row of docto to the service and makes sure a company code row is
        /// written whenever a code can be found. CondoPadrao is the fallback code when neither the
        /// document nor its type 8 row supplies one.
        /// </summary>
        public void Catalogo_Informacoes_Inserir(Documento docto, string CondoPadrao)
        {
            // _CondoInformado records whether a type 8 row was met during the loop. _StrCondominio
            // holds the code to write as EMPRESA_COD when none was.
            Boolean _CondoInformado = false;
            String _StrCondominio = string.Empty;

            try
            {
                _CondoInformado = false;
                _StrCondominio = string.Empty;

                //Pesquisar na coluna "tp" se é igual a 8 e coluna "valor" é vazia. Se não tiver vazio pegar o vlr do "Condominio" q foi selecionado no "Cad. Documentos".
                //Quando vier informado condo na extração de dados, alterar o campo "valor" d cod 8 com o cód cond informado na extração.
                //Se não vier condo na extração de dados, pegar o cod cond informado no "Cad. Documentos" e incluir na tabela DOCUMENTOS_INFO.

                foreach (Documento_Info info in docto.Info_Docto)
                {
                    if (info._Tipo == 8) //Código do Condomínio no GoImagem
                    {
                        // docto._Condo is nullable, and its ToString gives an empty string when it
                        // has no value. So any set code wins, and even 0 becomes "0". Otherwise an
                        // empty row value takes CondoPadrao, and a filled one is kept but trimmed.
                        // Example: _Condo null, _Valor empty, CondoPadrao " 12 " gives "12".
                        info._Valor = (!string.IsNullOrEmpty(docto._Condo.ToString()) ? docto._Condo.ToString().Trim() : (string.IsNullOrEmpty(info._Valor) ? CondoPadrao.Trim() : info._Valor.Trim()));
                        _CondoInformado = true;
                    }
                    else if (info._Tipo == 9)
                    {
                        // The lookup runs only for a type 9 row met before any type 8 row, because
                        // the flag is read at that moment. Its result can still be replaced after
                        // the loop.
                        if (docto._Condo.HasValue &&
                            !_CondoInformado)
                            _StrCondominio = docto.Pesquisa_Condominio(docto._Condo.Value);
                    }

                    //Salvar na Tabela DOCUMENTOS_INFO
                    oComplementos.Catalogo_Informacoes_Inserir(docto._ID, info._Chave, info._Valor, Parametros.IdentifCliente, Parametros.Usuario);
                }

                //Caso não tenha sido incluído na tabela DOCUMENTOS_INFO o cod do condomínio é necessário tentar incluir.
                if (docto._Condo.HasValue)
                {
                    // A nonzero _Condo overrides whatever the type 9 lookup returned. A zero or
                    // null code leaves _StrCondominio as the loop left it.
                    if (docto._Condo.Value != 0)
                    {
                        _StrCondominio = docto._Condo.Value.ToString();
                    }
                }

                // The extra EMPRESA_COD row is written only when no type 8 row existed, preferring
                // _StrCondominio over CondoPadrao. Example: _Condo 15 gives "15"; _Condo null with
                // CondoPadrao "7" gives "7"; when both are blank, nothing is written.
                if (!_CondoInformado)
                {
                    if (!string.IsNullOrWhiteSpace(_StrCondominio) ||
                        !string.IsNullOrWhiteSpace(CondoPadrao))
                    {
                        oComplementos.Catalogo_Informacoes_Inserir(docto._ID,
                                                               "EMPRESA_COD", //-> DOCUMENTOS_TIPO_INFO.CHAVE
                                                               (!string.IsNullOrEmpty(_StrCondominio) ? _StrCondominio.Trim() : CondoPadrao.Trim()),
                                                               Parametros.IdentifCliente,
                                                               Parametros.Usuario
                                                               );
                    }
                }
            }
            catch (GoException gex)
            { throw new GoException(gex.Message); }
            catch (GoExceptionOperacional geo)
            { throw new GoExceptionOperacional(geo.Message); }
            catch (Exception ex)
            { throw new Exception(ex.Message); }
        }
        /// <summary>
        /// Follows the same flow as Catalogo_Informacoes_Inserir, using docto._Locador,
        /// Pesquisa_Locador and LocPadrao in place of the _Condo values. The extra row is still
        /// keyed EMPRESA_COD.
        /// </summary>
        public void Catalogo_Informacoes_Inserir_Loc(Documento docto, string LocPadrao)
        {
            Boolean _LocInformado = false;
            String _StrLocador = string.Empty;

            try
            {
                _LocInformado = false;
                _StrLocador = string.Empty;

                foreach (Documento_Info info in docto.Info_Docto)
                {
                    if (info._Tipo == 8)
                    {
                        // As with _Condo, a _Locador holding any value, 0 included, replaces the
                        // row value. Only a null _Locador lets LocPadrao or the existing trimmed
                        // value through.
                        info._Valor = (!string.IsNullOrEmpty(docto._Locador.ToString()) ? docto._Locador.ToString().Trim() : (string.IsNullOrEmpty(info._Valor) ? LocPadrao.Trim() : info._Valor.Trim()));
                        _LocInformado = true;
                    }
                    else if (info._Tipo == 9)
                    {
                        if (docto._Locador.HasValue &&
                            !_LocInformado)
                            _StrLocador = docto.Pesquisa_Locador(docto._Locador.Value);
                    }

                    //Salvar na Tabela DOCUMENTOS_INFO
                    oComplementos.Catalogo_Informacoes_Inserir(docto._ID, info._Chave, info._Valor, Parametros.IdentifCliente, Parametros.Usuario);
                }

                // A nonzero _Locador takes precedence over the type 9 lookup result when the
                // fallback row is built.
                if (docto._Locador.HasValue)
                {
                    if (docto._Locador.Value != 0)
                    {
                        _StrLocador = docto._Locador.Value.ToString();
                    }
                }

                if (!_LocInformado)
                {
                    if (!string.IsNullOrWhiteSpace(_StrLocador) ||
                        !string.IsNullOrWhiteSpace(LocPadrao))
                    {
                        oComplementos.Catalogo_Informacoes_Inserir(docto._ID,
                                                               "EMPRESA_COD", //-> DOCUMENTOS_TIPO_INFO.CHAVE
                                                               (!string.IsNullOrEmpty(_StrLocador) ? _StrLocador.Trim() : LocPadrao.Trim()),
                                                               Parametros.IdentifCliente,
                                                               Parametros.Usuario
                                                               );
                    }
                }
            }
            catch (GoException gex)
            { throw new GoException(gex.Message); }
            catch (GoExceptionOperacional geo)
            { throw new GoExceptionOperacional(geo.Message); }
            catch (Exception ex)
            { throw new Exception(ex.Message); }
        }
        public void Catalogo_Mapa()
        {
            try { oComplementos.Catalogo_Mapa(Parametros.IdentifCliente, Parametros.Usuario); }
            catch (GoException gex)
            { throw new GoException(gex.Message); }
            catch (GoExceptionOperacional geo)
            { throw new GoExceptionOperacional(geo.Message); }
            catch (Exception ex)
            { throw new Exception(ex.Message); }
        }
        public String Fornecedor_Mapa(String cod_orgao)
        {
            try { return oComplementos.Fornecedor_Mapa(cod_orgao, Parametros.IdentifCliente, Parametros.Usuario); }
            catch (GoException gex)
            { throw new GoException(gex.Message); }
            catch (GoExceptionOperacional geo)
            { throw new GoExceptionOperacional(geo.Message); }
            catch (Exception ex)
            { throw new Exception(ex.Message); }
        }
        /// <summary>
        /// Unlike the other wrappers, this method and Verifica_Locador take the user from
        /// MDIPrincipal._Usuario rather than Parametros, and send it before IdentifCliente.
        /// </summary>
        public Boolean Verifica_Condo(int condominio)
        {
            try { return oComplementos.Verifica_Condo(condominio, MDIPrincipal._Usuario, Parametros.IdentifCliente); }
            catch (GoException gex)
            { throw new GoException(gex.Message); }
            catch (GoExceptionOperacional geo)
            { throw new GoExceptionOperacional(geo.Message); }
            catch (Exception ex)
            { throw new Exception(ex.Message); }
        }
        public Boolean Verifica_Locador(int locador)
        {
            try { return oComplementos.Verifica_Locador(locador, MDIPrincipal._Usuario, Parametros.IdentifCliente); }
            catch (GoException gex)
            { throw new GoException(gex.Message); }
            catch (GoExceptionOperacional geo)
            { throw new GoExceptionOperacional(geo.Message); }
            catch (Exception ex)
            { throw new Exception(ex.Message); }
        }
        /// <summary>
        /// Returns null when extraction is switched off, so callers must handle a null collection.
        /// The file name comes from configuration and is joined to path with a backslash. A
        /// TipoExtracaoDados of 0 selects XML, and any other value selects JSON. Every error is
        /// rethrown with a [LerExtracaoDados] prefix on top of the readers' own prefix, for example
        /// "[LerExtracaoDados] [LeituraExtracaoXML] ...". This includes the checks made here.
        /// </summary>
        public DocumentoXMLColecao LerExtracaoDados(String path)
        {
            try
            {
                if (!Configuracao_ControleDocto.ExtracaoDados) { return null; }
                if (String.IsNullOrWhiteSpace(Configuracao_ControleDocto.ArqExtracaoDados)) { throw new Exception("Nome do arquivo para leitura da extração de dados não foi informado."); }
                if (!File.Exists(path + "\\" + Configuracao_ControleDocto.ArqExtracaoDados)) { throw new Exception("Nome do arquivo informado para leitura da extração de dados não foi encontrado."); }
                if (Configuracao_ControleDocto.TipoExtracaoDados == 0)
                    return LeituraExtracaoXML(path + "\\" + Configuracao_ControleDocto.ArqExtracaoDados);
                else
                    return LeituraExtracaoJSON(path + "\\" + Configuracao_ControleDocto.ArqExtracaoDados);
            }
            catch (Exception ex) { throw new Exception("[LerExtracaoDados] " + ex.Message); }
        }

        /*
         * Metodos utilizados para realizar a leitura da extração de dados
         */
        private DocumentoXMLColecao LeituraExtracaoXML(String arq)
        {
            try
            {
                DocumentoXMLColecao _DocumentoLeiura = new DocumentoXMLColecao();
                XmlDocument _XMLDocto = new XmlDocument();
                // With a null resolver, the loader does not fetch external resources that the file
                // refers to, such as a DTD.
                _XMLDocto.XmlResolver = null;
                _XMLDocto.Load(arq);

                // Each child node of the root element becomes one entry, built from that node's
                // attributes. The argument order must match the Documento_XML constructor.
                foreach (XmlNode _Docto in _XMLDocto.DocumentElement.ChildNodes)
                {                    
                    // The image name comes from the IMAGEM attribute, or from NOME when IMAGEM is
                    // absent.
                    _DocumentoLeiura.Adiciona(
                        new Documento_XML(
                            GetValueXML(_Docto, "ID"),
                            GetValueXML(_Docto, "IMAGEM", "NOME"),
                            GetValueXML(_Docto, "FORNECEDOR"),
                            GetValueXML(_Docto, "CNPJ_FORNECEDOR"),
                            GetValueXML(_Docto, "CONDOMINIO"),
                            GetValueXML(_Docto, "CNPJ_CONDOMINIO"),
                            GetValueXML(_Docto, "VENCIMENTO"),
                            GetValueXML(_Docto, "VALOR"),
                            GetValueXML(_Docto, "BARCODE"),
                            GetValueXML(_Docto, "LINHADIG"),
                            GetValueXML(_Docto, "NUMERO_NF"),
                            GetValueXML(_Docto, "DATA_EMISSAO_NF"),
                            GetValueXML(_Docto, "NRO_DOCUMENTO"),
                            GetValueXML(_Docto, "COD_SERVICO")
                            )
                        );
                }

                return _DocumentoLeiura;
            }
            catch (Exception ex) { throw new Exception("[LeituraExtracaoXML] " + ex.Message); }
        }
        private String GetValueXML(XmlNode node, String coluna)
        {
            return GetValueXML(node, coluna, string.Empty);
        }
        /// <summary>
        /// Looks up the attribute named coluna and, if it is missing, tries coluna2 once. The
        /// recursive call passes an empty fallback, so the search stops after two names. A missing
        /// attribute yields an empty string, not null. Example: IMAGEM absent and NOME="a.pdf"
        /// gives "a.pdf"; both absent gives "".
        /// </summary>
        private String GetValueXML(XmlNode node, String coluna, String coluna2)
        {
            XmlNode _Col = node.Attributes.GetNamedItem(coluna);
            if (_Col != null)
                return _Col.Value;
            else
            {
                if (String.IsNullOrWhiteSpace(coluna2))
                    return string.Empty;
                else
                    return GetValueXML(node, coluna2, string.Empty);
            }
        }
        private DocumentoXMLColecao LeituraExtracaoJSON(String arq)
        {
            try
            {
                DocumentoXMLColecao _DocumentoLeiura = new DocumentoXMLColecao();

                // Json.NET turns a JSON object whose properties are arrays of row objects into a
                // DataSet, one table per property. Only the first table is read below.
                DataSet ds = JsonConvert.DeserializeObject<DataSet>(File.ReadAllText(arq));
                // A file with no tables or no rows yields null here, whereas an XML file with no
                // entries yields an empty collection.
                if (ds == null ||
                    ds.Tables.Count == 0 ||
                    ds.Tables[0].Rows.Count == 0)
                    return null;

                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    _DocumentoLeiura.Adiciona(
                        new Documento_XML(
                            GetValueJSON(ds.Tables[0], row, "ID"),
                            GetValueJSON(ds.Tables[0], row, "IMAGEM", "NOME"),
                            GetValueJSON(ds.Tables[0], row, "FORNECEDOR"),
                            GetValueJSON(ds.Tables[0], row, "CNPJ_FORNECEDOR"),
                            GetValueJSON(ds.Tables[0], row, "CONDOMINIO"),
                            GetValueJSON(ds.Tables[0], row, "CNPJ_CONDOMINIO"),
                            GetValueJSON(ds.Tables[0], row, "VENCIMENTO"),
                            GetValueJSON(ds.Tables[0], row, "VALOR"),
                            GetValueJSON(ds.Tables[0], row, "BARCODE"),
                            GetValueJSON(ds.Tables[0], row, "LINHADIG"),
                            GetValueJSON(ds.Tables[0], row, "NUMERO_NF"),
                            GetValueJSON(ds.Tables[0], row, "DATA_EMISSAO_NF"),
                            GetValueJSON(ds.Tables[0], row, "NRO_DOCUMENTO"),
                            GetValueJSON(ds.Tables[0], row, "COD_SERVICO")
                            )
                        );
                }

                return _DocumentoLeiura;
            }
            catch (Exception ex) { throw new Exception("[LeituraExtracaoJSON] " + ex.Message); }
        }
        private String GetValueJSON(DataTable dt, DataRow dr, String coluna)
        {
            return GetValueJSON(dt, dr, coluna, string.Empty);
        }
        /// <summary>
        /// Uses the same two-name fallback as GetValueXML, but on column names. A present column
        /// holding a null value becomes an empty string, because DBNull's ToString returns one.
        /// </summary>
        private String GetValueJSON(DataTable dt, DataRow dr, String coluna, String coluna2)
        {
            if (dt.Columns.Contains(coluna))
                return dr[coluna].ToString();
            else
            {
                if (String.IsNullOrWhiteSpace(coluna2))
                    return string.Empty;
                else
                    return GetValueJSON(dt, dr, coluna2, string.Empty);
            }
        }
    }
}
