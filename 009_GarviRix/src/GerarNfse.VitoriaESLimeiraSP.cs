/*
 * Builds two municipal NFS-e batch requests from the rows of _Ds.Tables[0], one per city, and adds
 * an integrity hash to a document for the second city's format. Gerar_VitoriaES and
 * Gerar_LimeiraSP each read the issuer data from the first row, turn every row into one RPS,
 * serialize the object tree with XmlSerializer into the shared _Xml, save a copy under the temp
 * folder and hand the text to the matching EnviarXml_ method, whose string they return. Both
 * methods set the shared fields _Lote and _RpsProcessadas as they go, and the Vitória path also
 * calls Assinar before saving. StringAssintura_LimeiraSP works on its own: it hashes the first
 * child of a document with a fixed string appended and adds the result as an Integridade element.
 */
using System;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.Data;
using System.Text.RegularExpressions;
using System.Drawing.Imaging;
using System.Xml.Schema;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NFSe;
using PriveLin;
using System.Net.Http;
using SyvaVia;
using System.Security.Cryptography.X509Certificates;

public partial class GerarNfse
{

    /// <summary>
    /// Returns the result of EnviarXml_VitoriaES for the batch built from every row of
    /// _Ds.Tables[0]; any failure comes back as a plain Exception carrying the original message.
    /// </summary>
    protected string Gerar_VitoriaES()
    {

        global::VitoriaES.EnviarLoteRpsEnvio EnviarLoteRpsEnvio = null;
        DataRow _Row = null;

        try
        {
            // Reading Rows[0] first means an empty table fails here with an index error, which the
            // catch below rewraps, before any object is built.
            if (_Ds.Tables[0].Rows[0]["empresa_ccm"].ToString().Trim() == "")
            {
                throw new Exception("Inscrição municipal não encontrada");
            }
            EnviarLoteRpsEnvio = new VitoriaES.EnviarLoteRpsEnvio();
            // The batch number comes from the first row only; a blank or non-numeric value throws
            // a FormatException here.
            _Lote = Convert.ToInt32(_Ds.Tables[0].Rows[0]["lote"].ToString());
            Int32 _N = _Ds.Tables[0].Rows.Count;
            VitoriaES.tcLoteRps tcLoteRps = new VitoriaES.tcLoteRps();
            EnviarLoteRpsEnvio.LoteRps = tcLoteRps;
            // With lote 57 the batch Id becomes "rps_57" and NumeroLote "57".
            tcLoteRps.Id = "rps_" + _Lote.ToString();
            tcLoteRps.NumeroLote = _Lote.ToString();
            tcLoteRps.versao = "2.01";
            VitoriaES.tcCpfCnpj tb = new VitoriaES.tcCpfCnpj();
            tb.ItemElementName = VitoriaES.ItemChoiceType.Cnpj;
            // Pads the issuer CNPJ on the left with zeros to 14 characters, so "123456789" becomes
            // "00000123456789"; this same tcCpfCnpj instance is reused later as every prestador's
            // CpfCnpj.
            tb.Item = _Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0');
            tcLoteRps.CpfCnpj = tb;
            tcLoteRps.InscricaoMunicipal = _Ds.Tables[0].Rows[0]["empresa_ccm"].ToString();
            tcLoteRps.QuantidadeRps = _N;
            // The array is sized from the row count, and the loop fills slot _I from row _I, so
            // QuantidadeRps always matches the number of entries.
            VitoriaES.tcDeclaracaoPrestacaoServico[] tr = new VitoriaES.tcDeclaracaoPrestacaoServico[_N];
            tcLoteRps.ListaRps = tr;

            for (Int32 _I = 0; _I < _N; _I++)
            {

                VitoriaES.tcDeclaracaoPrestacaoServico tf = new VitoriaES.tcDeclaracaoPrestacaoServico();
                tr[_I] = tf;

                _Row = _Ds.Tables[0].Rows[_I];


                //
                //  Rps principal
                //
                VitoriaES.tcInfDeclaracaoPrestacaoServico ti = new VitoriaES.tcInfDeclaracaoPrestacaoServico();
                tf.InfDeclaracaoPrestacaoServico = ti;
                // The inner Id is the 1-based row position, so the first RPS gets "1" and the
                // third "3", whatever its own number is.
                ti.Id = (_I + 1).ToString();

                //
                //  Dados do RPS Recibo Provisorio de Servico
                //
                VitoriaES.tcInfRps tch = new VitoriaES.tcInfRps();
                ti.Rps = tch;
                VitoriaES.tcIdentificacaoRps tk = new VitoriaES.tcIdentificacaoRps();
                tch.IdentificacaoRps = tk;
                tk.Numero = _Row["numero"].ToString();
                // Appends to whatever _RpsProcessadas already holds, so rows numbered 10 and 11
                // give "10,11", added after a comma if an earlier value is present.
                if (String.IsNullOrWhiteSpace(_RpsProcessadas)) _RpsProcessadas = tk.Numero; else _RpsProcessadas += "," + tk.Numero;
                // A blank or whitespace-only series falls back to "1"; otherwise the trimmed value
                // is used.
                tk.Serie = _Row["talao_serie"].ToString().Trim() == "" ? "1" : _Row["talao_serie"].ToString().Trim();
                tk.Tipo = 1;
                tch.DataEmissao = Convert.ToDateTime(_Row["data"].ToString());

                //
                //  Dados do Lote de Processamento da Prefeitura
                //
                ti.Competencia = Convert.ToDateTime(_Row["data"].ToString());
                // Only the exact text "1" counts as a Simples Nacional optant (1); every other
                // value, including blank, gives 2.
                if (_Row["simples"].ToString() == "1")
                {
                    ti.OptanteSimplesNacional = 1;
                }
                else
                {
                    ti.OptanteSimplesNacional = 2;
                }
                ti.IncentivoFiscal = 2;

                // Regime mapping only for Simples optants: tipo_opt "1" gives 6, "0" gives 1, "2"
                // gives 5; any other value leaves RegimeEspecialTributacaoSpecified false, so the
                // element is left out.
                if (_Row["simples"].ToString() == "1")
                {
                    if (_Row["tipo_opt"].ToString() == "1")
                    {
                        ti.RegimeEspecialTributacao = 6;
                        ti.RegimeEspecialTributacaoSpecified = true;
                    }
                    else if (_Row["tipo_opt"].ToString() == "0")
                    {
                        ti.RegimeEspecialTributacao = 1;
                        ti.RegimeEspecialTributacaoSpecified = true;
                    }
                    else if (_Row["tipo_opt"].ToString() == "2")
                    {
                        ti.RegimeEspecialTributacao = 5;
                        ti.RegimeEspecialTributacaoSpecified = true;
                    }
                }

                // A "C" in cancelado marks the RPS with status 2; anything else, including
                // lowercase "c", gives status 1.
                if (_Row["cancelado"].ToString() == "C")
                {
                    tch.Status = 2;
                }
                else
                {
                    tch.Status = 1;
                }

                //
                //  Dados do Servico
                //
                string nDisc = Recupera_Discriminacoes(_Row, 1, false);
                VitoriaES.tcDadosServico td = new VitoriaES.tcDadosServico();
                ti.Servico = td;
                // Empty or blank discriminations are replaced by "R$" so the element is never
                // empty.
                td.Discriminacao = NFSeHelper.RetiraCaracteresEspeciais(nDisc.Trim() == "" ? "R$" : nDisc.Trim());
                // Convert.ToInt32 throws on a blank or non-numeric IBGE code, which aborts the
                // whole batch.
                td.CodigoMunicipio = Convert.ToInt32(_Row["cod_ibge"].ToString());
                if (_Row["cod_servico"].ToString().Trim() != string.Empty) td.ItemListaServico = _Row["cod_servico"].ToString();
                if (_Row["cod_tributacao"].ToString().Trim() != string.Empty) td.CodigoTributacaoMunicipio = _Row["cod_tributacao"].ToString();

                //
                //  Valores do Servico
                //
                VitoriaES.tcValoresDeclaracaoServico tf2 = new VitoriaES.tcValoresDeclaracaoServico();
                td.Valores = tf2;
                td.ExigibilidadeISS = 1;
                tf2.ValorServicos = Convert.ToDecimal(_Row["valor"].ToString());
                tf2.ValorDeducoes = decimal.Zero;
                tf2.ValorDeducoesSpecified = true;
                // Each withheld amount is parsed with Convert.ToDecimal, which follows the current
                // culture's decimal separator and throws on an empty string, so these columns must
                // always hold a number.
                tf2.ValorPis = Convert.ToDecimal((_Row["pis_retido"].ToString()));
                tf2.ValorPisSpecified = true;
                tf2.ValorCofins = Convert.ToDecimal((_Row["cofins_retido"].ToString()));
                tf2.ValorCofinsSpecified = true;
                tf2.ValorInss = Convert.ToDecimal((_Row["inss_retido"].ToString()));
                tf2.ValorInssSpecified = true;
                tf2.ValorIr = Convert.ToDecimal((_Row["ir_retido"].ToString()));
                tf2.ValorIrSpecified = true;
                tf2.ValorCsll = Convert.ToDecimal((_Row["csll_retido"].ToString()));
                tf2.ValorCsllSpecified = true;
                tf2.OutrasRetencoes = decimal.Zero;
                tf2.OutrasRetencoesSpecified = true;

                //
                //  ISS Retido pelo tomador
                //
                if (_Row["tem_iss_retido"].ToString() == "1" && _Row["iss_retido"].ToString() != "0. 00")
                {
                    // ISS value and IssRetido 1 are set only when tem_iss_retido is "1" and the
                    // amount text differs from the compared literal; otherwise ValorIss stays
                    // unspecified and IssRetido is 2.
                    tf2.ValorIss = Convert.ToDecimal(_Row["iss_retido"].ToString());
                    tf2.ValorIssSpecified = true;
                    td.IssRetido = 1;
                }
                else
                    td.IssRetido = 2;

                // A rate written as "0.00" or "0,00" is taken as zero without parsing; any other
                // text is parsed, so "2,5" under a comma culture gives 2.5.
                if (_Row["perc_issSN"].ToString() != "0.00" && _Row["perc_issSN"].ToString() != "0,00")
                {
                    tf2.Aliquota = Convert.ToDecimal(_Row["perc_issSN"].ToString());
                }
                else
                {
                    tf2.Aliquota = Convert.ToDecimal("0.00");
                }
                tf2.AliquotaSpecified = true;

                //
                //  Cnae
                //
                if (!String.IsNullOrWhiteSpace(_Row["cod_ativ_eco"].ToString().Trim()))
                {
                    // The CNAE is sent only when the column has text, and the result of SoNumeros
                    // must be a valid Int32.
                    td.CodigoCnae = Convert.ToInt32(NFSeHelper.SoNumeros(_Row["cod_ativ_eco"].ToString().Trim(), 7));
                    td.CodigoCnaeSpecified = true;
                }

                // With ISS withheld the incidence city is the customer's IBGE code, and is left
                // out when that code is blank; without withholding it is always the issuer's
                // cod_ibge.
                if (_Row["tem_iss_retido"].ToString() == "1")
                {
                    if (_Row["cod_ibge_tomador"].ToString().Trim() != "")
                    {
                        td.MunicipioIncidencia = Convert.ToInt32(_Row["cod_ibge_tomador"].ToString());
                        td.MunicipioIncidenciaSpecified = true;
                    }
                }
                else
                {
                    td.MunicipioIncidencia = Convert.ToInt32(_Row["cod_ibge"].ToString());
                    td.MunicipioIncidenciaSpecified = true;
                }

                //
                //  Identificacao do prestador
                //
                VitoriaES.tcIdentificacaoPrestador te = new VitoriaES.tcIdentificacaoPrestador();
                ti.Prestador = te;
                // Prestador InscricaoMunicipal is read per row, while the batch-level value above
                // came from the first row only.
                te.CpfCnpj = tb;
                te.InscricaoMunicipal = _Row["empresa_ccm"].ToString();

                //
                //  Dados do tomador
                //
                VitoriaES.tcDadosTomador tf1 = new VitoriaES.tcDadosTomador();
                ti.Tomador = tf1;
                VitoriaES.tcIdentificacaoTomador tg = new VitoriaES.tcIdentificacaoTomador();

                tf1.IdentificacaoTomador = tg;
                VitoriaES.tcCpfCnpj th = new VitoriaES.tcCpfCnpj();
                // "J" in either case marks a legal entity with a 14-digit CNPJ; every other value
                // is treated as a CPF padded to 11 digits, so "1234567890" becomes "01234567890".
                if ((_Row["tipo_pessoa"]).ToString().ToUpper() == "J")
                {
                    th.ItemElementName = VitoriaES.ItemChoiceType.Cnpj;
                    th.Item = _Row["cnpj_cpf"].ToString().PadLeft(14, '0');
                }
                else
                {
                    th.ItemElementName = VitoriaES.ItemChoiceType.Cpf;
                    th.Item = _Row["cnpj_cpf"].ToString().PadLeft(11, '0');
                }
                tg.CpfCnpj = th;

                tf1.RazaoSocial = NFSeHelper.RetiraCaracteresEspeciais(_Row["tomador"].ToString());

                //
                //  Endereco tomador
                //
                VitoriaES.tcEndereco tf3 = new VitoriaES.tcEndereco();

                tf3.Endereco = NFSeHelper.RetiraCaracteresEspeciais(_Row["endereco"].ToString().Trim());
                // Optional address parts are set only when they are non-blank after trimming, so
                // empty ones serialize as absent elements.
                if (_Row["nro_end"].ToString().Trim() != string.Empty) tf3.Numero = _Row["nro_end"].ToString().Trim();
                if (_Row["complemento"].ToString().Trim() != string.Empty) tf3.Complemento = NFSeHelper.RetiraCaracteresEspeciais(_Row["complemento"].ToString().Trim());
                if (_Row["bairro"].ToString().Trim() != string.Empty) tf3.Bairro = NFSeHelper.RetiraCaracteresEspeciais(_Row["bairro"].ToString().Trim());
                tf3.Uf = NFSeHelper.RetiraCaracteresEspeciais(_Row["estado"].ToString().Trim());
                // The customer city code is flagged as specified only when present, keeping the
                // element out of the XML otherwise.
                if (_Row["cod_ibge_tomador"].ToString().Trim() != "")
                {
                    tf3.CodigoMunicipio = Convert.ToInt32(_Row["cod_ibge_tomador"].ToString());
                    tf3.CodigoMunicipioSpecified = true;
                }
                if (_Row["cep"].ToString().Trim() != "")
                {
                    tf3.Cep = NFSeHelper.SoNumeros(_Row["cep"].ToString(), 8);
                }
                tf1.Endereco = tf3;

                //
                //  Contato tomador
                //
                if (_Row["email"].ToString().Trim() != string.Empty)
                {
                    // Contact block is created only for a non-blank e-mail, so customers without
                    // one have no Contato element.
                    VitoriaES.tcContato tv = new VitoriaES.tcContato();
                    tv.Email = NFSeHelper.RetiraCaracteresEspeciais(_Row["email"].ToString().Trim());
                    tf1.Contato = tv;
                }
            }

            // Serializes the finished object tree to an in-memory stream and reloads it as the
            // shared _Xml document.
            XmlSerializer SerializerObj = new XmlSerializer(typeof(VitoriaES.EnviarLoteRpsEnvio));
            MemoryStream MemoryStreamObj = new MemoryStream();
            TextWriter WriterObj = new StreamWriter(MemoryStreamObj);
            SerializerObj.Serialize(WriterObj, EnviarLoteRpsEnvio);
            // Rewinds the stream so XmlDocument.Load reads from the first byte written.
            MemoryStreamObj.Position = 0;

            _Xml = new XmlDocument();
            _Xml.Load(MemoryStreamObj);
            // The writer is closed only after loading, because closing a StreamWriter also closes
            // the MemoryStream underneath it.
            WriterObj.Close();

            // Assinar runs on the element named "LoteRps" before the save and the send, so both
            // the saved copy and the sent text include whatever it adds to _Xml.
            Assinar(_Xml, "LoteRps", true, false);

            // The copy goes to a "teste_nfe" folder under the user's temp path, created on first
            // use; the file is overwritten on each call.
            string diretorio = System.IO.Path.GetTempPath();

            diretorio += "teste_nfe";

            if (!System.IO.Directory.Exists(diretorio))
            {
                System.IO.Directory.CreateDirectory(diretorio);
            }

            string testeXML = diretorio + @"\testeVitoria.xml";

            _Xml.Save(testeXML);

            // The text sent is the document's InnerXml passed through RetiraCaracteresEspeciais,
            // not the saved file.
            return EnviarXml_VitoriaES(NFSeHelper.RetiraCaracteresEspeciais(_Xml.InnerXml.ToString()));

        }
        catch (Exception ex)
        {
            // Rewraps any error as a new Exception with only the message, so callers see one
            // exception type for every failure.
            throw new Exception(ex.Message);
        }

    }


    /// <summary>
    /// Same row-to-RPS flow as Gerar_VitoriaES but for the LimeiraSP types, where the issuer CNPJ
    /// is a plain string, ISS retention sits in the values block and the customer may carry a
    /// municipal registration.
    /// </summary>
    protected string Gerar_LimeiraSP()
    {

        global::LimeiraSP.EnviarLoteRpsEnvio EnviarLoteRpsEnvio = null;
        DataRow _Row = null;

        try
        {

            // Checks the first row before anything else, so an empty table or a blank registration
            // stops the batch before it is built.
            if (_Ds.Tables[0].Rows[0]["empresa_ccm"].ToString().Trim() == "")
            {
                throw new Exception("Inscrição municipal não encontrada");
            }
            EnviarLoteRpsEnvio = new LimeiraSP.EnviarLoteRpsEnvio();

            // Sets the shared _Lote from the first row; every RPS in the batch uses this number.
            _Lote = Convert.ToInt32(_Ds.Tables[0].Rows[0]["lote"].ToString());
            Int32 _N = _Ds.Tables[0].Rows.Count;

            LimeiraSP.tcLoteRps tcLoteRps = new LimeiraSP.tcLoteRps();
            EnviarLoteRpsEnvio.LoteRps = tcLoteRps;
            // Batch id follows the same pattern as in Gerar_VitoriaES, so lote 57 gives "rps_57".
            tcLoteRps.id = "rps_" + _Lote.ToString();
            tcLoteRps.NumeroLote = _Lote.ToString();
            tcLoteRps.QuantidadeRps = _N;
            tcLoteRps.InscricaoMunicipal = _Ds.Tables[0].Rows[0]["empresa_ccm"].ToString();
            // Padded to 14 digits here and again per row for each prestador, both times from
            // empresa_cnpj.
            tcLoteRps.Cnpj = _Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0');

            LimeiraSP.tcRps[] tr = new LimeiraSP.tcRps[_N];
            tcLoteRps.ListaRps = tr;


            for (Int32 _I = 0; _I < _N; _I++)
            {

                _Row = _Ds.Tables[0].Rows[_I];

                LimeiraSP.tcRps tf = new LimeiraSP.tcRps();
                tr[_I] = tf;


                //
                //  Rps principal
                //
                LimeiraSP.tcInfRps ti = new LimeiraSP.tcInfRps();
                tf.InfRps = ti;
                ti.DataEmissao = Convert.ToDateTime(_Row["data"].ToString());
                // 1-based position of the row in the table, as in Gerar_VitoriaES.
                ti.id = (_I + 1).ToString();
                if (_Row["simples"].ToString() == "1")
                {
                    ti.OptanteSimplesNacional = 1;
                }
                else
                {
                    ti.OptanteSimplesNacional = 2;
                }
                // outromunicipio "1" selects nature of operation 1; every other value selects 2.
                if (_Row["outromunicipio"].ToString() == "1")
                {
                    ti.NaturezaOperacao = 1;
                }
                else
                {
                    ti.NaturezaOperacao = 2;
                }
                // Regime is always 1 and always sent here, whatever simples or tipo_opt hold.
                ti.RegimeEspecialTributacao = 1;
                ti.RegimeEspecialTributacaoSpecified = true;
                if (_Row["cancelado"].ToString() == "C")
                {
                    ti.Status = 2;
                }
                else
                {
                    ti.Status = 1;
                }
                ti.IncentivadorCultural = 2;


                //
                //  Dados do RPS Recibo Provisorio de Servico
                //

                LimeiraSP.tcIdentificacaoRps tch = new LimeiraSP.tcIdentificacaoRps();
                ti.IdentificacaoRps = tch;
                tch.Numero = _Row["numero"].ToString();
                tch.Serie = _Row["talao_serie"].ToString().Trim() == "" ? "1" : _Row["talao_serie"].ToString().Trim();
                tch.Tipo = 1;

                // Adds this RPS number to the shared comma-separated list in the same way as the
                // Vitória path.
                if (String.IsNullOrWhiteSpace(_RpsProcessadas)) _RpsProcessadas = tch.Numero; else _RpsProcessadas += "," + tch.Numero;




                //
                //  Dados do Servico
                //
                string nDisc1 = Recupera_Discriminacoes(_Row, 1, false);
                LimeiraSP.tcDadosServico td = new LimeiraSP.tcDadosServico();
                ti.Servico = td;
                // Blank discrimination becomes "R$" before it is passed through
                // RetiraCaracteresEspeciais.
                td.Discriminacao = NFSeHelper.RetiraCaracteresEspeciais(nDisc1.Trim() == "" ? "R$" : nDisc1.Trim());
                td.CodigoMunicipio = Convert.ToInt32(_Row["cod_ibge"].ToString());
                if (_Row["cod_servico"].ToString().Trim() != string.Empty) td.ItemListaServico = _Row["cod_servico"].ToString();
                if (_Row["cod_tributacao"].ToString().Trim() != string.Empty) td.CodigoTributacaoMunicipio = _Row["cod_tributacao"].ToString();

                //
                //  Cnae
                //
                if (!String.IsNullOrWhiteSpace(_Row["cod_ativ_eco"].ToString().Trim()))
                {
                    // Sent only when cod_ativ_eco has text; the digits returned by SoNumeros must
                    // fit an Int32.
                    td.CodigoCnae = Convert.ToInt32(NFSeHelper.SoNumeros(_Row["cod_ativ_eco"].ToString().Trim(), 7));
                    td.CodigoCnaeSpecified = true;
                }


                //
                //  Valores do Servico
                //
                LimeiraSP.tcValores tf2 = new LimeiraSP.tcValores();
                td.Valores = tf2;
                tf2.ValorServicos = Convert.ToDecimal(_Row["valor"].ToString());
                tf2.ValorDeducoes = decimal.Zero;
                tf2.ValorDeducoesSpecified = true;
                tf2.ValorPis = Convert.ToDecimal((_Row["pis_retido"].ToString()));
                tf2.ValorPisSpecified = true;
                tf2.ValorCofins = Convert.ToDecimal((_Row["cofins_retido"].ToString()));
                tf2.ValorCofinsSpecified = true;
                tf2.ValorInss = Convert.ToDecimal((_Row["inss_retido"].ToString()));
                tf2.ValorInssSpecified = true;
                tf2.ValorIr = Convert.ToDecimal((_Row["ir_retido"].ToString()));
                tf2.ValorIrSpecified = true;
                tf2.ValorCsll = Convert.ToDecimal((_Row["csll_retido"].ToString()));
                tf2.ValorCsllSpecified = true;
                tf2.OutrasRetencoes = decimal.Zero;
                tf2.OutrasRetencoesSpecified = true;

                //
                //  ISS Retido pelo tomador
                //
                if (_Row["tem_iss_retido"].ToString() == "1" && _Row["iss_retido"].ToString() != "0. 00")
                {
                    // Here IssRetido lives on the values object rather than on the service data,
                    // and is 1 only when both conditions above hold.
                    tf2.ValorIss = Convert.ToDecimal(_Row["iss_retido"].ToString());
                    tf2.ValorIssSpecified = true;
                    tf2.IssRetido = 1;
                }
                else
                    tf2.IssRetido = 2;

                // Rates written as "0.00" or "0,00" become zero; any other text is parsed with the
                // current culture.
                if (_Row["perc_issSN"].ToString() != "0.00" && _Row["perc_issSN"].ToString() != "0,00")
                {
                    tf2.Aliquota = Convert.ToDecimal(_Row["perc_issSN"].ToString());
                }
                else
                {
                    tf2.Aliquota = Convert.ToDecimal("0.00");
                }
                tf2.AliquotaSpecified = true;

                // Net value is sent only when the column text is not exactly "0.00"; a blank value
                // would still reach Convert.ToDecimal and throw.
                if (_Row["valor_liq_nfse"].ToString() != "0.00")
                {
                    tf2.ValorLiquidoNfse = Convert.ToDecimal(_Row["valor_liq_nfse"].ToString());
                    tf2.ValorLiquidoNfseSpecified = true;
                }

                // Both discounts are always sent as zero.
                tf2.DescontoIncondicionado = decimal.Zero;
                tf2.DescontoIncondicionadoSpecified = true;
                tf2.DescontoCondicionado = decimal.Zero;
                tf2.DescontoCondicionadoSpecified = true;

                //
                //  Identificacao do prestador
                //
                LimeiraSP.tcIdentificacaoPrestador te = new LimeiraSP.tcIdentificacaoPrestador();
                ti.Prestador = te;
                // Each prestador CNPJ is padded per row, and its registration is added only when
                // non-blank.
                te.Cnpj = _Row["empresa_cnpj"].ToString().PadLeft(14, '0');
                if (!string.IsNullOrWhiteSpace(_Row["empresa_ccm"].ToString()))
                {
                    te.InscricaoMunicipal = _Row["empresa_ccm"].ToString();
                }

                //
                //  Dados do tomador
                //
                LimeiraSP.tcDadosTomador tf1 = new LimeiraSP.tcDadosTomador();
                ti.Tomador = tf1;
                LimeiraSP.tcIdentificacaoTomador tg = new LimeiraSP.tcIdentificacaoTomador();

                tf1.IdentificacaoTomador = tg;
                LimeiraSP.tcCpfCnpj th = new LimeiraSP.tcCpfCnpj();
                // "J" in either case gives a 14-digit CNPJ, anything else an 11-digit CPF, both
                // zero-padded on the left.
                if ((_Row["tipo_pessoa"]).ToString().ToUpper() == "J")
                {
                    th.ItemElementName = LimeiraSP.ItemChoiceType.Cnpj;
                    th.Item = _Row["cnpj_cpf"].ToString().PadLeft(14, '0');
                }
                else
                {
                    th.ItemElementName = LimeiraSP.ItemChoiceType.Cpf;
                    th.Item = _Row["cnpj_cpf"].ToString().PadLeft(11, '0');
                }
                tg.CpfCnpj = th;

                // The customer's municipal registration is optional and is trimmed before use.
                if (!string.IsNullOrWhiteSpace(_Row["inscr_ccm"].ToString()))
                {
                    tg.InscricaoMunicipal = _Row["inscr_ccm"].ToString().Trim();
                }
                tf1.RazaoSocial = NFSeHelper.RetiraCaracteresEspeciais(_Row["tomador"].ToString());

                //
                //  Endereco tomador
                //
                LimeiraSP.tcEndereco tf3 = new LimeiraSP.tcEndereco();

                tf3.Endereco = NFSeHelper.RetiraCaracteresEspeciais(_Row["endereco"].ToString().Trim());
                if (_Row["nro_end"].ToString().Trim() != string.Empty) tf3.Numero = _Row["nro_end"].ToString().Trim();
                if (_Row["complemento"].ToString().Trim() != string.Empty) tf3.Complemento = NFSeHelper.RetiraCaracteresEspeciais(_Row["complemento"].ToString().Trim());
                if (_Row["bairro"].ToString().Trim() != string.Empty) tf3.Bairro = NFSeHelper.RetiraCaracteresEspeciais(_Row["bairro"].ToString().Trim());
                // State is trimmed, passed through RetiraCaracteresEspeciais and uppercased, so
                // "sp " becomes "SP".
                tf3.Uf = NFSeHelper.RetiraCaracteresEspeciais(_Row["estado"].ToString().Trim()).ToUpper();
                if (_Row["cod_ibge_tomador"].ToString().Trim() != "")
                {
                    tf3.CodigoMunicipio = Convert.ToInt32(_Row["cod_ibge_tomador"].ToString());
                    tf3.CodigoMunicipioSpecified = true;
                }
                if (_Row["cep"].ToString().Trim() != "")
                {
                    // CEP is stored as an integer here and marked as specified only when the
                    // column is not blank.
                    tf3.Cep = Convert.ToInt32(NFSeHelper.SoNumeros(_Row["cep"].ToString(), 8));
                    tf3.CepSpecified = true;
                }

                //
                //  Contato tomador
                //
                if (_Row["email"].ToString().Trim() != string.Empty)
                {
                    // Contact is added only for a non-blank e-mail.
                    LimeiraSP.tcContato tv = new LimeiraSP.tcContato();
                    tv.Email = NFSeHelper.RetiraCaracteresEspeciais(_Row["email"].ToString().Trim());
                    tf1.Contato = tv;
                }
            }

            // Same serialize-and-reload sequence as in Gerar_VitoriaES; the stream is rewound
            // before loading and closed only afterwards.
            XmlSerializer SerializerObj = new XmlSerializer(typeof(LimeiraSP.EnviarLoteRpsEnvio));
            MemoryStream MemoryStreamObj = new MemoryStream();
            TextWriter WriterObj = new StreamWriter(MemoryStreamObj);
            SerializerObj.Serialize(WriterObj, EnviarLoteRpsEnvio);
            MemoryStreamObj.Position = 0;

            _Xml = new XmlDocument();

            _Xml.Load(MemoryStreamObj);
            WriterObj.Close();

            string diretorio = System.IO.Path.GetTempPath();

            diretorio += "teste_nfe";

            if (!System.IO.Directory.Exists(diretorio))
            {
                System.IO.Directory.CreateDirectory(diretorio);
            }

            // Copy of the batch is written to testeLimeiraSP.xml in the same temp folder,
            // overwritten on every call.
            string testeXML = diretorio + @"\testeLimeiraSP.xml";

            _Xml.Save(testeXML);


            // Returns what EnviarXml_LimeiraSP returns for the InnerXml passed through
            // RetiraCaracteresEspeciais.
            return EnviarXml_LimeiraSP(NFSeHelper.RetiraCaracteresEspeciais(_Xml.InnerXml.ToString()));

        }
        catch (Exception ex)
        {
            // Keeps only the message, matching the Vitória method's error handling.
            throw new Exception(ex.Message);
        }

    }

    /// <summary>
    /// Changes oXml in place and returns that same instance: it hashes the cleaned OuterXml of the
    /// root's first child with a constant string appended, then adds the hash as a new Integridade
    /// element at the end of the root; a root with no children fails on FirstChild and is reported
    /// through the catch.
    /// </summary>
    protected XmlDocument StringAssintura_LimeiraSP(XmlDocument oXml)
    {
        try
        {
            string Senha = "<INTEGRITY_TOKEN>";
            // Only the first child of the root is hashed, so any siblings, including an
            // Integridade added by an earlier call, are left out of the input.
            string _Mensagem = oXml.DocumentElement.FirstChild.OuterXml;
            String pattern = "[^\\x20-\\x7E]+";
            // Removes every run of characters outside printable ASCII, so line breaks, tabs and
            // accented letters vanish: "Não" becomes "No".
            _Mensagem = Regex.Replace(_Mensagem, pattern, "");
            String pattern1 = "[ ]+";
            // Then every space is removed, including those between tag names and attributes, so
            // "<Rps>\n  <Numero>1</Numero>" ends as "<Rps><Numero>1</Numero>".
            _Mensagem = Regex.Replace(_Mensagem, pattern1, "");

            // The cleaned text with the constant string appended is passed to CriarHasSHA512, and
            // its result becomes the element's text.
            var _Mensagemhash = new NFSe.AssinarXML().CriarHasSHA512(_Mensagem + Senha);

            // Created with an empty namespace URI, so the element does not take on the namespace
            // of its parent.
            XmlNode sAssinatura = oXml.CreateNode(XmlNodeType.Element, "Integridade", "");
            sAssinatura.InnerText = _Mensagemhash;

            // Appended as the root's last child, after the block that was hashed.
            oXml.DocumentElement.AppendChild(sAssinatura);

            return oXml;
        }
        catch (Exception ex)
        {
            // Every failure, including a missing first child, is rethrown with the prefix "Erro ao
            // gerar o código hash: " before the original message.
            throw new Exception("Erro ao gerar o código hash: " + ex.Message);
        }
    }


}
