/*
 * Turns the rows of the first table in _Ds into one batch of RPS records for the Ginfes and Belo
 * Horizonte layouts, then serializes, passes through signing, saves and sends that batch.
 * Lot-level values (lot number, CNPJ, inscrição municipal) come from the first row, and each row
 * becomes one RPS in the same order. Both methods set the shared fields _Lote and _Xml and append
 * every RPS number to _RpsProcessadas. The finished XmlDocument goes to Assinar or Assinar_GoCert
 * and is written to a temp folder before EnviarXml_Ginfes or EnviarXml_Bh sends it and returns its
 * result. The two layouts differ in ID prefixes, padding, regime defaults, ISS columns and signing
 * arguments.
 */
using System;
using System.Data;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using SyvaVia;
using PriveLin;
using Newtonsoft.Json;
using String = System.String;

public partial class GerarNfse
{
    /// <summary>
    /// Builds the Ginfes EnviarLoteRpsEnvio from every row, then serializes it, runs Assinar, saves
    /// it and returns the response string from EnviarXml_Ginfes.
    /// </summary>
    protected string Gerar_Ginfes()
    {
        ginfes.EnviarLoteRpsEnvio objEnvio = null;
        DataRow cdNota = null;

        try
        {
            // Only the first row is checked, and a blank or whitespace-only value stops the batch.
            // An empty table fails here on Rows[0], and that error is rethrown by the catch below.
            if (_Ds.Tables[0].Rows[0]["empresa_ccm"].ToString().Trim() == "")
            {
                throw new Exception("Inscrição municipal não encontrada");
            }

            objEnvio = new ginfes.EnviarLoteRpsEnvio();

            // The lot number is read from the first row only and is reused for every RPS. A
            // non-numeric value throws here.
            _Lote = Convert.ToInt32(_Ds.Tables[0].Rows[0]["lote"].ToString());
            int qtNotas = _Ds.Tables[0].Rows.Count;

            ginfes.tcLoteRps tcLote = new ginfes.tcLoteRps();
            objEnvio.LoteRps = tcLote;
            // For lot 57, Id becomes "rps_57" and NumeroLote becomes "57".
            tcLote.Id = "rps_" + _Lote.ToString();
            tcLote.NumeroLote = _Lote.ToString();
            // PadLeft only adds zeros to reach 14 characters and never truncates, so
            // "1234567000189" becomes "01234567000189".
            tcLote.Cnpj = _Ds.Tables[0].Rows[0]["empresa_cnpj"]
                .ToString()
                .PadLeft(14, '0');
            tcLote.InscricaoMunicipal = _Ds.Tables[0].Rows[0]["empresa_ccm"].ToString();
            // QuantidadeRps and the length of ListaRps both equal the row count, so each row fills
            // exactly one slot.
            tcLote.QuantidadeRps = qtNotas;

            ginfes.tcRps[] rpss = new ginfes.tcRps[qtNotas];
            tcLote.ListaRps = rpss;

            //Geração do XML

            for (int i = 0; i < qtNotas; i++)
            {
                ginfes.tcRps tcrps = new ginfes.tcRps();
                rpss[i] = tcrps;
                cdNota = _Ds.Tables[0].Rows[i];

                ginfes.tcInfRps infRps = new ginfes.tcInfRps();
                tcrps.InfRps = infRps;

                ginfes.tcIdentificacaoRps idRps = new ginfes.tcIdentificacaoRps();
                infRps.IdentificacaoRps = idRps;


                // Id is the 1-based position in the batch, so the first row gets "1".
                infRps.Id = (i + 1).ToString();
                idRps.Numero = cdNota["numero"].ToString();
                // The list is built as comma-separated numbers, for example "101,102,103". It is
                // not cleared here, so any earlier value in the field is extended.
                if (String.IsNullOrWhiteSpace(_RpsProcessadas))
                {
                    _RpsProcessadas = idRps.Numero;
                }
                else
                {
                    _RpsProcessadas = _RpsProcessadas + "," + idRps.Numero;
                }
                // A blank series falls back to "1". Otherwise the trimmed value is used.
                idRps.Serie = cdNota["talao_serie"].ToString().Trim() == "" ? "1" : cdNota["talao_serie"].ToString().Trim();
                idRps.Tipo = 1;
                infRps.DataEmissao = Convert.ToDateTime(cdNota["data"].ToString());

                // Only the exact text "1" gives 1. Any other value, including blank, gives 2.
                if (cdNota["outromunicipio"].ToString() == "1")
                    infRps.NaturezaOperacao = 1;
                else
                    infRps.NaturezaOperacao = 2;

                if (cdNota["simples"].ToString() == "1")
                    infRps.OptanteSimplesNacional = 1;
                else
                    infRps.OptanteSimplesNacional = 2;

                infRps.IncentivadorCultural = 2;

                // Mapping for Simples rows: tipo_opt "1" gives 6, "0" gives 1 and "2" gives 5.
                // With any other tipo_opt the Specified flag stays false, so the element is left
                // out of the serialized XML. Non-Simples rows always get 1.
                if (cdNota["simples"].ToString() == "1")
                {

                    if (cdNota["tipo_opt"].ToString() == "1")
                    {
                        infRps.RegimeEspecialTributacao = 6; //ME EPP (Simples Nacional)
                        infRps.RegimeEspecialTributacaoSpecified = true;
                    }
                    else if (cdNota["tipo_opt"].ToString() == "0")
                    {
                        infRps.RegimeEspecialTributacao = 1;
                        infRps.RegimeEspecialTributacaoSpecified = true;
                    }
                    else if (cdNota["tipo_opt"].ToString() == "2")
                    {
                        infRps.RegimeEspecialTributacao = 5; //Cooperativas (Simples Nacional)
                        infRps.RegimeEspecialTributacaoSpecified = true;
                    }
                }
                else
                {
                    infRps.RegimeEspecialTributacao = 1;
                    infRps.RegimeEspecialTributacaoSpecified = true;
                }

                // Only "C" marks the RPS as cancelled (status 2). Every other value gives 1.
                if (cdNota["cancelado"].ToString() == "C")
                    infRps.Status = 2;
                else
                    infRps.Status = 1;

                // A blank description becomes "R$", so Discriminacao is never empty. The text is
                // trimmed and the fallback applied before RetiraCaracteresEspeciais runs.
                string msgTeste = Recupera_Discriminacoes(cdNota, 1, false);

                ginfes.tcDadosServico servico = new ginfes.tcDadosServico();

                infRps.Servico = servico;

                servico.Discriminacao = NFSeHelper.RetiraCaracteresEspeciais(msgTeste.Trim() == "" ? "R$" : msgTeste.Trim());

                // The service city code must parse as an integer, or the whole batch fails.
                servico.CodigoMunicipio = Convert.ToInt32((cdNota["cod_ibge"].ToString()));
                // The optional service codes are emitted only when non-blank. Here the untrimmed
                // text is stored.
                if (cdNota["cod_servico"].ToString().Trim() != String.Empty)
                    servico.ItemListaServico = cdNota["cod_servico"].ToString();

                if (cdNota["cod_tributacao"].ToString().Trim() != String.Empty)
                    servico.CodigoTributacaoMunicipio = cdNota["cod_tributacao"].ToString();

                ginfes.tcValores valores = new ginfes.tcValores();
                servico.Valores = valores;

                valores.ValorServicos = Convert.ToDecimal(cdNota["valor"].ToString());

                // A withheld tax is emitted only when its text differs from both "0.00" and
                // "0,00", which covers both decimal separators. Any other text, such as "0", is
                // parsed and emitted.
                if (cdNota["pis_retido"].ToString() != "0.00" && cdNota["pis_retido"].ToString() != "0,00")
                {
                    valores.ValorPis = Convert.ToDecimal(cdNota["pis_retido"].ToString());
                    valores.ValorPisSpecified = true;
                }
                if (cdNota["cofins_retido"].ToString() != "0.00" && cdNota["cofins_retido"].ToString() != "0,00")
                {
                    valores.ValorCofins = Convert.ToDecimal(cdNota["cofins_retido"].ToString());
                    valores.ValorCofinsSpecified = true;
                }

                if (cdNota["inss_retido"].ToString() != "0.00" && cdNota["inss_retido"].ToString() != "0,00")
                {
                    valores.ValorInss = Convert.ToDecimal(cdNota["inss_retido"].ToString());
                    valores.ValorInssSpecified = true;
                }

                if (cdNota["ir_retido"].ToString() != "0.00" && cdNota["ir_retido"].ToString() != "0,00")
                {
                    valores.ValorIr = Convert.ToDecimal(cdNota["ir_retido"].ToString());
                    valores.ValorIrSpecified = true;
                }

                if (cdNota["csll_retido"].ToString() != "0.00" && cdNota["csll_retido"].ToString() != "0,00")
                {
                    valores.ValorCsll = Convert.ToDecimal(cdNota["csll_retido"].ToString());
                    valores.ValorCsllSpecified = true;
                }

                // The flag is 1 only for "1". Anything else gives 2.
                if (cdNota["tem_iss_retido"].ToString() == "1")
                    valores.IssRetido = 1;
                else
                    valores.IssRetido = 2;

                // This layout reads iss_retido_ginfes into ValorIssRetido. Only the comma form
                // "0,00" is skipped, so "0.00" is parsed and emitted as zero.
                if (cdNota["tem_iss_retido"].ToString() == "1" && cdNota["iss_retido_ginfes"].ToString() != "0,00")
                {
                    valores.ValorIssRetido = Convert.ToDecimal(cdNota["iss_retido_ginfes"].ToString());
                    valores.ValorIssRetidoSpecified = true;
                }

                // The base is emitted only for withheld ISS, and it equals the full service value.
                if (cdNota["tem_iss_retido"].ToString() == "1" && cdNota["valor"].ToString() != "0.00")
                {
                    valores.BaseCalculo = Convert.ToDecimal(cdNota["valor"].ToString());
                    valores.BaseCalculoSpecified = true;
                }

                // perc_issSN holds a percentage and is divided by 100, so 2 becomes 0.02. Aliquota
                // is always marked as specified, with 0 when the rate is zero.
                if (cdNota["perc_issSN"].ToString() != "0.00" && cdNota["perc_issSN"].ToString() != "0,00")
                {
                    valores.Aliquota =
                        Convert.ToDecimal(cdNota["perc_issSN"].ToString()) / 100;
                }
                else
                {
                    valores.Aliquota = Convert.ToDecimal("0.00");
                }
                valores.AliquotaSpecified = true;

                // The net value is omitted only for the exact text "0.00".
                if (cdNota["valor_liq_nfse_ginfes"].ToString() != "0.00")
                {
                    valores.ValorLiquidoNfse = Convert.ToDecimal(cdNota["valor_liq_nfse_ginfes"].ToString());
                    valores.ValorLiquidoNfseSpecified = true;
                }

                ginfes.tcIdentificacaoPrestador prestador = new ginfes.tcIdentificacaoPrestador();
                infRps.Prestador = prestador;

                // The provider data is read again from each row. The inscrição is added only when
                // the row has one.
                prestador.Cnpj = cdNota["empresa_cnpj"].ToString().PadLeft(14, '0');
                if (!String.IsNullOrWhiteSpace(cdNota["empresa_ccm"].ToString()))
                {
                    prestador.InscricaoMunicipal = cdNota["empresa_ccm"].ToString();
                }
                ginfes.tcDadosTomador tomador = new ginfes.tcDadosTomador();

                infRps.Tomador = tomador;

                ginfes.tcIdentificacaoTomador idTom = new ginfes.tcIdentificacaoTomador();
                tomador.IdentificacaoTomador = idTom;

                ginfes.tcCpfCnpj cpfCnpj = new ginfes.tcCpfCnpj();

                // "J" in either case selects CNPJ, padded to 14 digits. Anything else is treated
                // as CPF, padded to 11, so "1234567890" becomes "01234567890".
                if (cdNota["tipo_pessoa"].ToString().ToUpper() == "J")
                {
                    cpfCnpj.ItemElementName = ginfes.ItemChoiceType.Cnpj;
                    cpfCnpj.Item = cdNota["cnpj_cpf"].ToString().PadLeft(14, '0');
                }
                else
                {
                    cpfCnpj.ItemElementName = ginfes.ItemChoiceType.Cpf;
                    cpfCnpj.Item = cdNota["cnpj_cpf"].ToString().PadLeft(11, '0');
                }

                idTom.CpfCnpj = cpfCnpj;

                // The taker's inscrição is emitted only when present, and it is trimmed.
                if (!String.IsNullOrWhiteSpace(cdNota["inscr_ccm"].ToString()))
                {
                    idTom.InscricaoMunicipal = cdNota["inscr_ccm"].ToString().Trim();
                }

                tomador.RazaoSocial = NFSeHelper.RetiraCaracteresEspeciais(cdNota["tomador"].ToString());

                ginfes.tcEndereco endereco = new ginfes.tcEndereco();

                // Street and state are always set, even when blank. Number, complement and
                // district are added only when non-blank.
                endereco.Endereco = NFSeHelper.RetiraCaracteresEspeciais(cdNota["endereco"].ToString().Trim());

                if (cdNota["nro_end"].ToString().Trim() != string.Empty)
                {
                    endereco.Numero = cdNota["nro_end"].ToString().Trim();
                }

                if (cdNota["complemento"].ToString().Trim() != string.Empty)
                {
                    endereco.Complemento = NFSeHelper.RetiraCaracteresEspeciais(cdNota["complemento"].ToString().Trim());
                }

                if (cdNota["bairro"].ToString().Trim() != string.Empty)
                {
                    endereco.Bairro = NFSeHelper.RetiraCaracteresEspeciais(cdNota["bairro"].ToString().Trim());
                }

                endereco.Uf = NFSeHelper.RetiraCaracteresEspeciais(cdNota["estado"].ToString().Trim());

                // The taker's city code is emitted only when present, and it must then parse as an
                // integer.
                if (cdNota["cod_ibge_tomador"].ToString().Trim() != "")
                {
                    endereco.CodigoMunicipio = Convert.ToInt32(cdNota["cod_ibge_tomador"].ToString());

                    endereco.CodigoMunicipioSpecified = true;
                }

                // The CEP goes through SoNumeros with length 8 and is stored as an int, so a
                // leading zero is not kept in the value.
                if (cdNota["cep"].ToString().Trim() != "")
                {
                    endereco.Cep = Convert.ToInt32(NFSeHelper.SoNumeros(cdNota["cep"].ToString(), 8));
                    endereco.CepSpecified = true;
                }

                tomador.Endereco = endereco;

                // A contact element is created only when an e-mail exists.
                if (cdNota["email"].ToString().Trim() != string.Empty)
                {
                    ginfes.tcContato contato = new ginfes.tcContato();
                    contato.Email = NFSeHelper.RetiraCaracteresEspeciais(cdNota["email"].ToString().Trim());

                    tomador.Contato = contato;
                }
            }

            // The object graph is serialized into memory and reloaded as an XmlDocument, so the
            // signing step can work on DOM nodes.
            System.Xml.Serialization.XmlSerializer xs =
                new System.Xml.Serialization.XmlSerializer(typeof(ginfes.EnviarLoteRpsEnvio));
            MemoryStream st = new MemoryStream();
            TextWriter w = new StreamWriter(st);

            xs.Serialize(w, objEnvio);

            // Writing leaves the stream at its end. Without rewinding, Load would start reading
            // there.
            st.Position = 0;

            _Xml = new System.Xml.XmlDocument();
            _Xml.Load(st);
            // Closing the StreamWriter also closes the MemoryStream. This happens after Load,
            // which has already consumed the data.
            w.Close();

            // Assinar runs on the loaded document with the tag "LoteRps" and both flags false. The
            // copy saved below and the text sent both come after this call.
            Assinar(_Xml, "LoteRps", false, false);

            // A "teste_nfe" subfolder of the temp path is created on first use. The same file name
            // is overwritten on every call.
            string s = Path.GetTempPath();
            s += "teste_nfe";

            if (!System.IO.Directory.Exists(s))
            {
                System.IO.Directory.CreateDirectory(s);
            }

            _Xml.Save(s + "\\testeGinfes.xml");

            // The whole InnerXml goes through RetiraCaracteresEspeciais before sending. Whatever
            // EnviarXml_Ginfes returns becomes this method's result.
            return EnviarXml_Ginfes(NFSeHelper.RetiraCaracteresEspeciais(_Xml.InnerXml.ToString()));
        }
        catch (Exception ex)
        {
            // Callers receive a plain Exception that carries only the message of the original
            // error.
            throw new Exception(ex.Message);
        }
    }




    /// <summary>
    /// Builds the Belo Horizonte EnviarLoteRpsEnvio in the same row-by-row way as Gerar_Ginfes. It
    /// differs in the fields noted below, signs with Assinar_GoCert and returns the result of
    /// EnviarXml_Bh.
    /// </summary>
    protected string Gerar_BeloHorizonte()
    {
        bh.EnviarLoteRpsEnvio objEnvio = null;
        DataRow cdNota = null;

        try
        {
            if (_Ds.Tables[0].Rows[0]["empresa_ccm"].ToString().Trim() == "")
            {
                throw new Exception("Inscrição municipal não encontrada");
            }

            objEnvio = new bh.EnviarLoteRpsEnvio();

            _Lote = Convert.ToInt32(_Ds.Tables[0].Rows[0]["lote"].ToString());
            int qtNotas = _Ds.Tables[0].Rows.Count;

            bh.tcLoteRps tcLote = new bh.tcLoteRps();
            objEnvio.LoteRps = tcLote;
            // Lot 57 gives Id "lote_57". The lot also carries versao "1.00".
            tcLote.Id = "lote_" + _Lote.ToString();
            tcLote.NumeroLote = _Lote.ToString();
            tcLote.Cnpj = _Ds.Tables[0].Rows[0]["empresa_cnpj"]
                .ToString()
                .PadLeft(14, '0');
            // The inscrição is left-padded to 11 digits, so "12345" becomes "00000012345".
            tcLote.InscricaoMunicipal = _Ds.Tables[0].Rows[0]["empresa_ccm"].ToString().PadLeft(11, '0');
            tcLote.QuantidadeRps = qtNotas;
            tcLote.versao = "1.00";

            bh.tcRps[] rpss = new bh.tcRps[qtNotas];
            tcLote.ListaRps = rpss;

            //Geração do XML

            for (int i = 0; i < qtNotas; i++)
            {
                bh.tcRps tcrps = new bh.tcRps();
                rpss[i] = tcrps;
                cdNota = _Ds.Tables[0].Rows[i];

                bh.tcInfRps infRps = new bh.tcInfRps();
                tcrps.InfRps = infRps;

                bh.tcIdentificacaoRps idRps = new bh.tcIdentificacaoRps();
                infRps.IdentificacaoRps = idRps;


                // RPS ids are prefixed, so the first row gets "rps_1".
                infRps.Id = "rps_" + (i + 1).ToString();
                idRps.Numero = cdNota["numero"].ToString();
                if (String.IsNullOrWhiteSpace(_RpsProcessadas))
                {
                    _RpsProcessadas = idRps.Numero;
                }
                else
                {
                    _RpsProcessadas = _RpsProcessadas + "," + idRps.Numero;
                }
                idRps.Serie = cdNota["talao_serie"].ToString().Trim() == "" ? "1" : cdNota["talao_serie"].ToString().Trim();
                idRps.Tipo = 1;
                infRps.DataEmissao = Convert.ToDateTime(cdNota["data"].ToString());

                if (cdNota["outromunicipio"].ToString() == "1")
                    infRps.NaturezaOperacao = 1;
                else
                    infRps.NaturezaOperacao = 2;

                if (cdNota["simples"].ToString() == "1")
                    infRps.OptanteSimplesNacional = 1;
                else
                    infRps.OptanteSimplesNacional = 2;

                infRps.IncentivadorCultural = 2;

                // Unlike the Ginfes branch, there is no else here. When simples is not "1",
                // RegimeEspecialTributacao stays unspecified and is omitted.
                if (cdNota["simples"].ToString() == "1")
                {

                    if (cdNota["tipo_opt"].ToString() == "1")
                    {
                        infRps.RegimeEspecialTributacao = 6; //ME EPP (Simples Nacional)
                        infRps.RegimeEspecialTributacaoSpecified = true;
                    }
                    else if (cdNota["tipo_opt"].ToString() == "0")
                    {
                        infRps.RegimeEspecialTributacao = 1;
                        infRps.RegimeEspecialTributacaoSpecified = true;
                    }
                    else if (cdNota["tipo_opt"].ToString() == "2")
                    {
                        infRps.RegimeEspecialTributacao = 5; //Cooperativas (Simples Nacional)
                        infRps.RegimeEspecialTributacaoSpecified = true;
                    }
                }

                if (cdNota["cancelado"].ToString() == "C")
                    infRps.Status = 2;
                else
                    infRps.Status = 1;

                string msgTeste = Recupera_Discriminacoes(cdNota, 1, false);

                bh.tcDadosServico servico = new bh.tcDadosServico();

                infRps.Servico = servico;

                servico.Discriminacao = NFSeHelper.RetiraCaracteresEspeciais(msgTeste.Trim() == "" ? "R$" : msgTeste.Trim());

                servico.CodigoMunicipio = Convert.ToInt32((cdNota["cod_ibge"].ToString()));
                // In this layout the service codes are trimmed before they are stored.
                if (cdNota["cod_servico"].ToString().Trim() != String.Empty)
                    servico.ItemListaServico = cdNota["cod_servico"].ToString().Trim();

                if (cdNota["cod_tributacao"].ToString().Trim() != String.Empty)
                    servico.CodigoTributacaoMunicipio = cdNota["cod_tributacao"].ToString().Trim();

                bh.tcValores valores = new bh.tcValores();
                servico.Valores = valores;

                valores.ValorServicos = Convert.ToDecimal(cdNota["valor"].ToString());

                if (cdNota["pis_retido"].ToString() != "0.00" && cdNota["pis_retido"].ToString() != "0,00")
                {
                    valores.ValorPis = Convert.ToDecimal(cdNota["pis_retido"].ToString());
                    valores.ValorPisSpecified = true;
                }
                if (cdNota["cofins_retido"].ToString() != "0.00" && cdNota["cofins_retido"].ToString() != "0,00")
                {
                    valores.ValorCofins = Convert.ToDecimal(cdNota["cofins_retido"].ToString());
                    valores.ValorCofinsSpecified = true;
                }

                if (cdNota["inss_retido"].ToString() != "0.00" && cdNota["inss_retido"].ToString() != "0,00")
                {
                    valores.ValorInss = Convert.ToDecimal(cdNota["inss_retido"].ToString());
                    valores.ValorInssSpecified = true;
                }

                if (cdNota["ir_retido"].ToString() != "0.00" && cdNota["ir_retido"].ToString() != "0,00")
                {
                    valores.ValorIr = Convert.ToDecimal(cdNota["ir_retido"].ToString());
                    valores.ValorIrSpecified = true;
                }

                if (cdNota["csll_retido"].ToString() != "0.00" && cdNota["csll_retido"].ToString() != "0,00")
                {
                    valores.ValorCsll = Convert.ToDecimal(cdNota["csll_retido"].ToString());
                    valores.ValorCsllSpecified = true;
                }

                if (cdNota["tem_iss_retido"].ToString() == "1")
                    valores.IssRetido = 1;
                else
                    valores.IssRetido = 2;

                // Here the iss_retido column fills ValorIss, and only the exact text "0.00" is
                // skipped.
                if (cdNota["tem_iss_retido"].ToString() == "1"
                    && cdNota["iss_retido"].ToString() != "0.00")
                {
                    valores.ValorIss = Convert.ToDecimal(cdNota["iss_retido"].ToString());
                    valores.ValorIssSpecified = true;
                }

                if (cdNota["tem_iss_retido"].ToString() == "1" && cdNota["valor"].ToString() != "0.00")
                {
                    valores.BaseCalculo = Convert.ToDecimal(cdNota["valor"].ToString());
                    valores.BaseCalculoSpecified = true;
                }

                // The rate is emitted only for withheld ISS with a nonzero perc_iss. It is
                // converted from percent, so 5 becomes 0.05. Otherwise Aliquota is omitted.
                if (cdNota["tem_iss_retido"].ToString() == "1" && cdNota["perc_iss"].ToString() != "0.00" && cdNota["perc_iss"].ToString() != "0,00")
                {
                    valores.Aliquota = Convert.ToDecimal(cdNota["perc_iss"].ToString()) / 100;
                    valores.AliquotaSpecified = true;
                }

                // The net value comes from valor_liq_nfse and is omitted only for "0.00".
                if (cdNota["valor_liq_nfse"].ToString() != "0.00")
                {
                    valores.ValorLiquidoNfse = Convert.ToDecimal(cdNota["valor_liq_nfse"].ToString());
                    valores.ValorLiquidoNfseSpecified = true;
                }

                bh.tcIdentificacaoPrestador prestador = new bh.tcIdentificacaoPrestador();
                infRps.Prestador = prestador;

                prestador.Cnpj = cdNota["empresa_cnpj"].ToString().PadLeft(14, '0');
                // The provider inscrição is always set here, padded to 11 digits like the
                // lot-level value.
                prestador.InscricaoMunicipal = cdNota["empresa_ccm"].ToString().PadLeft(11, '0');
                bh.tcDadosTomador tomador = new bh.tcDadosTomador();

                infRps.Tomador = tomador;

                bh.tcIdentificacaoTomador idTom = new bh.tcIdentificacaoTomador();
                tomador.IdentificacaoTomador = idTom;

                bh.tcCpfCnpj cpfCnpj = new bh.tcCpfCnpj();

                if (cdNota["tipo_pessoa"].ToString().ToUpper() == "J")
                {
                    cpfCnpj.ItemElementName = bh.ItemChoiceType.Cnpj;
                    cpfCnpj.Item = cdNota["cnpj_cpf"].ToString().PadLeft(14, '0');
                }
                else
                {
                    cpfCnpj.ItemElementName = bh.ItemChoiceType.Cpf;
                    cpfCnpj.Item = cdNota["cnpj_cpf"].ToString().PadLeft(11, '0');
                }

                idTom.CpfCnpj = cpfCnpj;

                // The taker's inscrição is added only when it is non-blank after trimming.
                if (!String.IsNullOrWhiteSpace(cdNota["inscr_ccm"].ToString().Trim()))
                {
                    idTom.InscricaoMunicipal = cdNota["inscr_ccm"].ToString().Trim();
                }

                tomador.RazaoSocial = NFSeHelper.RetiraCaracteresEspeciais(cdNota["tomador"].ToString());

                bh.tcEndereco endereco = new bh.tcEndereco();

                endereco.Endereco = NFSeHelper.RetiraCaracteresEspeciais(cdNota["endereco"].ToString().Trim());

                if (cdNota["nro_end"].ToString().Trim() != string.Empty)
                {
                    endereco.Numero = cdNota["nro_end"].ToString().Trim();
                }

                if (cdNota["complemento"].ToString().Trim() != string.Empty)
                {
                    endereco.Complemento = NFSeHelper.RetiraCaracteresEspeciais(cdNota["complemento"].ToString().Trim());
                }

                if (cdNota["bairro"].ToString().Trim() != string.Empty)
                {
                    endereco.Bairro = NFSeHelper.RetiraCaracteresEspeciais(cdNota["bairro"].ToString().Trim());
                }

                endereco.Uf = NFSeHelper.RetiraCaracteresEspeciais(cdNota["estado"].ToString().Trim());

                // As in Ginfes, the taker's city code and CEP are emitted only when present and
                // must parse as integers.
                if (cdNota["cod_ibge_tomador"].ToString().Trim() != "")
                {
                    endereco.CodigoMunicipio = Convert.ToInt32(cdNota["cod_ibge_tomador"].ToString());

                    endereco.CodigoMunicipioSpecified = true;
                }

                if (cdNota["cep"].ToString().Trim() != "")
                {
                    endereco.Cep = Convert.ToInt32(NFSeHelper.SoNumeros(cdNota["cep"].ToString(), 8));
                    endereco.CepSpecified = true;
                }

                tomador.Endereco = endereco;

                if (cdNota["email"].ToString().Trim() != string.Empty)
                {
                    bh.tcContato contato = new bh.tcContato();
                    contato.Email = NFSeHelper.RetiraCaracteresEspeciais(cdNota["email"].ToString().Trim());

                    tomador.Contato = contato;
                }
            }

            System.Xml.Serialization.XmlSerializer xs =
                new System.Xml.Serialization.XmlSerializer(typeof(bh.EnviarLoteRpsEnvio));
            MemoryStream st = new MemoryStream();
            TextWriter w = new StreamWriter(st);

            xs.Serialize(w, objEnvio);

            // The stream is rewound so that Load reads the serialized XML from its start.
            st.Position = 0;

            _Xml = new System.Xml.XmlDocument();
            _Xml.Load(st);
            w.Close();

            // Both the RPS element and the lot element are listed for Assinar_GoCert, with the
            // flag set to true.
            string[] tags = { "InfRps", "LoteRps" };

            Assinar_GoCert(_Xml, tags, true);

            string s = Path.GetTempPath();
            s += "teste_nfe";

            if (!System.IO.Directory.Exists(s))
            {
                System.IO.Directory.CreateDirectory(s);
            }

            // Same temp folder as Ginfes, with a file name of its own that is overwritten on every
            // call.
            _Xml.Save(s + "\\EnvioRpsBH_Novo.xml");

            // Unlike the Ginfes path, the InnerXml is sent as it is, without
            // RetiraCaracteresEspeciais.
            return EnviarXml_Bh(_Xml.InnerXml);
        }
        catch (Exception e)
        {
            // Only the original message is kept in the rethrown Exception.
            throw new Exception(e.Message);
        }
    }
}
