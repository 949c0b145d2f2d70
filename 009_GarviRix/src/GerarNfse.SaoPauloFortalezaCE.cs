/*
 * Builds an NFS-e batch of RPS records for two municipal layouts from the shared dataset _Ds, then
 * serializes, signs, saves and sends it. Each row of table 0 becomes one RPS, and row 0 also
 * supplies the company CNPJ and municipal registration for the batch. São Paulo additionally takes
 * the batch period and totals from row 0 of table 3. It signs each RPS with a fixed-width string
 * through Assinar_String before the whole document goes through Assinar. Both methods append every
 * RPS number to the shared _RpsProcessadas field and leave the final document in _Xml, so callers
 * can read both after the send.
 */
using SyvaVia;
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;


public partial class GerarNfse
{
    /// <summary>
    /// Fills a SaoPaulo.PedidoEnvioLoteRPS with one header and one tpRPS per row of table 0, and
    /// returns whatever EnviarXml_SaoPaulo returns. Table 0 and table 3 must each have at least one
    /// row, because row 0 of each is read directly; an empty table throws and ends up in the catch
    /// below.
    /// </summary>
    protected string Gerar_SaoPaulo()
    {
        SaoPaulo.PedidoEnvioLoteRPS _PedidoEnvioLoteRPS = null;
        DataRow dRow = null;

        try
        {
            // Only row 0 is checked. Every RPS in the loop still takes its InscricaoPrestador from
            // this same row 0 value.
            if (_Ds.Tables[0].Rows[0]["empresa_ccm"].ToString().Trim() == "") throw new Exception("inscrição municipal não encontrada");

            _PedidoEnvioLoteRPS = new SaoPaulo.PedidoEnvioLoteRPS();
            int iQtdRPS = _Ds.Tables[0].Rows.Count;
            SaoPaulo.PedidoEnvioLoteRPSCabecalho _PedidoEnvioLoteRPSCabecalho = new SaoPaulo.PedidoEnvioLoteRPSCabecalho();

            _PedidoEnvioLoteRPS.Cabecalho = _PedidoEnvioLoteRPSCabecalho;

            // The header count is the row count of table 0, so it always matches the length of the
            // RPS array built below.
            _PedidoEnvioLoteRPSCabecalho.QtdRPS = iQtdRPS;

            SaoPaulo.tpCPFCNPJ tpDoc = new SaoPaulo.tpCPFCNPJ();
            _PedidoEnvioLoteRPSCabecalho.CPFCNPJRemetente = tpDoc;

            tpDoc.ItemElementName = SaoPaulo.ItemChoiceType.CNPJ;
            // The CNPJ is left-padded to 14 digits, so a 13-character value "1234567000189"
            // becomes "01234567000189".
            tpDoc.Item = _Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0');

            // The period and the total service value are read as stored in table 3 row 0; they are
            // not summed from the RPS rows.
            _PedidoEnvioLoteRPSCabecalho.dtInicio = Convert.ToDateTime(_Ds.Tables[3].Rows[0]["data_ini"].ToString());
            _PedidoEnvioLoteRPSCabecalho.dtFim = Convert.ToDateTime(_Ds.Tables[3].Rows[0]["data_fin"].ToString());
            _PedidoEnvioLoteRPSCabecalho.ValorTotalServicos = Convert.ToDecimal(_Ds.Tables[3].Rows[0]["valor"].ToString());

            // Zero is detected by text, matching "0.00" or "0,00" so that either decimal separator
            // is covered. Any other text, such as "0", is converted and flagged as specified.
            if (_Ds.Tables[3].Rows[0]["valor_deducoes"].ToString() != "0.00" && _Ds.Tables[3].Rows[0]["valor_deducoes"].ToString() != "0,00")
            {
                _PedidoEnvioLoteRPSCabecalho.ValorTotalDeducoes = Convert.ToDecimal(_Ds.Tables[3].Rows[0]["valor_deducoes"].ToString());
                _PedidoEnvioLoteRPSCabecalho.ValorTotalDeducoesSpecified = true;
            }

            _PedidoEnvioLoteRPSCabecalho.transacao = true;

            SaoPaulo.tpRPS[] _tpRPS = new SaoPaulo.tpRPS[iQtdRPS];
            _PedidoEnvioLoteRPS.RPS = _tpRPS;

            for (int i = 0; i < iQtdRPS; i++)
            {
                SaoPaulo.tpRPS tp = new SaoPaulo.tpRPS();
                _tpRPS[i] = tp;
                dRow = _Ds.Tables[0].Rows[i];

                SaoPaulo.tpChaveRPS cRps = new SaoPaulo.tpChaveRPS();
                tp.ChaveRPS = cRps;
                // Convert.ToInt64 throws on a registration that has non-digit characters, which
                // aborts the whole batch.
                cRps.InscricaoPrestador = Convert.ToInt64(_Ds.Tables[0].Rows[0]["empresa_ccm"].ToString());
                cRps.NumeroRPS = Convert.ToInt64(dRow["numero"].ToString());
                // A blank series falls back to "1". The same value is padded into the signature
                // string further down.
                cRps.SerieRPS = dRow["talao_serie"].ToString().Trim() == "" ? "1" : dRow["talao_serie"].ToString().Trim();
                tp.TipoRPS = SaoPaulo.tpTipoRPS.RPS;

                // Numbers accumulate comma-separated across rows, so RPS 10 then 11 gives "10,11".
                // A value already in the field from earlier is extended rather than replaced.
                if (String.IsNullOrWhiteSpace(_RpsProcessadas))
                    _RpsProcessadas = cRps.NumeroRPS.ToString();
                else
                    _RpsProcessadas = _RpsProcessadas + "," + cRps.NumeroRPS.ToString();

                tp.DataEmissao = Convert.ToDateTime(dRow["data"].ToString());

                if (dRow["cancelado"].ToString() == "C")
                    tp.StatusRPS = SaoPaulo.tpStatusNFe.C;
                else
                    tp.StatusRPS = SaoPaulo.tpStatusNFe.N;

                // The outromunicipio flag also decides whether the tomador's municipal
                // registration is sent and whether MunicipioPrestacao is set.
                if (dRow["outromunicipio"].ToString() == "1")
                    tp.TributacaoRPS = "T";
                else
                    tp.TributacaoRPS = "F";

                tp.ValorServicos = Convert.ToDecimal(dRow["valor"].ToString());

                // No Specified flag is set for ValorDeducoes. When skipped it keeps its default
                // value, and that default still goes into the signature string.
                if (dRow["valor_deducoes"] != null && (dRow["valor_deducoes"].ToString() != "0.00" && dRow["valor_deducoes"].ToString() != "0,00"))
                    tp.ValorDeducoes = Convert.ToDecimal(dRow["valor_deducoes"].ToString());

                // Each retained tax is sent only when its text is not a zero. The matching
                // Specified flag makes the serializer emit the element.
                if (dRow["pis_retido"].ToString() != "0.00" && dRow["pis_retido"].ToString() != "0,00")
                {
                    tp.ValorPIS = Convert.ToDecimal(dRow["pis_retido"].ToString());
                    tp.ValorPISSpecified = true;
                }

                if (dRow["cofins_retido"].ToString() != "0.00" && dRow["cofins_retido"].ToString() != "0,00")
                {
                    tp.ValorCOFINS = Convert.ToDecimal(dRow["cofins_retido"].ToString());
                    tp.ValorCOFINSSpecified = true;
                }

                if (dRow["inss_retido"].ToString() != "0.00" && dRow["inss_retido"].ToString() != "0,00")
                {
                    tp.ValorINSS = Convert.ToDecimal(dRow["inss_retido"].ToString());
                    tp.ValorINSSSpecified = true;
                }

                if (dRow["ir_retido"].ToString() != "0.00" && dRow["ir_retido"].ToString() != "0,00")
                {
                    tp.ValorIR = Convert.ToDecimal(dRow["ir_retido"].ToString());
                    tp.ValorIRSpecified = true;
                }

                if (dRow["csll_retido"].ToString() != "0.00" && dRow["csll_retido"].ToString() != "0,00")
                {
                    tp.ValorCSLL = Convert.ToDecimal(dRow["csll_retido"].ToString());
                    tp.ValorCSLLSpecified = true;
                }

                // A blank code leaves CodigoServico at its default, which is then padded to five
                // characters in the signature string.
                if (dRow["cod_servico"].ToString().Trim() != string.Empty)
                    tp.CodigoServico = Convert.ToInt32(BaseUtility.SoNumeros(dRow["cod_servico"].ToString()));

                // The percentage becomes a fraction: "5.00" gives 0.05. Convert.ToDecimal parses
                // with the current culture.
                if (dRow["perc_iss"].ToString() != "0.00" && dRow["perc_iss"].ToString() != "0,00")
                    tp.AliquotaServicos = Convert.ToDecimal(dRow["perc_iss"].ToString()) / 100;

                if (dRow["tem_iss_retido"].ToString() == "1")
                    tp.ISSRetido = true;
                else
                    tp.ISSRetido = false;

                // The value is copied as stored, even when it is empty.
                tp.FonteCargaTributaria = dRow["fonte_carga_tributaria"].ToString();

                if ((dRow["perc_carga_tributaria"].ToString() != string.Empty &&
                    (dRow["perc_carga_tributaria"].ToString() != "0.00" &&
                    dRow["perc_carga_tributaria"].ToString() != "0,00")))
                {
                    tp.PercentualCargaTributaria = Convert.ToDecimal(dRow["perc_carga_tributaria"].ToString());
                    tp.PercentualCargaTributariaSpecified = true;
                }

                // bCargaTributaria is a field that this loop never resets. Once any row sets it,
                // it stays true for the rest of the batch and after.
                if (dRow["valor_carga_tributaria"].ToString() != string.Empty &&
                    (dRow["valor_carga_tributaria"].ToString() != "0.00" &&
                    dRow["valor_carga_tributaria"].ToString() != "0,00"))
                {
                    tp.ValorCargaTributaria = Convert.ToDecimal(dRow["valor_carga_tributaria"].ToString());
                    tp.PercentualCargaTributariaSpecified = true;
                    bCargaTributaria = true;
                }

                SaoPaulo.tpCPFCNPJ _Doc = new SaoPaulo.tpCPFCNPJ();
                tp.CPFCNPJTomador = _Doc;
                // ToUpper lets "j" count as a legal entity. Legal entities get a 14-digit CNPJ;
                // everyone else gets an 11-digit CPF.
                if (dRow["tipo_pessoa"].ToString().ToUpper() == "J")
                {
                    _Doc.ItemElementName = SaoPaulo.ItemChoiceType.CNPJ;
                    _Doc.Item = dRow["cnpj_cpf"].ToString().PadLeft(14, '0');
                }
                else
                {
                    _Doc.ItemElementName = SaoPaulo.ItemChoiceType.CPF;
                    _Doc.Item = dRow["cnpj_cpf"].ToString().PadLeft(11, '0');
                }

                // The tomador's municipal registration is sent only when outromunicipio is "1".
                if (dRow["inscr_ccm"] != null && !string.IsNullOrWhiteSpace(dRow["inscr_ccm"].ToString()) && dRow["outromunicipio"].ToString() == "1")
                    tp.InscricaoMunicipalTomador = Convert.ToInt64(dRow["inscr_ccm"].ToString().Trim());

                if (dRow["inscr_estadual"] != null && !string.IsNullOrWhiteSpace(dRow["inscr_estadual"].ToString()))
                {
                    tp.InscricaoEstadualTomador = Convert.ToInt64(dRow["inscr_estadual"].ToString());
                    tp.InscricaoEstadualTomadorSpecified = true;
                }

                // Free-text fields pass through RetiraCaracteresEspeciais. TipoLogradouro and
                // NumeroEndereco are copied without it.
                tp.RazaoSocialTomador = NFSeHelper.RetiraCaracteresEspeciais(dRow["tomador"].ToString());

                SaoPaulo.tpEndereco _End = new SaoPaulo.tpEndereco();
                tp.EnderecoTomador = _End;

                _End.TipoLogradouro = dRow["logradouro"].ToString().Trim();
                _End.Logradouro = NFSeHelper.RetiraCaracteresEspeciais(dRow["endereco"].ToString().Trim());

                if (dRow["nro_end"].ToString().Trim() != string.Empty)
                    _End.NumeroEndereco = dRow["nro_end"].ToString().Trim();

                if (dRow["complemento"].ToString().Trim() != string.Empty)
                    _End.ComplementoEndereco = NFSeHelper.RetiraCaracteresEspeciais(dRow["complemento"].ToString().Trim());

                if (dRow["bairro"].ToString().Trim() != string.Empty)
                    _End.Bairro = NFSeHelper.RetiraCaracteresEspeciais(dRow["bairro"].ToString().Trim());

                _End.UF = NFSeHelper.RetiraCaracteresEspeciais(dRow["estado"].ToString().Trim());

                // The city element is emitted only when an IBGE code is present, through
                // CidadeSpecified.
                if (dRow["cod_ibge_tomador"] != null && !string.IsNullOrWhiteSpace(dRow["cod_ibge_tomador"].ToString()))
                {
                    _End.Cidade = Convert.ToInt32(dRow["cod_ibge_tomador"].ToString());
                    _End.CidadeSpecified = true;
                }

                tp.EmailTomador = NFSeHelper.RetiraCaracteresEspeciais(dRow["email"].ToString().Trim());

                tp.Discriminacao = Recupera_Discriminacoes(dRow, 0, false);

                // MunicipioPrestacao is set from cod_ibge only when outromunicipio is not "1".
                if (dRow["outromunicipio"].ToString() != "1")
                {
                    tp.MunicipioPrestacao = Convert.ToInt32(dRow["cod_ibge"].ToString());
                    tp.MunicipioPrestacaoSpecified = true;
                }

                // The string is built from fixed-width fields in this exact order: CCM as 8
                // digits, series right-padded with spaces to 5, number as 12 digits, date as
                // yyyyMMdd, T/F, the status name, S/N, value and deductions as 15 digits each,
                // service code as 5, 2 for CNPJ or 1 otherwise, and the document as 14 digits. For
                // example, CCM 1234567, series "1" and number 42 start it with "01234567" "1    "
                // "000000000042".
                string sAss = string.Empty;

                sAss = cRps.InscricaoPrestador.ToString().PadLeft(8, '0');
                sAss += cRps.SerieRPS.Trim().PadRight(5, ' ');
                sAss += cRps.NumeroRPS.ToString().PadLeft(12, '0');
                sAss += tp.DataEmissao.ToString("yyyyMMdd");
                sAss += tp.TributacaoRPS.Trim();
                sAss += tp.StatusRPS.ToString().Trim();
                sAss += tp.ISSRetido ? "S" : "N";
                // Separators are stripped from the decimal text, so 1500.50 prints as "1500.50" or
                // "1500,50", becomes "150050", and is padded to "000000000150050".
                sAss += tp.ValorServicos.ToString().Replace(",", "").Replace(".", "").Trim().PadLeft(15, '0');
                sAss += tp.ValorDeducoes.ToString().Replace(",", "").Replace(".", "").Trim().PadLeft(15, '0');
                sAss += tp.CodigoServico.ToString().Trim().PadLeft(5, '0');

                if (dRow["tipo_pessoa"].ToString().ToUpper() == "J")
                    sAss += "2";
                else
                    sAss += "1";

                // Here the document is always padded to 14 digits, even for a CPF that the XML
                // element carries as 11.
                sAss += dRow["cnpj_cpf"].ToString().PadLeft(14, '0');

                // Each RPS gets its own signature over this string, before the whole document is
                // signed.
                tp.Assinatura = Assinar_String(sAss);
            }

            // The request is serialized into memory and then loaded into _Xml. The position reset
            // is needed because Load reads from the stream's current position, which is the end
            // after writing.
            XmlSerializer xsw = new XmlSerializer(typeof(SaoPaulo.PedidoEnvioLoteRPS));
            MemoryStream msw = new MemoryStream();
            TextWriter twx = new StreamWriter(msw);
            xsw.Serialize(twx, _PedidoEnvioLoteRPS);

            msw.Position = 0;

            _Xml = new XmlDocument();
            _Xml.Load(msw);
            twx.Close();

            // The XML text is passed through RetiraCaracteresEspeciais and reloaded before
            // signing. This happens after the per-RPS signature strings were already computed from
            // the uncleaned field values.
            string st = NFSeHelper.RetiraCaracteresEspeciais(_Xml.InnerXml.ToString());
            _Xml.LoadXml(st);
            Assinar(_Xml, "", false, true);

            // A copy goes to teste_nfe under the user's temp folder. The folder is created on
            // first use, and testeSaoPaulo.xml is overwritten on every call.
            string caminho = Path.GetTempPath();
            caminho += "teste_nfe";

            if (!Directory.Exists(caminho))
                Directory.CreateDirectory(caminho);

            _Xml.Save(caminho + @"\testeSaoPaulo.xml");

            // The signed XML text is cleaned once more before sending, and the web call's result
            // becomes this method's result.
            return EnviarXml_SaoPaulo(NFSeHelper.RetiraCaracteresEspeciais(_Xml.InnerXml.ToString()));
        }
        catch (Exception e)
        {
            // Callers receive a plain Exception carrying only the original message; the original
            // exception type and stack trace are not kept.
            throw new Exception(e.Message);
        }
    }
    /// <summary>
    /// Fills a Fortaleza_EnviarRps.EnviarLoteRpsEnvio whose LoteRps header comes from row 0 of
    /// table 0, with one tcRps per row. The signed XML is sent through EnviarXml_FortalezaCE.
    /// </summary>
    protected string Gerar_FortalezaCE()
    {
        Fortaleza_EnvioRps.EnviarLoteRpsEnvio _EnviarLoteRpsEnvio = null;
        DataRow dRow = null;
        try
        {
            if (_Ds.Tables[0].Rows[0]["empresa_ccm"].ToString().Trim() == "") throw new Exception("Inscrição municipal não encontrada");

            _EnviarLoteRpsEnvio = new Fortaleza_EnvioRps.EnviarLoteRpsEnvio();

            // The _Lote field is set from row 0 and drives both the batch Id and NumeroLote, so
            // lote 57 gives Id "rps_57" and NumeroLote "57".
            _Lote = Convert.ToInt32(_Ds.Tables[0].Rows[0]["lote"].ToString());
            int iQtdRPS = _Ds.Tables[0].Rows.Count;
            Fortaleza_EnvioRps.tcLoteRps _tcLoteRps = new Fortaleza_EnvioRps.tcLoteRps();

            _EnviarLoteRpsEnvio.LoteRps = _tcLoteRps;

            _tcLoteRps.Id = "rps_" + _Lote.ToString();
            _tcLoteRps.NumeroLote = _Lote.ToString();
            _tcLoteRps.Cnpj = _Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0');
            _tcLoteRps.InscricaoMunicipal = _Ds.Tables[0].Rows[0]["empresa_ccm"].ToString();
            _tcLoteRps.QuantidadeRps = iQtdRPS;

            Fortaleza_EnvioRps.tcRps[] _tpRPS = new Fortaleza_EnvioRps.tcRps[iQtdRPS];
            _tcLoteRps.ListaRps = _tpRPS;

            for (int i = 0; i < iQtdRPS; i++)
            {
                Fortaleza_EnvioRps.tcRps tp = new Fortaleza_EnvioRps.tcRps();
                _tpRPS[i] = tp;
                dRow = _Ds.Tables[0].Rows[i];

                Fortaleza_EnvioRps.tcInfRps _tcInfRps = new Fortaleza_EnvioRps.tcInfRps();
                tp.InfRps = _tcInfRps;

                Fortaleza_EnvioRps.tcIdentificacaoRps _tcIdeRps = new Fortaleza_EnvioRps.tcIdentificacaoRps();
                _tcInfRps.IdentificacaoRps = _tcIdeRps;
                // The Id is the RPS's 1-based position in the batch, not its RPS number: the first
                // row gets "1".
                _tcInfRps.Id = (i + 1).ToString();
                _tcIdeRps.Numero = dRow["numero"].ToString();
                if (String.IsNullOrWhiteSpace(_RpsProcessadas))
                    _RpsProcessadas = _tcIdeRps.Numero;
                else
                    _RpsProcessadas = _RpsProcessadas + "," + _tcIdeRps.Numero;

                // A blank series falls back to "1", the same rule as in São Paulo.
                _tcIdeRps.Serie = dRow["talao_serie"].ToString().Trim() == "" ? "1" : dRow["talao_serie"].ToString().Trim();
                _tcIdeRps.Tipo = 1;

                _tcInfRps.DataEmissao = Convert.ToDateTime(dRow["data"].ToString());

                // NaturezaOperacao is 1 when outromunicipio is "1" and 2 otherwise.
                // OptanteSimplesNacional follows the same 1/2 pattern from the simples flag.
                if (dRow["outromunicipio"].ToString() == "1")
                    _tcInfRps.NaturezaOperacao = 1;
                else
                    _tcInfRps.NaturezaOperacao = 2;

                if (dRow["simples"].ToString() == "1")
                    _tcInfRps.OptanteSimplesNacional = 1;
                else
                    _tcInfRps.OptanteSimplesNacional = 2;

                _tcInfRps.IncentivadorCultural = 2;

                // For Simples rows, tipo_opt "1" gives 6, "0" gives 1 and "2" gives 5. Any other
                // tipo_opt leaves the field unspecified, so the element is omitted. Rows outside
                // Simples always get 1.
                if (dRow["simples"].ToString() == "1")
                {
                    if (dRow["tipo_opt"].ToString() == "1") //ME EPP
                    {
                        _tcInfRps.RegimeEspecialTributacao = 6;
                        _tcInfRps.RegimeEspecialTributacaoSpecified = true;
                    }
                    else if (dRow["tipo_opt"].ToString() == "0")
                    {
                        _tcInfRps.RegimeEspecialTributacao = 1;
                        _tcInfRps.RegimeEspecialTributacaoSpecified = true;
                    }
                    else if (dRow["tipo_opt"].ToString() == "2") //MEI
                    {
                        _tcInfRps.RegimeEspecialTributacao = 5;
                        _tcInfRps.RegimeEspecialTributacaoSpecified = true;
                    }
                }
                else
                {
                    _tcInfRps.RegimeEspecialTributacao = 1;
                    _tcInfRps.RegimeEspecialTributacaoSpecified = true;
                }
                

                // A "C" in cancelado sends Status 2; anything else sends 1.
                if (dRow["cancelado"].ToString() == "C")
                    _tcInfRps.Status = 2;
                else
                    _tcInfRps.Status = 1;

                string sDiscriminacao = Recupera_Discriminacoes(dRow, 1, false);
                Fortaleza_EnvioRps.tcDadosServico _Serv = new Fortaleza_EnvioRps.tcDadosServico();
                _tcInfRps.Servico = _Serv;

                // An empty discrimination is replaced by "R$" so the element is never blank.
                _Serv.Discriminacao = NFSeHelper.RetiraCaracteresEspeciais(sDiscriminacao.Trim() == "" ? "R$" : sDiscriminacao.Trim());
                // Unlike São Paulo, the service municipality is always set from cod_ibge.
                // Convert.ToInt32 throws if it is blank.
                _Serv.CodigoMunicipio = Convert.ToInt32(dRow["cod_ibge"].ToString());

                if (dRow["cod_servico"].ToString().Trim() != string.Empty)
                    _Serv.ItemListaServico = dRow["cod_servico"].ToString();

                if (dRow["cod_tributacao"].ToString().Trim() != string.Empty)
                    _Serv.CodigoTributacaoMunicipio = dRow["cod_tributacao"].ToString();

                Fortaleza_EnvioRps.tcValores _Val = new Fortaleza_EnvioRps.tcValores();
                _Serv.Valores = _Val;

                _Val.ValorServicos = Convert.ToDecimal(dRow["valor"].ToString());

                if (dRow["pis_retido"].ToString() != "0.00" && dRow["pis_retido"].ToString() != "0,00")
                {
                    _Val.ValorPis = Convert.ToDecimal(dRow["pis_retido"].ToString());
                    _Val.ValorPisSpecified = true;
                }

                if (dRow["cofins_retido"].ToString() != "0.00" && dRow["cofins_retido"].ToString() != "0,00")
                {
                    _Val.ValorCofins = Convert.ToDecimal(dRow["cofins_retido"].ToString());
                    _Val.ValorCofinsSpecified = true;
                }

                if (dRow["inss_retido"].ToString() != "0.00" && dRow["inss_retido"].ToString() != "0,00")
                {
                    _Val.ValorInss = Convert.ToDecimal(dRow["inss_retido"].ToString());
                    _Val.ValorInssSpecified = true;
                }

                if (dRow["ir_retido"].ToString() != "0.00" && dRow["ir_retido"].ToString() != "0,00")
                {
                    _Val.ValorIr = Convert.ToDecimal(dRow["ir_retido"].ToString());
                    _Val.ValorIrSpecified = true;
                }

                if (dRow["csll_retido"].ToString() != "0.00" && dRow["csll_retido"].ToString() != "0,00")
                {
                    _Val.ValorCsll = Convert.ToDecimal(dRow["csll_retido"].ToString());
                    _Val.ValorCsllSpecified = true;
                }

                // ISS retention is coded 1 for yes and 2 for no. The same flag gates
                // ValorIssRetido and BaseCalculo below.
                if (dRow["tem_iss_retido"].ToString() == "1")
                    _Val.IssRetido = 1;
                else
                    _Val.IssRetido = 2;

                // Only the comma form "0,00" counts as zero here, so a retained amount written as
                // "0.00" is still sent.
                if (dRow["tem_iss_retido"].ToString() == "1" && dRow["iss_retido_ginfes"].ToString() != "0,00" )
                {
                    _Val.ValorIssRetido = Convert.ToDecimal(dRow["iss_retido_ginfes"].ToString());
                    _Val.ValorIssRetidoSpecified = true;
                }

                // When ISS is retained, the base is the full service value of the row.
                if (dRow["tem_iss_retido"].ToString() == "1" && dRow["valor"].ToString() != "0.00")
                {
                    _Val.BaseCalculo = Convert.ToDecimal(dRow["valor"].ToString());
                    _Val.BaseCalculoSpecified = true;
                }

                // The rate is always emitted: a percentage such as "2.00" becomes 0.02, and a zero
                // in either separator form becomes 0.
                if (dRow["perc_issSN"].ToString() != "0.00" && dRow["perc_issSN"].ToString() != "0,00")
                    _Val.Aliquota = Convert.ToDecimal(dRow["perc_issSN"].ToString()) / 100;
                else
                    _Val.Aliquota = Convert.ToDecimal("0.00");

                _Val.AliquotaSpecified = true;

                // Only "0.00" is treated as zero for the net value.
                if (dRow["valor_liq_nfse_ginfes"].ToString() != "0.00")
                {
                    _Val.ValorLiquidoNfse = Convert.ToDecimal(dRow["valor_liq_nfse_ginfes"].ToString());
                    _Val.ValorLiquidoNfseSpecified = true;
                }

                Fortaleza_EnvioRps.tcIdentificacaoPrestador _Pre = new Fortaleza_EnvioRps.tcIdentificacaoPrestador();
                _tcInfRps.Prestador = _Pre;

                // The provider CNPJ and registration come from the current row, while the batch
                // header used row 0.
                _Pre.Cnpj = dRow["empresa_cnpj"].ToString().PadLeft(14, '0');

                if (!string.IsNullOrWhiteSpace(dRow["empresa_ccm"].ToString()))
                    _Pre.InscricaoMunicipal = dRow["empresa_ccm"].ToString();

                Fortaleza_EnvioRps.tcDadosTomador _Tom = new Fortaleza_EnvioRps.tcDadosTomador();
                _tcInfRps.Tomador = _Tom;

                Fortaleza_EnvioRps.tcIdentificacaoTomador _tcIdeTom = new Fortaleza_EnvioRps.tcIdentificacaoTomador();
                _Tom.IdentificacaoTomador = _tcIdeTom;

                Fortaleza_EnvioRps.tcCpfCnpj _CNPJ = new Fortaleza_EnvioRps.tcCpfCnpj();

                // The CNPJ/CPF choice and padding follow the same rule as in São Paulo.
                if (dRow["tipo_pessoa"].ToString().ToUpper() == "J")
                {
                    _CNPJ.ItemElementName = Fortaleza_EnvioRps.ItemChoiceType.Cnpj;
                    _CNPJ.Item = dRow["cnpj_cpf"].ToString().PadLeft(14, '0');
                }
                else
                {
                    _CNPJ.ItemElementName = Fortaleza_EnvioRps.ItemChoiceType.Cpf;
                    _CNPJ.Item = dRow["cnpj_cpf"].ToString().PadLeft(11, '0');
                }

                _tcIdeTom.CpfCnpj = _CNPJ;


                if (!string.IsNullOrWhiteSpace(dRow["inscr_ccm"].ToString()))
                    _tcIdeTom.InscricaoMunicipal = dRow["inscr_ccm"].ToString().Trim();

                _Tom.RazaoSocial = NFSeHelper.RetiraCaracteresEspeciais(dRow["tomador"].ToString());

                Fortaleza_EnvioRps.tcEndereco _End = new Fortaleza_EnvioRps.tcEndereco();

                _End.Endereco = NFSeHelper.RetiraCaracteresEspeciais(dRow["endereco"].ToString().Trim());

                if (dRow["nro_end"].ToString().Trim() != string.Empty)
                    _End.Numero = dRow["nro_end"].ToString().Trim();

                if (dRow["complemento"].ToString().Trim() != string.Empty)
                    _End.Complemento = NFSeHelper.RetiraCaracteresEspeciais(dRow["complemento"].ToString().Trim());

                if (dRow["bairro"].ToString().Trim() != string.Empty)
                    _End.Bairro = NFSeHelper.RetiraCaracteresEspeciais(dRow["bairro"].ToString().Trim());

                _End.Uf = NFSeHelper.RetiraCaracteresEspeciais(dRow["estado"].ToString().Trim());

                // The tomador's city code is emitted only when it is not blank.
                if (dRow["cod_ibge_tomador"].ToString().Trim() != "")
                {
                    _End.CodigoMunicipio = Convert.ToInt32(dRow["cod_ibge_tomador"].ToString());
                    _End.CodigoMunicipioSpecified = true;
                }

                // The value from NFSeHelper.SoNumeros is converted to Int32, so any leading zero
                // is not kept in the numeric CEP.
                if (dRow["cep"].ToString().Trim() != "")
                {
                    _End.Cep = Convert.ToInt32(NFSeHelper.SoNumeros(dRow["cep"].ToString(), 8));
                    _End.CepSpecified = true;
                }

                _Tom.Endereco = _End;

                // A Contato block is created only when an email exists; otherwise Contato is left
                // unset.
                if (dRow["email"].ToString().Trim() != string.Empty)
                {
                    Fortaleza_EnvioRps.tcContato _tcCon = new Fortaleza_EnvioRps.tcContato();
                    _tcCon.Email = NFSeHelper.RetiraCaracteresEspeciais(dRow["email"].ToString().Trim());
                    _Tom.Contato = _tcCon;
                }
            }

            // The request goes through the same serialize, rewind and load sequence as in São
            // Paulo. The rewind is required before Load.
            XmlSerializer xs = new XmlSerializer(typeof(Fortaleza_EnvioRps.EnviarLoteRpsEnvio));
            MemoryStream ms = new MemoryStream();
            TextWriter tw = new StreamWriter(ms);
            xs.Serialize(tw, _EnviarLoteRpsEnvio);
            ms.Position = 0;

            _Xml = new XmlDocument();
            _Xml.Load(ms);
            tw.Close();

            // Signing receives the tag name "LoteRps" and runs on the document exactly as
            // serialized. Unlike São Paulo, there is no cleaning pass before signing.
            Assinar(_Xml, "LoteRps",false,false);

            string caminho = Path.GetTempPath();
            caminho += "teste_nfe";

            if (!Directory.Exists(caminho))
                Directory.CreateDirectory(caminho);

            // testeFortaleza.xml in the same temp folder is overwritten on every call.
            _Xml.Save(caminho + @"\testeFortaleza.xml");

            // The signed XML text is cleaned before sending, and the result of
            // EnviarXml_FortalezaCE is returned.
            return EnviarXml_FortalezaCE(NFSeHelper.RetiraCaracteresEspeciais(_Xml.InnerXml.ToString()));
        }
        catch (Exception e)
        {
            // As in São Paulo, only the message of the original exception reaches the caller.
            throw new Exception(e.Message);
        }
    }
}
