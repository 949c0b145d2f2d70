/*
 * Builds a signed lot of service receipts from the loaded DataSet, saves a copy to a temp folder
 * and sends it. Other members format service-description text, select and reuse a digital
 * certificate, sign XML and send lots to several SOAP web services. The shared state is the
 * DataSet _Ds, the certificate in _Certificado and the web-service proxies. _Ds holds receipts in
 * table 0, items keyed by nro_fiscal in table 1 and lot totals in table 3. The certificate is
 * chosen once and reused, and each proxy is created on first use and then kept in its field.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using System.Xml.Schema;
using PriveLin;


public partial class GerarNfse
{
    #region "Belem PA"
    /// <summary>
    /// Returns whatever the provider's send method returns: provider 57 goes to EnviarXml_BelemPA,
    /// 59 to EnviarXml_SorocabaSP, and any other provider gets an empty string after the file is
    /// still built, signed and saved. Reads header data from the first row of table 0 and table 3,
    /// so both must have at least one row.
    /// </summary>
    protected string Gerar_BelemPA()
    {
        BelemPA_EnvioLoteRps.ReqEnvioLoteRPS _EnvioLoteRps = null;
        System.Data.DataRow _DtvRow = null;
        try
        {
            
            // Recreated on every call, so it holds one row per receipt of the current lot only.
            // The column order here must match the object array added per receipt further down.
            _Dsf_Valores = new System.Data.DataTable();
            _Dsf_Valores.Columns.Add("rps", System.Type.GetType("System.Int64"));
            _Dsf_Valores.Columns.Add("valor", System.Type.GetType("System.Decimal"));
            _Dsf_Valores.Columns.Add("valor_deducoes", System.Type.GetType("System.Decimal"));

            // Only the first receipt row is checked. A blank or whitespace-only inscription aborts
            // before any XML is built.
            if (!(_Ds.Tables[0].Rows[0]["empresa_ccm"].ToString().Trim() != ""))
            {
                throw new System.Exception("inscrição municipal não encontrada");
            }

            _EnvioLoteRps = new BelemPA_EnvioLoteRps.ReqEnvioLoteRPS();

            int _QtdRows = _Ds.Tables[0].Rows.Count;
            // The lot number comes from the first row only and becomes the lot Id, e.g. lote 15
            // gives "lote15".
            _Lote = System.Convert.ToInt32(_Ds.Tables[0].Rows[0]["lote"].ToString());

            BelemPA_EnvioLoteRps.ReqEnvioLoteRPSCabecalho oCabecalho = new BelemPA_EnvioLoteRps.ReqEnvioLoteRPSCabecalho();
            _EnvioLoteRps.Cabecalho = oCabecalho;

            // Items and ItemsElementName are parallel arrays: ItemsElementName[k] names the
            // element written for Items[k]. Any change to one array needs the same change, at the
            // same position, in the other. Provider 57 uses this order; every other provider uses
            // the order below.
            if (oMunicipio.Provedor == 57)   // Belem/PA
            {
                // The CNPJ is left-padded to 14 digits, e.g. "1234567000189" becomes
                // "01234567000189". QtdRPS is the row count of table 0, Versao is 1 and transacao
                // is true. The deduction and service totals and the date range come from the first
                // row of table 3.
                oCabecalho.Items = new object[]{_Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0'), 
										   System.Convert.ToUInt32(_Ds.Tables[0].Rows[0]["cod_dimob_prestador"].ToString()), 
										   BelemPA_EnvioLoteRps.tpMetodoEnvio.WS, 
										   System.Convert.ToDecimal(_QtdRows), 
										   _Ds.Tables[0].Rows[0]["razao_social"].ToString(), 
										   System.Convert.ToDecimal(_Ds.Tables[3].Rows[0]["valor_deducoes"].ToString()), 
										   System.Convert.ToDecimal(_Ds.Tables[3].Rows[0]["valor"].ToString()), 
										   1L, 
										   System.Convert.ToDateTime(_Ds.Tables[3].Rows[0]["data_ini"].ToString()), 
										   System.Convert.ToDateTime(_Ds.Tables[3].Rows[0]["data_fin"].ToString()), 
										   true};
                oCabecalho.ItemsElementName = new BelemPA_EnvioLoteRps.ItemsChoiceType[]{BelemPA_EnvioLoteRps.ItemsChoiceType.CPFCNPJRemetente, 
										   BelemPA_EnvioLoteRps.ItemsChoiceType.CodCidade, 
										   BelemPA_EnvioLoteRps.ItemsChoiceType.MetodoEnvio, 
										   BelemPA_EnvioLoteRps.ItemsChoiceType.QtdRPS, 
										   BelemPA_EnvioLoteRps.ItemsChoiceType.RazaoSocialRemetente, 
										   BelemPA_EnvioLoteRps.ItemsChoiceType.ValorTotalDeducoes, 
										   BelemPA_EnvioLoteRps.ItemsChoiceType.ValorTotalServicos, 
										   BelemPA_EnvioLoteRps.ItemsChoiceType.Versao, 
										   BelemPA_EnvioLoteRps.ItemsChoiceType.dtInicio, 
										   BelemPA_EnvioLoteRps.ItemsChoiceType.dtFim, 
										   BelemPA_EnvioLoteRps.ItemsChoiceType.transacao};
            }
            else
            {
                //CodCidade|CPFCNPJRemetente|RazaoSocialRemetente|transacao|dtInicio|dtFim|QtdRPS|ValorTotalServicos|ValorTotalDeducoes|Versao|MetodoEnvio
                oCabecalho.Items = new object[]{System.Convert.ToUInt32(_Ds.Tables[0].Rows[0]["cod_dimob_prestador"].ToString()), 
										   _Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0'), 
										   _Ds.Tables[0].Rows[0]["razao_social"].ToString(), 
										   true, 
										   System.Convert.ToDateTime(_Ds.Tables[3].Rows[0]["data_ini"].ToString()), 
										   System.Convert.ToDateTime(_Ds.Tables[3].Rows[0]["data_fin"].ToString()), 
										   System.Convert.ToDecimal(_QtdRows), 
										   System.Convert.ToDecimal(_Ds.Tables[3].Rows[0]["valor"].ToString()), 
										   System.Convert.ToDecimal(_Ds.Tables[3].Rows[0]["valor_deducoes"].ToString()), 
										   1L, 
										   BelemPA_EnvioLoteRps.tpMetodoEnvio.WS};
                // Same values as the Items array above, listed in the order given by the comment
                // line before it.
                oCabecalho.ItemsElementName = new BelemPA_EnvioLoteRps.ItemsChoiceType[]{BelemPA_EnvioLoteRps.ItemsChoiceType.CodCidade, 
										   BelemPA_EnvioLoteRps.ItemsChoiceType.CPFCNPJRemetente, 
										   BelemPA_EnvioLoteRps.ItemsChoiceType.RazaoSocialRemetente, 
										   BelemPA_EnvioLoteRps.ItemsChoiceType.transacao, 
										   BelemPA_EnvioLoteRps.ItemsChoiceType.dtInicio, 
										   BelemPA_EnvioLoteRps.ItemsChoiceType.dtFim, 
										   BelemPA_EnvioLoteRps.ItemsChoiceType.QtdRPS, 
										   BelemPA_EnvioLoteRps.ItemsChoiceType.ValorTotalServicos, 
										   BelemPA_EnvioLoteRps.ItemsChoiceType.ValorTotalDeducoes, 
										   BelemPA_EnvioLoteRps.ItemsChoiceType.Versao, 
										   BelemPA_EnvioLoteRps.ItemsChoiceType.MetodoEnvio};
            }
            

            BelemPA_EnvioLoteRps.tpLote oLote = new BelemPA_EnvioLoteRps.tpLote();
            _EnvioLoteRps.Lote = oLote;

            oLote.Id = "lote" + _Lote.ToString();
            // Sized to the receipt row count, and every slot is filled by the loop below.
            BelemPA_EnvioLoteRps.tpRPS[] _tpRPS = new BelemPA_EnvioLoteRps.tpRPS[_QtdRows];
            oLote.RPS = _tpRPS;

            for (int i = 0; i < _QtdRows; i++)
            {
                BelemPA_EnvioLoteRps.tpRPS _Rps = new BelemPA_EnvioLoteRps.tpRPS();
                _tpRPS[i] = _Rps;

                _DtvRow = _Ds.Tables[0].Rows[i];

                _Rps.Id = "rps" + _DtvRow["numero"].ToString();
                _Rps.NumeroRPS = System.Convert.ToInt64(_DtvRow["numero"].ToString());

                // Accumulates the receipt numbers as comma-separated text, e.g. "10,11,12". The
                // field is not cleared here, so numbers are appended to whatever it already holds.
                if (string.IsNullOrWhiteSpace(_RpsProcessadas))
                {
                    _RpsProcessadas = _Rps.NumeroRPS.ToString();
                }
                else
                {
                    _RpsProcessadas = _RpsProcessadas + "," + _Rps.NumeroRPS.ToString();
                }

                _Rps.InscricaoMunicipalPrestador = System.Convert.ToInt64(_DtvRow["empresa_ccm"].ToString().PadLeft(7, '0'));
                _Rps.RazaoSocialPrestador = _DtvRow["razao_social"].ToString();
                _Rps.TipoRPS = BelemPA_EnvioLoteRps.tpTipoRPS.RPS;
                _Rps.SerieRPS = BelemPA_EnvioLoteRps.tpSerieRPS.NF;
                _Rps.DataEmissaoRPS = System.Convert.ToDateTime(_DtvRow["data"].ToString());
                // Only the exact text "C" marks a receipt as cancelled; any other value is sent as
                // normal.
                if (_DtvRow["cancelado"].ToString() == "C")
                {
                    _Rps.SituacaoRPS = BelemPA_EnvioLoteRps.tpSituacaoRPS.C;
                }
                else
                {
                    _Rps.SituacaoRPS = BelemPA_EnvioLoteRps.tpSituacaoRPS.N;
                }

                _Rps.SeriePrestacao = BelemPA_EnvioLoteRps.tpSeriePrestacao.Item99;

                // The taker's municipal inscription is set only when outromunicipio is "1",
                // otherwise it stays unset. A nonblank value is padded to 7 digits, e.g. "12345"
                // becomes "0012345"; a blank one is sent as an empty string.
                if (_DtvRow["outromunicipio"].ToString() == "1")
                {
                    if (!string.IsNullOrWhiteSpace(_DtvRow["inscr_ccm"].ToString().Trim()))
                    {
                        _Rps.InscricaoMunicipalTomador = _DtvRow["inscr_ccm"].ToString().Trim().PadLeft(7, '0');
                    }
                    else
                    {
                        _Rps.InscricaoMunicipalTomador = "";
                    }
                }

                _Rps.CPFCNPJTomador = _DtvRow["cnpj_cpf"].ToString().PadLeft(14, '0');
                _Rps.RazaoSocialTomador = NFSeHelper.RetiraCaracteresEspeciais(_DtvRow["tomador"].ToString());
                _Rps.TipoLogradouroTomador = _DtvRow["logradouro"].ToString().Trim();
                _Rps.LogradouroTomador = NFSeHelper.RetiraCaracteresEspeciais(_DtvRow["endereco"].ToString().Trim());
                _Rps.NumeroEnderecoTomador = _DtvRow["nro_end"].ToString().Trim();

                // The complement is filled only when it is nonblank after trimming.
                if (_DtvRow["complemento"].ToString().Trim() != string.Empty)
                {
                    _Rps.ComplementoEnderecoTomador = NFSeHelper.RetiraCaracteresEspeciais(_DtvRow["complemento"].ToString().Trim());
                }

                _Rps.TipoBairroTomador = "Bairro";
                _Rps.BairroTomador = NFSeHelper.RetiraCaracteresEspeciais(_DtvRow["bairro"].ToString().Trim());
                _Rps.CidadeTomador = System.Convert.ToUInt32(_DtvRow["cod_dimob_tomador"].ToString());
                _Rps.CidadeTomadorDescricao = NFSeHelper.RetiraCaracteresEspeciais(_DtvRow["cidade"].ToString().Trim());

                // A CEP of "0" means none is sent. Otherwise it is padded to 8 digits, e.g.
                // "1310100" becomes "01310100".
                if (_DtvRow["cep"].ToString().Trim() != "0")
                {
                    _Rps.CEPTomador = _DtvRow["cep"].ToString().Trim().PadLeft(8, '0');
                }

                _Rps.EmailTomador = NFSeHelper.RetiraCaracteresEspeciais(_DtvRow["email"].ToString().Trim());

                // The activity code is set only when the column is nonblank. The digits kept by
                // SoNumeros are parsed as Int32.
                if (_DtvRow["cod_ativ_eco"].ToString().Trim() != string.Empty)
                {
                    _Rps.CodigoAtividade = System.Convert.ToInt32(NFSeHelper.SoNumeros(_DtvRow["cod_ativ_eco"].ToString().Trim(), 9));
                }

                // A zero rate is recognised as text with either decimal separator. Both branches
                // end as a decimal, and a zero rate is always sent as 0.00.
                if (_DtvRow["perc_iss"].ToString() != "0.00" && _DtvRow["perc_iss"].ToString() != "0,00")
                {
                    _Rps.AliquotaAtividade = System.Convert.ToDecimal(_DtvRow["perc_iss"].ToString());
                }
                else
                {
                    _Rps.AliquotaAtividade = System.Convert.ToDecimal("0.00");
                }

                _Rps.MunicipioPrestacao = System.Convert.ToUInt32(_DtvRow["cod_dimob_prestador"].ToString());
                _Rps.MunicipioPrestacaoDescricao = _DtvRow["empresa_cidade"].ToString().Trim();
                _Rps.Operacao = BelemPA_EnvioLoteRps.tpOperacao.A;

                // A flag of "1" marks the ISS as retained (R); any other value gives A.
                if (_DtvRow["tem_iss_retido"].ToString() == "1")
                {
                    _Rps.TipoRecolhimento = BelemPA_EnvioLoteRps.tpTipoRecolhimento.R;
                }
                else
                {
                    _Rps.TipoRecolhimento = BelemPA_EnvioLoteRps.tpTipoRecolhimento.A;
                }

                // Non-Simples rows get T, and Simples rows with tipo_opt "2" get M. Simples rows
                // with any other tipo_opt leave Tributacao at its default value.
                if (_DtvRow["simples"].ToString() == "1")
                {
                    if (_DtvRow["tipo_opt"].ToString() == "2")
                    {
                        _Rps.Tributacao = BelemPA_EnvioLoteRps.tpTributacao.M;
                    }
                }
                else
                {
                    _Rps.Tributacao = BelemPA_EnvioLoteRps.tpTributacao.T;
                }

                _Rps.ValorPIS = System.Convert.ToDecimal(_DtvRow["pis_retido"].ToString());
                _Rps.ValorCOFINS = System.Convert.ToDecimal(_DtvRow["cofins_retido"].ToString());
                _Rps.ValorINSS = System.Convert.ToDecimal(_DtvRow["inss_retido"].ToString());
                _Rps.ValorIR = System.Convert.ToDecimal(_DtvRow["ir_retido"].ToString());
                _Rps.ValorCSLL = System.Convert.ToDecimal(_DtvRow["csll_retido"].ToString());
                _Rps.AliquotaPIS = System.Convert.ToDecimal(_DtvRow["aliquota_pis"].ToString());
                _Rps.AliquotaCOFINS = System.Convert.ToDecimal(_DtvRow["aliquota_cofins"].ToString());
                _Rps.AliquotaINSS = System.Convert.ToDecimal(_DtvRow["aliquota_Inss"].ToString());
                _Rps.AliquotaIR = System.Convert.ToDecimal(_DtvRow["aliquota_Ir"].ToString());
                _Rps.AliquotaCSLL = System.Convert.ToDecimal(_DtvRow["aliquota_Csll"].ToString());
                _Rps.DescricaoRPS = _DtvRow["descricao_servico"].ToString().Trim();

                _Rps.DDDPrestador = "";
                _Rps.TelefonePrestador = "";
                _Rps.DDDTomador = "";
                _Rps.TelefoneTomador = "";
                _Rps.MotCancelamento = _DtvRow["observacao"].ToString().Trim();
                _Rps.CPFCNPJIntermediario = "";
                // The amount stored in the valor column is valor_menos_deducoes, not the gross
                // value, keyed by the receipt number.
                _Dsf_Valores.Rows.Add(new object[] {
						System.Convert.ToInt64(_DtvRow["numero"].ToString()), 
						System.Convert.ToDecimal(_DtvRow["valor_menos_deducoes"].ToString()), 
						System.Convert.ToDecimal(_DtvRow["valor_deducoes"].ToString())});

                // qtde_itens sizes the item array, and the matching rows of table 1 fill it in
                // order. The number of rows matching nro_fiscal must not exceed this count,
                // because _NumItem indexes the array directly.
                int _QtdItens = System.Convert.ToInt32(_DtvRow["qtde_itens"].ToString());
                BelemPA_EnvioLoteRps.tpItens[] _tpItens = new BelemPA_EnvioLoteRps.tpItens[_QtdItens];
                _Rps.Itens = _tpItens;

                if (_QtdItens != 0)
                {
                    DataRow[] dr;
                    // The filter expression is built from the row's nro_fiscal text, e.g.
                    // "nro_fiscal = 482".
                    dr = _Ds.Tables[1].Select("nro_fiscal = " + _DtvRow["nro_fiscal"]?.ToString());

                    int _NumItem = 0;
                    foreach (DataRow row in dr)
                    {
                        BelemPA_EnvioLoteRps.tpItens _Item = new BelemPA_EnvioLoteRps.tpItens();
                        _tpItens[_NumItem] = _Item;
                        _Item.DiscriminacaoServico = row["descricao"].ToString();
                        // Quantity is always one, so the unit value and the total are the same
                        // item value.
                        _Item.Quantidade = decimal.One;
                        _Item.ValorUnitario = System.Convert.ToDecimal(row["valor"].ToString());
                        _Item.ValorTotal = System.Convert.ToDecimal(row["valor"].ToString());
                        _Item.Tributavel = BelemPA_EnvioLoteRps.tpItemTributavel.S;
                        _Item.TributavelSpecified = true;

                        _NumItem++;
                    }
                    // A one-slot deductions array is attached only to receipts that have items.
                    _Rps.Deducoes = new BelemPA_EnvioLoteRps.tpDeducoes[1];
                }
                _Rps.Assinatura = new byte[0];
            }

            // The object graph is serialized into memory and loaded as a DOM. Position must be
            // reset to 0 first, or Load would read from the end of the stream and find nothing.
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(BelemPA_EnvioLoteRps.ReqEnvioLoteRPS));
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.IO.TextWriter writer = new System.IO.StreamWriter(ms);
            serializer.Serialize(writer, _EnvioLoteRps);
            ms.Position = 0;

            _Xml = new XmlDocument();
            _Xml.Load(ms);
            // StringAssintura_DSF returns the document that replaces _Xml from here on.
            _Xml = StringAssintura_DSF(_Xml);
            string _XmlEnviar;
            string sCaminhoDoArquivo;
            string sNomeArquivo;

            // Only provider 59 gets the xsi:schemaLocation attribute on the root element.
            if (oMunicipio.Provedor == 59)
            {
                XmlAttribute newAtt = _Xml.CreateAttribute("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
                newAtt.Value = "http://localhost:8080/WsNFe2/lote http://localhost:8080/WsNFe2/xsd/ReqEnvioLoteRPS.xsd";
                _Xml.DocumentElement.SetAttributeNode(newAtt);
            }

            // Special characters are stripped from the whole text and the document is reloaded
            // before signing. This way the signature covers the text as it will be sent.
            _XmlEnviar = NFSeHelper.RetiraCaracteresEspeciais(_Xml.InnerXml);
            _Xml.LoadXml(_XmlEnviar);

            // Signs the Lote element with the certificate chosen by SelecionarCertificadoDigital,
            // which Assinar calls itself.
            Assinar(_Xml, "Lote", true);

            // A copy goes to a teste_nfe folder under the user's temp path, created on first use.
            // The file name depends only on whether the provider is 57, so every other provider
            // writes SorocabaSP.xml.
            sCaminhoDoArquivo = System.IO.Path.GetTempPath();
            sNomeArquivo = "";
            if (oMunicipio.Provedor == 57) // Belem/PA
            {
                sNomeArquivo = "BelemPA.xml";
            }
            else   // Sorocaba/SP
            {
                sNomeArquivo = "SorocabaSP.xml";
            }

            sCaminhoDoArquivo += "teste_nfe";
            if (!System.IO.Directory.Exists(sCaminhoDoArquivo))
            {
                System.IO.Directory.CreateDirectory(sCaminhoDoArquivo);
            }
            _Xml.Save(sCaminhoDoArquivo + "\\" + sNomeArquivo);

            // The signed text is stripped of special characters again before it is handed to the
            // send method.
            if (oMunicipio.Provedor == 57) // Belem/PA
            {
                return EnviarXml_BelemPA(NFSeHelper.RetiraCaracteresEspeciais(_Xml.InnerXml));
            }
            else if (oMunicipio.Provedor == 59) // Sorocaba/SP
            {
                return EnviarXml_SorocabaSP(NFSeHelper.RetiraCaracteresEspeciais(_Xml.InnerXml));
            }
            else
            {
                return "";
            }
        }
        catch (Exception _Ex)
        {
            // Only the message is kept; the original exception type and stack trace are lost to
            // callers.
            throw new System.Exception(_Ex.Message);
        }
    }
    #endregion

    #region "Equiparando os valores com o relatorio da prefeitura"
    /// <summary>
    /// Builds the service-description text for one receipt row from its item rows in table 1,
    /// marked with "|". mode picks the separators, limits and padding. retencoes only matters for
    /// mode 7: when true, items are skipped and only withholding lines are returned. Providers 2
    /// and 56 add their own text.
    /// </summary>
    private string Recupera_Discriminacoes(DataRow oRow, int mode, bool retencoes)
    {
        System.Text.StringBuilder str = new System.Text.StringBuilder();
        string discriminacao_servico = string.Empty;
        string item = string.Empty;
        string item2 = string.Empty;
        string item3 = string.Empty;
        string quebrinha = "|";
        int qtdeItens = 0;
        string discriminacao_aux = string.Empty;

        DataRow[] dr;
        dr = _Ds.Tables[1].Select("nro_fiscal = " + oRow["nro_fiscal"]?.ToString());

        str = new System.Text.StringBuilder();

        // The item loop is skipped only when mode is 7 and retencoes is true.
        if (mode != 7 || (mode == 7 && !retencoes))
        {
            foreach (DataRow row in dr)
            {
                item = row["descricao"].ToString();
                item3 = string.Empty;

                // Descriptions over 100 characters are split at the last space within the first
                // 100 characters. item2 is the text before that space and item3 starts at it.
                // Example: 150 characters with the last such space at index 95 gives item2 =
                // characters 0 to 94. The remaining 55 characters are under 100, so item3 =
                // characters 95 to 149.
                if (item.Length > 100)
                {
                    int indexSeparador = item.Substring(0, 100).LastIndexOf(' ');


                    item2 = item.Substring(0, indexSeparador);

                    if (item.Length - indexSeparador < 100)
                    {
                        item3 = item.Substring(indexSeparador, item.Length - indexSeparador);
                    }
                    else
                    {
                        item3 = item.Substring(indexSeparador, item.Substring(indexSeparador, 100).LastIndexOf(' '));
                    }
                }
                else
                {
                    item2 = item;
                }

                // The value is appended to whichever part ends the item, e.g. "Consultoria     R$
                // 100,00".
                if (item3 != string.Empty)
                {
                    item3 = item3 + "     R$ " + row["valor"].ToString();
                }
                else
                {
                    item2 = item2 + "     R$ " + row["valor"].ToString();
                }

                // Each item starts with "|". In mode 7, the two halves of a split item are joined
                // by a backslash instead of a second "|".
                if (item3 != string.Empty)
                {
                    if (mode != 7)
                    {
                        discriminacao_servico += (quebrinha + item2.Trim() + quebrinha + item3.Trim());
                    }
                    else
                    {
                        discriminacao_servico += (quebrinha + item2.Trim() + "\\" + item3.Trim());
                    }
                }
                else
                {
                    discriminacao_servico += (quebrinha + item2.Trim());
                }

                qtdeItens++;

                // Mode 9 writes each item as its own line, prefixed with "3" and cut to 250
                // characters. It then clears the accumulator, so later additions start fresh.
                if (mode == 9)
                {
                    if (mode != 7 && discriminacao_servico.Trim().Length > 250)
                    {
                        discriminacao_servico = discriminacao_servico.Substring(0, 250);
                    }
                    str.AppendFormat("{0}", "3" + discriminacao_servico);
                    str.AppendLine();
                    discriminacao_servico = "";
                }
            }
        }

        //2: Barueri/SP
        if (oMunicipio.Provedor == 2)
        {
            // Provider 2 gets a tax summary on new lines. When trib_incidente is false, federal
            // and municipal taxes are listed separately if nonzero; otherwise only a nonzero
            // approximate total is listed. Amounts use the current culture's separators, e.g.
            // 1234.5 prints as 1.234,50 under a comma-decimal culture.
            decimal federais = System.Convert.ToDecimal(oRow["tributos_federais"]);
            decimal municipais = System.Convert.ToDecimal(oRow["tributos_municipais"]);
            decimal trib_aproximados = System.Convert.ToDecimal(oRow["valor_impostos"]);

            if (!(System.Convert.ToBoolean(oRow["trib_incidente"])))
            {
                if (federais != decimal.Zero || municipais != decimal.Zero)
                    discriminacao_servico += (Environment.NewLine + "IMPOSTOS INCIDENTES (VALORES APROXIMADOS)");

                if (federais != decimal.Zero)
                    discriminacao_servico += (Environment.NewLine + "TRIBUTOS FEDERAIS     R$ " + federais.ToString("###,###,##0.00"));

                if (municipais != decimal.Zero)
                    discriminacao_servico += (Environment.NewLine + "TRIBUTOS MUNICIPAIS     R$ " + municipais.ToString("###,###,##0.00"));
            }
            else if ((trib_aproximados != decimal.Zero))
                discriminacao_servico += (Environment.NewLine + "IMPOSTOS INCIDENTES (VALORES APROXIMADOS): R$ " + trib_aproximados.ToString("###,###,##0.00"));

            // Every "|" is removed for provider 2, including the item markers added earlier.
            discriminacao_servico = discriminacao_servico.Replace("|", "");
        }

        // For provider 56, Simples rows get a fixed notice appended as one more "|" segment.
        if (oMunicipio.Provedor == 56 && (oRow["simples"].ToString() == "1"))
        {
            discriminacao_servico = discriminacao_servico + "|Documento emitido por ME ou EPP optante pelo Simples Nacional. ( Resolução CGSN 94/2011 - Art. 57 )";
        }

        // The withholding block runs for mode 0, and for mode 7 when retencoes is true.
        if (mode == 0 || (mode == 7 & retencoes))
        {
            // Amounts are compared as text against "0,00", so only that exact text counts as zero.
            // A value written as "0.00" counts as nonzero.
            if ((oRow["ir_retido"].ToString() != "0,00") || (oRow["iss_retido"].ToString() != "0,00") || (oRow["inss_retido"].ToString() != "0,00") || (oRow["csll_retido"].ToString() != "0,00") || (oRow["pis_retido"].ToString() != "0,00") || (oRow["cofins_retido"].ToString() != "0,00"))
            {
                // This extra "|", followed by the "|" that opens each line, leaves an empty
                // segment between the items and the withholdings. When bCargaTributaria is false,
                // this marker is all that is added.
                discriminacao_servico += "|";
                if (bCargaTributaria)
                {
                    if (oRow["ir_retido"].ToString() != "0,00")
                    {
                        discriminacao_servico = discriminacao_servico + "|I.R. RETIDO NA FONTE" + "     R$ " + oRow["ir_retido"].ToString();
                        discriminacao_aux = discriminacao_aux + "\\I.R. RETIDO NA FONTE" + "     R$ " + oRow["ir_retido"].ToString();
                    }

                    if (oRow["iss_retido"].ToString() != "0,00")
                    {
                        discriminacao_servico = discriminacao_servico + "|I.S.S. RETIDO NA FONTE" + "     R$ " + oRow["iss_retido"].ToString();
                        discriminacao_aux = discriminacao_aux + "\\I.S.S. RETIDO NA FONTE" + "     R$ " + oRow["iss_retido"].ToString();
                    }

                    if (oRow["inss_retido"].ToString() != "0,00")
                    {
                        discriminacao_servico = discriminacao_servico + "|RETENCAO P/ SEGURIDADE SOCIAL" + "     R$ " + oRow["inss_retido"].ToString();
                        discriminacao_aux = discriminacao_aux + "\\RETENCAO P/ SEGURIDADE SOCIAL" + "     R$ " + oRow["inss_retido"].ToString();
                    }

                    // CSLL, PIS and COFINS are summed into one line, e.g. 1,00 + 0,65 + 3,00 gives
                    // 4,65.
                    if (oRow["csll_retido"].ToString() != "0,00" || oRow["pis_retido"].ToString() != "0,00" || oRow["cofins_retido"].ToString() != "0,00")
                    {
                        discriminacao_servico = discriminacao_servico + "|CSLL/COFINS/PIS-PASEP RET.FONTE" + "     R$ " + (System.Convert.ToDecimal(oRow["csll_retido"].ToString()) + System.Convert.ToDecimal(oRow["pis_retido"].ToString()) + System.Convert.ToDecimal(oRow["cofins_retido"].ToString())).ToString();
                        discriminacao_aux = discriminacao_aux + "\\CSLL/COFINS/PIS-PASEP RET.FONTE" + "     R$ " + (System.Convert.ToDecimal(oRow["csll_retido"].ToString()) + System.Convert.ToDecimal(oRow["pis_retido"].ToString()) + System.Convert.ToDecimal(oRow["cofins_retido"].ToString())).ToString();
                    }
                }

                // Mode 7 with retencoes returns only the backslash-separated withholding lines
                // plus a final "|". The length limits below are not applied to this result.
                if (mode == 7 & retencoes)
                {
                    str.AppendFormat("{0}", discriminacao_aux + "|");
                    return str.ToString();
                }
            }
        }

        // Every mode except 7 is capped at 1000 characters, and any mode at 4000. The checks
        // measure the trimmed length but cut the untrimmed text.
        if (mode != 7 && discriminacao_servico.Trim().Length > 1000)
        {
            discriminacao_servico = discriminacao_servico.Substring(0, 1000);
        }
        if ((discriminacao_servico.Trim().Length > 4000))
        {
            discriminacao_servico = discriminacao_servico.Substring(0, 4000);
        }
        // Mode 3 is trimmed and right-padded with spaces to exactly 1000 characters.
        if (mode == 3 && (discriminacao_servico.Trim().Length < 1000))
        {
            discriminacao_servico = discriminacao_servico.Trim().PadRight(1000, ' ');
        }
        // In mode 2, text whose trimmed length exceeds 995 is cut to 994 characters, and "|" is
        // then added. Example: a 1200-character text is cut to 1000, then to 994, and ends at 995
        // characters with the bar.
        if (mode == 2)
        {
            if ((discriminacao_servico.Trim().Length > 995))
            {
                discriminacao_servico = discriminacao_servico.Substring(0, 994);
            }
            discriminacao_servico = discriminacao_servico + "|";
        }

        // Modes 7 and 9 end with "|". For mode 9, this part follows the per-item lines already
        // held in the builder.
        switch (mode)
        {
            case 7:
            case 9:
                str.AppendFormat("{0}", discriminacao_servico + "|");
                break;
            default:
                str.AppendFormat("{0}", discriminacao_servico);
                break;
        }

        return str.ToString();
    }
    #endregion

    #region "Metodos"
    #region "GoCert"

    /// <summary>
    /// Selects a certificate only while _Certificado is null, so later calls reuse the first
    /// choice. Errors are rethrown with the message only.
    /// </summary>
    protected void SelecionarCertificadoDigital()
    {
        PriveLin.CertificadoDigital oCertificado = null;
        try
        {
            if (this._Certificado == null)
            {
                oCertificado = new PriveLin.CertificadoDigital(true);
                this._Certificado = oCertificado.Selecionar();

            }
        }
        catch (Exception ex)
        {
            throw new System.Exception(ex.Message);
        }
        finally
        {
            oCertificado = null;
        }
    }
    /// <summary>
    /// Signs a single tag. This overload leaves _Certificado unchanged.
    /// </summary>
    protected XmlDocument Assinar_GoCert(XmlDocument Doc, string Tag_Assinar, bool bRef)
    {
        try
        {
            PriveLin.Assinar oAssinar = new PriveLin.Assinar(true);
            Doc = oAssinar.XmlTag(Doc, Tag_Assinar, bRef);
            return Doc;
        }
        catch (Exception ex)
        {
            throw new System.Exception(ex.Message);
        }
        finally
        {
        }
    }
    /// <summary>
    /// Signs several tags and stores the certificate used in _Certificado, so later calls that
    /// check the field reuse it.
    /// </summary>
    protected XmlDocument Assinar_GoCert(XmlDocument Doc, string[] Tag_Assinar, bool bRef)
    {
        PriveLin.Assinar oAssinar = null;
        try
        {
            oAssinar = new PriveLin.Assinar(true);
            Doc = oAssinar.XmlTag(Doc, Tag_Assinar, bRef);
            _Certificado = oAssinar.InfoCertificado.Certificado;
            return Doc;
        }
        catch (Exception ex)
        {
            throw new System.Exception(ex.Message);
        }
        finally
        {
            oAssinar = null;
        }
    }
    #endregion

    #region "Meu Objeto"
    /// <summary>
    /// Makes sure a certificate is selected, then signs either the whole document or the named tag.
    /// Provider 57 passes an extra true flag to the tag signer. The signed document is the return
    /// value.
    /// </summary>
    protected XmlDocument Assinar(XmlDocument Doc, string Tag_Assinar, bool bRef, bool Xml_Inteiro = false)
    {
        NFSe.AssinarXML oAssinar = null;
        try
        {
            SelecionarCertificadoDigital();
            oAssinar = new NFSe.AssinarXML();
            if (Xml_Inteiro)
                Doc = oAssinar.AssinarXml_Inteiro(Doc, _Certificado);
            else if (oMunicipio.Provedor == 57)
                Doc = oAssinar.Assinar(Doc, Tag_Assinar, _Certificado, bRef, true);
            else
                Doc = oAssinar.Assinar(Doc, Tag_Assinar, _Certificado, bRef);

            return Doc;
        }
        catch (Exception ex)
        {
            throw new System.Exception(ex.Message);
        }
        finally
        {
            oAssinar = null;
        }
    }
    /// <summary>
    /// Hashes and signs the given text with the shared certificate and returns the signature bytes.
    /// </summary>
    protected byte[] Assinar_String(string sAssinatura)
    {
        try
        {
            SelecionarCertificadoDigital();
            NFSe.AssinarXML oAssinar = new NFSe.AssinarXML();
            return oAssinar.CriarHash_Assina(_Certificado, sAssinatura);
        }
        catch (Exception ex)
        {
            throw new System.Exception(ex.Message);
        }
        finally
        {
        }
    }
    #endregion

    /// <summary>
    /// The certificate is selected even when bAux is true, but in that case the document is
    /// returned unsigned.
    /// </summary>
    protected XmlDocument AssinarConsulta(System.Xml.XmlDocument Doc, string Tag_Assinar, string Protocolo, bool bAux)
    {
        try
        {
            SelecionarCertificadoDigital();

            if (!bAux)
            {
                NFSe.AssinarXML oAssinar = new NFSe.AssinarXML();
                Doc = oAssinar.AssinarConsulta(Doc, _Certificado, Tag_Assinar, Protocolo);
            }
            return Doc;
        }
        catch (Exception ex)
        {
            throw new System.Exception(ex.Message);
        }
        finally
        {
        }
    }
    #endregion

    #region "Ginfes"
    /// <summary>
    /// Saves a copy of the lot, builds a version-3 header by serializing it through a memory
    /// stream, and sends both strings. The response is saved, then parsed by LeituraArquivoRetorno.
    /// The response must be well-formed XML, because LoadXml runs before parsing. This method does
    /// not select a certificate; it adds _Certificado as set by an earlier signing call.
    /// </summary>
    protected string EnviarXml_Ginfes(string sXml)
    {
        string sCaminhoDoArquivo;
        sCaminhoDoArquivo = System.IO.Path.GetTempPath();
        sCaminhoDoArquivo += "teste_nfe";
        if (!System.IO.Directory.Exists(sCaminhoDoArquivo))
        {
            System.IO.Directory.CreateDirectory(sCaminhoDoArquivo);
        }
        System.Xml.XmlDocument xml_semacento = new XmlDocument();
        xml_semacento.LoadXml(sXml);
        xml_semacento.Save(sCaminhoDoArquivo + "\\testeGinfes_semacento.xml");

        ginfes.cabecalho cabecalho = new ginfes.cabecalho();
        cabecalho.versao = "3";
        cabecalho.versaoDados = "3";

        System.Xml.Serialization.XmlSerializer serializerCabecalho = new System.Xml.Serialization.XmlSerializer(typeof(ginfes.cabecalho));
        System.IO.MemoryStream msCabecalho = new System.IO.MemoryStream();
        System.IO.TextWriter writerCabecalho = new System.IO.StreamWriter(msCabecalho);
        serializerCabecalho.Serialize(writerCabecalho, cabecalho);
        msCabecalho.Position = 0;

        XmlDocument xmlcabecalho = new XmlDocument();
        xmlcabecalho.Load(msCabecalho);

        // The proxy is configured only once and then cached in its field. A nonblank
        // WEBSERVICE_GINFES parameter overrides the proxy's default URL. A timeout of -1 means the
        // call never times out.
        if (oWsGinfes == null)
        {
            new ParamSistemaNfse();
            oWsGinfes = new GarviRix.wsGinfes.ServiceGinfesImplService();

            string NomeDoParametro = "WEBSERVICE_GINFES";
            string sUrl = this.RecuperarURL_WebService(NomeDoParametro);
            if (!string.IsNullOrWhiteSpace(sUrl))
            {
                oWsGinfes.Url = sUrl;
            }
            oWsGinfes.ClientCertificates.Add(this._Certificado);

            oWsGinfes.Timeout = -1;

            // Este valor nunca expira, o valor padrão expira, isso que quebrava as requisições
            oWsGinfes.CookieContainer = new System.Net.CookieContainer();

            // Este valor muda a cada envio, caso contrario,ele mantém o mesmo cookie
            oWsGinfes.UserAgent = Guid.NewGuid().ToString();

            // Isso aqui força o novo user_agent fazer a conexão, caso contrário, acabava usando a 
            // conexão já feita em que o Cookie era expirado.
            oWsGinfes.ConnectionGroupName = oWsGinfes.UserAgent;
        }
        string Xmlcabecalho_String = xmlcabecalho.InnerXml;

        if (!System.IO.Directory.Exists(sCaminhoDoArquivo))
        {
            System.IO.Directory.CreateDirectory(sCaminhoDoArquivo);
        }
        // Saves the header XML that is sent with the lot into the same folder.
        xmlcabecalho.Save(sCaminhoDoArquivo + "\\testeCabGinfes.xml");

        try
        {
            _RetornoWebService = oWsGinfes.RecepcionarLoteRpsV3(Xmlcabecalho_String, sXml);
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(_RetornoWebService);
            xml.Save(sCaminhoDoArquivo + "\\testeRetornoGinfes.xml");
            return LeituraArquivoRetorno(_RetornoWebService);
        }
        catch (Exception ex)
        {
            throw new System.Exception(ex.Message);
        }
    }
    #endregion

    #region "fortaleza"
    /// <summary>
    /// Follows the same header, save and send sequence as the method above. The URL always comes
    /// from the UrlFortalezaHomologacao application setting, with no parameter override. It also
    /// relies on _Certificado having been set by an earlier signing call.
    /// </summary>
    protected string EnviarXml_FortalezaCE(string sXml)
    {
        string sCaminhoDoArquivo;
        sCaminhoDoArquivo = System.IO.Path.GetTempPath();
        sCaminhoDoArquivo += "teste_nfe";
        if (!System.IO.Directory.Exists(sCaminhoDoArquivo))
        {
            System.IO.Directory.CreateDirectory(sCaminhoDoArquivo);
        }
        System.Xml.XmlDocument xml_semacento = new XmlDocument();
        xml_semacento.LoadXml(sXml);
        xml_semacento.Save(sCaminhoDoArquivo + "\\testeFortaleza_semacento.xml");

        Fortaleza_EnvioRps.cabecalho cabecalho = new Fortaleza_EnvioRps.cabecalho();
        cabecalho.versao = "3";
        cabecalho.versaoDados = "3";

        System.Xml.Serialization.XmlSerializer serializerCabecalho = new System.Xml.Serialization.XmlSerializer(typeof(Fortaleza_EnvioRps.cabecalho));
        System.IO.MemoryStream msCabecalho = new System.IO.MemoryStream();
        System.IO.TextWriter writerCabecalho = new System.IO.StreamWriter(msCabecalho);
        serializerCabecalho.Serialize(writerCabecalho, cabecalho);
        msCabecalho.Position = 0;

        XmlDocument xmlcabecalho = new XmlDocument();
        xmlcabecalho.Load(msCabecalho);

        // Configured only on first use; later calls reuse the same proxy, cookies and connection
        // group.
        if (oWsFortaleza == null)
        {
            oWsFortaleza = new GarviRix.wsFortaleza.ServiceGinfesImplServiceService();

            oWsFortaleza.Url = global::GarviRix.Properties.Settings.Default.UrlFortalezaHomologacao;

            oWsFortaleza.ClientCertificates.Add(this._Certificado);
            oWsFortaleza.Timeout = -1;

            // Este valor nunca expira, o valor padrão expira, isso que quebrava as requisições
            oWsFortaleza.CookieContainer = new System.Net.CookieContainer();
            // Este valor muda a cada envio, caso contrario,ele mantém o mesmo cookie
            oWsFortaleza.UserAgent = Guid.NewGuid().ToString();
            // Isso aqui força o novo user_agent fazer a conexão, caso contrário, acabava usando a 
            // conexão já feita em que o Cookie era expirado.
            oWsFortaleza.ConnectionGroupName = oWsFortaleza.UserAgent;
        }
        string Xmlcabecalho_String = xmlcabecalho.InnerXml;

        if (!System.IO.Directory.Exists(sCaminhoDoArquivo))
        {
            System.IO.Directory.CreateDirectory(sCaminhoDoArquivo);
        }
        // Saves the header XML that is sent with the lot into the same folder.
        xmlcabecalho.Save(sCaminhoDoArquivo + "\\testeCabFortaleza.xml");
        try
        {
            _RetornoWebService = oWsFortaleza.RecepcionarLoteRpsV3(Xmlcabecalho_String, sXml);
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(_RetornoWebService);
            xml.Save(sCaminhoDoArquivo + "\\testeRetornoFortaleza.xml");
            return LeituraArquivoRetorno(_RetornoWebService);
        }
        catch (Exception ex)
        {
            throw new System.Exception(ex.Message);
        }
    }
    #endregion

    #region "IssNetOnline"
    /// <summary>
    /// Unlike the two methods above, this one selects the certificate itself before creating the
    /// proxy. It sends the lot without a separate header. The response is saved and then parsed by
    /// LeituraArquivoRetorno.
    /// </summary>
    protected string EnviarXml_IssNetOnline(string sXml)
    {
        SelecionarCertificadoDigital();
        string sCaminhoDoArquivo;
        if (oWsIssNetOnline == null)
        {
            oWsIssNetOnline = new GarviRix.wsIssNetOnline.Servicos();

            // A nonblank WEBSERVICE_RIBEIRAOPRETO parameter overrides the proxy's default URL.
            string NomeDoParametro = "WEBSERVICE_RIBEIRAOPRETO";
            string sUrl = this.RecuperarURL_WebService(NomeDoParametro);
            if (!string.IsNullOrWhiteSpace(sUrl))
            {
                oWsIssNetOnline.Url = sUrl;
            }

            oWsIssNetOnline.ClientCertificates.Add(this._Certificado);

            oWsIssNetOnline.Timeout = -1;

            // Este valor nunca expira, o valor padrão expira, isso que quebrava as requisições
            oWsIssNetOnline.CookieContainer = new System.Net.CookieContainer();

            // Este valor muda a cada envio, caso contrario,ele mantém o mesmo cookie
            oWsIssNetOnline.UserAgent = Guid.NewGuid().ToString();

            // Isso aqui força o novo user_agent fazer a conexão, caso contrário, acabava usando a 
            // conexão já feita em que o Cookie era expirado.
            oWsIssNetOnline.ConnectionGroupName = oWsIssNetOnline.UserAgent;

            // SecurityProtocol is process-wide, so TLS 1.2 then applies to every later connection
            // in the process. It is set only when this proxy is first created.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
        }

        // Aqui que esta enviando lote 
        sCaminhoDoArquivo = System.IO.Path.GetTempPath();
        sCaminhoDoArquivo += "teste_nfe";
        if (!System.IO.Directory.Exists(sCaminhoDoArquivo))
        {
            System.IO.Directory.CreateDirectory(sCaminhoDoArquivo);
        }

        try
        {
            
            // Any failure in the call, in loading the response or in saving it is rethrown with
            // the message only.
            _RetornoWebService = oWsIssNetOnline.RecepcionarLoteRps(sXml);
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(_RetornoWebService);
            xml.Save(sCaminhoDoArquivo + "\\IssNetOnline-Retorno-RecepcionarLoteRps.xml");
            return LeituraArquivoRetorno(_RetornoWebService);
        }
        catch (Exception ex)
        {
            throw new System.Exception(ex.Message);
        }
    }
    #endregion
}
