/*
 * Handles two bank file formats in memory: it reads fixed-width 240-character account statements
 * into header and transaction tables for reconciliation, and it writes and reads back
 * 150-character automatic-debit remittance text made of one "A" header, one "E" line per receipt
 * and one "Z" trailer. It also maps two-character occurrence codes to Portuguese descriptions and
 * hands collection returns to a 240-column reader. Results move between methods through shared
 * fields: _Arquivo holds the generated remittance text, _ErroValidacaoRetorno holds the last
 * validation message, and _Tamanho_Linha chooses the parser that fills _odsBaixa. The statement
 * reader starts at the stream's current Position, so a stream already read by
 * ValidaArquivo_Conciliacao must be rewound before it is parsed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Newtonsoft.Json;

namespace BancosTelmerix
{
    public partial class Santander : IBancos, IRemessaCobranca, ICobrancaOnline
    {
        /// <summary>
        /// Compares sCod in order against fixed two-character codes and returns the description of
        /// the first one that matches. The comparison is exact and case-sensitive, and the input is
        /// not trimmed, so "aa" or " 00" does not match. A null, empty or unknown code falls
        /// through every branch to the empty string at the end.
        /// </summary>
        private string Retorna_Ocorrencias(string sCod)
        {
            if (sCod == "00")
                return "Crédito ou Débito Efetivado";
            else if (sCod == "01")
                return "Insuficiência de Fundos - Débito Não Efetuado";
            else if (sCod == "02")
                return "Crédito ou Débito Cancelado pelo Pagador/Credor";
            else if (sCod == "03")
                return "Débito Autorizado pela Agência - Efetuado";
            else if (sCod == "AA")
                return "Controle Inválido";
            else if (sCod == "AB")
                return "Tipo de Operação Inválido";
            else if (sCod == "AC")
                return "Tipo de Serviço Inválido";
            else if (sCod == "AD")
                return "Forma de Lançamento Inválida";
            else if (sCod == "AE")
                return "Tipo/Número de Inscrição Inválido (gerado na crítica ou para informar rejeição)";
            else if (sCod == "AF")
                return "Código de Convênio Inválido";
            else if (sCod == "AG")
                return "Agência/Conta Corrente/DV Inválido";
            // This chain starts with a plain if, but every branch above it returns, so the lookup
            // behaves exactly as one continuous else-if chain.
            if (sCod == "AH")
                return "Número Seqüencial do Registro no Lote Inválido";
            else if (sCod == "AI")
                return "Código de Segmento de Detalhe Inválido";
            else if (sCod == "AJ")
                return "Tipo de Movimento Inválido";
            else if (sCod == "AK")
                return "Código da Câmara de Compensação do Banco do Favorecido/Depositário Inválido";
            else if (sCod == "AL")
                return "Código do Banco do Favorecido ou Depositário Inválido";
            else if (sCod == "AM")
                return "Agência Mantenedora da Conta Corrente do Favorecido Inválida";
            else if (sCod == "AN")
                return "Conta Corrente/DV do Favorecido Inválido";
            else if (sCod == "AO")
                return "Nome do Favorecido não Informado";
            else if (sCod == "AP")
                return "Data Lançamento Inválida/Vencimento Inválido";
            else if (sCod == "AQ")
                return "Tipo/Quantidade da Moeda Inválido";
            else if (sCod == "AR")
                return "Valor do Lançamento Inválido";
            else if (sCod == "AS")
                return "Aviso ao Favorecido - Identificação Inválida";
            else if (sCod == "AT")
                return "Tipo/Número de Inscrição do Favorecido/Contribuinte Inválido";
            else if (sCod == "AU")
                return "Logradouro do Favorecido não Informado";
            else if (sCod == "AV")
                return "Número do Local do Favorecido não Informado";
            else if (sCod == "AW")
                return "Cidade do Favorecido não Informada";
            else if (sCod == "AX")
                return "CEP/Complemento do Favorecido Inválido";
            else if (sCod == "AY")
                return "Sigla do Estado do Favorecido Inválido";
            else if (sCod == "AZ")
                return "Código/Nome do Banco Depositário Inválido";
            else if (sCod == "BA")
                return "Código/Nome da Agência Depositário não Informado";
            else if (sCod == "BB")
                return "Número do Documento Inválido(Seu Número)";
            else if (sCod == "BC")
                return "Nosso Número Invalido";
            else if (sCod == "BD")
                return "Inclusão Efetuada com Sucesso";
            else if (sCod == "BE")
                return "Alteração Efetuada com Sucesso";
            else if (sCod == "BF")
                return "Exclusão Efetuada com Sucesso";
            else if (sCod == "BG")
                return "Agência/Conta Impedida Legalmente";
            else if (sCod == "B1")
                return "Bloqueado Pendente de Autorização";
            else if (sCod == "B3")
                return "Bloqueado por falta de saldo";
            else if (sCod == "B4")
                return "Bloqueado pela captura de titulo da cobrança";
            else if (sCod == "B8")
                return "Bloqueado pela Validação de Tributos";
            else if (sCod == "CA")
                return "Código de barras - Código do Banco Inválido";
            else if (sCod == "CB")
                return "Código de barras - Código da Moeda Inválido";
            else if (sCod == "CC")
                return "Código de barras - Dígito Verificador Geral Inválido";
            else if (sCod == "CD")
                return "Código de barras - Valor do Título Inválido";
            else if (sCod == "CE")
                return "Código de barras - Campo Livre Inválido";
            else if (sCod == "CF")
                return "Valor do Documento/Principal/menor que o minimo Inválido";
            else if (sCod == "CH")
                return "Valor do Desconto Inválido";
            else if (sCod == "CI")
                return "Valor de Mora Inválido";
            else if (sCod == "CJ")
                return "Valor da Multa Inválido";
            else if (sCod == "CK")
                return "Valor do IR Inválido";
            else if (sCod == "CL")
                return "Valor do ISS Inválido";
            else if (sCod == "CM")
                return "Valor do IOF Inválido";
            else if (sCod == "CN")
                return "Valor de Outras Deduções Inválido";
            else if (sCod == "CO")
                return "Valor de Outros Acréscimos Inválido";
            else if (sCod == "HA")
                return "Lote Não Aceito";
            else if (sCod == "HB")
                return "Inscrição da Empresa Inválida para o Contrato";
            else if (sCod == "HC")
                return "Convênio com a Empresa Inexistente/Inválido para o Contrato";
            else if (sCod == "HD")
                return "Agência/Conta Corrente da Empresa Inexistente/Inválida para o Contrato";
            else if (sCod == "HE")
                return "Tipo de Serviço Inválido para o Contrato";
            else if (sCod == "HF")
                return "Conta Corrente da Empresa com Saldo Insuficiente";
            else if (sCod == "HG")
                return "Lote de Serviço fora de Seqüência";
            else if (sCod == "HH")
                return "Lote de Serviço Inválido";
            else if (sCod == "HI")
                return "Arquivo não aceito";
            else if (sCod == "HJ")
                return "Tipo de Registro Inválido";
            else if (sCod == "HL")
                return "Versão de Layout Inválida";
            else if (sCod == "HU")
                return "Hora de Envio Inválida";
            else if (sCod == "IJ")
                return "Competência ou Período de Referencia ou Numero da Parcela invalido";
            else if (sCod == "IM")
                return "Município Invalido";
            else if (sCod == "IN")
                return "Numero Declaração Invalido";
            else if (sCod == "IO")
                return "Numero Etiqueta invalido";
            else if (sCod == "IP")
                return "Numero Notificação invalido";
            else if (sCod == "IQ")
                return "Inscrição Estadual invalida";
            else if (sCod == "IR")
                return "Divida Ativa Invalida";
            else if (sCod == "IS")
                return "Valor Honorários ou Outros Acréscimos invalido";
            else if (sCod == "IT")
                return "Período Apuração invalido";
            else if (sCod == "IU")
                return "Valor ou Percentual da Receita invalido";
            else if (sCod == "IV")
                return "Numero Referencia invalido";
            else if (sCod == "TA")
                return "Lote não Aceito - Totais do Lote com Diferença";
            else if (sCod == "XB")
                return "Número de Inscrição do Contribuinte Inválido";
            else if (sCod == "XC")
                return "Código do Pagamento ou Competência ou Número de Inscrição Inválido";
            else if (sCod == "XF")
                return "Código do Pagamento ou Competência não Numérico ou igual á zeros";
            else if (sCod == "YA")
                return "Título não Encontrado";
            else if (sCod == "YB")
                return "Identificação Registro Opcional Inválido";
            else if (sCod == "YC")
                return "Código Padrão Inválido";
            else if (sCod == "YD")
                return "Código de Ocorrência Inválido";
            else if (sCod == "YE")
                return "Complemento de Ocorrência Inválido";
            else if (sCod == "YF")
                return "Alegação já Informada";
            else if (sCod == "ZA")
                return "Transferencia Devolvida";
            else if (sCod == "ZB")
                return "Transferencia mesma titularidade não permitida";
            else if (sCod == "ZC")
                return "Código pagamento Tributo inválido";
            else if (sCod == "ZD")
                return "Competência Inválida";
            else if (sCod == "ZE")
                return "Valor outras entidades inválido";
            else if (sCod == "ZF")
                return "Sistema Origem Inválido";
            else if (sCod == "ZG")
                return "Banco Destino não recebe DOC";
            else if (sCod == "ZH")
                return "Banco Destino inoperante para DOC";
            else if (sCod == "ZI")
                return "Código do Histórico de Credito Invalido";
            else if (sCod == "ZK")
                return "Autorização iniciada no Internet Banking";
            else if (sCod == "Z0")
                return "Conta com bloqueio";
            else if (sCod == "Z1")
                return "Conta fechada. É necessário ativar a conta";
            else if (sCod == "Z2")
                return "Conta com movimento controlado";
            else if (sCod == "Z3")
                return "Conta cancelada";
            else if (sCod == "Z4")
                return "Registro inconsistente (Título)";
            else if (sCod == "Z5")
                return "Apresentação indevida (Título)";
            else if (sCod == "Z6")
                return "Dados do destinatário inválidos";
            else if (sCod == "Z7")
                return "Agência ou conta destinatária do crédito inválida";
            else if (sCod == "Z8")
                return "Divergência na titularidade";
            else if (sCod == "Z9")
                return "Conta destinatária do crédito encerrada";
            // Reached for any code not listed above, null included. Callers get an empty
            // description and no exception.
            return "";
        }

        /// <summary>
        /// Rewinds the stream and checks only the first two lines. The checks run only when the
        /// first line is exactly 240 characters long; a first line of any other length returns true
        /// without further checks. When they run, index 7 of line one must be "0" and index 8 of
        /// line two must be "E". On failure the message goes to _ErroValidacaoRetorno and the
        /// method returns false.
        /// </summary>
        public bool ValidaArquivo_Conciliacao(Stream oArquivo)
        {
            try
            {
                oArquivo.Position = 0;

                // The reader is left undisposed because disposing it would also close the caller's
                // stream. Because the reader buffers input, the stream's Position on return can be
                // well past the two lines that were read.
                StreamReader objReader = new StreamReader(oArquivo);

                // If the stream is empty, ReadLine returns null and the Length check throws. That
                // exception surfaces through the catch below as a plain Exception.
                string sLinha = objReader.ReadLine();

                if (sLinha.Length == 240)
                {
                    if (sLinha.Substring(7, 1).Trim() != "0")
                    {
                        _ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";

                        return false;
                    }

                    // If the file has only one line, this second read returns null and the
                    // Substring call throws instead of returning false.
                    sLinha = objReader.ReadLine();

                    if (sLinha.Substring(8, 1).Trim() != "E")
                    {
                        _ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";

                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // Only the message is kept. The new Exception drops the original type, stack trace
                // and inner exception, and the same happens in every catch block in this class.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Chooses a parser by record length. Only 240 is supported; any other value throws "Layout
        /// não configurado", and the catch passes that message on unchanged.
        /// </summary>
        public DataSet LerArquivo_Conciliacao(System.IO.Stream Arquivo, int Tam_Reg)
        {
            try
            {
                if (Tam_Reg == 240)
                    return this.LerArquivo_Conciliacao_240(Arquivo);

                throw new Exception("Layout não configurado");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Turns a 240-column statement into a DataSet with a "header" table of one row and a
        /// "transacao" table of movements. The record type is the character at index 7. Type "1"
        /// lines become opening-balance rows ("SALDO INICIAL"), type "3" lines become entries, and
        /// type "5" lines become closing-balance rows ("SALDO FINAL"), renumbered 0, 1 and 2. A
        /// type "5" line can also add a type "6" limit row and a type "7" blocked-balance row.
        /// Lines of any other type are skipped.
        /// </summary>
        private DataSet LerArquivo_Conciliacao_240(System.IO.Stream Arquivo)
        {
            System.IO.StreamReader objReader = null;
            System.Data.DataSet dsRetorno = null;
            try
            {
                string sLinha = "";
                string sBanco = "";
                // The agency, account, check digits and file number are assigned only on type "1"
                // lines. These values carry over to every later type "3" and "5" line until the
                // next type "1" line replaces them.
                string sNumero_Arquivo = "";
                string sHistorico = "";
                string sDocto = "";
                string sCategoria = "";
                string sCod_Categoria = "";
                string sData_Arquivo = "";
                string sData = "";
                string sTipo_Registro = "";
                string sSinal = "";
                string sValor = "";
                string sAgencia = "";
                string sDac_Ag = "";
                string sConta = "";
                string sDac_Conta = "";
                // sNum_Registro is never assigned in this method, so the SEQ_REGISTRO column
                // receives an empty string in every row.
                string sNum_Registro = "";
                int iTam_Linha = 0;
                int iSeq_Reg = 0;

                dsRetorno = new System.Data.DataSet();

                // cria os campos para o header de arquivo
                System.Data.DataTable dtHeaderArq = new System.Data.DataTable();
                dtHeaderArq.TableName = "header";
                dtHeaderArq.Columns.Add("BANCO");
                // System.Type.GetType("System.DateTime") gives the same type as typeof(DateTime).
                // Values added to this column must convert to DateTime, or the Add call throws.
                dtHeaderArq.Columns.Add("DATA_ARQUIVO", System.Type.GetType("System.DateTime"));
                dtHeaderArq.Columns.Add("TAMANHO");

                // cria os campos para as transações
                System.Data.DataTable dtTransacao = new System.Data.DataTable();
                dtTransacao.TableName = "transacao";
                // ID is filled automatically starting at 1 and rising by 1. Every Rows.Add below
                // passes null in this position so the table assigns the next number, for example
                // 1, 2, 3 for the first three rows.
                dtTransacao.Columns.Add("ID", System.Type.GetType("System.Int32"));
                dtTransacao.Columns["ID"].AutoIncrement = true;
                dtTransacao.Columns["ID"].AutoIncrementStep = 1;
                dtTransacao.Columns["ID"].AutoIncrementSeed = 1;
                dtTransacao.Columns.Add("BANCO");
                dtTransacao.Columns.Add("AGENCIA");
                dtTransacao.Columns.Add("DAC_AGENCIA");
                dtTransacao.Columns.Add("CONTA_CORRENTE");
                dtTransacao.Columns.Add("DAC_CONTA_CORRENTE");
                dtTransacao.Columns.Add("NUMERO_ARQUIVO");
                dtTransacao.Columns.Add("TIPO_REGISTRO");
                dtTransacao.Columns.Add("DATA", System.Type.GetType("System.DateTime"));
                dtTransacao.Columns.Add("VALOR", System.Type.GetType("System.Decimal"));
                dtTransacao.Columns.Add("SINAL");
                dtTransacao.Columns.Add("CATEGORIA");
                dtTransacao.Columns.Add("CODIGO");
                dtTransacao.Columns.Add("HISTORICO");
                dtTransacao.Columns.Add("DOCTO");
                dtTransacao.Columns.Add("SEQ_REGISTRO");



                // Reads from the stream's current Position without rewinding it. A stream already
                // consumed by ValidaArquivo_Conciliacao must be reset to 0 by the caller first.
                objReader = new System.IO.StreamReader(Arquivo);
                sLinha = objReader.ReadLine();

                // The first line must be exactly 240 characters. An empty stream makes sLinha
                // null, and this check then throws a NullReferenceException, which reaches the
                // caller as a plain Exception.
                if (sLinha.Length != 240) throw new Exception("Tamanho do registro inválido (" + sLinha.Length + ")");

                // Only a first line of type "0" produces a header row. If the type is anything
                // else, the header table stays empty, and the line is still consumed, so the loop
                // never treats it as a transaction.
                if (sLinha.Substring(7, 1).Trim() == "0")
                {
                    sBanco = sLinha.Substring(0, 3).Trim();
                    // Columns 143 to 150 hold the date as eight digits: day, month, year. The next
                    // line rebuilds them as day/month/year with slashes, so Convert.ToDateTime
                    // only reads them correctly under a culture that orders the day first.
                    sData_Arquivo = sLinha.Substring(143, 8).Trim();
                    iTam_Linha = sLinha.Length;

                    System.DateTime dtData1 = System.Convert.ToDateTime(sData_Arquivo.Substring(0, 2) + "/" + sData_Arquivo.Substring(2, 2) + "/" + sData_Arquivo.Substring(4, 4));

                    // TAMANHO is always 240 here because of the length check above.
                    dtHeaderArq.Rows.Add(new object[] { sBanco, dtData1, iTam_Linha });
                }

                // From here on, lines are not length-checked. A line shorter than a Substring
                // range throws ArgumentOutOfRangeException, and that aborts the whole read.
                while (!objReader.EndOfStream)
                {
                    sLinha = objReader.ReadLine();

                    sTipo_Registro = sLinha.Substring(7, 1).Trim();

                    // Every type "1" line must carry "E" at index 8, the same rule
                    // ValidaArquivo_Conciliacao applies. Otherwise the whole file is rejected.
                    if (sTipo_Registro == "1")
                        if (sLinha.Substring(8, 1).Trim() != "E")
                            throw new Exception("O arquivo informado não é válido para conciliação bancária");

                    if (sTipo_Registro == "1" || sTipo_Registro == "3" || sTipo_Registro == "5")
                    {
                        if (sTipo_Registro == "1")
                        {
                            sCod_Categoria = "";
                            sCategoria = "";
                            sDocto = "";
                            sHistorico = "SALDO INICIAL";
                            // Account identity comes from fixed positions: agency 52 to 56, agency
                            // digit 57, account 58 to 69, account digit 70, file number 173 to
                            // 177.
                            sAgencia = sLinha.Substring(52, 5).Trim();
                            sDac_Ag = sLinha.Substring(57, 1).Trim();
                            sConta = sLinha.Substring(58, 12).Trim();
                            sDac_Conta = sLinha.Substring(70, 1).Trim();
                            sNumero_Arquivo = sLinha.Substring(173, 5).Trim();
                        }
                        else if (sTipo_Registro == "3")
                        {
                            // Detail fields: category code 169 to 171, category 172 to 175,
                            // 25-character history from 176 with single quotes turned into spaces,
                            // document 201 to 206.
                            sCod_Categoria = sLinha.Substring(169, 3).Trim();
                            sCategoria = sLinha.Substring(172, 4).Trim();
                            sHistorico = sLinha.Substring(176, 25).Replace("'", " ").Trim();
                            sDocto = sLinha.Substring(201, 6).Trim();
                        }
                        else if (sTipo_Registro == "5")
                        {
                            sCod_Categoria = "";
                            sCategoria = "";
                            sDocto = "";
                            sHistorico = "SALDO FINAL";
                        }

                        // Types "1", "3" and "5" share the same positions for date (142 to 149),
                        // amount (154 to 167) and sign (168).
                        sData = sLinha.Substring(142, 8).Trim();
                        sValor = sLinha.Substring(154, 14).Trim();
                        sSinal = sLinha.Substring(168, 1).Trim();


                        // iSeq_Reg counts the accepted lines but is not written to any column.
                        iSeq_Reg++;

                        System.DateTime dtData = System.Convert.ToDateTime(sData.Substring(0, 2) + "/" + sData.Substring(2, 2) + "/" + sData.Substring(4, 4));
                        // The amount is an integer number of cents. For example, "00000000012345"
                        // becomes 12345 / 100 = 123.45. A blank field makes Convert.ToDecimal
                        // throw.
                        decimal decValor = System.Convert.ToDecimal(sValor) / 100;

                        //passandoo tipos para conciliaao
                        if (sTipo_Registro == "1") sTipo_Registro = "0";
                        else if (sTipo_Registro == "3") sTipo_Registro = "1";
                        else sTipo_Registro = "2";

                        // The remapping just above leaves only "0", "1" or "2", so this condition
                        // holds for every line that reaches it.
                        if (sTipo_Registro == "0" || sTipo_Registro == "1" || sTipo_Registro == "2")
                        {

                            // Values follow the column order declared above. The leading null lets
                            // ID auto-increment, and the remapped type goes into TIPO_REGISTRO.
                            dtTransacao.Rows.Add(new object[] { null, sBanco, sAgencia, sDac_Ag, sConta, sDac_Conta, sNumero_Arquivo, sTipo_Registro,
                                                                dtData, decValor, sSinal, sCod_Categoria, sCategoria, sHistorico, sDocto, sNum_Registro });

                            // Only the closing-balance line (originally type "5") has the limit
                            // and blocked-balance amounts. Each one adds an extra row only when it
                            // is non-zero.
                            if (sTipo_Registro == "2")
                            {
                                // The limit is read in cents from columns 110 to 123. Its row has
                                // type "6", a null DATA (stored as DBNull) and sign "C".
                                decimal decLimite = System.Convert.ToDecimal(sLinha.Substring(110, 14).Trim()) / 100;

                                if (decLimite != 0)
                                {
                                    sHistorico = "LIMITE DA CONTA";

                                    dtTransacao.Rows.Add(new object[] {null,sBanco,sAgencia,sDac_Ag,sConta,sDac_Conta,sNumero_Arquivo,"6",null,
                                                                       decLimite,"C","","",sHistorico,"",sNum_Registro });
                                }


                                // The blocked balance is read in cents from columns 128 to 141 and
                                // is added as a type "7" row with sign "C" and no date.
                                decimal decSldBlqInst = System.Convert.ToDecimal(sLinha.Substring(128, 14).Trim()) / 100;

                                if (decSldBlqInst != 0)
                                {
                                    sHistorico = "SALDO BLOQUEADO ATÉ 24 HORAS";
                                    dtTransacao.Rows.Add(new object[] { null,sBanco,sAgencia,sDac_Ag,sConta,sDac_Conta,sNumero_Arquivo,"7",null,decSldBlqInst,"C","","",sHistorico,"",sNum_Registro });
                                }
                            }

                        }
                    }

                }

                // The tables are added at the end in this order: "header" at index 0 and
                // "transacao" at index 1. Callers can look them up by index or by name.
                dsRetorno.Tables.Add(dtHeaderArq);
                dsRetorno.Tables.Add(dtTransacao);

                return dsRetorno;
            }
            catch (Exception objbanco)
            {
                throw new Exception(objbanco.Message);
            }
            finally
            {
                // Closing the StreamReader also closes the caller's Arquivo stream, so that stream
                // cannot be read again afterwards.
                if (objReader != null)
                {
                    objReader.Close();
                    objReader.Dispose();
                }

                if (dsRetorno != null) dsRetorno.Dispose();
            }
        }


        /// <summary>
        /// Writes automatic-debit remittance text into the _Arquivo field and returns that same
        /// StringBuilder. Table 0 supplies the company rows, filtered by bank 33 and by the given
        /// agreement code. Table 2 supplies the receipts whose id equals the company row's codigo.
        /// Each matching company row produces one "A" header, one "E" line per receipt and one "Z"
        /// trailer, and every line is 150 characters when tipo_debito is a single digit.
        /// </summary>
        public StringBuilder Montar_Arquivo_DebitoCC(DataSet oDs, System.DateTime dataremessa, string convenio, int tipo_debito)
        {
            long iCont_Reg = 0;
            decimal decValor = 0;
            decimal decTotal = 0;
            string sNomeBanco = "";
            string sNumero_Agencia = "";
            string sNumero_CtaCorrente = "";
            string sNumero_Unidade = "";
            string sNumero_Recibo = "";
            try
            {
                // _Arquivo is replaced on every call, so text from an earlier call is discarded
                // rather than appended to.
                _Arquivo = new StringBuilder(string.Empty);

                // Single quotes in convenio are doubled so the value stays a valid string literal
                // in the DataTable.Select expression, and a null convenio filters for an empty
                // agreement. Select is evaluated once, before the loop, so reassigning convenio
                // inside the loop does not change which rows are visited.
                foreach (System.Data.DataRow oLinha in oDs.Tables[0].Select("cod_banco = 33  and conv_deb_aut = '" + (convenio ?? "").Replace("'", "''") + "'"))
                {
                    // The trailer count and total are started again for every bank row that matches the filter.
                    iCont_Reg = 0;
                    decTotal = 0;


                    string sCodBanco = "0033";
                    // The agency goes through Utility.SoNumeros and then int conversion, so
                    // leading zeros are lost here and restored by PadLeft(4, '0') on the next
                    // line.
                    int iAgencia_Conv = System.Convert.ToInt32(Utility.SoNumeros(oLinha["cod_agencia"].ToString(), 4));
                    
                    // Builds a 20-character agreement field from "0033", four agency digits,
                    // "0025" and characters 6 to 13 of conv_deb_aut left-padded to 14. For
                    // example, agency 12 and conv_deb_aut "123456" give "0033" + "0012" + "0025" +
                    // "00123456".
                    convenio = sCodBanco + iAgencia_Conv.ToString().PadLeft(4, '0').Substring(0, 4) + "0025" + oLinha["conv_deb_aut"].ToString().PadLeft(14, '0').Substring(6, 8);

                    // REGISTRO HEADER DO ARQUIVO
                    _Arquivo.AppendFormat("{0}", "A");
                    // Header layout by position: 0 "A", 1 "1", 2 to 21 the agreement, 22 to 41 the
                    // company, 42 to 44 "033", 45 to 64 the bank name, 65 to 72 the date, 73 to 78
                    // the sequence. LerArquivo_DebitoCC reads these same positions.
                    _Arquivo.AppendFormat("{0}", '1');
                    _Arquivo.AppendFormat("{0}", convenio.PadRight(20, ' '));

                    // The company name goes through Utility.SoNumeros_Letras, is padded and is cut
                    // to exactly 20 characters, so longer names are truncated.
                    _Arquivo.AppendFormat("{0}", Utility.SoNumeros_Letras(oLinha["nome_empresa"].ToString()).PadRight(20, ' ').Substring(0, 20));

                    _Arquivo.AppendFormat("{0}", "033");
                    _Arquivo.AppendFormat("{0}", "BANCO SANTANDER BANE".PadRight(20, ' '));
                    // The remittance date is written year first as yyyyMMdd, the order
                    // LerArquivo_DebitoCC expects at position 65.
                    _Arquivo.AppendFormat("{0}", dataremessa.ToString("yyyyMMdd").PadRight(8, ' '));
                    // The remittance number is zero-padded to 6 characters. A longer value keeps
                    // only its first six characters.
                    _Arquivo.AppendFormat("{0}", oLinha["remessa"].ToString().PadLeft(6, '0').Substring(0, 6));
                    _Arquivo.AppendFormat("{0}", "04");
                    _Arquivo.AppendFormat("{0}", "DEBITO AUTOMATICO");
                    // sNomeBanco stays empty throughout the method, so this line and the later
                    // sNomeBanco pads only write blanks. Here the 52 spaces bring the header to
                    // 150 characters.
                    _Arquivo.AppendFormat("{0}", sNomeBanco.PadRight(52, ' '));

                    _Arquivo.AppendLine();

                    // The codigo value is put into the filter without quotes, so it must be
                    // numeric for the Select expression to parse.
                    foreach (System.Data.DataRow oLinhaDet in oDs.Tables[2].Select("id = " + oLinha["codigo"].ToString()))
                    {
                        decValor = System.Convert.ToDecimal(oLinhaDet["valor_recibo"]);
                        // The unit key is 4 zero-padded condominio digits, 4 characters of bloco
                        // and 6 of unidade, 14 in all. It is later padded to 25, so its fields
                        // start at positions 1, 5 and 9 of the "E" line.
                        sNumero_Unidade = oLinhaDet["condominio"].ToString().PadLeft(4, '0') + oLinhaDet["bloco"].ToString().PadRight(4, ' ') + oLinhaDet["unidade"].ToString().PadRight(6, ' ');
                        // PadLeft with spaces right-aligns the receipt number in 8 characters. A
                        // longer value keeps only its first eight.
                        sNumero_Recibo = oLinhaDet["recibo"].ToString().PadLeft(8, ' ').Substring(0, 8);

                        // The account is zero-padded to 9 characters and its first character
                        // dropped, leaving 8. A check digit, when present, is appended. For
                        // example, "12345" with digit "7" gives "00012345" + "7" = "000123457".
                        if (oLinhaDet["db_dig_conta"].ToString() == "")
                            sNumero_CtaCorrente = oLinhaDet["db_conta"].ToString().PadLeft(9, '0').Substring(1, 8);
                        else
                            sNumero_CtaCorrente = oLinhaDet["db_conta"].ToString().PadLeft(9, '0').Substring(1, 8) + oLinhaDet["db_dig_conta"].ToString().Substring(0, 1);

                        // The agency is zero-padded to 6 characters and characters 2 to 5 are
                        // kept. For example, "1234" becomes "001234" and then "1234".
                        sNumero_Agencia = oLinhaDet["db_agencia"].ToString().PadLeft(6, '0').Substring(2, 4);

                        // REGISTRO HEADER DO LOTE
                        _Arquivo.AppendFormat("{0}", "E");
                        // Detail layout by position: 0 "E", 1 to 25 the unit, 26 to 29 the agency,
                        // 30 to 43 the account, 44 to 51 the due date, 52 to 66 the amount, 67 to
                        // 68 "03", 69 to 124 the receipt, 125 to 128 conta_bancaria, 129 the
                        // person type, 130 to 144 the document number, 145 to 148 blanks, then
                        // tipo_debito.
                        _Arquivo.AppendFormat("{0}", sNumero_Unidade.PadRight(25, ' ').Substring(0, 25));
                        _Arquivo.AppendFormat("{0}", sNumero_Agencia);
                        _Arquivo.AppendFormat("{0}", sNumero_CtaCorrente.PadRight(14, ' ').Substring(0, 14));
                        _Arquivo.AppendFormat("{0}", System.Convert.ToDateTime(oLinhaDet["vencto"]).ToString("yyyyMMdd").PadRight(8, ' '));
                        // Takes the first 15 characters of what Utility.SoNumeros returns for the
                        // decimal's string form. The shown code does not itself add padding to
                        // guarantee that width.
                        _Arquivo.AppendFormat("{0}", Utility.SoNumeros(decValor.ToString(), 15).Substring(0, 15));
                        _Arquivo.AppendFormat("{0}", "03");
                        _Arquivo.AppendFormat("{0}", sNumero_Recibo.PadRight(56, ' ').Substring(0, 56));
                        _Arquivo.AppendFormat("{0}", oLinhaDet["conta_bancaria"].ToString().PadLeft(4, '0').Substring(0, 4));
                        // Individuals ("F") are written as "2"; any other tipo_pessoa, including
                        // an empty one, is written as "1".
                        if (oLinhaDet["tipo_pessoa"].ToString() == "F")
                            _Arquivo.AppendFormat("{0}", "2");
                        else
                            _Arquivo.AppendFormat("{0}", "1");
                        _Arquivo.AppendFormat("{0}", Utility.SoNumeros(oLinhaDet["cnpj_cpf"].ToString().PadLeft(15, '0'), 15).Substring(0, 15));
                        _Arquivo.AppendFormat("{0}", sNomeBanco.PadRight(4, ' '));

                        // tipo_debito is written as its decimal text, so a value with more than
                        // one digit makes the line longer than 150 characters.
                        _Arquivo.AppendFormat("{0}", tipo_debito);
                        _Arquivo.AppendLine();
                        // One count and one amount added per "E" line. decTotal sums the same
                        // valor_recibo that was written on that line.
                        iCont_Reg++;
                        decTotal += System.Convert.ToDecimal(oLinhaDet["valor_recibo"]);
                    }

                    _Arquivo.AppendFormat("{0}", "Z");
                    // The trailer count includes the header and the trailer themselves. For
                    // example, three receipts give 3 + 2 = "000005".
                    _Arquivo.AppendFormat("{0}", (iCont_Reg + 2).ToString().PadLeft(6, '0').Substring(0, 6));
                    // The total passes through Utility.SoNumeros and is cut to 17 characters, and
                    // 126 blanks follow. The trailer is 1 + 6 + 17 + 126 = 150 characters.
                    _Arquivo.AppendFormat("{0}", Utility.SoNumeros(decTotal.ToString(), 17).Substring(0, 17));
                    _Arquivo.AppendFormat("{0}", sNomeBanco.PadRight(126, ' '));
                    _Arquivo.AppendLine();
                }

                // This is the _Arquivo field itself, not a copy. The next call to this method
                // replaces its contents.
                return _Arquivo;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// Reads back a remittance in the layout Montar_Arquivo_DebitoCC writes and returns three
        /// tables: "Unidades" (condominio, bloco and unidade not seen on an earlier line), "DADOS"
        /// (one row per line, built from the shared variables), and "CtaBancarias" (values from
        /// positions 125 to 128 not seen on an earlier line). The first line must be an "A" record
        /// with "033" at position 42 and "1" at position 1.
        /// </summary>
        public System.Data.DataSet LerArquivo_DebitoCC(System.IO.Stream Arquivo)
        {
            System.IO.StreamReader objReader = null;
            System.Data.DataTable dtAux = null;
            System.Data.DataTable dtCta = null;
            System.Data.DataTable dtDados = null;
            System.Data.DataSet dsRetorno = null;
            int iLinha = 0;
            int iFind = 0;
            try
            {

                // This first reader is replaced at the rewind below. Reading is done only by the
                // reader created after Position is reset.
                objReader = new System.IO.StreamReader(Arquivo);

                // DECLARAÇÃO DAS VARIAVEIS
                dtDados = new System.Data.DataTable();
                dtAux = new System.Data.DataTable();
                dtCta = new System.Data.DataTable();
                dsRetorno = new System.Data.DataSet();

                System.Int32 iNumero_Seq;
                iNumero_Seq = default(System.Int32);
                string sNumero_Agencia = "";
                string sUso_Emps = "";
                string sNumero_Conta = "";
                string sDac = "";
                System.DateTime dtData_Vencto;
                dtData_Vencto = default(System.DateTime);
                System.Int32 iCod_Banco;
                iCod_Banco = default(System.Int32);
                string sNome_Banco = null;
                System.DateTime dtData_Ger_Arq;
                dtData_Ger_Arq = default(System.DateTime);
                decimal decValor_Agendado;
                decValor_Agendado = default(decimal);
                System.Int32 iCondominio;
                iCondominio = default(System.Int32);
                string sBloco = "";
                string sUnidade = "";
                string sConvenio = "";
                string sCnpj_Cpf = "";
                int iTipoOperacao = 0;
                string sNumeroDoc = "";
                // INICIALIZAÇÃO DAS VARIAVEIS
                dtDados.TableName = "Unidades";
                dtCta.TableName = "CtaBancarias";
                dtAux.TableName = "DADOS";
                dtAux.Columns.Add("Cod_Banco", System.Type.GetType("System.Int32"));
                dtAux.Columns.Add("Nome_Banco");
                dtAux.Columns.Add("Data_Ger_Arq", System.Type.GetType("System.DateTime"));
                dtAux.Columns.Add("Numero_Seq", System.Type.GetType("System.Int32"));
                dtAux.Columns.Add("Agencia_Debto");
                dtAux.Columns.Add("Data_Vencto", System.Type.GetType("System.DateTime"));
                dtAux.Columns.Add("Uso_Emps");
                dtAux.Columns.Add("Numero_Conta");
                dtAux.Columns.Add("Dac");
                dtAux.Columns.Add("Valor_Agendado", System.Type.GetType("System.Decimal"));
                dtAux.Columns.Add("Condominio", System.Type.GetType("System.Int32"));
                dtAux.Columns.Add("Bloco");
                dtAux.Columns.Add("Unidade");
                dtAux.Columns.Add("Convenio");
                dtAux.Columns.Add("TpPessoa");
                dtAux.Columns.Add("Cnpj_cpf");
                dtAux.Columns.Add("ContaBancaria", System.Type.GetType("System.Int32"));
                dtDados.Columns.Add("condominio", System.Type.GetType("System.Int32"));
                dtDados.Columns.Add("bloco");
                dtDados.Columns.Add("unidade");
                dtCta.Columns.Add("contabancaria", System.Type.GetType("System.Int32"));

                // Setting Position requires a seekable stream; a non-seekable stream throws
                // NotSupportedException here.
                Arquivo.Position = 0;
                objReader = new System.IO.StreamReader(Arquivo);

                while (!objReader.EndOfStream)
                {
                    string sLinha = objReader.ReadLine();
                    if ((iLinha == 0))
                    {
                        // Only the first line is checked. Not starting with "A", or a bank code
                        // other than "033", is reported as an invalid file, and an "A" record
                        // whose position 1 is not "1" is reported as not being a remittance.
                        if ((sLinha.Substring(0, 1) == "A" && sLinha.Substring(42, 3) == "033"))
                        {
                            if ((sLinha.Substring(1, 1) != "1"))
                            {
                                throw (new Exception("O arquivo selecionado não é um arquivo de remessa."));
                            }
                        }
                        else
                        {
                            throw (new Exception("O arquivo informado não é um arquivo válido."));
                        }
                        iLinha = 1;
                    }
                    // Every line not starting with "Z" reaches the duplicate checks and adds a row
                    // to DADOS, the "A" header included. "Z" lines are skipped, and reading
                    // continues to the end of the stream.
                    if ((sLinha.Substring(0, 1) != "Z"))
                    {
                        if ((sLinha.Substring(0, 1) == "A"))
                        {
                            // CODIGO DO BANCO: NÃO É ÚTIL NESTE PROCESSO
                            iCod_Banco = System.Convert.ToInt32(sLinha.Substring(42, 3).Trim());
                            // NOME DO BANCO: NÃO É ÚTIL NESTE PROCESSO
                            sNome_Banco = sLinha.Substring(45, 20).Trim();
                            // DATA DA GERAÇÃO DO ARQUIVO
                            string sDia1 = sLinha.Substring(65, 4).Trim();
                            string sMes1 = sLinha.Substring(69, 2).Trim();
                            string sAno1 = sLinha.Substring(71, 2).Trim();
                            dtData_Ger_Arq = System.Convert.ToDateTime(sDia1 + "/" + sMes1 + "/" + sAno1);
                            // NÚMERO SEQUENCIAL DO ARQUIVO
                            iNumero_Seq = System.Convert.ToInt32(sLinha.Substring(73, 6).Trim());
                            //NUMERO DOCUMENTO VENCIMENTO
                            sNumeroDoc = sLinha.Substring(14, 8).Trim();
                        }
                        else if ((sLinha.Substring(0, 1) == "E"))
                        {
                            // CONDOMINIO
                            iCondominio = System.Convert.ToInt32(sLinha.Substring(1, 4).Trim());
                            // BLOCO
                            sBloco = sLinha.Substring(5, 4).Trim();
                            // UNIDADE
                            sUnidade = sLinha.Substring(9, 6).Trim();
                            // NÚMERO DA AGENCIA
                            sNumero_Agencia = sLinha.Substring(26, 4).Trim();
                            // NÚMERO DA CONTA
                            sNumero_Conta = sLinha.Substring(30, 8).Trim();
                            // Dv Conta
                            sDac = sLinha.Substring(38, 1).Trim();
                            // DATA DO VENCIMENTO
                            string sDia = sLinha.Substring(44, 4).Trim();
                            string sMes = sLinha.Substring(48, 2).Trim();
                            string sAno = sLinha.Substring(50, 2).Trim();
                            // The due date at positions 44 to 51 goes through the same
                            // year/month/day reordering as the header date.
                            dtData_Vencto = System.Convert.ToDateTime(sDia + "/" + sMes + "/" + sAno);
                            //VALOR AGENDADO
                            string sInt = sLinha.Substring(52, 13).Trim();
                            string sDec = sLinha.Substring(65, 2).Trim();
                            // The thirteen integer digits and two decimal digits are joined with a
                            // comma. Convert.ToDecimal therefore reads them correctly only under a
                            // culture whose decimal separator is a comma.
                            decValor_Agendado = System.Convert.ToDecimal(sInt + "," + sDec);
                            // USO DA EMPRESA
                            sUso_Emps = sLinha.Substring(69, 55).Trim();
                            // CONVENIO
                            sConvenio = sLinha.Substring(129, 1).Trim().ToString();
                            // Parsing as long removes leading zeros. For example,
                            // "000012345678901" becomes "12345678901". A blank field throws and
                            // aborts the read.
                            long lCnpj_Cpf = System.Convert.ToInt64(sLinha.Substring(130, 15).Trim());
                            sCnpj_Cpf = lCnpj_Cpf.ToString();
                            // A blank field at positions 125 to 128 leaves iTipoOperacao with the
                            // value from the previous line.
                            if (sLinha.Substring(125, 4).Trim() != "")
                            {
                                iTipoOperacao = System.Convert.ToInt32(sLinha.Substring(125, 4).Trim());
                            }
                        }
                        // iFind is reset for every row, and a match breaks with 0, so it ends at 1
                        // only when DADOS has rows, the line's condominio is not 0, and no row has
                        // the same account value. On the first "E" line, DADOS holds only the
                        // header's row with value 0, so an account value other than 0 is added.
                        foreach (System.Data.DataRow oLinha in dtAux.Rows)
                        {
                            iFind = 0;
                            if (iCondominio != 0)
                            {
                                if (iTipoOperacao == System.Convert.ToInt32(oLinha["contabancaria"]))
                                {
                                    iFind = 0;
                                    break;
                                }
                                else
                                {
                                    iFind = 1;
                                }
                            }
                        }
                        if (iFind == 1)
                        {
                            dtCta.Rows.Add(new object[] { iTipoOperacao });
                        }

                        // Same test against the condominio, bloco and unidade triple, so each unit
                        // reaches Unidades once. bFind becomes true when a non-matching row has
                        // condominio 0; on the first "E" line, that is the row created from the
                        // "A" header.
                        bool bFind = false;
                        foreach (System.Data.DataRow oLinha in dtAux.Rows)
                        {
                            iFind = 0;
                            if (iCondominio != 0)
                            {
                                if (iCondominio == System.Convert.ToInt32(oLinha["Condominio"]) && sBloco == oLinha["Bloco"].ToString() && sUnidade == oLinha["Unidade"].ToString())
                                {
                                    iFind = 0;
                                    break;
                                }
                                else
                                {
                                    iFind = 1;
                                    if ((int)oLinha["Condominio"] == 0)
                                        bFind = true;
                                }
                            }
                        }
                        if (iFind == 1)
                        {
                            dtDados.Rows.Add(new object[] { iCondominio, sBloco, sUnidade });
                        }

                        // Removes the row at index 0. On the first "E" line that is the header's
                        // row, which was added first, so from then on DADOS holds only rows from
                        // "E" lines.
                        if (bFind) dtAux.Rows.Remove(dtAux.Rows[0]);

                        // The values follow the column order declared above. sNumeroDoc fills
                        // "Convenio", sConvenio fills "TpPessoa", and iTipoOperacao fills
                        // "ContaBancaria".
                        dtAux.Rows.Add(new object[] { iCod_Banco, sNome_Banco, dtData_Ger_Arq, iNumero_Seq, sNumero_Agencia, dtData_Vencto, sUso_Emps, sNumero_Conta, sDac, decValor_Agendado, iCondominio, sBloco, sUnidade, sNumeroDoc,
                            sConvenio, sCnpj_Cpf, iTipoOperacao});
                    }
                }

                // The tables are returned at index 0 "Unidades", index 1 "DADOS" and index 2
                // "CtaBancarias".
                dsRetorno.Tables.Add(dtDados);
                dsRetorno.Tables.Add(dtAux);
                dsRetorno.Tables.Add(dtCta);

                return dsRetorno;
            }
            catch (System.Exception ex)
            {
                throw (new System.Exception(ex.Message));
            }
            finally
            {
                // Closing the reader also closes the caller's stream. Setting the locals to null
                // does not affect the returned DataSet, because the return value is already
                // captured.
                objReader.Close();
                objReader.Dispose();
                dtAux = null;
                dtDados = null;
                dtCta = null;
                dsRetorno = null;
            }
        }


        /// <summary>
        /// Passes the text to LeituraRetornoCobranca240 only when the shared _Tamanho_Linha is 240,
        /// giving it the _odsBaixa field by reference. For any other size, _odsBaixa is returned as
        /// it stands.
        /// </summary>
        public DataSet LerRetornoCobranca(StringBuilder oArquivo)
        {
            try
            {
                if (_Tamanho_Linha == 240)
                    LeituraRetornoCobranca240(oArquivo, ref _odsBaixa);

                return _odsBaixa;
            }
            catch (GoException eG)
            {
                // Each catch rebuilds the same exception type from its message alone, so callers
                // can still tell GoException, GoExceptionOperacional and general failures apart,
                // though the original stack trace is lost.
                throw new GoException(eG.Message);
            }
            catch (GoExceptionOperacional oO)
            {
                throw new GoExceptionOperacional(oO.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs after the return value has been captured, so the caller receives the same
                // _odsBaixa instance that Dispose is called on here.
                if (_odsBaixa != null)
                    _odsBaixa.Dispose();
            }
        }
    }
}
