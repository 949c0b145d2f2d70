/*
 * Reads and summarizes CNAB 400 return files and writes CNAB 400 collection remittance text, as
 * one part of a partial class whose fields hold the working state between calls. On the return
 * side, helpers rewind a stream to check its first line and pull dates from fixed offsets. They
 * turn two-character occurrence codes into text through lookup tables, count records and sum
 * values per code in _ResProc, and add rows for rejections, rejected write-offs, confirmations and
 * per-code totals to tables of a DataSet. Per-code counts must be gathered into _ResProc before
 * the Gravar_Totais methods copy them out. On the remittance side, Gerar_Remessa_Cobranca loads
 * the header row, message table and optional layout row into fields, resets _SequencialCobranca,
 * and then has the header, detail and trailer writers append to one shared StringBuilder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace BancosTelmerix
{
    public partial class Itau : IBancos, IRemessaCobranca, ICobrancaPixQRCode
    {
        #region Métodos CNAB 400

        /// <summary>
        /// Builds the reason text for each automatic-debit return code, which
        /// Grava_Rejeicao_Debito_Automatico uses to turn a code into a readable reason. A new
        /// dictionary is built on every call, and Dictionary.Add throws ArgumentException on a
        /// repeated key, so each code must appear only once. Keys mix two-digit numbers and
        /// two-letter codes, and lookups are exact and case-sensitive, so a code carrying spaces
        /// will not match.
        /// </summary>
        private Dictionary<string, string> oDescricao_Ocorrencias_Debito_Automatico()
        {
            Dictionary<string, string> oCorr = new Dictionary<string, string>();

            oCorr.Add("00", "Débito efetuado");

            oCorr.Add("01", "Insuficiência de fundos");

            oCorr.Add("02", "Conta corrente não cadastrada");

            oCorr.Add("04", "Outras restrições");

            oCorr.Add("10", "Agência em regime de encerramento");

            oCorr.Add("12", "Valor inválido");

            oCorr.Add("13", "Data de lançamento inválida");

            oCorr.Add("14", "Agência inválida");

            oCorr.Add("15", "DAC da conta corrente inválido");

            oCorr.Add("18", "Data do débito anterior … do processamento");

            oCorr.Add("30", "Sem contrato de débito automático");

            oCorr.Add("31", "Débito efetuado em data diferente da data informada-feriado na praça de débito");

            oCorr.Add("47", "Valor do débito acima do limite");

            oCorr.Add("48", "Limite diário de débitos ultrapassado");

            oCorr.Add("49", "CPF/CNPJ do debitado inválido");

            oCorr.Add("50", "CPF/CNPJ do debitado não pertence a conta corrente indicada");

            oCorr.Add("96", "Manutenção do cadastro");

            oCorr.Add("97", "Cancelamento-não encontrado");

            oCorr.Add("98", "Cancelamento-não efetuado, fora de tempo hábil");

            oCorr.Add("99", "Cancelamento-cancelado conforme solicitação");

            oCorr.Add("AQ", "Tipo/Quantidade de moeda inválida");

            oCorr.Add("AT", "Débito autorizado");

            oCorr.Add("ID", "Valor da mora inválido/Identificação do cliente não localizada");
            
            oCorr.Add("BD", "Confirmação de agendamento");

            oCorr.Add("IR", "Restrição de cadastramento pela empresa");

            oCorr.Add("IC", "Cliente cadastrado em outro banco com data posterior");

            oCorr.Add("IN", "Cliente não cadastrado");

            oCorr.Add("IA", "Exclusão solicitada por interesse do cliente");

            oCorr.Add("IE", "Exclusão por alteração cadastral do cliente");

            oCorr.Add("IF", "Exclusão por ter sido transferido para outro banco");

            oCorr.Add("IG", "Exclusão por insuficiência de fundos");

            oCorr.Add("NA", "Débito não autorizado");

            oCorr.Add("PE", "Débito pendente de autorização");

            oCorr.Add("RC", "Débito recusado");

            return oCorr;
        }

        /// <summary>
        /// Groups each automatic-debit code into a processing outcome for the totals report. "00"
        /// and "31" count as debited, "BD" as a confirmed schedule, "AT" as authorized, and every
        /// other listed code as a rejected entry. Gravar_Totais_Transacao_Debito_Automatico tests
        /// the same four accepted codes by hand, so a new accepted code has to be added in both
        /// places. The dictionary is built fresh on each call.
        /// </summary>
        public Dictionary<string, string> OcorrenciasProcessamento_Debito_Automatico()
        {
            Dictionary<string, string> oOcorr = new Dictionary<string, string>();

            oOcorr.Add("00", "DÉBITO EFETIVADO");

            oOcorr.Add("BD", "CONFIRMAÇÃO DE AGENDAMENTO");

            oOcorr.Add("01", "ENTRADA REJEITADA");

            oOcorr.Add("02", "ENTRADA REJEITADA");

            oOcorr.Add("04", "ENTRADA REJEITADA");

            oOcorr.Add("10", "ENTRADA REJEITADA");

            oOcorr.Add("12", "ENTRADA REJEITADA");

            oOcorr.Add("13", "ENTRADA REJEITADA");

            oOcorr.Add("14", "ENTRADA REJEITADA");

            oOcorr.Add("15", "ENTRADA REJEITADA");

            oOcorr.Add("18", "ENTRADA REJEITADA");

            oOcorr.Add("30", "ENTRADA REJEITADA");

            oOcorr.Add("31", "DÉBITO EFETIVADO");

            oOcorr.Add("47", "ENTRADA REJEITADA");

            oOcorr.Add("48", "ENTRADA REJEITADA");

            oOcorr.Add("49", "ENTRADA REJEITADA");

            oOcorr.Add("50", "ENTRADA REJEITADA");

            oOcorr.Add("96", "ENTRADA REJEITADA");

            oOcorr.Add("97", "ENTRADA REJEITADA");

            oOcorr.Add("98", "ENTRADA REJEITADA");

            oOcorr.Add("99", "ENTRADA REJEITADA");

            oOcorr.Add("AQ", "ENTRADA REJEITADA");

            oOcorr.Add("AT", "DÉBITO AUTORIZADO");

            oOcorr.Add("ID", "ENTRADA REJEITADA");

            oOcorr.Add("IR", "ENTRADA REJEITADA");

            oOcorr.Add("IC", "ENTRADA REJEITADA");

            oOcorr.Add("IN", "ENTRADA REJEITADA");

            oOcorr.Add("IA", "ENTRADA REJEITADA");

            oOcorr.Add("IE", "ENTRADA REJEITADA");

            oOcorr.Add("IF", "ENTRADA REJEITADA");

            oOcorr.Add("IG", "ENTRADA REJEITADA");

            oOcorr.Add("NA", "ENTRADA REJEITADA");

            oOcorr.Add("PE", "ENTRADA REJEITADA");

            oOcorr.Add("RC", "ENTRADA REJEITADA");

            return oOcorr;
        }

        /// <summary>
        /// Keeps one entry per occurrence code in _ResProc. The first record of a code creates an
        /// entry with a count of 1 and its value. Later records of that code increment Qtde and add
        /// vr to Valor on the entry read back for it. Codes are used exactly as given, so "01" and
        /// " 01" are kept apart.
        /// </summary>
        private void Totaliza_Transacoes_Debito_Automatico(string Ocorrencia, decimal vr)
        {
            if (_ResProc.ContainsKey(Ocorrencia))
            {
                TransacoesRetornoCobranca oTrans = _ResProc[Ocorrencia];
                oTrans.Qtde += 1; oTrans.Valor += vr;
            }
            else
            {
                _ResProc.Add(Ocorrencia, new TransacoesRetornoCobranca(1, vr));
            }
        }

        /// <summary>
        /// Copies _ResProc into the "OcorrenciasDebAutomatico" table, whose columns are code,
        /// description, count and value; the DataSet passed in must already contain that table.
        /// Codes 00, BD, AT and 31 each get their own row. Every other code, listed or not, is
        /// folded into one "03" row written after the loop. Example: "00" with 4 and 400.00, "01"
        /// with 2 and 150.00, and "IN" with 1 and 50.00 give a "00" row and a "03" row of 3 and
        /// 200.00.
        /// </summary>
        private void Gravar_Totais_Transacao_Debito_Automatico(ref DataSet oDs)
        {
            Dictionary<string, string> oOcorr = OcorrenciasProcessamento_Debito_Automatico();

            string cod = string.Empty;
            string descricao = string.Empty;
            int qtde = 0;
            decimal vr;

            int qtde_outros_codigos_rejeicao = 0;
            decimal vr_outros_codigos_rejeicao = 0;

            foreach (var oRT in _ResProc)
            {
                cod = oRT.Key;

                // The description found here is only written for the four accepted codes; for
                // folded codes it is discarded.
                if (oOcorr.ContainsKey(cod))
                {
                    descricao = oOcorr[cod];
                }
                else
                {
                    descricao = string.Empty;
                }

                qtde = oRT.Value.Qtde;
                vr = oRT.Value.Valor;

                // These four are the codes the outcome table marks as debited, scheduled or
                // authorized, so each is reported separately with its own count and value.
                if (cod == "00" || cod == "BD" || cod == "AT" || cod == "31")
                {
                    oDs.Tables["OcorrenciasDebAutomatico"].Rows.Add(
                        cod,
                        descricao,
                        qtde,
                        vr);
                }
                else
                {
                    // Every rejection code adds its quantity and value to the totals written
                    // below as a single "03" row.
                    qtde_outros_codigos_rejeicao += qtde;
                    vr_outros_codigos_rejeicao += vr;
                }
            }

            // The combined rejection row is skipped when no other code was counted, so the table
            // never gets an "03" row with a count of zero.
            if (qtde_outros_codigos_rejeicao > 0)
            {
                cod = "03";
                oDs.Tables["OcorrenciasDebAutomatico"].Rows.Add(
                           cod,
                           "ENTRADA REJEITADA",
                           qtde_outros_codigos_rejeicao,
                           vr_outros_codigos_rejeicao);
            }
        }

        /// <summary>
        /// Adds one row to "Registros_Rejeitados" for a receipt whose automatic-debit return code
        /// is not a success, with null in the first column, then the receipt, the fixed group
        /// "Rejeições" and "code - text". Blank codes, "00" and "31", which the outcome table
        /// counts as debited, are skipped; any other code, including "BD" and "AT", is written.
        /// Example: Recibo 1050 with "01" gives "01 - Insuficiência de fundos". An unlisted code
        /// gets the fallback text asking the user to check with the bank.
        /// </summary>
        private void Grava_Rejeicao_Debito_Automatico(int Recibo, string Cod_Rejeicao)
        {
            if (string.IsNullOrWhiteSpace(Cod_Rejeicao) || Cod_Rejeicao == "00" || Cod_Rejeicao == "31")
            {
                return;
            }

            Dictionary<string, string> oDescricao = oDescricao_Ocorrencias_Debito_Automatico();

            string sMotivo = string.Empty;

            if (oDescricao.TryGetValue(Cod_Rejeicao, out sMotivo))
            {
                sMotivo = Cod_Rejeicao + " - " + sMotivo;
            }
            else
            {
                sMotivo = Cod_Rejeicao + " - Ocorrência não identificada para este código - Verifique junto ao banco ";
            }

            _odsBaixa.Tables["Registros_Rejeitados"].Rows.Add(null, Recibo, "Rejeições", sMotivo);
        }

        #endregion

        /// <summary>
        /// Reads the credit date from the first line of the return file. Characters at offsets 113
        /// to 118 hold day, month and two-digit year, and are rebuilt as "dd/MM/20yy" for
        /// Convert.ToDateTime, which parses with the current culture and so expects day-first
        /// order. The stream is rewound first, so earlier reads do not matter. An empty stream
        /// gives a null line and a NullReferenceException, and a first line shorter than 119
        /// characters throws ArgumentOutOfRangeException. The reader is not disposed, which leaves
        /// the caller's stream open.
        /// </summary>
        public DateTime? Pega_Data_Credito(Stream oArquivo)
        {
            oArquivo.Position = 0;
            StreamReader oSR = new StreamReader(oArquivo);
            string linha = oSR.ReadLine();
            return Convert.ToDateTime(linha.Substring(113, 2) + "/" + linha.Substring(115, 2) + "/20" + linha.Substring(117, 2));
        }

        /// <summary>
        /// Reads the file date from a line the caller has already read, at offsets 94 to 99 in
        /// ddMMyy form. This is the same position where HeaderCobranca writes the generation date
        /// in a remittance header. It only applies when _Tamanho_Linha, set elsewhere in the class,
        /// is 400; otherwise it returns null without reading the line. The century and culture
        /// rules are the same as in Pega_Data_Credito.
        /// </summary>
        public DateTime? Pega_Data_Arquivo(string linha)
        {
            DateTime? dtRetorno = null;
            if (_Tamanho_Linha == 400)
            {
                dtRetorno = Convert.ToDateTime(linha.Substring(94, 2) + "/" + linha.Substring(96, 2) + "/20" + linha.Substring(98, 2));
            }
            return dtRetorno;
        }

        #region CNAB 400

        /// <summary>
        /// Checks the first line of the stream before a return file is processed, and
        /// _Tamanho_Linha must already hold that file's line length. A length of 400 with "RETORNO"
        /// at offsets 2 to 8 passes. A length of 400 with anything else there fails as not a return
        /// file, and any other length fails as an unsupported layout. On failure the reason is left
        /// in _ErroValidacaoRetorno and false is returned. Because the length test comes first in
        /// the &amp;&amp;, Substring is not reached for other lengths.
        /// </summary>
        public bool Valida_Arq_Retorno(Stream oArquivo)
        {
            try
            {
                oArquivo.Position = 0;
                StreamReader oSR = new StreamReader(oArquivo);
                string linha = oSR.ReadLine();

                if (_Tamanho_Linha == 400 && linha.Substring(2, 7) != "RETORNO")
                {
                    _ErroValidacaoRetorno = "O arquivo informado não é do tipo retorno de cobrança";
                    return false;
                }
                else if (_Tamanho_Linha != 400)
                {
                    _ErroValidacaoRetorno = "O arquivo informado não corresponde ao layout de 400 posições implementado";
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the registration-rejection texts, building them into _oCorr_Cobranca on first
        /// use and returning that same instance on every later call. Because of this,
        /// Grava_Rejeicao does not rebuild the table for each record. A caller that changes the
        /// returned dictionary changes it for all later calls on this object.
        /// </summary>
        private Dictionary<string, string> oCorrencias_Cobranca()
        {
            if (_oCorr_Cobranca == null)
            {
                _oCorr_Cobranca = new Dictionary<string, string>();

                _oCorr_Cobranca.Add("03", "Não foi possivel atribuir a Agência pelo CEP ou CEP inválido");
                _oCorr_Cobranca.Add("04", "Sigla do Estado inválida");
                _oCorr_Cobranca.Add("05", "Prazo da operação menor que prazo mínimo ou maior que máximo");
                _oCorr_Cobranca.Add("07", "Valor do título maior que 10.000.000,00");
                _oCorr_Cobranca.Add("08", "Nome do sacado não informado ou deslocado");
                _oCorr_Cobranca.Add("09", "Agência encerrada");
                _oCorr_Cobranca.Add("10", "Logradouro não informado ou deslocado");
                _oCorr_Cobranca.Add("11", "CEP não numérico");
                _oCorr_Cobranca.Add("12", "Nome Sacador Avalista não informado ou deslocado");
                _oCorr_Cobranca.Add("13", "CEP incompatível com a SIGLA do estado");
                _oCorr_Cobranca.Add("14", "Nosso número já registrado no cadastro do banco ou fora da faixa");
                _oCorr_Cobranca.Add("15", "Nosso número em duplicidade no mesmo movimento");
                _oCorr_Cobranca.Add("18", "Data da entrada inválida para operar com esta carteira");
                _oCorr_Cobranca.Add("19", "Ocorrência inválida");
                _oCorr_Cobranca.Add("21", "Carteira não aceita ou Estado da agência diferente do estado do sacado");
                _oCorr_Cobranca.Add("22", "Carteira não permitida - Necessário cadastrar faixa livre");
                _oCorr_Cobranca.Add("26", "Agência/Conta não liberada para operar com cobrança");
                _oCorr_Cobranca.Add("27", "CNPJ do cedente inapto");
                _oCorr_Cobranca.Add("29", "Código da empresa - Categoria da conta inválida");
                _oCorr_Cobranca.Add("30", "Entradas bloqueadas, conta suspensa em cobrança");
                _oCorr_Cobranca.Add("31", "Conta não tem permissão para protestar");
                _oCorr_Cobranca.Add("35", "IOF maior que 5%");
                _oCorr_Cobranca.Add("36", "Quantidade de moeda incompatível com valor do título");
                _oCorr_Cobranca.Add("37", "Cnpj/Cpf inválido, não numérico, zerado, inoperante na Receita Federal");
                _oCorr_Cobranca.Add("42", "Nosso número fora de faixa");
                _oCorr_Cobranca.Add("52", "Agência cobradora - Empresa não aceita banco correspondente");
                _oCorr_Cobranca.Add("53", "Agência cobradora - Empresa não aceita banco correspondente - Cobrança mensagem");
                _oCorr_Cobranca.Add("54", "Data vencimento - Bco.correspondente - Título com vencimento inferior a 15 dias");
                _oCorr_Cobranca.Add("55", "CEP não pertence a depositária informada");
                _oCorr_Cobranca.Add("56", "Vencimento superior a 180 dias da data de entrada");
                _oCorr_Cobranca.Add("57", "Data vencimento - CEP so depositária Bco.Brasil c/vencto.inferior a 8 dias");
                _oCorr_Cobranca.Add("60", "Valor do abatimento inválido");
                _oCorr_Cobranca.Add("61", "Juros - Juros de mora maior que permitido");
                _oCorr_Cobranca.Add("63", "Desconto - Valor por dia de desconto não permitido");
                _oCorr_Cobranca.Add("64", "Data de emissão do título inválida");
                _oCorr_Cobranca.Add("65", "Taxa financiamento inválida");
                _oCorr_Cobranca.Add("66", "Data de vencimento inválida - fora de prazo");
                _oCorr_Cobranca.Add("67", "Valor/Quantidade de moeda inválido");
                _oCorr_Cobranca.Add("68", "Carteira inválida");
                _oCorr_Cobranca.Add("69", "Carteira inválida para t´titulos com rateio de crédito");
                _oCorr_Cobranca.Add("70", "Cedente não cadastrado para fazer rateio de crédito");
                _oCorr_Cobranca.Add("78", "Duplicidade de agencia/conta beneficiária do rateio de crédito");
                _oCorr_Cobranca.Add("80", "Qtde.contas do rateio do crédito maior que o permitido (maximo 30");
                _oCorr_Cobranca.Add("81", "Agência/conta do rateio de crédito inválida (não é Itaú)");
                _oCorr_Cobranca.Add("82", "Desconto/Abatimento não permitido para títulos com rateio de crédito");
                _oCorr_Cobranca.Add("83", "Valor do título menor que soma dos valores para rateio");
                _oCorr_Cobranca.Add("84", "Agência/Conta beneficiária do rateio é a centralizadora de créditos do cedente");
                _oCorr_Cobranca.Add("85", "Agência/Conta do cedente é contratual - Rateio de crédito não permitido");
                _oCorr_Cobranca.Add("86", "Código do tipo de valor inválido - Não previsto para rateio de crédito");
                _oCorr_Cobranca.Add("87", "Registro tipo 4 sem informação de agência/conta beneficiária de rateio");
                _oCorr_Cobranca.Add("90", "Cobrança mensagem - Número da linha da mensagem inválido");
                _oCorr_Cobranca.Add("91", "DAC Agência/Conta corrente inválido");
                _oCorr_Cobranca.Add("92", "DAC Agência/Conta/Carteira/Noss número inválido");
                _oCorr_Cobranca.Add("93", "SIGLA estado inválido");
                _oCorr_Cobranca.Add("94", "SIGLA estado incompatível com CEP do sacado");
                _oCorr_Cobranca.Add("95", "CEP do sacado não numérico ou inválido");
                _oCorr_Cobranca.Add("96", "Endereço/Nome/Cidade sacado inválido");
                _oCorr_Cobranca.Add("97", "Cobrança mensagem sem mensagem (so de campos fixos) porém com registro tipo 7 ou 8");
                _oCorr_Cobranca.Add("98", "FLASH Inválido - Não informado ou diferente do cadastrado na agência/conta");
                _oCorr_Cobranca.Add("99", "FLASH Inválido - Cadastrado e sem registro de mensagem correspondente");
            }
            return _oCorr_Cobranca;
        }

        /// <summary>
        /// Adds a rejection row for one receipt of a collection return; blank codes and "00" are
        /// skipped. Other codes are written as "code - text" from the cached table, or with the
        /// fallback text when not listed. Example: Recibo 77 with "14" gives "14 - Nosso número já
        /// registrado no cadastro do banco ou fora da faixa". The group column holds the
        /// entry-rejected label, unlike the "Rejeições" used by automatic-debit rows in the same
        /// table.
        /// </summary>
        private void Grava_Rejeicao(int Recibo, string Cod_Rejeicao)
        {
            if (string.IsNullOrWhiteSpace(Cod_Rejeicao) || Cod_Rejeicao == "00")
            {
                return;
            }

            Dictionary<string, string> oCorrencias = oCorrencias_Cobranca();

            string sMotivo = string.Empty;

            if (oCorrencias.TryGetValue(Cod_Rejeicao, out sMotivo))
            {
                sMotivo = Cod_Rejeicao + " - " + sMotivo;
            }
            else
            {
                sMotivo = Cod_Rejeicao + " - Ocorrência não identificada para este código - Verifique junto ao banco ";
            }

            _odsBaixa.Tables["Registros_Rejeitados"].Rows.Add(
                null,
                Recibo,
                "Cobrança - Rejeições ( Entrada da cobrança rejeitada )",
                sMotivo);
        }

        /// <summary>
        /// Counts records per code into _ResProc with the same steps as
        /// Totaliza_Transacoes_Debito_Automatico, which fills the same dictionary.
        /// </summary>
        private void Totaliza_Transacoes(string Ocorrencia, decimal vr)
        {
            if (_ResProc.ContainsKey(Ocorrencia))
            {
                TransacoesRetornoCobranca oTrans = _ResProc[Ocorrencia];
                oTrans.Qtde += 1; oTrans.Valor += vr;
            }
            else
            {
                _ResProc.Add(Ocorrencia, new TransacoesRetornoCobranca(1, vr));
            }
        }

        /// <summary>
        /// Adds a rejected write-off row for one receipt to "Baixas_Rejeitadas" with the fixed
        /// group "DIVERSOS". The code is described through OcorrenciasProcessamento, the
        /// processing-outcome table, not the rejection-reason table. Known codes become "code -
        /// text" and unknown ones are written as the bare code. Example: "15" gives "15 - BAIXAS
        /// REJEITADAS". There is no blank check here, and a null code makes TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        private void Baixa_Rejeitada_Recibos(int Recibo, string Cod_Rejeicao)
        {
            Dictionary<string, string> oOcorr = OcorrenciasProcessamento();

            string sOcorrencia = string.Empty;

            if (oOcorr.TryGetValue(Cod_Rejeicao, out sOcorrencia))
            {
                sOcorrencia = Cod_Rejeicao + " - " + sOcorrencia;
            }
            else
            {
                sOcorrencia = Cod_Rejeicao;
            }

            _odsBaixa.Tables["Baixas_Rejeitadas"].Rows.Add(null, Recibo, "DIVERSOS", sOcorrencia);
        }

        /// <summary>
        /// Records one confirmed entry per receipt in "EntradaConfirmadaAnalitica". The values go
        /// in as receipt, value and code, which is a different order from the parameters and must
        /// match the table's column order.
        /// </summary>
        private void Entrada_ConfirmadaAnalitica(int Recibo, string Cod_Rejeicao, decimal valor)
        {
            _odsBaixa.Tables["EntradaConfirmadaAnalitica"].Rows.Add(Recibo, valor, Cod_Rejeicao);
        }

        /// <summary>
        /// Adds one "Ocorrencias" row per code gathered in _ResProc, with the outcome text from
        /// OcorrenciasProcessamento or empty text for unlisted codes. Unlike the automatic-debit
        /// version nothing is folded together, so every code keeps its own row. Example: "06" with
        /// a count of 12 and 3400.00 becomes the row "06", "LIQUIDAÇÃO NORMAL", 12, 3400.00, in
        /// _ResProc enumeration order.
        /// </summary>
        private void Gravar_Totais_Transacao(ref DataSet oDs)
        {
            Dictionary<string, string> oOcorr = OcorrenciasProcessamento();

            string cod = string.Empty;
            string descricao = string.Empty;
            int qtde = 0;
            decimal vr = 0;

            foreach (var oRT in _ResProc)
            {
                cod = oRT.Key;

                if (oOcorr.ContainsKey(cod))
                {
                    descricao = oOcorr[cod];
                }
                else
                {
                    descricao = string.Empty;
                }

                qtde = oRT.Value.Qtde;
                vr = oRT.Value.Valor;

                oDs.Tables["Ocorrencias"].Rows.Add(
                    cod,
                    descricao,
                    qtde,
                    vr);
            }
        }

        /// <summary>
        /// Maps collection-return occurrence codes to their processing outcome. A new dictionary is
        /// built on every call, including once per rejected write-off in Baixa_Rejeitada_Recibos
        /// and once per totals run. Keys must stay unique, because Dictionary.Add throws on a
        /// repeated key.
        /// </summary>
        public Dictionary<string, string> OcorrenciasProcessamento()
        {
            Dictionary<string, string> oOcorr = new Dictionary<string, string>();
            oOcorr.Add("02", "ENTRADA CONFIRMADA");
            oOcorr.Add("03", "ENTRADA REJEITADA");
            oOcorr.Add("04", "ALTERAÇÃO DE DADOS ACATADA");
            oOcorr.Add("05", "ALTERAÇÃO DE DADOS – BAIXA");
            oOcorr.Add("06", "LIQUIDAÇÃO NORMAL");
            oOcorr.Add("07", "LIQUIDAÇÃO PARCIAL");
            oOcorr.Add("08", "LIQUIDAÇÃO EM CARTÓRIO");
            oOcorr.Add("09", "BAIXA SIMPLES");
            oOcorr.Add("10", "BAIXA POR TER SIDO LIQUIDADO");
            oOcorr.Add("11", "EM SER");
            oOcorr.Add("12", "ABATIMENTO CONCEDIDO");
            oOcorr.Add("13", "ABATIMENTO CANCELADO");
            oOcorr.Add("14", "VENCIMENTO ALTERADO");
            oOcorr.Add("15", "BAIXAS REJEITADAS");
            oOcorr.Add("16", "INSTRUÇÕES REJEITADAS");
            oOcorr.Add("17", "ALTERAÇÃO/EXCLUSÃO DE DADOS REJEITADOS");
            oOcorr.Add("18", "COBRANÇA CONTRATUAL");
            oOcorr.Add("19", "CONFIRMA RECEBIMENTO DE INSTRUÇÃO DE PROTESTO");
            oOcorr.Add("20", "CONFIRMA RECEBIMENTO DE INSTRUÇÃO DE SUSTAÇÃO DE PROTESTO /TARIFA");
            oOcorr.Add("21", "CONFIRMA RECEBIMENTO DE INSTRUÇÃO DE NÃO PROTESTAR");
            oOcorr.Add("23", "TÍTULO ENVIADO A CARTÓRIO/TARIFA");
            oOcorr.Add("24", "INSTRUÇÃO DE PROTESTO REJEITADA / SUSTADA / PENDENTE");
            oOcorr.Add("25", "ALEGAÇÕES DO PAGADOR");
            oOcorr.Add("26", "TARIFA DE AVISO DE COBRANÇA");
            oOcorr.Add("27", "TARIFA DE EXTRATO POSIÇÃO");
            oOcorr.Add("28", "TARIFA DE RELAÇÃO DAS LIQUIDAÇÕES");
            oOcorr.Add("29", "TARIFA DE MANUTENÇÃO DE TÍTULOS VENCIDOS");
            oOcorr.Add("30", "DÉBITO MENSAL DE TARIFAS");
            oOcorr.Add("32", "BAIXA POR TER SIDO PROTESTADO");
            oOcorr.Add("33", "CUSTAS DE PROTESTO");
            oOcorr.Add("34", "CUSTAS DE SUSTAÇÃO");
            oOcorr.Add("35", "CUSTAS DE CARTÓRIO DISTRIBUIDOR");
            oOcorr.Add("36", "CUSTAS DE EDITAL");
            oOcorr.Add("37", "CNPJ/CPF INVÁLIDO, NÃO NUMÉRICO, ZERADO, INOPERANTE NA RECEITA FEDERAL");
            oOcorr.Add("38", "TARIFA DE INSTRUÇÃO");
            oOcorr.Add("39", "TARIFA DE OCORRÊNCIAS");
            oOcorr.Add("40", "TARIFA MENSAL DE EMISSÃO DE BOLETO/TARIFA MENSAL DE ENVIO DE DUPLICATA");
            oOcorr.Add("41", "DÉBITO MENSAL DE TARIFAS – EXTRATO DE POSIÇÃO");
            oOcorr.Add("42", "DÉBITO MENSAL DE TARIFAS – OUTRAS INSTRUÇÕES");
            oOcorr.Add("43", "DÉBITO MENSAL DE TARIFAS – MANUTENÇÃO DE TÍTULOS VENCIDOS");
            oOcorr.Add("44", "DÉBITO MENSAL DE TARIFAS – OUTRAS OCORRÊNCIAS");
            oOcorr.Add("45", "DÉBITO MENSAL DE TARIFAS – PROTESTO");
            oOcorr.Add("46", "DÉBITO MENSAL DE TARIFAS – SUSTAÇÃO DE PROTESTO");
            oOcorr.Add("47", "BAIXA COM TRANSFERÊNCIA PARA DESCONTO");
            oOcorr.Add("48", "CUSTAS DE SUSTAÇÃO JUDICIAL");
            oOcorr.Add("51", "TARIFA MENSAL REF A ENTRADAS BANCOS CORRESPONDENTES NA CARTEIRA");
            oOcorr.Add("52", "TARIFA MENSAL BAIXAS NA CARTEIRA");
            oOcorr.Add("53", "TARIFA MENSAL BAIXAS EM BANCOS CORRESPONDENTES NA CARTEIRA");
            oOcorr.Add("54", "TARIFA MENSAL DE LIQUIDAÇÕES NA CARTEIRA");
            oOcorr.Add("55", "TARIFA MENSAL DE LIQUIDAÇÕES EM BANCOS CORRESPONDENTES NA CARTEIRA");
            oOcorr.Add("56", "CUSTAS DE IRREGULARIDADE");
            oOcorr.Add("57", "INSTRUÇÃO CANCELADA");
            oOcorr.Add("59", "BAIXA POR CRÉDITO EM C/C ATRAVÉS DO SISPAG 60 ENTRADA REJEITADA CARNÊ");
            oOcorr.Add("61", "TARIFA EMISSÃO AVISO DE MOVIMENTAÇÃO DE TÍTULOS");
            oOcorr.Add("62", "DÉBITO MENSAL DE TARIFA – AVISO DE MOVIMENTAÇÃO DE TÍTULOS");
            oOcorr.Add("63", "TÍTULO SUSTADO JUDICIALMENTE");
            oOcorr.Add("64", "ENTRADA CONFIRMADA COM RATEIO DE CRÉDITO");
            oOcorr.Add("65", "PAGAMENTO COM CHEQUE – AGUARDANDO COMPENSAÇÃO");
            oOcorr.Add("69", "CHEQUE DEVOLVIDO");
            oOcorr.Add("71", "ENTRADA REGISTRADA, AGUARDANDO AVALIAÇÃO");
            oOcorr.Add("72", "BAIXA POR CRÉDITO EM C/C ATRAVÉS DO SISPAG SEM TÍTULO CORRESPONDENTE");
            oOcorr.Add("73", "CONFIRMAÇÃO DE ENTRADA NA COBRANÇA SIMPLES – ENTRADA NÃO ACEITA NA COBRANÇA CONTRATUAL");
            oOcorr.Add("74", "INSTRUÇÃO DE NEGATIVAÇÃO EXPRESSA REJEITADA");
            oOcorr.Add("75", "CONFIRMAÇÃO DE RECEBIMENTO DE INSTRUÇÃO DE ENTRADA EM NEGATIVAÇÃO EXPRESSA");
            oOcorr.Add("76", "CHEQUE COMPENSADO");
            oOcorr.Add("77", "CONFIRMAÇÃO DE RECEBIMENTO DE INSTRUÇÃO DE EXCLUSÃO DE ENTRADA EM NEGATIVAÇÃO EXPRESSA");
            oOcorr.Add("78", "CONFIRMAÇÃO DE RECEBIMENTO DE INSTRUÇÃO DE CANCELAMENTO DE NEGATIVAÇÃO EXPRESSA");
            oOcorr.Add("79", "NEGATIVAÇÃO EXPRESSA INFORMACIONAL");
            oOcorr.Add("80", "CONFIRMAÇÃO DE ENTRADA EM NEGATIVAÇÃO EXPRESSA – TARIFA");
            oOcorr.Add("82", "CONFIRMAÇÃO DO CANCELAMENTO DE NEGATIVAÇÃO EXPRESSA – TARIFA");
            oOcorr.Add("83", "CONFIRMAÇÃO DE EXCLUSÃO DE ENTRADA EM NEGATIVAÇÃO EXPRESSA POR LIQUIDAÇÃO – TARIFA");
            oOcorr.Add("85", "TARIFA POR BOLETO (ATÉ 03 ENVIOS) COBRANÇA ATIVA ELETRÔNICA");
            oOcorr.Add("86", "TARIFA EMAIL COBRANÇA ATIVA ELETRÔNICA 87 TARIFA SMS COBRANÇA ATIVA ELETRÔNICA");
            oOcorr.Add("88", "TARIFA MENSAL POR BOLETO (ATÉ 03 ENVIOS) COBRANÇA ATIVA ELETRÔNICA");
            oOcorr.Add("89", "TARIFA MENSAL EMAIL COBRANÇA ATIVA ELETRÔNICA");
            oOcorr.Add("90", "TARIFA MENSAL SMS COBRANÇA ATIVA ELETRÔNICA");
            oOcorr.Add("91", "TARIFA MENSAL DE EXCLUSÃO DE ENTRADA DE NEGATIVAÇÃO EXPRESSA");
            oOcorr.Add("92", "TARIFA MENSAL DE CANCELAMENTO DE NEGATIVAÇÃO EXPRESSA");
            oOcorr.Add("93", "TARIFA MENSAL DE EXCLUSÃO DE NEGATIVAÇÃO EXPRESSA POR LIQUIDAÇÃO");
            return oOcorr;
        }

        #endregion


        #region CNAB 400 - Gerar Remessa de Cobrança

        /// <summary>
        /// Builds a CNAB 400 collection remittance for the header row whose id is id_Remessa. It
        /// stores the DataSet and that row in fields and resets the sequence counter to 0. It then
        /// calls HeaderCobranca, RegistrosTransacaoCobranca and TraillerCobranca in that order,
        /// since each appends to the same StringBuilder and advances the shared counter. Afterwards
        /// the header row's tam_linha is set to 400 and the table's changes are accepted, marking
        /// its rows unchanged. The builder is returned to the caller.
        /// </summary>
        public StringBuilder Gerar_Remessa_Cobranca(ref DataSet Movimento, int id_Remessa)
        {
            try
            {
                _odsRemessaCobranca = Movimento;

                _oRemessaCobranca = new StringBuilder();
                _SequencialCobranca = 0;

                _idRemessa = id_Remessa;
                // Select returns an empty array when no header has this id, so [0] then throws
                // IndexOutOfRangeException; if several rows share the id, the first is used.
                _drCobranca = _odsRemessaCobranca.Tables["Headers"].Select("id = " + _idRemessa.ToString())[0];
                _dtMensagens = _odsRemessaCobranca.Tables["MsgFlash"];
                _data_gravacao = Convert.ToDateTime(_drCobranca["data_gravacao"]);

                _Codigo_Flash = _drCobranca["codigo_layout"].ToString();

                if (_Codigo_Flash != string.Empty)
                {
                    // The layout row is only looked up when the header gives a layout code.
                    // Apostrophes are doubled so the code stays inside the DataTable expression's
                    // string literal, and a code with no matching Layout row throws
                    // IndexOutOfRangeException.
                    _dtLayout = _odsRemessaCobranca.Tables["Layout"].Select("codigo_flash = '" + _Codigo_Flash.Replace("'", "''") + "'")[0];
                }


                HeaderCobranca();
                RegistrosTransacaoCobranca();
                TraillerCobranca();

                _drCobranca["tam_linha"] = 400;
                // DataTableCollection finds names case-insensitively when only one table matches,
                // so "headers" here reaches the same table read above as "Headers".
                _odsRemessaCobranca.Tables["headers"].AcceptChanges();

                return _oRemessaCobranca;
            }
            catch (GoException e)
            {
                throw new GoException(e.Message);
            }
            catch (GoExceptionOperacional e)
            {
                throw new GoExceptionOperacional(e.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Appends the header line, which gets sequence 1 after the reset in
        /// Gerar_Remessa_Cobranca. Field widths add up to 400: "0", "1", "REMESSA", "01", a 15-wide
        /// service name, agency 4, "00", account 6, 8 blanks, company name 30, "341", a 15-wide
        /// bank name, the ddMMyy date at offset 94, 294 blanks and the six-digit sequence. Agency
        /// and account are left-padded with zeros but never cut, so a longer value makes the line
        /// longer. Example: agency "123" and account "4567" become "0123" and "004567".
        /// </summary>
        public void HeaderCobranca()
        {
            try
            {
                _SequencialCobranca++;

                _oRemessaCobranca.Append("0");
                _oRemessaCobranca.Append("1");
                _oRemessaCobranca.Append("REMESSA");
                _oRemessaCobranca.Append("01");
                _oRemessaCobranca.Append("COBRANCA".PadRight(15, ' '));
                _oRemessaCobranca.Append(_drCobranca["agencia_cedente"].ToString().Trim().PadLeft(4, '0'));
                _oRemessaCobranca.Append("00");
                _oRemessaCobranca.Append(_drCobranca["conta_corrente"].ToString().Trim().PadLeft(6, '0'));
                _oRemessaCobranca.Append(" ".PadRight(8, ' '));
                // The company name has special characters removed and is padded and cut to 30.
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(_drCobranca["nome_empresa"].ToString().ToUpper()).Trim().PadRight(30, ' ').Substring(0, 30));
                _oRemessaCobranca.Append("341");
                _oRemessaCobranca.Append("BANCO ITAU SA".PadRight(15, ' '));
                _oRemessaCobranca.Append(_data_gravacao.ToString("ddMMyy"));
                _oRemessaCobranca.Append(" ".PadRight(294, ' '));
                // AppendLine adds Environment.NewLine after the 400 characters, so the line break
                // is not part of the width and depends on the platform.
                _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));
            }
            catch (GoException e)
            {
                throw new GoException(e.Message);
            }
            catch (GoExceptionOperacional e)
            {
                throw new GoExceptionOperacional(e.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Writes the detail records for the current header. Lots are chosen by the header's
        /// conta_bancaria and carteira. For each lot, the receipts of this header with the lot's
        /// conta_bancaria_condo that are neither exempt nor automatic-debit are visited in receipt
        /// order, and the lot is kept in _LoteCobranca while they are written. Ocorrencia_Remessa
        /// decides what each receipt produces: "R" writes registration records, "B" writes a
        /// write-off request, and any other value writes nothing.
        /// </summary>
        private void RegistrosTransacaoCobranca()
        {
            try
            {
                Convert.ToInt32(_drCobranca["conta_bancaria"]);

                // Apostrophes in carteira are doubled to keep the filter's string literal intact,
                // and conta_bancaria goes through Convert.ToInt32, so a non-numeric value throws
                // before the filter is built.
                foreach (DataRow dr in _odsRemessaCobranca.Tables["Lotes"].Select("conta_bancaria = " + (Convert.ToInt32(_drCobranca["conta_bancaria"])).ToString() + " and carteira = '" + _drCobranca["carteira"].ToString().Replace("'", "''") + "'"))
                {
                    _LoteCobranca = dr;

                    int nConta_Banc_Condo = Convert.ToInt32(_LoteCobranca["conta_bancaria_condo"]);

                    // In a DataTable filter, isnull(debito_automatico,0) treats a null flag as 0,
                    // so receipts without the flag are included. The second Select argument sorts
                    // the matches by recibo.
                    string select = "id_Header = " + _idRemessa.ToString() + " and conta_bancaria_condo = " + nConta_Banc_Condo.ToString() + " and isento = 0 and isnull(debito_automatico,0) = 0";

                    foreach (DataRow DR in _odsRemessaCobranca.Tables["Recibos"].Select(select, "recibo"))
                    {
                        if (Convert.ToInt32(DR["isento"]) == 0)
                        {
                            if (_drCobranca["Ocorrencia_Remessa"].ToString() == "R")
                            {
                                TransacaoCobranca(DR);

                                // For "R" the main record is always written, and the fine and
                                // e-mail records follow unless carteira is "112" while a layout
                                // code is set. Example: a carteira "112" receipt with a layout
                                // code gets only the main record and the flash record. Any other
                                // receipt with a layout code gets all of them, with the flash
                                // record last.
                                if (DR["carteira"].ToString().Trim() != "112" || _Codigo_Flash == string.Empty)
                                {
                                    TransacaoCobranca_Multa(DR);
                                    TransacaoCobranca_email(DR);

                                    // Convert.ToBoolean throws InvalidCastException on DBNull, so
                                    // impr_banco must hold a value whenever this branch is
                                    // reached.
                                    if(Convert.ToBoolean(_drCobranca["impr_banco"]))
                                    {
                                        TransacoesMensagens(DR);
                                    }
                                }

                                if (_Codigo_Flash != string.Empty)
                                {
                                    TransacaoCobranca_Flash(DR);
                                }
                            }
                            else if (_drCobranca["Ocorrencia_Remessa"].ToString() == "B")
                            {
                                TransacaoPedidoBaixa(DR);
                            }
                        }
                    }
                }
            }
            catch (GoException e)
            {
                throw new GoException(e.Message);
            }
            catch (GoExceptionOperacional e)
            {
                throw new GoExceptionOperacional(e.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        #endregion

    }
}
