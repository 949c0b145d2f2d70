/*
 * Reads the replies that tax-authority web services send for NFS-e batches and turns them into
 * readable text, status fields and database updates. For SefazRS, a send reply only fills
 * _Efetuado, _Protocolo and the text, while a query reply also writes each issued note, unlinks
 * rejected RPS from the lot and saves the status, text and reply XML through LotesRps_Alterar.
 * IssNetOnline and Belo Horizonte replies become error text in _DescricaoErro and _RetornoBH. The
 * general helpers read a stored service URL, insert the lot record into _LoteId and stamp the RPS
 * with it. Throughout, a blank _UrlWebService selects the local connection-string path (_Notas,
 * LotesRps by connection string), and any other value selects the oComplementos web service.
 */
using System;
using System.IO;
using SyraNor.wsTalsaRia;
using System.Collections;
using System.Data;
using System.Xml;
using System.Xml.Linq;
using System.Text;
using FenvaNor;
using SyvaVia;
using Newtonsoft.Json;

public partial class GerarNfse
{
    #region "FUNÇÕES/PROCEDURES GENÉRICAS"
    /// <summary>
    /// Faz a leitura do xml de retorno do SefazRS.
    /// </summary>
    /// <param name="sRetorno">String do xml a ser lido e desserializado</param>
    /// <param name="consulta">Informa o tipo de retorno</param>
    protected string LeituraArquivoRetornoSefazRS(string sRetorno, bool consulta)
    {
        StringBuilder sbLeitura = new StringBuilder(string.Empty);

        // cStat and xMotivo are read from the whole reply in both modes, so every branch below
        // tests these two values.
        string cStat = FuncoesXml.ObterValorNodeDeStringXml("cStat", sRetorno);
        string xMotivo = FuncoesXml.ObterValorNodeDeStringXml("xMotivo", sRetorno);

        // In send mode (consulta false) nothing is written to the database; only the text,
        // _Efetuado and _Protocolo change.
        if (!consulta)
        {
            sbLeitura.AppendFormat("----- Arquivo de Retorno -----");
            sbLeitura.AppendLine();

            //SEFAZ-RS
            if (cStat == "103")
            {
                _Efetuado = true;

                if (xMotivo != string.Empty)
                {
                    sbLeitura.AppendFormat(xMotivo);
                    sbLeitura.AppendLine();
                }

                // nRec is looked up inside the infRec fragment rather than the whole reply.
                string infRec = FuncoesXml.ObterNodeDeStringXml("infRec", sRetorno);
                string nRec = FuncoesXml.ObterValorNodeDeStringXml("nRec", infRec);

                if (nRec != string.Empty)
                {
                    // GravarLoteRps later passes _Protocolo to LotesRps_Inserir, so the receipt
                    // read here becomes the lot's protocol.
                    _Protocolo = nRec;
                    sbLeitura.AppendFormat("Recibo: {0}", nRec);
                    sbLeitura.AppendLine();
                }
            }
            else
            {
                // Any cStat other than 103 is reported as an error and leaves _Efetuado unchanged.
                if (cStat != string.Empty)
                {
                    sbLeitura.AppendFormat("Erro: {0}", cStat);
                    sbLeitura.AppendLine();
                }

                if (xMotivo != string.Empty)
                {
                    sbLeitura.AppendFormat(xMotivo);
                    sbLeitura.AppendLine();
                }
            }
        }
        else
        {
            // Built here so the LotesRps_Alterar call at the end uses the same local-or-web choice
            // as the rest of the method.
            LotesRps loteNfse = null;
            if (String.IsNullOrWhiteSpace(_UrlWebService)) loteNfse = new LotesRps(_StringConexao);
            else loteNfse = new LotesRps(_UrlWebService, _UsuarioX, _Senha, _Controle, _ApplicationName, _IdentifCliente);

            //SEFAZ-RS
            if (cStat == "104")
            {
                // The status starts at "4" and drops to "5" below if any row is rejected. Both RPS
                // lists are cleared so they hold only this reply's numbers.
                _SituacaoRps = "4"; //Processado com sucesso.
                _RpsProcessadas = string.Empty;
                _RpsNaoProcessadas = string.Empty;
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(sRetorno);

                //NFe
                _DtNfse = new System.Data.DataTable();
                _DtNfse.Columns.Add("empresa", typeof(string));
                _DtNfse.Columns.Add("rps", typeof(string));
                _DtNfse.Columns.Add("nfse", typeof(string));
                _DtNfse.Columns.Add("cod_verificacao", typeof(string));
                _DtNfse.Columns.Add("data_emissao", typeof(string));
                _DtNfse.Columns.Add("protocolo_autorizacao", typeof(string));

                _DtNfseNaoProcessadas = new System.Data.DataTable();
                _DtNfseNaoProcessadas.Columns.Add("empresa", typeof(string));
                _DtNfseNaoProcessadas.Columns.Add("rps", typeof(string));
                _DtNfseNaoProcessadas.Columns.Add("erro", typeof(string));
                _DtNfseNaoProcessadas.Columns.Add("descricao", typeof(string));
                // Called with the two freshly emptied tables; the loops below then read whatever
                // rows the tables hold.
                BuscaReferenciaXml_Padrao(doc, "protNFe");
                if (_DtNfse.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow row in _DtNfse.Rows)
                    {
                        // rps goes through Convert.ToInt32, so a non-numeric value throws. Rows
                        // with rps 15 and 16 give _RpsProcessadas "15,16".
                        int _rps = System.Convert.ToInt32(row["rps"]);
                        if (string.IsNullOrWhiteSpace(_RpsProcessadas)) _RpsProcessadas = _rps.ToString();
                        else _RpsProcessadas = _RpsProcessadas + "," + _rps;

                        // data_emissao is parsed to a DateTime and formatted again with the
                        // current culture before it is stored.
                        if (string.IsNullOrWhiteSpace(_UrlWebService)) _Notas.GravarInfoNfse(_Empresa.ToString(), _rps.ToString(), row["nfse"].ToString(),
                                              row["cod_verificacao"].ToString(), Convert.ToDateTime(row["data_emissao"]).ToString(),
                                              row["protocolo_autorizacao"].ToString());
                        else oComplementos.GravarInfoNfse(_Empresa.ToString(), _rps.ToString(), row["nfse"].ToString(),
                                              row["cod_verificacao"].ToString(), Convert.ToDateTime(row["data_emissao"]).ToString(),
                                              row["protocolo_autorizacao"].ToString(), _IdentifCliente, _Usuario);
                    }
                }
                // Rejected rows turn the whole lot into status "5" and set _LoteComOcorrencia.
                if (_DtNfseNaoProcessadas.Rows.Count > 0)
                {
                    _SituacaoRps = "5"; //Processada com ocorrências.
                    _LoteComOcorrencia = true;
                    foreach (System.Data.DataRow row in _DtNfseNaoProcessadas.Rows)
                    {
                        int _rps = System.Convert.ToInt32(row["rps"]);
                        if (string.IsNullOrWhiteSpace(_RpsNaoProcessadas)) _RpsNaoProcessadas = _rps.ToString();
                        else _RpsNaoProcessadas = _RpsNaoProcessadas + "," + _rps;
                    }

                    sbLeitura.AppendFormat("RPS não processada: {0}", _RpsNaoProcessadas);
                    sbLeitura.AppendLine();

                    // Only the rejected numbers lose their lot id; processed RPS stay linked to
                    // _LoteId.
                    if (string.IsNullOrWhiteSpace(_UrlWebService)) _Notas.RetirarProtocoloRps(_LoteId.ToString(), _RpsNaoProcessadas);
                    else oComplementos.RetirarProtocoloRps(_LoteId.ToString(), _RpsNaoProcessadas, _IdentifCliente, _Usuario);
                }
            }
            else
            {
                //NFe
                if (cStat == "105") return "";
                // On every other cStat the lot gets status "3". All its RPS are unlinked: the
                // local overload clears every row with this lot id, and the web call passes an
                // empty list.
                _SituacaoRps = "3"; //Processado com erro.

                if (cStat != string.Empty)
                {
                    sbLeitura.AppendFormat("Erro: {0}", cStat);
                    sbLeitura.AppendLine();
                }

                if (xMotivo != string.Empty)
                {
                    sbLeitura.AppendFormat(xMotivo);
                    sbLeitura.AppendLine();
                }

                // _RpsProcessadas is not reset on this branch, so the LotesRps_Alterar call below
                // gets whatever value it held before this call.
                if (string.IsNullOrWhiteSpace(_UrlWebService)) _Notas.RetirarProtocoloRps(_LoteId.ToString());
                else oComplementos.RetirarProtocoloRps(_LoteId.ToString(), "", _IdentifCliente, _Usuario);
            }

            byte[] ArrArq = null;
            // The reply is parsed again and serialized into bytes so the raw XML can be stored
            // with the lot. A reply that is not well-formed XML throws here.
            XDocument doc2 = XDocument.Parse(sRetorno);

            // Grava o arquivo de retorno em banco de dados.
            using (MemoryStream ms = new MemoryStream())
            {
                doc2.Save(ms);
                ArrArq = ms.ToArray();
            }

            // The lot row gets the final status as an int ("3", "4" or "5"), the accumulated text,
            // the XML bytes and the processed list.
            loteNfse.LotesRps_Alterar(_LoteId, System.Convert.ToInt32(_SituacaoRps), sbLeitura.ToString(), ArrArq, _RpsProcessadas);
        }

        return sbLeitura.ToString();
    }
    #endregion

    #region "FUNÇÕES IssNetOnline"

    /// <summary>
    /// _SituacaoRps first takes the reply's Situacao value and is forced to "3" when Mensagem is
    /// non-blank. The returned text is also stored in _DescricaoErro. It is empty when there is no
    /// Mensagem.
    /// </summary>
    protected string LeituraArquivoRetornoIssNetOnline(string sRetorno)
    {
        StringBuilder sbLeitura = new StringBuilder(string.Empty);

        string Codigo = FuncoesXml.ObterValorNodeDeStringXml("Codigo", sRetorno);
        string Mensagem = FuncoesXml.ObterValorNodeDeStringXml("Mensagem", sRetorno);
        string Correcao = FuncoesXml.ObterValorNodeDeStringXml("Correcao", sRetorno);
        _SituacaoRps = FuncoesXml.ObterValorNodeDeStringXml("Situacao", sRetorno);

        if (!string.IsNullOrWhiteSpace(Mensagem))
        {
            sbLeitura.AppendLine();
            sbLeitura.AppendFormat("----- Arquivo de Retorno -----");
            sbLeitura.AppendLine();
            sbLeitura.AppendFormat("Codigo do Erro: {0}", Codigo);
            sbLeitura.AppendLine();
            sbLeitura.AppendFormat("Descrição: {0}", Mensagem);
            sbLeitura.AppendLine();
            sbLeitura.AppendFormat("Correção: {0}", Correcao);
            sbLeitura.AppendLine();
            _SituacaoRps = "3"; // Processado com erro.
        }

        return _DescricaoErro = sbLeitura.ToString();
    }

    #endregion
    #region "FUNÇÕES BHISS"

    /// <summary>
    /// Depth-first walk. A node named NodeName adds lines to _RetornoBH, but only when NodeName is
    /// "MensagemRetorno". Every path returns null, so no child stops the loop and the whole tree is
    /// visited; the useful result is the text added to _RetornoBH.
    /// </summary>
    protected System.Xml.XmlNode LeituraArquivoRetornoBH(System.Xml.XmlNode node, string NodeName)
    {
        if (node.Name == NodeName && NodeName == "MensagemRetorno")
        {
            foreach (System.Xml.XmlNode nodeLote in node.ChildNodes)
            {
                foreach (System.Xml.XmlNode nodeMensagem in nodeLote.ChildNodes)
                {
                    // The Contains check on the text built so far keeps an RPS number from being
                    // listed twice. This covers numbers found directly under a message and numbers
                    // one level deeper.
                    if (nodeMensagem.Name == "Numero" && !_RetornoBH.ToString().Contains("RPS: " + nodeMensagem.InnerText))
                    {
                        _RetornoBH.AppendFormat("RPS: {0}", nodeMensagem.InnerText);
                        _RetornoBH.AppendLine();
                    }

                    foreach (System.Xml.XmlNode nodeIdentificacaoRps in nodeMensagem.ChildNodes)
                    {
                        if (nodeIdentificacaoRps.Name == "Numero" && !_RetornoBH.ToString().Contains("RPS: " + nodeIdentificacaoRps.InnerText))
                        {
                            _RetornoBH.AppendFormat("RPS: {0}", nodeIdentificacaoRps.InnerText);
                            _RetornoBH.AppendLine();
                        }
                    }
                }

                // Codigo and Mensagem are read one level below MensagemRetorno, the same level
                // that is scanned for RPS numbers.
                if (nodeLote.Name == "Codigo")
                {
                    _RetornoBH.AppendFormat("Código: {0}", nodeLote.InnerText);
                    _RetornoBH.AppendLine();
                }
                else if (nodeLote.Name == "Mensagem")
                {
                    _RetornoBH.AppendFormat("Mensagem: {0}", nodeLote.InnerText);
                    _RetornoBH.AppendLine();
                }
            }
        }

        // Leaf nodes end the recursion.
        if (node.ChildNodes.Count == 0)
            return null;

        foreach (System.Xml.XmlNode nodeChild in node.ChildNodes)
        {
            var noderes = LeituraArquivoRetornoBH(nodeChild, NodeName);
            if (noderes != null)
                return noderes;
        }

        return null;
    }

    #endregion


    #region "FUNÇÕES GERAIS"

    /// <summary>
    /// Looks up one system parameter by key and decrypts its value. The lookup result is a flat
    /// list in which a value follows its key, so the value is taken at i + 1. If several entries
    /// match, the last one wins. A missing or blank value throws. Any failure is re-thrown as a
    /// plain Exception that keeps only the message.
    /// </summary>
    protected string RecuperarURL_WebService(string chave)
    {
        ParamSistemaNfse paramSistem = null;
        ArrayList paramsatr = null;
        string _Retorno = string.Empty;

        try
        {
            paramSistem = new ParamSistemaNfse();
            if (String.IsNullOrWhiteSpace(_UrlWebService))
            {
                // The key is wrapped in single quotes before it is passed to the lookup.
                paramsatr = paramSistem.ListaParametros_Sistema(0, "'" + chave + "'", "NFS", _StringConexao);
                // The local list is scanned from index 1 and the web array from index 0, so a key
                // at index 0 of the local list is not found.
                for (int i = 1; i < paramsatr.Count; i++)
                {
                    if (paramsatr[i].ToString() == chave && paramsatr[i + 1].ToString() != "")
                    {
                        _Retorno = FenvaNor.CryptorEngine.Decrypt(paramsatr[i + 1].ToString(), true);
                    }
                }
            }
            else
            {
                object[] parametros = oComplementos.ListaParametrosValor(0, "'" + chave + "'", 89, _IdentifCliente, _Usuario);
                for (int i = 0; i < parametros.Length; i++)
                {
                    if (parametros[i].ToString() == chave && parametros[i + 1].ToString() != "")
                    {
                        _Retorno = FenvaNor.CryptorEngine.Decrypt(parametros[i + 1].ToString(), true);
                    }
                }
            }

            if (String.IsNullOrWhiteSpace(_Retorno))
            {
                throw new Exception("Caminho do webservice da prefeitura não encontrado.");
            }
            return _Retorno;
        }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally { paramSistem = null; }
    }

    /// <summary>
    /// Inserts the lot record with operation "I" and stores the returned id in _LoteId. Because
    /// _LoteRps is cleared in finally, every call builds a new LotesRps.
    /// </summary>
    protected void GravarLoteRps()
    {
        try
        {
            if (String.IsNullOrWhiteSpace(_UrlWebService))
            {
                if (_LoteRps == null) _LoteRps = new LotesRps(_StringConexao);

                _LoteId = _LoteRps.LotesRps_Inserir(_Empresa, _Protocolo, _Lote, _RpsProcessadas);
            }
            else
            {
                if (_LoteRps == null) _LoteRps = new LotesRps(_UrlWebService, _UsuarioX, _Senha, _Controle, _ApplicationName, _IdentifCliente);

                _LoteId = _LoteRps.LotesRps_Inserir(_Empresa, _Protocolo, _Lote, _RpsProcessadas);
            }
        }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally { _LoteRps = null; }
    }

    /// <summary>
    /// Writes _LoteId onto every RPS listed in _RpsProcessadas. It needs the _LoteId that
    /// GravarLoteRps sets, so that method must run first.
    /// </summary>
    protected void GravarIDloteRps()
    {
        try
        {
            if (string.IsNullOrWhiteSpace(_UrlWebService))
            {
                _Notas.GravarProtocoloRps(_RpsProcessadas, _LoteId.ToString());
            }
            else oComplementos.GravarProtocoloRps(_RpsProcessadas, _LoteId.ToString(), _IdentifCliente, _Usuario);
        }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally { }
    }
    #endregion
}
