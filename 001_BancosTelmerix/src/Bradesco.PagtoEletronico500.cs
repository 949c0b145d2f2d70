/*
 * Builds Bradesco fixed-width payment remittance text and maps Bradesco return and processing
 * codes to descriptions. Montar_Arquivo_Pagto_Eletronico reads the layout from the first row of
 * table 0 and sends "FO" (and "PIX" when layout_pe is false) to the 500-character builder. The 500
 * builder resets the shared _Arquivo buffer. It then writes one header line per row of table 1,
 * followed by that header's detail lines from table 2, and ends with one trailer line. Header,
 * detail and trailer methods only append to _Arquivo, so they depend on that reset happening
 * first. One running counter numbers every line in order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Linq;
using Newtonsoft.Json;
using System.Security.Cryptography.X509Certificates;
using System.Net.Http;

namespace BancosTelmerix
{
    public partial class Bradesco : IBancos,
        IRemessaCobranca,
        ICobrancaOnline
    {
        #region Ocorrencias

        /// <summary>
        /// Fills the _oCorr_Cobranca field on the first call and returns that same instance on
        /// every later call, so every caller shares one dictionary. Keys are two-character strings
        /// from "01" to "86".
        /// </summary>
        private Dictionary<string, string> Ocorrencias_Cobranca_240()
        {
            // The null test is what makes the table get built once per instance; if anything sets
            // the field back to null, the next call rebuilds it.
            if (_oCorr_Cobranca == null)
            {
                _oCorr_Cobranca = new Dictionary<string, string>();
                // Indexer assignment is used instead of Add, so a repeated key would overwrite the
                // earlier text rather than throw.
                _oCorr_Cobranca["01"] = "Código do Banco Inválido";
                _oCorr_Cobranca["02"] = "Código do Registro Detalhe Inválido";
                _oCorr_Cobranca["03"] = "Código do Segmento Inválido";
                _oCorr_Cobranca["04"] = "Código de Movimento Não Permitido para Carteira";
                _oCorr_Cobranca["05"] = "Código de Movimento Inválido";
                _oCorr_Cobranca["06"] = "Tipo / Número de Inscrição do Beneficiario Inválidos";
                _oCorr_Cobranca["07"] = "Agência / Conta / DV Inválido";
                _oCorr_Cobranca["08"] = "Nosso Número Inválido";
                _oCorr_Cobranca["09"] = "Nosso Número Duplicado";
                _oCorr_Cobranca["10"] = "Carteira Inválida";
                _oCorr_Cobranca["11"] = "Forma de Cadastramento do Título Inválido";
                _oCorr_Cobranca["12"] = "Tipo de Documento Inválido";
                _oCorr_Cobranca["13"] = "Identificação da Emissão do Bloqueto Inválida";
                _oCorr_Cobranca["14"] = "Identificação da Distribuição do Bloqueto Inválida";
                _oCorr_Cobranca["15"] = "Características da Cobrança Incompatíveis";
                _oCorr_Cobranca["16"] = "Data de Vencimento Inválida";
                _oCorr_Cobranca["17"] = "Data de Vencimento Anterior a Data de Emissão";
                _oCorr_Cobranca["18"] = "Vencimento Fora do Prazo da Operação(Indicador registro de títulos vencidos há mais de 59 dias)";
                _oCorr_Cobranca["19"] = "Título a Cargo de Bancos Correspondentes com Vencimento Inferior a XX Dias";
                _oCorr_Cobranca["20"] = "Valor do Título Inválido";
                _oCorr_Cobranca["21"] = "Espécie do Título Inválida";
                _oCorr_Cobranca["22"] = "Espécie do Título Não Permitida para a Carteira";
                _oCorr_Cobranca["23"] = "Aceite Inválido(Não Tratar)";
                _oCorr_Cobranca["24"] = "Data da Emissão Inválida";
                _oCorr_Cobranca["25"] = "Data da Emissão Posterior a Data de Entrada";
                _oCorr_Cobranca["26"] = "Código de Juros de Mora Inválido";
                _oCorr_Cobranca["27"] = "Valor / Taxa de Juros de Mora Inválido";
                _oCorr_Cobranca["28"] = "Código do Desconto Inválido";
                _oCorr_Cobranca["29"] = "Valor do Desconto Maior ou Igual ao Valor do Título";
                _oCorr_Cobranca["30"] = "Desconto a Conceder Não Confere";
                _oCorr_Cobranca["31"] = "Concessão de Desconto -Já Existe Desconto Anterior";
                _oCorr_Cobranca["32"] = "Valor do IOF Inválido";
                _oCorr_Cobranca["33"] = "Valor do Abatimento Inválido";
                _oCorr_Cobranca["34"] = "Valor do Abatimento Maior ou Igual ao Valor do Título";
                _oCorr_Cobranca["35"] = "Valor a Conceder Não Confere(NÃO TRATADO PELO BANCO)";
                _oCorr_Cobranca["36"] = "Concessão de Abatimento -Já Existe Abatimento Anterior";
                _oCorr_Cobranca["37"] = "Código para Protesto Inválido";
                _oCorr_Cobranca["38"] = "Prazo para Protesto Inválido";
                _oCorr_Cobranca["39"] = "Pedido de Protesto Não Permitido para o Título";
                _oCorr_Cobranca["40"] = "Título com Ordem de Protesto Emitida";
                _oCorr_Cobranca["41"] = "Pedido de Cancelamento/ Sustação para Títulos sem Instrução de Protesto";
                _oCorr_Cobranca["42"] = "Código para Baixa/ Devolução Inválido";
                _oCorr_Cobranca["43"] = "Prazo para Baixa/ Devolução Inválido";
                _oCorr_Cobranca["44"] = "Código da Moeda Inválido";
                _oCorr_Cobranca["45"] = "Nome do Pagador Não Informado";
                _oCorr_Cobranca["46"] = "Tipo / Número de Inscrição do Pagador Inválidos";
                _oCorr_Cobranca["47"] = "Endereço do Pagador Não Informado";
                _oCorr_Cobranca["48"] = "CEP Inválido";
                _oCorr_Cobranca["49"] = "CEP Sem Praça de Cobrança(Não Localizado) (NÃO TRATADO PELO BANCO)";
                _oCorr_Cobranca["50"] = "CEP Referente a um Banco Correspondente";
                _oCorr_Cobranca["51"] = "CEP incompatível com a Unidade da Federação(NÃO TRATADO PELO BANCO)";
                _oCorr_Cobranca["52"] = "Unidade da Federação Inválida(NÃO TRATADO PELO BANCO)";
                _oCorr_Cobranca["53"] = "Tipo / Número de Inscrição do Pagadorr / Avalista Inválidos";
                _oCorr_Cobranca["54"] = "Pagadorr / Avalista Não Informado";
                _oCorr_Cobranca["55"] = "Nosso número no Banco Correspondente Não Informado(NÃO TRATADO PELO BANCO)";
                _oCorr_Cobranca["56"] = "Código do Banco Correspondente Não Informado(NÃO TRATADO PELO BANCO)";
                _oCorr_Cobranca["57"] = "Código da Multa Inválido";
                _oCorr_Cobranca["58"] = "Data da Multa Inválida";
                _oCorr_Cobranca["59"] = "Valor / Percentual da Multa Inválido(NÃO TRATADO PELO BANCO)";
                _oCorr_Cobranca["60"] = "Movimento para Título Não Cadastrado";
                _oCorr_Cobranca["61"] = "Alteração da Agência Cobradora / DV Inválida(NÃO TRATADO PELO BANCO)";
                _oCorr_Cobranca["62"] = "Tipo de Impressão Inválido(NÃO TRATADO PELO BANCO)";
                _oCorr_Cobranca["63"] = "Entrada para Título já Cadastrado";
                _oCorr_Cobranca["64"] = "Número da Linha Inválido(NÃO TRATADO PELO BANCO)";
                _oCorr_Cobranca["65"] = "Código do Banco para Débito Inválido(NÃO TRATADO PELO BANCO)";
                _oCorr_Cobranca["66"] = "Agência / Conta / DV para Débito Inválido(NÃO TRATADO PELO BANCO)";
                _oCorr_Cobranca["67"] = "Dados para Débito incompatível com a Identificação da Emissão do Bloqueto";
                _oCorr_Cobranca["68"] = "Débito Automático Agendado";
                _oCorr_Cobranca["69"] = "Débito Não Agendado -Erro nos Dados da Remessa";
                _oCorr_Cobranca["70"] = "Débito Não Agendado -Pagador Não Consta do Cadastro de Autorizante";
                _oCorr_Cobranca["71"] = "Débito Não Agendado -Beneficiario Não Autorizado pelo Pagador";
                _oCorr_Cobranca["72"] = "Débito Não Agendado -Beneficiario Não Participa da Modalidade Débito Automático";
                _oCorr_Cobranca["73"] = "Débito Não Agendado -Código de Moeda Diferente de Real(R$)";
                _oCorr_Cobranca["74"] = "Débito Não Agendado -Data Vencimento Inválida";
                _oCorr_Cobranca["75"] = "Débito Não Agendado, Conforme seu Pedido, Título Não Registrado";
                _oCorr_Cobranca["76"] = "Débito Não Agendado, Tipo/ Num.Inscrição do Debitado, Inválido";
                _oCorr_Cobranca["77"] = "Transferência para Desconto Não Permitida para a Carteira do Título";
                _oCorr_Cobranca["78"] = "Data Inferior ou Igual ao Vencimento para Débito Automático";
                _oCorr_Cobranca["79"] = "Data Juros de Mora Inválido";
                _oCorr_Cobranca["80"] = "Data do Desconto Inválida";
                _oCorr_Cobranca["81"] = "Tentativas de Débito Esgotadas - Baixado";
                _oCorr_Cobranca["82"] = "Tentativas de Débito Esgotadas - Pendente";
                _oCorr_Cobranca["83"] = "Limite Excedido";
                _oCorr_Cobranca["84"] = "Número Autorização Inexistente";
                _oCorr_Cobranca["85"] = "Título com Pagamento Vinculado";
                _oCorr_Cobranca["86"] = "Seu Número Inválido";
            }

            return _oCorr_Cobranca;
        }

        #endregion Ocorrencias

        #region Montar_Arquivo_500

        /// <summary>
        /// Turns the per-code totals held in _ResProc into rows of the "Ocorrencias" table of the
        /// given DataSet, one row per entry, in the dictionary's enumeration order. Each row has
        /// code, description, quantity and value, in that column order.
        /// </summary>
        private void Gravar_Totais_Transacao_240(ref DataSet oDs)
        {
            // OcorrenciasProcessamento_240 builds a new dictionary on each call, so it is fetched
            // once here rather than inside the loop.
            Dictionary<string, string> oCorr = OcorrenciasProcessamento_240();
            string codigo = string.Empty;
            string descricao = string.Empty;
            int quantidade = 0;
            decimal valor = 0;

            foreach(KeyValuePair<string, TransacoesRetornoCobranca> kp in _ResProc)
            {
                codigo = kp.Key;

                // A code with no entry in the processing table gets an empty description instead
                // of throwing. For example, code "10" is absent from that table, so its row gets
                // "".
                if(oCorr.ContainsKey(codigo))
                {
                    descricao = oCorr[codigo];
                }
                else
                {
                    descricao = string.Empty;
                }

                quantidade = kp.Value.Qtde;
                valor = kp.Value.Valor;

                // The array is positional, so it must match the column order of the "Ocorrencias"
                // table. If the DataSet has no table by that name, the indexer yields null and
                // this line throws.
                oDs.Tables["Ocorrencias"].Rows.Add(new object[] { codigo, descricao, quantidade, valor });
            }
        }

        #endregion Montar_Arquivo_500

        #region IBancos

        /// <summary>
        /// Returns a fresh dictionary on each call, built with a collection initializer that calls
        /// Add, so a repeated key would throw when the dictionary is built. Codes such as "01",
        /// "10", "16", "18", "21", "22", "31" and "32" are not listed and have no description here.
        /// </summary>
        public Dictionary<string, string> OcorrenciasProcessamento_240()
        {
            return new Dictionary<string, string>()
            {
                { "02","Entrada Confirmada"},
{ "03","Entrada Rejeitada"},
{ "04","Transferência de Carteira/Entrada"},
{ "05","Transferência de Carteira/Baixa"},
{ "06","Liquidação"},
{ "07","Confirmação do Recebimento da Instrução de Desconto"},
{ "08","Confirmação do Recebimento do Cancelamento do Desconto"},
{ "09","Baixa"},
{ "11","Títulos em Carteira"},
{ "12","Confirmação Recebimento Instrução de Abatimento"},
{ "13","Confirmação Recebimento Instrução de Cancelamento Abatimento"},
{ "14","Confirmação Recebimento Instrução Alteração de Vencimento"},
{ "15","Franco de Pagamento"},
{ "17","Liquidação Após Baixa ou Liquidação Título Não Registrado b/ c"},
{ "19","Confirmação Recebimento Instrução de Protesto"},
{ "20","Confirmação Recebimento Instrução de Sustação de Protesto"},
{ "23","Remessa a Cartório (Aponte em Cartório)"},
{ "24","Retirada de Cartório e Manutenção em Carteira"},
{ "25","Protestado e Baixado (Baixa por Ter Sido Protestado)"},
{ "26","Instrução Rejeitada"},
{ "27","Confirmação do Pedido de Alteração de Outros Dados"},
{ "28","Débito de Tarifas/ Custas"},
{ "29","Ocorrências do Pagador"},
{ "30","Alteração de Dados Rejeitada"},
{ "33","Confirmação da Alteração dos Dados do Rateio de Crédito"},
{ "34","Confirmação do Cancelamento dos Dados do Rateio de Crédito"},
{ "35","Confirmação do Desagendamento do Débito Automático"},
{ "36","Confirmação de envio de e-mail / SMS"},
{ "37","Envio de e-mail / SMS rejeitado"},
{ "38","Confirmação de alteração do Prazo Limite de Recebimento"},
{ "39","Confirmação de Dispensa de Prazo Limite de Recebimento"},
{ "40","Confirmação da alteração do número do título dado pelo beneficiario"},
{ "41","Confirmação da alteração do número controle do Participante"},
{ "42","Confirmação da alteração dos dados do Pagador"},
{ "43","Confirmação da alteração dos dados do Sacador / Avalista"},
{ "44","Título pago com cheque devolvido"},
{ "45","Título pago com cheque compensado"},
{ "46","Instrução para cancelar protesto confirmada"},
{ "47","Instrução para protesto para fins falimentares confirmada"},
{ "48","Confirmação de instrução de transferência de carteira / modalidade de cobrança"},
{ "49","Alteração de contrato de cobrança"},
{ "50","Título pago com cheque pendente de liquidação"},
{ "51","Título DDA reconhecido pelo pagador"},
{ "52","Título DDA não reconhecido pelo pagador"},
{ "53","Título DDA recusado pela CIP"},
{ "54","Confirmação da Instrução de Baixa de Título Negativado sem Protesto"}
            };
        }

        #endregion IBancos

        #region IPagamentoEletronicoFornecedor

        /// <summary>
        /// Chooses the file layout from the "layout" column of the first row of table 0 only. "FO",
        /// or "PIX" with layout_pe false, goes to the 500 builder. "AT" goes to the 1000 builder.
        /// Every other value, including "PIX" with layout_pe true or an empty layout, goes to the
        /// 240 builder.
        /// </summary>
        public StringBuilder Montar_Arquivo_Pagto_Eletronico(DataSet oDs)
        {
            try
            {
                // The || and && short-circuit, so layout_pe is read only when the layout is "PIX".
                // A DBNull in layout_pe then makes Convert.ToBoolean throw InvalidCastException,
                // which the last catch rethrows as a plain Exception.
                if ((oDs.Tables[0].Rows[0]["layout"].ToString() == "FO") || 
                    ((oDs.Tables[0].Rows[0]["layout"].ToString() == "PIX") && 
                        (!Convert.ToBoolean(oDs.Tables[0].Rows[0]["layout_pe"]))))
                    return Montar_Arquivo_Pagto_Eletronico_500(oDs);
                else if (oDs.Tables[0].Rows[0]["layout"].ToString() == "AT")
                    return Montar_Arquivo_Pagto_Eletronico_1000(oDs);
                else 
                    return Montar_Arquivo_Pagto_Eletronico_240(oDs);

            }
            catch (GoException ex)
            {
                // Each catch rethrows a new exception of the caught type carrying only the
                // message, so callers can still tell the two Go exception kinds apart. The general
                // Exception catch has to come after the specific ones.
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Produces the 500-character layout as a header, details, trailer sequence held in the
        /// _Arquivo field and returns that same StringBuilder.
        /// </summary>
        public StringBuilder Montar_Arquivo_Pagto_Eletronico_500(DataSet oDs)
        {
            try
            {
                // Resetting the buffer here keeps a second call on the same instance from
                // appending to the previous file's text.
                _Arquivo = new StringBuilder(string.Empty);

                // The counter rises after every header and every detail call, so the trailer
                // receives the next free number. For example, one header with two details gives
                // header 1, details 2 and 3, and trailer 4.
                int SequencialRegistro = 1;
                // The remittance number comes from the first row of table 0. A DBNull or
                // non-numeric value makes Convert.ToInt32 throw, and the catch below turns that
                // into a plain Exception.
                int nro_remessa = Convert.ToInt32(oDs.Tables[0].Rows[0]["nro_remessa"]);
                string layout = oDs.Tables[0].Rows[0]["layout"].ToString();

                // Every row of table 1 produces its own header line starting with "0", so a
                // DataSet with several header rows yields several such lines in one file.
                foreach (DataRow RowHeader in oDs.Tables[1].Rows)
                {
                    Header_Lote_500(RowHeader, SequencialRegistro, nro_remessa.ToString(), layout);

                    SequencialRegistro++;

                    // The filter is built by string concatenation, so the header's id must be
                    // non-null and numeric. A DBNull id turns into an empty string and leaves
                    // "id_header_lote = " with no value, which Select cannot parse.
                    foreach (DataRow RowDetalhe in oDs.Tables[2].Select("id_header_lote = " + RowHeader["id"]?.ToString()))
                    {
                        Registro_Detalhe_500(RowDetalhe, RowHeader, SequencialRegistro, nro_remessa);

                        SequencialRegistro++;
                    }
                }

                // The trailer is given all of table 2, not only the rows matched to a header
                // above. Detail rows whose id_header_lote matches no header still count toward the
                // trailer total even though no line was written for them.
                Trailler_Arquivo_500(oDs.Tables[2], SequencialRegistro);

                return _Arquivo;
            }
            catch (Exception ex)
            {
                // Any failure comes out of this method as a plain Exception. That includes the
                // GoException that Header_Lote_500 throws, so the dispatcher sees it through its
                // general catch.
                throw new Exception(ex.Message);
            }
        }

        #region Header_Lote

        /// <summary>
        /// Appends one 500-character header line. The fixed widths add up as
        /// 1+8+1+15+40+2+1+5+5+8+6+5+3+5+1+5+5+3, plus 375 filler and 6 for the sequence. Most
        /// fields use PadLeft or PadRight followed by Substring(0, n), which fills short values and
        /// cuts long ones to their first n characters.
        /// </summary>
        protected void Header_Lote_500(DataRow RowHeader, int sequencia, string nro_remessa, string layout)
        {
            try
            {
                // An empty string used as the base for PadRight and PadLeft, so it turns into a
                // run of n spaces or n zeros, whichever the call asks for.
                string cBrancos = "";
                string Conta_Corrente = RowHeader["conta_corrente"].ToString();
                // Takes characters 7 to 11 of the zero-padded 12-character account. For "123456",
                // the padded value is "000000123456" and the result is "23456". These are the last
                // five digits only when the account has at most 12 characters, because PadLeft
                // never shortens a string.
                Conta_Corrente = Conta_Corrente.PadLeft(12, '0').Substring(7, 5);

                //1                   Tipo de Registro
                _Arquivo.AppendFormat("{0}", 0);
                //8                    Número do Convênio 
                _Arquivo.AppendFormat("{0}", RowHeader["convenio"].ToString().PadLeft(8, '0').Substring(0, 8));
                //1 Tipo de Inscrição da Empresa
                _Arquivo.AppendFormat("{0}", RowHeader["tipo_inscricao"].ToString().PadLeft(1, ' ').Substring(0, 1));
                //15 Número de Inscrição da Empresa 
                _Arquivo.AppendFormat("{0}", RowHeader["numero_inscricao"].ToString().PadLeft(15, '0').Substring(0, 15));
                //40 Nome da Empresa
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowHeader["nome_empresa"].ToString().Trim()).PadRight(40, ' ').Substring(0, 40));
                //2 Código do Produto-Operação de Pagamento a Fornecedores (20) 
                _Arquivo.AppendFormat("20");
                //1 Tipo de Serviço-Número Seqüencial do Arquivo 
                _Arquivo.AppendFormat("1");
                //5 Número Seqüencial de Remessa/Débito em C/C 
                _Arquivo.AppendFormat("{0}", nro_remessa.PadLeft(5, '0').Substring(0, 5));
                //5 Número Seqüencial de Retorno/Crédito em C/C 
                _Arquivo.AppendFormat("{0}", cBrancos.PadRight(5, '0'));
                //8 Data da Gravação do Movimento 
                _Arquivo.AppendFormat("{0}", DateTime.Now.ToString("yyyyMMdd"));
                //6 Hora de Gravação do Movimento
                _Arquivo.AppendFormat("{0}", DateTime.Now.ToString("HHmmss"));
                //5 Brancos 
                _Arquivo.AppendFormat("{0}", cBrancos.PadRight(5, ' '));
                //3 Brancos 
                _Arquivo.AppendFormat("{0}", cBrancos.PadRight(3, ' '));
                //5 Brancos 
                _Arquivo.AppendFormat("{0}", cBrancos.PadRight(5, ' '));
                //1 Número da Carteira
                _Arquivo.AppendFormat("0");


                //5 Prefixo da Agência da Empresa 
                _Arquivo.AppendFormat("{0}", RowHeader["agencia"].ToString().PadLeft(5, ' ').Substring(0, 5));
                //5 Conta Corrente da Empresa
                _Arquivo.AppendFormat("{0}", Conta_Corrente);
                //3 Código do banco
                _Arquivo.AppendFormat("237");

                // Both branches fill 375 positions, since 61+80+217+9+5+3 adds up to 375. The only
                // difference is that PIX files carry the literal "PIX" in the last three positions
                // before the sequence number.
                if (layout == "PIX")
                {
                    //61 Brancos 
                    _Arquivo.AppendFormat("{0}", cBrancos.PadRight(61, ' '));
                    //80 Brancos 
                    _Arquivo.AppendFormat("{0}", cBrancos.PadRight(80, ' '));
                    //217 Brancos 
                    _Arquivo.AppendFormat("{0}", cBrancos.PadRight(217, ' '));
                    //9 Brancos 
                    _Arquivo.AppendFormat("{0}", cBrancos.PadRight(9, ' '));
                    //5 Brancos 
                    _Arquivo.AppendFormat("{0}", cBrancos.PadRight(5, ' '));
                    //3
                    _Arquivo.AppendFormat("{0}", "PIX");
                }
                else
                {
                    //375 Brancos 
                    _Arquivo.AppendFormat("{0}", cBrancos.PadRight(375, ' '));
                }

                //6 Número Seqüencial de Registro 
                _Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0'));
                
                // AppendLine adds Environment.NewLine, so the line terminator depends on the
                // platform the file is built on.
                _Arquivo.AppendLine();
            }
            catch (System.Exception ex)
            {
                // Wraps any failure, such as a missing column or a null value, as a GoException
                // with the original message.
                throw new GoException(ex.Message);
            }
        }

        #endregion Header_Lote

        #region Trailler_Registro

        /// <summary>
        /// Appends the trailer line, which is 1+6+17+470+6 = 500 characters. The line holds the
        /// sequence number twice and the sum of "valor_pagto" over every row of the given table.
        /// </summary>
        protected void Trailler_Arquivo_500(DataTable oDtRegistros, int sequencia)
        {
            try
            {
                string cBrancos = string.Empty;

                decimal total = 0, valor_dec = 0;
                string valor_pagto = string.Empty;
                foreach (DataRow Reg in oDtRegistros.Rows)
                {
                    valor_pagto = Reg["valor_pagto"].ToString().Trim();
                    // Empty values and values of two characters or fewer are skipped and add
                    // nothing to the total. For example, "50" is not counted.
                    if (valor_pagto != "" && valor_pagto.Length > 2)
                    {
                        // Treats "valor_pagto" as digits with two implied decimals and inserts a
                        // comma before the last two. The parse then relies on the current culture
                        // using "," as its decimal separator. For example, "12345" becomes
                        // "123,45", which parses as 123.45. Non-numeric text throws
                        // FormatException.
                        valor_dec = Convert.ToDecimal(valor_pagto.Substring(0, valor_pagto.Length - 2) + ',' +
                                        valor_pagto.Substring(valor_pagto.Length - 2, 2));

                        // Decimal keeps the two-place scale through the sum, so the total's text
                        // always has two decimals, which the Replace below strips. For example,
                        // 123.45 plus 5.00 gives 128.45, which is written as "12845" padded to
                        // "00000000000012845".
                        total = total + valor_dec;
                    }
                }

                //1 Código do Registro (9) 
                _Arquivo.AppendFormat("9");
                //6 Número Seqüencial de Registro 
                _Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0'));
                //17 Valor Total Geral a Débito 
                _Arquivo.AppendFormat("{0}", total.ToString().Replace(",", "").PadLeft(17, '0'));
                //470 Brancos 
                _Arquivo.AppendFormat("{0}", cBrancos.PadRight(470, ' '));
                
                // The same sequence number is written again in the last six positions of the line,
                // as in header and detail lines.
                _Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0'));
                _Arquivo.AppendLine();
            }
            catch (GoException ex)
            {
                // The specific Go exception types are caught before System.Exception, and each is
                // rethrown with its type and message kept.
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }

        #endregion Trailler_Registro

        #region Registro_Detalhe

        /// <summary>
        /// Routes a detail row to the writer for its payment type. A row whose trimmed type is not
        /// "5", "6", "7", "8", "P" or "Q" writes nothing, but the caller still advances the
        /// sequence. That leaves a gap in the numbering, and the row's value is still summed into
        /// the trailer.
        /// </summary>
        protected void Registro_Detalhe_500(DataRow RowDetalhe, DataRow RowHeader, int sequencia, int nro_remessa)
        {
            try
            {
                string tipo_pagto_sigadm = string.Empty;
                tipo_pagto_sigadm = RowDetalhe["tipo_pagto_sigadm"].ToString().Trim();

                // The "P" and "Q" writers receive no remittance number, unlike the numbered types.
                if(tipo_pagto_sigadm == "5")
                    Tipo_pagto_5_500(RowDetalhe, RowHeader, sequencia, nro_remessa);
                else if(tipo_pagto_sigadm == "6")
                    Tipo_pagto_6_500(RowDetalhe, RowHeader, sequencia, nro_remessa);
                else if(tipo_pagto_sigadm == "7")
                    Tipo_pagto_7_500(RowDetalhe, RowHeader, sequencia, nro_remessa);
                else if(tipo_pagto_sigadm == "8")
                    Tipo_pagto_8_500(RowDetalhe, RowHeader, sequencia, nro_remessa);
                else if (tipo_pagto_sigadm == "P")
                    Transacao_PE_500_Tipo_P(RowDetalhe, RowHeader, sequencia);
                else if (tipo_pagto_sigadm == "Q")
                    Transacao_PE_500_Tipo_Q(RowDetalhe, RowHeader, sequencia);
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        // Pagamentos a Crédito
        public void Tipo_pagto_5_500(DataRow RowDetalhe, DataRow RowHeader, int sequencia, int nro_remessa)
        {
            // Writes one 500-character detail line for a credit payment. The widths add up to 500
            // when every field holds its width:
            // 1+1+9+4+2+30+40+8+3+6+13+2+8+8+3+12+15+8+8+8+1+4+10+15+15+15+2+10+2+2+8+3+2+10+1+2+82+40+2+35+22+5+1+1+7+8+6.
            // Both date fields reuse the same rearranged payment date.
            try
            {
                string cBrancos = "";
                string tipo_pagamento = string.Empty;
                string data_vencimento = string.Empty;
                string Conta_Corrente = string.Empty;
                string numero_inscricao = string.Empty;
                string numero_inscricao_cpf = string.Empty;
                string numero_inscricao_filial = string.Empty;
                string numero_inscricao_controle = string.Empty;

                // Expects "data_pagto" in ddMMyyyy order and rearranges it to yyyyMMdd. A value
                // shorter than eight characters is padded with leading spaces first, which shifts
                // its digits into the wrong fields. Only the first eight characters of a longer
                // value are used.
                data_vencimento = RowDetalhe["data_pagto"].ToString().PadLeft(8, ' ');
                data_vencimento = data_vencimento.Substring(4, 4) + data_vencimento.Substring(2, 2) + data_vencimento.Substring(0, 2);

                // Keeps the last seven characters of the zero-padded account. For "123456", the
                // padded value is "000000123456" and the result is "0123456". Because the cut is
                // measured from the end, longer accounts still give their last seven digits.
                Conta_Corrente = RowHeader["conta_corrente"].ToString().PadLeft(12, '0');
                Conta_Corrente = Conta_Corrente.Substring(Conta_Corrente.Length - 7, 7);

                // A header "tipo_pagamento" of "01", or "1" once it is padded, gives "05". Any
                // other value gives "01", including a three-character "001", because padding does
                // not shorten it.
                tipo_pagamento = (RowHeader["tipo_pagamento"].ToString().PadLeft(2, '0') == "01" ? "05" : "01");
                // Splits the 15-character zero-padded inscription into a 9-character base, a
                // 4-character branch and 2 control digits.
                numero_inscricao = RowDetalhe["nro_inscricao"].ToString().Trim().PadLeft(15, '0');

                // The comparison uses the untrimmed text. Only an exact "1" takes the first split;
                // any other value uses the three-part split.
                if (RowDetalhe["tipo_favorecido"].ToString() == "1")
                {
                    // An 11-digit value such as "12345678901" pads to "000012345678901", giving
                    // base "123456789" and control "01". The branch part stays empty and is
                    // written as "0000".
                    numero_inscricao_cpf = numero_inscricao.Substring(4, 9);
                    numero_inscricao_controle = numero_inscricao.Substring(13, 2);
                }
                else
                {
                    // A 14-digit value such as "12345678000190" pads to "012345678000190". This
                    // gives base "012345678", branch "0001" and control "90".
                    numero_inscricao_cpf = numero_inscricao.Substring(0, 9);
                    numero_inscricao_filial = numero_inscricao.Substring(9, 4);
                    numero_inscricao_controle = numero_inscricao.Substring(13, 2);
                }

                //1 Código do Registro
                _Arquivo.AppendFormat("1");
                //1 Tipo de Inscrição do Favorecido
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_favorecido"].ToString().PadLeft(1, ' ').Substring(0, 1));
                //9 CPF(matriz) do Favorecido
                _Arquivo.AppendFormat("{0}", numero_inscricao_cpf.PadLeft(9, '0'));
                //4 Código da Filial do CPF
                _Arquivo.AppendFormat("{0}", numero_inscricao_filial.PadLeft(4, '0'));
                //2 Código dos Dígitos de Controle do CPF
                _Arquivo.AppendFormat("{0}", numero_inscricao_controle.PadLeft(2, '0'));
                //30 Nome do Favorecido
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["nome_favorecido"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
                //40 Brancos 
                _Arquivo.AppendFormat("{0}", cBrancos.PadRight(40, ' '));
                //8 Zeros 
                _Arquivo.AppendFormat("{0}", cBrancos.PadLeft(8, '0'));
                //3 Número do Banco
                _Arquivo.AppendFormat("{0}", RowDetalhe["banco_favorecido"].ToString().PadLeft(3, '0').Substring(0, 3));
                //6 Agência do Favorecido
                _Arquivo.AppendFormat("{0}", RowDetalhe["agencia"].ToString().PadLeft(6, '0').Substring(0, 6));
                //13 Conta Corrente do Favorecido
                _Arquivo.AppendFormat("{0}", RowDetalhe["conta"].ToString().PadLeft(13, '0').Substring(0, 13));
                //2 Digito da Conta Corrente do Favorecido
                _Arquivo.AppendFormat("{0}", RowDetalhe["digito_conta"].ToString().PadRight(2, ' ').Substring(0, 2));
                //8 Número seqüencial do header do arquivo
                _Arquivo.AppendFormat("{0}", nro_remessa.ToString().PadLeft(8, '0'));
                //8 Número de Referência para o Beneficiário
                _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadLeft(8, '0').Substring(0, 8));
                //3 Identificação do Tipo de Unidade
                _Arquivo.AppendFormat("{0}", cBrancos.PadLeft(3, '0'));
                //12 Nro. do Titulo no Banco
                _Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadLeft(12, '0').Substring(0, 12));
                //15 Brancos
                _Arquivo.AppendFormat("{0}", cBrancos.PadLeft(15, ' '));
                //8 Data de Vencimento do Título 
                _Arquivo.AppendFormat("{0}", data_vencimento);
                //8 Data do Efeito - Data de Emissão da NF 
                _Arquivo.AppendFormat("{0}", cBrancos.PadLeft(8, '0'));
                //8 Data de emissão da Nota Fiscal(Quando campo anterior estiver zerado) 
                _Arquivo.AppendFormat("{0}", cBrancos.PadLeft(8, '0'));
                //1 Indicador de Emissão de Aviso ao Favorecido 
                _Arquivo.AppendFormat("{0}", cBrancos.PadLeft(1, '0'));
                //4 Brancos 
                _Arquivo.AppendFormat("{0}", cBrancos.PadRight(4, ' '));
                //10 Zeros
                _Arquivo.AppendFormat("{0}", cBrancos.PadLeft(10, '0'));
                //15 Valor do Título 
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));
                //15 Valor de Acréscimo
                _Arquivo.AppendFormat("{0}", cBrancos.PadLeft(15, '0'));
                //15 Valor de Desconto
                _Arquivo.AppendFormat("{0}", cBrancos.PadLeft(15, '0'));
                //2 Código do Serviço
                _Arquivo.AppendFormat("05");
                //10 Quantidade
                _Arquivo.AppendFormat("{0}", cBrancos.PadLeft(10, '0'));
                //2 Espécie do Título 
                _Arquivo.AppendFormat("{0}", cBrancos.PadRight(2, ' '));
                //2 Indicador de Tipo de Pagamento
                _Arquivo.AppendFormat("{0}", tipo_pagamento);
                //8	Data do Pagamento(Data de Vencimento)
                _Arquivo.AppendFormat("{0}", data_vencimento);
                //3 Rateio de Crédito 
                _Arquivo.AppendFormat("{0}", cBrancos.PadRight(3, ' '));
                //2 Carteira na Cobrança 
                _Arquivo.AppendFormat("01");
                //10 Nro. do Documento 
                _Arquivo.AppendFormat("{0}", cBrancos.PadRight(10, ' '));
                //1 Tipo de Movimento 
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_movimento"].ToString().PadLeft(1, '0').Substring(0, 1));
                //2 Pagamento Autorizado 
                _Arquivo.AppendFormat("{0}", RowDetalhe["pagto_autorizado"].ToString().PadLeft(2, '0').Substring(0, 2));
                //82 - Mensagem
                _Arquivo.AppendFormat("{0}", cBrancos.PadRight(82, ' '));
                //40 Nome da Cidade do POSTADOR 
                _Arquivo.AppendFormat("{0}", cBrancos.PadRight(40, ' '));
                //2 Sigla do Estado do POSTADOR 
                _Arquivo.AppendFormat("00");
                //35 Identificação do Título na Empresa 
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["identificacao"].ToString().Trim()).PadRight(35, ' ').Substring(0, 35));
                //22 Código DDA 
                _Arquivo.AppendFormat("{0}", cBrancos.PadRight(22, ' '));
                //5 Débito / Bloqueio 
                _Arquivo.AppendFormat("{0}", RowDetalhe["cod_movto"].ToString().PadLeft(5, '0').Substring(0, 5));
                //1 Brancos 
                _Arquivo.AppendFormat("{0}", cBrancos.PadRight(1, ' '));
                //1 Tipo de Conta - 1= Poupança 
                _Arquivo.AppendFormat("{0}", RowDetalhe["poupanca"].ToString().PadRight(1, ' '));
                //7 Complemento 3 - Conta Corrente(07 Posições) 
                _Arquivo.AppendFormat("{0}", Conta_Corrente.PadRight(7, '0'));
                //8 Brancos 
                _Arquivo.AppendFormat("{0}", cBrancos.PadRight(8, ' '));
                // The sequence fills the final six positions; numbers above 999999 would be cut to
                // their first six digits.
                _Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0').Substring(0, 6));
                
                // Every detail line ends with Environment.NewLine, like the header and trailer
                // lines.
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                // Any failure leaves as a plain Exception with the original message.
                // Registro_Detalhe_500 then rethrows it through its general catch.
                throw new Exception(ex.Message);
            }
        }
        #endregion Registro_Detalhe
        #endregion IPagamentoEletronicoFornecedor
    }
}
