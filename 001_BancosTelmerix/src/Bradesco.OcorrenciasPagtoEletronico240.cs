/*
 * Turns two-character occurrence codes from a bank return file into readable text, and writes a
 * fixed-width payslip remittance file from a DataSet. Descricao_Ocorrencias_Arq_Retorno chooses a
 * decoder from _Tipo_Arquivo_Retorno, and the 240 decoder here takes every value other than 1 and
 * 2. Montar_Arquivo_Comprovante_Salarial resets _Arquivo, _Ds, _ContadorLinha and
 * _ContadorDetalhes. It then walks table 0 (companies) and, through Montar_Header_Comprovante,
 * table 1 (employees), table 2 (pay items) and the first row of table 3 (messages). Each employee
 * block is written as record types 1, 2, 3, an optional 4, then 5, with every record ending in
 * _ContadorLinha zero-padded to five digits. The private writers depend on the fields that the
 * public entry sets up and append directly into _Arquivo.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Web.Services;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Linq;
using System.Xml.Serialization;
using System.Security.Cryptography.Xml;
using System.Xml.Linq;

namespace BancosTelmerix
{
    public partial class Bradesco : IBancos, IRemessaCobranca, ICobrancaOnline
    {
        #region Bradesco

        #region Protected

        #region SEGMENTOS 240
        /// <summary>
        /// Reads the occurrence string two characters at a time and joins the description of each
        /// code with "|". A code with no branch below is reported as the bare code. Null input
        /// or a failure is rethrown as a new exception that carries only the original message.
        /// </summary>
        protected string Descricao_Ocorrencias_Arq_Retorno_240(string ocorrencias)
        {
            string retorno = string.Empty;
            // ocorr holds the code read on the previous pass. Because it starts empty, the first
            // comparison below can never match, since a two-character substring is never empty.
            string ocorr = string.Empty;
            string DescricaoOcorrencia = string.Empty;

            try
            {
                // Only a blank remainder ends the loop, so trailing spaces are harmless: for "AB
                // ", once AB is removed "  " trims to empty. A leftover single character is
                // different: with "ABC", the second pass calls Substring(0, 2) on "C", which
                // throws, and the catch below turns that into a plain Exception.
                while (ocorrencias.Trim() != String.Empty)
                {
                    // Reading stops when a code equals the one just read, so "AGAG" yields only
                    // the AG text and a run of "00" padding yields one entry. Only the previous
                    // code is compared, so "AGAHAG" still lists AG, AH and AG.
                    if (ocorr == ocorrencias.Substring(0, 2)) break;

                    ocorr = ocorrencias.Substring(0, 2);

                    // Matching is exact and case-sensitive, so "ab" falls through to the bare-code
                    // branch. Most descriptions begin with their own code, which keeps the joined
                    // result readable without the input string.
                    if (ocorr == "00")
                    {
                        DescricaoOcorrencia = "00 - Crédito ou débito efetivado";
                    }
                    else if (ocorr == "01")
                    {
                        DescricaoOcorrencia = "01 - Insuficiência de fundos - Débito não efetuado";
                    }
                    else if (ocorr == "02")
                    {
                        DescricaoOcorrencia = "02 - Crédito ou débito cancelado pelo pagador/credor";
                    }
                    else if (ocorr == "03")
                    {
                        DescricaoOcorrencia = "03 - Débito autorizado pela agência - efetuado";
                    }
                    else if (ocorr == "AA")
                    {
                        DescricaoOcorrencia = "AA - Controle inválido";
                    }
                    else if (ocorr == "AB")
                    {
                        DescricaoOcorrencia = "AB - Tipo de operação inválido";
                    }
                    else if (ocorr == "AC")
                    {
                        DescricaoOcorrencia = "AC - Tipo de serviço inválido";
                    }
                    else if (ocorr == "AD")
                    {
                        DescricaoOcorrencia = "AD - Forma de lançamento inválida";
                    }
                    else if (ocorr == "AE")
                    {
                        DescricaoOcorrencia = "AE - Tipo/Número de inscrição inválido";
                    }
                    else if (ocorr == "AF")
                    {
                        DescricaoOcorrencia = "AF - Código de convênio inválido";
                    }
                    else if (ocorr == "AG")
                    {
                        DescricaoOcorrencia = "AG - Agência/Conta corrente/DV inválido";
                    }
                    else if (ocorr == "AH")
                    {
                        DescricaoOcorrencia = "AH - Nº Sequencial do registro no lote inválido";
                    }
                    else if (ocorr == "AI")
                    {
                        DescricaoOcorrencia = "AI - Código de segmento de detalhe inválido";
                    }
                    else if (ocorr == "AJ")
                    {
                        DescricaoOcorrencia = "AJ - Tipo de movimento inválido";
                    }
                    else if (ocorr == "AK")
                    {
                        DescricaoOcorrencia = "AK - Código da câmara de compensação do banco favorecido/depositário inválido";
                    }
                    else if (ocorr == "AL")
                    {
                        DescricaoOcorrencia = "AL - Código do banco favorecido ou depositário inválido";
                    }
                    else if (ocorr == "AM")
                    {
                        DescricaoOcorrencia = "AM - Agência mantenedora da conta corrente do favorecido inválida";
                    }
                    else if (ocorr == "AN")
                    {
                        DescricaoOcorrencia = "AN - Conta corrente/DV do favorecido inválido";
                    }
                    else if (ocorr == "AO")
                    {
                        DescricaoOcorrencia = "AO - Nome do favorecido não informado";
                    }
                    else if (ocorr == "AP")
                    {
                        DescricaoOcorrencia = "AP - Data lançamento inválido";
                    }
                    else if (ocorr == "AQ")
                    {
                        DescricaoOcorrencia = "AQ - Tipo/Quantidade da moeda inválido";
                    }
                    else if (ocorr == "AR")
                    {
                        DescricaoOcorrencia = "AR - Valor do lançamento inválido";
                    }
                    else if (ocorr == "AS")
                    {
                        DescricaoOcorrencia = "AS - Aviso ao favorecido - Identificação inválida";
                    }
                    else if (ocorr == "AT")
                    {
                        DescricaoOcorrencia = "AT - Tipo/Número de inscrição do favorecido inválido";
                    }
                    else if (ocorr == "AU")
                    {
                        DescricaoOcorrencia = "AU - Logradouro do favorecido não informado";
                    }
                    else if (ocorr == "AV")
                    {
                        DescricaoOcorrencia = "AV - Nº do local do favorecido não informado";
                    }
                    else if (ocorr == "AW")
                    {
                        DescricaoOcorrencia = "AW - Cidade do favorecido não informada";
                    }
                    else if (ocorr == "AX")
                    {
                        DescricaoOcorrencia = "AX - CEP/Complemento do favorecido inválido";
                    }
                    else if (ocorr == "AY")
                    {
                        DescricaoOcorrencia = "AY - Sigla do estado do favorecido inválida";
                    }
                    else if (ocorr == "AZ")
                    {
                        DescricaoOcorrencia = "AZ - Código/Nome do banco depositário inválido";
                    }
                    else if (ocorr == "BA")
                    {
                        DescricaoOcorrencia = "BA - Código/Nome da agência depositária não informado";
                    }
                    else if (ocorr == "BB")
                    {
                        DescricaoOcorrencia = "BB - Seu número inválido";
                    }
                    else if (ocorr == "BC")
                    {
                        DescricaoOcorrencia = "BC - Nosso número inválido";
                    }
                    else if (ocorr == "BD")
                    {
                        DescricaoOcorrencia = "BD - Inclusão efetuada com sucesso";
                    }
                    else if (ocorr == "BE")
                    {
                        DescricaoOcorrencia = "BE - Alteração efetuada com sucesso";
                    }
                    else if (ocorr == "BF")
                    {
                        DescricaoOcorrencia = "BF - Exclusão efetuada com sucesso";
                    }
                    else if (ocorr == "BG")
                    {
                        DescricaoOcorrencia = "BG - Agência/Conta impedida legalmente";
                    }
                    else if (ocorr == "BH")
                    {
                        DescricaoOcorrencia = "BH - Empresa não pagou salário";
                    }
                    else if (ocorr == "BI")
                    {
                        DescricaoOcorrencia = "BI - Falecimento do mutuário";
                    }
                    else if (ocorr == "BJ")
                    {
                        DescricaoOcorrencia = "BJ - Empresa não enviou remessa do mutuário";
                    }
                    else if (ocorr == "BK")
                    {
                        DescricaoOcorrencia = "BK - Empresa não enviou remessa no vencimento";
                    }
                    else if (ocorr == "BL")
                    {
                        DescricaoOcorrencia = "BL - Valor da parcela inválida";
                    }
                    else if (ocorr == "BM")
                    {
                        DescricaoOcorrencia = "BM - Identificação do contrato inválida";
                    }
                    else if (ocorr == "BN")
                    {
                        DescricaoOcorrencia = "BN - Operação de consignação incluída com sucesso";
                    }
                    else if (ocorr == "BO")
                    {
                        DescricaoOcorrencia = "BO - Operação de consignação alterada com sucesso";
                    }
                    else if (ocorr == "BP")
                    {
                        DescricaoOcorrencia = "BP - Operação de consignação excluída com sucesso";
                    }
                    else if (ocorr == "BQ")
                    {
                        DescricaoOcorrencia = "BQ - Operação de consignação liquidada com sucesso";
                    }
                    else if (ocorr == "CA")
                    {
                        DescricaoOcorrencia = "CA - Código de barras - Código do banco inválido";
                    }
                    else if (ocorr == "CB")
                    {
                        DescricaoOcorrencia = "CB - Código de barras - Código da moeda inválido";
                    }
                    else if (ocorr == "CC")
                    {
                        DescricaoOcorrencia = "CC - Código de barras - Dígito verificador geral inválido";
                    }
                    else if (ocorr == "CD")
                    {
                        DescricaoOcorrencia = "CD - Código de barras - Valor do título inválido";
                    }
                    else if (ocorr == "CE")
                    {
                        DescricaoOcorrencia = "CE - Código de barras - Campo livre inválido";
                    }
                    else if (ocorr == "CF")
                    {
                        DescricaoOcorrencia = "CF - Valor do documento inválido";
                    }
                    else if (ocorr == "CG")
                    {
                        DescricaoOcorrencia = "CG - Valor do abatimento inválido";
                    }
                    else if (ocorr == "CH")
                    {
                        DescricaoOcorrencia = "CH - Valor do desconto inválido";
                    }
                    else if (ocorr == "CI")
                    {
                        DescricaoOcorrencia = "CI - Valor de mora inválido";
                    }
                    else if (ocorr == "CJ")
                    {
                        DescricaoOcorrencia = "CJ - Valor da multa inválido";
                    }
                    else if (ocorr == "CK")
                    {
                        DescricaoOcorrencia = "CK - Valor do IR inválido";
                    }
                    else if (ocorr == "CL")
                    {
                        DescricaoOcorrencia = "CL - Valor do ISS inválido";
                    }
                    else if (ocorr == "CM")
                    {
                        DescricaoOcorrencia = "CM - Valor do IOF inválido";
                    }
                    else if (ocorr == "CN")
                    {
                        DescricaoOcorrencia = "CN - Valor de outras deduções inválido";
                    }
                    else if (ocorr == "CO")
                    {
                        DescricaoOcorrencia = "CO - Valor de outros acréscimos inválido";
                    }
                    else if (ocorr == "CP")
                    {
                        DescricaoOcorrencia = "CP - Valor do INSS inválido";
                    }
                    else if (ocorr == "HA")
                    {
                        DescricaoOcorrencia = "HA - Lote não aceito";
                    }
                    else if (ocorr == "HB")
                    {
                        DescricaoOcorrencia = "HB - Inscrição da empresa inválida para o contrato";
                    }
                    else if (ocorr == "HC")
                    {
                        DescricaoOcorrencia = "HC - Convênio com a empresa inexistente/inválido para o contrato";
                    }
                    else if (ocorr == "HD")
                    {
                        DescricaoOcorrencia = "HD - Agência/Conta corrente da empresa inexistente/inválido para o contrato";
                    }
                    else if (ocorr == "HE")
                    {
                        DescricaoOcorrencia = "HE - Tipo de serviço inválido para o contrato";
                    }
                    else if (ocorr == "HF")
                    {
                        DescricaoOcorrencia = "HF - Conta corrente da empresa com saldo insuficiente";
                    }
                    else if (ocorr == "HG")
                    {
                        DescricaoOcorrencia = "HG - Lote de serviço fora de sequência";
                    }
                    else if (ocorr == "HH")
                    {
                        DescricaoOcorrencia = "HH - Lote de serviço inválido";
                    }
                    else if (ocorr == "HI")
                    {
                        DescricaoOcorrencia = "HI - Arquivo não aceito";
                    }
                    else if (ocorr == "HJ")
                    {
                        DescricaoOcorrencia = "HJ - Tipo de registro inválido";
                    }
                    else if (ocorr == "HK")
                    {
                        DescricaoOcorrencia = "HK - Código remessa / retorno inválido";
                    }
                    else if (ocorr == "HL")
                    {
                        DescricaoOcorrencia = "HL - Versão de layout inválida";
                    }
                    else if (ocorr == "HM")
                    {
                        DescricaoOcorrencia = "HM - Mutuário não identificado";
                    }
                    else if (ocorr == "HN")
                    {
                        DescricaoOcorrencia = "HN - Tipo do benefício não permite empréstimo";
                    }
                    else if (ocorr == "HO")
                    {
                        DescricaoOcorrencia = "HO - Beneficio cessado/suspenso";
                    }
                    else if (ocorr == "HP")
                    {
                        DescricaoOcorrencia = "HP - Beneficio possui representante legal";
                    }
                    else if (ocorr == "HQ")
                    {
                        DescricaoOcorrencia = "HQ - Benefício é do tipo PA (Pensão alimentícia)";
                    }
                    else if (ocorr == "HR")
                    {
                        DescricaoOcorrencia = "HR - Quantidade de contratos permitida excedida";
                    }
                    else if (ocorr == "HS")
                    {
                        DescricaoOcorrencia = "HS - Benefício não pertence ao Banco informado";
                    }
                    else if (ocorr == "HT")
                    {
                        DescricaoOcorrencia = "HT - Início do desconto informado já ultrapassado";
                    }
                    else if (ocorr == "HU")
                    {
                        DescricaoOcorrencia = "HU - Número da parcela inválida";
                    }
                    else if (ocorr == "HV")
                    {
                        DescricaoOcorrencia = "HV - Quantidade de parcela inválida";
                    }
                    else if (ocorr == "HW")
                    {
                        DescricaoOcorrencia = "HW - Margem consignável excedida para o mutuário dentro do prazo do contrato";
                    }
                    else if (ocorr == "HX")
                    {
                        DescricaoOcorrencia = "HX - Empréstimo já cadastrado";
                    }
                    else if (ocorr == "HY")
                    {
                        DescricaoOcorrencia = "HY - Empréstimo inexistente";
                    }
                    else if (ocorr == "HZ")
                    {
                        DescricaoOcorrencia = "HZ - Empréstimo já encerrado";
                    }
                    else if (ocorr == "H1")
                    {
                        DescricaoOcorrencia = "H1 - Arquivo sem trailer";
                    }
                    else if (ocorr == "H2")
                    {
                        DescricaoOcorrencia = "H2 - Mutuário sem crédito na competência";
                    }
                    else if (ocorr == "H3")
                    {
                        DescricaoOcorrencia = "H3 - Não descontado – outros motivos";
                    }
                    else if (ocorr == "H4")
                    {
                        DescricaoOcorrencia = "H4 - Retorno de crédito não pago";
                    }
                    else if (ocorr == "H5")
                    {
                        DescricaoOcorrencia = "H5 - Cancelamento de empréstimo retroativo";
                    }
                    else if (ocorr == "H6")
                    {
                        DescricaoOcorrencia = "H6 - Outros motivos de glosa";
                    }
                    else if (ocorr == "H7")
                    {
                        DescricaoOcorrencia = "H7 - Margem consignável excedida para o mutuário acima do prazo do contrato";
                    }
                    else if (ocorr == "H8")
                    {
                        DescricaoOcorrencia = "H8 - Mutuário desligado do empregador";
                    }
                    else if (ocorr == "H9")
                    {
                        DescricaoOcorrencia = "H9 - Mutuário afastado por licença";
                    }
                    else if (ocorr == "IA")
                    {
                        DescricaoOcorrencia = "IA - Primeiro nome do mutuário diferente do primeiro nome do movimento do censo ou diferente da base de titular do benefício";
                    }
                    else if (ocorr == "TA")
                    {
                        DescricaoOcorrencia = "TA - Lote não aceito - Totais do lote com diferença";
                    }
                    else if (ocorr == "YA")
                    {
                        DescricaoOcorrencia = "YA - Título não encontrado";
                    }
                    else if (ocorr == "YB")
                    {
                        DescricaoOcorrencia = "YB - Identificador registro opcional inválido";
                    }
                    else if (ocorr == "YC")
                    {
                        DescricaoOcorrencia = "YC - Código padrão inválido";
                    }
                    else if (ocorr == "YD")
                    {
                        DescricaoOcorrencia = "YD - Código de ocorrência inválido";
                    }
                    else if (ocorr == "YE")
                    {
                        DescricaoOcorrencia = "YE - Complemento de ocorrência inválido";
                    }
                    else if (ocorr == "YF")
                    {
                        DescricaoOcorrencia = "YF - Alegação já informada";
                    }
                    else if (ocorr == "ZA")
                    {
                        DescricaoOcorrencia = "ZA - Agência / Conta do favorecido substituída";
                    }
                    else if (ocorr == "ZB")
                    {
                        DescricaoOcorrencia = "ZB - Divergência entre o primeiro e último nome do beneficiário versus primeiro e último nome na Receita Federal";
                    }
                    else if (ocorr == "ZC")
                    {
                        DescricaoOcorrencia = "ZC - Confirmação de antecipação de valor";
                    }
                    else if (ocorr == "ZD")
                    {
                        DescricaoOcorrencia = "ZD - Antecipação parcial de valor";
                    }
                    else if (ocorr == "ZE")
                    {
                        DescricaoOcorrencia = "ZE - Título bloqueado na base";
                    }
                    else if (ocorr == "ZF")
                    {
                        DescricaoOcorrencia = "ZF - Sistema em contingência - título valor maior que referência";
                    }
                    else if (ocorr == "ZG")
                    {
                        DescricaoOcorrencia = "ZG - Sistema em contingência - título vencido";
                    }
                    else if (ocorr == "ZH")
                    {
                        DescricaoOcorrencia = "ZH - Sistema em contingência - título indexado";
                    }
                    else if (ocorr == "ZI")
                    {
                        DescricaoOcorrencia = "ZI - Beneficiário divergente";
                    }
                    else if (ocorr == "ZJ")
                    {
                        DescricaoOcorrencia = "ZJ - Limite de pagamentos parciais excedidos";
                    }
                    else if (ocorr == "ZK")
                    {
                        DescricaoOcorrencia = "ZK - Boleto já liquidado";
                    }
                    else if (ocorr == "PA")
                    {
                        // The P-codes, PA through PN, map to text that does not start with the
                        // code, so in the joined result these entries show only the description.
                        DescricaoOcorrencia = "Pix não efetivado - Tente mais tarde";
                    }
                    else if (ocorr == "PB")
                    {
                        DescricaoOcorrencia = "Transação interrompida devido a erro no PSP do Recebedor";
                    }
                    else if (ocorr == "PC")
                    {
                        DescricaoOcorrencia = "Número da conta transacional encerrada no PSP do Recebedor";
                    }
                    else if (ocorr == "PD")
                    {
                        DescricaoOcorrencia = "Tipo incorreto para a conta transacional especificada";
                    }
                    else if (ocorr == "PE")
                    {
                        DescricaoOcorrencia = "Tipo de transação não é suportado/ autorizado na conta transacional especificada";
                    }
                    else if (ocorr == "PF")
                    {
                        DescricaoOcorrencia = "CPF / CNPJ do usuário recebedor não é consistente com o titular da conta transacional especificada";
                    }
                    else if (ocorr == "PG")
                    {
                        DescricaoOcorrencia = "CPF / CNPJ do usuário recebedor incorreto";
                    }
                    else if (ocorr == "PH")
                    {
                        DescricaoOcorrencia = "Ordem rejeitada pelo PSP do Recebedor";
                    }
                    else if (ocorr == "PI")
                    {
                        DescricaoOcorrencia = "ISPB do PSP do Pagador inválido ou inexistente";
                    }
                    else if (ocorr == "PJ")
                    {
                        DescricaoOcorrencia = "Chave não cadastrada no DICT";
                    }
                    else if (ocorr == "PK")
                    {
                        DescricaoOcorrencia = "QR COde Inválido / vencido";
                    }
                    else if (ocorr == "PL")
                    {
                        DescricaoOcorrencia = "Forma de iniciação invalida";
                    }
                    else if (ocorr == "PM")
                    {
                        DescricaoOcorrencia = "Chave de Pagamento invalida";
                    }
                    else if (ocorr == "PN")
                    {
                        DescricaoOcorrencia = "Chave de Pagamento não informada";
                    }
                    else if (ocorr == "5A")
                    {
                        DescricaoOcorrencia = "5A - Agendado sob lista de debito";
                    }
                    else if (ocorr == "5B")
                    {
                        DescricaoOcorrencia = "5B - Pagamento não autoriza sob lista de debito";
                    }
                    else if (ocorr == "5C")
                    {
                        DescricaoOcorrencia = "5C - Lista com mais de uma modalidade";
                    }
                    else if (ocorr == "5D")
                    {
                        DescricaoOcorrencia = "5D - Lista com mais de uma data de pagamento";
                    }
                    else if (ocorr == "5E")
                    {
                        DescricaoOcorrencia = "5E - Número de lista duplicado";
                    }
                    else if (ocorr == "5F")
                    {
                        DescricaoOcorrencia = "5F - Lista de debito vencida e não autorizada";
                    }
                    else if (ocorr == "5M")
                    {
                        DescricaoOcorrencia = "5M - Número de lista de debito invalida";
                    }
                    else if (ocorr == "5T")
                    {
                        DescricaoOcorrencia = "5T - Pagamento realizado em contrato na condição de TESTE";
                    }
                    else
                    {
                        // An unlisted pair is echoed as is: "QQ" contributes "QQ" to the result.
                        DescricaoOcorrencia = ocorr;
                    }
                    // Every description is at least two characters, so an empty retorno only means
                    // nothing has been added yet. For example, "00AB" gives "00 - Crédito ou
                    // débito efetivado|AB - Tipo de operação inválido".
                    if (retorno == "")
                    {
                        retorno = DescricaoOcorrencia;
                    }
                    else
                    {
                        retorno = retorno + "|" + DescricaoOcorrencia;
                    }

                    // Dropping exactly two characters moves to the next code and shortens the
                    // string on every pass, which is what lets the loop end.
                    ocorrencias = ocorrencias.Remove(0, 2);
                }
                // An empty or all-blank input never enters the loop, so the result is an empty
                // string.
                return retorno;
            }
            catch (GoException i)
            {
                // GoException and GoExceptionOperacional are rethrown as their own types, so
                // callers can still tell them apart from other failures, which leave as plain
                // Exception.
                throw new GoException(i.Message);
            }
            catch (GoExceptionOperacional bb)
            {
                throw new GoExceptionOperacional(bb.Message);
            }
            catch (Exception cc)
            {
                // Failures from Substring or from a null argument end up here and leave as a base
                // Exception that carries the message text only.
                throw new Exception(cc.Message);
            }
        }
        #endregion

        #endregion

        #region Public
        /// <summary>
        /// _Tipo_Arquivo_Retorno selects the decoder: 1 goes to the 500 variant, 2 to the 1000
        /// variant, and any other value, including 0, to the 240 decoder above.
        /// </summary>
        public string Descricao_Ocorrencias_Arq_Retorno(string ocorrencias)
        {
            try
            {
                if (_Tipo_Arquivo_Retorno == 1)
                    return Descricao_Ocorrencias_Arq_Retorno_500(ocorrencias);

                if (_Tipo_Arquivo_Retorno == 2)
                    return Descricao_Ocorrencias_Arq_Retorno_1000(ocorrencias);

                return Descricao_Ocorrencias_Arq_Retorno_240(ocorrencias);
            }
            catch (GoException e)
            {
                // The catch order lets the two named exception types keep their type through this
                // wrapper, while anything else becomes a plain Exception with the message only.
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
        /// Builds the whole payslip file in one call. The result is all of table 0's companies,
        /// each written as a type 0 header, its employee blocks, then the company trailer.
        /// </summary>
        public StringBuilder Montar_Arquivo_Comprovante_Salarial(DataSet oDs, bool IncluirBases, bool RetiraCaracteresEspeciais)
        {
            // The counters, the builder and _Ds are reset or replaced first, so text from an
            // earlier call never mixes into this one and the private writers read the dataset
            // passed here.
            _ContadorLinha = 0;
            _ContadorDetalhes = 0;
            _Arquivo = new StringBuilder();
            _Ds = oDs;
            // Brancos is empty, so Brancos.PadLeft(n, ' ') gives exactly n spaces; the fillers
            // below rely on that.
            string Brancos = string.Empty;

            try
            {
                // There is one pass per company row. An empty table 0 skips the loop and returns
                // an empty builder.
                foreach (DataRow drComp in _Ds.Tables[0].Rows)
                {
                    //headerLote Comprovante
                    _ContadorLinha = 1;
                    // The _ContadorLinha = 1 assignment just above restarts the sequence for each
                    // company, so every company header carries 00001. The widths 1 + 20 + 9 + 9 +
                    // 15 + 8 + 1 + 5 + 156 + 9 + 12 + 5 add up to a 250-character record.
                    _Arquivo.AppendFormat("{0}", "0");
                    _Arquivo.AppendFormat("{0}", "REMESSA HPAG EMPRESA");
                    // PadLeft fills but never cuts: "1234" becomes "000001234", while a ten-digit
                    // value stays ten characters and pushes every later field one position right.
                    _Arquivo.AppendFormat("{0}", drComp["EMPRESA_NO_BANCO"].ToString().PadLeft(9, '0'));
                    _Arquivo.AppendFormat("{0}", drComp["NUM_LOTE"].ToString().PadLeft(9, '0'));
                    _Arquivo.AppendFormat("{0}", drComp["CNPJ_EMPRESA"].ToString().PadLeft(15, '0'));
                    // Convert.ToDateTime throws InvalidCastException on a DBNull DATA_MOVTO, and
                    // the catch below rewraps that as a plain Exception.
                    _Arquivo.AppendFormat("{0}", Convert.ToDateTime(drComp["DATA_MOVTO"]).ToString("ddMMyyyy"));
                    _Arquivo.AppendFormat("{0}", "I");
                    _Arquivo.AppendFormat("{0}", "00777");
                    _Arquivo.AppendFormat("{0}", Brancos.PadLeft(156, ' '));
                    _Arquivo.AppendFormat("{0}", Brancos.PadLeft(9, ' '));
                    _Arquivo.AppendFormat("{0}", Brancos.PadLeft(12, ' '));
                    // The sequence is padded to at least five digits. A count above 99999 produces
                    // six digits and a longer line.
                    _Arquivo.AppendFormat("{0}", _ContadorLinha.ToString().PadLeft(5, '0'));
                    _Arquivo.AppendLine();

                    // CODIGO from table 0 is the value matched against EMPRESA in table 1, so each
                    // company gets only its own employees.
                    Montar_Header_Comprovante(drComp["CODIGO"].ToString(), IncluirBases);
                    // The company trailer is written only after every employee block of this
                    // company, when _ContadorLinha holds the last sequence used in that company.
                    Montar_Trailler_Empresa();
                }

                // With RetiraCaracteresEspeciais set, the text passes through
                // Utility.RetiraCaracteresEspeciais into a new builder. Otherwise the caller gets
                // _Arquivo itself, which stays intact because the next call assigns a new builder
                // instead of clearing this one.
                if (_Arquivo == null)
                    return null;
                else
                    if (RetiraCaracteresEspeciais)
                        return new StringBuilder(Utility.RetiraCaracteresEspeciais(_Arquivo.ToString()));
                else
                    return _Arquivo;
            }
            catch (Exception e)
            {
                // Failures from the helpers arrive here already as plain Exception and are wrapped
                // once more, again keeping only the message text.
                throw new Exception(e.Message);
            }
        }
        #endregion

        #region RemessaComprovante
        /// <summary>
        /// Writes one block per employee of the given company: header, pay items, messages,
        /// optional bases, trailer.
        /// </summary>
        private void Montar_Header_Comprovante(string Empresa, bool IncluirBases)
        {
            // Empresa is put unquoted into the filter, for example "EMPRESA = 10", so it must form
            // a valid expression literal. This Select sits outside the try, so a bad filter or a
            // missing table 1 propagates unwrapped to the caller's catch.
            DataRow[] Rows = _Ds.Tables[1].Select("EMPRESA = " + Empresa);
            string Brancos = string.Empty;

            try
            {
                // Zero matching rows writes nothing for the company, leaving only its header and
                // trailer.
                for (int i = 0; i < Rows.Length; i++)
                {
                    DataRow drComprovante = Rows[i];

                    _ContadorLinha = _ContadorLinha + 1;
                    // This is the type 1 employee header. Its fixed fields total 247 characters,
                    // so the record reaches the 250 of the other records only when TIPO is three
                    // characters long.
                    _Arquivo.AppendFormat("{0}", "1");                                                                    //Comprovante
                    _Arquivo.AppendFormat("{0}", "I");                                                                    //Inclusão
                    _Arquivo.AppendFormat("{0}", drComprovante["TIPO"].ToString());                                       //Tipo
                    _Arquivo.AppendFormat("{0}", drComprovante["MES_ANO"].ToString().PadLeft(6, '0'));                    //mes_ano
                    _Arquivo.AppendFormat("{0}", Convert.ToDateTime(drComprovante["DATA_LIBERACAO"]).ToString("ddMMyyyy")); //Data Liberacao
                    _Arquivo.AppendFormat("{0}", "0237");                                                                 //Banco
                    // The agency is padded to six and then its first five characters are kept, so
                    // "1234" becomes "00123" and "12345" becomes "01234"; the last character is
                    // dropped.
                    _Arquivo.AppendFormat("{0}", drComprovante["AG_FUNC"].ToString().Trim().PadLeft(6, '0').Substring(0, 5));     //Agência
                    // The last character of the account is its digit and the rest is the number.
                    // For "123456", the number is "0000000012345" and the digit is " 6". An empty
                    // account makes Substring(-1, 1) throw.
                    string Conta = drComprovante["CC_FUNC"].ToString().Trim();
                    string DigitoConta = Conta.Substring(Conta.Length - 1, 1);
                    Conta = Conta.Substring(0, Conta.Length - 1);
                    _Arquivo.AppendFormat("{0}", Conta.PadLeft(13, '0'));               //Conta Corrente
                    _Arquivo.AppendFormat("{0}", DigitoConta.PadLeft(2, ' '));         //Dígito
                    _Arquivo.AppendFormat("{0}", drComprovante["CPF"].ToString().Trim().PadLeft(11, '0'));                //CPF/CGC
                    _Arquivo.AppendFormat("{0}", drComprovante["PIS"].ToString().Trim().PadLeft(14, '0'));                //PIS
                    _Arquivo.AppendFormat("{0}", drComprovante["RG"].ToString().Trim().PadLeft(13, '0'));                 //RG
                    _Arquivo.AppendFormat("{0}", drComprovante["CTPS"].ToString().Trim().PadLeft(9, '0'));                //CTPS
                    // PadRight does not truncate, so a name longer than 30 characters lengthens
                    // the record. The same is true of FUNCAO at 40.
                    _Arquivo.AppendFormat("{0}", drComprovante["NOME_FUNC"].ToString().Trim().PadRight(30, ' '));         //Nome
                    // FUNCIONARIO is padded without Trim, and the same untrimmed value goes into
                    // the detail filter below.
                    _Arquivo.AppendFormat("{0}", drComprovante["FUNCIONARIO"].ToString().PadLeft(12, '0'));               //Cód Func
                    _Arquivo.AppendFormat("{0}", drComprovante["FUNCAO"].ToString().Trim().PadRight(40, ' '));            //Função
                    _Arquivo.AppendFormat("{0}", Convert.ToDateTime(drComprovante["DATA_ADMISSAO"]).ToString("ddMMyyyy")); //Data Admissão
                    // Fifty-three and twelve blanks plus the five-digit sequence close the record.
                    _Arquivo.AppendFormat("{0}", Brancos.PadLeft(53, ' '));
                    _Arquivo.AppendFormat("{0}", Brancos.PadLeft(12, ' '));
                    _Arquivo.AppendFormat("{0}", _ContadorLinha.ToString().PadLeft(5, '0'));
                    _Arquivo.AppendLine();

                    // This call has to run before the message and info records, because it resets
                    // _ContadorDetalhes, which those records then add to and which the trailer
                    // reports.
                    Montar_Detalhes_Comprovante(drComprovante["EMPRESA"].ToString(), drComprovante["FUNCIONARIO"].ToString(), drComprovante["TIPO"].ToString());

                    // Convert.ToBoolean throws InvalidCastException when ANIVERSARIO is DBNull,
                    // and that failure becomes a plain Exception through this method's catch.
                    Montar_Msg_Comprovante(Convert.ToBoolean(drComprovante["ANIVERSARIO"]));

                    // With IncluirBases, one extra type 4 record is written, and it is counted in
                    // the employee trailer.
                    if (IncluirBases)
                        Montar_InformacoesGerais_Comprovante(drComprovante);

                    // The trailer is written last so that its count covers every type 2, 3 and 4
                    // record of this employee.
                    Montar_Trailler_Comprovante();
                }
            }
            catch (Exception e)
            {
                // A failure partway through leaves the records already appended in _Arquivo, but
                // the public caller rethrows and does not return them.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Writes one type 2 record per pay item of one employee and restarts the per-employee
        /// record count.
        /// </summary>
        private void Montar_Detalhes_Comprovante(string Empresa, string Funcionario, string Tipo)
        {
            string Brancos = string.Empty;

            try
            {
                // The three values are inserted unquoted, giving a filter such as "TIPO_PAGTO = 1
                // and EMPRESA = 10 and FUNCIONARIO = 42". Rows come back sorted ascending by
                // NATUREZA and then CODIGO_MOVTO, and that sort fixes their order in the file.
                DataRow[] Rows = _Ds.Tables[2].Select("TIPO_PAGTO = " + Tipo + " and EMPRESA = " + Empresa + " and FUNCIONARIO = " + Funcionario, "NATUREZA,CODIGO_MOVTO");

                // The reset happens even when no rows match, so the trailer count never carries
                // over from the previous employee.
                _ContadorDetalhes = 0;

                for (int i = 0; i < Rows.Length; i++)
                {
                    DataRow drDetalhe = Rows[i];

                    _ContadorLinha = _ContadorLinha + 1;
                    _ContadorDetalhes = _ContadorDetalhes + 1;
                    _Arquivo.AppendFormat("{0}", "2");                                                    //Detalhe
                    // The movement code is padded to four characters but not cut, so a longer code
                    // widens the record.
                    _Arquivo.AppendFormat("{0}", drDetalhe["CODIGO_MOVTO"].ToString().Trim().PadRight(4, ' '));                                              //Cod Movto
                    // The description is padded and then cut, so it is always exactly 20
                    // characters: "Salário" gets 13 trailing spaces.
                    _Arquivo.AppendFormat("{0}", drDetalhe["DESCR_COD_MOVTO"].ToString().Trim().PadRight(20, ' ').Substring(0, 20));                        //Descr Movto
                    _Arquivo.AppendFormat("{0}", Utility.SoNumeros(drDetalhe["VALOR"].ToString(), 12));  //Valor
                    // NATUREZA is trimmed but neither padded nor cut. The record is 250 characters
                    // when it is one character and Utility.SoNumeros returns 12: 1 + 4 + 20 + 12 +
                    // 1 + 198 + 9 + 5.
                    _Arquivo.AppendFormat("{0}", drDetalhe["NATUREZA"].ToString().Trim());                //Natureza
                    _Arquivo.AppendFormat("{0}", Brancos.PadLeft(198, ' '));
                    _Arquivo.AppendFormat("{0}", Brancos.PadLeft(9, ' '));
                    _Arquivo.AppendFormat("{0}", _ContadorLinha.ToString().PadLeft(5, '0'));
                    _Arquivo.AppendLine();
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Messages come from the first row of table 3 only, so every employee gets the same lines.
        /// An empty table 3 throws here, and the failure is rewrapped as a plain Exception.
        /// </summary>
        private void Montar_Msg_Comprovante(bool Aniversario)
        {
            string Brancos = string.Empty;

            try
            {
                // A message that is null-text, empty or whitespace is skipped. Each other message
                // adds one type 3 record and counts toward the trailer total.
                if (!String.IsNullOrWhiteSpace(_Ds.Tables[3].Rows[0]["MSG1"].ToString()))
                {
                    _ContadorLinha = _ContadorLinha + 1;
                    _ContadorDetalhes = _ContadorDetalhes + 1;
                    _Arquivo.AppendFormat("{0}", "3"); //Msg
                    // The text is trimmed, padded and cut to exactly 40 characters: "Bom trabalho"
                    // becomes those 12 characters followed by 28 spaces.
                    _Arquivo.AppendFormat("{0}", _Ds.Tables[3].Rows[0]["MSG1"].ToString().Trim().PadRight(40, ' ').Substring(0, 40));
                    // The record totals 1 + 40 + 195 + 9 + 5 = 250 characters. MSG2 to MSG6 below
                    // repeat the same layout.
                    _Arquivo.AppendFormat("{0}", Brancos.PadLeft(195, ' '));
                    _Arquivo.AppendFormat("{0}", Brancos.PadLeft(9, ' '));
                    _Arquivo.AppendFormat("{0}", _ContadorLinha.ToString().PadLeft(5, '0'));
                    _Arquivo.AppendLine();
                }

                if (!String.IsNullOrWhiteSpace(_Ds.Tables[3].Rows[0]["MSG2"].ToString()))
                {
                    _ContadorLinha = _ContadorLinha + 1;
                    _ContadorDetalhes = _ContadorDetalhes + 1;
                    _Arquivo.AppendFormat("{0}", "3"); //Msg
                    _Arquivo.AppendFormat("{0}", _Ds.Tables[3].Rows[0]["MSG2"].ToString().Trim().PadRight(40, ' ').Substring(0, 40));
                    _Arquivo.AppendFormat("{0}", Brancos.PadLeft(195, ' '));
                    _Arquivo.AppendFormat("{0}", Brancos.PadLeft(9, ' '));
                    _Arquivo.AppendFormat("{0}", _ContadorLinha.ToString().PadLeft(5, '0'));
                    _Arquivo.AppendLine();
                }

                if (!String.IsNullOrWhiteSpace(_Ds.Tables[3].Rows[0]["MSG3"].ToString()))
                {
                    _ContadorLinha = _ContadorLinha + 1;
                    _ContadorDetalhes = _ContadorDetalhes + 1;
                    _Arquivo.AppendFormat("{0}", "3"); //Msg
                    _Arquivo.AppendFormat("{0}", _Ds.Tables[3].Rows[0]["MSG3"].ToString().Trim().PadRight(40, ' ').Substring(0, 40));
                    _Arquivo.AppendFormat("{0}", Brancos.PadLeft(195, ' '));
                    _Arquivo.AppendFormat("{0}", Brancos.PadLeft(9, ' '));
                    _Arquivo.AppendFormat("{0}", _ContadorLinha.ToString().PadLeft(5, '0'));
                    _Arquivo.AppendLine();
                }

                if (!String.IsNullOrWhiteSpace(_Ds.Tables[3].Rows[0]["MSG4"].ToString()))
                {
                    _ContadorLinha = _ContadorLinha + 1;
                    _ContadorDetalhes = _ContadorDetalhes + 1;
                    _Arquivo.AppendFormat("{0}", "3"); //Msg
                    _Arquivo.AppendFormat("{0}", _Ds.Tables[3].Rows[0]["MSG4"].ToString().Trim().PadRight(40, ' ').Substring(0, 40));
                    _Arquivo.AppendFormat("{0}", Brancos.PadLeft(195, ' '));
                    _Arquivo.AppendFormat("{0}", Brancos.PadLeft(9, ' '));
                    _Arquivo.AppendFormat("{0}", _ContadorLinha.ToString().PadLeft(5, '0'));
                    _Arquivo.AppendLine();
                }

                if (!String.IsNullOrWhiteSpace(_Ds.Tables[3].Rows[0]["MSG5"].ToString()))
                {
                    _ContadorLinha = _ContadorLinha + 1;
                    _ContadorDetalhes = _ContadorDetalhes + 1;
                    _Arquivo.AppendFormat("{0}", "3"); //Msg
                    _Arquivo.AppendFormat("{0}", _Ds.Tables[3].Rows[0]["MSG5"].ToString().Trim().PadRight(40, ' ').Substring(0, 40));
                    _Arquivo.AppendFormat("{0}", Brancos.PadLeft(195, ' '));
                    _Arquivo.AppendFormat("{0}", Brancos.PadLeft(9, ' '));
                    _Arquivo.AppendFormat("{0}", _ContadorLinha.ToString().PadLeft(5, '0'));
                    _Arquivo.AppendLine();
                }

                if (!String.IsNullOrWhiteSpace(_Ds.Tables[3].Rows[0]["MSG6"].ToString()))
                {
                    _ContadorLinha = _ContadorLinha + 1;
                    _ContadorDetalhes = _ContadorDetalhes + 1;
                    _Arquivo.AppendFormat("{0}", "3"); //Msg
                    _Arquivo.AppendFormat("{0}", _Ds.Tables[3].Rows[0]["MSG6"].ToString().Trim().PadRight(40, ' ').Substring(0, 40));
                    _Arquivo.AppendFormat("{0}", Brancos.PadLeft(195, ' '));
                    _Arquivo.AppendFormat("{0}", Brancos.PadLeft(9, ' '));
                    _Arquivo.AppendFormat("{0}", _ContadorLinha.ToString().PadLeft(5, '0'));
                    _Arquivo.AppendLine();
                }

                // MSG7 is written only when Aniversario is true. The non-short-circuit & evaluates
                // both sides, and since both are plain bools the result is the same as with &&.
                if (!String.IsNullOrWhiteSpace(_Ds.Tables[3].Rows[0]["MSG7"].ToString()) & Aniversario)
                {
                    _ContadorLinha = _ContadorLinha + 1;
                    _ContadorDetalhes = _ContadorDetalhes + 1;
                    _Arquivo.AppendFormat("{0}", "3"); //Msg
                    _Arquivo.AppendFormat("{0}", _Ds.Tables[3].Rows[0]["MSG7"].ToString().Trim().PadRight(40, ' ').Substring(0, 40));
                    _Arquivo.AppendFormat("{0}", Brancos.PadLeft(195, ' '));
                    _Arquivo.AppendFormat("{0}", Brancos.PadLeft(9, ' '));
                    _Arquivo.AppendFormat("{0}", _ContadorLinha.ToString().PadLeft(5, '0'));
                    _Arquivo.AppendLine();
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Writes the single type 4 record of salary bases and vacation periods for the employee
        /// row it is given.
        /// </summary>
        private void Montar_InformacoesGerais_Comprovante(DataRow drComprovante)
        {
            string Brancos = string.Empty;

            try
            {
                _ContadorLinha = _ContadorLinha + 1;
                _ContadorDetalhes = _ContadorDetalhes + 1;
                _Arquivo.AppendFormat("{0}", "4");                                                                                                               //INFO
                // The date is read again from DATA_LIBERACAO, so it matches the one in the
                // employee header.
                _Arquivo.AppendFormat("{0}", Convert.ToDateTime(drComprovante["DATA_LIBERACAO"]).ToString("ddMMyyyy"));                                          //DATA PGTO
                // The count is padded to two and the first two characters are kept: "5" gives
                // "05", while "123" gives "12".
                _Arquivo.AppendFormat("{0}", drComprovante["QTDE_DEP_IR"].ToString().PadLeft(2, '0').Substring(0, 2));                                           //QTD DEPEDENTES IR
                _Arquivo.AppendFormat("{0}", drComprovante["QTDE_DEP_SALFAM"].ToString().PadLeft(2, '0').Substring(0, 2));                                       //QTD DEPEDENTES SALARIO FÁMILA
                _Arquivo.AppendFormat("{0}", drComprovante["HORAS_SEMANAL"].ToString().PadLeft(2, '0').Substring(0, 2));                                         //QTDE HORAS SEMANAS
                // Utility.SoNumeros is called with 12 for each amount. The record totals 250
                // characters when every such call returns 12 characters: 1 + 8 + 6 + 12 + 2 + 1 +
                // 32 + 60 + 12 + 24 + 78 + 9 + 5.
                _Arquivo.AppendFormat("{0}", Utility.SoNumeros(drComprovante["SALARIO_BASE"].ToString(), 12));                                                   //SALARIO BASE
                _Arquivo.AppendFormat("{0}", drComprovante["FALTAS_FERIAS"].ToString().PadLeft(2, '0').Substring(0, 2));                                         //FALTAS PARA FÉRIAS
                // This is a fixed literal "N", written for every employee whatever the row holds.
                _Arquivo.AppendFormat("{0}", "N");
                // A DBNull vacation date is written as "00000000" instead of throwing. The other
                // dates in these records have no such guard.
                _Arquivo.AppendFormat("{0}", Convert.IsDBNull(drComprovante["DT_INI_AQUIS"]) ? "00000000" : Convert.ToDateTime(drComprovante["DT_INI_AQUIS"]).ToString("ddMMyyyy"));        //DT INI AQUIS
                _Arquivo.AppendFormat("{0}", Convert.IsDBNull(drComprovante["DT_FIN_AQUIS"]) ? "00000000" : Convert.ToDateTime(drComprovante["DT_FIN_AQUIS"]).ToString("ddMMyyyy"));        //DT FIM AQUIS
                _Arquivo.AppendFormat("{0}", Convert.IsDBNull(drComprovante["DT_INI_GOZO"]) ? "00000000" : Convert.ToDateTime(drComprovante["DT_INI_GOZO"]).ToString("ddMMyyyy"));           //DT INI GOZO
                _Arquivo.AppendFormat("{0}", Convert.IsDBNull(drComprovante["DT_FIN_GOZO"]) ? "00000000" : Convert.ToDateTime(drComprovante["DT_FIN_GOZO"]).ToString("ddMMyyyy"));           //DT FIM GOZO
                _Arquivo.AppendFormat("{0}", Utility.SoNumeros(drComprovante["BASE_INSS"].ToString(), 12));                                                      //BASE INSS
                _Arquivo.AppendFormat("{0}", Utility.SoNumeros(drComprovante["BASE_INSS_13"].ToString(), 12));                                                   //BASE INSS 13
                _Arquivo.AppendFormat("{0}", Utility.SoNumeros(drComprovante["BASE_IR"].ToString(), 12));                                                        //BASE IR
                _Arquivo.AppendFormat("{0}", Utility.SoNumeros(drComprovante["BASE_IR_13"].ToString(), 12));                                                     //BASE IR 13
                _Arquivo.AppendFormat("{0}", Utility.SoNumeros(drComprovante["BASE_IR_FERIAS"].ToString(), 12));                                                 //BASE IR FERIAS
                // Twelve fixed zeros sit between BASE_IR_FERIAS and the two FGTS amounts and take
                // up one 12-character amount slot.
                _Arquivo.AppendFormat("{0}", "000000000000");
                _Arquivo.AppendFormat("{0}", Utility.SoNumeros(drComprovante["BASE_FGTS"].ToString(), 12));                                                      //FGTS
                _Arquivo.AppendFormat("{0}", Utility.SoNumeros(drComprovante["VALOR_FGTS"].ToString(), 12));                                                     //FGTS
                _Arquivo.AppendFormat("{0}", Brancos.PadLeft(78, ' '));
                _Arquivo.AppendFormat("{0}", Brancos.PadLeft(9, ' '));
                _Arquivo.AppendFormat("{0}", _ContadorLinha.ToString().PadLeft(5, '0'));
                _Arquivo.AppendLine();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Closes the employee block with the number of type 2, 3 and 4 records written since
        /// Montar_Detalhes_Comprovante reset the count.
        /// </summary>
        private void Montar_Trailler_Comprovante()
        {
            string Brancos = string.Empty;

            try
            {
                _ContadorLinha = _ContadorLinha + 1;
                _Arquivo.AppendFormat("{0}", "5");                                        //Trailler
                // For example, three pay items, two messages and an info record give "00006". The
                // type 1 header and this trailer are not counted.
                _Arquivo.AppendFormat("{0}", _ContadorDetalhes.ToString().PadLeft(5, '0'));                  //QTD reg
                // The record totals 1 + 5 + 230 + 9 + 5 = 250 characters, and the sequence it
                // writes is its own position in the company's run.
                _Arquivo.AppendFormat("{0}", Brancos.PadLeft(230, ' '));
                _Arquivo.AppendFormat("{0}", Brancos.PadLeft(9, ' '));
                _Arquivo.AppendFormat("{0}", _ContadorLinha.ToString().PadLeft(5, '0'));
                _Arquivo.AppendLine();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        #endregion
        #endregion
    }
}
