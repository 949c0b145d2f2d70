/*
 * Builds a RegistroRequisicao for a Bradesco boleto registration from two DataRows. The boleto row
 * supplies payer data, amounts and dates. The account row supplies the beneficiary's CPF/CNPJ,
 * agency, account and issue date. GeraRequisicaoBoleto stores both rows in fields and then calls
 * the private Dados_* helpers, which read from the stored boleto row: they trim or cut text, split
 * the CEP, scale amounts to whole units and format dates as dd.MM.yyyy. Many fields are fixed
 * codes or zero/empty placeholders, and any failure surfaces as a plain Exception whose message is
 * prefixed with the method name.
 */
using System;
using System.Data;
using System.Globalization;

namespace CobrancaOnline.Bradesco
{
    public class Helpers
    {
        /// <summary>
        /// Set at the start of each GeraRequisicaoBoleto call and read by every Dados_* helper, so
        /// the helpers only work after that assignment. Concurrent calls on one instance would
        /// overwrite each other's rows.
        /// </summary>
        private DataRow dr_boleto;
        private DataRow dr_conta;
        /// <summary>
        /// Replaced by a new object on every call, so each returned request is separate from the
        /// one before.
        /// </summary>
        private RegistroRequisicao boleto_obj;

        /// <summary>
        /// A missing column, or a DBNull date or amount where one is converted, throws and is
        /// rewrapped by the catch at the end; no partly filled object is returned.
        /// </summary>
        public RegistroRequisicao GeraRequisicaoBoleto(DataRow b, DataRow cta)
        {
            boleto_obj = new RegistroRequisicao();

            dr_boleto = b;

            dr_conta = cta;

            try
            {
                // Code "2" takes the 14-digit path, split 8+4+2. Any other code, including an
                // empty one, takes the 11-digit path, split 9+2 with branch "0". Example: "123"
                // becomes "00000000000123", giving "00000000", "0001" and "23".
                if (dr_conta["tipo_inscricao_cedente"].ToString() == "2")
                {
                    string cpf_cnpj = dr_conta["inscricao_cedente"].ToString().Trim().PadLeft(14, '0');
                    boleto_obj.nuCPFCNPJ = cpf_cnpj.Substring(0, 8);
                    boleto_obj.filialCPFCNPJ = cpf_cnpj.Substring(8, 4);
                    boleto_obj.ctrlCPFCNPJ = cpf_cnpj.Substring(12, 2);
                }
                else
                {
                    // Example: "12345" padded to 11 is "00000012345", giving nuCPFCNPJ "000000123"
                    // and ctrlCPFCNPJ "45".
                    string cpf_cnpj = dr_conta["inscricao_cedente"].ToString().Trim().PadLeft(11, '0');
                    boleto_obj.nuCPFCNPJ = cpf_cnpj.Substring(0, 9);
                    boleto_obj.filialCPFCNPJ = "0";
                    boleto_obj.ctrlCPFCNPJ = cpf_cnpj.Substring(9, 2);
                }

                boleto_obj.cdTipoAcesso = "2";
                boleto_obj.clubBanco = "2269651";
                boleto_obj.cdTipoContrato = "48";
                boleto_obj.nuSequenciaContrato = "0";
                boleto_obj.idProduto = Dados_String("carteira", 2);
                // Agency and account are trimmed but not padded, then joined around seven zeros:
                // agency "1234" and account "56789" give "1234000000056789".
                boleto_obj.nuNegociacao = dr_conta["cod_agencia"].ToString().Trim() + "0000000" + dr_conta["conta_corrente"].ToString().Trim();
                boleto_obj.cdBanco = "237";
                boleto_obj.eNuSequenciaContrato = "0";
                boleto_obj.tpRegistro = "1"; //Fixo 1
                boleto_obj.cdProduto = "0";
                // Both numbers come from the same recibo column, cut to 11 and 10 characters;
                // shorter values are sent unpadded.
                boleto_obj.nuTitulo = Dados_String("recibo", 11);
                boleto_obj.nuCliente = Dados_String("recibo", 10);
                // The issue date is taken from the account row, not the boleto row; a DBNull there
                // makes Convert.ToDateTime throw.
                boleto_obj.dtEmissaoTitulo = Convert.ToDateTime(dr_conta["data_agendamento"]).ToString("dd.MM.yyyy");
                boleto_obj.dtVencimentoTitulo = Dados_Data("vencimento");
                boleto_obj.tpVencimento = "0"; //Fixo 0
                // Sent as whole digits scaled by 100, through Dados_Decimal with tamanho 2.
                boleto_obj.vlNominalTitulo = Dados_Decimal("Valor_titulo", 2);
                boleto_obj.cdEspecieTitulo = "17";
                boleto_obj.tpProtestoAutomaticoNegativacao = "0";
                boleto_obj.prazoProtestoAutomaticoNegativacao = "0";
                boleto_obj.controleParticipante = Dados_String("uso_empresa", 25);
                boleto_obj.cdPagamentoParcial = "";
                boleto_obj.qtdePagamentoParcial = "0";

                // Parametros referente ao percentual, real, data de juros, multa, desconto e bonificação.
                boleto_obj.percentualJuros = "0";

                // Convert.ToDecimal throws on DBNull, so the boleto row must hold a number in
                // vr_juros, vr_multa, vr_desconto and vr_desconto2 even when no charge applies. A
                // nonzero value sends the amount scaled by 100 with qtdeDiasJuros "1"; zero sends
                // "0" for both.
                if (Convert.ToDecimal(dr_boleto["vr_juros"]) != 0)
                {
                    boleto_obj.vlJuros = Dados_Decimal("Vr_juros", 2);
                    boleto_obj.qtdeDiasJuros = "1";
                }
                else
                {
                    boleto_obj.vlJuros = "0";
                    boleto_obj.qtdeDiasJuros = "0";
                }

                boleto_obj.percentualMulta = "0";

                // Same pattern as juros: a nonzero multa sends the scaled amount with
                // qtdeDiasMulta "1", otherwise both are "0".
                if (Convert.ToDecimal(dr_boleto["vr_multa"]) != 0)
                {
                    boleto_obj.vlMulta = Dados_Decimal("Vr_Multa", 2);
                    boleto_obj.qtdeDiasMulta = "1";
                }
                else
                {
                    boleto_obj.vlMulta = "0";
                    boleto_obj.qtdeDiasMulta = "0";
                }

                boleto_obj.percentualDesconto1 = "0";

                // A discount needs a valid data_desconto date in the boleto row. Without a
                // discount, the limit date is sent as an empty string rather than "0".
                if (Convert.ToDecimal(dr_boleto["vr_desconto"]) != 0)
                {
                    boleto_obj.vlDesconto1 = Dados_Decimal("Vr_Desconto", 2);
                    boleto_obj.dataLimiteDesconto1 = Dados_Data("data_desconto");
                }
                else
                {
                    boleto_obj.vlDesconto1 = "0";
                    boleto_obj.dataLimiteDesconto1 = "";
                }

                boleto_obj.percentualDesconto2 = "0";

                // The second discount follows the same rule as the first, reading vr_desconto2 and
                // data_desconto2.
                if (Convert.ToDecimal(dr_boleto["vr_desconto2"]) != 0)
                {
                    boleto_obj.vlDesconto2 = Dados_Decimal("vr_desconto2", 2);
                    boleto_obj.dataLimiteDesconto2 = Dados_Data("data_desconto2");
                }
                else
                {
                    boleto_obj.vlDesconto2 = "0";
                    boleto_obj.dataLimiteDesconto2 = "";
                }

                // Parametros referente ao percentual, real, data de juros, multa, desconto e bonificação.

                boleto_obj.percentualDesconto3 = "0";
                // The third discount, bonificacao, abatimento and IOF are always sent as zero,
                // with empty dates.
                boleto_obj.vlDesconto3 = "0";
                boleto_obj.dataLimiteDesconto3 = "";
                boleto_obj.prazoBonificacao = "0";
                boleto_obj.percentualBonificacao = "0";
                boleto_obj.vlBonificacao = "0";
                boleto_obj.dtLimiteBonificacao = "";
                boleto_obj.vlAbatimento = "0";
                boleto_obj.vlIOF = "0";
                boleto_obj.nomePagador = Dados_String("nome_pagador", 70);
                boleto_obj.logradouroPagador = Dados_String("endereco_pagador", 40);
                boleto_obj.nuLogradouroPagador = Dados_String("NroEnd_Pagador", 10);
                boleto_obj.complementoLogradouroPagador = Dados_String("complemento_pagador", 15);
                // The same cep_pagador value is read twice: tamanho 5 gives the first five digits
                // and 3 gives the last three.
                boleto_obj.cepPagador = Dados_Cep("cep_pagador", 5);
                boleto_obj.complementoCepPagador = Dados_Cep("cep_pagador", 3);
                boleto_obj.bairroPagador = Dados_String("bairro_pagador", 40);
                boleto_obj.municipioPagador = Dados_String("cidade_pagador", 30);
                boleto_obj.ufPagador = Dados_String("estado_pagador", 2);
                boleto_obj.cdIndCpfcnpjPagador = Dados_String("tipo_inscricao_pagador", 1);
                // Unlike the other payer fields, this one is padded to 14 digits and not cut, so a
                // longer value is sent at full length.
                boleto_obj.nuCpfcnpjPagador = dr_boleto["inscricao_pagador"].ToString().Trim().PadLeft(14, '0');
                boleto_obj.endEletronicoPagador = "";
                boleto_obj.nomeSacadorAvalista = "";
                boleto_obj.logradouroSacadorAvalista = "";
                boleto_obj.nuLogradouroSacadorAvalista = "";
                boleto_obj.complementoLogradouroSacadorAvalista = "";
                // The sacador avalista block is always blank: text fields are empty and numeric
                // ones are "0".
                boleto_obj.cepSacadorAvalista = "0";
                boleto_obj.complementoCepSacadorAvalista = "0";
                boleto_obj.bairroSacadorAvalista = "";
                boleto_obj.municipioSacadorAvalista = "";
                boleto_obj.ufSacadorAvalista = "";
                boleto_obj.cdIndCpfcnpjSacadorAvalista = "0";
                boleto_obj.nuCpfcnpjSacadorAvalista = "0";
                boleto_obj.endEletronicoSacadorAvalista = "";

                return boleto_obj;
            }
            catch (Exception ex)
            {
                // Only the message survives, prefixed with the method name. The original exception
                // is not kept as InnerException, so its type and stack trace are lost.
                throw new Exception("(GeraRequisicaoBoleto) - " + ex.Message);
            }
        }

        /// <summary>
        /// Reads a boleto column as trimmed text and cuts it to at most tamanho characters; shorter
        /// text is returned as is. DBNull becomes an empty string through ToString, and an unknown
        /// column throws.
        /// </summary>
        private string Dados_String(string coluna, int tamanho)
        {
            try
            {
                string _string = dr_boleto[coluna].ToString().Trim();

                if (_string.Length > tamanho)
                {
                    _string = _string.Substring(0, tamanho);
                }

                return _string;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Pads to 8 digits so that short CEPs still split: "1234567" becomes "01234567", giving
        /// "01234" for tamanho 5 and "567" for any other tamanho. A value longer than 8 is not cut,
        /// so the second part is its sixth to eighth characters.
        /// </summary>
        private string Dados_Cep(string coluna, int tamanho)
        {
            try
            {
                string cep = dr_boleto[coluna].ToString().Trim().PadLeft(8, '0');

                if (tamanho == 5)
                {
                    cep = cep.Substring(0, 5);
                }
                else
                {
                    cep = cep.Substring(5, 3);
                }

                return cep;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Turns a decimal into whole units scaled by 10^tamanho, e.g. 150.75 with 2 gives "15075".
        /// The scaled value is rounded to a whole number and written without separators. A value that
        /// cannot be parsed is sent as "0".
        /// </summary>
        private string Dados_Decimal(string coluna, int tamanho)
        {
            try
            {
                decimal _decimal;

                _decimal = 0;

                // Both the ToString of the row value and the parse use the current culture.
                decimal.TryParse(dr_boleto[coluna].ToString(), out _decimal);

                double raiz = Math.Pow(Convert.ToDouble(10), Convert.ToDouble(tamanho));

                // Rounds away from zero: 10.005 with tamanho 2 is 1000.5 and becomes "1001". The
                // "0" format then prints no group separator, and a negative value keeps its minus
                // sign.
                decimal valor = Math.Round(_decimal * Convert.ToDecimal(raiz), 0, MidpointRounding.AwayFromZero);

                return valor.ToString("0", CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Reads a date column from the boleto row and formats it as dd.MM.yyyy; DBNull or
        /// unparsable text throws.
        /// </summary>
        private string Dados_Data(string coluna)
        {
            try
            {
                DateTime _data;

                _data = Convert.ToDateTime(dr_boleto[coluna]);

                return _data.ToString("dd.MM.yyyy");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
