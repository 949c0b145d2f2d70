/*
 * Turns a string of back-to-back two-character occurrence codes into a readable list. It does this
 * in one protected method of the partial Bradesco class, which the rest of that class or a derived
 * class can call. The method reads the input from the front two characters at a time and looks
 * each pair up in a long if/else chain of fixed Portuguese texts. It appends each result to a
 * growing string with a pipe between entries. Only locals are used, so calls share no state and
 * need no particular order, and any exception raised while parsing is rethrown as a fresh
 * exception carrying just the message.
 */
using System;
using System.Collections.Generic;

namespace BancosTelmerix
{
    public partial class Bradesco : IBancos, IRemessaCobranca, ICobrancaOnline
    {
        /// <summary>
        /// Input is read as fixed pairs with no separator between codes: characters 0-1 form the
        /// first code, 2-3 the second, and so on. The output joins the descriptions with "|" in
        /// input order, so "AABW" gives "AA - Arquivo duplicado|BW - Pagamento efetuado". An empty
        /// or all-blank argument skips the loop and returns an empty string. A null argument fails
        /// on the first Trim and reaches the caller as a plain Exception carrying the
        /// NullReferenceException message.
        /// </summary>
        protected string Descricao_Ocorrencias_Arq_Retorno_500(string ocorrencias)
        {
            // This accumulator is returned at the end. It stays empty when the loop body never
            // runs, so all-blank input yields an empty string rather than null.
            string Resultado = string.Empty;
            // Holds the pair handled in the previous pass until it is overwritten, so the repeat
            // test below can compare against it. It starts empty and can never equal a
            // two-character Substring, so the first pair is always processed.
            string codigo = string.Empty;
            // The chain assigns this on every pass, either a listed text or the code itself, so a
            // value from an earlier pass never carries over into a later entry.
            string descricao = string.Empty;

            // The steps that can fail on bad input sit inside this block. Trim throws on a null
            // argument, and Substring(0, 2) throws when fewer than two characters remain. Both
            // raise standard .NET exceptions, which are handled by the last catch clause.
            try
            {
                // The test trims, but the parsing below does not, so blanks still count as
                // characters there. Trailing blanks end the loop: with "AA  " the first pass
                // consumes "AA", the rest "  " trims to empty and the loop stops. Leading blanks
                // do not end it: "  AA" first yields the pair "  ", which matches no branch, and
                // then "AA". An odd count of real characters, such as "AAB", leaves "B". That
                // passes this test, and Substring(0, 2) on the next line then throws
                // ArgumentOutOfRangeException.
                while (ocorrencias.Trim() != "")
                {
                    // Stops at the first pair that equals the pair just handled and keeps whatever
                    // has been built so far. For "AAAABW" the first pass adds the AA text, the
                    // second sees "AA" again and breaks, so BW is never read and the result is
                    // only "AA - Arquivo duplicado". A code that repeats with something in
                    // between, as in "AABWAA", does not trigger this test and appears twice in the
                    // result.
                    if (codigo == ocorrencias.Substring(0, 2))
                        break;
                    // The code comes from the untrimmed string, so it is exactly the next two
                    // characters, blanks included. This assignment must follow the comparison
                    // above, because codigo still holds the previous pair while that test runs.
                    // String == is ordinal and case-sensitive, so a lowercase pair such as "aa"
                    // matches no branch.
                    codigo = ocorrencias.Substring(0, 2);
                    // A code not listed here is reported as the bare code, without a description.
                    // New codes have to be added as another branch to show their description.
                    if (codigo == "AA") //rejeições da tabela, dos retornos aos bancos
                        descricao = "AA - Arquivo duplicado";
                    else if (codigo == "AB")
                        descricao = "AB - Data limite para desconto, sem valor correspondente";
                    else if (codigo == "AC")
                        descricao = "AC - Tipo de serviço inválido";
                    else if (codigo == "AD")
                        descricao = "AD - Modalidade de pagamento inválida";
                    else if (codigo == "AE")
                        descricao = "AE - Tipo de inscrição e identificação do cliente pagador incompatíveis";
                    else if (codigo == "AF")
                        descricao = "AF - Valores não numéricos ou zerados";
                    else if (codigo == "AG")
                        descricao = "AG - Tipo de inscrição e identificação do favorecido incompatível";
                    else if (codigo == "AJ")
                        descricao = "AJ - Tipo de movimento inválido";
                    else if (codigo == "AL")
                        descricao = "AL - Banco, agência ou conta inválido(a)";
                    else if (codigo == "AM")
                        descricao = "AM - Agência do favorecido inválida";
                    else if (codigo == "AN")
                        descricao = "AN - Conta corrente do favorecido inválida";
                    else if (codigo == "AO")
                        descricao = "AO - Nome do favorecido não informado";
                    else if (codigo == "AQ")
                        descricao = "AQ - Tipo de moeda inválido";
                    else if (codigo == "AT")
                        descricao = "AT - CNPJ/CPF do favorecido inválido";
                    else if (codigo == "AU")
                        descricao = "AU - Endereço do favorecido não informado";
                    else if (codigo == "AX")
                        descricao = "AX - CEP do favorecido inválido";
                    else if (codigo == "AY")
                        descricao = "AY - Alteração inválida; Banco anterior Bradesco";
                    else if (codigo == "AZ")
                        descricao = "AZ - Código de banco do favorecido inválido";
                    else if (codigo == "BD")
                        descricao = "BD - Pagamento agendado";
                    else if (codigo == "BE")
                        descricao = "BE - Hora de gravação inválida";
                    else if (codigo == "BF")
                        descricao = "BF - Identificação da empresa no banco inválida";
                    else if (codigo == "BG")
                        descricao = "BG - CNPJ/CPF do pagador inválido";
                    else if (codigo == "BH")
                        descricao = "BH - Tipo de inscrição do cliente favorecido inválido";
                    else if (codigo == "BI")
                        descricao = "BI - Data de vencimento inválida ou não preenchida";
                    else if (codigo == "BJ")
                        descricao = "BJ - Data de emissão do documento inválida";
                    else if (codigo == "BK")
                        descricao = "BK - Tipo de inscrição do cliente favorecido não permitido";
                    else if (codigo == "BL")
                        descricao = "BL - Data limite para desconto inválida";
                    else if (codigo == "BM")
                        descricao = "BM - Data para efetivação do pagamento inválida";
                    else if (codigo == "BN")
                        descricao = "BN - Data para efetivação anterior a do processamento";
                    else if (codigo == "BO")
                        descricao = "BO - Cliente não cadastrado";
                    else if (codigo == "BP")
                        descricao = "BP - Identificação de Título Bradesco divergente da original";
                    else if (codigo == "BQ")
                        descricao = "BQ - Data do documento posterior ao vencimento";
                    else if (codigo == "BT")
                        descricao = "BT - Desautorização efetuada";
                    else if (codigo == "BU")
                        descricao = "BU - Alteração efetuada";
                    else if (codigo == "BV")
                        descricao = "BV - Exclusão efetuada";
                    else if (codigo == "BW")
                        descricao = "BW - Pagamento efetuado";
                    else if (codigo == "CD")
                        descricao = "CD - Código de barras - valor do título divergente/inválido";
                    else if (codigo == "FA")
                        descricao = "FA - Código de origem inválido";
                    else if (codigo == "FB")
                        descricao = "FB - Data de gravação do arquivo inválida";
                    else if (codigo == "FC")
                        descricao = "FC - Tipo de documento inválido";
                    else if (codigo == "FD")
                        descricao = "FD - Valor da parcela inválido";
                    else if (codigo == "FE")
                        descricao = "FE - Número de pagamento inválido";
                    else if (codigo == "FF")
                        descricao = "FF - Valor de desconto sem data limite";
                    else if (codigo == "FG")
                        descricao = "FG - Data limite para desconto posterior ao vencimento";
                    else if (codigo == "FH")
                        descricao = "FH - Falta número e/ou série do documento";
                    else if (codigo == "FI")
                        descricao = "FI - Exclusão de agendamento não disponível";
                    else if (codigo == "FJ")
                        descricao = "FJ - Soma dos valores não confere";
                    else if (codigo == "FK")
                        descricao = "FK - Falta valor de pagamento";
                    else if (codigo == "FL")
                        descricao = "FL - Modalidade de pagamento inválida para o contrato";
                    else if (codigo == "FM")
                        descricao = "FM - Código de movimento inválido";
                    else if (codigo == "FN")
                        descricao = "FN - Tentativa de inclusão de registro existente";
                    else if (codigo == "FO")
                        descricao = "FO - Tentativa de alteração para registro inexistente";
                    else if (codigo == "FP")
                        descricao = "FP - Tentativa de efetivação de agendamento não disponível";
                    else if (codigo == "FQ")
                        descricao = "FQ - Tentativa de desautorização de agendamento não disponível";
                    else if (codigo == "FR")
                        descricao = "FR - Autorização de agendamento sem data de efetivação e sem data de vencimento";
                    else if (codigo == "FS")
                        descricao = "FS - Título em agendamento; Pedido de confirmação";
                    else if (codigo == "FT")
                        descricao = "FT - Tipo de inscrição do cliente pagador inválido";
                    else if (codigo == "FU")
                        descricao = "FU - Contrato inexistente ou inativo";
                    else if (codigo == "FV")
                        descricao = "FV - Cliente com convênio cancelado";
                    else if (codigo == "FW")
                        descricao = "FW - Valor autorizado inferior ao original";
                    else if (codigo == "FX")
                        descricao = "FX - Está faltando registro header";
                    else if (codigo == "FZ")
                        descricao = "FZ - Valor autorizado não confere para pagamento em atraso";
                    else if (codigo == "F0")
                        descricao = "F0 - Agendamento em atraso; Não permitido pelo convênio";
                    else if (codigo == "F1")
                        descricao = "F1 - Tentativa de agendamento com desconto fora do prazo";
                    else if (codigo == "F3")
                        descricao = "F3 - Tentativa de alteração inválida; Confirmação de débito já efetuada";
                    else if (codigo == "F4")
                        descricao = "F4 - Falta registro trailler";
                    else if (codigo == "F5")
                        descricao = "F5 - Valor do trailler não confere";
                    else if (codigo == "F6")
                        descricao = "F6 - Quantidade de registros do trailler não confere";
                    else if (codigo == "F7")
                        descricao = "F7 - Tentativa de alteração inválida; Pagamento já enviado ao Bradesco Instantâneo";
                    else if (codigo == "F8")
                        descricao = "F8 - Pagamento enviado após o horário estipulado";
                    else if (codigo == "F9")
                        descricao = "F9 - Tentativa de inclusão de registro existente em histórico";
                    else if (codigo == "GA")
                        descricao = "GA - Tipo de DOC/TED inválido";
                    else if (codigo == "GB")
                        descricao = "GB - Número de DOC/TED inválido";
                    else if (codigo == "GC")
                        descricao = "GC - Finalidade do DOC/TED inválida ou inexistente";
                    else if (codigo == "GD")
                        descricao = "GD - Conta corrente do favorecido encerrada/bloqueada";
                    else if (codigo == "GE")
                        descricao = "GE - Conta corrente do favorecido não recadastrada";
                    else if (codigo == "GF")
                        descricao = "GF - Inclusão de pagamento via modalidade 30 não permitida";
                    else if (codigo == "GG")
                        descricao = "GG - Campo livre do código de barras (linha digitável) inválido";
                    else if (codigo == "GH")
                        descricao = "GH - Dígito verificador do código de barras inválido";
                    else if (codigo == "GI")
                        descricao = "GI - Código da moeda da linha digitável inválido";
                    else if (codigo == "GJ")
                        descricao = "GJ - Conta poupança do favorecido inválida";
                    else if (codigo == "GK")
                        descricao = "GK - Conta poupança do favorecido não recadastrada";
                    else if (codigo == "GL")
                        descricao = "GL - Conta poupança do favorecido não encontrada";
                    else if (codigo == "GM")
                        descricao = "GM - Pagamento 3 (três) dias após o vencimento";
                    else if (codigo == "GN")
                        descricao = "GN - Conta complementar inválida";
                    else if (codigo == "GO")
                        descricao = "GO - Inclusão de DOC/TED para o banco 237 não permitido";
                    else if (codigo == "GP")
                        descricao = "GP - CNPJ/CPF do favorecido divergente do cadastro do banco";
                    else if (codigo == "GQ")
                        descricao = "GQ - Tipo de DOC/TED não permitido via sistema eletrônico";
                    else if (codigo == "GR")
                        descricao = "GR - Alteração inválida; Pagamento já enviado para agência pagadora";
                    else if (codigo == "GS")
                        descricao = "GS - Limite de pagamento excedido. Fale com o gerente da sua agência";
                    else if (codigo == "GT")
                        descricao = "GT - Limite vencido/vencer em 30 dias";
                    else if (codigo == "GU")
                        descricao = "GU - Pagamento agendado por aumento de limite ou redução no total autorizado";
                    else if (codigo == "GV")
                        descricao = "GV - Cheque de OP estornado conforme seu pedido";
                    else if (codigo == "GW")
                        descricao = "GW - Conta corrente ou conta poupança com razão não permitido para efetivação de crédito";
                    else if (codigo == "GX")
                        descricao = "GX - Cheque OP com data limite vencida";
                    else if (codigo == "GY")
                        descricao = "GY - Conta poupança do favorecido encerrada/bloqueada";
                    else if (codigo == "GZ")
                        descricao = "GZ - Conta corrente do pagador encerrada/bloqueada";
                    else if (codigo == "HA")
                        descricao = "HA - Agendado, débito sob consulta de saldo";
                    else if (codigo == "HB")
                        descricao = "HB - Pagamento não efetuado, saldo insuficiente";
                    else if (codigo == "HC")
                        descricao = "HC - Pagamento não efetuado, além de saldo insuficiente, conta com cadastro no DVL";
                    else if (codigo == "HD")
                        descricao = "HD - Pagamento não efetuado, além de saldo insuficiente, conta bloqueada";
                    else if (codigo == "HE")
                        descricao = "HE - Data de vencimento/pagamento fora do prazo de operação do banco";
                    else if (codigo == "HF")
                        descricao = "HF - Processado e agendado";
                    else if (codigo == "HG")
                        descricao = "HG - Processado e não debitado por saldo insuficiente";
                    else if (codigo == "HI")
                        descricao = "HI - Cheque OP emitido nesta data";
                    else if (codigo == "JA")
                        descricao = "JA - Código de lançamento inválido";
                    else if (codigo == "JB")
                        descricao = "JB - DOC/TED/Títulos devolvidos e estornados";
                    else if (codigo == "JC")
                        descricao = "JC - Modalidade alterada de 07/CIP, para 08/STR";
                    else if (codigo == "JD")
                        descricao = "JD - Modalidade alterada de 07/CIP, para 03/DOC COMPE";
                    else if (codigo == "JE")
                        descricao = "JE - Modalidade alterada de 08/STR, para 07/CIP";
                    else if (codigo == "JF")
                        descricao = "JF - Modalidade alterada de 08/STR, para 03/COMPE";
                    else if (codigo == "JG")
                        descricao = "JG - Alteração de modalidade via arquivo não permitido";
                    else if (codigo == "JH")
                        descricao = "JH - Horário  de consulta de saldo após encerramento rotina";
                    else if (codigo == "JI")
                        descricao = "JI - Modalidade alterada de 01/Crédito em conta para 05/Crédito em conta real time";
                    else if (codigo == "JJ")
                        descricao = "JJ - Horário de agendamento inválido";
                    else if (codigo == "JK")
                        descricao = "JK - Tipo de conta - modalidade DOC/TED - inválido";
                    else if (codigo == "JL")
                        descricao = "JL - Título agendado/descontado";
                    else if (codigo == "JM")
                        descricao = "JM - Alteração não permitida, título antecipado/descontado";
                    else if (codigo == "JN")
                        descricao = "JN - Modalidade alterada de 05/Crédito em conta real time para 01/Crédito em conta";
                    else if (codigo == "JO")
                        descricao = "JO - Exclusão não permitida, título antecipado/descontado";
                    else if (codigo == "JP")
                        descricao = "JP - Pagamento com limite TED excedido. Fale com o gerente da sua agência para autorização";
                    else if (codigo == "KO")
                        descricao = "KO - Autorização para débito em conta";
                    else if (codigo == "KP")
                        descricao = "KP - Cliente pagador não cadastrado do PAGFOR";
                    else if (codigo == "KQ")
                        descricao = "KQ - Modalidade inválida para pagador em teste";
                    else if (codigo == "KR")
                        descricao = "KR - Banco destinatário não operante nesta data";
                    else if (codigo == "KS")
                        descricao = "KS - Modalidade alterada de DOC. Para TED";
                    else if (codigo == "KT")
                        descricao = "KT - Data de efetivação alterada para próximo MOVTO. ** TRAG";
                    else if (codigo == "KV")
                        descricao = "KV - CNPJ/CPF do investidor inválido ou inexistente";
                    else if (codigo == "KW")
                        descricao = "KW - Tipo de inscrição do investidor inválido ou inexistente";
                    else if (codigo == "KX")
                        descricao = "KX - Nome do investidor inexistente";
                    else if (codigo == "KZ")
                        descricao = "KZ - Código do investidor inexistente";
                    else if (codigo == "LA")
                        descricao = "LA - Agendado. Sob lista de débito";
                    else if (codigo == "LB")
                        descricao = "LB - Pagamento não autorizado sob lista de débito";
                    else if (codigo == "LC")
                        descricao = "LC - Lista com mais de uma modalidade";
                    else if (codigo == "LD")
                        descricao = "LD - Lista com mais de uma data de pagamento";
                    else if (codigo == "LE")
                        descricao = "LE - Número de lista duplicado";
                    else if (codigo == "LF")
                        descricao = "LF - Lista de débito vencida e não autorizada";
                    else if (codigo == "LG")
                        descricao = "LG - Conta salário não permitida para este convênio";
                    else if (codigo == "LH")
                        descricao = "LH - Código de lançamento inválido para conta salário";
                    else if (codigo == "LI")
                        descricao = "LI - Finalidade de DOC/TED inválido para salário";
                    else if (codigo == "LJ")
                        descricao = "LJ - Conta salário obrigatória para este código de lançamento";
                    else if (codigo == "LK")
                        descricao = "LK - Tipo de conta do favorecido inválida";
                    else if (codigo == "LL")
                        descricao = "LL - Nome do favorecido inconsistente";
                    else if (codigo == "LM")
                        descricao = "LM - Número de lista de débito inválido";
                    else if (codigo == "MA")
                        descricao = "MA - Tipo de conta inválida para finalidade";
                    else if (codigo == "MB")
                        descricao = "MB - Conta crédito investimento inválida/inexistente";
                    else if (codigo == "MC")
                        descricao = "MC - Conta débito investimento inválida/inexistente";
                    else if (codigo == "MD")
                        descricao = "MD - Titularidade diferente para tipo de conta";
                    else if (codigo == "ME")
                        descricao = "ME - Data de pagamento alterada devido a feriado local";
                    else if (codigo == "MF")
                        descricao = "MF - Alegação efetuada";
                    else if (codigo == "MG")
                        descricao = "MG - Alegação não efetuada. Motivo da alegação/reconhecimento da dívida inconsistente";
                    else if (codigo == "MH")
                        descricao = "MH - Autorização não efetuada. Código de reconhecimento da dívida não permitido";
                    else if (codigo == "NC")
                        descricao = "NC - Código identificador inválido";
                    else if (codigo == "TR")
                        descricao = "TR - Agência/Conta do favorecido alterada por transferência de agência";
                    else if (codigo == "YA")
                        descricao = "YA - Título não encontrado";
                    else if (codigo == "ZE")
                        descricao = "ZE - Título bloqueado na base";
                    else if (codigo == "ZF")
                        descricao = "ZF - Sistema em contigência - título valor maior que referência";
                    else if (codigo == "ZG")
                        descricao = "ZG - Sistema em contigência - título vencido";
                    else if (codigo == "ZH")
                        descricao = "ZH - Sistema em contigência - título indexado";
                    else if (codigo == "ZI")
                        descricao = "ZI - Beneficiário divergente";
                    else if (codigo == "ZJ")
                        descricao = "ZJ - Limite de pagamentos parciais excedido";
                    else if (codigo == "ZK")
                        descricao = "ZK - Boleto já liquidado";
                    else if (codigo == "99")
                        descricao = "99 - Mais de 5 (cinco) motivos";
                    else
                        descricao = codigo;

                    // Builds the list with no leading or trailing separator. With "AABD" the first
                    // pass sets Resultado to the AA text and the second appends "|BD - Pagamento
                    // agendado". Each description contains at least the two-character code, so
                    // Resultado is non-empty after the first pass, and the first branch runs only
                    // once per call.
                    if (Resultado == "")
                        Resultado = descricao;
                    else
                        Resultado = Resultado + "|" + descricao;

                    // Drops the consumed pair so the next pass starts at the following code.
                    // Remove returns a new string and only the local parameter changes, so the
                    // caller's string is untouched. Without this line every pass would read the
                    // same pair, and the repeat test would end the loop after one entry.
                    ocorrencias = ocorrencias.Remove(0, 2);
                }

                // This is reached when the remaining text is blank or the repeat test breaks out
                // of the loop. The descriptions come back in the order their codes appeared.
                return Resultado;
            }
            catch (GoException E)
            {
                // Throws a new GoException built from the message alone. The caught object is not
                // passed on, so the caller does not receive it, and the stack trace of the thrown
                // exception starts at this line.
                throw new GoException(E.Message);
            }
            catch (GoExceptionOperacional E1)
            {
                // Gives GoExceptionOperacional the same treatment, throwing a new instance built
                // from the message. C# rejects a catch for a derived type placed after a catch for
                // its base type. So, given this clause's position, GoExceptionOperacional does not
                // derive from GoException.
                throw new GoExceptionOperacional(E1.Message);
            }
            catch (Exception E2)
            {
                // Handles everything else, including the ArgumentOutOfRangeException from a lone
                // leftover character and the NullReferenceException from a null argument. It
                // throws a plain System.Exception with the same message and no inner exception.
                // Callers therefore see the specific .NET type replaced by Exception, and must
                // catch Exception to handle these cases.
                throw new Exception(E2.Message);
            }
        }
    }
}
