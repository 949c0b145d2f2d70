/*
 * Sends batch-query and download requests to several municipal and state web services and turns
 * their XML replies into readable text and database updates. Each Enviar method builds its SOAP
 * client only once, attaching _Certificado, an infinite timeout, a cookie container and a random
 * user agent that doubles as the connection group. It stores the raw reply in _RetornoWebService,
 * and most of these methods then pass it to a parser. LeituraArquivoRetorno branches on
 * oMunicipio.Provedor and writes shared fields such as _Efetuado, _SituacaoRps, _DescricaoErro,
 * _Protocolo, _LoteId and _Lote. Whether _UrlWebService is blank decides each time between local
 * helpers (connection string, _Notas) and oComplementos.
 */
using GarviRix.wsBH;
using GarviRix.wsFortaleza;
using GarviRix.wsIssNetOnline;
using GarviRix.wsSefazANDownload;
using GarviRix.wsSefazRSConsulta;
using GarviRix.wsVitoria;
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

public partial class GerarNfse
{
	/// <summary>
	/// Sends the query with a header object serialized to XML, version 3. This method does not call
	/// SelecionarCertificadoDigital, so _Certificado must already be set when the client is first
	/// built. The URL always comes from the homologation setting.
	/// </summary>
	protected string EnviarXmlConsultaNfse_FortalezaCE(string sXml)
	{
		Fortaleza_EnvioRps.cabecalho cabecalho = new Fortaleza_EnvioRps.cabecalho();
		cabecalho.versao = "3";
		cabecalho.versaoDados = "3";
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(Fortaleza_EnvioRps.cabecalho));
		MemoryStream memoryStream = new MemoryStream();
		TextWriter w = new StreamWriter(memoryStream);
		xmlSerializer.Serialize(w, cabecalho);
		// Rewinds the stream so XmlDocument.Load reads the serialized header from the start
		// instead of from the end of the written data.
		memoryStream.Position = 0L;
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.Load(memoryStream);
		// The client is built only on the first call for this instance, so later calls reuse the
		// URL and certificate captured then.
		if (oWsFortaleza == null)
		{
			oWsFortaleza = new ServiceGinfesImplServiceService();
			oWsFortaleza.Url = global::GarviRix.Properties.Settings.Default.UrlFortalezaHomologacao;
			oWsFortaleza.ClientCertificates.Add(_Certificado);
			// A timeout of -1 means the call waits indefinitely for the server.
			oWsFortaleza.Timeout = -1;
			oWsFortaleza.CookieContainer = new CookieContainer();
			// A fresh GUID is used as both user agent and ConnectionGroupName, so this client's
			// connections are pooled apart from those of other clients.
			oWsFortaleza.UserAgent = Guid.NewGuid().ToString();
			oWsFortaleza.ConnectionGroupName = oWsFortaleza.UserAgent;
		}
		string xmlCabecalho = xmlDocument.InnerXml;
		try
		{
			_RetornoWebService = oWsFortaleza.ConsultarLoteRpsV3(xmlCabecalho, sXml);
			return LeituraArquivoRetorno(_RetornoWebService);
		}
		catch (Exception ex)
		{
			// Only the message survives the rethrow; the original exception type and stack trace
			// are dropped.
			throw new Exception(ex.Message);
		}
	}

	protected string EnviarXmlConsultaNfse_IssNetOnline(string sXml)
	{
		// The certificate is selected before the client may be built, because the client copies
		// _Certificado into its certificate list.
		SelecionarCertificadoDigital();
		if (oWsIssNetOnline == null)
		{
			oWsIssNetOnline = new Servicos();
			string obj = RecuperarURL_WebService("WEBSERVICE_RIBEIRAOPRETO");
			// A blank configured URL leaves the proxy's built-in default address in place.
			if (!string.IsNullOrWhiteSpace(obj))
			{
				oWsIssNetOnline.Url = obj;
			}
			oWsIssNetOnline.ClientCertificates.Add(_Certificado);
			oWsIssNetOnline.Timeout = -1;
			oWsIssNetOnline.CookieContainer = new CookieContainer();
			oWsIssNetOnline.UserAgent = Guid.NewGuid().ToString();
			oWsIssNetOnline.ConnectionGroupName = oWsIssNetOnline.UserAgent;
			// This sets TLS 1.2 process-wide on ServicePointManager, so it also affects every
			// later HTTPS connection in the process.
			System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
		}
		try
		{
			string path = System.IO.Path.GetTempPath();
			path += "teste_nfe";
			if (!System.IO.Directory.Exists(path))
			{
				System.IO.Directory.CreateDirectory(path);
			}
			_RetornoWebService = oWsIssNetOnline.ConsultarLoteRps(sXml);
			XmlDocument xmlDocument = new XmlDocument();
			// LoadXml throws on a reply that is not well-formed XML, so such a reply surfaces as
			// an exception before it is parsed or saved.
			xmlDocument.LoadXml(_RetornoWebService);
			// A copy of the reply is kept in the temp folder "teste_nfe", overwritten on each
			// call.
			xmlDocument.Save(path + "\\IssNetOnline-Retorno-ConsultaNfse.xml");
			return LeituraArquivoRetorno(_RetornoWebService);
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
	}

	protected string EnviarXmlConsultaNfse_VitoriaES(string sXml)
	{
		try
		{
			SelecionarCertificadoDigital();
			if (oWsVitoriaES == null)
			{
				oWsVitoriaES = new NotaFiscalService();
				string empresa = RecuperarURL_WebService("WEBSERVICE_VITORIA_ES");
				if (!string.IsNullOrWhiteSpace(empresa))
				{
					oWsVitoriaES.Url = empresa;
				}
				oWsVitoriaES.ClientCertificates.Add(_Certificado);
				oWsVitoriaES.Timeout = -1;
				oWsVitoriaES.CookieContainer = new CookieContainer();
				oWsVitoriaES.UserAgent = Guid.NewGuid().ToString();
				oWsVitoriaES.ConnectionGroupName = oWsVitoriaES.UserAgent;
				// Allows TLS 1.1 and 1.2, again process-wide.
				System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
				// The new callback accepts a server certificate only when there are no policy
				// errors. It is chained onto any existing callback, and with a multicast delegate
				// the value returned is the one from the last callback invoked, which is this one.
				System.Net.ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)Delegate.Combine(System.Net.ServicePointManager.ServerCertificateValidationCallback, new RemoteCertificateValidationCallback((object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None));
			}
			_RetornoWebService = oWsVitoriaES.ConsultarLoteRps(sXml);
			return LeituraArquivoRetorno(_RetornoWebService);
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
	}

	/// <summary>
	/// Same flow as the Fortaleza query, but the header carries version "1.00" and the URL can be
	/// overridden from the "WEBSERVICE_BH" setting.
	/// </summary>
	protected string EnviarXmlConsultaNfse_Bh(string sXml)
	{
		bh.cabecalho cabecalho = new bh.cabecalho();
		cabecalho.versao = "1.00";
		cabecalho.versaoDados = "1.00";
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(bh.cabecalho));
		MemoryStream memoryStream = new MemoryStream();
		TextWriter w = new StreamWriter(memoryStream);
		xmlSerializer.Serialize(w, cabecalho);
		memoryStream.Position = 0L;
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.Load(memoryStream);
		if (oWsBH == null)
		{
			oWsBH = new NfseWSService();
			string empresa = RecuperarURL_WebService("WEBSERVICE_BH");
			if (!string.IsNullOrWhiteSpace(empresa))
			{
				oWsBH.Url = empresa;
			}
			oWsBH.ClientCertificates.Add(_Certificado);
			oWsBH.Timeout = -1;
			oWsBH.CookieContainer = new CookieContainer();
			oWsBH.UserAgent = Guid.NewGuid().ToString();
			oWsBH.ConnectionGroupName = oWsBH.UserAgent;
		}
		string xmlCabecalho = xmlDocument.InnerXml;
		try
		{
			_RetornoWebService = oWsBH.ConsultarLoteRps(xmlCabecalho, sXml);
			return LeituraArquivoRetorno(_RetornoWebService);
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
	}

	/// <summary>
	/// Sends an XML node and receives one back. Only the inner XML of the reply is kept, without
	/// its root element.
	/// </summary>
	protected string EnviarXml_ConsultarInfoRps_SefazRS(XmlNode sNoNfe)
	{
		try
		{
			SelecionarCertificadoDigital();
			if (oWsSefazRSConsultar == null)
			{
				new ParamSistemaNfse();
				oWsSefazRSConsultar = new NFeRetAutorizacao4();
				string empresa = RecuperarURL_WebService("WEBSERVICE_SEFAZRS_CONSULTA");
				if (!string.IsNullOrWhiteSpace(empresa))
				{
					oWsSefazRSConsultar.Url = empresa;
				}
				oWsSefazRSConsultar.ClientCertificates.Add(_Certificado);
				oWsSefazRSConsultar.Timeout = -1;
				oWsSefazRSConsultar.CookieContainer = new CookieContainer();
				oWsSefazRSConsultar.UserAgent = Guid.NewGuid().ToString();
				oWsSefazRSConsultar.ConnectionGroupName = oWsSefazRSConsultar.UserAgent;
				System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
			}
			XmlNode sRetorno = oWsSefazRSConsultar.nfeRetAutorizacaoLote(sNoNfe);
			_RetornoWebService = sRetorno.InnerXml.ToString();
			string msg = System.IO.Path.GetTempPath();
			msg += "teste_nfe";
			if (!System.IO.Directory.Exists(msg))
			{
				System.IO.Directory.CreateDirectory(msg);
			}
			FuncoesXml.SalvarStringXmlParaArquivoXml(_RetornoWebService, msg + "\\RetornoConsultaSefazRS.xml");
			// The inner XML can hold several sibling elements, so it is wrapped in a single root
			// before parsing. Example: a reply <x><a/><b/></x> becomes
			// "<retConsReciNFe><a/><b/></retConsReciNFe>".
			return LeituraArquivoRetornoSefazRS("<retConsReciNFe>" + _RetornoWebService + "</retConsReciNFe>", true);
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
	}

	/// <summary>
	/// Unlike the other senders, no URL override is read here, so the proxy's default address is
	/// used. The reply is only saved to the temp folder and never parsed; the fixed text "OK
	/// Download" is returned.
	/// </summary>
	protected string EnviarXml_DownloadNFe_SefazAN(XmlNode sNoNfe)
	{
		try
		{
			SelecionarCertificadoDigital();
			if (oWsSefazANDownload == null)
			{
				new ParamSistemaNfse();
				oWsSefazANDownload = new NFeDistribuicaoDFe();
				oWsSefazANDownload.ClientCertificates.Add(_Certificado);
				oWsSefazANDownload.Timeout = -1;
				oWsSefazANDownload.CookieContainer = new CookieContainer();
				oWsSefazANDownload.UserAgent = Guid.NewGuid().ToString();
				oWsSefazANDownload.ConnectionGroupName = oWsSefazANDownload.UserAgent;
				System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
			}
			XmlNode sRetorno = oWsSefazANDownload.nfeDistDFeInteresse(sNoNfe);
			_RetornoWebService = sRetorno.InnerXml.ToString();
			string msg = System.IO.Path.GetTempPath();
			msg += "teste_nfe";
			if (!System.IO.Directory.Exists(msg))
			{
				System.IO.Directory.CreateDirectory(msg);
			}
			FuncoesXml.SalvarStringXmlParaArquivoXml(_RetornoWebService, msg + "\\RetornoDownloadNfeSefazAN.xml");
			return "OK Download";
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
	}

	/// <summary>
	/// Writes _Lote into nfempres.ult_lote for the row whose codigo equals _Empresa, using SQL text
	/// built from the two field values. It is the local path; when _UrlWebService is set, callers
	/// use oComplementos.AtualizarUltLote instead.
	/// </summary>
	protected void AtualizarUltLote()
	{
		csDALTelmerix_Nfe cSDALTelmerix_Nfe = new csDALTelmerix_Nfe(_StringConexao);
		DbCommand dbCommand = cSDALTelmerix_Nfe.Cria_Comando("Update nfempres set ult_lote = " + _Lote + " where codigo = " + _Empresa);
		dbCommand.CommandType = CommandType.Text;
		try
		{
			cSDALTelmerix_Nfe.ExecuteNonQuery(ref dbCommand);
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
		finally
		{
			dbCommand = null;
			cSDALTelmerix_Nfe = null;
		}
	}

	/// <summary>
	/// With an empty reply, every IndexOf in the generic path returns -1, so most providers get an
	/// empty string back. Providers 4, 57 and 59 get the "not yet available" text, and provider 51
	/// throws from LoadXml.
	/// </summary>
	public string Teste()
	{
		return LeituraArquivoRetorno("");
	}

	/// <summary>
	/// Parses a provider reply into display text, shown as the return value. Along the way it sets
	/// status fields, records the batch through LotesRps, and stores NFS-e numbers or removes RPS
	/// protocols. Providers 3 and 50 (only when the reply contains "MensagemRetorno") and providers
	/// 4, 57 and 59 return early from their own blocks. All other replies reach the common summary
	/// at the end.
	/// </summary>
	protected string LeituraArquivoRetorno(string sRetorno)
	{
		int posicao = 0;
		string trecho = sRetorno;
		string dataRecebimento = string.Empty;
		string protocolo = string.Empty;
		string numeroLote = string.Empty;
		string codigo = string.Empty;
		string correcao = string.Empty;
		string mensagem = string.Empty;
		string situacao = string.Empty;
		StringBuilder sbMensagens = new StringBuilder(string.Empty);
		StringBuilder sbRetornoLote = new StringBuilder(string.Empty);
		LotesRps lotesRps = null;
		// With no web service URL, batch records go to the database through the connection string;
		// otherwise to the remote service with the stored credentials.
		if (string.IsNullOrWhiteSpace(_UrlWebService))
		{
			lotesRps = new LotesRps(_StringConexao);
		}
		else
		{
			lotesRps = new LotesRps(_UrlWebService, _UsuarioX, _Senha, _Controle, _ApplicationName, _IdentifCliente);
		}
		// Starts as not done; only specific findings below (protocol, success flag, ListaNfse,
		// status codes) set it to true.
		_Efetuado = false;
		// Replies from these providers without "MensagemRetorno" fall through to the generic
		// string scanner further down.
		if (oMunicipio.Provedor == 3 || oMunicipio.Provedor == 50)
		{
			if (sRetorno.Contains("MensagemRetorno"))
			{
				bool possuiProtocolo = false;
				_RetornoBH = new StringBuilder(string.Empty);
				_RetornoBH.AppendFormat("----- Arquivo de Retorno -----");
				_RetornoBH.AppendLine();
				XmlDocument xmlRetorno = new XmlDocument();
				xmlRetorno.LoadXml(sRetorno);
				numeroLote = string.Empty;
				// The value is read between the matched tag text and the next "</". Example:
				// "<NumeroLote>15</NumeroLote>" gives "15", where 11 is the length of
				// "NumeroLote>". The test posicao > 0 ignores a match at index 0. Because sRetorno
				// itself is cut forward, DataRecebimento and Protocolo are found only if they
				// appear after NumeroLote.
				posicao = sRetorno.IndexOf("NumeroLote>");
				if (posicao > 0)
				{
					posicao += 11;
					sRetorno = sRetorno.Substring(posicao, sRetorno.Length - posicao);
					numeroLote = sRetorno.Substring(0, sRetorno.IndexOf("</"));
				}
				dataRecebimento = string.Empty;
				posicao = sRetorno.IndexOf("DataRecebimento>");
				if (posicao > 0)
				{
					posicao += 16;
					sRetorno = sRetorno.Substring(posicao, sRetorno.Length - posicao);
					dataRecebimento = sRetorno.Substring(0, sRetorno.IndexOf("</"));
				}
				protocolo = string.Empty;
				posicao = sRetorno.IndexOf("Protocolo>");
				if (posicao > 0)
				{
					possuiProtocolo = true;
					posicao += 10;
					sRetorno = sRetorno.Substring(posicao, sRetorno.Length - posicao);
					protocolo = sRetorno.Substring(0, sRetorno.IndexOf("</"));
				}
				if (numeroLote != string.Empty)
				{
					_RetornoBH.AppendFormat("Lote: {0}", numeroLote);
					_RetornoBH.AppendLine();
				}
				if (dataRecebimento != string.Empty)
				{
					_RetornoBH.AppendFormat("Data Recebimento: {0}", dataRecebimento);
					_RetornoBH.AppendLine();
				}
				if (protocolo != string.Empty)
				{
					_Protocolo = protocolo;
					_RetornoBH.AppendFormat("Protocolo: {0}", protocolo);
					_RetornoBH.AppendLine();
				}
				if (possuiProtocolo)
				{
					_RetornoBH.AppendFormat("***** Ocorrência(s) *****");
					_RetornoBH.AppendLine();
				}
				// _RetornoBH is read right after this call, so whatever the call appends for the
				// MensagemRetorno elements ends up in _DescricaoErro and the returned text.
				LeituraArquivoRetornoBH(xmlRetorno.DocumentElement, "MensagemRetorno");
				_DescricaoErro = _RetornoBH.ToString();
				// Only a reply carrying both a protocol and a batch number is recorded. The steps
				// are: update the last batch number, insert the batch, set it to status 3 with the
				// message text, then release the RPS protocol for the new _LoteId.
				if (possuiProtocolo && !string.IsNullOrWhiteSpace(numeroLote))
				{
					if (string.IsNullOrWhiteSpace(_UrlWebService))
					{
						AtualizarUltLote();
					}
					else
					{
						oComplementos.AtualizarUltLote(_Empresa, _Lote, _IdentifCliente, _Usuario);
					}
					// Convert.ToInt32 needs a numeric numeroLote; the block only runs when a batch
					// number was read.
					_LoteId = lotesRps.LotesRps_Inserir(_Empresa, protocolo, Convert.ToInt32(numeroLote), _RpsProcessadas);
					lotesRps.LotesRps_Alterar(_LoteId, 3, _DescricaoErro, null);
					if (string.IsNullOrWhiteSpace(_UrlWebService))
					{
						_Notas.RetirarProtocoloRps(_LoteId.ToString());
					}
					else
					{
						oComplementos.RetirarProtocoloRps(_LoteId.ToString(), "", _IdentifCliente, _Usuario);
					}
				}
				// Returning here skips the generic scanner below for these replies.
				return _RetornoBH.ToString();
			}
		}
		// Cleared so the branches below accumulate messages from an empty text.
		_DescricaoErro = string.Empty;
		if (oMunicipio.Provedor == 4 || oMunicipio.Provedor == 57 || oMunicipio.Provedor == 59)
		{
			bool estruturaValida = true;
			bool sucesso = false;
			XmlDocument xmlRetornoLote = new XmlDocument();
			XmlElement elementoRetorno = null;
			XmlElement elementoCabecalho = null;
			bool consultaLote = false;
			string pastaTemp = System.IO.Path.GetTempPath();
			pastaTemp += "teste_nfe";
			if (!System.IO.Directory.Exists(pastaTemp))
			{
				System.IO.Directory.CreateDirectory(pastaTemp);
			}
			try
			{
				try
				{
					// A reply that is not valid XML is treated as not yet available, and this text
					// is returned without recording anything.
					xmlRetornoLote.LoadXml(sRetorno);
				}
				catch (Exception)
				{
					return "Arquivo de retorno ainda não disponível";
				}
				// The root is detected by a case-insensitive search of the whole document. The
				// element lookup that follows is case-sensitive, though, so a differently cased
				// root leaves elementoRetorno null and the structure invalid. A send reply sets
				// situation "2", and a query reply sets "3" and consultaLote.
				if (xmlRetornoLote.InnerXml.ToString().ToLower().Contains("ns1:retornoenvioloterps"))
				{
					_SituacaoRps = "2";
					elementoRetorno = xmlRetornoLote["ns1:RetornoEnvioLoteRPS"];
				}
				else if (xmlRetornoLote.InnerXml.ToString().ToLower().Contains("ns1:retornoconsultalote") || xmlRetornoLote.InnerXml.ToString().ToLower().Contains("ns1: retornoconsultalote"))
				{
					_SituacaoRps = "3";
					elementoRetorno = xmlRetornoLote["ns1:RetornoConsultaLote"];
					consultaLote = true;
				}
				// The structure is valid only when the root, its Cabecalho and
				// Cabecalho/NumeroLote all exist.
				estruturaValida = elementoRetorno != null;
				if (estruturaValida)
				{
					elementoCabecalho = elementoRetorno["Cabecalho"];
				}
				estruturaValida = estruturaValida && elementoCabecalho != null;
				estruturaValida = estruturaValida && elementoCabecalho["NumeroLote"] != null;
				if (estruturaValida && elementoCabecalho["Sucesso"] != null)
				{
					// bool.Parse accepts only "true" or "false" (any case); other text throws and
					// lands in the catch below. A missing Sucesso element leaves sucesso false.
					sucesso = bool.Parse(elementoCabecalho["Sucesso"].InnerXml);
				}
				// An Assincrono value other than "S" forces situation "2", even on a query reply.
				if (estruturaValida && elementoCabecalho["Assincrono"] != null && elementoCabecalho["Assincrono"].InnerXml != "S")
				{
					_SituacaoRps = "2";
				}
			}
			catch
			{
				// The message is chosen from _SituacaoRps, which may still hold an earlier value
				// if the root had not been recognized yet.
				if (_SituacaoRps == "2")
				{
					_DescricaoErro = "Falha na leitura do retorno do envio do lote rps.";
				}
				else
				{
					_DescricaoErro = "Falha na leitura do retorno da consulta do lote rps.";
				}
				return _DescricaoErro;
			}
			if (estruturaValida && !sucesso)
			{
				try
				{
					XmlElement elementoErros = elementoRetorno["Erros"];
					estruturaValida = estruturaValida && elementoErros != null && elementoErros.ChildNodes.Count > 0;
					if (_SituacaoRps == "3")
					{
						// In situation "3", a missing Erros element makes the right-hand lookup
						// throw, sending control to the catch, which reports Alertas instead.
						estruturaValida = estruturaValida && elementoErros["ChaveRPS"] == null || elementoErros["ChaveRPS"]["NumeroRPS"] != null;
					}
				}
				catch
				{
					if (_SituacaoRps == "3")
					{
						// Each child of Alertas must have Codigo and Descricao. The alert text is
						// stored as status 2 on the current _LoteId and returned.
						foreach (XmlElement alerta in elementoRetorno["Alertas"])
						{
							sbRetornoLote.AppendFormat("Código: {0}", alerta["Codigo"].InnerXml);
							sbRetornoLote.AppendLine();
							sbRetornoLote.AppendFormat("Descrição: {0}", alerta["Descricao"].InnerXml);
							sbRetornoLote.AppendLine();
						}
						_DescricaoErro = sbRetornoLote.ToString();
						lotesRps.LotesRps_Alterar(_LoteId, 2, _DescricaoErro, null);
						return sbRetornoLote.ToString();
					}
				}
			}
			// Guards the NumeroLote read below; a reply missing it returns the failure text that
			// matches the situation.
			if (elementoCabecalho == null || elementoCabecalho["NumeroLote"] == null)
			{
				_DescricaoErro = _SituacaoRps == "2" ? "Falha na leitura do retorno do envio do lote rps." : "Falha na leitura do retorno da consulta do lote rps.";
				return _DescricaoErro;
			}
			sbRetornoLote.AppendFormat("----- Arquivo de Retorno -----");
			sbRetornoLote.AppendLine();
			// In this branch the batch number also serves as the protocol.
			protocolo = (numeroLote = elementoCabecalho["NumeroLote"].InnerXml);
			sbRetornoLote.AppendFormat("Lote: {0}", numeroLote);
			sbRetornoLote.AppendLine();
			if (elementoCabecalho["DataEnvioLote"] != null)
			{
				// The send date is parsed with the current culture and shown as a short date.
				sbRetornoLote.AppendFormat("Data: {0:d}", Convert.ToDateTime(elementoCabecalho["DataEnvioLote"].InnerXml));
				sbRetornoLote.AppendLine();
			}
			// The whole reply document is kept as bytes and stored with the batch record.
			byte[] pBfrData = null;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				xmlRetornoLote.Save(memoryStream);
				pBfrData = memoryStream.ToArray();
			}
			if (!sucesso)
			{
				sbRetornoLote.AppendFormat("***** Ocorrência(s) *****");
				sbRetornoLote.AppendLine();
				foreach (XmlElement erro in elementoRetorno["Erros"])
				{
					sbRetornoLote.AppendFormat("Código: {0}", erro["Codigo"].InnerXml);
					sbRetornoLote.AppendLine();
					sbRetornoLote.AppendFormat("Descrição: {0}", erro["Descricao"].InnerXml);
					sbRetornoLote.AppendLine();
					if (erro["ChaveRPS"] != null)
					{
						sbRetornoLote.AppendFormat("RPS: {0}", erro["ChaveRPS"]["NumeroRPS"].InnerXml);
						sbRetornoLote.AppendLine();
					}
					// Each error appends all of sbRetornoLote so far, not only the new error. With
					// two errors, the header and first error therefore appear twice in
					// _DescricaoErro.
					_DescricaoErro = _DescricaoErro + "Mensagem: " + sbRetornoLote.ToString() + Environment.NewLine;
				}
				// A batch record is created only when none is known yet. It is then set to status
				// 3 with the error text and raw reply, and its RPS protocols are released.
				if (_LoteId == 0)
				{
					_LoteId = lotesRps.LotesRps_Inserir(_Empresa, numeroLote, _Lote, _RpsProcessadas);
				}
				lotesRps.LotesRps_Alterar(_LoteId, 3, _DescricaoErro, pBfrData);
				if (string.IsNullOrWhiteSpace(_UrlWebService))
				{
					_Notas.RetirarProtocoloRps(_LoteId.ToString());
				}
				else
				{
					oComplementos.RetirarProtocoloRps(_LoteId.ToString(), "", _IdentifCliente, _Usuario);
				}
				return sbRetornoLote.ToString();
			}
			// Success: clears the error text, marks the batch as done and updates the last batch
			// number locally or remotely.
			_DescricaoErro = string.Empty;
			_Efetuado = true;
			sbRetornoLote.AppendFormat("Lote processado com sucesso!");
			sbRetornoLote.AppendLine();
			if (string.IsNullOrWhiteSpace(_UrlWebService))
			{
				AtualizarUltLote();
			}
			else
			{
				oComplementos.AtualizarUltLote(_Empresa, _Lote, _IdentifCliente, _Usuario);
			}
			// For a send reply, only a missing batch record is created; the NFS-e data is not read
			// yet.
			if (_SituacaoRps == "2")
			{
				if (_LoteId == 0)
				{
					lotesRps.LotesRps_Inserir(_Empresa, numeroLote, _Lote, _RpsProcessadas);
				}
			}
			else if (_SituacaoRps == "3")
			{
				// _DtNfse is rebuilt before the call and its rows are read after it, so
				// BuscaReferenciaXml_Padrao fills this shared table from the chosen element.
				_DtNfse = new DataTable();
				_DtNfse.Columns.Add("empresa", typeof(string));
				_DtNfse.Columns.Add("rps", typeof(string));
				_DtNfse.Columns.Add("nfse", typeof(string));
				_DtNfse.Columns.Add("cod_verificacao", typeof(string));
				_DtNfse.Columns.Add("data_emissao", typeof(string));
				if (consultaLote)
				{
					BuscaReferenciaXml_Padrao(xmlRetornoLote.DocumentElement, "ListaNFSe");
				}
				else
				{
					BuscaReferenciaXml_Padrao(xmlRetornoLote.DocumentElement, "ChavesNFSeRPS");
				}
				foreach (DataRow row in _DtNfse.Rows)
				{
					if (string.IsNullOrWhiteSpace(_UrlWebService))
					{
						// data_emissao goes through Convert.ToDateTime and back to text in the
						// current culture; a blank or unparsable date throws.
						_Notas.GravarInfoNfse(_Empresa.ToString(), row["rps"].ToString(), row["nfse"].ToString(), row["cod_verificacao"].ToString(), Convert.ToDateTime(row["data_emissao"].ToString()).ToString());
					}
					else
					{
						oComplementos.GravarInfoNfse(_Empresa.ToString(), row["rps"].ToString(), row["nfse"].ToString(), row["cod_verificacao"].ToString(), Convert.ToDateTime(row["data_emissao"].ToString()).ToString(), string.Empty, _IdentifCliente, _Usuario);
					}
				}
				if (_LoteId == 0)
				{
					_LoteId = lotesRps.LotesRps_Inserir(_Empresa, numeroLote, _Lote, _RpsProcessadas);
				}
				// Status 4 is stored with the raw reply, then GravarIDloteRps runs.
				lotesRps.LotesRps_Alterar(_LoteId, 4, _DescricaoErro, pBfrData);
				GravarIDloteRps();
			}
			return sbRetornoLote.ToString();
		}
		// Generic scanner for every provider except 51. Some fields are read through trecho, which
		// leaves sRetorno whole. DataEnvioLote, Codigo, Mensagem, Descricao and Correcao cut
		// sRetorno itself, so each later search sees only text after those points.
		if (oMunicipio.Provedor != 51)
		{
			posicao = sRetorno.IndexOf("Sucesso>");
			if (posicao > 0)
			{
				posicao += 8;
				trecho = sRetorno.Substring(posicao, sRetorno.Length - posicao);
				trecho.Substring(0, trecho.IndexOf("</"));
			}
			numeroLote = string.Empty;
			posicao = sRetorno.IndexOf("NumeroLote>");
			if (posicao > 0)
			{
				posicao += 11;
				trecho = sRetorno.Substring(posicao, sRetorno.Length - posicao);
				numeroLote = trecho.Substring(0, trecho.IndexOf("</"));
				// For provider 53, a batch number alone marks success and replaces _Lote.
				// Convert.ToInt32 throws if the value is not numeric.
				if (oMunicipio.Provedor == 53 && !string.IsNullOrWhiteSpace(numeroLote))
				{
					if (oMunicipio.Provedor == 53)
					{
						_Efetuado = true;
					}
					_Lote = Convert.ToInt32(numeroLote);
				}
			}
			dataRecebimento = string.Empty;
			posicao = sRetorno.IndexOf("DataRecebimento>");
			if (posicao > 0)
			{
				posicao += 16;
				trecho = sRetorno.Substring(posicao, sRetorno.Length - posicao);
				dataRecebimento = trecho.Substring(0, trecho.IndexOf("</"));
			}
			// Fallback to the send date when no receipt date was found. It cuts sRetorno, so
			// Protocolo and the later tags are searched only after it.
			if (string.IsNullOrWhiteSpace(dataRecebimento))
			{
				posicao = sRetorno.IndexOf("DataEnvioLote>");
				if (posicao > 0)
				{
					posicao += 14;
					sRetorno = sRetorno.Substring(posicao, sRetorno.Length - posicao);
					dataRecebimento = sRetorno.Substring(0, sRetorno.IndexOf("</"));
				}
			}
			protocolo = string.Empty;
			posicao = sRetorno.IndexOf("Protocolo>");
			if (posicao > 0)
			{
				// Any protocol in the reply counts as done.
				_Efetuado = true;
				posicao += 10;
				trecho = sRetorno.Substring(posicao, sRetorno.Length - posicao);
				protocolo = trecho.Substring(0, trecho.IndexOf("</"));
			}
			situacao = string.Empty;
			posicao = sRetorno.IndexOf("Situacao>");
			if (posicao > 0)
			{
				posicao += 9;
				trecho = sRetorno.Substring(posicao, sRetorno.Length - posicao);
				situacao = trecho.Substring(0, trecho.IndexOf("</"));
				// The raw code is kept in _SituacaoRps while situacao becomes display text.
				// Provider 56 turns codes 1 and 2 into 3, and codes outside 1–4 are shown
				// unchanged.
				_SituacaoRps = situacao;
				if (oMunicipio.Provedor == 56 && (situacao == "1" || situacao == "2"))
				{
					_SituacaoRps = (situacao = "3");
				}
				if (situacao == "1")
				{
					situacao = "Não Recebido";
				}
				else if (situacao == "2")
				{
					situacao = "Não Processado";
				}
				else if (situacao == "3")
				{
					situacao = "Processado com Erro";
				}
				else if (situacao == "4")
				{
					situacao = "Processado com Sucesso";
				}
			}
			codigo = string.Empty;
			posicao = sRetorno.IndexOf("Codigo>");
			if (posicao > 0)
			{
				posicao += 7;
				sRetorno = sRetorno.Substring(posicao, sRetorno.Length - posicao);
				codigo = sRetorno.Substring(0, sRetorno.IndexOf("</"));
				sbMensagens.AppendFormat("Código: {0}", codigo);
				sbMensagens.AppendLine();
			}
			// Each pass cuts sRetorno past the opening tag, so the loop ends. A missing
			// "</Mensagem" makes Substring get -1 and throw. Every message goes to sbMensagens,
			// but mensagem keeps only the last one.
			while (sRetorno.IndexOf("<Mensagem>") > 0)
			{
				mensagem = string.Empty;
				posicao = sRetorno.IndexOf("<Mensagem>");
				if (posicao > 0)
				{
					posicao += 10;
					sRetorno = sRetorno.Substring(posicao, sRetorno.Length - posicao);
					mensagem = sRetorno.Substring(0, sRetorno.IndexOf("</Mensagem"));
					sbMensagens.AppendFormat("Mensagem: {0}", mensagem);
					sbMensagens.AppendLine();
					_DescricaoErro = _DescricaoErro + "Mensagem: " + mensagem;
					_DescricaoErro += new StringBuilder().AppendLine();
				}
			}
			// Same loop for Descricao, searched only in the text left after the last Mensagem.
			while (sRetorno.IndexOf("<Descricao>") > 0)
			{
				mensagem = string.Empty;
				posicao = sRetorno.IndexOf("<Descricao>");
				if (posicao > 0)
				{
					posicao += 11;
					sRetorno = sRetorno.Substring(posicao, sRetorno.Length - posicao);
					mensagem = sRetorno.Substring(0, sRetorno.IndexOf("</Descricao"));
					sbMensagens.AppendFormat("Mensagem: {0}", mensagem);
					sbMensagens.AppendLine();
					_DescricaoErro = _DescricaoErro + "Mensagem: " + mensagem;
					_DescricaoErro += new StringBuilder().AppendLine();
				}
			}
			correcao = string.Empty;
			posicao = sRetorno.IndexOf("Correcao>");
			if (posicao > 0)
			{
				posicao += 9;
				sRetorno = sRetorno.Substring(posicao, sRetorno.Length - posicao);
				correcao = sRetorno.Substring(0, sRetorno.IndexOf("</"));
				sbMensagens.AppendFormat("Solução: {0}", correcao);
				_DescricaoErro = _DescricaoErro + "Solução: " + correcao;
			}
			// A list of NFS-e in the remaining text counts as success.
			posicao = sRetorno.IndexOf("ListaNfse>");
			if (posicao > 0)
			{
				_Efetuado = true;
			}
		}
		else if (oMunicipio.Provedor != 4)
		{
			XmlDocument xmlRetornoProvedor = new XmlDocument();
			xmlRetornoProvedor.LoadXml(sRetorno);
			foreach (XmlNode noProtocolo in xmlRetornoProvedor.GetElementsByTagName("Protocolo"))
			{
				protocolo = noProtocolo.InnerXml;
				if (!string.IsNullOrWhiteSpace(noProtocolo.InnerXml))
				{
					_Efetuado = true;
				}
			}
			foreach (XmlNode noSituacao in xmlRetornoProvedor.GetElementsByTagName("PrtXSts"))
			{
				situacao = noSituacao.InnerXml;
				_SituacaoRps = situacao;
				// Status codes 3 and 4 both become situation "3". Code 5 becomes "4" and marks
				// success, and other codes stay raw.
				switch (situacao)
				{
				case "1":
					situacao = "Aguardando processamento";
					break;
				case "2":
					situacao = "Em Processamento";
					break;
				case "3":
				case "4":
					_SituacaoRps = "3";
					situacao = "Processado com Erro";
					break;
				case "5":
					_SituacaoRps = "4";
					_Efetuado = true;
					situacao = "Processado com Sucesso";
					break;
				}
			}
			// Every Description element is added to both the message list and _DescricaoErro.
			foreach (XmlNode noDescricao in xmlRetornoProvedor.GetElementsByTagName("Description"))
			{
				mensagem = noDescricao.InnerXml;
				sbMensagens.AppendFormat("Mensagem: {0}", mensagem);
				sbMensagens.AppendLine();
				_DescricaoErro = _DescricaoErro + "Mensagem: " + mensagem;
				_DescricaoErro += new StringBuilder().AppendLine();
			}
		}
		StringBuilder sbRetorno = new StringBuilder(string.Empty);
		// The header line appears only when a code, message or correction was found.
		if (codigo != string.Empty || mensagem != string.Empty || correcao != string.Empty)
		{
			sbRetorno.AppendFormat("----- Arquivo de Retorno -----");
			sbRetorno.AppendLine();
		}
		if (numeroLote != string.Empty)
		{
			sbRetorno.AppendFormat("Lote: {0}", numeroLote);
			sbRetorno.AppendLine();
		}
		if (dataRecebimento != string.Empty)
		{
			sbRetorno.AppendFormat("Data Recebimento: {0}", dataRecebimento);
			sbRetorno.AppendLine();
		}
		if (protocolo != string.Empty)
		{
			_Protocolo = protocolo;
			sbRetorno.AppendFormat("Protocolo: {0}", protocolo);
			sbRetorno.AppendLine();
		}
		if (situacao != string.Empty)
		{
			// The situation line repeats numeroLote, which is blank when no batch number was read.
			sbRetorno.AppendFormat("Situação do lote {0}: {1}", numeroLote, situacao);
			sbRetorno.AppendLine();
		}
		if (codigo != string.Empty)
		{
			sbRetorno.AppendFormat("Código: {0}", codigo);
			sbRetorno.AppendLine();
		}
		if (mensagem != string.Empty)
		{
			sbRetorno.Append(sbMensagens.ToString());
			sbRetorno.AppendLine();
		}
		if (correcao != string.Empty)
		{
			sbRetorno.AppendFormat("Solução: {0}", correcao);
			sbRetorno.AppendLine();
		}
		// Convert.ToInt32 here needs a numeric numeroLote. For the first of these providers, the
		// block only runs when a batch number was read.
		if ((oMunicipio.Provedor == 3 && !string.IsNullOrWhiteSpace(numeroLote)) || (oMunicipio.Provedor == 53 && _Efetuado))
		{
			// Recorded as a finished batch: update the last batch number, insert it with the
			// protocol at status 4, then check pending batches.
			if (string.IsNullOrWhiteSpace(_UrlWebService))
			{
				AtualizarUltLote();
			}
			else
			{
				oComplementos.AtualizarUltLote(_Empresa, _Lote, _IdentifCliente, _Usuario);
			}
			_LoteId = lotesRps.LotesRps_Inserir(_Empresa, protocolo, Convert.ToInt32(numeroLote), _RpsProcessadas);
			lotesRps.LotesRps_Alterar(_LoteId, 4, _DescricaoErro, null);
			VerificarLotesPendentes(true);
		}
		// For provider 2, a code or message with no situation reported is treated as processed
		// with error.
		if (oMunicipio.Provedor == 2 && string.IsNullOrWhiteSpace(_SituacaoRps) && (!string.IsNullOrWhiteSpace(codigo) || !string.IsNullOrWhiteSpace(mensagem)))
		{
			_SituacaoRps = "3";
		}
		return sbRetorno.ToString();
	}
}
