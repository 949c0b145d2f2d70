/*
 * Reads fixed-width bank text files for this bank and turns them into lists or DataSet rows. An
 * electronic-payment remittance is reduced to comma-joined ID chunks, and a debit-account
 * remittance becomes three tables of rows, units and accounts. Collection returns (400-character
 * lines, or pre-parsed rows) and automatic-debit returns (150 or 240 characters) are written into
 * the class's `_odsBaixa` DataSet, whose line width comes from `_Tamanho_Linha`. Each return
 * reader first resets `_ResProc`, then adds to it once per detail line through a totalizing
 * method, and finally adds a Resumo row and calls the matching Gravar_Totais method. The two
 * occurrence dictionaries map the same automatic-debit codes to a detailed text and to a
 * processing group.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

namespace BancosTelmerix
{
    public partial class Daycoval : IBancos
    {
        /// <summary>
        /// Scans the stream line by line and keeps only detail lines (character 7 is '3'). Segments
        /// A, J, N and O each give an 8-character ID from their own offset, and these are joined
        /// with commas. When the running string passes 7991 characters it is stored as one list
        /// entry and a new chunk starts. For example, each ID after the first adds 9 characters, so
        /// 888 IDs make 7991 characters and stay, while the 889th brings the chunk to 8000 and
        /// flushes it. An empty stream returns an empty list.
        /// </summary>
        public List<string> LerArquivo_Rem_Pagto_Eletronico(System.IO.Stream Arquivo, int tipo)
        {
            System.IO.StreamReader sr = null;
            List<string> odtRemessa = null;
            try
            {
                odtRemessa = new List<string>();



                // IDs holds the current chunk; z counts the IDs in it, so a comma is written
                // before every ID except the first of a chunk.
                string IDs = string.Empty;
                int z = 0;

                sr = new System.IO.StreamReader(Arquivo);

                while (!sr.EndOfStream)
                {
                    string linha = sr.ReadLine();
                    // A line shorter than 8 characters makes Substring throw; the generic catch
                    // below then rethrows a plain Exception carrying only the message.
                    if (linha.Substring(7, 1) == "3")
                    {
                        //'3' é de Registro de detalhe - Código de Registro  Detalhe              
                        switch (linha.Substring(13, 1))
                        {
                            // Segment A takes its ID from positions 73–80; other segment letters
                            // on a detail line add nothing.
                            case "A":
                                {
                                    if (z != 0)
                                        IDs += ",";
                                    IDs += linha.Substring(73, 8);
                                    z++;
                                    break;
                                }

                            // Segment J takes its ID from positions 182–189, so the line must be
                            // at least 190 characters long or Substring throws.
                            case "J":
                                {
                                    if (z != 0)
                                        IDs += ",";
                                    IDs += linha.Substring(182, 8);
                                    z++;
                                    break;
                                }


                            // Segment N reads positions 195–202, the farthest offset used here, so
                            // its lines need at least 203 characters.
                            case "N":
                                {
                                    if (z != 0)
                                        IDs += ",";
                                    IDs += linha.Substring(195, 8);
                                    z++;
                                    break;
                                }

                            // Segment O reads its ID from positions 174–181.
                            case "O":
                                {
                                    if (z != 0)
                                        IDs += ",";
                                    IDs += linha.Substring(174, 8);
                                    z++;
                                    break;
                                }
                        }
                    }

                    // The check runs after every line, not before adding, so a flushed chunk can
                    // exceed 7991 by up to one ID and its comma.
                    if (IDs != "" && IDs.Length > 7991)
                    {
                        odtRemessa.Add(IDs);
                        IDs = string.Empty;
                        z = 0;
                    }
                }
                // Stores the last, partial chunk; nothing is added when the stream held no
                // matching detail lines.
                if (IDs != "")
                    odtRemessa.Add(IDs);
                return odtRemessa;
            }
            catch (GoException err)
            {
                // Each catch builds a new exception of the same type from the message alone, so
                // the original stack trace and inner exception do not reach the caller.
                throw new GoException(err.Message);
            }
            catch (GoExceptionOperacional erro)
            {
                throw new GoExceptionOperacional(erro.Message);
            }
            catch (Exception oErro)
            {
                throw new Exception(oErro.Message);
            }
            finally
            {
                // Only the local reference is cleared; the reader is not closed here, so the
                // caller's stream stays open.
                sr = null;
            }
        }

        /// <summary>
        /// Builds a DataSet from a debit-account remittance in either of two layouts: 150-character
        /// lines (header 'A', detail 'E', trailer 'Z') or 240-character lines (header type '0',
        /// detail segment 'A'). Only the first line is checked for the remittance type. Header
        /// fields stay in locals and are copied into every later DADOS row. For the 150 layout, the
        /// header itself first adds a DADOS row with condominium 0. That row is removed when the
        /// first 'E' line finds it, and the 'E' line's unit and account are added to Unidades and
        /// CtaBancarias when no earlier row matches them.
        /// </summary>
        public DataSet LerArquivo_DebitoCC(System.IO.Stream Arquivo)
        {
            System.IO.StreamReader sr = null;
            DataTable odtUni = null;
            DataTable odtCta = null;
            DataTable odt = null;
            DataSet oDs = null;
            int Reg = 0;
            int Reg2 = 0;
            try
            {
                sr = new System.IO.StreamReader(Arquivo);
                odt = new DataTable();
                odtUni = new DataTable();
                odtCta = new DataTable();
                oDs = new DataSet();
                odtUni.TableName = "Unidades";
                odtCta.TableName = "CtaBancarias";
                odt.TableName = "DADOS";
                // These locals are declared outside the loop, so a value read from one line
                // carries into rows built for later lines until another line overwrites it.
                int cod_banco = 0;
                string nome_banco = string.Empty;
                DateTime data_ger_arq = DateTime.MinValue;
                int numero_seq = 0;
                string ag_debto = string.Empty;
                DateTime data_vencto = DateTime.MinValue;
                string uso_emps = string.Empty;
                string numero_conta = string.Empty;
                string DAC = string.Empty;
                decimal Valor_Agendado = 0;
                int condominio = 0;
                string bloco = string.Empty;
                string unidade = string.Empty;
                string convenio = string.Empty;
                string tppessoa = string.Empty;
                string cnpj_cpf = string.Empty;
                int contabancaria = 0;
                int tipolinha = 0;
                
                //montando a tabela
                odt.Columns.Add("Cod_Banco", System.Type.GetType("System.Int32"));
                odt.Columns.Add("Nome_Banco");
                odt.Columns.Add("Data_Ger_Arq", System.Type.GetType("System.DateTime"));
                odt.Columns.Add("Numero_Seq", System.Type.GetType("System.Int32"));
                odt.Columns.Add("Agencia_Debto");
                odt.Columns.Add("Data_Vencto", System.Type.GetType("System.DateTime"));
                odt.Columns.Add("Uso_Emps");
                odt.Columns.Add("Numero_Conta");
                odt.Columns.Add("Dac");
                odt.Columns.Add("Valor_Agendado", System.Type.GetType("System.Decimal"));
                odt.Columns.Add("Condominio", System.Type.GetType("System.Int32"));
                odt.Columns.Add("Bloco");
                odt.Columns.Add("Unidade");
                odt.Columns.Add("Convenio");
                odt.Columns.Add("TpPessoa");
                odt.Columns.Add("Cnpj_cpf");
                odt.Columns.Add("ContaBancaria", System.Type.GetType("System.Int32"));
                // Unidades keys a unit by condominium, block and unit; CtaBancarias has only the
                // account number column.
                odtUni.Columns.Add("condominio", System.Type.GetType("System.Int32"));
                odtUni.Columns.Add("bloco");
                odtUni.Columns.Add("unidade");
                odtCta.Columns.Add("contabancaria", System.Type.GetType("System.Int32"));

                // Rewinds so reading starts at the first byte; a stream that cannot seek throws
                // NotSupportedException here.
                Arquivo.Position = 0;

                sr = new System.IO.StreamReader(Arquivo);

                while (!sr.EndOfStream)
                {
                    string linha = sr.ReadLine();
                    // Reset for every line, so it holds a value only on a 240-character file
                    // header (type '0') whose bank code is "707"; it then holds the 15 characters
                    // at positions 102–116.
                    string Nome_Banco = "";

                    if (linha.Length == 240 && linha.Substring(7, 1) == "0" && linha.Substring(0, 3) == "707")
                        Nome_Banco = linha.Substring(102, 15).Trim();

                    // tipolinha is 0 only for the first line, so the remittance check runs once.
                    // In the 150 layout the line must start with 'A', carry "707" at 42–44 and
                    // have '1' at position 1. In the 240 layout the header must name "BANCO ITAU"
                    // and have '1' at position 142. Anything else throws "not a valid file".
                    if (tipolinha == 0)
                    {
                        if (linha.Length == 150 && linha.Substring(0, 1) == "A" && linha.Substring(42, 3) == "707")
                        {
                            if (linha.Substring(1, 1) != "1")
                                throw new Exception("O arquivo selecionado não é um arquivo de remessa.");
                        }
                        else if (Nome_Banco == "BANCO ITAU")  //BANCO ITAU
                        {
                            if (linha.Substring(142, 1) != "1")
                                throw new Exception("O arquivo selecionado não é um arquivo de remessa.");
                        }
                        else
                        {
                            throw new Exception("O arquivo informado não é um arquivo válido.");
                        }
                        tipolinha = 1;
                    }

                    // The filter lets through 150-character lines except the 'Z' trailer, and
                    // 240-character lines whose record type (character 7) is neither '5' nor '9'
                    // and whose character 8 is not 'D'. Lines of any other length are skipped.
                    if ((linha.Length == 150 && linha.Substring(0, 1) != "Z") ||
                        (linha.Length == 240 && linha.Substring(7, 1) != "5" && linha.Substring(7, 1) != "9" && linha.Substring(8, 1) != "D"))
                    {
                        if (linha.Length == 240)
                        {
                            if (linha.Substring(7, 1) == "0")
                            {
                                // The 240 header supplies the bank code, a 30-character bank name,
                                // the file date, a 6-digit sequence and a 13-character agreement
                                // code.
                                cod_banco = Convert.ToInt32(linha.Substring(0, 3).Trim());
                                nome_banco = linha.Substring(102, 30).Trim();
                                string ano = linha.Substring(147, 4).Trim();
                                string mes = linha.Substring(145, 2).Trim();
                                string dia = linha.Substring(143, 2).Trim();
                                // The date is stored as day, month, year at 143–150 and is rebuilt
                                // as "year/month/day" so that Convert.ToDateTime reads it in that
                                // order.
                                data_ger_arq = Convert.ToDateTime(ano + "/" + mes + "/" + dia);
                                numero_seq = Convert.ToInt32(linha.Substring(157, 6).Trim());
                                convenio = linha.Substring(32, 13).Trim();
                            }
                            else if (linha.Substring(13, 1) == "A")
                            {
                                // For segment A, agency, account and check digit come from 24–27,
                                // 36–40 and 42, and the company-use field from 73–87.
                                ag_debto = linha.Substring(24, 4).Trim();
                                numero_conta = linha.Substring(36, 5).Trim();
                                DAC = linha.Substring(42, 1).Trim();
                                string ano = linha.Substring(97, 4).Trim();
                                string mes = linha.Substring(95, 2).Trim();
                                string dia = linha.Substring(93, 2).Trim();
                                data_vencto = Convert.ToDateTime(ano + "/" + mes + "/" + dia);
                                string valor = linha.Substring(119, 13).Trim();
                                string decimais = linha.Substring(132, 2).Trim();
                                // The amount is 13 integer digits and 2 decimals joined with a
                                // comma, e.g. "0000000012345" and "67" give "0000000012345,67".
                                // Convert.ToDecimal uses the current culture, so the result is
                                // 12345.67 only where the comma is the decimal separator.
                                Valor_Agendado = Convert.ToDecimal(valor + "," + decimais);
                                uso_emps = linha.Substring(73, 15).Trim();
                                // Positions 216–229 are parsed as a long and turned back into
                                // text, which drops leading zeros: "00012345678901" becomes
                                // "12345678901". Non-digits make Convert.ToInt64 throw.
                                long celular = Convert.ToInt64(linha.Substring(216, 14).Trim());
                                cnpj_cpf = celular.ToString();
                            }
                        }
                        else if (linha.Substring(0, 1) == "A")
                        {
                            // The 150 header keeps the bank code at 42–44, a 10-character name,
                            // the date as year, month, day at 65–72, the sequence at 73–78 and the
                            // agreement code at 2–14.
                            cod_banco = Convert.ToInt32(linha.Substring(42, 3).Trim());
                            nome_banco = linha.Substring(45, 10).Trim();
                            string ano = linha.Substring(65, 4).Trim();
                            string mes = linha.Substring(69, 2).Trim();
                            string dia = linha.Substring(71, 2).Trim();
                            data_ger_arq = Convert.ToDateTime(ano + "/" + mes + "/" + dia);
                            numero_seq = Convert.ToInt32(linha.Substring(73, 6).Trim());
                            convenio = linha.Substring(2, 13).Trim();
                        }
                        else if (linha.Substring(0, 1) == "E")
                        {
                            // An 'E' detail line gives the condominium (1–4), block (5–8), unit
                            // (9–14), agency, account and digit, the due date as year, month, day
                            // at 44–51, the amount at 52–66, the company-use field at 69–89 and
                            // the document number at 135–148.
                            condominio = Convert.ToInt32(linha.Substring(1, 4).Trim());
                            bloco = linha.Substring(5, 4).Trim();
                            unidade = linha.Substring(9, 6).Trim();
                            ag_debto = linha.Substring(26, 4).Trim();
                            numero_conta = linha.Substring(38, 5).Trim();
                            DAC = linha.Substring(43, 1).Trim();
                            string ano = linha.Substring(44, 4).Trim();
                            string mes = linha.Substring(48, 2).Trim();
                            string dia = linha.Substring(50, 2).Trim();
                            data_vencto = Convert.ToDateTime(ano+"/"+mes+"/"+dia);
                            string valor = linha.Substring(52, 13).Trim();
                            string decimais = linha.Substring(65, 2).Trim();
                            Valor_Agendado = Convert.ToDecimal(valor + "," + decimais);
                            uso_emps = linha.Substring(69, 21).Trim();
                            long celular = Convert.ToInt64(linha.Substring(135, 14).Trim());
                            cnpj_cpf = celular.ToString();
                            // The account at 90–93 is updated only when not blank; a blank field
                            // leaves the previous line's account in place.
                            if (linha.Substring(90, 4).Trim() != "")
                                contabancaria = Convert.ToInt32(linha.Substring(90, 4).Trim());
                        }

                        // Reg2 ends as 1 only when the condominium is non-zero, DADOS already has
                        // rows and none of them carries this account number. A match breaks out
                        // with 0, and an empty table leaves 0. The lookup uses "contabancaria"
                        // while the column is "ContaBancaria"; DataTable column lookup falls back
                        // to a case-insensitive match.
                        foreach (DataRow dr in odt.Rows)
                        {
                            Reg2 = 0;
                            if (condominio != 0)
                            {
                                if (contabancaria == (int)dr["contabancaria"])
                                {
                                    Reg2 = 0;
                                    break;
                                }
                                else
                                {
                                    Reg2 = 1;
                                }
                            }
                        }
                        if (Reg2 == 1)
                            odtCta.Rows.Add(new object[] { contabancaria });


                        // The unit loop works the same way: Reg ends as 1 when no existing row has
                        // the same condominium, block and unit. flag records that a visited row
                        // had condominium 0, which is the header row. Trace: header 'A' adds row 0
                        // with condominium 0; the first 'E' line with condominium 12 differs from
                        // it, so Reg = 1 and flag = true.
                        bool flag = false;
                        foreach (DataRow dr in odt.Rows)
                        {
                            Reg = 0; 
                            if (condominio != 0)
                            {
                                if (condominio == (int)dr["Condominio"] && bloco == dr["Bloco"].ToString() && unidade == dr["Unidade"].ToString())
                                {
                                    Reg = 0;
                                    break;
                                }
                                else
                                {
                                    Reg = 1;
                                    if ((int)dr["Condominio"] == 0)
                                        flag = true;
                                }
                            }
                        }
                        // The new unit goes to Unidades before the header row is removed, so the
                        // comparison above already ran against that header row.
                        if (Reg == 1)
                            odtUni.Rows.Add(new object[] { condominio, bloco, unidade });
                        // Removes the row at index 0 on the assumption that it is the
                        // condominium-0 header row added by the 150 header line.
                        if (flag)
                            odt.Rows.Remove(odt.Rows[0]);

                        // In the 240 layout a row is added for any filtered line once uso_emps has
                        // been set, using the latest values; since condominium stays 0 there,
                        // Unidades and CtaBancarias receive no rows. Every filtered 150-character
                        // line adds a row.
                        if (linha.Length == 240 && uso_emps != "")
                            odt.Rows.Add(new object[] { cod_banco, nome_banco, data_ger_arq, numero_seq, ag_debto, data_vencto, uso_emps, numero_conta, DAC, Valor_Agendado, condominio, bloco, unidade, convenio, tppessoa, cnpj_cpf, contabancaria });
                        else if (linha.Length != 240)
                            odt.Rows.Add(new object[] { cod_banco, nome_banco, data_ger_arq, numero_seq, ag_debto, data_vencto, uso_emps, numero_conta, DAC, Valor_Agendado, condominio, bloco, unidade, convenio, tppessoa, cnpj_cpf, contabancaria });
                    }
                }
                // Tables are added in the order Unidades, DADOS, CtaBancarias, which fixes their
                // indexes 0, 1 and 2 in the returned DataSet.
                oDs.Tables.Add(odtUni);
                oDs.Tables.Add(odt);
                oDs.Tables.Add(odtCta);
                return oDs;
            }
            catch (Exception e)
            {
                // Validation failures and parse errors alike reach the caller as a plain Exception
                // carrying only the message.
                throw new Exception(e.Message);
            }
            finally
            {
                // Closing the StreamReader also closes the underlying stream passed in as Arquivo.
                sr.Close();
                sr.Dispose();
                // Clearing these locals does not affect the DataSet already returned, which the
                // caller still holds.
                odt = null;
                odtUni = null;
                odtCta = null;
                oDs = null;
            }
        }

        /// <summary>
        /// Fills `_odsBaixa` from a collection return only when `_Tamanho_Linha` is 400; for any
        /// other width it returns `_odsBaixa` as it stands. The tables named inside the reader must
        /// already exist in that DataSet.
        /// </summary>
        public DataSet LerRetornoCobranca(StringBuilder oArquivo)
        {
            try
            {
                if (_Tamanho_Linha == 400)
                    LeituraRetornoCobranca400(oArquivo, ref _odsBaixa);
                
                return _odsBaixa;
            }
            catch (GoException err)
            {
                throw new GoException(err.Message);
            }
            catch (GoExceptionOperacional erro)
            {
                throw new GoExceptionOperacional(erro.Message);
            }
            catch (Exception oErro)
            {
                throw new Exception(oErro.Message);
            }
            finally
            {
                // Dispose runs after the return value is taken, and the caller receives that same
                // DataSet instance.
                if (_odsBaixa != null) _odsBaixa.Dispose();
            }
        }

        /// <summary>
        /// Chooses the automatic-debit reader by `_Tamanho_Linha`, 150 or 240; for any other width
        /// `_odsBaixa` is returned without being read into.
        /// </summary>
        public DataSet LerDebitoAutomatico(StringBuilder oArquivo)
        {
            try
            {
                if (_Tamanho_Linha == 150)
                    LeituraDebitoAutomatico150(oArquivo, ref _odsBaixa);
                else if (_Tamanho_Linha == 240)
                    LeituraDebitoAutomatico240(oArquivo, ref _odsBaixa);

                return _odsBaixa;
            }
            catch (GoException err)
            {
                throw new GoException(err.Message);
            }
            catch (GoExceptionOperacional erro)
            {
                throw new GoExceptionOperacional(erro.Message);
            }
            catch (Exception oErro)
            {
                throw new Exception(oErro.Message);
            }
            finally
            {
                if (_odsBaixa != null) _odsBaixa.Dispose();
            }
        }

        /// <summary>
        /// Processes collection-return data already split into named columns, one DataRow per
        /// title, with the same occurrence rules as the 400 reader. Values here are taken as
        /// already in currency units, so nothing is divided by 100. Occurrence "02" adds a Titulos
        /// row, "03" records up to five rejection reasons, and "06" adds a transacao row. Every
        /// row, whatever its occurrence, is counted and passed to Totaliza_Transacoes.
        /// </summary>
        public DataSet LerRetornoCobranca(DataRow[] odrRetorno)
        {
            string Ocorrencia;
            string Nro_Carteira;
            string Nro_Titulo;
            string Cta_Corrente;
            decimal Vr_Titulo = 0;
            decimal Vr_Desconto = 0;
            decimal Vr_Abatimento = 0;
            decimal Vr_Juros = 0;
            decimal Vr_Tarifa = 0;
            decimal Vr_Credito = 0;
            DateTime Dt_Pagamento;
            DateTime Dt_Credito;
            int Tipo_Servico = 0;
            int Reg_Titulo_Confirmado = 0;
            int Reg_Titulo_Baixado = 0;
            int Reg_Titulo_Repactuado = 0;
            int Reg_Titulo_Rejeitado = 0;
            int Recibo = 0;
            decimal Vr_Tot_Titulo_Baixado = 0;
            decimal Vr_Tot_Credito = 0;
            decimal Vr_Tot_Tarifa = 0;

            // Apontando para a tabela consultada.
            DataTable odtTrans = _odsBaixa.Tables["transacao"];
            DataTable odtResumo = _odsBaixa.Tables["Resumo"];
            DataTable odtTitulos = _odsBaixa.Tables["Titulos"];

            // A fresh list per call keeps occurrence totals from a previous file out of this one.
            _ResProc = new SortedList<string, TransacoesRetornoCobranca>();
            decimal Valor_Proc = 0;

            try
            {
                foreach (DataRow odr in odrRetorno)
                {
                    // Despite its name, this counter counts every input row and becomes the total
                    // count in the Resumo row.
                    Reg_Titulo_Repactuado++;
                    Vr_Credito = 0;
                    Vr_Tarifa = 0;
                    Recibo = 0;
                    Ocorrencia = odr["identificacao"].ToString();

                    // TryParse leaves 0 when the text is empty or does not parse under the current
                    // culture, so a blank value counts as zero.
                    decimal.TryParse(odr["valor_titulo"].ToString(), out Vr_Credito);
                    decimal.TryParse(odr["valor_tarifa"].ToString(), out Vr_Tarifa);
                    Nro_Carteira = odr["nr_carteira"].ToString();
                    // Portfolio "109" maps to service type 41 and every other portfolio to 2.
                    if (Nro_Carteira == "109")
                    { Tipo_Servico = 41; }
                    else
                    { Tipo_Servico = 2; }
                    // For portfolio "112" the receipt comes from numeroDocumento; for any
                    // portfolio, a zero or unparseable receipt falls back to nr_boleto.
                    if (Nro_Carteira == "112")
                    { int.TryParse(odr["numeroDocumento"].ToString(), out Recibo); }
                    if (Recibo == 0) { int.TryParse(odr["nr_boleto"].ToString(), out Recibo); }

                    // The title number is padded to 8 characters with leading zeros, e.g. "123"
                    // becomes "00000123"; longer values are kept as they are.
                    Nro_Titulo = odr["nr_boleto"].ToString().Trim().PadLeft(8, '0');

                    Vr_Tot_Tarifa += Vr_Tarifa;


                    if (Ocorrencia == "02")
                    {
                        Reg_Titulo_Confirmado++;
                        Vr_Tot_Credito += Vr_Credito;

                        if (Nro_Carteira == "112")
                        {
                            // A Titulos row holds null, receipt, title number and service type;
                            // the title number is filled only for portfolio "112".
                            odtTitulos.Rows.Add(new object[] { null, Recibo, Nro_Titulo, Tipo_Servico });
                        }
                        else
                        {
                            odtTitulos.Rows.Add(new object[] { null, Recibo, null, Tipo_Servico });
                        }
                    }
                    //Registro de rejeição.
                    else if (Ocorrencia == "03")
                    {
                        Reg_Titulo_Rejeitado++;
                        if (Recibo != 0)
                        {
                            // Each of the five reason columns is passed on even when empty;
                            // nothing is recorded when no receipt number could be parsed.
                            Grava_Rejeicao(Recibo, odr["motivo1"].ToString());
                            Grava_Rejeicao(Recibo, odr["motivo2"].ToString());
                            Grava_Rejeicao(Recibo, odr["motivo3"].ToString());
                            Grava_Rejeicao(Recibo, odr["motivo4"].ToString());
                            Grava_Rejeicao(Recibo, odr["motivo5"].ToString());
                        }
                    }
                    else if (Ocorrencia == "06")
                    {
                        // The amounts are reset so that an unparseable column counts as 0 instead
                        // of keeping a value from an earlier row.
                        Recibo = 0;
                        Vr_Titulo = 0;
                        Vr_Desconto = 0;
                        Vr_Abatimento = 0;
                        Vr_Juros = 0;

                        decimal.TryParse(odr["valor_titulo"].ToString(), out Vr_Titulo);
                        decimal.TryParse(odr["valor_Desconto"].ToString(), out Vr_Desconto);
                        decimal.TryParse(odr["valor_abatimento"].ToString(), out Vr_Abatimento);
                        decimal.TryParse(odr["Valor_Juros"].ToString(), out Vr_Juros);
                        if (Nro_Carteira == "112")
                        { int.TryParse(odr["numeroDocumento"].ToString(), out Recibo); }
                        if (Recibo == 0) { int.TryParse(odr["nr_boleto"].ToString(), out Recibo); }
                        // Convert.ToDateTime throws if these columns hold DBNull or text that
                        // cannot be read as a date.
                        Dt_Pagamento = Convert.ToDateTime(odr["data_pagamento"]);
                        Dt_Credito = Convert.ToDateTime(odr["data_credito"]);
                        // The account is the account column followed directly by its check digit,
                        // with no separator.
                        Cta_Corrente = odr["conta"].ToString() + odr["conta_digito"].ToString();

                        //Grava na tabela de transações.

                        odtTrans.Rows.Add(new object[] {null, null, Tipo_Servico, Nro_Titulo , Recibo, 
                            Vr_Titulo,Vr_Desconto,Vr_Abatimento,Vr_Juros,Vr_Tarifa,Dt_Pagamento,Dt_Credito,Cta_Corrente,null});
                        // The transacao row just added has 14 positions: two nulls, service type,
                        // title, receipt, the five amounts, payment and credit dates, account and
                        // a trailing null.
                        Reg_Titulo_Baixado++;
                        // The settled amount is face value plus interest minus discount and
                        // rebate, e.g. 100.00 + 2.50 − 5.00 − 0 = 97.50.
                        Vr_Tot_Titulo_Baixado += Vr_Titulo + Vr_Juros - Vr_Desconto - Vr_Abatimento;
                    }

                    // Occurrence "06" totals the net amount computed above; every other code
                    // totals the credit value read from valor_titulo.
                    if (Ocorrencia == "06")
                    { Valor_Proc = Vr_Titulo + Vr_Juros - Vr_Desconto - Vr_Abatimento; }
                    else
                    { Valor_Proc = Vr_Credito; }
                    Totaliza_Transacoes(Ocorrencia, Valor_Proc);
                }

                //Grava o Resumo do Arquivo (lote ou cabecalho)
                odtResumo.Rows.Add(new object[] { null, null, _Data_Arquivo, _Data_Credito, Reg_Titulo_Repactuado,
                Reg_Titulo_Confirmado, Vr_Tot_Credito, Reg_Titulo_Baixado, Vr_Tot_Titulo_Baixado, Reg_Titulo_Rejeitado,Vr_Tot_Tarifa,
                _Codigo_Banco.ToString() + " - " + Nome_Banco,null,null,null});

                // The Resumo row just added carries the file and credit dates, counts and sums for
                // all, confirmed, settled and rejected titles, the tariff total and "bank code -
                // name". Gravar_Totais_Transacao then writes the per-occurrence totals gathered in
                // `_ResProc`.
                Gravar_Totais_Transacao(ref _odsBaixa);
                // AcceptChanges marks every added row as Unchanged, so GetChanges on this DataSet
                // returns nothing afterwards.
                _odsBaixa.AcceptChanges();

                return _odsBaixa;

            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Reads a 400-character collection return and stops at the first line shorter than 400
        /// characters, ignoring anything after it. Only lines starting with '1' are processed.
        /// Amounts are whole cents in the file and are divided by 100, e.g. "0000000012345" gives
        /// 12345 and then 123.45. Occurrences "02", "03" and "06" behave as in the DataRow
        /// overload, and Baixa_Rejeitada_Recibos is called for every non-"03" line.
        /// </summary>
        void LeituraRetornoCobranca400(StringBuilder oArquivo, ref DataSet oDs)
        {
            string linha;
            string Ocorrencia;
            string Nro_Titulo;
            string Nro_Carteira;
            string Rejeicao;
            int Tipo_Servico = 0;
            int Recibo = 0;
            decimal Vr_Titulo;
            decimal Vr_Titulo_Baixado = 0;
            decimal Vr_Titulo_Confirmado = 0;
            decimal Vr_Desconto;
            decimal Vr_Abatimento;
            decimal Vr_Juros;
            decimal Vr_Tarifa;
            decimal Vr_Credito;
            DateTime Dt_Pagamento;
            DateTime Dt_Credito;
            int Linha_Processada = 0;
            int Reg_Titulo_Baixado = 0;
            int Reg_Titulo_Confirmado = 0;
            int Reg_Titulo_Rejeitado = 0;
            int Reg_Titulo_Repactuado = 0;
            string Montagem_String;

            // Apontando para a tabela consultada.
            DataTable odtTrans = oDs.Tables["transacao"];
            DataTable odtResumo = oDs.Tables["Resumo"];
            DataTable odtTitulos = oDs.Tables["Titulos"];
            DataTable odtRejeitadas = oDs.Tables["Baixas_Rejeitadas"];

            _ResProc = new SortedList<string, TransacoesRetornoCobranca>();
            decimal Valor_Proc = 0;
            decimal Valor_Vencimento = 0;

            try
            {
                System.IO.StringReader Arquivo_Leitura = new System.IO.StringReader(oArquivo.ToString());
                while ((linha = Arquivo_Leitura.ReadLine()) != null)
                {
                    Linha_Processada++;
                    // The break ends the whole read, so a short trailing line also ends processing
                    // of any lines after it.
                    if (linha.Length < 400) { break; }
                    if (linha.Substring(0, 1) == "1")
                    {
                        Reg_Titulo_Repactuado++;
                        Recibo = 0;
                        Vr_Titulo = 0;
                        Vr_Desconto = 0;
                        Vr_Abatimento = 0;
                        Vr_Juros = 0;
                        Vr_Tarifa = 0;
                        Vr_Credito = 0;
                        // The occurrence code is the two characters at 108–109.
                        Ocorrencia = Ocorrencia = linha.Substring(108, 2);
                        decimal.TryParse(linha.Substring(152, 13), out Vr_Credito);
                        decimal.TryParse(linha.Substring(175, 13), out Vr_Tarifa);
                        Nro_Carteira = linha.Substring(82, 3);
                        if (Nro_Carteira == "109")
                        { Tipo_Servico = 41; }
                        else
                        { Tipo_Servico = 2; }

                        // Tariffs of every detail line, whatever the occurrence, add up in
                        // Valor_Vencimento, which goes into the tariff slot of the Resumo row.
                        Valor_Vencimento += Vr_Tarifa / 100;
                        if (Ocorrencia == "02")
                        {
                            Reg_Titulo_Confirmado++;
                            Vr_Titulo_Confirmado += Vr_Credito / 100;
                            if (Nro_Carteira == "112")
                            {
                                // Convert.ToInt32 throws on non-digits here, unlike the TryParse
                                // calls elsewhere; the catch adds the line count to the message.
                                Recibo = Convert.ToInt32(linha.Substring(116, 10));
                                Nro_Titulo = linha.Substring(62, 8);
                            }
                            else
                            {
                                Recibo = Convert.ToInt32(linha.Substring(62, 8));
                                Nro_Titulo = null;
                            }

                            odtTitulos.Rows.Add(new object[] { null, Recibo, Nro_Titulo, Tipo_Servico });
                        }
                        //Registro de rejeição.
                        else if (Ocorrencia == "03")
                        {
                            Reg_Titulo_Rejeitado++;
                            // The eight characters at 377–384 hold four 2-character reason codes,
                            // split at offsets 0, 2, 4 and 6, so "AABBCCDD" gives "AA", "BB", "CC"
                            // and "DD". Blank pairs are passed on as well.
                            Rejeicao = linha.Substring(377, 8);
                            // For rejections the receipt always comes from 118–125, whatever the
                            // portfolio.
                            int.TryParse(linha.Substring(118, 8), out Recibo);
                            for (int i = 0; i < 8; i += 2)
                            {
                                Montagem_String = Rejeicao.Substring(i, 2);
                                Grava_Rejeicao(Recibo, Montagem_String);
                            }
                        }
                        //Liquidação.
                        else if (Ocorrencia == "06")
                        {
                            // Portfolio "112" reads the receipt from 118–125; other portfolios
                            // reuse the title field at 62–69.
                            if (Nro_Carteira == "112")
                            {
                                int.TryParse(linha.Substring(118, 8), out Recibo);
                            }
                            else
                            {
                                int.TryParse(linha.Substring(62, 8), out Recibo);
                            }

                            Nro_Titulo = linha.Substring(62, 8);

                            decimal.TryParse(linha.Substring(152, 13), out Vr_Titulo);
                            decimal.TryParse(linha.Substring(227, 13), out Vr_Desconto);
                            decimal.TryParse(linha.Substring(240, 13), out Vr_Abatimento);
                            decimal.TryParse(linha.Substring(266, 13), out Vr_Juros);
                            // The payment date is day, month and two-digit year at 110–115,
                            // rebuilt as "dd/mm/20yy" and read under the current culture.
                            Dt_Pagamento = Convert.ToDateTime(linha.Substring(110, 2) + "/" + linha.Substring(112, 2) + "/20" + linha.Substring(114, 2));
                            // The credit date at 295–300 is used when present; a blank field falls
                            // back to `_Data_Credito`.
                            if (linha.Substring(295, 2).Trim() != "")
                                Dt_Credito = Convert.ToDateTime(linha.Substring(295, 2) + "/" + linha.Substring(297, 2) + "/20" + linha.Substring(299, 2));
                            else
                                Dt_Credito = _Data_Credito;
                            // The account is the six characters at 23–28.
                            string Cta_Corrente = linha.Substring(23, 6);
                            Nro_Carteira = linha.Substring(82, 3);

                            //Grava na tabela de transações.
                            odtTrans.Rows.Add(new object[] { null, null, Tipo_Servico, Nro_Titulo , Recibo, 
                            Vr_Titulo/100,Vr_Desconto/100,Vr_Abatimento/100,Vr_Juros/100,Vr_Tarifa/100,Dt_Pagamento,Dt_Credito,Cta_Corrente,null});

                            Reg_Titulo_Baixado++;
                            // The net amount is summed in cents and then divided, e.g. (10000 +
                            // 250 − 500 − 0) / 100 = 97.50.
                            Vr_Titulo_Baixado += (Vr_Titulo + Vr_Juros - Vr_Desconto - Vr_Abatimento) / 100;
                        }
                        else if (Nro_Carteira == "112")
                        {
                            int.TryParse(linha.Substring(118, 8), out Recibo);
                        }
                        else
                        {
                            int.TryParse(linha.Substring(62, 8), out Recibo);
                        }
                        // Rejected lines are recorded through Grava_Rejeicao above; every other
                        // occurrence, including "02" and "06", goes to Baixa_Rejeitada_Recibos
                        // with the receipt parsed for it.
                        if (Ocorrencia != "03")
                        {
                            Baixa_Rejeitada_Recibos(Recibo, Ocorrencia);
                        }

                        // As in the DataRow overload, "06" totals the net amount and every other
                        // code totals the credit value, both converted from cents.
                        if (Ocorrencia == "06")
                        { Valor_Proc = (Vr_Titulo + Vr_Juros - Vr_Desconto - Vr_Abatimento) / 100; }
                        else
                        { Valor_Proc = Vr_Credito / 100; }
                        Totaliza_Transacoes(Ocorrencia, Valor_Proc);
                    }
                }

                //Grava o Resumo do Arquivo (lote ou cabecalho)
                odtResumo.Rows.Add(new object[] { null, null, _Data_Arquivo, _Data_Credito, Reg_Titulo_Repactuado,
                Reg_Titulo_Confirmado, Vr_Titulo_Confirmado, Reg_Titulo_Baixado, Vr_Titulo_Baixado, Reg_Titulo_Rejeitado,Valor_Vencimento,
                _Codigo_Banco.ToString() + " - " + Nome_Banco,null,null,null});

                // Per-occurrence totals are written only after every line has been read, since
                // `_ResProc` keeps growing until then.
                Gravar_Totais_Transacao(ref oDs);
                oDs.AcceptChanges();
            }
            catch (Exception e)
            {
                // The count includes the line that failed, so it is that line's 1-based number in
                // the file.
                throw new Exception(e.Message + " Linhas Processadas : " + Linha_Processada.ToString());
            }
        }

        /// <summary>
        /// Reads a 150-character automatic-debit return and stops at the first shorter line; only
        /// 'F' detail lines are processed. A key of the 8-digit receipt, a hyphen and the
        /// occurrence code makes a repeated receipt–occurrence pair count once. Codes "00" and "31"
        /// are debits made (Recibos rows), "BD" and "AT" are scheduled (Titulos rows), and any
        /// other code is a rejection. Nro_Conta is never assigned here, so both row kinds get an
        /// empty account.
        /// </summary>
        void LeituraDebitoAutomatico150(StringBuilder oArquivo, ref DataSet oDs)
        {
            string linha = string.Empty;
            string Ocorrencia = string.Empty;
            string Nro_Conta = string.Empty;
            decimal Vr_Titulo = 0;
            decimal Vr_Desconto = 0;
            decimal Valor_Proc = 0;
            DateTime data_credito;
            int linhaArquivo = 0;
            int Recibo = 0;
            int Recibo_processado = 0;
            int Reg_Agendado = 0;
            int Reg_Titulo_Baixado = 0;
            int Reg_Rejeitada = 0;
            string Ocorrencia_REG = string.Empty;
            string Ocorrencias = string.Empty;
            string Recibos_Processados = string.Empty;
            string Recibos_Rejeitados = string.Empty;
            int contOco = 0;
            int contProc = 0;
            int contRec = 0;
            decimal Valor_Agendado = 0;
            decimal Valor_Baixado = 0;

            // Recibos, Resumo and Titulos must already exist in the DataSet, or the first Rows.Add
            // on a missing one throws.
            DataTable odtRecibos = oDs.Tables["Recibos"];
            DataTable odtResumo = oDs.Tables["Resumo"];
            DataTable odtTitulos = oDs.Tables["Titulos"];

            _ResProc = new SortedList<string, TransacoesRetornoCobranca>();
            try
            {
                System.IO.StringReader Arquivo_Leitura = new System.IO.StringReader(oArquivo.ToString());

                while ((linha = Arquivo_Leitura.ReadLine()) != null)
                {
                    linhaArquivo++;
                    if (linha.Length < 150) { break; }

                    if (linha.Substring(0, 1) == "F")
                    {
                        Vr_Titulo = 0;
                        Vr_Desconto = 0;
                        string FICA = "";

                        // The receipt at 69–76 must be numeric or Convert.ToInt32 throws and the
                        // read stops with the line count in the message.
                        Recibo = Convert.ToInt32(linha.Substring(69, 8));

                        // The amount (55–66) and discount (95–106) are 12-digit cent values;
                        // unparseable text leaves 0.
                        decimal.TryParse(linha.Substring(55, 12), out Vr_Titulo);
                        decimal.TryParse(linha.Substring(95, 12), out Vr_Desconto);
                        // The date is stored as year, month, day at 44–51 and is rebuilt as
                        // "dd/mm/yyyy" for Convert.ToDateTime.
                        data_credito = Convert.ToDateTime(linha.Substring(50, 2) + "/" + linha.Substring(48, 2) + "/" + linha.Substring(44, 4));

                        Ocorrencia = linha.Substring(67, 2);
                        // The key pads the receipt to 8 digits and appends the occurrence, e.g.
                        // receipt "1234" with "00" gives "00001234-00".
                        FICA = linha.Substring(69, 8).Trim().PadLeft(8, '0').Substring(0, 8) + "-" + linha.Substring(67, 2);

                        // Keys have a fixed shape with the hyphen at position 8 and no commas, so
                        // a substring match on the joined list means the same pair was already
                        // seen.
                        if (!Ocorrencias.Contains(FICA.ToString()))
                        {
                            // Wrapping the list and the receipt in commas stops "12" from matching
                            // inside "123". The counter rises once per distinct receipt and also
                            // serves as the sequence number in Recibos rows.
                            if (!("," + Recibos_Processados + ",").Contains("," + Recibo.ToString() + ","))
                            {
                                Recibo_processado++;
                            }
                            if (Ocorrencia == "00" || Ocorrencia == "31")
                            {
                                Reg_Titulo_Baixado++;
                                // Debited value adds amount plus discount in cents, e.g. (10000 +
                                // 0) / 100 = 100.00, while the Recibos row stores only the amount.
                                Valor_Baixado += (Vr_Titulo + Vr_Desconto) / 100;
                                odtRecibos.Rows.Add(new object[] { null, Recibo_processado, Recibo, Vr_Titulo / 100, data_credito, Nro_Conta });
                            }
                            else if (Ocorrencia == "BD" || Ocorrencia == "AT")
                            {
                                Reg_Agendado++;
                                Valor_Agendado += Vr_Titulo / 100;
                                odtTitulos.Rows.Add(new object[] { null, Recibo, Nro_Conta });
                            }

                            else
                            {
                                // Reg_Rejeitada counts distinct rejected receipts, but
                                // Grava_Rejeicao_Debito_Automatico is called for every distinct
                                // receipt–occurrence pair.
                                if (!("," + Recibos_Rejeitados + ",").Contains("," + Recibo.ToString() + ","))
                                {
                                    Reg_Rejeitada++;
                                }
                                Ocorrencia_REG = Ocorrencia;
                                Grava_Rejeicao_Debito_Automatico(Recibo, Ocorrencia_REG);
                                if (contRec != 0)
                                {
                                    Recibos_Rejeitados += ",";
                                }
                                Recibos_Rejeitados += Recibo.ToString();
                                contRec++;
                            }

                            // Debited lines total amount plus discount; all other codes total the
                            // amount alone.
                            if (Ocorrencia == "00" || Ocorrencia == "31")
                            { Valor_Proc = (Vr_Titulo + Vr_Desconto) / 100; }
                            else
                            { Valor_Proc = Vr_Titulo / 100; }
                            Totaliza_Transacoes_Debito_Automatico(Ocorrencia, Valor_Proc);
                            // The key and the receipt are added only after they are processed, so
                            // later lines in the same file see them.
                            if (contOco != 0)
                            {
                                Ocorrencias += ",";
                            }
                            Ocorrencias += FICA;
                            contOco++;

                            if (contProc != 0)
                            {
                                Recibos_Processados += ",";
                            }
                            Recibos_Processados += Recibo.ToString();
                            contProc++;
                        }
                    }
                }

                //Grava o Resumo do Arquivo (lote ou cabecalho)
                odtResumo.Rows.Add(new object[] { null, null, _Data_Arquivo, _Data_Credito, Recibo_processado,
                Reg_Agendado, Valor_Agendado, Reg_Titulo_Baixado, Valor_Baixado, Reg_Rejeitada, null,
                _Codigo_Banco.ToString() + " - " + Nome_Banco, null, null, null});

                // The Resumo row above uses the distinct receipt count as the total and leaves the
                // tariff slot null; Gravar_Totais_Transacao_Debito_Automatico then writes the
                // totals gathered in `_ResProc`.
                Gravar_Totais_Transacao_Debito_Automatico(ref oDs);
            }
            catch (Exception e)
            {
                // The count includes the failing line, so it is that line's 1-based number in the
                // file.
                throw new Exception(e.Message + " Linhas Processadas : " + linhaArquivo.ToString());
            }
        }

        /// <summary>
        /// Same flow as the 150 reader, for 240-character lines whose segment code (character 13)
        /// is 'A'. Here only "00" counts as debited and "BD" as scheduled, so "31" and "AT" fall
        /// into the rejection branch. The discount is never read, so it stays 0 in every sum.
        /// </summary>
        void LeituraDebitoAutomatico240(StringBuilder oArquivo, ref DataSet oDs)
        {
            string linha = string.Empty;
            string Ocorrencia = string.Empty;
            string Nro_Conta = string.Empty;
            decimal Vr_Titulo = 0;
            decimal Vr_Desconto = 0;
            decimal Valor_Proc = 0;
            DateTime data_credito;
            int linhaArquivo = 0;
            int Recibo = 0;
            int Recibo_processado = 0;
            int Reg_Agendado = 0;
            int Reg_Titulo_Baixado = 0;
            int Reg_Rejeitada = 0;
            string Ocorrencia_REG = string.Empty;
            string Ocorrencias = string.Empty;
            string Recibos_Processados = string.Empty;
            string Recibos_Rejeitados = string.Empty;
            int contOco = 0;
            int contProc = 0;
            int contRec = 0;
            decimal Valor_Agendado = 0;
            decimal Valor_Baixado = 0;

            DataTable odtRecibos = oDs.Tables["Recibos"];
            DataTable odtResumo = oDs.Tables["Resumo"];
            DataTable odtTitulos = oDs.Tables["Titulos"];

            _ResProc = new SortedList<string, TransacoesRetornoCobranca>();

            try
            {
                System.IO.StringReader Arquivo_Leitura = new System.IO.StringReader(oArquivo.ToString());

                while ((linha = Arquivo_Leitura.ReadLine()) != null)
                {
                    linhaArquivo++;
                    if (linha.Length < 240) { break; }

                    if (linha.Substring(13, 1) == "A")
                    {
                        Vr_Titulo = 0;
                        Vr_Desconto = 0;
                        string FICA = "";

                        // The receipt is at 73–80, and the same field starts the deduplication
                        // key.
                        Recibo = Convert.ToInt32(linha.Substring(73, 8));

                        // The amount is a 15-digit cent value at 162–176.
                        decimal.TryParse(linha.Substring(162, 15), out Vr_Titulo);
                        // The date at 154–161 is day, month, year, rebuilt as "dd/mm/yyyy".
                        data_credito = Convert.ToDateTime(linha.Substring(154, 2) + "/" + linha.Substring(156, 2) + "/" + linha.Substring(158, 4));

                        // The occurrence code is read from 230–231.
                        Ocorrencia = linha.Substring(230, 2);
                        FICA = linha.Substring(73, 8).Trim().PadLeft(8, '0').Substring(0, 8) + "-" + linha.Substring(230, 2);

                        if (!Ocorrencias.Contains(FICA.ToString()))
                        {
                            if (!("," + Recibos_Processados + ",").Contains("," + Recibo.ToString() + ","))
                            {
                                Recibo_processado++;
                            }
                            if (Ocorrencia == "00")
                            {
                                Reg_Titulo_Baixado++;
                                Valor_Baixado += (Vr_Titulo + Vr_Desconto) / 100;
                                odtRecibos.Rows.Add(new object[] { null, Recibo_processado, Recibo, Vr_Titulo / 100, data_credito, Nro_Conta });
                            }
                            else if (Ocorrencia == "BD")
                            {
                                Reg_Agendado++;
                                Valor_Agendado += Vr_Titulo / 100;
                                odtTitulos.Rows.Add(new object[] { null, Recibo, Nro_Conta });
                            }

                            else
                            {
                                // Counts each rejected receipt once, while every distinct pair is
                                // still passed to Grava_Rejeicao_Debito_Automatico.
                                if (!("," + Recibos_Rejeitados + ",").Contains("," + Recibo.ToString() + ","))
                                {
                                    Reg_Rejeitada++;
                                }
                                Ocorrencia_REG = Ocorrencia;
                                Grava_Rejeicao_Debito_Automatico(Recibo, Ocorrencia_REG);
                                if (contRec != 0)
                                {
                                    Recibos_Rejeitados += ",";
                                }
                                Recibos_Rejeitados += Recibo.ToString();
                                contRec++;
                            }

                            if (Ocorrencia == "00")
                            { Valor_Proc = (Vr_Titulo + Vr_Desconto) / 100; }
                            else
                            { Valor_Proc = Vr_Titulo / 100; }
                            Totaliza_Transacoes_Debito_Automatico(Ocorrencia, Valor_Proc);
                            if (contOco != 0)
                            {
                                Ocorrencias += ",";
                            }
                            Ocorrencias += FICA;
                            contOco++;


                            if (contProc != 0)
                            {
                                Recibos_Processados += ",";
                            }
                            Recibos_Processados += Recibo.ToString();
                            contProc++;
                        }
                    }
                }

                //Grava o Resumo do Arquivo (lote ou cabecalho)
                odtResumo.Rows.Add(new object[] { null, null, _Data_Arquivo, _Data_Credito, Recibo_processado,
                Reg_Agendado, Valor_Agendado, Reg_Titulo_Baixado, Valor_Baixado, Reg_Rejeitada, null,
                _Codigo_Banco.ToString() + " - " + Nome_Banco, null, null, null});

                // Totals for this layout are written through the same method as the 150 reader's,
                // from the `_ResProc` list reset at the start.
                Gravar_Totais_Transacao_Debito_Automatico(ref oDs);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message + " Linhas Processadas : " + linhaArquivo.ToString());
            }
        }

        /// <summary>
        /// Maps each automatic-debit occurrence code to its description. A new dictionary is built
        /// on every call, and a duplicate key in the initializer would throw ArgumentException when
        /// the method runs.
        /// </summary>
        Dictionary<string, string> oDescricao_Ocorrencias_Debito_Automatico()
        {
            // Armazena todas as descrições possiveis.
            Dictionary<string, string> oOcorrencias = new Dictionary<string, string>()
            {
                {"00","Débito efetuado"},
                {"01","Insuficiência de fundos"},
                {"02","Conta corrente não cadastrada"},
                {"04","Outras restrições"},
                {"10","Agência em regime de encerramento"},
                {"12","Valor inválido"},
                {"13","Data de lançamento inválida"},
                {"14","Agência inválida"},
                {"15","DAC da conta corrente inválido"},
                {"18","Data do débito anterior … do processamento"},
                {"30","Sem contrato de débito automático"},
                {"31","Débito efetuado em data diferente da data informada-feriado na praça de débito"},
                {"47","Valor do débito acima do limite"},
                {"48","Limite diário de débitos ultrapassado"},
                {"49","CPF/CNPJ do debitado inválido"},
                {"50","CPF/CNPJ do debitado não pertence a conta corrente indicada"},
                {"96","Manutenção do cadastro"},
                {"97","Cancelamento-não encontrado"},
                {"98","Cancelamento-não efetuado, fora de tempo hábil"},
                {"99","Cancelamento-cancelado conforme solicitação"},
                {"AQ","Tipo/Quantidade de moeda inválida"},
                {"AT","Débito autorizado"},
                {"ID","Valor da mora inválido/Identificação do cliente não localizada"},
                {"BD","Confirmação de agendamento"},
                {"IR","Restrição de cadastramento pela empresa"},
                {"IC","Cliente cadastrado em outro banco com data posterior"},
                {"IN","Cliente não cadastrado"},
                {"IA","Exclusão solicitada por interesse do cliente"},
                {"IE","Exclusão por alteração cadastral do cliente"},
                {"IF","Exclusão por ter sido transferido para outro banco"},
                {"IG","Exclusão por insuficiência de fundos"},
                {"NA","Débito não autorizado"},
                {"PE","Débito pendente de autorização"},
                {"RC","Débito recusado"}
            };
            return oOcorrencias;
        }


        /// <summary>
        /// Maps the same 34 codes as the description table to a processing group: "00" and "31" are
        /// debit made, "BD" is scheduling confirmed, "AT" is debit authorized and every other code
        /// is rejected entry. These groups match the 150 reader's branches.
        /// </summary>
        public Dictionary<string, string> OcorrenciasProcessamento_Debito_Automatico()
        {
            Dictionary<string, string> oOcorrencias = new Dictionary<string, string>()
            {
                {"00","DÉBITO EFETIVADO"},
                {"BD","CONFIRMAÇÃO DE AGENDAMENTO"},
                {"01","ENTRADA REJEITADA"},
                {"02","ENTRADA REJEITADA"},
                {"04","ENTRADA REJEITADA"},
                {"10","ENTRADA REJEITADA"},
                {"12","ENTRADA REJEITADA"},
                {"13","ENTRADA REJEITADA"},
                {"14","ENTRADA REJEITADA"},
                {"15","ENTRADA REJEITADA"},
                {"18","ENTRADA REJEITADA"},
                {"30","ENTRADA REJEITADA"},
                {"31","DÉBITO EFETIVADO"},
                {"47","ENTRADA REJEITADA"},
                {"48","ENTRADA REJEITADA"},
                {"49","ENTRADA REJEITADA"},
                {"50","ENTRADA REJEITADA"},
                {"96","ENTRADA REJEITADA"},
                {"97","ENTRADA REJEITADA"},
                {"98","ENTRADA REJEITADA"},
                {"99","ENTRADA REJEITADA"},
                {"AQ","ENTRADA REJEITADA"},
                {"AT","DÉBITO AUTORIZADO"},
                {"ID","ENTRADA REJEITADA"},
                {"IR","ENTRADA REJEITADA"},
                {"IC","ENTRADA REJEITADA"},
                {"IN","ENTRADA REJEITADA"},
                {"IA","ENTRADA REJEITADA"},
                {"IE","ENTRADA REJEITADA"},
                {"IF","ENTRADA REJEITADA"},
                {"IG","ENTRADA REJEITADA"},
                {"NA","ENTRADA REJEITADA"},
                {"PE","ENTRADA REJEITADA"},
                {"RC","ENTRADA REJEITADA"}
            };
            return oOcorrencias;
        }

        /// <summary>
        /// Keeps one entry per occurrence code in `_ResProc`, which is kept ordered by code. A new
        /// code starts an entry with count 1 and value vr, and a known code increments Qtde and
        /// adds vr to Valor. For example, two "00" lines of 10.00 and 5.50 create the entry with
        /// (1, 10.00), then apply Qtde += 1 and Valor += 5.50.
        /// </summary>
        void Totaliza_Transacoes_Debito_Automatico(string Ocorrencia, decimal vr)
        {
            // Verifica se Ocorrencia já está no dicionário.
            if (_ResProc.ContainsKey(Ocorrencia))
            {
                //Adiciona 1 a quantidade.
                TransacoesRetornoCobranca trans = _ResProc[Ocorrencia];
                trans.Qtde += 1;
                trans.Valor += vr;
            }
            else
            {
                //Adiciona informação.
                _ResProc.Add(Ocorrencia, new TransacoesRetornoCobranca(1, vr));
            }
        }
    }
}
