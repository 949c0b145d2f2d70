/*
 * Sends XML lots and lot queries to several SOAP web service clients and hands each raw reply to a
 * shared reader method, whose string each method returns. Each client is built lazily the first
 * time it is needed and stored in a field such as oWsBH, so later calls reuse it, and it is set up
 * once with the certificate in _Certificado, an unlimited timeout, a new cookie container and a
 * GUID used as both user agent and connection group. Some services also need a cabecalho header,
 * which is serialized from a generated class and sent next to the lot. Every reply is stored in
 * the shared _RetornoWebService field, and most are also copied as files into a teste_nfe folder
 * under the temp path before being read.
 */
using System;
using System.Text;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Net;

    public partial class GerarNfse
    {

        /// <summary>
        /// Sends a lot through RecepcionarLoteRps together with a version 1.00 header. The header
        /// and the reply are saved as files in the temp folder, and the method returns what
        /// LeituraArquivoRetorno makes of the reply.
        /// </summary>
        protected string EnviarXml_Bh(string sXml)
        {
            bh.cabecalho oCabec = new bh.cabecalho();
            oCabec.versao = "1.00";
            oCabec.versaoDados = "1.00";

            //CABECALHO
            System.Xml.Serialization.XmlSerializer sx = new System.Xml.Serialization.XmlSerializer(typeof(bh.cabecalho));
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.IO.TextWriter tw = new System.IO.StreamWriter(ms);

            sx.Serialize(tw, oCabec);
            // Serialize leaves the stream positioned at its end. Rewinding to 0 is needed, because
            // otherwise Load would start reading at the end and find no root element.
            ms.Position = 0;

            XmlDocument oDocCabec = new XmlDocument();
            // The header is loaded into an XmlDocument so that it can be taken back as a string
            // through InnerXml further down.
            oDocCabec.Load(ms);


            //WEB SERVICE
            if (oWsBH == null)
            {
                // The URL, certificate and connection settings below are applied only when the
                // client is first created. A later change to _Certificado or to the stored URL
                // does not reach a client that is already cached, and this applies to every lazily
                // built client in this class.
                oWsBH = new GarviRix.wsBH.NfseWSService();

                // A null, empty or blank stored URL leaves the client's built-in default Url in
                // place.
                string sWebSer = RecuperarURL_WebService("WEBSERVICE_BH");
                if (!string.IsNullOrWhiteSpace(sWebSer))
                {
                    oWsBH.Url = sWebSer;
                }

                oWsBH.ClientCertificates.Add(_Certificado);
                // A timeout of -1 means no timeout, so the call waits for the server for as long
                // as it takes.
                oWsBH.Timeout = -1;
                oWsBH.CookieContainer = new System.Net.CookieContainer();
                // The new GUID becomes both the user agent and the connection group name. This
                // keeps this client's HTTP connections in a pool of their own, separate from the
                // other clients.
                oWsBH.UserAgent = Guid.NewGuid().ToString();
                oWsBH.ConnectionGroupName = oWsBH.UserAgent;

            }

            string sCabecalho = oDocCabec.InnerXml;
            string sCaminho = System.IO.Path.GetTempPath();
            // GetTempPath returns a path that ends with a separator, so appending the name gives a
            // subfolder of the temp directory. The files below are named with backslash paths
            // inside it.
            sCaminho += "teste_nfe";
            if (!System.IO.Directory.Exists(sCaminho))
            {
                System.IO.Directory.CreateDirectory(sCaminho);
            }
            // The header is saved before the call, so it is already on disk even if the call
            // fails.
            oDocCabec.Save(sCaminho + @"\testeCabBH.xml");

            try
            {
                // The raw reply is kept in _RetornoWebService as well as being parsed, so other
                // members can still read the text after this method returns.
                _RetornoWebService = oWsBH.RecepcionarLoteRps(sCabecalho, sXml);

                XmlDocument oDocRetorno = new XmlDocument();
                // LoadXml throws on a reply that is not well-formed XML. That exception goes to
                // the catch, so such a reply never reaches LeituraArquivoRetorno.
                oDocRetorno.LoadXml(_RetornoWebService);
                oDocRetorno.Save(sCaminho + @"\testeRetornoBH.xml");

                return LeituraArquivoRetorno(_RetornoWebService);

            }
            catch (Exception e)
            {
                // Callers receive a plain Exception that carries only the original message. The
                // original exception type and stack trace are not passed on.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Sends a lot through the synchronous receive operation with a version 2.00 header. Unlike
        /// the Bh send, it saves the outgoing lot first, which also requires sXml to be well-formed
        /// XML before any network call is made.
        /// </summary>
        protected string EnviarXml_Semfaz(string sXml)
        {
            string sCaminho = System.IO.Path.GetTempPath();
            sCaminho += "teste_nfe";
            if (!System.IO.Directory.Exists(sCaminho))
            {
                System.IO.Directory.CreateDirectory(sCaminho);
            }
            XmlDocument teste_antes_cab = new XmlDocument();
            // This parse happens outside the try, so malformed input escapes as the original
            // XmlException rather than the wrapped Exception that the catch below produces.
            teste_antes_cab.LoadXml(sXml);
            teste_antes_cab.Save(sCaminho + @"\testeSemfaz_semacento.xml");

            semfaz.cabecalho oCabec = new semfaz.cabecalho();
            oCabec.versao = "2.00";
            // The header version here is 2.00, while the Bh header is 1.00. The two headers come
            // from different generated cabecalho classes.
            oCabec.versaoDados = "2.00";

            //CABECALHO
            System.Xml.Serialization.XmlSerializer sx = new System.Xml.Serialization.XmlSerializer(typeof(semfaz.cabecalho));
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.IO.TextWriter tw = new System.IO.StreamWriter(ms);

            sx.Serialize(tw, oCabec);
            ms.Position = 0;

            XmlDocument oDocCabec = new XmlDocument();
            oDocCabec.Load(ms);


            //WEB SERVICE
            if (oWsSemfaz == null)
            {
                ParamSistemaNfse sisNfse = new ParamSistemaNfse();

                oWsSemfaz = new GarviRix.wsSemfaz.NfseWSService();

                string sWebSer = RecuperarURL_WebService("WEBSERVICE_SEMFAZ");
                if (!string.IsNullOrWhiteSpace(sWebSer))
                {
                    oWsSemfaz.Url = sWebSer;
                }
                oWsSemfaz.ClientCertificates.Add(_Certificado);
                oWsSemfaz.Timeout = -1;
                oWsSemfaz.CookieContainer = new CookieContainer();
                oWsSemfaz.UserAgent = Guid.NewGuid().ToString();
                oWsSemfaz.ConnectionGroupName = oWsSemfaz.UserAgent;

            }

            string sCabecalho = oDocCabec.InnerXml;
            if (!System.IO.Directory.Exists(sCaminho))
            {
                System.IO.Directory.CreateDirectory(sCaminho);
            }
            oDocCabec.Save(sCaminho + @"\testeCabSemfaz.xml");

            try
            {
                // The reply is stored, saved and read in the same way as in EnviarXml_Bh.
                _RetornoWebService = oWsSemfaz.RecepcionarLoteRpsSincrono(sCabecalho, sXml);

                XmlDocument oDocRetorno = new XmlDocument();
                oDocRetorno.LoadXml(_RetornoWebService);
                oDocRetorno.Save(sCaminho + @"\testeRetornoSemfaz.xml");

                return LeituraArquivoRetorno(_RetornoWebService);

            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Sends the lot through the client's enviar operation with no separate header. The
        /// outgoing lot is saved first, so it must be well-formed XML.
        /// </summary>
        protected string EnviarXml_SaoLuiz_MA(string sXml)
        {
            string sCaminho = System.IO.Path.GetTempPath();
            sCaminho += "teste_nfe";
            if (!System.IO.Directory.Exists(sCaminho))
            {
                System.IO.Directory.CreateDirectory(sCaminho);
            }
            XmlDocument teste_antes_cab = new XmlDocument();
            teste_antes_cab.LoadXml(sXml);
            teste_antes_cab.Save(sCaminho + @"\testeSemfaz_saoluiz_semacento.xml");


            //WEB SERVICE
            if (oWsSaoLuiz_MA == null)
            {
                ParamSistemaNfse sisNfse = new ParamSistemaNfse();

                // No stored-URL lookup is made for this client, so it always calls its built-in
                // default Url.
                oWsSaoLuiz_MA = new GarviRix.wsSaoLuiz_MA.LoteRpsService();
                oWsSaoLuiz_MA.ClientCertificates.Add(_Certificado);
                oWsSaoLuiz_MA.Timeout = -1;
                oWsSaoLuiz_MA.CookieContainer = new CookieContainer();
                oWsSaoLuiz_MA.UserAgent = Guid.NewGuid().ToString();
                oWsSaoLuiz_MA.ConnectionGroupName = oWsSaoLuiz_MA.UserAgent;

            }

            try
            {
                string sLote = sXml;
                // The whole lot string is sent as the only argument, and the reply is handled like
                // the other string replies.
                _RetornoWebService = oWsSaoLuiz_MA.enviar(sLote);

                XmlDocument oDocRetorno = new XmlDocument();
                oDocRetorno.LoadXml(_RetornoWebService);
                oDocRetorno.Save(sCaminho + @"\testeRetornoSemfazSaoLuiz.xml");

                return LeituraArquivoRetorno(_RetornoWebService);

            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Takes a request object that is already built rather than XML text and sends it through
        /// PROCESSARPS. The typed reply is then serialized back to XML so it can go through the
        /// same LeituraArquivoRetorno path as the services that work with strings.
        /// </summary>
        protected string EnviarXml_Taboao(GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsIn oEnvio)
        {
            if (oWsTaboao == null)
            {
                // This client gets no certificate, URL, timeout or connection settings here, so it
                // runs with the defaults it was generated with.
                oWsTaboao = new GarviRix.wsTaboaoDaSerra.ws_nfe();
                ParamSistemaNfse sisNfse = new ParamSistemaNfse();
            }

            try
            {
                GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsOut oRetorno = oWsTaboao.PROCESSARPS(oEnvio);

                // Serializing the typed reply produces XML text that LeituraArquivoRetorno can
                // read in the same way as a string reply.
                System.Xml.Serialization.XmlSerializer myUtf8CodeSer = new System.Xml.Serialization.XmlSerializer(typeof(GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsOut));
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                System.IO.TextWriter tw = new System.IO.StreamWriter(ms);

                myUtf8CodeSer.Serialize(tw, oRetorno);

                ms.Position = 0;
                // The reply document is stored in the shared _Xml field, which replaces whatever
                // that field held before.
                _Xml = new System.Xml.XmlDocument();
                _Xml.Load(ms);
                // Closing the writer also closes the memory stream. That is why it comes only
                // after Load has finished reading from it.
                tw.Close();

                string sCaminho = System.IO.Path.GetTempPath();
                sCaminho += "teste_nfe";
                if (!System.IO.Directory.Exists(sCaminho))
                {
                    System.IO.Directory.CreateDirectory(sCaminho);
                }
                _Xml.Save(sCaminho + @"\testeRetornoTaboao.xml");

                // The document's InnerXml gives the whole serialized reply as a single string,
                // which then serves as the raw reply.
                _RetornoWebService = _Xml.InnerXml.ToString();

                return LeituraArquivoRetorno(_RetornoWebService);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Sends a lot through EnvioLoteRPS with no header. The outgoing lot is saved first, so it
        /// must be well-formed XML.
        /// </summary>
        protected string EnviarXml_SaoPaulo(string sXml)
        {
            string sCaminho = System.IO.Path.GetTempPath();
            sCaminho += "teste_nfe";
            if (!System.IO.Directory.Exists(sCaminho))
            {
                System.IO.Directory.CreateDirectory(sCaminho);
            }
            XmlDocument teste_antes_cab = new XmlDocument();
            teste_antes_cab.LoadXml(sXml);
            teste_antes_cab.Save(sCaminho + @"\testeSaoPaulo_semacento.xml");

            if (oWsSaoPaulo == null)
            {
                ParamSistemaNfse sisNfse = new ParamSistemaNfse();

                oWsSaoPaulo = new GarviRix.wsSaoPaulo.LoteNFe();

                string sWebSer = RecuperarURL_WebService("WEBSERVICE_SAOPAULO");
                if (!string.IsNullOrWhiteSpace(sWebSer))
                {
                    oWsSaoPaulo.Url = sWebSer;
                }

                oWsSaoPaulo.ClientCertificates.Add(_Certificado);
                oWsSaoPaulo.Timeout = -1;
                oWsSaoPaulo.CookieContainer = new CookieContainer();
                oWsSaoPaulo.UserAgent = Guid.NewGuid().ToString();
                oWsSaoPaulo.ConnectionGroupName = oWsSaoPaulo.UserAgent;

            }

            try
            {
                // The first argument is always the literal 1, whatever lot is sent.
                _RetornoWebService = oWsSaoPaulo.EnvioLoteRPS(1, sXml);

                XmlDocument oDocRetorno = new XmlDocument();
                oDocRetorno.LoadXml(_RetornoWebService);
                oDocRetorno.Save(sCaminho + @"\testeRetornoSaoPaulo.xml");

                return LeituraArquivoRetorno(_RetornoWebService);

            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }



        /// <summary>
        /// Sends a lot through enviar on the client that is shared with the Belem queries. The
        /// reply is saved as an .xml file, or as a .txt file when it does not parse, and it is read
        /// in either case.
        /// </summary>
        protected string EnviarXml_BelemPA(string sXml)
        {
            if (oWsBelemPA == null)
            {
                ParamSistemaNfse sisNfse = new ParamSistemaNfse();

                oWsBelemPA = new GarviRix.wsBelemPA.LoteRpsService();

                string sWebSer = RecuperarURL_WebService("WEBSERVICE_DSFBELEM");
                if (!string.IsNullOrWhiteSpace(sWebSer))
                {
                    oWsBelemPA.Url = sWebSer;
                }

                // No certificate is added inside this block. The check below adds it, so that a
                // client first built by a query also gets it before a send.
                oWsBelemPA.Timeout = -1;
                oWsBelemPA.CookieContainer = new CookieContainer();
                oWsBelemPA.UserAgent = Guid.NewGuid().ToString();
                oWsBelemPA.ConnectionGroupName = oWsBelemPA.UserAgent;

            }
            // A status query may have created the client without the certificate.
            if (oWsBelemPA.ClientCertificates.Count == 0)
                oWsBelemPA.ClientCertificates.Add(_Certificado);
            try
            {
                string sLote = sXml;
                _RetornoWebService = oWsBelemPA.enviar(sLote);


                string sCaminho = System.IO.Path.GetTempPath();
                sCaminho += "teste_nfe";
                try
                {
                    // If the reply is not well-formed XML, LoadXml throws here and the inner catch
                    // takes over, so the outer catch is not reached.
                    XmlDocument oDocRetorno = new XmlDocument();
                    oDocRetorno.LoadXml(_RetornoWebService);
                    oDocRetorno.Save(sCaminho + @"\XmlRetorno_Envio_BelemPA.xml");
                }
                catch (Exception)
                {
                    // The raw reply text is kept as a .txt file when it cannot be loaded as XML.
                    System.IO.File.WriteAllText(sCaminho + @"\XmlRetorno_Envio_BelemPA.txt", _RetornoWebService);
                }

                // The reply reaches LeituraArquivoRetorno whether or not it parsed as XML, so the
                // reader has to cope with non-XML text as well.
                return LeituraArquivoRetorno(_RetornoWebService);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Works the same way as the Belem send, but uses its own client field, URL key and file
        /// names. The Belem and Sorocaba clients share no state.
        /// </summary>
        protected string EnviarXml_SorocabaSP(string sXml)
        {
            if (oWsSorocabaSP == null)
            {
                ParamSistemaNfse sisNfse = new ParamSistemaNfse();

                oWsSorocabaSP = new GarviRix.wsSorocabaSP.LoteRpsService();

                string sWebSer = RecuperarURL_WebService("WEBSERVICE_DSF_SOROCABA");
                if (!string.IsNullOrWhiteSpace(sWebSer))
                {
                    oWsSorocabaSP.Url = sWebSer;
                }

                oWsSorocabaSP.Timeout = -1;
                oWsSorocabaSP.CookieContainer = new CookieContainer();
                oWsSorocabaSP.UserAgent = Guid.NewGuid().ToString();
                oWsSorocabaSP.ConnectionGroupName = oWsSorocabaSP.UserAgent;

            }
            // A status query may have created the client without the certificate.
            if (oWsSorocabaSP.ClientCertificates.Count == 0)
                oWsSorocabaSP.ClientCertificates.Add(_Certificado);
            try
            {
                string sLote = sXml;
                _RetornoWebService = oWsSorocabaSP.enviar(sLote);


                string sCaminho = System.IO.Path.GetTempPath();
                sCaminho += "teste_nfe";
                try
                {
                    XmlDocument oDocRetorno = new XmlDocument();
                    oDocRetorno.LoadXml(_RetornoWebService);
                    oDocRetorno.Save(sCaminho + @"\XmlRetorno_Envio_SorocabaSP.xml");
                }
                catch (Exception)
                {
                    // As in the Belem send, a reply that does not parse is saved as raw text, and
                    // it is still read below.
                    System.IO.File.WriteAllText(sCaminho + @"\XmlRetorno_Envio_SorocabaSP.txt", _RetornoWebService);
                }

                return LeituraArquivoRetorno(_RetornoWebService);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Sends the lot through the one-argument RecepcionarLoteRps with no header. The reply is
        /// saved and then read in the usual way.
        /// </summary>
        protected string EnviarXml_VitoriaES(string sXml)
        {
            if (oWsVitoriaES == null)
            {
                ParamSistemaNfse sisNfse = new ParamSistemaNfse();

                oWsVitoriaES = new GarviRix.wsVitoria.NotaFiscalService();

                string sWebSer = RecuperarURL_WebService("WEBSERVICE_VITORIA_ES");
                if (!string.IsNullOrWhiteSpace(sWebSer))
                {
                    oWsVitoriaES.Url = sWebSer;
                }

                oWsVitoriaES.ClientCertificates.Add(_Certificado);
                oWsVitoriaES.Timeout = -1;
                oWsVitoriaES.CookieContainer = new CookieContainer();
                oWsVitoriaES.UserAgent = Guid.NewGuid().ToString();
                oWsVitoriaES.ConnectionGroupName = oWsVitoriaES.UserAgent;

                // SecurityProtocol is a setting for the whole process, and assigning it replaces
                // the earlier flags. Once this runs on first creation, every later HTTPS
                // connection in the process, for any client, is limited to TLS 1.2.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            }
            try
            {
                _RetornoWebService = oWsVitoriaES.RecepcionarLoteRps(sXml);

                string sCaminho = System.IO.Path.GetTempPath();
                sCaminho += "teste_nfe";
                if (!System.IO.Directory.Exists(sCaminho))
                {
                    System.IO.Directory.CreateDirectory(sCaminho);
                }
                XmlDocument oDocRetorno = new XmlDocument();
                oDocRetorno.LoadXml(_RetornoWebService);
                oDocRetorno.Save(sCaminho + @"\testeRetornoVitoriaES.xml");

                return LeituraArquivoRetorno(_RetornoWebService);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Sends a lot with a fixed version 2.04 header. Unlike the other sends, it reconfigures
        /// the client on every call, and only the client's construction happens once.
        /// </summary>
        protected string EnviarXml_LimeiraSP(string sXml)
        {
            string sCaminho = System.IO.Path.GetTempPath();
            sCaminho += "teste_nfe";
            if (!System.IO.Directory.Exists(sCaminho))
            {
                System.IO.Directory.CreateDirectory(sCaminho);
            }
            XmlDocument teste_antes_cab = new XmlDocument();
            teste_antes_cab.LoadXml(sXml);
            teste_antes_cab.Save(sCaminho + @"\testeLimeiraSP_semacento.xml");

            // This header is a fixed literal in the abrasf namespace rather than being serialized
            // from a generated class.
            string sCabecalho = "<cabecalho xmlns='http://www.abrasf.org.br/nfse.xsd' versao='2.04'><versaoDados>2.04</versaoDados></cabecalho>";


            // Only the construction is guarded by the null check, so everything from here to the
            // try runs on every call.
            if (oWsLimeiraSP == null)
            {
                oWsLimeiraSP = new GarviRix.wsLimeiraSP.NfseWSService();
            }
            // This is called before _Certificado is added to the client below, so the add uses
            // whatever certificate is current at the time of the call.
            SelecionarCertificadoDigital();
            
            ParamSistemaNfse sisNfse = new ParamSistemaNfse();

            // The URL is looked up under the WEBSERVICE_GINFES key, which is the same key the
            // Ginfes queries use.
            string sWebSer = RecuperarURL_WebService("WEBSERVICE_GINFES");
            if (!string.IsNullOrWhiteSpace(sWebSer))
            {
                oWsLimeiraSP.Url = sWebSer;
            }

            // This settings value is assigned after the looked-up URL, so it is the URL that the
            // call actually uses.
            oWsLimeiraSP.Url = global::GarviRix.Properties.Settings.Default.UrlLimeiraHomologacao;

            oWsLimeiraSP.ClientCertificates.Add(_Certificado);
            oWsLimeiraSP.Timeout = -1;
            // Each call gets a fresh cookie container and a new GUID connection group, so no
            // cookies or pooled connections carry over between calls.
            oWsLimeiraSP.CookieContainer = new CookieContainer();
            oWsLimeiraSP.UserAgent = Guid.NewGuid().ToString();
            oWsLimeiraSP.ConnectionGroupName = oWsLimeiraSP.UserAgent;
            // The outgoing request is encoded as ISO-8859-1 instead of the client's default
            // encoding.
            oWsLimeiraSP.RequestEncoding = System.Text.Encoding.GetEncoding("ISO-8859-1");




            try
            {
                _RetornoWebService = oWsLimeiraSP.RecepcionarLoteRps(sCabecalho, sXml);

                XmlDocument oDocRetorno = new XmlDocument();
                oDocRetorno.LoadXml(_RetornoWebService);
                oDocRetorno.Save(sCaminho + @"\testeRetornoLimeira.xml");

                return LeituraArquivoRetorno(_RetornoWebService);

            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }



        /// <summary>
        /// Sends an XML node through nfeAutorizacaoLote and receives a node back. Only the children
        /// of the reply are kept, and they are wrapped again before a dedicated reader parses them.
        /// </summary>
        protected string EnviarXml_SefazRS(System.Xml.XmlNode sNoNfe)
        {
            if (oWsSefazRS == null)
            {
                ParamSistemaNfse sisNfse = new ParamSistemaNfse();

                oWsSefazRS = new GarviRix.wsSefazRS.NFeAutorizacao4();

                string sWebSer = RecuperarURL_WebService("WEBSERVICE_SEFAZRS");
                if (!string.IsNullOrWhiteSpace(sWebSer))
                {
                    oWsSefazRS.Url = sWebSer;
                }

                oWsSefazRS.ClientCertificates.Add(_Certificado);
                oWsSefazRS.Timeout = -1;
                oWsSefazRS.CookieContainer = new CookieContainer();
                oWsSefazRS.UserAgent = Guid.NewGuid().ToString();
                oWsSefazRS.ConnectionGroupName = oWsSefazRS.UserAgent;

                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            }


            System.Xml.XmlNode xRetorno;

            try
            {
                xRetorno = oWsSefazRS.nfeAutorizacaoLote(sNoNfe);

                // InnerXml drops the reply node's own tag and keeps only its child markup. That
                // string is what gets stored and saved.
                _RetornoWebService = xRetorno.InnerXml.ToString();

                string sCaminho = System.IO.Path.GetTempPath();
                sCaminho += "teste_nfe";
                if (!System.IO.Directory.Exists(sCaminho))
                {
                    System.IO.Directory.CreateDirectory(sCaminho);
                }
                // The file is saved through FuncoesXml directly from the string, without parsing
                // it into an XmlDocument first.
                FuncoesXml.SalvarStringXmlParaArquivoXml(_RetornoWebService, sCaminho + @"\testeRetornoSefazRS.xml");

                // The children are wrapped in a retEnviNFe element again so that the reader gets
                // one root element. For example, two sibling child elements would not form a
                // well-formed document on their own.
                string sTeste = LeituraArquivoRetornoSefazRS("<retEnviNFe>" + _RetornoWebService + "</retEnviNFe>",false);

                return sTeste;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }




        /// <summary>
        /// Queries a lot through consultarLote on the client shared with the Belem send, using the
        /// same URL key. Unlike EnviarXmlConsultaInfoRps_BelemPA, a reply that is not well-formed
        /// XML throws here unwrapped and is never read.
        /// </summary>
        protected string EnviarXmlConsultaInfoRps_Dsf(string xml)
        {
            if (oWsBelemPA == null)
            {
                string NomeGrupoCon = Convert.ToString(Guid.NewGuid());
                string sWebSer = RecuperarURL_WebService("WEBSERVICE_DSFBELEM");
                // When the query creates the client, no client certificate is added (the send adds
                // it), and the same GUID is used as both the connection group and the UserAgent.
                this.oWsBelemPA = new GarviRix.wsBelemPA.LoteRpsService()
                {
                    ConnectionGroupName = NomeGrupoCon,
                    CookieContainer = new System.Net.CookieContainer(),
                    Timeout = -1,
                    UserAgent = NomeGrupoCon
                };

                // This check uses IsNullOrEmpty, so a stored value made only of whitespace would
                // still replace the Url, unlike the sends.
                if (!string.IsNullOrEmpty(sWebSer))
                {
                    oWsBelemPA.Url = sWebSer;
                }
            }



            // The status is cleared before the query so that a value left from an earlier call
            // does not carry into this one's result.
            _SituacaoRps = string.Empty;
            // There is no try block here, so a failing call comes out with its original exception
            // type.
            _RetornoWebService = this.oWsBelemPA.consultarLote(xml);

            string sCaminho = System.IO.Path.GetTempPath();
            sCaminho += "teste_nfe";
            if (!System.IO.Directory.Exists(sCaminho))
            {
                System.IO.Directory.CreateDirectory(sCaminho);
            }
            XmlDocument oDocRetorno = new XmlDocument();
            oDocRetorno.LoadXml(_RetornoWebService);
            oDocRetorno.Save(sCaminho + @"\XmlRETORNOConsulta_BelemPA.xml");


            return LeituraArquivoRetorno(this._RetornoWebService);
        }

        /// <summary>
        /// Queries a lot on the client shared with the Belem send. A reply that cannot be parsed or
        /// saved is still passed to LeituraArquivoRetorno.
        /// </summary>
        protected string EnviarXmlConsultaInfoRps_BelemPA(string xml)
        {
            if (oWsBelemPA == null)
            {
                string NomeGrupoCon = Convert.ToString(Guid.NewGuid());
                string sWebSer = RecuperarURL_WebService("WEBSERVICE_DSFBELEM");
                this.oWsBelemPA = new GarviRix.wsBelemPA.LoteRpsService()
                {
                    ConnectionGroupName = NomeGrupoCon,
                    CookieContainer = new System.Net.CookieContainer(),
                    Timeout = -1,
                    UserAgent = NomeGrupoCon
                };

                if (!string.IsNullOrEmpty(sWebSer))
                {
                    oWsBelemPA.Url = sWebSer;
                }
            }



            _SituacaoRps = string.Empty;
            _RetornoWebService = this.oWsBelemPA.consultarLote(xml);

            string sCaminho = System.IO.Path.GetTempPath();
            sCaminho += "teste_nfe";
            if (!System.IO.Directory.Exists(sCaminho))
            {
                System.IO.Directory.CreateDirectory(sCaminho);
            }
            XmlDocument oDocRetorno = new XmlDocument();
            // The empty catch ignores both parse and save failures. Only the on-disk copy is lost,
            // and the reading below goes ahead either way.
            try
            {
                oDocRetorno.LoadXml(_RetornoWebService);
                oDocRetorno.Save(sCaminho + @"\XmlRETORNOConsulta_BelemPA.xml");
            }

            catch
            {

            }


            return LeituraArquivoRetorno(this._RetornoWebService);
        }


        /// <summary>
        /// Queries a lot on the client shared with the Sorocaba send, in the same way as
        /// EnviarXmlConsultaInfoRps_BelemPA.
        /// </summary>
        protected string EnviarXmlConsultaInfoRps_SorocabaSP(string xml)
        {
            if (oWsSorocabaSP == null)
            {
                string NomeGrupoCon = Convert.ToString(Guid.NewGuid());
                string sWebSer = RecuperarURL_WebService("WEBSERVICE_DSF_SOROCABA");
                this.oWsSorocabaSP = new GarviRix.wsSorocabaSP.LoteRpsService()
                {
                    ConnectionGroupName = NomeGrupoCon,
                    CookieContainer = new System.Net.CookieContainer(),
                    Timeout = -1,
                    UserAgent = NomeGrupoCon
                };

                if (!string.IsNullOrEmpty(sWebSer))
                {
                    oWsSorocabaSP.Url = sWebSer;
                }
            }



            _SituacaoRps = string.Empty;
            // The status field is cleared just before, so only the reading below can set it for
            // this query.
            _RetornoWebService = this.oWsSorocabaSP.consultarLote(xml);

            string sCaminho = System.IO.Path.GetTempPath();
            sCaminho += "teste_nfe";
            if (!System.IO.Directory.Exists(sCaminho))
            {
                System.IO.Directory.CreateDirectory(sCaminho);
            }
            XmlDocument oDocRetorno = new XmlDocument();
            try
            {
                oDocRetorno.LoadXml(_RetornoWebService);
                oDocRetorno.Save(sCaminho + @"\XmlRETORNOConsulta_SorocabaSP.xml");
            }

            catch
            {

            }


            return LeituraArquivoRetorno(this._RetornoWebService);
        }


        /// <summary>
        /// Queries a lot's status through ConsultarSituacaoLoteRpsV3 with a version 3 header. The
        /// reply is read but not saved to disk.
        /// </summary>
        protected string EnviarXmlConsultaInfoRps_Ginfes(string sXml)
        {
            //CABECALHO
            ginfes.cabecalho oCabec = new ginfes.cabecalho();
            oCabec.versao = "3";
            oCabec.versaoDados = "3";

            System.Xml.Serialization.XmlSerializer sx = new System.Xml.Serialization.XmlSerializer(typeof(ginfes.cabecalho));
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.IO.TextWriter tw = new System.IO.StreamWriter(ms);
            sx.Serialize(tw, oCabec);
            ms.Position = 0;

            XmlDocument oDocCabec = new XmlDocument();
            oDocCabec.Load(ms);


            //WEB SERVICE
            if (oWsGinfes == null)
            {
                // oWsGinfes is shared with EnviarXmlConsultaNfse_Ginfes, so whichever of the two
                // runs first configures the client for both.
                oWsGinfes = new GarviRix.wsGinfes.ServiceGinfesImplService();

                string sWebSer = RecuperarURL_WebService("WEBSERVICE_GINFES");
                if (!string.IsNullOrWhiteSpace(sWebSer))
                {
                    oWsGinfes.Url = sWebSer;
                }

                oWsGinfes.ClientCertificates.Add(_Certificado);
                oWsGinfes.Timeout = -1;
                oWsGinfes.CookieContainer = new CookieContainer();
                oWsGinfes.UserAgent = Guid.NewGuid().ToString();
                oWsGinfes.ConnectionGroupName = oWsGinfes.UserAgent;
            }

            string sCabecalho = oDocCabec.InnerXml;

            try
            {
                _SituacaoRps = string.Empty;
                // The status is cleared inside the try and just before the call, so a failed call
                // leaves it empty rather than holding an old value.
                _RetornoWebService = oWsGinfes.ConsultarSituacaoLoteRpsV3(sCabecalho, sXml);
                return LeituraArquivoRetorno(_RetornoWebService);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        
        /// <summary>
        /// Queries a lot's status with a version 3 header through its own client. The URL for that
        /// client comes from application settings instead of the stored-URL lookup.
        /// </summary>
        protected string EnviarXmlConsultaInfoRps_FortalezaCE(string sXml)
        {
            //CABECALHO
            Fortaleza_EnvioRps.cabecalho oCabec = new Fortaleza_EnvioRps.cabecalho();
            oCabec.versao = "3";
            oCabec.versaoDados = "3";

            System.Xml.Serialization.XmlSerializer sx = new System.Xml.Serialization.XmlSerializer(typeof(Fortaleza_EnvioRps.cabecalho));
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.IO.TextWriter tw = new System.IO.StreamWriter(ms);
            sx.Serialize(tw, oCabec);
            ms.Position = 0;

            XmlDocument oDocCabec = new XmlDocument();
            oDocCabec.Load(ms);


            //WEB SERVICE
            if (oWsFortaleza == null)
            {
                oWsFortaleza = new GarviRix.wsFortaleza.ServiceGinfesImplServiceService();

                // The URL is taken only from application settings, and no RecuperarURL_WebService
                // lookup is made for this client.
                oWsFortaleza.Url = global::GarviRix.Properties.Settings.Default.UrlFortalezaHomologacao;

                oWsFortaleza.ClientCertificates.Add(_Certificado);
                oWsFortaleza.Timeout = -1;
                oWsFortaleza.CookieContainer = new CookieContainer();
                oWsFortaleza.UserAgent = Guid.NewGuid().ToString();
                oWsFortaleza.ConnectionGroupName = oWsFortaleza.UserAgent;
            }

            string sCabecalho = oDocCabec.InnerXml;

            try
            {
                _SituacaoRps = string.Empty;
                _RetornoWebService = oWsFortaleza.ConsultarSituacaoLoteRpsV3(sCabecalho, sXml);
                return LeituraArquivoRetorno(_RetornoWebService);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Queries a lot's status through ConsultarSituacaoLoteRPS with no header. The reply is
        /// saved and then read by LeituraArquivoRetornoIssNetOnline rather than the shared reader.
        /// </summary>
        protected string EnviarXmlConsultaInfoRps_IssNetOnline(string sXml)
        {
            // This is called before the null check, so it runs on every query and not only when
            // the client is first built.
            SelecionarCertificadoDigital();
            if (oWsIssNetOnline == null)
            {

                oWsIssNetOnline = new GarviRix.wsIssNetOnline.Servicos();

                // The stored URL for this client is read under the WEBSERVICE_RIBEIRAOPRETO key.
                string sWebSer = RecuperarURL_WebService("WEBSERVICE_RIBEIRAOPRETO");
                if (!string.IsNullOrWhiteSpace(sWebSer))
                {
                    oWsIssNetOnline.Url = sWebSer;
                }

                oWsIssNetOnline.ClientCertificates.Add(_Certificado);
                oWsIssNetOnline.Timeout = -1;
                oWsIssNetOnline.CookieContainer = new CookieContainer();
                oWsIssNetOnline.UserAgent = Guid.NewGuid().ToString();
                oWsIssNetOnline.ConnectionGroupName = oWsIssNetOnline.UserAgent;

                // As with the other TLS 1.2 assignments, this replaces the protocol setting for
                // every connection in the process.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            }

            try
            {
                string sCaminho = System.IO.Path.GetTempPath();
                sCaminho += "teste_nfe";
                if (!System.IO.Directory.Exists(sCaminho))
                {
                    System.IO.Directory.CreateDirectory(sCaminho);
                }

                _SituacaoRps = string.Empty;

                _RetornoWebService = oWsIssNetOnline.ConsultarSituacaoLoteRPS(sXml);

                XmlDocument oRetorno = new XmlDocument();
                // A reply that is not well-formed XML throws here, inside the try, so it is
                // wrapped and never reaches the reader.
                oRetorno.LoadXml(_RetornoWebService);
                oRetorno.Save(sCaminho + @"\IssNetOnline-Retorno-ConsultaInfoRps.xml");

                return LeituraArquivoRetornoIssNetOnline(_RetornoWebService);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }


        /// <summary>
        /// Queries a lot's status on the client shared with EnviarXml_Bh, with the same version
        /// 1.00 header. The reply is read but not saved to disk.
        /// </summary>
        protected string EnviarXmlConsultaInfoRps_Bh(string sXml)
        {
            //CABECALHO
            bh.cabecalho oCabec = new bh.cabecalho();
            oCabec.versao = "1.00";
            oCabec.versaoDados = "1.00";

            System.Xml.Serialization.XmlSerializer sx = new System.Xml.Serialization.XmlSerializer(typeof(bh.cabecalho));
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.IO.TextWriter tw = new System.IO.StreamWriter(ms);
            sx.Serialize(tw, oCabec);
            ms.Position = 0;

            XmlDocument oDocCabec = new XmlDocument();
            oDocCabec.Load(ms);


            //WEB SERVICE
            if (oWsBH == null)
            {
                // Whichever of the Bh send or the Bh query runs first builds this client, and both
                // build it with the same settings.
                oWsBH = new GarviRix.wsBH.NfseWSService();

                string sWebSer = RecuperarURL_WebService("WEBSERVICE_BH");
                if (!string.IsNullOrWhiteSpace(sWebSer))
                {
                    oWsBH.Url = sWebSer;
                }
                oWsBH.ClientCertificates.Add(_Certificado);
                oWsBH.Timeout = -1;
                oWsBH.CookieContainer = new CookieContainer();
                oWsBH.UserAgent = Guid.NewGuid().ToString();
                oWsBH.ConnectionGroupName = oWsBH.UserAgent;

            }


            string sCabecalho = oDocCabec.InnerXml;

            try
            {
                _SituacaoRps = string.Empty;
                _RetornoWebService = oWsBH.ConsultarSituacaoLoteRps(sCabecalho, sXml);
                return LeituraArquivoRetorno(_RetornoWebService);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Queries a lot through ConsultarLoteRpsV3 on the client shared with the Ginfes status
        /// query, with the same version 3 header.
        /// </summary>
        protected string EnviarXmlConsultaNfse_Ginfes(string sXml)
        {
            //CABECALHO
            ginfes.cabecalho oCabec = new ginfes.cabecalho();
            oCabec.versao = "3";
            oCabec.versaoDados = "3";

            System.Xml.Serialization.XmlSerializer sx = new System.Xml.Serialization.XmlSerializer(typeof(ginfes.cabecalho));
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.IO.TextWriter tw = new System.IO.StreamWriter(ms);
            sx.Serialize(tw, oCabec);
            ms.Position = 0;

            XmlDocument oDocCabec = new XmlDocument();
            oDocCabec.Load(ms);


            //WEB SERVICE
            if (oWsGinfes == null)
            {
                oWsGinfes = new GarviRix.wsGinfes.ServiceGinfesImplService();

                string sWebSer = RecuperarURL_WebService("WEBSERVICE_GINFES");
                if (!string.IsNullOrWhiteSpace(sWebSer))
                {
                    oWsGinfes.Url = sWebSer;
                }

                oWsGinfes.ClientCertificates.Add(_Certificado);
                oWsGinfes.Timeout = -1;
                oWsGinfes.CookieContainer = new CookieContainer();
                oWsGinfes.UserAgent = Guid.NewGuid().ToString();
                oWsGinfes.ConnectionGroupName = oWsGinfes.UserAgent;
            }

            string sCabecalho = oDocCabec.InnerXml;

            try
            {
                // Unlike the status queries, _SituacaoRps is not cleared here before the call.
                _RetornoWebService = oWsGinfes.ConsultarLoteRpsV3(sCabecalho, sXml);
                return LeituraArquivoRetorno(_RetornoWebService);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

        }

    }
