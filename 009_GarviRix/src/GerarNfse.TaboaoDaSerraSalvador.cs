/*
 * Builds NFS-e RPS batches for two municipal services from the rows of _Ds and hands them on for
 * sending. Gerar_TaboaoDaSerra fills a wsTaboaoDaSerra request with a header, one Reg20 per row
 * and a Reg90 trailer of totals, then passes that object to EnviarXml_Taboao. Gerar_Salvador
 * builds a salvador EnviarLoteRpsEnvio lot, signs its XML and posts it through WebService with
 * _Certificado. Both take the batch number and company data from the first row of table 0,
 * serialize the request into _Xml and write a copy under the temp folder. Both rewrap any
 * exception so that only its message reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.IO.IsolatedStorage;

    public partial class GerarNfse
    {
        /// <summary>
        /// Returns whatever EnviarXml_Taboao returns. Counters and sums are kept in locals across
        /// the loop over table 0 so that the Reg90 trailer can be filled after it.
        /// </summary>
        protected string Gerar_TaboaoDaSerra()
        {
            GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsIn rps_Lote = null;
            DataRow row = null;
            // Number of Reg30 entries across all notes in the batch, written to Reg90.QtdReg30.
            Int32 totalRegs30 = 0;
            // Running sum of every Reg30 TributoValor in the whole batch, not per note. It ends up
            // in Reg90.ValorTributos.
            decimal soma_tributos = 0;

            try
            {               
                // Precondition: the first row must carry a non-blank municipal registration,
                // otherwise generation stops before any request object is built.
                if (_Ds.Tables[0].Rows[0]["empresa_ccm"].ToString().Trim() == "")
                    throw new Exception("Inscrição municipal não encontrada");

                rps_Lote = new GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsIn();

                // The batch number comes from the first row and is kept in _Lote. Text that is not
                // an integer throws here.
                _Lote = Convert.ToInt32(_Ds.Tables[0].Rows[0]["lote"].ToString());

                Int32 numNotas = _Ds.Tables[0].Rows.Count;

                GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsInLogin login = new GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsInLogin();
                // Login credentials come from the company table _DtEmpresa, not from _Ds.
                login.CodigoUsuario = _DtEmpresa.Rows[0]["cod_usuario_nfe"].ToString();
                login.CodigoContribuinte = _DtEmpresa.Rows[0]["cod_contribuinte_nfe"].ToString();
                rps_Lote.Login = login;

                GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsInSDTRPS rps = new GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsInSDTRPS();
                rps_Lote.SDTRPS = rps;

                // Year and month are taken from the first row's date only and are not zero-padded,
                // so a date in March gives Mes "3".
                rps.Ano = Convert.ToDateTime(_Ds.Tables[0].Rows[0]["data"].ToString()).Year.ToString();
                rps.Mes = Convert.ToDateTime(_Ds.Tables[0].Rows[0]["data"].ToString()).Month.ToString();
                rps.CPFCNPJ = _Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0');
                // Period bounds are formatted as day/month/year with slashes.
                rps.DTIni = Convert.ToDateTime(_Ds.Tables[0].Rows[0]["data_ini"].ToString()).ToString("dd/MM/yyyy");
                rps.DTFin = Convert.ToDateTime(_Ds.Tables[0].Rows[0]["data_fin"].ToString()).ToString("dd/MM/yyyy");
                // A simples flag of "1" selects TipoTrib "4" and adds a fixed DtAdeSN. Any other
                // value gives "1" and leaves DtAdeSN unset.
                rps.TipoTrib = _Ds.Tables[0].Rows[0]["simples"].ToString() == "1" ? "4" : "1";
                if (_Ds.Tables[0].Rows[0]["simples"].ToString() == "1")
                    rps.DtAdeSN = "01/01/2000";
                // Decimals are turned to text and any dot is swapped for a comma, so 2.5 becomes
                // "2,5". Under a culture that already writes a comma, the text is left unchanged.
                rps.AlqIssSN_IP = Convert.ToDecimal(_Ds.Tables[0].Rows[0]["perc_iss"].ToString()).ToString().Replace('.',',');
                rps.Versao = "2.00";

                // One Reg20 per row of table 0. The array is sized up front and filled by index
                // inside the loop.
                GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsInSDTRPSReg20Item[] listaRegs20 = new GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsInSDTRPSReg20Item[numNotas];
                rps.Reg20 = listaRegs20;
                
                for (Int32 i = 0; i < numNotas; i++)
                {
                    GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsInSDTRPSReg20Item reg20 = new GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsInSDTRPSReg20Item();
                    listaRegs20[i] = reg20;                    
                    row = _Ds.Tables[0].Rows[i];

                    reg20.TipoNFS = "RPS";
                    reg20.NumRps = row["numero"].ToString();
                    // A blank series defaults to "1".
                    reg20.SerRps = row["talao_serie"].ToString().Trim() == "" ? "1" : row["talao_serie"].ToString().Trim();
                    reg20.DtEmi = Convert.ToDateTime(row["data"].ToString()).ToString("dd/MM/yyyy");
                    reg20.RetFonte = row["ret_fonte"].ToString();
                    reg20.CodSrv = row["cod_servico"].ToString();
                    reg20.DiscrSrv = row["descricao_servico"].ToString();
                    reg20.VlNFS = Convert.ToDecimal(row["valor"].ToString()).ToString().Replace('.', ',');
                    reg20.VlDed = Convert.ToDecimal(row["valor_deducoes"].ToString()).ToString().Replace('.', ',');
                    reg20.DiscrDed = row["discr_ded"].ToString();
                    reg20.VlBasCalc = Convert.ToDecimal(row["valor_menos_deducoes"].ToString()).ToString().Replace('.', ',');
                    reg20.AlqIss = Convert.ToDecimal(row["perc_iss"].ToString()).ToString().Replace('.', ',');
                    reg20.VlIss = Convert.ToDecimal(row["valor_iss"].ToString()).ToString().Replace('.', ',');

                    reg20.VlIssRet = Convert.ToDecimal(row["iss_retido"].ToString()).ToString().Replace('.', ',');
                    // An exact, case-sensitive "J" pads the document to 14 digits as a CNPJ. Any
                    // other value pads to 11 as a CPF, so "123" becomes "00000000123".
                    reg20.CpfCnpTom = row["tipo_pessoa"].ToString() == "J" ? row["cnpj_cpf"].ToString().PadLeft(14, '0') : row["cnpj_cpf"].ToString().PadLeft(11, '0');
                    reg20.RazSocTom = row["tomador"].ToString();
                    reg20.TipoLogtom = row["logradouro"].ToString();
                    reg20.LogTom = row["endereco"].ToString();
                    reg20.NumEndTom = row["nro_end"].ToString();
                    reg20.BairroTom = row["bairro"].ToString();
                    reg20.ComplEndTom = row["complemento"].ToString();
                    reg20.MunTom = row["cidade"].ToString();
                    reg20.SiglaUFTom = row["estado"].ToString();
                    reg20.CepTom = row["cep"].ToString();
                    reg20.Telefone = "";
                    reg20.InscricaoMunicipal = "";
                    // The place-of-service fields reuse the issuing company's address columns from
                    // the same row.
                    reg20.TipoLogLocPre = row["empresa_logradouro"].ToString();
                    reg20.LogLocPre = row["empresa_endereco"].ToString();
                    reg20.NumEndLocPre = row["empresa_nro_end"].ToString();
                    reg20.BairroLocPre = row["empresa_bairro"].ToString();
                    reg20.MunLocPre = row["empresa_cidade"].ToString();
                    reg20.SiglaUFLocpre = row["empresa_estado"].ToString();
                    reg20.CepLocPre = row["empresa_cep"].ToString();
                    reg20.ComplEndLocPre = row["empresa_complemento"].ToString();
                    reg20.Email1 = row["email_tomador"].ToString();
                    reg20.Email2 = "";
                    reg20.Email3 = "";
                    
                    // Reg30 entries are collected per note, one for each retention that is not
                    // zero.
                    List<GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsInSDTRPSReg20ItemReg30Item> listaRegs30 = new List<GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsInSDTRPSReg20ItemReg30Item>();
                    GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsInSDTRPSReg20ItemReg30Item reg30 = null;


                    //Analisa as retenções positivas
                    if (row["cofins_retido"].ToString().Replace('.', ',') != "0,00")
                    {
                        // The zero test compares text after swapping dots for commas, so only the
                        // exact "0,00" or "0.00" form is skipped. A value such as "0" or "0,000"
                        // still creates an entry.
                        reg30 = new GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsInSDTRPSReg20ItemReg30Item();
                        reg30.TributoSigla = "COFINS";
                        reg30.TributoAliquota = row["aliquota_cofins"].ToString().Replace('.', ',');
                        reg30.TributoValor = row["cofins_retido"].ToString().Replace('.', ',');
                        listaRegs30.Add(reg30);
                        // Each accepted retention is also added to the batch-wide soma_tributos.
                        soma_tributos += Convert.ToDecimal(reg30.TributoValor);
                    }
                    if (row["csll_retido"].ToString().Replace('.', ',') != "0,00")
                    {
                        reg30 = new GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsInSDTRPSReg20ItemReg30Item();
                        reg30.TributoSigla = "CSLL";
                        reg30.TributoAliquota = row["aliquota_Csll"].ToString().Replace('.', ',');
                        reg30.TributoValor = row["csll_retido"].ToString().Replace('.', ',');
                        listaRegs30.Add(reg30);
                        soma_tributos += Convert.ToDecimal(reg30.TributoValor);
                    }
                    if (row["inss_retido"].ToString().Replace('.', ',') != "0,00")
                    {
                        reg30 = new GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsInSDTRPSReg20ItemReg30Item();
                        reg30.TributoSigla = "INSS";
                        reg30.TributoAliquota = row["aliquota_Inss"].ToString().Replace('.', ',');
                        reg30.TributoValor = row["inss_retido"].ToString().Replace('.', ',');
                        listaRegs30.Add(reg30);
                        soma_tributos += Convert.ToDecimal(reg30.TributoValor);
                    }
                    if (row["ir_retido"].ToString().Replace('.', ',') != "0,00")
                    {
                        reg30 = new GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsInSDTRPSReg20ItemReg30Item();
                        reg30.TributoSigla = "IR";
                        reg30.TributoAliquota = row["aliquota_Ir"].ToString().Replace('.', ',');
                        reg30.TributoValor = row["ir_retido"].ToString().Replace('.', ',');
                        listaRegs30.Add(reg30);
                        soma_tributos += Convert.ToDecimal(reg30.TributoValor);
                    }
                    if (row["iss_retido"].ToString().Replace('.', ',') != "0,00")
                    {
                        // Retained ISS is reported here as well, with perc_iss as its rate, so it
                        // counts both in VlIssRet and in the Reg30 count and sum.
                        reg30 = new GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsInSDTRPSReg20ItemReg30Item();
                        reg30.TributoSigla = "ISS";
                        reg30.TributoAliquota = row["perc_iss"].ToString().Replace('.', ',');
                        reg30.TributoValor = row["iss_retido"].ToString().Replace('.', ',');
                        listaRegs30.Add(reg30);
                        soma_tributos += Convert.ToDecimal(reg30.TributoValor);
                    }
                    if (row["pis_retido"].ToString().Replace('.', ',') != "0,00")
                    {
                        reg30 = new GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsInSDTRPSReg20ItemReg30Item();
                        reg30.TributoSigla = "PIS";
                        reg30.TributoAliquota = row["aliquota_pis"].ToString().Replace('.', ',');
                        reg30.TributoValor = row["pis_retido"].ToString().Replace('.', ',');
                        listaRegs30.Add(reg30);
                        soma_tributos += Convert.ToDecimal(reg30.TributoValor);
                    }
                    // When a note has no retentions, listaRegs30 is empty and the note gets an
                    // empty Reg30 array.
                    totalRegs30 += listaRegs30.Count;
                    GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsInSDTRPSReg20ItemReg30Item[] listaItensFr30 = new GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsInSDTRPSReg20ItemReg30Item[listaRegs30.Count];
                    reg20.Reg30 = listaRegs30.ToArray();
                }
                GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsInSDTRPSReg90 reg90 = new GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsInSDTRPSReg90();
                rps.Reg90 = reg90;

                reg90.QtdRegNormal = numNotas.ToString();
                // Batch totals are read from the first row of table 3 rather than summed from the
                // rows handled above.
                reg90.ValorNFS = _Ds.Tables[3].Rows[0]["valor"].ToString().Replace('.', ',');
                reg90.ValorISS = _Ds.Tables[3].Rows[0]["valor_iss"].ToString().Replace('.', ',');
                reg90.ValorDed = _Ds.Tables[3].Rows[0]["valor_deducoes"].ToString().Replace('.', ',');
                reg90.ValorIssRetTom = _Ds.Tables[3].Rows[0]["iss_retido"].ToString().Replace('.', ',');
                // QtdRegNormal counts notes, while QtdReg30 counts the retention entries gathered
                // in the loop.
                reg90.QtdReg30 = totalRegs30.ToString();
                // This sum is formatted by the current culture alone; no dot-to-comma swap is
                // applied here.
                reg90.ValorTributos = soma_tributos.ToString();

                // Serializes the request object into an XmlDocument through memory. The stream is
                // rewound so that Load reads from the start, and closing the writer afterwards
                // also closes the stream.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(GarviRix.wsTaboaoDaSerra.Sdt_ProcessarpsIn));
                MemoryStream stream = new MemoryStream();
                TextWriter textWriter = new StreamWriter(stream);
                xmlSerializer.Serialize(textWriter, rps_Lote);
                stream.Position = 0;
                _Xml = new XmlDocument();
                _Xml.Load(stream);
                textWriter.Close();

                // Path.GetTempPath ends with a separator, so appending the name gives a subfolder
                // of the temp directory.
                string pasta = Path.GetTempPath();
                pasta += "teste_nfe";

                if (!Directory.Exists(pasta))
                    Directory.CreateDirectory(pasta);

                // A copy of the serialized batch is written there, replacing the previous copy on
                // each call.
                _Xml.Save(pasta + "\\testeTaboao.xml");

                // The request object itself, not _Xml, is handed to EnviarXml_Taboao.
                return EnviarXml_Taboao(rps_Lote);
            }
            catch (Exception ex)
            {
                // Only the message is carried into the new exception, so the original exception
                // type and stack trace do not reach the caller.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Builds one lot from table 0, signs it and posts it, then returns an empty string. Along
        /// the way it sets _Xml, _RpsProcessadas and _Efetuado.
        /// </summary>
        protected string Gerar_Salvador()
        {
            salvador.EnviarLoteRpsEnvio rps_Lote = null;
            DataRow row = null;
            try
            {
                if (_Ds.Tables[0].Rows[0]["empresa_ccm"].ToString().Trim() == "")
                    throw new Exception("Inscrição municipal não encontrada");

                rps_Lote = new salvador.EnviarLoteRpsEnvio();

                _Lote = Convert.ToInt32(_Ds.Tables[0].Rows[0]["lote"].ToString());

                Int32 numNotas = _Ds.Tables[0].Rows.Count;


                salvador.tcLoteRps LoteRps = new salvador.tcLoteRps();
                rps_Lote.LoteRps = LoteRps;
                // The lot id is "rps_" plus the batch number, so lot 57 gives "rps_57".
                // QuantidadeRps equals the row count.
                LoteRps.id = "rps_" + _Lote.ToString();
                LoteRps.NumeroLote = _Lote.ToString();
                LoteRps.Cnpj = _Ds.Tables[0].Rows[0]["empresa_cnpj"].ToString().PadLeft(14, '0');
                LoteRps.InscricaoMunicipal = _Ds.Tables[0].Rows[0]["empresa_ccm"].ToString();
                LoteRps.QuantidadeRps = numNotas;
                salvador.tcRps[] listaNfseRps = new salvador.tcRps[numNotas];
                LoteRps.ListaRps = listaNfseRps;
                
                for (Int32 i = 0; i < numNotas; i++)
                {
                    salvador.tcRps rps = new salvador.tcRps();
                    listaNfseRps[i] = rps;

                    row = _Ds.Tables[0].Rows[i];
                    salvador.tcInfRps infRps = new salvador.tcInfRps();
                    rps.InfRps = infRps;
                    salvador.tcIdentificacaoRps identificacaoRps = new salvador.tcIdentificacaoRps();
                    infRps.IdentificacaoRps = identificacaoRps;

                    // InfRps ids are 1-based positions within this lot, so the third row gets "3".
                    infRps.id = (i + 1).ToString();
                    identificacaoRps.Numero = row["numero"].ToString();
                    // _RpsProcessadas is extended, not reset, so numbers from earlier calls on the
                    // same instance remain. An existing "101" plus RPS 102 gives "101,102".
                    if (String.IsNullOrWhiteSpace(_RpsProcessadas))
                        _RpsProcessadas = identificacaoRps.Numero;
                    else
                        _RpsProcessadas += "," + identificacaoRps.Numero;

                    identificacaoRps.Serie = row["talao_serie"].ToString().Trim() == "" ? "1" : row["talao_serie"].ToString().Trim();
                    identificacaoRps.Tipo = 1;
                    infRps.DataEmissao = Convert.ToDateTime(row["data"].ToString());
                    // An outromunicipio of "1" selects NaturezaOperacao 1; any other value gives
                    // 2.
                    if (row["outromunicipio"].ToString() == "1")
                        infRps.NaturezaOperacao = 1;
                    else
                        infRps.NaturezaOperacao = 2;

                    if (row["simples"].ToString() == "1")
                        infRps.OptanteSimplesNacional = 1;
                    else
                        infRps.OptanteSimplesNacional = 2;

                    infRps.IncentivadorCultural = 2;

                    // For simples rows, only tipo_opt "1", "0" and "2" set a regime. Any other
                    // value leaves RegimeEspecialTributacaoSpecified false, so XmlSerializer omits
                    // the element.
                    if (row["simples"].ToString() == "1")
                    {
                        if (row["tipo_opt"].ToString() == "1")
                        {
                            infRps.RegimeEspecialTributacao = 6; // ME EPP
                            infRps.RegimeEspecialTributacaoSpecified = true;
                        }
                        else if (row["tipo_opt"].ToString() == "0")
                        {
                            infRps.RegimeEspecialTributacao = 1;
                            infRps.RegimeEspecialTributacaoSpecified = true;
                        }
                        else if (row["tipo_opt"].ToString() == "2")
                        {
                            infRps.RegimeEspecialTributacao = 5;
                            infRps.RegimeEspecialTributacaoSpecified = true;
                        }
                    }                        
                    else
                    {
                        infRps.RegimeEspecialTributacao = 1;
                        infRps.RegimeEspecialTributacaoSpecified = true;
                    }

                    // "C" marks a cancelled RPS and sends status 2; every other value is sent as
                    // 1.
                    if (row["cancelado"].ToString() == "C")
                        infRps.Status = 2;
                    else
                        infRps.Status = 1;                    

                    string discriminacao = Recupera_Discriminacoes(row, 1, false);

                    salvador.tcDadosServico servico = new salvador.tcDadosServico();
                    infRps.Servico = servico;
                    // An empty description is replaced by "R$" before special characters are
                    // stripped.
                    servico.Discriminacao = NFSeHelper.RetiraCaracteresEspeciais(discriminacao.Trim()==""? "R$" : discriminacao.Trim());
                    // cod_ibge must parse as an integer; blank or non-numeric text throws and
                    // aborts the whole lot.
                    servico.CodigoMunicipio = Convert.ToInt32(row["cod_ibge"].ToString());
                    // The optional codes are set only when non-blank. Otherwise they stay null and
                    // are left out of the XML.
                    if(row["cod_servico"].ToString().Trim()!=string.Empty)
                        servico.ItemListaServico = row["cod_servico"].ToString();
                    if (row["cod_tributacao"].ToString().Trim() != string.Empty)
                        servico.CodigoTributacaoMunicipio = row["cod_tributacao"].ToString();

                    salvador.tcValores valores = new salvador.tcValores();
                    servico.Valores = valores;
                    valores.ValorServicos = Convert.ToDecimal(row["valor"].ToString());
                    // Each federal retention is sent only when its text is not a two-decimal zero
                    // in either dot or comma form. Its Specified flag is what makes XmlSerializer
                    // write it.
                    if (row["pis_retido"].ToString() != "0.00" && row["pis_retido"].ToString() != "0,00")
                    {
                        valores.ValorPis = Convert.ToDecimal(row["pis_retido"].ToString());
                        valores.ValorPisSpecified = true;
                    }
                    if (row["cofins_retido"].ToString() != "0.00" && row["cofins_retido"].ToString() != "0,00")
                    {
                        valores.ValorCofins = Convert.ToDecimal(row["cofins_retido"].ToString());
                        valores.ValorCofinsSpecified = true;
                    }
                    if (row["inss_retido"].ToString() != "0.00" && row["inss_retido"].ToString() != "0,00")
                    {
                        valores.ValorInss = Convert.ToDecimal(row["inss_retido"].ToString());
                        valores.ValorInssSpecified = true;
                    }
                    if (row["ir_retido"].ToString() != "0.00" && row["ir_retido"].ToString() != "0,00")
                    {
                        valores.ValorIr = Convert.ToDecimal(row["ir_retido"].ToString());
                        valores.ValorIrSpecified = true;
                    }
                    if (row["csll_retido"].ToString() != "0.00" && row["csll_retido"].ToString() != "0,00")
                    {
                        valores.ValorCsll = Convert.ToDecimal(row["csll_retido"].ToString());
                        valores.ValorCsllSpecified = true;
                    }

                    // ISS retention flag: "1" maps to 1, anything else to 2.
                    if (row["tem_iss_retido"].ToString() == "1")
                        valores.IssRetido = 1;
                    else
                        valores.IssRetido = 2;

                    // ValorIss needs both the flag and a retained amount, and this zero test
                    // checks only the comma form.
                    if (row["tem_iss_retido"].ToString() == "1" && row["iss_retido"].ToString() != "0,00")
                    {
                        valores.ValorIss = Convert.ToDecimal(row["iss_retido"].ToString());
                        valores.ValorIssSpecified = true;
                    }
                    // When ISS is retained, the calculation base is the full service value taken
                    // from valor.
                    if (row["tem_iss_retido"].ToString() == "1" && row["valor"].ToString() != "0.00")
                    {
                        valores.BaseCalculo = Convert.ToDecimal(row["valor"].ToString());
                        valores.BaseCalculoSpecified = true;
                    }
                    // The rate is sent as a fraction, so a perc_iss of 5 gives 0.05. A zero text
                    // gives 0, and the element is written in every case.
                    if (row["perc_iss"].ToString() != "0.00" && row["perc_iss"].ToString() != "0,00")
                        valores.Aliquota = Convert.ToDecimal(row["perc_iss"].ToString()) / (decimal)100.00;
                    else
                        valores.Aliquota = Convert.ToDecimal("0.00");
                    valores.AliquotaSpecified = true;
                    // The net value is written only when its text is not "0.00".
                    if (row["valor_liq_nfse"].ToString() != "0.00")
                    {
                        valores.ValorLiquidoNfse = Convert.ToDecimal(row["valor_liq_nfse"].ToString());
                        valores.ValorLiquidoNfseSpecified = true;                        
                    }

                    salvador.tcIdentificacaoPrestador prestador = new salvador.tcIdentificacaoPrestador();
                    infRps.Prestador = prestador;
                    // Provider data repeats the company columns from each row.
                    prestador.Cnpj = row["empresa_cnpj"].ToString().PadLeft(14, '0');
                    prestador.InscricaoMunicipal = row["empresa_ccm"].ToString();

                    salvador.tcDadosTomador tomador = new salvador.tcDadosTomador();
                    infRps.Tomador = tomador;

                    salvador.tcIdentificacaoTomador id_tomador = new salvador.tcIdentificacaoTomador();
                    tomador.IdentificacaoTomador = id_tomador;
                    salvador.tcCpfCnpj pssoa = new salvador.tcCpfCnpj();
                    // tipo_pessoa is compared after upper-casing. "J" picks the Cnpj choice padded
                    // to 14 digits; otherwise Cpf padded to 11.
                    if (row["tipo_pessoa"].ToString().ToUpper() == "J")
                    {
                        pssoa.ItemElementName = salvador.ItemChoiceType.Cnpj;
                        pssoa.Item = row["cnpj_cpf"].ToString().PadLeft(14, '0');
                    }
                    else
                    {
                        pssoa.ItemElementName = salvador.ItemChoiceType.Cpf;
                        pssoa.Item = row["cnpj_cpf"].ToString().PadLeft(11, '0');
                    }
                    id_tomador.CpfCnpj = pssoa;

                    tomador.RazaoSocial = NFSeHelper.RetiraCaracteresEspeciais(row["tomador"].ToString());

                    salvador.tcEndereco endereco = new salvador.tcEndereco();
                    endereco.Endereco = NFSeHelper.RetiraCaracteresEspeciais(row["endereco"].ToString().Trim());
                    if(row["nro_end"].ToString().Trim()!=string.Empty)
                        endereco.Numero = row["nro_end"].ToString().Trim();
                    if (row["complemento"].ToString().Trim() != string.Empty)
                        endereco.Complemento = NFSeHelper.RetiraCaracteresEspeciais(row["complemento"].ToString().Trim());
                    if (row["bairro"].ToString().Trim() != string.Empty)
                        endereco.Bairro = NFSeHelper.RetiraCaracteresEspeciais(row["bairro"].ToString().Trim());
                    endereco.Uf = NFSeHelper.RetiraCaracteresEspeciais(row["estado"].ToString().Trim());
                    // The municipality code and CEP are optional. Their Specified flags are set
                    // only when a value is present, so the elements are omitted otherwise.
                    if(row["cod_ibge_tomador"].ToString().Trim()!="")
                    {
                        endereco.CodigoMunicipio = Convert.ToInt32(row["cod_ibge_tomador"].ToString());
                        endereco.CodigoMunicipioSpecified = true;
                    }
                    if(row["cep"].ToString().Trim()!="")
                    {
                        // The helper's output is parsed as an int, so any leading zeros are not
                        // kept in the value.
                        endereco.Cep = Convert.ToInt32(NFSeHelper.SoNumeros(row["cep"].ToString(), 8));
                        endereco.CepSpecified = true;
                    }
                    tomador.Endereco = endereco;
                    // The contact block is added only when the row has an e-mail.
                    if (row["email"].ToString().Trim() != string.Empty)
                    {
                        salvador.tcContato contato = new salvador.tcContato();
                        contato.Email = NFSeHelper.RetiraCaracteresEspeciais(row["email"].ToString().Trim());
                        tomador.Contato = contato;
                    }
                }

                // Same serialization as for Taboão: write to memory, rewind, load into _Xml, then
                // close the writer and its stream.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(salvador.EnviarLoteRpsEnvio));
                MemoryStream stream = new MemoryStream();
                TextWriter textWriter = new StreamWriter(stream);
                xmlSerializer.Serialize(textWriter, rps_Lote);
                stream.Position = 0;
                _Xml = new XmlDocument();
                _Xml.Load(stream);
                textWriter.Close();

                //Assinatura
                Assinar(_Xml, "InfRps", true, false);
                // Order matters here: InfRps is passed to Assinar before LoteRps, so when the lot
                // is processed the document already holds the result of the first call.
                Assinar(_Xml, "LoteRps", false, false);

                string pasta = Path.GetTempPath();
                pasta += "teste_nfe";

                if (!Directory.Exists(pasta))
                    Directory.CreateDirectory(pasta);

                _Xml.Save(pasta + "\\testeSalvador.xml");

                // _Efetuado is cleared before the request is made.
                _Efetuado = false;
                // WebService gets the URL from settings, the operation name, its SOAP action and
                // the certificate. Call then posts the markup of _Xml to the same URL.
                WebService ws = new WebService(global::GarviRix.Properties.Settings.Default.UrlSalvadorHomologacao, "EnviarLoteRPS",
                        "http://tempuri.org/IEnvioLoteRPS/EnviarLoteRPS", _Certificado);

                string xml_resp = ws.Call(global::GarviRix.Properties.Settings.Default.UrlSalvadorHomologacao, _Xml.InnerXml.ToString(), _Certificado);
                return "";
            }
            catch (Exception ex)
            {
                // As in Gerar_TaboaoDaSerra, only the message survives into the rethrown
                // exception.
                throw new Exception(ex.Message);
            }
        }
    }
