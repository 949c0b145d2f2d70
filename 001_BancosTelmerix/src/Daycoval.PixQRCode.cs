/*
 * Writes and reads the fixed-width, 750-character PIX charge files exchanged with the bank, and
 * turns return codes into readable text. A remittance is built by calling Header_PIX_QRCode once,
 * Detalhe_PIX_QRCode for each charge row and Trailler_PIX_QRCode last. All three append to the
 * shared _oRemessaCobranca builder, while _SequencialCobranca numbers each line and
 * _ValorTotaisLote sums the charge values for the trailer. Cedente and PIX key fields come from
 * the shared _drCobranca row, and payer and amount fields come from the row passed to each detail
 * call. On the return side, Valida_Arq_Retorno_PIX checks the first line of a stream and
 * Pega_Data_ArqRetorno_PIX pulls a date from a line. LeituraRetorno_PIX_QRCode sorts detail lines
 * into the Liquidacoes, Emissoes_Confirmadas, Emissoes_Rejeitadas and Emissoes_Canceladas tables
 * of _odsBaixa and adds one Resumo row of counts and totals.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;


namespace BancosTelmerix
{
    public partial class Daycoval : IBancos
    {

        /// <summary>
        /// Interpreta os Codigos de Retorno dos Bancos
        /// </summary>
        /// <param name="ocorrencias">Codigo Retorno</param>
        public string Descricao_Ocorrencias_Arq_Retorno(string ocorrencias)
        {
            // Builds a "|"-separated list of descriptions by consuming the input two characters
            // per pass. Each pair is matched against the fixed table below, and an unlisted pair
            // is passed through as its raw code. For example, "00AE" gives "00 - Pagamento
            // efetuado|AE - Data de pagamento alterada", and "00ZZ" gives "00 - Pagamento
            // efetuado|ZZ".
            string StrRetorno = string.Empty;
            string CodigoAchado = string.Empty;
            string CodigoAchado_Descri = string.Empty;

            // The loop stops once only blanks remain, so trailing spaces after the last code are
            // ignored. Everything else is read in pairs, so the input must be a whole number of
            // two-character codes with no leading space; a space in front would shift every pair.
            while (ocorrencias.Trim() != "")
            {
                // Codes are compared case-sensitively and without trimming, so "ae" or " A" reach
                // the final else and come back unchanged.
                CodigoAchado = ocorrencias.Substring(0, 2);

                if (CodigoAchado == "00")
                {
                    CodigoAchado_Descri = "00 - Pagamento efetuado";
                }
                else if (CodigoAchado == "AE")
                {
                    CodigoAchado_Descri = "AE - Data de pagamento alterada";
                }
                else if (CodigoAchado == "AG")
                {
                    CodigoAchado_Descri = "AG - Número do lote inválido";
                }
                else if (CodigoAchado == "AH")
                {
                    CodigoAchado_Descri = "AH - Número sequencial do registro no lote inválido";
                }
                else if (CodigoAchado == "AI")
                {
                    CodigoAchado_Descri = "AI - Produto demonstrativo de pagamento não contratado";
                }
                else if (CodigoAchado == "AJ")
                {
                    CodigoAchado_Descri = "AJ - Tipo de movimento inválido";
                }
                else if (CodigoAchado == "AL")
                {
                    CodigoAchado_Descri = "AL - Código do banco favorecido inválido";
                }
                else if (CodigoAchado == "AM")
                {
                    CodigoAchado_Descri = "AM - Agência do favorecido inválida";
                }
                else if (CodigoAchado == "AN")
                {
                    CodigoAchado_Descri = "AN - Conta corrente do favorecido inválida/Conta investimento extinta em 30/04/2011";
                }
                else if (CodigoAchado == "AO")
                {
                    CodigoAchado_Descri = "AO - Nome do favorecido inválido";
                }
                else if (CodigoAchado == "AP")
                {
                    CodigoAchado_Descri = "AP - Data/Hora de lançamento/Pagamento/Arrecadação/Apuração inválida ";
                }
                else if (CodigoAchado == "AQ")
                {
                    CodigoAchado_Descri = "AQ - Quantidade de registros maior que 999999";
                }
                else if (CodigoAchado == "AR")
                {
                    CodigoAchado_Descri = "AR - Valor arrecadado inválido";
                }
                else if (CodigoAchado == "A1")
                {
                    CodigoAchado_Descri = "A1 - código do banco daycoval inválido";
                }
                else if (CodigoAchado == "A2")
                {
                    CodigoAchado_Descri = "A2 - tipo de pagamento inválido ou indisponível";
                }
                else if (CodigoAchado == "A3")
                {
                    CodigoAchado_Descri = "A3 - forma de pagamento inválida ou indisponível";
                }
                else if (CodigoAchado == "A4")
                {
                    CodigoAchado_Descri = "A4 - tipo de pessoa inválida";
                }
                else if (CodigoAchado == "A5")
                {
                    CodigoAchado_Descri = "A5 - cod ocorrência contido num reg pertecente a um arquivo remessa";
                }
                else if (CodigoAchado == "A6")
                {
                    CodigoAchado_Descri = "A6 - agência inativa";
                }
                else if (CodigoAchado == "A7")
                {
                    CodigoAchado_Descri = "A7 - conta inativa";
                }
                else if (CodigoAchado == "A8")
                {
                    CodigoAchado_Descri = "A8 - conta paralisada";
                }
                else if (CodigoAchado == "A9")
                {
                    CodigoAchado_Descri = "A9 - conta encerrada";
                }
                else if (CodigoAchado == "B0")
                {
                    CodigoAchado_Descri = "B0 - conta bloqueada";
                }
                else if (CodigoAchado == "B1")
                {
                    CodigoAchado_Descri = "B1 - transf p/ mesma titularidade entre contas de titular diferentes";
                }
                else if (CodigoAchado == "B2")
                {
                    CodigoAchado_Descri = "B2 - transf. De conta investimento para terceiro";
                }
                else if (CodigoAchado == "B3")
                {
                    CodigoAchado_Descri = "B3 - pagamento pendente de aprovação";
                }
                else if (CodigoAchado == "B4")
                {
                    CodigoAchado_Descri = "B4 - erro no processamento";
                }
                else if (CodigoAchado == "B5")
                {
                    CodigoAchado_Descri = "B5 - recusado pelo banco";
                }
                else if (CodigoAchado == "B6")
                {
                    CodigoAchado_Descri = "B6 - cancelado pelo banco";
                }
                else if (CodigoAchado == "BC")
                {
                    CodigoAchado_Descri = "BC - Nosso número inválido";
                }
                else if (CodigoAchado == "BD")
                {
                    CodigoAchado_Descri = "BD - Pagamento agendado";
                }
                else if (CodigoAchado == "BE")
                {
                    CodigoAchado_Descri = "BE - Pagamento agendado com forma alterada para OP";
                }
                else if (CodigoAchado == "BI")
                {
                    CodigoAchado_Descri = "BI - CNPJ/CPF do favorecido no segmento B inválido";
                }
                else if (CodigoAchado == "CD")
                {
                    CodigoAchado_Descri = "CD - CNPJ/CPF informado divergente do cadastrado";
                }
                else if (CodigoAchado == "CE")
                {
                    CodigoAchado_Descri = "CE - Pagamento cancelado";
                }
                else if (CodigoAchado == "CF")
                {
                    CodigoAchado_Descri = "CF - Valor do documento inválido";
                }
                else if (CodigoAchado == "CG")
                {
                    CodigoAchado_Descri = "CG - Valor do abatimento inválido";
                }
                else if (CodigoAchado == "CH")
                {
                    CodigoAchado_Descri = "CH - Valor do desconto inválido";
                }
                else if (CodigoAchado == "CI")
                {
                    CodigoAchado_Descri = "CI - CNPJ/CPF/Identificador/Inscrição estadual inválido";
                }
                else if (CodigoAchado == "CJ")
                {
                    CodigoAchado_Descri = "CJ - Valor da multa inválido";
                }
                else if (CodigoAchado == "CK")
                {
                    CodigoAchado_Descri = "CK - Tipo de inscrição inválida";
                }
                else if (CodigoAchado == "CL")
                {
                    CodigoAchado_Descri = "CL - Valor do INSS inválido";
                }
                else if (CodigoAchado == "CM")
                {
                    CodigoAchado_Descri = "CM - Valor do COFINS inválido";
                }
                else if (CodigoAchado == "CN")
                {
                    CodigoAchado_Descri = "CN - Conta não cadastrada";
                }
                else if (CodigoAchado == "CO")
                {
                    CodigoAchado_Descri = "CO - Valor de outras entidades inválido";
                }
                else if (CodigoAchado == "CP")
                {
                    CodigoAchado_Descri = "CP - Confirmação de OP cumprida";
                }
                else if (CodigoAchado == "CQ")
                {
                    CodigoAchado_Descri = "CQ - Soma das faturas difere do pagamento";
                }
                else if (CodigoAchado == "CR")
                {
                    CodigoAchado_Descri = "CR - Valor do CSLL inválido";
                }
                else if (CodigoAchado == "CS")
                {
                    CodigoAchado_Descri = "CS - Data de vencimento da fatura inválida";
                }
                else if (CodigoAchado == "DA")
                {
                    CodigoAchado_Descri = "DA - Número de depend. salário família inválido";
                }
                else if (CodigoAchado == "DB")
                {
                    CodigoAchado_Descri = "DB - Número de horas semanais inválido";
                }
                else if (CodigoAchado == "DC")
                {
                    CodigoAchado_Descri = "DC - Salário de contribuição INSS inválido";
                }
                else if (CodigoAchado == "DD")
                {
                    CodigoAchado_Descri = "DD - Salário de contribuição FGTS inválido";
                }
                else if (CodigoAchado == "DE")
                {
                    CodigoAchado_Descri = "DE - Valor total dos proventos inválido";
                }
                else if (CodigoAchado == "DF")
                {
                    CodigoAchado_Descri = "DF - Valor total dos descontos inválido";
                }
                else if (CodigoAchado == "DG")
                {
                    CodigoAchado_Descri = "DG - Valor líquido não numérico";
                }
                else if (CodigoAchado == "DH")
                {
                    CodigoAchado_Descri = "DH - Valor líquido informado difere do calculado";
                }
                else if (CodigoAchado == "DI")
                {
                    CodigoAchado_Descri = "DI - Valor do salário-base inválido";
                }
                else if (CodigoAchado == "DJ")
                {
                    CodigoAchado_Descri = "DJ - Base de cálculo IRRF inválido";
                }
                else if (CodigoAchado == "DK")
                {
                    CodigoAchado_Descri = "DK - Base de cálculo FGTS inválida";
                }
                else if (CodigoAchado == "DL")
                {
                    CodigoAchado_Descri = "DL - Forma de pagamento incompatível com holerite";
                }
                else if (CodigoAchado == "DM")
                {
                    CodigoAchado_Descri = "DM - E-mail do favorecido inválido";
                }
                else if (CodigoAchado == "DV")
                {
                    CodigoAchado_Descri = "DV - DOC/TED devolvido pelo banco favorecido";
                }
                else if (CodigoAchado == "D0")
                {
                    CodigoAchado_Descri = "D0 - Finalidade do holerite inválida";
                }
                else if (CodigoAchado == "D1")
                {
                    CodigoAchado_Descri = "D1 - Mês de competência do holerite inválida";
                }
                else if (CodigoAchado == "D2")
                {
                    CodigoAchado_Descri = "D2 - Dia da competência do holerite inválida";
                }
                else if (CodigoAchado == "D3")
                {
                    CodigoAchado_Descri = "D3 - Centro de custo inválido";
                }
                else if (CodigoAchado == "D4")
                {
                    CodigoAchado_Descri = "D4 - Campo numérico da funcional inválido";
                }
                else if (CodigoAchado == "D5")
                {
                    CodigoAchado_Descri = "D5 - Data início de férias não numérica";
                }
                else if (CodigoAchado == "D6")
                {
                    CodigoAchado_Descri = "D6 - Data início de férias inconsistente";
                }
                else if (CodigoAchado == "D7")
                {
                    CodigoAchado_Descri = "D7 - Data fim de férias não numérica";
                }
                else if (CodigoAchado == "D8")
                {
                    CodigoAchado_Descri = "D8 - Data fim de férias inconsistente";
                }
                else if (CodigoAchado == "D9")
                {
                    CodigoAchado_Descri = "D9 - Número de dependentes IR inválido";
                }
                else if (CodigoAchado == "EM")
                {
                    CodigoAchado_Descri = "EM - Confirmação de OP emitida";
                }
                else if (CodigoAchado == "EX")
                {
                    CodigoAchado_Descri = "EX - Devolução de OP não sacada pelo favorecido";
                }
                else if (CodigoAchado == "E0")
                {
                    CodigoAchado_Descri = "E0 - Tipo de movimento holerite inválido";
                }
                else if (CodigoAchado == "E1")
                {
                    CodigoAchado_Descri = "E1 - Valor 01 do holerite/informe inválido";
                }
                else if (CodigoAchado == "E2")
                {
                    CodigoAchado_Descri = "E2 - Valor 02 do holerite/informe inválido";
                }
                else if (CodigoAchado == "E3")
                {
                    CodigoAchado_Descri = "E3 - Valor 03 do holerite/informe inválido";
                }
                else if (CodigoAchado == "E4")
                {
                    CodigoAchado_Descri = "E4 - Valor 04 do holerite/informe inválido";
                }
                else if (CodigoAchado == "IB")
                {
                    CodigoAchado_Descri = "IB - Valor do documento inválido";
                }
                else if (CodigoAchado == "IC")
                {
                    CodigoAchado_Descri = "IC - Valor do abatimento inválido";
                }
                else if (CodigoAchado == "ID")
                {
                    CodigoAchado_Descri = "ID - Valor do desconto inválido";
                }
                else if (CodigoAchado == "IE")
                {
                    CodigoAchado_Descri = "IE - Valor da mora inválido";
                }
                else if (CodigoAchado == "IF")
                {
                    CodigoAchado_Descri = "IF - Valor da multa inválido";
                }
                else if (CodigoAchado == "IG")
                {
                    CodigoAchado_Descri = "IG - Valor da dedução inválido";
                }
                else if (CodigoAchado == "IH")
                {
                    CodigoAchado_Descri = "IH - Valor do acréscimo inválido";
                }
                else if (CodigoAchado == "II")
                {
                    CodigoAchado_Descri = "II - Data de vencimento inválida";
                }
                else if (CodigoAchado == "IJ")
                {
                    CodigoAchado_Descri = "IJ - Competência/Período referência/Parcela inválida";
                }
                else if (CodigoAchado == "IK")
                {
                    CodigoAchado_Descri = "IK - Tributo não liquidável via DAYCONNECT ou não conveniado com Daycoval";
                }
                else if (CodigoAchado == "IL")
                {
                    CodigoAchado_Descri = "IL - Código de pagamento/receita inválido";
                }
                else if (CodigoAchado == "IM")
                {
                    CodigoAchado_Descri = "IM - Tipo X Forma não compatível";
                }
                else if (CodigoAchado == "IN")
                {
                    CodigoAchado_Descri = "IN - Banco/Agência não cadastrados";
                }
                else if (CodigoAchado == "IO")
                {
                    CodigoAchado_Descri = "IO - DAC/Valor/Competência/Identificador do lacre inválido";
                }
                else if (CodigoAchado == "IP")
                {
                    CodigoAchado_Descri = "IP - Dígito verificador do código de barras inválido";
                }
                else if (CodigoAchado == "IQ")
                {
                    CodigoAchado_Descri = "IQ - Dívida ativa ou número de etiqueta inválido";
                }
                else if (CodigoAchado == "IR")
                {
                    CodigoAchado_Descri = "IR - Pagamento alterado";
                }
                else if (CodigoAchado == "IS")
                {
                    CodigoAchado_Descri = "IS - Concessionária não conveniada com Daycoval";
                }
                else if (CodigoAchado == "IT")
                {
                    CodigoAchado_Descri = "IT - Valor do tributo inválido";
                }
                else if (CodigoAchado == "IU")
                {
                    CodigoAchado_Descri = "IU - Valor da receita bruta acumulada inválido";
                }
                else if (CodigoAchado == "IV")
                {
                    CodigoAchado_Descri = "IV - Número do documento origem/referência inválido";
                }
                else if (CodigoAchado == "LA")
                {
                    CodigoAchado_Descri = "LA - Data de pagamento de um lote alterada";
                }
                else if (CodigoAchado == "LC")
                {
                    CodigoAchado_Descri = "LC - Lote de pagamentos cancelado";
                }
                else if (CodigoAchado == "NA")
                {
                    CodigoAchado_Descri = "NA - Pagamento cancelado por falta de autorização";
                }
                else if (CodigoAchado == "NR")
                {
                    CodigoAchado_Descri = "NR - Operação não realizada";
                }
                else if (CodigoAchado == "RJ")
                {
                    CodigoAchado_Descri = "RJ - Registro rejeitado";
                }
                else if (CodigoAchado == "SS")
                {
                    CodigoAchado_Descri = "SS - Pagamento cancelado por insuficiência de saldo/limite diário de pagamento";
                }
                else if (CodigoAchado == "TA")
                {
                    CodigoAchado_Descri = "TA - Lote não aceito - Totais do lote com diferença";
                }
                else if (CodigoAchado == "TI")
                {
                    CodigoAchado_Descri = "TI - Titularidade inválida";
                }
                else
                {
                    // An unlisted code is kept verbatim, so the caller still sees which code
                    // arrived even without a description.
                    CodigoAchado_Descri = CodigoAchado;
                }
                // The first description is taken as is and later ones are prefixed with "|", so
                // the result never starts or ends with a separator. An input of only blanks
                // returns an empty string.
                if (StrRetorno == "")
                {
                    StrRetorno = CodigoAchado_Descri;
                }
                else
                {
                    StrRetorno = StrRetorno + "|" + CodigoAchado_Descri;
                }
                // Dropping the two characters just read is what moves the loop forward; without it
                // the same pair would be read forever.
                ocorrencias = ocorrencias.Remove(0, 2);
            }
            return StrRetorno;
        }
        /// <summary>
        /// Header de Arquivo PIX QR Code
        /// </summary>
        private void Header_PIX_QRCode()
        {
            // Every field below is padded to a fixed width, and the widths add up to 750
            // characters, the line size the return reader expects. PadLeft and PadRight never cut
            // text, so a value longer than its width pushes every later field to the right.
            try
            {
                // Restarting the counter at 1 makes the header record number one.
                // Detalhe_PIX_QRCode and Trailler_PIX_QRCode then increment it, so they must be
                // called after this method. Nothing here resets _ValorTotaisLote.
                this._SequencialCobranca = 1;

                // The receiving key is written as stored, except that key type 01 gets a leading
                // plus sign. The type is left-padded to two digits before the comparison, so a
                // stored 1 also counts as 01.
                string chave_aux = _drCobranca["chave_pix"].ToString();
                //NUMERO DO TELEFONE COM CODIGO DO PAIS
                if (_drCobranca["tipo_chave_pix"].ToString().PadLeft(2, '0') == "01")
                {
                    chave_aux = "+" + chave_aux;
                }

                //01 - FIXO 
                this._oRemessaCobranca.Append("0");
                //02 - FIXO
                this._oRemessaCobranca.Append("1");
                //03 até 09 - FIXO 
                this._oRemessaCobranca.Append("REMESSA");
                //10 até 11 - FIXO 
                this._oRemessaCobranca.Append("02");
                //13 até 27 - Produto
                this._oRemessaCobranca.Append("PIX".PadRight(15, ' '));
                //028 até 035 - ISPB do recebedor.
                this._oRemessaCobranca.Append(_drCobranca["ISPB_recebedor"].ToString().Trim().PadRight(8, ' '));
                //036 até 037 - Tipo de inscrição do cedente. 
                this._oRemessaCobranca.Append(_drCobranca["tipo_inscricao_cedente"].ToString().Trim().PadLeft(2, '0'));
                //038 até 051 -  Inscrição do cedente
                this._oRemessaCobranca.Append(_drCobranca["inscricao_cedente"].ToString().Trim().PadLeft(14, '0'));
                //052 até 055 - Agência do cedente.
                this._oRemessaCobranca.Append(_drCobranca["agencia_cedente"].ToString().Trim().PadLeft(4, '0'));
                //056 até 075 - Conta do cedente.
                this._oRemessaCobranca.Append(_drCobranca["conta_corrente"].ToString().Trim().PadLeft(20, '0'));
                //076 até 079 - Tipo de conta.
                this._oRemessaCobranca.Append("CACC");
                //080 até 156 - Chave do recebedor.
                this._oRemessaCobranca.Append(chave_aux.Trim().PadRight(77, ' '));
                //158 até 165 - Data de envio do arquivo.
                this._oRemessaCobranca.Append(Convert.ToDateTime(_drCobranca["data_gravacao"]).ToString("yyyyMMdd"));
                //166 até 195 - Nome da Empresa de Soft
                this._oRemessaCobranca.Append("".PadRight(30, ' '));
                //196 até 215 - Versão do Sist. do Cedente
                this._oRemessaCobranca.Append("".PadRight(20, ' '));
                //216 até 743 - Brancos.
                this._oRemessaCobranca.Append("".PadRight(528, ' '));
                //744 até 746 - Versão do layout de arquivo remessa       
                this._oRemessaCobranca.Append("001");
                //747 até 750 - Numero Sequenciail do Registro 
                this._oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a new plain Exception carrying only the original
                // message, so the caller sees the text but not the original exception type or
                // stack.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Detalhe de Lote Pix
        /// </summary>
        private void Detalhe_PIX_QRCode(DataRow oRecs)
        {
            // Writes one detail line per charge after the header. Cedente, account and key fields
            // come from the shared _drCobranca row, while due date, amounts and payer come from
            // oRecs. The field widths add up to 750 characters and the line ends with the
            // six-digit sequence number. The movement code is read from _drCobranca, so every
            // detail in one file carries the same code.
            try
            {
                // Each detail takes the next sequence number after the header or the previous
                // detail. Its value is added to the running total that Trailler_PIX_QRCode writes.
                this._SequencialCobranca++;
                // Vr_titulo must hold a value, because Convert.ToDecimal does not accept DBNull.
                this._ValorTotaisLote = this._ValorTotaisLote + Convert.ToDecimal(oRecs["Vr_titulo"]);


                // Interest, fine and discount each produce a date and a 17-digit amount. A zero
                // amount writes eight zeros for the date and seventeen zeros for the value, so the
                // fields keep their width.
                string Datajuros, Valorjuros;
                if (Convert.ToDecimal(oRecs["vr_juros"]) != 0)
                {
                    // Interest uses the charge's due date as its limit date.
                    Datajuros = Convert.ToDateTime(oRecs["vencimento"]).ToString("yyyyMMdd");
                    // The amount becomes digits by deleting the comma from its text form. Under a
                    // culture with a comma decimal separator, 12.50 prints as 12,50 and becomes
                    // 00000000000001250. How many decimal places the stored decimal carries
                    // decides how many digits follow.
                    Valorjuros = oRecs["vr_juros"].ToString().Replace(",", "").PadLeft(17, '0');
                }
                else 
                {
                    Datajuros = "00000000";
                    Valorjuros = "0".PadLeft(17,'0');
                }

                string Datamulta, Valormulta;
                // Same rule as interest: a nonzero fine is dated with the due date and written
                // without its comma.
                if (Convert.ToDecimal(oRecs["vr_multa"]) != 0)
                {
                    Datamulta = Convert.ToDateTime(oRecs["vencimento"]).ToString("yyyyMMdd");
                    Valormulta = oRecs["vr_multa"].ToString().Replace(",", "").PadLeft(17, '0');
                }
                else
                {
                    Datamulta = "00000000";
                    Valormulta = "0".PadLeft(17, '0'); ;
                }


                string DataDesconto, ValorDesconto;

                // Kept in a variable because the offer branch below replaces it with the insurance
                // offer value.
                decimal ValorDescontoAux = Convert.ToDecimal(oRecs["vr_desconto"]);

                // A discount on the charge itself takes priority. Only when it is zero does an
                // insurance offer fill the discount fields, and only when the offer value is
                // nonzero and both that value and data_limite_oferta are present.
                if (ValorDescontoAux != 0)
                {
                    // Unlike interest and fine, the discount is dated with data_desconto rather
                    // than the due date.
                    DataDesconto = Convert.ToDateTime(oRecs["data_desconto"]).ToString("yyyyMMdd");
                    ValorDesconto = oRecs["vr_desconto"].ToString().Replace(",", "").PadLeft(17, '0');
                }
                else if (!Convert.IsDBNull(oRecs["vr_oferta_seguro"]) && Convert.ToDecimal(oRecs["vr_oferta_seguro"]) != 0 && !Convert.IsDBNull(oRecs["data_limite_oferta"]))  //Oferta
                {
                    // The offer's limit date and value are written into the discount date and
                    // discount value fields.
                    DataDesconto = Convert.ToDateTime(oRecs["data_limite_oferta"]).ToString("yyyyMMdd");
                    ValorDescontoAux = !Convert.IsDBNull(oRecs["vr_oferta_seguro"]) ? Convert.ToDecimal(oRecs["vr_oferta_seguro"]) : Convert.ToDecimal(0);
                    ValorDesconto = ValorDescontoAux.ToString().Replace(",", "").PadLeft(17, '0');
                }
                else
                {
                    // With neither a discount nor a complete offer, both discount fields are
                    // zero-filled.
                    DataDesconto = "00000000";
                    ValorDesconto = "0".PadLeft(17,'0');
                }

                decimal Tempo = 0;

                if (Convert.ToInt32(oRecs["prazo_pagto"]) > 0)
                {
                    Tempo = (86400 * Convert.ToInt32(oRecs["prazo_pagto"]));
                }

                // The key is rebuilt exactly as in the header, with a plus sign for type 01, so
                // both record types carry the same key field. Further down, the identifier is
                // left-padded with zeros to 26 and then right-padded with blanks to 35, so 123
                // becomes 23 zeros, 123 and nine blanks. Payer fields are padded but neither
                // trimmed nor cut, so they must fit their widths.
                string chave_aux = _drCobranca["chave_pix"].ToString();
                //NUMERO DO TELEFONE COM CODIGO DO PAIS
                if (_drCobranca["tipo_chave_pix"].ToString().PadLeft(2, '0') == "01")
                {
                    chave_aux = "+" + chave_aux;
                }


                //01 - FIXO 
                this._oRemessaCobranca.Append("1");
                //03 até 04 - Tipo de Inscrição do Cedente
                this._oRemessaCobranca.Append(_drCobranca["tipo_inscricao_cedente"].ToString().Trim().PadLeft(2, '0'));
                //05 até 18 - Inscrição do Cedente.
                this._oRemessaCobranca.Append(_drCobranca["inscricao_cedente"].ToString().Trim().PadLeft(14, '0'));
                //19 até 22 - Agência do Cedente.       
                this._oRemessaCobranca.Append(_drCobranca["agencia_cedente"].ToString().Trim().PadLeft(4, '0'));
                //23 até 42 - Conta Corrente do Cedente.
                this._oRemessaCobranca.Append(_drCobranca["conta_corrente"].ToString().Trim().PadLeft(20, '0'));
                //43 até 46 - Tipo da conta do Cedente
                this._oRemessaCobranca.Append(_drCobranca["tipo_conta"].ToString().Trim().PadRight(4, ' '));
                //47 até 123 - Chave do Recebedor
                this._oRemessaCobranca.Append(chave_aux.Trim().PadRight(77, ' '));
                //124 até 125 - Identificador do Lote de Cobrança
                this._oRemessaCobranca.Append("2");
                //126 até 127 - Código de movimento 01-Incluir / 02-Alterar / 03-Excluir.
                this._oRemessaCobranca.Append(_drCobranca["cod_ocorrencia"].ToString().PadLeft(2, '0'));
                //128 até 162 - Identificador da Cobrança no Sistema do Cedente
                this._oRemessaCobranca.Append(oRecs["identificador"].ToString().PadLeft(26, '0').PadRight(35,' '));
                //163 até 177 - Nosso número na Cobrança
                this._oRemessaCobranca.Append("".PadLeft(15, '0'));
                //178 até 185 - Vencimento PIX
                this._oRemessaCobranca.Append(Convert.ToDateTime(oRecs["vencimento"]).ToString("yyyyMMdd"));
                //186 - Modalidade do Vencimento do PIX
                this._oRemessaCobranca.Append("N");
                //187 até 203 - Valor Original do PIX
                this._oRemessaCobranca.Append(oRecs["Vr_titulo"].ToString().Replace(",", "").PadLeft(17, '0'));
                //Valor de Juros.
                this._oRemessaCobranca.Append(Valorjuros);
                //Valor da multa. 
                this._oRemessaCobranca.Append(Valormulta);
                //Valor de Desconto
                this._oRemessaCobranca.Append(ValorDesconto);
                //Flag. Pag= "S" ou nao = "N"
                this._oRemessaCobranca.Append("N");
                //Tipo de inscrição do pagador
                this._oRemessaCobranca.Append(oRecs["tipo_inscricao_pagador"].ToString().PadLeft(2, '0'));
                //Inscrição do Pagador (CPF ou CNPJ)
                this._oRemessaCobranca.Append(oRecs["Inscricao_pagador"].ToString().PadLeft(14, '0'));
                //Razão Social ou Nome do Pagador
                this._oRemessaCobranca.Append(oRecs["nome_pagador"].ToString().PadRight(140, ' '));
                //Endereço do Pagador - Opcional
                this._oRemessaCobranca.Append("".PadRight(140, ' '));
                //Tipo de inscrição do beneficiario
                this._oRemessaCobranca.Append(" ");
                //Numero Inscrição Beneficiario
                this._oRemessaCobranca.Append("".PadRight(20, ' '));
                //Nome do Terceiro Beneficiario
                this._oRemessaCobranca.Append("".PadRight(150, ' '));
                //Data limite para recebimento de Juros
                this._oRemessaCobranca.Append(Datajuros);
                //Data limite para recebimento da multa.
                this._oRemessaCobranca.Append(Datamulta);
                //Data limite para Desconto
                this._oRemessaCobranca.Append(DataDesconto);
                //745 até 750 - Numero Sequenciail do Registro 
                this._oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));
            }
            catch (Exception ex)
            {
                // As in the header, the error is rethrown with only its message.
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// Trailler de Lote Pix QR Code
        /// </summary>
        private void Trailler_PIX_QRCode()
        {
            // Closes the file with a 750-character line made of a 9, 711 blanks, the summed charge
            // values, the record count and the sequence number. It must run after all details,
            // because it reads the total and counter they built. The total is formatted like
            // detail amounts, by dropping the comma.
            try
            {
                // The trailer counts itself, so the quantity includes the header, the details and
                // the trailer. A header plus three details leaves the counter at 4, this makes it
                // 5, and 5 is written both as the 15-digit quantity and as the six-digit sequence.
                this._SequencialCobranca++;
                //01 - FIXO 
                this._oRemessaCobranca.Append("9");
                //Brancos
                this._oRemessaCobranca.Append("".PadRight(711, ' '));
                //713 até 729 - Valor total do lote
                this._oRemessaCobranca.Append(this._ValorTotaisLote.ToString().Replace(",", "").PadLeft(17, '0'));
                //730 até 744 - Quantidade de Registros
                this._oRemessaCobranca.Append(this._SequencialCobranca.ToString().PadLeft(15, '0'));
                //745 até 750 - Numero Sequenciail do Registro 
                this._oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));
            }
            catch (Exception ex)
            {
                // The error is rethrown with only its message, as in the other writers.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Valida se o arquivo é PIX e se é no layout implementado 
        /// </summary>
        /// <param name="oArquivo"></param>
        /// <returns></returns>
        public bool Valida_Arq_Retorno_PIX(Stream oArquivo)
        {

            // Returns false with a message in _ErroValidacaoRetorno when the layout or file type
            // does not match, and true otherwise. The decision depends on _Tamanho_Linha, which
            // this method reads but does not set.
            try
            {
                //Rebobina o Stream
                oArquivo.Position = 0;
                //le a primeira linha
                StreamReader oLeitorArquivo = new StreamReader(oArquivo);
                // Only the first line is read. The stream must allow seeking because Position is
                // set first. The reader buffers ahead, so afterwards the stream's position is not
                // at the start of the second line.
                string linha = oLeitorArquivo.ReadLine();

                // For the 750 layout, the first line must hold RETORNO at indexes 2 to 8 and 02 at
                // indexes 9 and 10. These are the spots where the remittance header writes REMESSA
                // and 02.
                if (this._Tamanho_Linha == 750)
                {
                    if (linha.Substring(2, 7) != "RETORNO" || linha.Substring(9, 2) != "02")
                    {
                        _ErroValidacaoRetorno = "O arquivo informado não é do tipo retorno de cobrança PIX";
                        return false;
                    }
                }

                // Any other line size is rejected with the layout message. The type check above
                // runs only for 750, so a file of another size never reaches it.
                if (this._Tamanho_Linha != 750)
                {
                    _ErroValidacaoRetorno = "O arquivo informado não corresponde ao layout de 750 posições implementado";
                    return false;
                }

                // Reached only when the line size is 750 and the first line names a PIX return
                // file.
                return true;
            }
            catch (Exception ex)
            {
                // Rethrown with only the message, so the caller loses the original exception type.
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// Dentro do Arquivo de Retorno pega a Data de Processamento
        /// </summary>
        public DateTime? Pega_Data_ArqRetorno_PIX(string linha)
        {
            // Stays null unless the line size is 750.
            DateTime? Data_Arquivo = null;

            if (this._Tamanho_Linha == 750)
            {
                // The yyyyMMdd field at index 155, where the remittance header also writes its
                // date, is rearranged into day/month/year text before parsing. Convert.ToDateTime
                // parses it with the current culture, so the result relies on a culture that reads
                // the day first.
                Data_Arquivo = Convert.ToDateTime(linha.Substring(161, 2) + "/" + linha.Substring(159, 2) + "/" + linha.Substring(155, 4));
            }
            return Data_Arquivo;
        }


        /// <summary>
        /// Realiza a leitura do Stream que está o Arquivo 
        /// </summary>
        /// <param name="oArquivo">StreamReader</param>
        public DataSet LeituraRetorno_PIX_QRCode(StringBuilder oArquivo)
        {
            string linha = string.Empty;
            string Tipo_Registro = string.Empty;
            // Counts every line read, so that the exception message can report how far parsing
            // got.
            int Seq_Linha = 0;
            int Seq_Registro = 0;
            // Counts every detail line, whatever its movement type.
            int Qtd_a_processar = 0;

            string Chave_PIX = string.Empty;
            string Chave_Emissao = string.Empty;
            string Agencia_Cedente = string.Empty;
            string TXID = string.Empty;

            // Scratch strings for rejection and cancellation text. _01 holds the current
            // three-character code, _02 its labelled text, _03 the looked-up description, _04 the
            // joined result and _05 the cancellation label.
            string Ocorrencias = string.Empty;
            string Ocorrencias_01 = string.Empty;
            string Ocorrencias_02 = string.Empty;
            string Ocorrencias_03 = string.Empty;
            string Ocorrencias_04 = string.Empty;
            string Ocorrencias_05 = string.Empty;

            DateTime? Data_Liquidacao = null;
            decimal Valor_Original = 0;
            decimal Valor_Recebido = 0;
            decimal Valor_Tarifa = 0;
            decimal Valor_Desconto = 0;
            decimal Valor_Infracao = 0;

            // The _2, _6 and _C counters follow movement types 02, 06 and 07 to 09, while the _4
            // pair counts type 03 rejections.
            int Qte_Mov_Tipo_2 = 0;
            int Qte_Mov_Tipo_4 = 0;
            int Qte_Mov_Tipo_6 = 0;
            int Qte_Mov_Tipo_C = 0;

            decimal Vlr_Mov_Tipo_2 = 0;
            decimal Vlr_Mov_Tipo_4 = 0;
            decimal Vlr_Mov_Tipo_6 = 0;
            decimal Vlr_Mov_Tipo_C = 0;

            // Sums the tariff of every detail line, including types that add no table row.
            decimal Vlr_Total_Tarifas = 0;

            // Rows are appended to tables already present in _odsBaixa, which this method neither
            // creates nor clears. Rows.Add fills columns by position, so each argument list below
            // must match its table's column order.
            DataTable oDtLiquidados = _odsBaixa.Tables["Liquidacoes"];
            DataTable oDtCobrancaRegistrada = _odsBaixa.Tables["Emissoes_Confirmadas"];
            DataTable oDtCobrancaOcorrencias = _odsBaixa.Tables["Emissoes_Rejeitadas"];
            DataTable oDtCanceladosrecebimentos = _odsBaixa.Tables["Emissoes_Canceladas"];
            DataTable oDtResumo = _odsBaixa.Tables["Resumo"];

            try
            {
                // Works on a copy of the builder's text, so the caller's StringBuilder is left
                // unchanged.
                TextReader tr = new StringReader(oArquivo.ToString());
                // Built once per call and used for every rejection code lookup.
                Dictionary<string, string> oCodigos_Retorno = oCorrencias_PIX_QRCode();

                while ((linha = tr.ReadLine()) != null)
                {
                    Seq_Linha = Seq_Linha + 1;

                    // The first line shorter than 750 characters ends the whole read, so anything
                    // after it, including later full-length lines, is skipped.
                    if (linha.Length < 750)
                    {
                        break;
                    }
                    //- Header de Arquivo
                    if (linha.Substring(0, 1) == "0")
                    {
                        // The 20 characters at index 163 become the PIX key stored with every
                        // later 06 liquidation row. A detail line read before any header gets an
                        // empty key.
                        Chave_PIX = linha.Substring(163, 20).Trim();
                        continue;
                    }

                    //- Detalhe
                    if (linha.Substring(0, 1) == "1")
                    {
                        // Two characters at index 131 give the movement type that selects the
                        // branch below.
                        Tipo_Registro = linha.Substring(131, 2);

                        Qtd_a_processar = Qtd_a_processar + 1;


                        // Numeric fields are reset first and parsed only when not blank, so a
                        // blank field yields zero instead of a conversion failure.
                        Seq_Registro = 0;
                        if (!String.IsNullOrWhiteSpace(linha.Substring(159, 8).Trim()))
                        {
                            Seq_Registro = Convert.ToInt32(linha.Substring(159, 8));
                        }

                        Valor_Original = 0;
                        if(!String.IsNullOrWhiteSpace(linha.Substring(199, 17).Trim()))
                        {
                            // Amounts carry two implied decimals: 00000000000012345 becomes 12345
                            // / 100 = 123.45.
                            Valor_Original = Convert.ToDecimal(linha.Substring(199, 17))/100;
                        }

                        Valor_Tarifa = 0;
                        if (!String.IsNullOrWhiteSpace(linha.Substring(301, 17).Trim()))
                        {
                            Valor_Tarifa = Convert.ToDecimal(linha.Substring(301, 17)) / 100;
                        }
                        // Added before the type check, so tariffs from every movement type count
                        // toward the summary.
                        Vlr_Total_Tarifas += Valor_Tarifa;

                        //Tipo 02 - Movimento de Confirmação de Registro
                        if (Tipo_Registro == "02")
                        {
                            // Type 02 adds only to the counters; it gets no table row here.
                            Qte_Mov_Tipo_2 = Qte_Mov_Tipo_2 + 1;
                            Vlr_Mov_Tipo_2 += Valor_Original;
                        }
                        else if (Tipo_Registro == "03") // Movimento de Rejeição (Error)
                        {
                            // Type 03 is tallied in the _4 counters and produces one row in
                            // Emissoes_Rejeitadas.
                            Qte_Mov_Tipo_4 = Qte_Mov_Tipo_4 + 1;
                            Vlr_Mov_Tipo_4 += Valor_Original;

                            // Cleared for each rejected line so nothing carries over from the
                            // previous one.
                            Ocorrencias = string.Empty;
                            Ocorrencias_01 = string.Empty;
                            Ocorrencias_02 = string.Empty;
                            Ocorrencias_03 = string.Empty;
                            Ocorrencias_04 = string.Empty;
                            Ocorrencias_05 = string.Empty;
                            Chave_Emissao = string.Empty;

                            // Up to 30 characters at index 667, trimmed, hold the rejection codes.
                            Ocorrencias = linha.Substring(667, 30).Trim();

                            // Reads the field three characters at a time. Padding to three keeps a
                            // short tail from making Substring or Remove fail, so a leftover D is
                            // looked up as D followed by two blanks. Each code maps to its
                            // dictionary text or to a fallback message, and each result is
                            // appended after a " | " separator.
                            while (Ocorrencias != "")
                            {
                                Ocorrencias_01 = Ocorrencias.PadRight(3, ' ').Substring(0, 3);
                                Ocorrencias_02 = string.Empty;
                                if (oCodigos_Retorno.TryGetValue(Ocorrencias_01, out Ocorrencias_03))
                                {
                                    Ocorrencias_02 = Ocorrencias_01 + " - " + Ocorrencias_03;
                                }
                                else
                                {
                                    Ocorrencias_02 = Ocorrencias_01 + " - Ocorrência não identificada para este código - Verifique junto ao banco ";
                                }

                                Ocorrencias_04 = Ocorrencias_04 + " | " + Ocorrencias_02;
                                Ocorrencias = Ocorrencias.PadRight(3, ' ').Remove(0, 3);
                            }

                            // Reloaded because the loop consumed the field; the row stores both
                            // the raw codes and the described text.
                            Ocorrencias = linha.Substring(667, 30).Trim();
                            // If the field is blank, the loop never runs and the text stays
                            // empty.
                            Ocorrencias_04 = Ocorrencias_04 == "" ? "" : Ocorrencias_04.Remove(0, 3);

                            // default passes null for the first column, which this method does not
                            // fill.
                            oDtCobrancaOcorrencias.Rows.Add
                                (default
                                , Seq_Registro
                                , Ocorrencias
                                , Ocorrencias_04);

                        }
                        else if (Tipo_Registro == "06") //Tipo 06 - Cobrança Baixada por Pagamento na Conta do PIX
                        {
                            // Type 06 is a charge settled by payment and produces one Liquidacoes
                            // row.
                            Qte_Mov_Tipo_6 = Qte_Mov_Tipo_6 + 1;
                            Vlr_Mov_Tipo_6 += Valor_Original;


                            Data_Liquidacao = null;
                            if (!String.IsNullOrWhiteSpace(linha.Substring(133, 8).Trim()))
                            {
                                // The yyyyMMdd field at index 133 is rebuilt as day/month/year
                                // before parsing, the same way as the file date.
                                Data_Liquidacao = Convert.ToDateTime(linha.Substring(139, 2) + "/" + linha.Substring(137, 2) + "/" + linha.Substring(133, 4));
                            }

                            // The received value, discount and infraction amount follow the same
                            // two-implied-decimal rule and default to zero when blank.
                            Valor_Recebido = 0;
                            if (!String.IsNullOrWhiteSpace(linha.Substring(216, 17).Trim()))
                            {
                                Valor_Recebido = Convert.ToDecimal(linha.Substring(216, 17)) / 100;
                            }

                            Valor_Desconto = 0;
                            if (!String.IsNullOrWhiteSpace(linha.Substring(233, 17).Trim()))
                            {
                                Valor_Desconto = Convert.ToDecimal(linha.Substring(233, 17)) / 100;
                            }

                            Valor_Infracao = 0;
                            if (!String.IsNullOrWhiteSpace(linha.Substring(250, 17).Trim()))
                            {
                                Valor_Infracao = Convert.ToDecimal(linha.Substring(250, 17)) / 100;
                            }


                            // Ten characters at index 39 are stored as TXID, and four at index 25
                            // as the cedente agency.
                            TXID = linha.Substring(39,10).Trim();
                            Agencia_Cedente = linha.Substring(25,4).Trim();

                            // Data_Liquidacao fills two columns and the third column is always 0.
                            // The row is tagged with type 06 and the text RECEBIMENTO.
                            oDtLiquidados.Rows.Add
                                (default
                                , default
                                , 0
                                , default
                                , Seq_Registro
                                , Valor_Original
                                , Valor_Infracao
                                , default
                                , Valor_Desconto
                                , Valor_Recebido
                                , Valor_Tarifa
                                , Data_Liquidacao
                                , Data_Liquidacao
                                , TXID
                                , Chave_PIX
                                , Agencia_Cedente
                                , "06"
                                , "RECEBIMENTO");

                        }
                        else if ("07,08,09".Contains(Tipo_Registro))
                        {
                            // Types 07, 08 and 09 share one counter pair and become
                            // Emissoes_Canceladas rows labelled by the switch below.
                            Qte_Mov_Tipo_C = Qte_Mov_Tipo_C + 1;
                            Vlr_Mov_Tipo_C += Valor_Original;

                            switch (Tipo_Registro)
                            {
                                case "07":
                                    Ocorrencias_05 = "CANCELAMENTO CONFIRMADO";
                                    break;
                                case "08":
                                    Ocorrencias_05 = "CANCELAMENTO AUTOMATICO";
                                    break;
                                case "09":
                                    Ocorrencias_05 = "CANCELAMENTO POR PORTABILIDADE OU REIVINDICAÇÃO";
                                    break;
                                default:
                                    Ocorrencias_05 = string.Empty;
                                    break;
                            }
                            
                            // The raw two-character type is stored beside its label.
                            oDtCanceladosrecebimentos.Rows.Add
                                (default
                                , Seq_Registro
                                , Tipo_Registro
                                , Ocorrencias_05);


                        }

                        // Every detail line ends here. A type that matches no branch still counts
                        // in Qtd_a_processar and the tariff total but adds no row.
                        continue;



                    }



                    //4 - Emissão confirmada
                    else if (linha.Substring(0, 1) == "4")
                    {
                        // Type 4 lines are confirmed emissions, with the sequence at index 106 and
                        // up to 500 characters at index 123 kept as the emission key. Each one
                        // adds a single Emissoes_Confirmadas row tagged 02 and changes none of the
                        // summary counters.
                        Seq_Registro = 0;
                        if (!String.IsNullOrWhiteSpace(linha.Substring(106, 8).Trim()))
                        {
                            Seq_Registro = Convert.ToInt32(linha.Substring(106, 8));
                        }

                        Chave_Emissao = linha.Substring(123, 500).Trim();
                        oDtCobrancaRegistrada.Rows.Add
                                (default
                                , Seq_Registro
                                , Chave_Emissao
                                , "02"
                                , "EMISSÃO CONFIRMADA");


                        // Lines starting with any other character are passed over by the loop.
                        continue;
                    }



                }
                //Totalizador PIX Recebidos
                oDtResumo.Rows.Add
                    (default
                    , this._Codigo_Banco.ToString() + " - " + this._Nome_Banco
                    , this._Data_Arquivo
                    , Qtd_a_processar
                    , Qte_Mov_Tipo_2
                    , Vlr_Mov_Tipo_2
                    , Qte_Mov_Tipo_6
                    , Vlr_Mov_Tipo_6
                    , Qte_Mov_Tipo_4
                    , Vlr_Mov_Tipo_4
                    , Qte_Mov_Tipo_C
                    , Vlr_Mov_Tipo_C
                    , Vlr_Total_Tarifas);


                // The single Resumo row just added takes the bank label and _Data_Arquivo from
                // fields this method does not set. AcceptChanges then marks every row in the data
                // set as unchanged, so RowState no longer shows which rows this call added.
                _odsBaixa.AcceptChanges();
                // Returns the shared _odsBaixa itself, not a copy.
                return this._odsBaixa;
            }
            catch (Exception ex)
            {
                // The line count includes the line being read when the error occurred, so a
                // failure on the third line reports 3.
                throw new Exception(ex.Message + " Linhas Processadas : " + Seq_Linha.ToString());
            }
        }

    }
}
