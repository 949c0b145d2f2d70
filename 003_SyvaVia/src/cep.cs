/*
 * Looks up a Brazilian postal code (CEP) and fills address fields that callers read through the
 * properties once BuscaCep returns without throwing. The constructor loads the lookup settings
 * from ParamSistema: a mode, an encrypted key, a service order and the date of the last lookup. In
 * mode "0", BuscaCep tries several web services in the stored order and stops at the first one
 * that returns a street. It then rewrites the order so that services which failed move to the end.
 * In mode "1" it queries only one keyed XML service. Most services return the street as a single
 * string, which SeparaEndereco splits into type and name using the ilograd table, and
 * BuscaMunicipio can then look up a city code in ilmunic.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;
using System.Collections;
using SyvaVia;

using System.Web.Script.Serialization;

/**
*  Classe de Endereco
*/
public class CEP
{
    #region Variaveis

    /// <summary>
    /// Used to read the settings in the constructor and to write the date and the order back in
    /// BuscaCep.
    /// </summary>
    ParamSistema _Param;
    /// <summary>
    /// Mode read from TIPO_BUSCA_CEP. "0" tries the list of services and "1" queries only the keyed
    /// XML service. Any other value, including null, makes BuscaCep run no query.
    /// </summary>
    private string _Tipo;
    /// <summary>
    /// Decrypted value of BUSCA_CEP, sent as the chave argument by BuscarCep_ConsultarCep.
    /// </summary>
    private string _Chave;
    /// <summary>
    /// Service order read from ORDEM_BUSCA_CEP: service digits from 1 to 5, separated by commas or
    /// semicolons.
    /// </summary>
    private string _Ordem;
    /// <summary>
    /// Stays null when DATA_ULT_BUSCA_CEP is blank or missing. BuscaCep compares it with today's
    /// date to decide whether to reset the order.
    /// </summary>
    private DateTime? _DtUltConsulta;
    /// <summary>
    /// Only codes 87 and 99 read and write the settings under their own code. Every other value
    /// uses code 50.
    /// </summary>
    private int _Sistema;
    private bool _BuscaOk;
    /// <summary>
    /// Set once any service has answered, even without an address, so BuscaCep can tell "not found"
    /// apart from "no service reachable".
    /// </summary>
    private bool _ServicoOk;
    /// <summary>
    /// Filled by BuscaMunicipio. It stays 0 when no row matches or when the lookup was not
    /// requested.
    /// </summary>
    private int _CodigoMunicipio;
    private bool _PesquisarCodigoMunicipio;

    #endregion Variaveis

    #region Propriedades

    /// <summary>
    /// True after a service returned a street that is not blank.
    /// </summary>
    public bool BuscaOk
    {
        get { return _BuscaOk; }
    }

    public int CodigoMunicipio
    {
        get { return _CodigoMunicipio; }
    }

    public string Estado
    {
        get { return _Estado; }
    }

    public string Cidade
    {
        get { return _Cidade; }
    }

    public string Bairro
    {
        get { return _Bairro; }
    }

    public string Tipo_Logradouro
    {
        get { return _Tipo_Logradouro; }
    }

    public string Logradouro
    {
        get { return _Logradouro; }
    }

    /// <summary>
    /// Street type and name together, either as the service gave them or as built from the two
    /// parts.
    /// </summary>
    public String LogradouroCompleto
    {
        get { return _LogradouroCompleto; }
    }

    #endregion Propriedades

    /// <summary>
    /// Address fields start as empty strings, so the properties return empty strings before any
    /// lookup.
    /// </summary>
    private string _Estado = string.Empty;
    private string _Cidade = string.Empty;
    private string _Bairro = string.Empty;
    private string _Tipo_Logradouro = string.Empty;
    private string _Logradouro = string.Empty;
    private string _LogradouroCompleto = string.Empty;

    #region Construtor

    /// <summary>
    /// PesquisarCodigoMunicipio decides whether a successful BuscaCep also fills CodigoMunicipio.
    /// Any exception while loading is caught, and settings not yet read stay null. For example, if
    /// the settings cannot be listed, _Tipo stays null.
    /// </summary>
    public CEP(Boolean PesquisarCodigoMunicipio)
    {
        try
        {
            _PesquisarCodigoMunicipio = PesquisarCodigoMunicipio;

            #region variáveis

            // Settings are read and written with user code 0.
            int CodUsuario = 0;           

            #endregion variáveis

            _Param = new ParamSistema();

            _Sistema = BaseUtility.GetCodigoSistema();

            ArrayList ListaParametros = null;

            if (_Sistema == 87 || _Sistema == 99)
            {
                // The setting names are passed as one quoted, comma-separated list.
                ListaParametros = _Param.ListaParametrosValor(CodUsuario, "\'TIPO_BUSCA_CEP\',\'BUSCA_CEP\',\'ORDEM_BUSCA_CEP\',\'DATA_ULT_BUSCA_CEP\'", _Sistema);
            }
            else
            {
                ListaParametros = _Param.ListaParametrosValor(CodUsuario, "\'TIPO_BUSCA_CEP\',\'BUSCA_CEP\',\'ORDEM_BUSCA_CEP\',\'DATA_ULT_BUSCA_CEP\'", 50);
            }

            _Tipo = "0";
            if (ListaParametros.Count > 0)
            {
                // The list alternates names and values, so the index moves by two: entry i is a
                // name and entry i+1 is its value.
                for (int i = 0; i < ListaParametros.Count; i++, i++)
                {
                    if ((string)ListaParametros[i] == "BUSCA_CEP")
                    {
                        // The key is stored encrypted and is decrypted once per instance.
                        _Chave = SolvaDex.CryptorEngine.Decrypt(ListaParametros[i + 1].ToString(), false);
                    }

                    if ((string)ListaParametros[i] == "TIPO_BUSCA_CEP")
                    {
                        _Tipo = ListaParametros[i + 1].ToString();
                    }

                    if ((string)ListaParametros[i] == "ORDEM_BUSCA_CEP")
                    {
                        _Ordem = ListaParametros[i + 1].ToString();
                    }

                    // A blank date leaves _DtUltConsulta null, which forces the daily reset on the
                    // next lookup.
                    if ((string)ListaParametros[i] == "DATA_ULT_BUSCA_CEP" && !string.IsNullOrWhiteSpace(ListaParametros[i + 1].ToString()))
                    {
                        _DtUltConsulta = Convert.ToDateTime(ListaParametros[i + 1].ToString());
                    }
                }
            }
        }
        catch
        {

        }
    }

    #endregion Construtor

    #region Métodos

    /// <summary>Endereço de um serviço de CEP: a AppSettings de mesmo nome, senão o endereço do serviço.</summary>
    private static string Endereco(string chave, string padrao)
    {
        return System.Configuration.ConfigurationManager.AppSettings[chave] ?? padrao;
    }

    /// <summary>
    /// cep is an int, so leading zeros are lost and each service method pads it back to 8 digits.
    /// Throws GoExceptionOperacional with a not-found message when a service answered without an
    /// address, and with an unavailable message when no service answered.
    /// </summary>
    public void BuscaCep(int cep)
    {
        try
        {
            Boolean SalvarOrdem = false;
            String ServicoFalho = string.Empty;
            String NovaOrdem = string.Empty;
            
            // This order is used on the first lookup of each day and is stored when no service
            // failed.
            String Default = "1,2,3,4,5";

            if (_Tipo == "0")
            {                                

                String[] Servicos = new String[5];
                // The first lookup of a day, or one with no stored date, resets the order to
                // Default and stores today's date. Services moved to the end on an earlier day
                // therefore get their default place again.
                if (_DtUltConsulta == null || _DtUltConsulta != DateTime.Now.Date)
                {
                    Servicos = Default.Split(';', ',');

                    // The reset order is flagged for saving only if it differs from the stored
                    // one. It is still written only when the lookup succeeds.
                    if (Default != _Ordem)
                    {
                        SalvarOrdem = true;
                    }

                    if (_Sistema == 87 || _Sistema == 99)
                    {
                        _Param.GravaParametros("U", 0, "DATA_ULT_BUSCA_CEP", DateTime.Now.Date.ToString("dd/MM/yyyy"), null, _Sistema);
                    }
                    else
                    {
                        _Param.GravaParametros("U", 0, "DATA_ULT_BUSCA_CEP", DateTime.Now.Date.ToString("dd/MM/yyyy"), null, 50);
                    }
                }
                else
                {
                    // On the same day, the order written by an earlier lookup is reused.
                    Servicos = _Ordem.Split(';', ',');
                }

                // Clears the fields from any earlier call on this instance before the services are
                // tried.
                _Tipo_Logradouro = string.Empty;
                _Logradouro = string.Empty;
                _Bairro = string.Empty;
                _Cidade = string.Empty;
                _Estado = string.Empty;
                _BuscaOk = false;
                _ServicoOk = false;

                // Services are tried in order until one sets _BuscaOk. An entry other than 1 to 5
                // calls nothing and the loop moves on.
                foreach (String Servico in Servicos)
                {
                    try
                    {
                        if (Servico == "1")
                        {
                            Correios_Ws_ConsultarCep(cep.ToString());
                        }
                        else if (Servico == "2")
                        {
                            ViaCep_ConsultarCep(cep.ToString());
                        }
                        else if (Servico == "3")
                        {
                            PostMon_ConsultarCep(cep.ToString());
                        }
                        else if (Servico == "4")
                        {
                            RepublicaVirtual_ConsultarCep(cep.ToString());
                        }
                        else if (Servico == "5")
                        {
                            Correios_buscaCepConfirma_ConsultarCep(cep.ToString());
                        }

                        if (_BuscaOk)
                        {
                            break;
                        }
                    }
                    catch (Exception exc)
                    {
                        // An exception whose text, with special characters removed and in upper
                        // case, contains "CEP NAO ENCONTRADO" counts as an answer. Any other
                        // exception marks the service as failed and schedules the order to be
                        // saved.
                        if (!BaseUtility.RetiraCaracteresEspeciais(exc.Message.ToString()).ToUpper().Contains("CEP NAO ENCONTRADO"))
                        {
                            SalvarOrdem = true;

                            if (String.IsNullOrWhiteSpace(ServicoFalho))
                            {
                                ServicoFalho = Servico;
                            }
                            else
                            {
                                ServicoFalho += "," + Servico;
                            }
                        }
                        else
                        {
                            _ServicoOk = true;
                        }
                    }
                }

                // The order is written only when the lookup succeeded. The single & evaluates both
                // operands and gives the same result as && here.
                if (_BuscaOk & SalvarOrdem)
                {                    
                    // Working services keep their relative order, and failed services go to the
                    // end in the order they failed. Example: with order "1,2,3,4,5", services 1
                    // and 2 throw and 3 finds the address, so ServicoFalho is "1,2" and NovaOrdem
                    // becomes "3,4,5,1,2". Services after the successful one were not tried but
                    // keep their place.
                    if (!String.IsNullOrWhiteSpace(ServicoFalho))
                    {
                        foreach (String ParamDef in Servicos)
                        {
                            // Membership is tested with a substring search on ServicoFalho. This
                            // matches correctly because every service code is a single digit.
                            if (!ServicoFalho.Contains(ParamDef))
                            {
                                if (String.IsNullOrWhiteSpace(NovaOrdem))
                                {
                                    NovaOrdem = ParamDef;
                                }
                                else
                                {
                                    NovaOrdem += "," + ParamDef;
                                }
                            }
                        }

                        if (String.IsNullOrWhiteSpace(NovaOrdem))
                        {
                            NovaOrdem = ServicoFalho;
                        }
                        else
                        {
                            NovaOrdem += "," + ServicoFalho;
                        }
                    }
                    else
                    {
                        // With no failures, SalvarOrdem was set only by the daily reset, so the
                        // default order is stored.
                        NovaOrdem = Default;
                    }

                    if (_Sistema == 87 || _Sistema == 99)
                    {                        
                        _Param.GravaParametros("U", 0, "ORDEM_BUSCA_CEP", NovaOrdem, null, _Sistema);
                    }
                    else
                    {
                        _Param.GravaParametros("U", 0, "ORDEM_BUSCA_CEP", NovaOrdem, null, 50);
                    }                   
                }
            }
            else if (_Tipo == "1")
            {
                try
                {
                    // Mode "1" uses only the keyed service and keeps no order.
                    BuscarCep_ConsultarCep(cep.ToString());
                }
                catch (GoExceptionOperacional)
                {
                    // A GoExceptionOperacional here means the service answered with a resultado
                    // other than "1", so it counts as an answer. Its own message is dropped, and
                    // the not-found message below is thrown when _BuscaOk is false. Any other
                    // exception leaves _ServicoOk unchanged.
                    _ServicoOk = true;
                }
                catch
                {
                }
            }

            if (_BuscaOk)
            {
                if (_PesquisarCodigoMunicipio)
                {
                    BuscaMunicipio();
                }
            }
            else if (_ServicoOk)
            {
                throw new GoExceptionOperacional("CEP não foi encontrado.");
            }

            // When _BuscaOk is true, _ServicoOk was also set by the service method that found the
            // address, so this throw is skipped.
            if (!_ServicoOk)            
            {
                throw new GoExceptionOperacional("Não foi possível efetuar a consulta do CEP.\n\nServiços indisponíveis ou sem acesso a internet.");
            }

        }
        catch (GoExceptionOperacional e)
        {
            // Both handlers rethrow a new exception of the same kind that carries only the
            // message.
            throw new GoExceptionOperacional(e.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Queries the AtendeClienteService web service client. Like the other service methods, it
    /// rethrows any error as a plain Exception that keeps only the message.
    /// </summary>
    private void Correios_Ws_ConsultarCep(string cep)
    {
        try
        {
            // Restores leading zeros lost in the int, so 1310100 becomes "01310100".
            cep = cep.PadLeft(8, '0');

            SyvaVia.wsCorreios.AtendeClienteService service = new SyvaVia.wsCorreios.AtendeClienteService();

            SyvaVia.wsCorreios.enderecoERP result = service.consultaCEP(cep);

            // The service returns the whole street in end, and SeparaEndereco splits it
            // afterwards.
            if (!String.IsNullOrWhiteSpace(result.end))
            {
                _Tipo_Logradouro = string.Empty;
                _Logradouro = string.Empty;
                _LogradouroCompleto = result.end;
                _Bairro = result.bairro;
                _Cidade = result.cidade;
                _Estado = result.uf;
                _BuscaOk = true;

                SeparaEndereco();
            }
            else
            {
                _BuscaOk = false;
            }

            // Reached whether or not an address came back, so an empty answer counts as "not
            // found" rather than as a failure.
            _ServicoOk = true;
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    private void Correios_buscaCepConfirma_ConsultarCep(string cep)
    {
        try
        {
            cep = cep.PadLeft(8, '0');

            // Posts a form and reads an HTML page, which GetValueByTag then cuts into fields.
            String url = Endereco("CEP_CorreiosMovel", "http://m.correios.com.br/") + "movel/buscaCepConfirma.do";
            // ServicePointManager.SecurityProtocol is process-wide, so this setting also applies
            // to later connections made anywhere in the process.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            WebRequest req = WebRequest.Create(new Uri(url));
            req.Method = "POST";

            req.ContentType = "application/x-www-form-urlencoded";
            byte[] sentData = System.Text.Encoding.ASCII.GetBytes("cepEntrada=" + cep + "&tipoCep=&cepTemp=&metodo=buscarCep");
            req.GetRequestStream().Write(sentData, 0, sentData.Length);

            WebResponse res = req.GetResponse();
            // The response body is decoded as ISO-8859-1.
            string xml = new StreamReader(res.GetResponseStream(), System.Text.Encoding.GetEncoding("ISO-8859-1")).ReadToEnd();
            res.Close();

            // An empty or missing Logradouro field is treated as no address found.
            if (!String.IsNullOrWhiteSpace(GetValueByTag(xml, "Logradouro")))
            {
                _Tipo_Logradouro = string.Empty;
                _Logradouro = string.Empty;
                _LogradouroCompleto = GetValueByTag(xml, "Logradouro");
                _Bairro = GetValueByTag(xml, "Bairro");
                // Localidade holds the city and the state in one field. The city is the text
                // before the first run of three spaces, and the state is the two capital letters
                // at the end. Example: "Cidade   /XY" gives "Cidade" and "XY". A value without
                // three spaces gives an empty city.
                _Cidade = System.Text.RegularExpressions.Regex.Match(GetValueByTag(xml, "Localidade"), @"^(.*?)   ").Groups[1].Value;
                _Estado = System.Text.RegularExpressions.Regex.Match(GetValueByTag(xml, "Localidade"), @"([A-Z]{2})$").Groups[1].Value;
                _BuscaOk = true;

                SeparaEndereco();
            }
            else
            {
                _BuscaOk = false;
            }

            _ServicoOk = true;
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    private void ViaCep_ConsultarCep(string cep)
    {
        try
        {
            cep = cep.PadLeft(8, '0');

            string data;
            // The CEP goes into the path, and the JSON answer is read as one string.
            using (StreamReader leitor = new StreamReader(WebRequest.Create(new Uri(Endereco("CEP_ViaCep", "http://viacep.com.br/") + "ws/" + cep + "/json")).GetResponse().GetResponseStream()))
                data = leitor.ReadToEnd();

            var serializer = new JavaScriptSerializer();
            // Deserialize<object> yields nested dictionaries, which are read by key through
            // dynamic.
            dynamic item = serializer.Deserialize<object>(data);

            if (item != null && (!string.IsNullOrWhiteSpace(item["logradouro"])))
            {
                _Tipo_Logradouro = string.Empty;
                _Logradouro = string.Empty;
                _LogradouroCompleto = item["logradouro"];
                _Bairro = item["bairro"];
                _Cidade = item["localidade"];
                _Estado = item["uf"];
                _BuscaOk = true;

                SeparaEndereco();
            }
            else
            {
                _BuscaOk = false;
            }

            _ServicoOk = true;
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Works like ViaCep_ConsultarCep, but the city and state come from the keys cidade and estado.
    /// </summary>
    private void PostMon_ConsultarCep(string cep)
    {
        try
        {
            //Optando pelo formato json, pois achei mais simples a obtenção do objeto do que no XML

            cep = cep.PadLeft(8, '0');

            string data;
            using (StreamReader leitor = new StreamReader(WebRequest.Create(new Uri(Endereco("CEP_PostMon", "http://api.postmon.com.br/") + "v1/cep/" + cep)).GetResponse().GetResponseStream()))
                data = leitor.ReadToEnd();

            var serializer = new JavaScriptSerializer();
            dynamic item = serializer.Deserialize<object>(data);

            if (item != null && (!string.IsNullOrWhiteSpace(item["logradouro"])))
            {
                _Tipo_Logradouro = string.Empty;
                _Logradouro = string.Empty;
                _LogradouroCompleto = item["logradouro"];
                _Bairro = item["bairro"];
                _Cidade = item["cidade"];
                _Estado = item["estado"];
                _BuscaOk = true;

                SeparaEndereco();
            }
            else
            {
                _BuscaOk = false;
            }

            _ServicoOk = true;
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// This service returns the street type and name separately, so the full street is built here
    /// and SeparaEndereco is not called.
    /// </summary>
    private void RepublicaVirtual_ConsultarCep(string cep)
    {
        try
        {
            //Optando pelo formato json, pois achei mais simples a obtenção do objeto do que no XML

            cep = cep.PadLeft(8, '0');

            string data;
            using (StreamReader leitor = new StreamReader(WebRequest.Create(new Uri(Endereco("CEP_RepublicaVirtual", "http://cep.republicavirtual.com.br/") + "web_cep.php?cep=" + cep + "&formato=json")).GetResponse().GetResponseStream()))
                data = leitor.ReadToEnd();

            var serializer = new JavaScriptSerializer();

            dynamic item = serializer.Deserialize<object>(data);

            if (item != null && (!string.IsNullOrWhiteSpace(item["logradouro"])))
            {
                _Tipo_Logradouro = item["tipo_logradouro"];
                _Logradouro = item["logradouro"];
                // Example: "Rua" and "das Flores" give "Rua das Flores".
                _LogradouroCompleto = _Tipo_Logradouro + " " + _Logradouro;

                _Bairro = item["bairro"];
                _Cidade = item["cidade"];
                _Estado = item["uf"];
                _BuscaOk = true;
            }
            else
            {
                _BuscaOk = false;
            }

            _ServicoOk = true;
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Reads the XML answer of the keyed service, sending _Chave. A resultado other than "1"
    /// becomes a GoExceptionOperacional, which BuscaCep counts as an answer.
    /// </summary>
    private void BuscarCep_ConsultarCep(string cep)
    {
        try
        {
            cep = cep.PadLeft(8, '0');

            //Search cep from homepage of BuscarCep
            XmlTextReader xReader = new XmlTextReader(Endereco("CEP_BuscarCep", "http://www.buscarcep.com.br/") + "?cep=" + cep + "&formato=xml&chave=" + _Chave);
            // The document's DTD is ignored rather than processed.
            xReader.DtdProcessing = DtdProcessing.Ignore;

            xReader.MoveToContent();
            do
            {
                // The element name is taken before Read moves the reader onto the element's text
                // node. That node's Value is then stored according to the name, and elements not
                // listed in the switch are ignored.
                String availableName = xReader.Name;
                if (xReader.NodeType == XmlNodeType.Element)
                {
                    xReader.Read();
                    String value = xReader.Value;
                    switch (availableName)
                    {
                        case "tipo_logradouro":
                            _Tipo_Logradouro = value;
                            break;
                        case "logradouro":
                            _Logradouro = value;
                            break;
                        case "bairro":
                            _Bairro = value;
                            break;
                        case "cidade":
                            _Cidade = value;
                            break;
                        case "uf":
                            _Estado = value;
                            break;
                        case "resultado":
                            // A resultado of "1" means success. Each known negative code throws
                            // its own message, and any other value throws a generic one.
                            if (value != "1")
                            {
                                if (value == "-1")
                                {
                                    throw new GoExceptionOperacional("Cep não encontrado.");
                                }
                                else if (value == "-2")
                                {
                                    throw new GoExceptionOperacional("Formato de CEP inválido.");
                                }
                                else if (value == "-3")
                                {
                                    throw new GoExceptionOperacional("Busca de CEP congestionada. Aguarde alguns segundos e tente novamente.");
                                }
                                else if (value == "-4")
                                {
                                    throw new GoExceptionOperacional("Ip banido. Contate o administrador.");
                                }
                                else if (value == "-5")
                                {
                                    throw new GoExceptionOperacional("Chave banida. Contate o administrador.");
                                }
                                else
                                {
                                    throw new GoExceptionOperacional("Erro na busca de CEP.");
                                }
                            }
                            break;                        
                    }
                }

            } while (xReader.Read()); //Read document

            // The result always contains the separating space. It is therefore blank only when
            // both parts are empty or whitespace; for example, two empty parts give " ", which
            // sets _BuscaOk to false.
            _LogradouroCompleto = _Tipo_Logradouro + " " + _Logradouro;

            if (String.IsNullOrWhiteSpace(_LogradouroCompleto))
            {
                _BuscaOk = false;
            }
            else
            {
                _BuscaOk = true;
            }            

            _ServicoOk = true;

        }
        catch (GoExceptionOperacional e)
        {
            throw new GoExceptionOperacional(e.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Cuts one value out of the HTML. It finds the resposta span that starts with tag, moves to
    /// the next respostadestaque span, skips that span's 31-character opening tag, and takes the
    /// text up to the next closing span tag.
    /// </summary>
    private string GetValueByTag(String value, string tag)
    {
        try
        {
            // Line breaks are removed so that a value spread over several lines comes out as one
            // line.
            value = value.Replace("\r", "").Replace("\n", "");
            value = value.Substring(value.IndexOf("<span class=\"resposta\">" + tag));
            value = value.Substring(value.IndexOf("<span class=\"respostadestaque\">") + 31);
            value = value.Substring(0, value.IndexOf("</span>"));
            return value.Trim();
        }
        catch (ArgumentOutOfRangeException)
        {
            // When the tag's span or the closing span tag is missing, IndexOf returns -1 and
            // Substring throws ArgumentOutOfRangeException, which is reported as an empty string.
            return string.Empty;
        }
    }

    /// <summary>
    /// Returns the street-type description from ilograd that the street starts with, or an empty
    /// string when none matches.
    /// </summary>
    private string LeTipoLogradouro(string Logradouro)
    {
        ArrayList ResultTable = new ArrayList();
        
        System.Data.Common.DbCommand cmd;

        string QueryString;

        // Obtem o valor
        QueryString = "select descricao from ilograd where descricao <> ''";

        DALTelmerix.csDALTelmerix Dal = new DALTelmerix.csDALTelmerix();

        cmd = Dal.Cria_Comando(QueryString);

        cmd.CommandType = System.Data.CommandType.Text;

        try
        {
            // Le o logradouro
            Dal.ExecuteQuery(ref cmd, ref ResultTable);            

            // The first row that is a case-insensitive prefix of the street wins. The second test
            // repeats the comparison after BaseUtility.RetiraCaracteresEspeciais on both strings.
            // Rows are checked in the order the query returns them, and the query has no ORDER BY.
            // Example: "Rua das Flores" with "Rua" in the table returns "Rua".
            foreach (String Log in ResultTable)
            {
                if (Logradouro.ToUpper().IndexOf(Log.ToUpper()) == 0)
                {
                    return Log;
                }
                else if (BaseUtility.RetiraCaracteresEspeciais(Logradouro.ToUpper()).IndexOf(BaseUtility.RetiraCaracteresEspeciais(Log.ToUpper())) == 0)
                {
                    return Log;
                }
            }

            return string.Empty;
        }
        catch (GoException e)
        {
            throw new GoException(e.Message);
        }
        catch (GoExceptionOperacional e)
        {
            throw new GoExceptionOperacional(e.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {
            // The command is disposed whether the query succeeds or throws.
            cmd.Dispose();
        }
    }

    /// <summary>
    /// Runs inside each calling service method's try block. A database error here therefore
    /// propagates out of that method, and BuscaCep counts the service as failed and tries the next
    /// one.
    /// </summary>
    private void SeparaEndereco()
    {
        //Separa o tipo logradouro do logradouro completo
        string TipoLogradouro = LeTipoLogradouro(_LogradouroCompleto);
        if (!String.IsNullOrWhiteSpace(TipoLogradouro))
        {
            _Tipo_Logradouro = TipoLogradouro;
            // Cuts by the length of the matched description. Example: for "Rua das Flores", the
            // match "Rua" gives a type of "Rua" and, via Substring(3).Trim(), a name of "das
            // Flores".
            _Logradouro = _LogradouroCompleto.Substring(TipoLogradouro.Length).Trim();
        }
        else
        {
            _Tipo_Logradouro = string.Empty;
            _Logradouro = _LogradouroCompleto.Trim();
        }
    }

    /// <summary>
    /// Looks up the city code by the exact city and state text returned by the service. BuscaCep
    /// calls it only after a successful lookup.
    /// </summary>
    private void BuscaMunicipio()
    {

        string Cidade = string.Empty;
        string Estado = string.Empty;

        Cidade = _Cidade;
        Estado = _Estado;
        
        string Resultado = string.Empty;

        System.Data.Common.DbCommand cmd;

        string QueryString;

        // Obtem o valor
        QueryString = "select top 1 codigo from ilmunic "
                                + "where CIDADE = @Cidade and ESTADO = @Estado";

        DALTelmerix.csDALTelmerix Dal = new DALTelmerix.csDALTelmerix();

        cmd = Dal.Cria_Comando(QueryString);

        cmd.CommandType = System.Data.CommandType.Text;

        System.Data.Common.DbParameter ParCidade = cmd.CreateParameter();
        ParCidade.ParameterName = "@Cidade";
        ParCidade.DbType = System.Data.DbType.String;
        // A null city or state is sent as DBNull.
        ParCidade.Value = (object)Cidade ?? DBNull.Value;
        cmd.Parameters.Add(ParCidade);

        System.Data.Common.DbParameter ParEstado = cmd.CreateParameter();
        ParEstado.ParameterName = "@Estado";
        ParEstado.DbType = System.Data.DbType.String;
        ParEstado.Value = (object)Estado ?? DBNull.Value;
        cmd.Parameters.Add(ParEstado);

        try
        {
            // Le o código
            Dal.ExecuteQuery(ref cmd, ref Resultado);

            // An empty Resultado means no row matched and leaves _CodigoMunicipio unchanged. A
            // value that is not numeric makes Convert.ToInt32 throw, and the error is rethrown
            // below.
            if (!string.IsNullOrEmpty(Resultado))
            {
                _CodigoMunicipio = Convert.ToInt32(Resultado);
            }
        }
        catch (GoException e)
        {
            throw new GoException(e.Message);
        }
        catch (GoExceptionOperacional e)
        {
            throw new GoExceptionOperacional(e.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {
            cmd.Dispose();
        }
    }

    #endregion Métodos
}
