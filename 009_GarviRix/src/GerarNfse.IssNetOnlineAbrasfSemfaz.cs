/*
 * Builds an RPS batch request from the rows of _Ds.Tables[0] in one of three XML layouts
 * (IssNetOnline, abrasf, semfaz), serializes it into _Xml, passes that document to Assinar, saves
 * a copy in a temp folder, and returns whatever the chosen sender method returns for the text.
 * Each Gerar_ method reads the batch-level values (lote, empresa_cnpj, empresa_ccm) from the first
 * row only and builds one RPS entry per row, in row order. All three write the shared fields
 * _Lote, _Xml and _RpsProcessadas, so after a call those hold the state of that call;
 * _RpsProcessadas is appended to, never reset here. Any failure inside a method is rethrown as a
 * new Exception that carries only the original message.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Xml;
using System.IO;
using Newtonsoft.Json;
using System.Net.Security;

public partial class GerarNfse
{
    /// <summary>
    /// Builds the IssNetOnline EnviarLoteRpsEnvio for every row of _Ds.Tables[0], calls Assinar on
    /// the LoteRps element, and sends the text through EnviarXml_IssNetOnline. An empty table fails
    /// at Rows[0] with IndexOutOfRangeException, which the catch turns into a plain Exception with
    /// the same message.
    /// </summary>
    protected string Gerar_IssNetOnline()
    {
        IssNetOnline.EnviarLoteRpsEnvio envio = null;
        DataRow row = null;

        try
        {

            // The municipal registration of row 0 is required; a blank or whitespace-only value
            // stops the whole batch before any object is built.
            if (_Ds.Tables[0].Rows[0]["empresa_ccm"].ToString().Trim() == "")
            {
                throw new Exception("Inscrição municipal não encontrada");
            }

            envio = new IssNetOnline.EnviarLoteRpsEnvio();

            // Only row 0 supplies the batch number, and the lote values of the other rows are not
            // read. Convert.ToInt32 throws FormatException on non-numeric text such as "12A".
            _Lote = Convert.ToInt32(_Ds.Tables[0].Rows[0]["lote"].ToString());

            int quantidade = _Ds.Tables[0].Rows.Count;
            IssNetOnline.tcLoteRps loteRps = new IssNetOnline.tcLoteRps();
            envio.LoteRps = loteRps;
            loteRps.NumeroLote = _Lote.ToString();
            IssNetOnline.tcCpfCnpj cnpjPrestador = new IssNetOnline.tcCpfCnpj();
            cnpjPrestador.ItemElementName = IssNetOnline.ItemChoiceType.Cnpj;
            // PadLeft only pads and never truncates: "123" becomes "00000000000123", and a value
            // that is already 14 or more characters long is kept as it is. The same cnpjPrestador
            // instance is later reused as the Prestador CpfCnpj of every RPS.
            cnpjPrestador.Item = _Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0');
            loteRps.CpfCnpj = cnpjPrestador;
            loteRps.InscricaoMunicipal = _Ds.Tables[0].Rows[0]["empresa_ccm"].ToString();
            // QuantidadeRps and the array length both come from the same row count, so they always
            // match the number of entries the loop fills.
            loteRps.QuantidadeRps = quantidade;
            IssNetOnline.tcRps[] listaRps = new IssNetOnline.tcRps[quantidade];
            loteRps.ListaRps = listaRps;
            for (int indice = 0; indice < quantidade; indice++) //Popula a Lista de RPS
            {
                IssNetOnline.tcRps rps = new IssNetOnline.tcRps();
                listaRps[indice] = rps;
                row = _Ds.Tables[0].Rows[indice];
                IssNetOnline.tcInfRps infRps = new IssNetOnline.tcInfRps();
                rps.InfRps = infRps;
                IssNetOnline.tcIdentificacaoRps identificacao = new IssNetOnline.tcIdentificacaoRps();
                infRps.IdentificacaoRps = identificacao;
                // The id is the 1-based position in the batch: row 0 gets "1" and row 1 gets "2".
                infRps.id = (indice + 1).ToString();
                identificacao.Numero = row["numero"].ToString();
                // Builds a comma-separated list of RPS numbers. Starting from empty, the numbers
                // "10" and "11" give "10,11". If the field already holds text from an earlier
                // call, the new numbers are appended after it.
                if (string.IsNullOrWhiteSpace(_RpsProcessadas))
                {
                    _RpsProcessadas = identificacao.Numero;
                }
                else
                {
                    _RpsProcessadas = _RpsProcessadas + ',' + identificacao.Numero;
                }
                // A blank series falls back to "1"; otherwise the trimmed value is used.
                identificacao.Serie = row["talao_serie"].ToString().Trim() == "" ? "1" : row["talao_serie"].ToString().Trim();
                identificacao.Tipo = 1;
                // Convert.ToDateTime parses with the current culture, so the text of the data
                // column must be in a format that culture accepts.
                infRps.DataEmissao = Convert.ToDateTime(row["data"].ToString());
                // outromunicipio "1" maps to NaturezaOperacao 1; any other value, including blank,
                // maps to 2.
                if (row["outromunicipio"].ToString() == "1")
                {
                    infRps.NaturezaOperacao = 1;
                }
                else
                {
                    infRps.NaturezaOperacao = 2;
                }
                // simples "1" gives 1 and everything else gives 2. The same two-way pattern is
                // used below for cancelado, where "C" gives Status 2 and anything else gives 1.
                if (row["simples"].ToString() == "1")
                {
                    infRps.OptanteSimplesNacional = 1;
                }
                else
                {
                    infRps.OptanteSimplesNacional = 2;
                }
                infRps.RegimeEspecialTributacao = 1;
                // With XmlSerializer, a value-type property is written only when its matching
                // Specified flag is true. Each assignment paired with Specified = true is
                // therefore what makes that element appear in the output.
                infRps.RegimeEspecialTributacaoSpecified = true;
                infRps.IncentivadorCultural = 2;
                if (row["cancelado"].ToString() == "C")
                {
                    infRps.Status = 2;
                }
                else
                {
                    infRps.Status = 1;
                }

                //Init - Recupera discriminações

                string DiscrimimacoesServicos = Recupera_Discriminacoes(row, 1, false);

                IssNetOnline.tcDadosServico tp_servico = new IssNetOnline.tcDadosServico();
                infRps.Servico = tp_servico;
                // Empty or whitespace discrimination text is replaced by "R$" before
                // NFSeHelper.RetiraCaracteresEspeciais is applied, so the value passed to that
                // method is never blank.
                tp_servico.Discriminacao = NFSeHelper.RetiraCaracteresEspeciais( DiscrimimacoesServicos.Trim() == "" ? "R$" : DiscrimimacoesServicos.Trim());

                //Fim - Recupera discriminações
                tp_servico.MunicipioPrestacaoServico = Convert.ToInt32(row["cod_ibge"].ToString());
                tp_servico.ItemListaServico = row["cod_servico"].ToString();
                tp_servico.CodigoTributacaoMunicipio = row["cod_tributacao"].ToString();
                // CodigoCnae is written only when the cnae column has text. The output of
                // NFSeHelper.SoNumeros is then parsed with Convert.ToInt32, which throws if that
                // output is not an integer that fits in an int.
                if (row["cnae"].ToString().Trim() != string.Empty)
                {
                    tp_servico.CodigoCnae = Convert.ToInt32(NFSeHelper.SoNumeros(row["cnae"].ToString().Trim(), 10));
                    tp_servico.CodigoCnaeSpecified = true;
                }
                IssNetOnline.tcValores valores = new IssNetOnline.tcValores();
                tp_servico.Valores = valores;
                valores.ValorServicos = Convert.ToDecimal(row["valor"].ToString());
                // Each retention is compared with both "0.00" and "0,00", so a zero is recognised
                // whether the text uses a dot or a comma. A zero keeps Decimal.Zero, and any other
                // text is parsed by Convert.ToDecimal under the current culture. The Specified
                // flag is set in both cases, so the element is always emitted.
                if (row["pis_retido"].ToString() != "0.00" && row["pis_retido"].ToString() != "0,00")
                {
                    valores.ValorPis = Convert.ToDecimal(row["pis_retido"].ToString());
                }
		        else
		        {
                    valores.ValorPis = Decimal.Zero;
		        }
                valores.ValorPisSpecified = true;
                if (row["cofins_retido"].ToString() != "0.00" && row["cofins_retido"].ToString() != "0,00")
                {
                    valores.ValorCofins = Convert.ToDecimal(row["cofins_retido"].ToString());
                }
                else
                {
                    valores.ValorCofins = Decimal.Zero;
                }
                valores.ValorCofinsSpecified = true;
                if (row["inss_retido"].ToString() != "0.00" && row["inss_retido"].ToString() != "0,00")
                {
                    valores.ValorInss = Convert.ToDecimal(row["inss_retido"].ToString());
                }
                else
                {
                    valores.ValorInss = Decimal.Zero;
                }
                valores.ValorInssSpecified = true;
                if (row["ir_retido"].ToString() != "0.00" && row["ir_retido"].ToString() != "0,00")
                {
                    valores.ValorIr = Convert.ToDecimal(row["ir_retido"].ToString());
                }
                else
                {
                    valores.ValorIr = Decimal.Zero;
                }
                valores.ValorIrSpecified = true;
                if (row["csll_retido"].ToString() != "0.00" && row["csll_retido"].ToString() != "0,00")
                {
                    valores.ValorCsll = Convert.ToDecimal(row["csll_retido"].ToString());
                }
                else
                {
                    valores.ValorCsll = Decimal.Zero;
                }
                valores.ValorCsllSpecified = true;
                // tem_iss_retido "1" gives IssRetido 1; any other value, including blank, gives 2.
                if (row["tem_iss_retido"].ToString() == "1")
                {
                    valores.IssRetido = 1;
                }
                else
                {
                    valores.IssRetido = 2;
                }
                // ValorIss is emitted only when ISS is not withheld (IssRetido 2) and
                // ValorIss_IssNet does not read as zero. When IssRetido is 1, the element is left
                // out even if the column holds a value.
                if (valores.IssRetido == 2 && row["ValorIss_IssNet"].ToString() != "0.00" && row["ValorIss_IssNet"].ToString() != "0,00")
                {
                    valores.ValorIss = Convert.ToDecimal(row["ValorIss_IssNet"].ToString());
                    valores.ValorIssSpecified = true;
                }
                // BaseCalculo repeats ValorServicos from the same valor column, and Aliquota is
                // parsed from perc_issSN. Both are always emitted, so neither column can be blank
                // without Convert.ToDecimal throwing.
                valores.BaseCalculo = Convert.ToDecimal(row["valor"].ToString());
                valores.BaseCalculoSpecified = true;
                valores.Aliquota = Convert.ToDecimal(row["perc_issSN"].ToString());
                valores.AliquotaSpecified = true;
                // ValorLiquidoNfse is omitted when valor_liq_nfse reads as zero in either dot or
                // comma form.
                if (row["valor_liq_nfse"].ToString() != "0.00" && row["valor_liq_nfse"].ToString() != "0,00")
                {
                    valores.ValorLiquidoNfse = Convert.ToDecimal(row["valor_liq_nfse"].ToString());
                    valores.ValorLiquidoNfseSpecified = true;
                }
                // Both discounts are fixed at zero and always emitted.
                valores.DescontoIncondicionado = Decimal.Zero;
                valores.DescontoIncondicionadoSpecified = true;
                valores.DescontoCondicionado = Decimal.Zero;
                valores.DescontoCondicionadoSpecified = true;

                IssNetOnline.tcIdentificacaoPrestador prestador = new IssNetOnline.tcIdentificacaoPrestador();
                infRps.Prestador = prestador;
                prestador.CpfCnpj = cnpjPrestador;
                // Unlike the batch-level InscricaoMunicipal, the per-RPS value comes from the
                // current row and is trimmed.
                prestador.InscricaoMunicipal = row["empresa_ccm"].ToString().Trim();
                IssNetOnline.tcDadosTomador tomador = new IssNetOnline.tcDadosTomador();
                infRps.Tomador = tomador;
                IssNetOnline.tcIdentificacaoTomador identTomador = new IssNetOnline.tcIdentificacaoTomador();
                tomador.IdentificacaoTomador = identTomador;
                IssNetOnline.tcCpfCnpj cpfCnpjTomador = new IssNetOnline.tcCpfCnpj();
                // A tipo_pessoa of "J", in any case because of ToUpper, gives a CNPJ padded to 14
                // digits. Anything else, including blank, is treated as a CPF padded to 11 digits,
                // so "123" becomes "00000000123".
                if (row["tipo_pessoa"].ToString().ToUpper() == "J")
                {
                    cpfCnpjTomador.ItemElementName = IssNetOnline.ItemChoiceType.Cnpj;
                    cpfCnpjTomador.Item = row["cnpj_cpf"].ToString().PadLeft(14, '0');
                }
                else
                {
                    cpfCnpjTomador.ItemElementName = IssNetOnline.ItemChoiceType.Cpf;
                    cpfCnpjTomador.Item = row["cnpj_cpf"].ToString().PadLeft(11, '0');
                }
                identTomador.CpfCnpj = cpfCnpjTomador;
                // The taker's municipal registration is optional and is set only when the trimmed
                // value is non-blank.
                if (!string.IsNullOrWhiteSpace(row["inscr_ccm"].ToString().Trim()))
                {
                    identTomador.InscricaoMunicipal = row["inscr_ccm"].ToString().Trim();
                }
                tomador.RazaoSocial = NFSeHelper.RetiraCaracteresEspeciais(row["tomador"].ToString());
                IssNetOnline.tcEndereco endereco = new IssNetOnline.tcEndereco();
                endereco.Endereco = NFSeHelper.RetiraCaracteresEspeciais(row["endereco"].ToString().Trim());
                // The optional address parts (number, complement, district) are assigned only when
                // non-blank and stay null otherwise.
                if (row["nro_end"].ToString().Trim() != string.Empty)
                {
                    endereco.Numero = row["nro_end"].ToString().Trim();
                }
                if (row["complemento"].ToString().Trim() != string.Empty)
                {
                    endereco.Complemento = NFSeHelper.RetiraCaracteresEspeciais(row["complemento"].ToString().Trim());
                }
                if (row["bairro"].ToString().Trim() != string.Empty)
                {
                    endereco.Bairro = NFSeHelper.RetiraCaracteresEspeciais(row["bairro"].ToString().Trim());
                }
                // The state is always assigned, even when the column is blank.
                endereco.Estado = NFSeHelper.RetiraCaracteresEspeciais(row["estado"].ToString().Trim());
                // A city code is written only when cidade has text, and its value is parsed from
                // cod_ibge_tomador.
                if (row["cidade"].ToString().Trim() != "")
                {
                    endereco.Cidade = Convert.ToInt32(row["cod_ibge_tomador"].ToString());
                    endereco.CidadeSpecified = true;
                }
                // In this layout the cleaned CEP is stored as an int with its own Specified flag,
                // whereas the abrasf and semfaz layouts take it as a string.
                if (row["cep"].ToString().Trim() != "")
                {
                    endereco.Cep = Convert.ToInt32(NFSeHelper.SoNumeros(row["cep"].ToString(), 8));
                    endereco.CepSpecified = true;
                }
                tomador.Endereco = endereco;
                // A Contato element is attached only when an email is present.
                if (row["email"].ToString().Trim() != string.Empty)
                {
                    IssNetOnline.tcContato contato = new IssNetOnline.tcContato();
                    contato.Email = NFSeHelper.RetiraCaracteresEspeciais(row["email"].ToString().Trim());
                    tomador.Contato = contato;
                }
            }

            // The request is serialized into a MemoryStream, the stream is rewound so that
            // XmlDocument.Load reads from the start, and the result is loaded into _Xml. This
            // loaded document is what Assinar works on and what is saved and sent.
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(IssNetOnline.EnviarLoteRpsEnvio));
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.TextWriter writer = new System.IO.StreamWriter(stream);
            serializer.Serialize(writer, envio);
            stream.Position = 0;
            _Xml = new XmlDocument();
            _Xml.Load(stream);
            writer.Close();
            // Only the LoteRps element is passed to Assinar in this layout. The abrasf and semfaz
            // builders also pass InfDeclaracaoPrestacaoServico first.
            this.Assinar(_Xml, "LoteRps", false, false);

            // GetTempPath ends with a directory separator, so appending "teste_nfe" yields a
            // subfolder of the temp directory. The folder is created on first use, and the same
            // file name is overwritten on every call.
            string DirPath = System.IO.Path.GetTempPath();
            DirPath += "teste_nfe";
            if (!Directory.Exists(DirPath))
            {
                Directory.CreateDirectory(DirPath);
            }
            // The saved file holds _Xml as Assinar left it, before RetiraCaracteresEspeciais is
            // applied to the text that is sent.
            _Xml.Save(DirPath + "\\testeIssNetOnline.xml");
            return this.EnviarXml_IssNetOnline(NFSeHelper.RetiraCaracteresEspeciais(_Xml.InnerXml.ToString()));
        }
        catch (Exception MyException)
        {
            throw new Exception(MyException.Message);
        }
    }

    /// <summary>
    /// Follows the same flow as Gerar_IssNetOnline but with the abrasf types. Each row becomes a
    /// tcDeclaracaoPrestacaoServico that wraps an InfDeclaracaoPrestacaoServico holding the RPS,
    /// tax data, provider and taker. The result is still sent through EnviarXml_IssNetOnline.
    /// </summary>
    protected string Gerar_Abrasf()
    {

        abrasf.EnviarLoteRpsEnvio envio = null;
        DataRow row = null;
        try
        {
            if (_Ds.Tables[0].Rows[0]["empresa_ccm"].ToString().Trim() == "")
            {
                throw new Exception("Inscrição municipal não encontrada");
            }

            envio = new abrasf.EnviarLoteRpsEnvio();

            _Lote = Convert.ToInt32(_Ds.Tables[0].Rows[0]["lote"].ToString());

            int quantidade = _Ds.Tables[0].Rows.Count;
            abrasf.tcLoteRps loteRps = new abrasf.tcLoteRps();
            envio.LoteRps = loteRps;
            // The lot carries an Id built from its number, so lote 57 gives "rps_57", and a fixed
            // versao of "2.00".
            loteRps.Id = "rps_" + _Lote.ToString();
            loteRps.NumeroLote = _Lote.ToString();
            loteRps.versao = "2.00";
            abrasf.tcCpfCnpj cnpjPrestador = new abrasf.tcCpfCnpj();
            cnpjPrestador.ItemElementName = abrasf.ItemChoiceType.Cnpj;
            cnpjPrestador.Item = _Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0');
            loteRps.CpfCnpj = cnpjPrestador;
            loteRps.InscricaoMunicipal = _Ds.Tables[0].Rows[0]["empresa_ccm"].ToString();
            loteRps.QuantidadeRps = quantidade;
            abrasf.tcDeclaracaoPrestacaoServico[] listaRps = new abrasf.tcDeclaracaoPrestacaoServico[quantidade];
            loteRps.ListaRps = listaRps;
            for (int indice = 0; indice < quantidade; indice++) //Popula a Lista de RPS
            {
                abrasf.tcDeclaracaoPrestacaoServico declaracao = new abrasf.tcDeclaracaoPrestacaoServico();
                listaRps[indice] = declaracao;
                row = _Ds.Tables[0].Rows[indice];
                abrasf.tcInfDeclaracaoPrestacaoServico infDeclaracao = new abrasf.tcInfDeclaracaoPrestacaoServico();
                declaracao.InfDeclaracaoPrestacaoServico = infDeclaracao;
                abrasf.tcInfRps infRps = new abrasf.tcInfRps();

                abrasf.tcIdentificacaoRps identificacao = new abrasf.tcIdentificacaoRps();
                infDeclaracao.Rps = infRps;
                // In this layout the Id sits on the declaration rather than on the RPS, and it is
                // still numbered from 1 by position.
                infDeclaracao.Id = (indice + 1).ToString();

                infRps.IdentificacaoRps = identificacao;
                identificacao.Numero = row["numero"].ToString();
                if (string.IsNullOrWhiteSpace(_RpsProcessadas))
                {
                    _RpsProcessadas = identificacao.Numero;
                }
                else
                {
                    _RpsProcessadas = _RpsProcessadas + ',' + identificacao.Numero;
                }
                identificacao.Serie = row["talao_serie"].ToString().Trim() == "" ? "1" : row["talao_serie"].ToString().Trim();
                identificacao.Tipo = 1;
                infRps.DataEmissao = Convert.ToDateTime(row["data"].ToString());
                // Competencia and DataEmissao are both parsed from the same data column, so they
                // always carry the same date.
                infDeclaracao.Competencia = Convert.ToDateTime(row["data"].ToString());
                if (row["simples"].ToString() == "1")
                {
                    infDeclaracao.OptanteSimplesNacional = 1;
                }
                else
                {
                    infDeclaracao.OptanteSimplesNacional = 2;
                }
                // IncentivoFiscal is fixed at 2 for every row.
                infDeclaracao.IncentivoFiscal = 2;
                // RegimeEspecialTributacao is set only for Simples rows: tipo_opt "1" gives 6, "0"
                // gives 1, and "2" gives 5. Any other tipo_opt, or a non-Simples row, leaves the
                // Specified flag false, so the element is omitted.
                if (row["simples"].ToString() == "1")
                {
                    if (row["tipo_opt"].ToString() == "1")
                    {
                        infDeclaracao.RegimeEspecialTributacao = 6;
                        infDeclaracao.RegimeEspecialTributacaoSpecified = true;
                    }
                    else if (row["tipo_opt"].ToString() == "0")
                    {
                        infDeclaracao.RegimeEspecialTributacao = 1;
                        infDeclaracao.RegimeEspecialTributacaoSpecified = true;
                    }
                    else if (row["tipo_opt"].ToString() == "2")
                    {
                        infDeclaracao.RegimeEspecialTributacao = 5;
                        infDeclaracao.RegimeEspecialTributacaoSpecified = true;
                    }
                }
                if (row["cancelado"].ToString() == "C")
                {
                    infRps.Status = 2;
                }
                else
                {
                    infRps.Status = 1;
                }

		        string DiscrimimacoesServicos = Recupera_Discriminacoes(row, 1, false);

                abrasf.tcDadosServico servico = new abrasf.tcDadosServico();
                infDeclaracao.Servico = servico;

		        servico.Discriminacao = NFSeHelper.RetiraCaracteresEspeciais(DiscrimimacoesServicos.Trim() == "" ? "R$" : DiscrimimacoesServicos.Trim());
                // CodigoMunicipio is the fixed value 999 here and is not taken from the row. The
                // semfaz builder reads cod_ibge instead.
                servico.CodigoMunicipio = 999;
                // The service item and tributação codes are set only when non-blank, whereas the
                // IssNetOnline builder always assigns them.
                if (row["cod_servico"].ToString().Trim() != string.Empty)
                {
                    servico.ItemListaServico = row["cod_servico"].ToString();
                }
                if (row["cod_tributacao"].ToString().Trim() != string.Empty)
                {
                    servico.CodigoTributacaoMunicipio = row["cod_tributacao"].ToString();
                }
                abrasf.tcValoresDeclaracaoServico valores = new abrasf.tcValoresDeclaracaoServico();
                servico.Valores = valores;
                // ExigibilidadeISS is fixed at 1 for every row.
                servico.ExigibilidadeISS = 1;
                valores.ValorServicos = Convert.ToDecimal(row["valor"].ToString());
                valores.ValorDeducoes = Decimal.Zero;
                valores.ValorDeducoesSpecified = true;
                // Unlike the IssNetOnline builder, the retentions are parsed straight from the row
                // with no zero check. Each column must therefore hold a number, because blank text
                // makes Convert.ToDecimal throw FormatException. Deductions and other retentions
                // are fixed at zero.
                valores.ValorPis = Convert.ToDecimal(row["pis_retido"].ToString());
                valores.ValorPisSpecified = true;
                valores.ValorCofins = Convert.ToDecimal(row["cofins_retido"].ToString());
                valores.ValorCofinsSpecified = true;
                valores.ValorInss = Convert.ToDecimal(row["inss_retido"].ToString());
                valores.ValorInssSpecified = true;
                valores.ValorIr = Convert.ToDecimal(row["ir_retido"].ToString());
                valores.ValorIrSpecified = true;
                valores.ValorCsll = Convert.ToDecimal(row["csll_retido"].ToString());
                valores.ValorCsllSpecified = true;
                valores.OutrasRetencoes = Decimal.Zero;
                valores.OutrasRetencoesSpecified = true;
                // If the condition holds, ValorIss is copied from iss_retido and IssRetido becomes
                // 1. Otherwise ValorIss stays unspecified and IssRetido is 2. In this layout
                // IssRetido sits on the service, not on the values.
                if (row["tem_iss_retido"].ToString() == "1" && row["iss_retido"].ToString() != "0. 00")
                {
                    valores.ValorIss = Convert.ToDecimal(row["iss_retido"].ToString());
                    valores.ValorIssSpecified = true;
                    servico.IssRetido = 1;
                }
                else
                {
                    servico.IssRetido = 2;
                }
                // Aliquota comes from perc_iss and is emitted only when that value does not read
                // as zero in dot or comma form.
                if (row["perc_iss"].ToString() != "0.00" && row["perc_iss"].ToString() != "0,00")
                {
                    valores.Aliquota = Convert.ToDecimal(row["perc_iss"].ToString());
                    valores.AliquotaSpecified = true;
                }
                abrasf.tcIdentificacaoPrestador prestador = new abrasf.tcIdentificacaoPrestador();
                infDeclaracao.Prestador = prestador;
                prestador.CpfCnpj = cnpjPrestador;
                // Here the per-RPS registration is taken from the row without trimming.
                prestador.InscricaoMunicipal = row["empresa_ccm"].ToString();
                abrasf.tcDadosTomador tomador = new abrasf.tcDadosTomador();
                infDeclaracao.Tomador = tomador;
                abrasf.tcIdentificacaoTomador identTomador = new abrasf.tcIdentificacaoTomador();
                tomador.IdentificacaoTomador = identTomador;
                abrasf.tcCpfCnpj cpfCnpjTomador = new abrasf.tcCpfCnpj();
                // The CPF/CNPJ choice and padding match Gerar_IssNetOnline, but this layout sets
                // no InscricaoMunicipal for the taker.
                if (row["tipo_pessoa"].ToString().ToUpper() == "J")
                {
                    cpfCnpjTomador.ItemElementName = abrasf.ItemChoiceType.Cnpj;
                    cpfCnpjTomador.Item = row["cnpj_cpf"].ToString().PadLeft(14, '0');
                }
                else
                {
                    cpfCnpjTomador.ItemElementName = abrasf.ItemChoiceType.Cpf;
                    cpfCnpjTomador.Item = row["cnpj_cpf"].ToString().PadLeft(11, '0');
                }
                identTomador.CpfCnpj = cpfCnpjTomador;
                tomador.RazaoSocial = NFSeHelper.RetiraCaracteresEspeciais( row["tomador"].ToString());
                abrasf.tcEndereco endereco = new abrasf.tcEndereco();
                endereco.Endereco = NFSeHelper.RetiraCaracteresEspeciais(row["endereco"].ToString().Trim());
                if (row["nro_end"].ToString().Trim() != string.Empty)
                {
                    endereco.Numero = row["nro_end"].ToString().Trim();
                }
                if (row["complemento"].ToString().Trim() != string.Empty)
                {
                    endereco.Complemento = NFSeHelper.RetiraCaracteresEspeciais(row["complemento"].ToString().Trim());
                }
                if (row["bairro"].ToString().Trim() != string.Empty)
                {
                    endereco.Bairro = NFSeHelper.RetiraCaracteresEspeciais(row["bairro"].ToString().Trim());
                }
                // The state goes into Uf, and the city code is written only when cod_ibge_tomador
                // itself has text.
                endereco.Uf = NFSeHelper.RetiraCaracteresEspeciais((row["estado"].ToString().Trim()));
                if (row["cod_ibge_tomador"].ToString().Trim() != "")
                {
                    endereco.CodigoMunicipio = Convert.ToInt32(row["cod_ibge_tomador"].ToString());
                    endereco.CodigoMunicipioSpecified = true;
                }
                // Cep is a string in this layout and has no Specified flag, so the SoNumeros
                // result is assigned directly.
                if (row["cep"].ToString().Trim() != "")
                {
                    endereco.Cep = NFSeHelper.SoNumeros(row["cep"].ToString(), 8);
                }
                tomador.Endereco = endereco;
                if (row["email"].ToString().Trim() != string.Empty)
                {
                    abrasf.tcContato contato = new abrasf.tcContato();
                    contato.Email = NFSeHelper.RetiraCaracteresEspeciais(row["email"].ToString().Trim());
                    tomador.Contato = contato;
                }
            }

            // Serialization into _Xml follows the same steps as in Gerar_IssNetOnline.
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(abrasf.EnviarLoteRpsEnvio));
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.TextWriter writer = new System.IO.StreamWriter(stream);
            serializer.Serialize(writer, envio);
            stream.Position = 0;
            _Xml = new XmlDocument();
            _Xml.Load(stream);
            writer.Close();
            // Assinar runs on InfDeclaracaoPrestacaoServico before LoteRps, so the LoteRps call
            // sees the document as the first call left it. Swapping the two calls would change
            // what the second call works on.
            this.Assinar(_Xml, "InfDeclaracaoPrestacaoServico", false, false);
            this.Assinar(_Xml, "LoteRps", false, false);

            string DirPath = System.IO.Path.GetTempPath();
            DirPath += "teste_nfe";
            if (!Directory.Exists(DirPath))
            {
                Directory.CreateDirectory(DirPath);
            }

            // The document is saved under its own file name in the same temp subfolder and
            // overwritten on each call.
            _Xml.Save(DirPath + "\\testeAbrasf.xml");
            // The abrasf document is handed to EnviarXml_IssNetOnline, the same sender that
            // Gerar_IssNetOnline uses.
            return this.EnviarXml_IssNetOnline(NFSeHelper.RetiraCaracteresEspeciais(_Xml.InnerXml.ToString()));
        }
        catch (Exception MyException)
        {
            throw new Exception(MyException.Message);
        }
    }
    /// <summary>
    /// Builds the synchronous semfaz request with the same row mapping as Gerar_Abrasf. It differs
    /// in three ways: the root type is EnviarLoteRpsSincronoEnvio, the service CodigoMunicipio is
    /// read from cod_ibge, and the sender is chosen by _Cod_Ibge.
    /// </summary>
    protected string Gerar_Semfaz()
    {

        semfaz.EnviarLoteRpsSincronoEnvio envio = null;
        DataRow row = null;
        try
        {
            if (_Ds.Tables[0].Rows[0]["empresa_ccm"].ToString().Trim() == "")
            {
                throw new Exception("Inscrição municipal não encontrada");
            }

            envio = new semfaz.EnviarLoteRpsSincronoEnvio();

            _Lote = Convert.ToInt32(_Ds.Tables[0].Rows[0]["lote"].ToString());

            int quantidade = _Ds.Tables[0].Rows.Count;
            semfaz.tcLoteRps loteRps = new semfaz.tcLoteRps();
            envio.LoteRps = loteRps;
            // The lot Id ("rps_" plus the number) and versao "2.00" match the abrasf layout.
            loteRps.Id = "rps_" + _Lote.ToString();
            loteRps.NumeroLote = _Lote.ToString();
            loteRps.versao = "2.00";
            semfaz.tcCpfCnpj cnpjPrestador = new semfaz.tcCpfCnpj();
            cnpjPrestador.ItemElementName = semfaz.ItemChoiceType.Cnpj;
            cnpjPrestador.Item = _Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0');
            loteRps.CpfCnpj = cnpjPrestador;
            loteRps.InscricaoMunicipal = _Ds.Tables[0].Rows[0]["empresa_ccm"].ToString();
            loteRps.QuantidadeRps = quantidade;
            semfaz.tcDeclaracaoPrestacaoServico[] listaRps = new semfaz.tcDeclaracaoPrestacaoServico[quantidade];
            loteRps.ListaRps = listaRps;
            for (int indice = 0; indice < quantidade; indice++) //Popula a Lista de RPS
            {
                semfaz.tcDeclaracaoPrestacaoServico declaracao = new semfaz.tcDeclaracaoPrestacaoServico();
                listaRps[indice] = declaracao;
                row = _Ds.Tables[0].Rows[indice];
                semfaz.tcInfDeclaracaoPrestacaoServico infDeclaracao = new semfaz.tcInfDeclaracaoPrestacaoServico();
                declaracao.InfDeclaracaoPrestacaoServico = infDeclaracao;
                semfaz.tcInfRps infRps = new semfaz.tcInfRps();

                semfaz.tcIdentificacaoRps identificacao = new semfaz.tcIdentificacaoRps();
                infDeclaracao.Rps = infRps;
                // The declaration Id is the 1-based row position, as in the other two builders.
                infDeclaracao.Id = (indice + 1).ToString();

                infRps.IdentificacaoRps = identificacao;
                identificacao.Numero = row["numero"].ToString();
                // RPS numbers are appended to the same comma-separated list that the other
                // builders use.
                if (string.IsNullOrWhiteSpace(_RpsProcessadas))
                {
                    _RpsProcessadas = identificacao.Numero;
                }
                else
                {
                    _RpsProcessadas = _RpsProcessadas + ',' + identificacao.Numero;
                }
                identificacao.Serie = row["talao_serie"].ToString().Trim() == "" ? "1" : row["talao_serie"].ToString().Trim();
                identificacao.Tipo = 1;
                infRps.DataEmissao = Convert.ToDateTime(row["data"].ToString());
                infDeclaracao.Competencia = Convert.ToDateTime(row["data"].ToString());
                if (row["simples"].ToString() == "1")
                {
                    infDeclaracao.OptanteSimplesNacional = 1;
                }
                else
                {
                    infDeclaracao.OptanteSimplesNacional = 2;
                }
                infDeclaracao.IncentivoFiscal = 2;
                // The regime mapping from tipo_opt is the same as in Gerar_Abrasf, and it applies
                // only to Simples rows; other cases leave the element omitted.
                if (row["simples"].ToString() == "1")
                {
                    if (row["tipo_opt"].ToString() == "1")
                    {
                        infDeclaracao.RegimeEspecialTributacao = 6;
                        infDeclaracao.RegimeEspecialTributacaoSpecified = true;
                    }
                    else if (row["tipo_opt"].ToString() == "0")
                    {
                        infDeclaracao.RegimeEspecialTributacao = 1;
                        infDeclaracao.RegimeEspecialTributacaoSpecified = true;
                    }
                    else if (row["tipo_opt"].ToString() == "2")
                    {
                        infDeclaracao.RegimeEspecialTributacao = 5;
                        infDeclaracao.RegimeEspecialTributacaoSpecified = true;
                    }
                }
                if (row["cancelado"].ToString() == "C")
                {
                    infRps.Status = 2;
                }
                else
                {
                    infRps.Status = 1;
                }

		        string DiscrimimacoesServicos = Recupera_Discriminacoes(row, 1, false);

		        semfaz.tcDadosServico servico = new semfaz.tcDadosServico();
		        infDeclaracao.Servico = servico;

		        servico.Discriminacao = NFSeHelper.RetiraCaracteresEspeciais((DiscrimimacoesServicos.Trim() == "" ? "R$" : DiscrimimacoesServicos.Trim()));
                // cod_ibge is read from the current row, so a blank or non-numeric value makes
                // Convert.ToInt32 throw and aborts the whole batch.
                servico.CodigoMunicipio = Convert.ToInt32(row["cod_ibge"].ToString());
                if (row["cod_servico"].ToString().Trim() != string.Empty)
                {
                    servico.ItemListaServico = row["cod_servico"].ToString();
                }
                if (row["cod_tributacao"].ToString().Trim() != string.Empty)
                {
                    servico.CodigoTributacaoMunicipio = row["cod_tributacao"].ToString();
                }
                semfaz.tcValoresDeclaracaoServico valores = new semfaz.tcValoresDeclaracaoServico();
                servico.Valores = valores;
                servico.ExigibilidadeISS = 1;
                valores.ValorServicos = Convert.ToDecimal(row["valor"].ToString());
                valores.ValorDeducoes = Decimal.Zero;
                valores.ValorDeducoesSpecified = true;
                // As in Gerar_Abrasf, the retentions are parsed without a zero check, so each
                // column must hold a number.
                valores.ValorPis = Convert.ToDecimal(row["pis_retido"].ToString());
                valores.ValorPisSpecified = true;
                valores.ValorCofins = Convert.ToDecimal(row["cofins_retido"].ToString());
                valores.ValorCofinsSpecified = true;
                valores.ValorInss = Convert.ToDecimal(row["inss_retido"].ToString());
                valores.ValorInssSpecified = true;
                valores.ValorIr = Convert.ToDecimal(row["ir_retido"].ToString());
                valores.ValorIrSpecified = true;
                valores.ValorCsll = Convert.ToDecimal(row["csll_retido"].ToString());
                valores.ValorCsllSpecified = true;
                valores.OutrasRetencoes = Decimal.Zero;
                valores.OutrasRetencoesSpecified = true;
                // If the condition holds, ValorIss is taken from iss_retido and IssRetido becomes
                // 1; otherwise IssRetido is 2 and no ValorIss is written.
                if (row["tem_iss_retido"].ToString() == "1" && row["iss_retido"].ToString() != "0. 00")
                {
                    valores.ValorIss = Convert.ToDecimal(row["iss_retido"].ToString());
                    valores.ValorIssSpecified = true;
                    servico.IssRetido = 1;
                }
                else
                {
                    servico.IssRetido = 2;
                }
                // Aliquota is emitted only when perc_iss does not read as zero.
                if (row["perc_iss"].ToString() != "0.00" && row["perc_iss"].ToString() != "0,00")
                {
                    valores.Aliquota = Convert.ToDecimal(row["perc_iss"].ToString());
                    valores.AliquotaSpecified = true;
                }
                semfaz.tcIdentificacaoPrestador prestador = new semfaz.tcIdentificacaoPrestador();
                infDeclaracao.Prestador = prestador;
                prestador.CpfCnpj = cnpjPrestador;
                prestador.InscricaoMunicipal = row["empresa_ccm"].ToString();
                semfaz.tcDadosTomador tomador = new semfaz.tcDadosTomador();
                infDeclaracao.Tomador = tomador;
                semfaz.tcIdentificacaoTomador identTomador = new semfaz.tcIdentificacaoTomador();
                tomador.IdentificacaoTomador = identTomador;
                semfaz.tcCpfCnpj cpfCnpjTomador = new semfaz.tcCpfCnpj();
                if (row["tipo_pessoa"].ToString().ToUpper() == "J")
                {
                    cpfCnpjTomador.ItemElementName = semfaz.ItemChoiceType.Cnpj;
                    cpfCnpjTomador.Item = row["cnpj_cpf"].ToString().PadLeft(14, '0');
                }
                else
                {
                    cpfCnpjTomador.ItemElementName = semfaz.ItemChoiceType.Cpf;
                    cpfCnpjTomador.Item = row["cnpj_cpf"].ToString().PadLeft(11, '0');
                }
                identTomador.CpfCnpj = cpfCnpjTomador;
                tomador.RazaoSocial = NFSeHelper.RetiraCaracteresEspeciais(row["tomador"].ToString());
                semfaz.tcEndereco endereco = new semfaz.tcEndereco();
                endereco.Endereco = NFSeHelper.RetiraCaracteresEspeciais(row["endereco"].ToString().Trim());
                if (row["nro_end"].ToString().Trim() != string.Empty)
                {
                    endereco.Numero = row["nro_end"].ToString().Trim();
                }
                if (row["complemento"].ToString().Trim() != string.Empty)
                {
                    endereco.Complemento = NFSeHelper.RetiraCaracteresEspeciais(row["complemento"].ToString().Trim());
                }
                if (row["bairro"].ToString().Trim() != string.Empty)
                {
                    endereco.Bairro = NFSeHelper.RetiraCaracteresEspeciais(row["bairro"].ToString().Trim());
                }
                endereco.Uf = NFSeHelper.RetiraCaracteresEspeciais(row["estado"].ToString().Trim()); 
                // The city code is written only when cod_ibge_tomador has text, and Cep is
                // assigned as a string with no Specified flag.
                if (row["cod_ibge_tomador"].ToString().Trim() != "")
                {
                    endereco.CodigoMunicipio = Convert.ToInt32(row["cod_ibge_tomador"].ToString());
                    endereco.CodigoMunicipioSpecified = true;
                }
                if (row["cep"].ToString().Trim() != "")
                {
                    endereco.Cep = NFSeHelper.SoNumeros(row["cep"].ToString(), 8);
                }
                tomador.Endereco = endereco;
                if (row["email"].ToString().Trim() != string.Empty)
                {
                    semfaz.tcContato contato = new semfaz.tcContato();
                    contato.Email = NFSeHelper.RetiraCaracteresEspeciais(row["email"].ToString().Trim());
                    tomador.Contato = contato;
                }
            }

            // The request is serialized with the semfaz root type; otherwise the steps match the
            // other builders.
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(semfaz.EnviarLoteRpsSincronoEnvio));
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.TextWriter writer = new System.IO.StreamWriter(stream);
            serializer.Serialize(writer, envio);
            stream.Position = 0;
            _Xml = new XmlDocument();
            _Xml.Load(stream);
            writer.Close();
            // Assinar is called in the same order as in Gerar_Abrasf, inner declarations first and
            // then LoteRps.
            this.Assinar(_Xml, "InfDeclaracaoPrestacaoServico", false, false);
            this.Assinar(_Xml, "LoteRps", false, false);

            string DirPath = System.IO.Path.GetTempPath();
            DirPath += "teste_nfe";
            if (!Directory.Exists(DirPath))
            {
                Directory.CreateDirectory(DirPath);
            }

            // The document is saved under its own file name in the shared temp subfolder before
            // the text is sent.
            _Xml.Save(DirPath + "\\testeSemfaz.xml");
            // Only a _Cod_Ibge equal to 2111300 goes to EnviarXml_SaoLuiz_MA; any other value goes
            // to EnviarXml_Semfaz. Both receive the same text from RetiraCaracteresEspeciais, and
            // their result is returned unchanged.
            if (_Cod_Ibge != 2111300) //regra para utilizar webservices diferentes
            {
                return this.EnviarXml_Semfaz(NFSeHelper.RetiraCaracteresEspeciais(_Xml.InnerXml.ToString()));
            }
            else
            {
                return this.EnviarXml_SaoLuiz_MA(NFSeHelper.RetiraCaracteresEspeciais(_Xml.InnerXml.ToString()));
            }
        }
        catch (Exception MyException)
        {
            throw new Exception(MyException.Message);
        }
    }
}
