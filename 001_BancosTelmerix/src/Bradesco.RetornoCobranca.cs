/*
 * Reads bank collection return files in the 400- and 240-position layouts and turns their
 * fixed-width records into rows of a caller-supplied DataSet. Each reader walks the text record by
 * record and cuts fields at fixed zero-based offsets. It adds rows to the "transacao", "Titulos"
 * and "Resumo" tables, and sends accepted or rejected items to the Baixas_Rejeitadas and
 * Registros_Rejeitados tables of _odsBaixa. Per-occurrence counts and amounts build up in _ResProc
 * through Totaliza_Transacoes and are written to "Ocorrencias" only after the loop ends.
 * _Tamanho_Linha picks the layout in the lookup, date and validation helpers, and two code
 * dictionaries are built once and cached in fields.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;

namespace BancosTelmerix
{
    public partial class Bradesco : IBancos, IRemessaCobranca, ICobrancaOnline
    {
        #region Methods

        /// <summary>
        /// Handles the 400-position layout. Only records starting with "1" are read as detail; all
        /// others are skipped. Reading stops at the first record shorter than 400 characters, so
        /// nothing after it is processed. Amounts carry two implied decimals and are divided by
        /// 100: for example, "0000000012345" parses to 12345 and becomes 123.45. The order matters:
        /// _ResProc is reset first, then each record is counted, and the Resumo and Ocorrencias
        /// rows are added only once the whole file has been read.
        /// </summary>
        private void LeituraRetornoCobranca400(StringBuilder oArquivo, ref DataSet oDs)
        {

            string lLinha = "";
            string lOcorrencia = string.Empty;
            string lCodigo_Inscricao = string.Empty;
            string lNro_Doc = string.Empty;
            string lMotivo = string.Empty;
            string vMotivo = string.Empty;
            string lSeu_Numero = string.Empty;
            string lEspecie = string.Empty;
            // Counts every record read, including headers, trailers and the short record that ends
            // the loop. It is used only in the error message.
            int Qtde_Recibos = 0;
            // Derived from the carteira digit for each detail record and written into both Titulos
            // and transacao rows.
            int Cod_Ocorrencia_Escritural = 0;

            // Holds the amount at offset 175. It is different from Valor (offset 152) declared
            // below, even though the two names differ only in case.
            decimal valor;
            valor = 0;
            decimal vJurosManual; 
            vJurosManual = 0;

            int Qtde_Entradas_Confirmadas = 0;
            int Qtde_Saidas = 0;
            int Qtde_Entradas_Rejeitadas = 0;
            int Qtde_Ctas_Liquidadas = 0;
            int Qtde_Custas_Cartorio_Rec = 0;
            int Qtde_Diversos = 0;
            int lid;
            decimal Valor_Entrada = 0;
            decimal Valor_Saida = 0;
            decimal Valor_Ctas_Cobranca = 0;
            decimal Valor_Custas_Cartorio = 0;

            // The tables must already exist in oDs. Rows.Add fills columns by position, so the
            // argument order in each Add call must match the column order of its table.
            DataTable oTab_Transacao = oDs.Tables["transacao"];
            DataTable oTab_Resumo = oDs.Tables["Resumo"];
            DataTable oTab_Titulos = oDs.Tables["Titulos"];

            // A fresh list per file, so totals from an earlier file never leak into this one.
            // Totaliza_Transacoes writes to it and Gravar_Totais_Transacao reads it.
            _ResProc = new SortedList<string, TransacoesRetornoCobranca>();

            decimal Valor;
            Valor = 0;
            decimal vTotal = 0;
            DateTime? dtVenc, dtBaixa;

            StringReader oLeitura = new StringReader(oArquivo.ToString());
            try
            {
                while ((lLinha = oLeitura.ReadLine()) != null)
                {

                    Qtde_Recibos++;

                    // A blank or truncated record, such as an empty final line, ends all
                    // processing rather than being skipped.
                    if (lLinha.Length < 400)
                        break;

                    if (lLinha.Substring(0, 1) != "1")  //Não processa header, trailler ou mensagem
                        continue;

                    // Cleared for each record. decimal.TryParse also leaves 0 when the field is
                    // not numeric, so an unreadable amount counts as zero instead of throwing.
                    vJurosManual = 0;
                    valor = 0;
                    // Counts every detail record, whatever its occurrence code.
                    Qtde_Saidas++;
                    //Título pertence a qual carteira ?
                    lCodigo_Inscricao = "0" + lLinha.Substring(107, 1);
                    // vJurosManual comes from offset 253, valor from offset 175 and Valor from
                    // offset 152, each 13 digits long. Only valor feeds Valor_Saida.
                    decimal.TryParse(lLinha.Substring(253, 13), out vJurosManual);
                    decimal.TryParse(lLinha.Substring(175, 13), out valor);
                    decimal.TryParse(lLinha.Substring(152, 13), out Valor);
                    Valor_Saida = Valor_Saida + ((decimal)valor / 100);
                    lOcorrencia = lLinha.Substring(108, 2);

                    // The document number is 8 digits starting at offset 72 for carteira "06" and
                    // at offset 73 for every other carteira. A non-numeric field leaves lid at 0.
                    lid = 0;
                    if (lCodigo_Inscricao == "06")
                        int.TryParse(lLinha.Substring(72, 8), out lid);
                    else
                        int.TryParse(lLinha.Substring(73, 8), out lid);

                    // Maps the carteira to the code stored in Titulos and transacao rows: "02"
                    // gives 55, "09" gives 1, "06" gives 15, and any other value gives 33.
                    if (lCodigo_Inscricao == "02")
                        Cod_Ocorrencia_Escritural = 55;
                    else if ((lCodigo_Inscricao == "09") || (lCodigo_Inscricao == "19"))
                        Cod_Ocorrencia_Escritural = 1;
                    else if ((lCodigo_Inscricao == "06") || (lCodigo_Inscricao == "16"))
                        Cod_Ocorrencia_Escritural = 15;
                    else
                        Cod_Ocorrencia_Escritural = 33;

                    //+++++++++++++TABELAS DE MOVIMENTO REALIZADO++++++++++++++++++++++++++
                    if (lOcorrencia == "02")	//Entrada Confirmada
                    {
                        // A confirmed entry adds the offset-152 amount to Valor_Entrada. A Titulos
                        // row is added only for the carteiras listed below.
                        Qtde_Entradas_Confirmadas++;
                        Valor_Entrada = Valor_Entrada + ((decimal)Valor / 100);

                        //Títulos creditados na operação de Desconto - cód 02, 09 eh 19
                        if (lCodigo_Inscricao == "02" || lCodigo_Inscricao == "09" || lCodigo_Inscricao == "19")
                            oTab_Titulos.Rows.Add(null, lid, null, Cod_Ocorrencia_Escritural);
                        // Ten characters at offset 318 hold up to five two-character reason codes.
                        lMotivo = lLinha.Substring(318, 10);
                        // All zeros means no reasons were given. The item is then recorded as "00
                        // - Ocorrência aceita" in Baixas_Rejeitadas.
                        if (lMotivo == "0000000000")
                        {
                            Baixa_Rejeitada_Recibos(lid, lMotivo);
                        }
                        else
                        {
                            // Splits the reason field into five pairs. For example, "1700000000"
                            // gives "17" followed by four "00" pairs; Grava_Rejeicao ignores "00",
                            // so only "17" is recorded.
                            for (int vBytes = 0; vBytes < 10; vBytes = vBytes + 2)
                            {
                                vMotivo = lMotivo.Substring(vBytes, 2);
                                Grava_Rejeicao(lid, vMotivo, lOcorrencia);
                            }
                        }


                    }
                    else if ((lOcorrencia == "03") || (lOcorrencia == "24"))   //Entrada Rejeitada
                    {
                        // Rejected entries go through the same reason handling as confirmed ones,
                        // but add no Titulos row and no amount.
                        Qtde_Entradas_Rejeitadas++;
                        lMotivo = lLinha.Substring(318, 10);
                        if (lMotivo == "0000000000")
                        {
                            Baixa_Rejeitada_Recibos(lid, lMotivo);
                        }
                        else
                        {
                            for (int vBytes = 0; vBytes < 10; vBytes = vBytes + 2)
                            {
                                vMotivo = lMotivo.Substring(vBytes, 2);
                                Grava_Rejeicao(lid, vMotivo, lOcorrencia);
                            }
                        }

                    }
                    else if ((lOcorrencia == "06") || (lOcorrencia == "16") || (lOcorrencia == "17"))   //Liquidação (pelo Banco - 06  no local)
                    {

                        // For carteiras not listed here, lSeu_Numero keeps whatever value an
                        // earlier record set, or stays empty.
                        if (lCodigo_Inscricao == "06")
                            lSeu_Numero = lLinha.Substring(70, 12);
                        else if (lCodigo_Inscricao == "09")
                            lSeu_Numero = lLinha.Substring(72, 10);
                        else if (lCodigo_Inscricao == "07")
                            lSeu_Numero = lLinha.Substring(72, 10);
                        else if (lCodigo_Inscricao == "02")
                            lSeu_Numero = lLinha.Substring(72, 10);

                        // Builds "dd/MM/20yy" from the DDMMYY field at offset 110. For example,
                        // "150324" becomes "15/03/2024". Convert.ToDateTime parses this with the
                        // current culture. A malformed date throws, and the outer catch rethrows
                        // it with the record count.
                        dtVenc = Convert.ToDateTime(lLinha.Substring(110, 2) + "/" + lLinha.Substring(112, 2) + "/20" + lLinha.Substring(114, 2));
                        // "000000" means the bank sent no settlement date, so the Data_Credito
                        // value of the instance is used in its place.
                        if (lLinha.Substring(295, 6) != "000000")
                        {
                            dtBaixa = Convert.ToDateTime(lLinha.Substring(295, 2) + "/" + lLinha.Substring(297, 2) + "/20" + lLinha.Substring(299, 2));
                        }
                        else {
                            dtBaixa = Data_Credito;
                        }

                        lNro_Doc = lLinha.Substring(24, 5);
                        lEspecie = lLinha.Substring(29, 8);

                        // A transaction row is written only when the offset-253 amount is
                        // non-zero. Settlements with a zero amount are still counted and totalled
                        // below.
                        if (vJurosManual != 0)
                            oTab_Transacao.Rows.Add(null, null, Cod_Ocorrencia_Escritural, lSeu_Numero, lid, vJurosManual / 100, 0, 0, 0, valor / 100, dtVenc, dtBaixa, lEspecie, null, lNro_Doc);

                        // Occurrence "17" is counted as notary costs received. "06" and "16" are
                        // counted as settled collections. Both add the offset-253 amount.
                        if (lOcorrencia != "17")
                        {
                            Qtde_Ctas_Liquidadas++;
                            Valor_Ctas_Cobranca = Valor_Ctas_Cobranca + ((decimal)vJurosManual / 100);
                        }
                        else
                        {
                            Qtde_Custas_Cartorio_Rec++;
                            Valor_Custas_Cartorio = Valor_Custas_Cartorio + ((decimal)vJurosManual / 100);
                        }


                    }
                    else if (lOcorrencia == "10")
                    {
                        Qtde_Diversos++;
                    }

                    //Totalizando
                    if ((lOcorrencia == "02") || (lOcorrencia == "10"))
                    { vTotal = (decimal)Valor / 100; }
                    else if ((lOcorrencia == "06") || (lOcorrencia == "16") || (lOcorrencia == "17"))
                    { vTotal = (decimal)vJurosManual / 100; }
                    else
                    { vTotal = 0; }
                    //+++++++++++++FIM TABELAS DE MOVIMENTO REALIZADO+++++++++++++++++++++++

                    //lTipo_Ocorrencia - Código correspondente a Identificação da Ocorrência no Registro Detalhe
                    if ((lOcorrencia != "02") && (lOcorrencia != "03") && (lOcorrencia != "24"))
                    {
                        Baixa_Rejeitada_Recibos(lid, lOcorrencia);
                    }

                    // Runs for every detail record, so each occurrence code read gets a count in
                    // _ResProc.
                    Totaliza_Transacoes(lOcorrencia, vTotal);

                }

                //Criando tabela de Resumo 
                oTab_Resumo.Rows.Add(null, null, _Data_Arquivo, _Data_Credito, Qtde_Saidas, Qtde_Entradas_Confirmadas,
                Valor_Entrada, Qtde_Ctas_Liquidadas, Valor_Ctas_Cobranca, Qtde_Entradas_Rejeitadas, Valor_Saida, this._Codigo_Banco + " - " + Nome_Banco, Qtde_Custas_Cartorio_Rec, Valor_Custas_Cartorio, Qtde_Diversos);

                //Grava totais de transações
                Gravar_Totais_Transacao(ref oDs);

                // Marks every row added to the DataSet as unchanged.
                oDs.AcceptChanges();
            }
            catch (Exception ex)
            {
                // The new exception carries the original message plus how many records were read
                // before the failure.
                throw new Exception(ex.Message + " Linhas Processadas : " + Qtde_Recibos.ToString());
            }
            finally
            {
                oLeitura.Close();
                oLeitura.Dispose();
            }
        }
        /// <summary>
        /// Handles the 240-position layout. A record with "0" at offset 7 is taken as the file
        /// header, and the record after it must be a lot header with "T" at offset 8 and "01" at
        /// offset 9. After that, segment T and segment U detail records are read in pairs until a
        /// record with "5" at offset 7 or the end of the text is reached. A segment T sets the
        /// occurrence, number, amounts and reasons, and the segment U that follows it does the
        /// counting and writes the rows. Records after a "5" are processed only if another "0"
        /// record appears.
        /// </summary>
        private void LeituraRetornoCobranca240(StringBuilder oArquivo, ref DataSet oDs)
        {
            string lLinha = "";
            string lOcorrencia = string.Empty;
            string lNro_Doc = string.Empty;
            string lMotivo = string.Empty;
            string vMotivo = string.Empty;
            string lSeu_Numero = string.Empty;

            decimal JurosManual;
            JurosManual = 0;
            decimal vJurosManual;
            vJurosManual = 0;
            decimal Valor;
            Valor = 0;
            DateTime? dtVenc, dtBaixa;


            int lid = 0;
            int Qtde_Entradas_Confirmadas = 0;
            int Qtde_Saidas = 0;
            int Qtde_Entradas_Rejeitadas = 0;
            int Qtde_Ctas_Liquidadas = 0;
            int Qtde_Recibos = 0;
            // The same code, 54, goes into every Titulos and transacao row written by this layout.
            int COD_OCORRENCIA_ESCRITURAL = 54; //Cobrança - Débito de tarifa
            decimal Valor_Entrada = 0;
            decimal Valor_Rejeicao = 0;
            decimal Valor_Saida = 0;
            string Conta_Cedente = string.Empty;
            decimal Valor_Ctas_Cobranca = 0;

            DataTable oTab_Transacao = oDs.Tables["transacao"];
            DataTable oTab_Resumo = oDs.Tables["Resumo"];
            DataTable oTab_Titulos = oDs.Tables["Titulos"];

            // Cleared so the totals reflect only this file.
            _ResProc = new SortedList<string, TransacoesRetornoCobranca>();

            StringReader oLeitura = new StringReader(oArquivo.ToString());
            try
            {
                while ((lLinha = oLeitura.ReadLine()) != null)
                {
                    Qtde_Recibos++;
                    if (lLinha.Length < 240)
                        break;

                    if (lLinha.Substring(7, 1) == "0") //Processa header 
                    {
                        // If the header is the last record, lLinha is null here and Substring
                        // throws. The catch below then rethrows that error with its message only.
                        lLinha = oLeitura.ReadLine(); // Despreza registro A 
                        if (lLinha.Substring(8, 1) == "T" && lLinha.Substring(9, 2) == "01")
                        {
                            // Twenty characters at offset 33 of the lot header. The value is
                            // reused for every transacao row in the lot.
                            lSeu_Numero = lLinha.Substring(33, 20);

                            while (true)
                            {
                                lLinha = oLeitura.ReadLine();
                                // The null check must come before Substring so that a file without
                                // a "5" record ends cleanly.
                                if (lLinha == null || lLinha.Substring(7, 1) == "5") //Termina de preocessar ao encontrar o Trailler...
                                    break;

                                if (lLinha.Substring(7, 1) == "3" && lLinha.Substring(13, 1) == "T")
                                {
                                    // Fields are reset on each segment T. A segment U without a
                                    // preceding T therefore reuses the values of the last T read.
                                    lid = 0;
                                    Valor = 0;
                                    Valor_Rejeicao = 0;
                                    lOcorrencia = lLinha.Substring(15, 2);
                                    Conta_Cedente = lLinha.Substring(23, 13);
                                    // lid is read from 8 characters at offset 48, which lie inside
                                    // the 20-character document field that starts at offset 37.
                                    // TryParse leaves 0 if they are not numeric.
                                    lNro_Doc = lLinha.Substring(37, 20).Trim();
                                    int.TryParse(lLinha.Substring(48, 8).Trim(), out lid);
                                    decimal.TryParse(lLinha.Substring(198, 15), out Valor);

                                    // Occurrence "28" (tariff debit) is excluded from Valor_Saida,
                                    // but it is still totalled below using this offset-198 amount.
                                    if (lOcorrencia != "28") //<> de 28 = Débito tarifa
                                        Valor_Saida = Valor_Saida + ((decimal)Valor / 100);

                                    decimal.TryParse(lLinha.Substring(81, 15), out vJurosManual);

                                    // For "06", lid is parsed again with Convert.ToInt32, which
                                    // throws on non-numeric text instead of returning 0. Codes
                                    // other than "02", "03" and "06" are logged in
                                    // Baixas_Rejeitadas right away, with lid set to 0 when the
                                    // field is blank.
                                    if (lOcorrencia == "06" && !String.IsNullOrWhiteSpace(lLinha.Substring(48, 8).Trim()))
                                    {
                                        lid = Convert.ToInt32(lLinha.Substring(48, 8).Trim());
                                    }
                                    else if ((lOcorrencia != "02") && (lOcorrencia != "03") && (lOcorrencia != "06"))
                                    {
                                        if (!String.IsNullOrWhiteSpace(lLinha.Substring(48, 8).Trim()))
                                            lid = Convert.ToInt32(lLinha.Substring(48, 8).Trim());
                                        else
                                            lid = 0;

                                        Baixa_Rejeitada_Recibos(lid, lOcorrencia);
                                    }

                                    // The reason field of segment T is kept for the rejection
                                    // handling of the segment U that follows.
                                    lMotivo = lLinha.Substring(213, 10);
                                }

                                if (lLinha.Substring(7, 1) == "3" && lLinha.Substring(13, 1) == "U") //Registro U do Segmento
                                {
                                    // Counts segment U records, one for each detail pair.
                                    Qtde_Saidas++;

                                    if (lOcorrencia == "02")	//Entrada Confirmada
                                    {
                                        // In this layout, the amount of a confirmed entry comes
                                        // from offset 81 of segment T.
                                        Qtde_Entradas_Confirmadas++;
                                        JurosManual = 0;
                                        Valor_Entrada = Valor_Entrada + ((decimal)vJurosManual / 100);

                                        oTab_Titulos.Rows.Add(null, lid, lNro_Doc, COD_OCORRENCIA_ESCRITURAL);
                                    }
                                    else if (lOcorrencia == "03")   //Entrada Rejeitada
                                    {
                                        Qtde_Entradas_Rejeitadas++;
                                        // Reasons are recorded only when a document number was
                                        // found. Each of the five pairs goes to
                                        // Grava_Rejeicao_240, which ignores "00".
                                        if (lid != 0)
                                        {
                                            for (int vBytes = 0; vBytes < 10; vBytes = vBytes + 2)
                                            {
                                                vMotivo = lMotivo.Substring(vBytes, 2);
                                                Grava_Rejeicao_240(lid, vMotivo, lOcorrencia);
                                            }
                                        }

                                    }
                                    else if (lOcorrencia == "06")   //Liquidação (pelo Banco - 06  no local)
                                    {
                                        JurosManual = 0;
                                        // The amount of a settlement is read from offset 77 of
                                        // segment U, not from segment T.
                                        decimal.TryParse(lLinha.Substring(77, 15), out JurosManual);

                                        // Both dates use DDMMYYYY with a four-digit year: the due
                                        // date at offset 145 and the settlement date at offset
                                        // 137.
                                        dtVenc = Convert.ToDateTime(lLinha.Substring(145, 2) + "/" + lLinha.Substring(147, 2) + "/" + lLinha.Substring(149, 4));
                                        dtBaixa = Convert.ToDateTime(lLinha.Substring(137, 2) + "/" + lLinha.Substring(139, 2) + "/" + lLinha.Substring(141, 4));
                                        oTab_Transacao.Rows.Add(null, null, COD_OCORRENCIA_ESCRITURAL, lNro_Doc, lid, JurosManual / 100, null, null, null, Valor / 100, dtBaixa, dtVenc, Conta_Cedente.Trim(), lSeu_Numero);

                                        Qtde_Ctas_Liquidadas++;
                                        Valor_Ctas_Cobranca = Valor_Ctas_Cobranca + ((decimal)JurosManual / 100);

                                    }

                                    //TOTALIZAÇÕES
                                    
                                    if (lOcorrencia == "06") //Liquidação (pelo Banco - 06)
                                    {     //Tratar lOcorrencia 28 em posição diferente no registro. Byte 199 a 213.
                                        // Picks the amount for the per-occurrence totals. "06"
                                        // uses the segment U amount, "28" uses the offset-198
                                        // amount of segment T, and every other code uses the
                                        // offset-81 amount of segment T. For example,
                                        // "000000000000250" at offset 198 for "28" gives 2.50.
                                        Valor_Rejeicao = JurosManual / 100;
                                    }
                                    else if(lOcorrencia == "28")
                                    {
                                        Valor_Rejeicao = Valor / 100; 
                                    }
                                    else
                                    { 
                                        Valor_Rejeicao = vJurosManual / 100; 
                                    }
                                    
                                    Totaliza_Transacoes(lOcorrencia, Valor_Rejeicao);
                                    //---------------------------------------
                                }

                            }//Fim While
                        } //Fim If do registro A
                    }//Fim IF do header
                }//Fim  While
                 //Criando tabela de Resumo 
                oTab_Resumo.Rows.Add(null, null, _Data_Arquivo, _Data_Credito, Qtde_Saidas, Qtde_Entradas_Confirmadas,
                Valor_Entrada, Qtde_Ctas_Liquidadas, Valor_Ctas_Cobranca, Qtde_Entradas_Rejeitadas, Valor_Saida, this._Codigo_Banco + " - " + Nome_Banco, null, null, null);

                //Grava totais de transações
                Gravar_Totais_Transacao_240(ref oDs);


                oDs.AcceptChanges();

            }
            catch (GoException ex)
            {
                // Only GoException gets the record count appended. The other two catches rethrow
                // with the message alone.
                throw new GoException(ex.Message + " Linhas Processadas : " + Qtde_Recibos.ToString());
            }
            catch (GoExceptionOperacional opx)
            {
                throw new GoExceptionOperacional(opx.Message);
            }
            catch (Exception x)
            {
                throw new Exception(x.Message);
            }
            finally
            {
                oLeitura.Dispose();
            }
        }

        /// <summary>
        /// Records one reason code from a 400-layout entry in Registros_Rejeitados. Blank codes and
        /// "00" are ignored. Occurrence "02" looks the code up in its own table, and other
        /// occurrences use the general table. A code missing from the chosen table becomes "99"
        /// with a generic text. So Cod_Rejeicao is always numeric by the time Convert.ToInt32 runs,
        /// because every key in both tables is numeric. For example, "70" under occurrence "03"
        /// gives "70 - Débito não agendado - Cedente não autorizado pelo Sacado" and is typed as an
        /// automatic-debit rejection.
        /// </summary>
        private void Grava_Rejeicao(int Recibo, string Cod_Rejeicao, string Ocorrencia)
        {
            if (String.IsNullOrWhiteSpace(Cod_Rejeicao))
                return;
            else if (Cod_Rejeicao == "00")
                return;


            Dictionary<string, string> oCorrencia;
            if (Ocorrencia == "02")
                oCorrencia = oCorrencias_Cobranca_02();
            else
                oCorrencia = Ocorrencias_Cobranca();

            string motivo = string.Empty;

            if (oCorrencia.TryGetValue(Cod_Rejeicao, out motivo))
                motivo = Cod_Rejeicao + " - " + motivo;
            else
            {
                motivo = "99 - Não definido pelo banco";
                Cod_Rejeicao = "99";
            }

            string tipo;
            // "67" counts as a scheduling confirmation only under occurrence "02". Codes 68 to 75
            // are automatic-debit rejections, and everything else is a collection rejection.
            if (Cod_Rejeicao == "67" && Ocorrencia == "02")
                tipo = "Débito Automático - Confirmação do agendamento";
            else if (Convert.ToInt32(Cod_Rejeicao) >= 68 && Convert.ToInt32(Cod_Rejeicao) <= 75)
                tipo = "Débito Automático - Rejeições ( Entrada da cobrança confirmada )";
            else
                tipo = "Cobrança - Rejeições ( Entrada da cobrança confirmada )";

            this._odsBaixa.Tables["Registros_Rejeitados"].Rows.Add(null, Recibo, tipo, motivo);

        }

        /// <summary>
        /// Adds one row to Baixas_Rejeitadas, always typed "DIVERSOS". "0000000000" becomes the
        /// accepted text. Any other code is looked up in the table for the current _Tamanho_Linha
        /// and prefixed with the code when found. Codes that are not found are stored as they are,
        /// with no description.
        /// </summary>
        private void Baixa_Rejeitada_Recibos(int Recibo, string Cod_Rejeicao)
        {
            string Descricao = string.Empty;

            if (Cod_Rejeicao == "0000000000")
                Descricao = "00 - Ocorrência aceita";
            else
            {
                Dictionary<string, string> oCorrencia;
                if (this._Tamanho_Linha == 400)
                    oCorrencia = OcorrenciasProcessamento();
                else
                    oCorrencia = OcorrenciasProcessamento_240();

                if (oCorrencia.TryGetValue(Cod_Rejeicao, out Descricao))
                    Descricao = Cod_Rejeicao + " - " + Descricao;
                else
                    Descricao = Cod_Rejeicao;
            }

            this._odsBaixa.Tables["Baixas_Rejeitadas"].Rows.Add(null, Recibo, "DIVERSOS", Descricao);

        }
        /// <summary>
        /// Rewinds the stream and reads the credit date. For 400 positions it comes from the DDMMYY
        /// field at offset 379 of the first record. For 240 positions every segment U with
        /// occurrence "06" is scanned, and the date at offset 145 of the last one found wins. If
        /// none is found, the header date is used through Pega_Data_Arquivo. Any other record
        /// length returns null.
        /// </summary>
        public DateTime? Pega_Data_Credito(Stream oArquivo)
        {
            DateTime? dt_credito = null;
            oArquivo.Position = 0;

            StreamReader oLeitura = new StreamReader(oArquivo);
            string lLinha = oLeitura.ReadLine();

            if (this._Tamanho_Linha == 400) //CNAB400
                dt_credito = Convert.ToDateTime(lLinha.Substring(379, 2) + "/" + lLinha.Substring(381, 2) + "/20" + lLinha.Substring(383, 2));
            else if (this._Tamanho_Linha == 240) //CNAB240
            {
                // The first record was already consumed above, so scanning starts at the second
                // one.
                while ((lLinha = oLeitura.ReadLine()) != null)
                {
                    // A lot header is skipped by reading the next record. That record may be null,
                    // which the following check handles.
                    if (lLinha.Substring(8, 1) == "T" && lLinha.Substring(9, 2) == "01")
                    {
                        lLinha = oLeitura.ReadLine();
                    }

                    // Scanning stops at a lot trailer ("5") or file trailer ("9"), whichever comes
                    // first.
                    if (lLinha == null || lLinha.Substring(7, 1) == "5" || lLinha.Substring(7, 1) == "9") //Termina de preocessar ao encontrar o Trailler...
                        break;

                    if (lLinha.Substring(7, 1) == "3" && lLinha.Substring(13, 1) == "U")
                    {
                        if (lLinha.Substring(15, 2) == "06")
                        {
                            dt_credito = Convert.ToDateTime(lLinha.Substring(145, 2) + "/" + lLinha.Substring(147, 2) + "/" + lLinha.Substring(149, 4));
                        }
                    }
                }

                if (!dt_credito.HasValue)
                {
                    //Tenta pegar a data do arquivo.
                    oArquivo.Position = 0;

                    // A new reader is created after rewinding because the first reader may already
                    // have buffered data past the first record.
                    oLeitura = new StreamReader(oArquivo);
                    lLinha = oLeitura.ReadLine();
                    return this.Pega_Data_Arquivo(lLinha);
                }
            }

            return dt_credito;
        }
        /// <summary>
        /// Reads the file date from the header record. For 400 positions it is DDMMYY at offset 94,
        /// completed with "20". For 240 positions it is DDMMYYYY at offset 143. For example,
        /// "150324" gives 15/03/2024. Any other record length returns null.
        /// </summary>
        public DateTime? Pega_Data_Arquivo(string linha)
        {
            DateTime? data = null;

            if (this._Tamanho_Linha == 400)
                data = Convert.ToDateTime(linha.Substring(94, 2) + "/" + linha.Substring(96, 2) + "/20" + linha.Substring(98, 2));
            else if (this._Tamanho_Linha == 240)
                data = Convert.ToDateTime(linha.Substring(143, 2) + "/" + linha.Substring(145, 2) + "/" + linha.Substring(147, 4));

            return data;
        }
        /// <summary>
        /// Rewinds and reads the first two records. A 400-position file must have "RETORNO" at
        /// offset 2 of its header, and a 240-position file must have "T" at offset 8 of its second
        /// record. On failure the reason goes into _ErroValidacaoRetorno and false is returned. Any
        /// other record length is rejected with its own message.
        /// </summary>
        public bool Valida_Arq_Retorno(Stream oArquivo)
        {
            try
            {
                oArquivo.Position = 0;
                StreamReader oLeitura_Validacao_Retorno = new StreamReader(oArquivo);
                string lLinha_Validacao_retorno = oLeitura_Validacao_Retorno.ReadLine();
                string seg_T = oLeitura_Validacao_Retorno.ReadLine(); //Decidir layout 240 ou 400

                if (this._Tamanho_Linha == 400)
                {
                    if (lLinha_Validacao_retorno.Substring(2, 7) != "RETORNO")
                    {
                        this._ErroValidacaoRetorno = "O arquivo informado não é do tipo retorno de cobrança";
                        return false;
                    }
                }

                if (this._Tamanho_Linha == 240)
                {
                    if (seg_T.Substring(8, 1) != "T")
                    {
                        this._ErroValidacaoRetorno = "O arquivo informado não é do tipo retorno de cobrança";
                        return false;
                    }
                }

                if ((this._Tamanho_Linha != 240) && (this._Tamanho_Linha != 400))
                {
                    this._ErroValidacaoRetorno = "O arquivo informado não corresponde aos layouts de 240 ou 400 posições implementados";
                    return false;
                }

                return true;
            }
            catch (Exception x)
            {
                // Any error while reading, for example a 240-position file with only one record
                // leaving seg_T null, is rethrown with its message only.
                throw new Exception(x.Message);
            }
        }

        /// <summary>
        /// Built once per instance on first use and then returned from the field. Grava_Rejeicao
        /// uses it for occurrence "02". Its "99" entry gives the same text as the fallback for
        /// unknown codes.
        /// </summary>
        private Dictionary<string, string> oCorrencias_Cobranca_02()
        {
            if (this._oCorr_Cobranca_02 == null)
            {

                this._oCorr_Cobranca_02 = new Dictionary<string, string>();

                this._oCorr_Cobranca_02.Add("01", "Código do Banco inválido");
                this._oCorr_Cobranca_02.Add("04", "Código do movimento não permitido para a carteira");
                this._oCorr_Cobranca_02.Add("15", "Características da cobrança incompatíveis");
                this._oCorr_Cobranca_02.Add("17", "Data de vencimento anterior a data da emissão");
                this._oCorr_Cobranca_02.Add("21", "Espécie do Título inválido");
                this._oCorr_Cobranca_02.Add("24", "Data da emissão inválida");
                this._oCorr_Cobranca_02.Add("27", "Valor/taxa de juros mora inválido");
                this._oCorr_Cobranca_02.Add("38", "Prazo para protesto inválido");
                this._oCorr_Cobranca_02.Add("39", "Pedido para protesto não permitido para título");
                this._oCorr_Cobranca_02.Add("43", "Prazo para baixa e devolução inváalido");
                this._oCorr_Cobranca_02.Add("45", "Nome do Sacado inválido");
                this._oCorr_Cobranca_02.Add("46", "Tipo/num. de inscrição do Sacado inválidos");
                this._oCorr_Cobranca_02.Add("47", "Endereço do Sacado não informado");
                this._oCorr_Cobranca_02.Add("48", "CEP inválido");
                this._oCorr_Cobranca_02.Add("50", "CEP referente a Banco correspondente");
                this._oCorr_Cobranca_02.Add("53", "N. de inscrição do Sacador/avalista inválidos (CPF/CNPJ)");
                this._oCorr_Cobranca_02.Add("54", "Sacador/avalista não informado");
                this._oCorr_Cobranca_02.Add("67", "Débito automático agendado");
                this._oCorr_Cobranca_02.Add("68", "Débito não agendado - Erro nos dados de remessa");
                this._oCorr_Cobranca_02.Add("69", "Débito não agendado - Sacado não consta no cadastro de autorizante");
                this._oCorr_Cobranca_02.Add("70", "Débito não agendado - Cedente não autorizado pelo Sacado");
                this._oCorr_Cobranca_02.Add("71", "Débito não agendado - Cedente não participa da modalidade de déb.automático");
                this._oCorr_Cobranca_02.Add("72", "Débito não agendado - Código de moeda diferente de R$");
                this._oCorr_Cobranca_02.Add("73", "Débito não agendado - Data de vencimento inválida/vencida");
                this._oCorr_Cobranca_02.Add("75", "Débito não agendado - Tipo de número de inscrição do sacado debitado inválido");
                this._oCorr_Cobranca_02.Add("76", "Sacado Eletrônico DDA");
                this._oCorr_Cobranca_02.Add("86", "Seu número do documento inválido");
                this._oCorr_Cobranca_02.Add("89", "Email Sacado não enviado - título com débito automático");
                this._oCorr_Cobranca_02.Add("91", "Email Sacado não enviado - título de cobrança sem registro");
                //Genérico
                this._oCorr_Cobranca_02.Add("99", "Não definido pelo banco");
            }
            return this._oCorr_Cobranca_02;
        }

        /// <summary>
        /// Cached the same way as the table above. It holds reason codes for all occurrences other
        /// than "02".
        /// </summary>
        private Dictionary<string, string> Ocorrencias_Cobranca()
        {
            if (this._oCorr_Cobranca == null)
            {
                this._oCorr_Cobranca = new Dictionary<string, string>();
                this._oCorr_Cobranca.Add("02", "Código do registro detalhe inválido");
                this._oCorr_Cobranca.Add("03", "Código da ocorrência inválida");
                this._oCorr_Cobranca.Add("04", "Código da ocorrência não permitida para a carteira");
                this._oCorr_Cobranca.Add("05", "Código da ocorrência não numérico");
                this._oCorr_Cobranca.Add("07", "Agência/conta/dígito - Inválido");
                this._oCorr_Cobranca.Add("08", "Nosso número inválido");
                this._oCorr_Cobranca.Add("09", "Nosso número duplicado");
                this._oCorr_Cobranca.Add("10", "Carteira inválida");
                this._oCorr_Cobranca.Add("13", "Identificação da emissão do bloqueto inválida");
                this._oCorr_Cobranca.Add("16", "Data de vencimento inválida");
                this._oCorr_Cobranca.Add("18", "Vencimento fora do prazo de operação");
                this._oCorr_Cobranca.Add("20", "Valor do título inválido");
                this._oCorr_Cobranca.Add("21", "Espécie do título inválida");
                this._oCorr_Cobranca.Add("22", "Espécie não permitida para a carteira");
                this._oCorr_Cobranca.Add("24", "Data de emissão inválida");
                this._oCorr_Cobranca.Add("28", "Código do desconto inválido");
                this._oCorr_Cobranca.Add("38", "Prazo para protesto inválido");
                this._oCorr_Cobranca.Add("44", "Agência Cedente não prevista");
                this._oCorr_Cobranca.Add("45", "Nome do sacado não informado");
                this._oCorr_Cobranca.Add("46", "Tipo/número de inscrição do sacado inválidos");
                this._oCorr_Cobranca.Add("47", "Endereço do sacado não informado");
                this._oCorr_Cobranca.Add("48", "CEP Inválido");
                this._oCorr_Cobranca.Add("50", "CEP irregular - Banco Correspondente");
                this._oCorr_Cobranca.Add("63", "Entrada para título já cadastrado");
                this._oCorr_Cobranca.Add("65", "Limite excedido");
                this._oCorr_Cobranca.Add("66", "Número autorização inexistente");
                this._oCorr_Cobranca.Add("68", "Débito não agendado - erro nos dados de remessa");
                this._oCorr_Cobranca.Add("69", "Débito não agendado - Sacado não consta no cadastro de autorizante");
                this._oCorr_Cobranca.Add("70", "Débito não agendado - Cedente não autorizado pelo Sacado");
                this._oCorr_Cobranca.Add("71", "Débito não agendado - Cedente não participa do débito automático");
                this._oCorr_Cobranca.Add("72", "Débito não agendado - Código da moeda diferente de R$");
                this._oCorr_Cobranca.Add("73", "Débito não agendado - Data de vencimento inválida");
                this._oCorr_Cobranca.Add("74", "Débito não agendado - Conforme seu pedido, título não registrado");
                this._oCorr_Cobranca.Add("75", "Débito não agendado - Tipo de número de inscrição do debitado inválido");
                this._oCorr_Cobranca.Add("99", "Não definido pelo banco");
            }
            return this._oCorr_Cobranca;
        }

        /// <summary>
        /// The first call for a code creates an entry with count 1 and the given amount. Later
        /// calls increment Qtde and add vr to Valor on that entry. Zero amounts still count.
        /// </summary>
        private void Totaliza_Transacoes(string Ocorrencia, decimal vr)
        {
            if (this._ResProc.ContainsKey(Ocorrencia))
            {
                TransacoesRetornoCobranca oTot = this._ResProc[Ocorrencia];
                oTot.Qtde = oTot.Qtde + 1;
                oTot.Valor = oTot.Valor + vr;
            }
            else
            {
                this._ResProc.Add(Ocorrencia, new TransacoesRetornoCobranca(1, vr));
            }
        }

        /// <summary>
        /// Adds one Ocorrencias row per occurrence code as (code, description, count, amount), in
        /// the key order of the SortedList. Codes missing from the description table get an empty
        /// description. For example, three "06" records worth 10.00, 5.50 and 0 give ("06",
        /// "Liquidação normal", 3, 15.50).
        /// </summary>
        private void Gravar_Totais_Transacao(ref DataSet oDs)
        {
            Dictionary<string, string> ocorrencias = OcorrenciasProcessamento();
            string codOc = string.Empty;
            string descOc = string.Empty;
            int Qtde = 0;
            decimal Valor = 0;

            foreach (KeyValuePair<string, TransacoesRetornoCobranca> tSoma in this._ResProc)
            {
                codOc = tSoma.Key;

                if (ocorrencias.ContainsKey(codOc))
                    descOc = ocorrencias[codOc];
                else
                    descOc = string.Empty;

                Qtde = tSoma.Value.Qtde;
                Valor = tSoma.Value.Valor;

                oDs.Tables["Ocorrencias"].Rows.Add(codOc, descOc, Qtde, Valor);
            }
        }
        /// <summary>
        /// Returns a new dictionary on every call, so a caller that changes it does not affect
        /// other callers. Baixa_Rejeitada_Recibos calls it once per 400-layout record it logs.
        /// </summary>
        public Dictionary<string, string> OcorrenciasProcessamento()
        {
            return new Dictionary<string, string>() { { "02", "Entrada Confirmada" }, 
                                                      { "03", "Entrada Rejeitada" }, 
                                                      { "06", "Liquidação normal" }, 
                                                      { "09", "Baixado Automat.via Arquivo" }, 
                                                      { "10", "Baixado conforme instruções da Agência" }, 
                                                      { "11", "Em Ser - Arquivo de Títulos pendentes" }, 
                                                      { "12", "Abatimento Concedido" }, 
                                                      { "13", "Abatimento Cancelado" }, 
                                                      { "14", "Vencimento Alterado" }, 
                                                      { "15", "Liquidação em Cartório" }, 
                                                      { "16", "Título Pago em Cheque" },
                                                      { "17", "Liquidação após baixa ou Título não registrado" },
                                                      { "18", "Acerto de Depositária" },
                                                      { "19", "Confirmação Receb. Inst. de Protesto" },
                                                      { "20", "Confirmação Recebimento Instrução Sustação de Protesto" },
                                                      { "21", "Acerto do Controle do Participante" },
                                                      { "22", "Título Com Pagamento Cancelado" }, 
                                                      { "23", "Entrada do Título em Cartório" }, 
                                                      { "24", "Entrada rejeitada por CEP Irregular" }, 
                                                      { "25", "Confirmação Receb.Inst.de Protesto Falimentar" }, 
                                                      { "27", "Baixa Rejeitada" }, 
                                                      { "28", "Débito de tarifas/custas" }, 
                                                      { "29", "Ocorrências do Sacado" },
                                                      { "30", "Alteração de Outros Dados Rejeitados" },  
                                                      { "32", "Instrução Rejeitada" },  
                                                      { "33", "Confirmação Pedido Alteração Outros Dados" },  
                                                      { "34", "Retirado de Cartório e Manutenção Carteira" }, 
                                                      { "35", "Desagendamento do débito automático" }, 
                                                      { "40", "Estorno de pagamento" }, 
                                                      { "55", "Sustado judicial" }, 
                                                      { "68", "Acerto dos dados do rateio de Crédito" }, 
                                                      { "69", "Cancelamento dos dados do rateio" },

            }; //Fim lista   
        }


        /// <summary>
        /// Records one reason code from the 240 layout in Registros_Rejeitados. It follows the same
        /// steps as Grava_Rejeicao but uses a single table for every occurrence, and its ranges are
        /// one code higher. "68" under occurrence "02" is a scheduling confirmation, 69 to 76 are
        /// automatic-debit rejections, and any other code is a collection rejection. Codes not
        /// found in the table become "99".
        /// </summary>
        private void Grava_Rejeicao_240(int Recibo, string Cod_Rejeicao, string Ocorrencia)
        {
            if (String.IsNullOrWhiteSpace(Cod_Rejeicao))
                return;

            if (Cod_Rejeicao == "00")
                return;

            Dictionary<string, string> oCorrencia = Ocorrencias_Cobranca_240();
            string motivo = string.Empty;

            if (oCorrencia.TryGetValue(Cod_Rejeicao, out motivo))
                motivo = Cod_Rejeicao + " - " + motivo;
            else
            {
                motivo = "99 - Não definido pelo banco";
                Cod_Rejeicao = "99";
            }

            string tipo;
            if (Cod_Rejeicao == "68" && Ocorrencia == "02")
                tipo = "Débito Automático - Confirmação do agendamento";
            else if (Convert.ToInt32(Cod_Rejeicao) >= 69 && Convert.ToInt32(Cod_Rejeicao) <= 76)
                tipo = "Débito Automático - Rejeições ( Entrada da cobrança confirmada )";
            else
                tipo = "Cobrança - Rejeições ( Entrada da cobrança confirmada )";

            this._odsBaixa.Tables["Registros_Rejeitados"].Rows.Add(null, Recibo, tipo, motivo);

        }
        #endregion       
    }
}
