/*
 * Builds and parses fixed-width bank files for the Itau partial class. Tipo_pagto_I appends one
 * 240-character payment detail line to the shared _Arquivo builder.
 * LerArquivo_Rem_Pagto_Eletronico and LerArquivo_DebitoCC read remittance streams into
 * comma-joined control numbers or a new DataSet. The return readers choose a layout from
 * _Tamanho_Linha (400, 150 or 240) and fill tables that must already exist in the shared _odsBaixa
 * DataSet. Each reader recreates _ResProc, feeds per-record totals into it through helpers such as
 * Totaliza_Transacoes, and then adds a single Resumo row before the Gravar_Totais helper writes
 * those totals out.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.IO;

namespace BancosTelmerix
{
    /// <summary>
    /// Itau.
    /// </summary>
    public partial class Itau : IBancos, IRemessaCobranca, ICobrancaPixQRCode
    {
        /// <summary>
        /// Tipo_pagto_I.
        /// </summary>
        /// <param name="RowDetalhe"></param>
        public void Tipo_pagto_I(DataRow RowDetalhe)
        {
            // Every column is forced to an exact width: padding fills short values and
            // Substring(0, n) cuts long ones, keeping their leading characters. The widths add up
            // to 240, so each call appends exactly one 240-character record to _Arquivo. The
            // record type lands at offset 7 and the segment at offset 13, the same offsets
            // LerArquivo_Rem_Pagto_Eletronico reads.
            try
            {
                // Stays empty, so every column filled from it becomes a run of spaces of that
                // column's width (9, 2, 30 and 10 characters).
                string sHoraMensagemFinal = "";


                // Right padding with '0' alters short numeric values rather than prefixing them: a
                // bank code of "34" is written as "340", and a lote of "1" as "1000".
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadRight(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", RowDetalhe["segmento"].ToString().PadRight(1, '0').Substring(0, 1));
                // Text fields are padded with spaces and numeric-looking ones with '0'. Both are
                // padded on the right, so shorter values are left-aligned; only the inscription is
                // zero-padded on the left.
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_movimento"].ToString().PadRight(3, ' ').Substring(0, 3));
                // Missing characters in codigo_registro are filled with '0' on the right, while
                // codigo_pagto just above was filled with spaces.
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_registro"].ToString().PadRight(2, '0').Substring(0, 2));
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_pagto"].ToString().PadRight(4, ' ').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_favorecido"].ToString().PadRight(1, '0').Substring(0, 1));
                // The inscription is the one identifier aligned to the right: "123" becomes
                // "00000000000123". A value longer than 14 characters keeps its first 14.
                _Arquivo.AppendFormat("{0}", RowDetalhe["nro_inscricao"].ToString().PadLeft(14, '0').Substring(0, 14));
                // The barcode takes 48 characters. A shorter value is completed with trailing
                // zeros, not spaces.
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_barras"].ToString().PadRight(48, '0').Substring(0, 48));
                _Arquivo.AppendFormat("{0}", RowDetalhe["identificacao"].ToString().PadRight(16, ' ').Substring(0, 16));
                _Arquivo.AppendFormat("{0}", sHoraMensagemFinal.ToString().PadRight(9, ' ').Substring(0, 9));
                _Arquivo.AppendFormat("{0}", sHoraMensagemFinal.ToString().PadRight(2, ' ').Substring(0, 2));
                // Special characters are removed before the width is applied, so the 30 characters
                // counted are the cleaned text.
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["contribuinte"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
                // The column's text is used exactly as it comes, so the caller must already supply
                // the date as an 8-character string.
                _Arquivo.AppendFormat("{0}", RowDetalhe["data_pagto"].ToString().PadRight(8, '0').Substring(0, 8));
                // The amount is zero-filled on the left, so "1050" becomes "00000000001050". Any
                // separator in the text is kept as a character and counts toward the 14.
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(14, '0').Substring(0, 14));
                _Arquivo.AppendFormat("{0}", sHoraMensagemFinal.ToString().PadRight(30, ' ').Substring(0, 30));
                _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadRight(20, ' ').Substring(0, 20));
                _Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadRight(15, ' ').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", sHoraMensagemFinal.ToString().PadRight(10, ' ').Substring(0, 10));

                // AppendLine ends the record with Environment.NewLine, which makes each call
                // produce one line of the file.
                _Arquivo.AppendLine();
            }
            catch (Exception e)
            {
                // Only the message is carried forward, so callers always get a plain Exception
                // without the original type or stack trace.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// LerArquivo_Rem_Pagto_Eletronico.
        /// </summary>
        /// <param name="Arquivo"></param>
        /// <param name="tipo"></param>
        /// <returns></returns>
        public List<string> LerArquivo_Rem_Pagto_Eletronico(Stream Arquivo, int tipo)
        {
            // Scans the stream line by line and pulls an 8-character control number from each
            // supported detail segment. It joins these numbers with commas into chunks of at most
            // 8000 characters and returns the list of chunks.
            StreamReader reader = null;
            // The caller gets an empty list, not null, when the stream holds no detail lines with
            // a supported segment.
            List<string> arquivosRetorno = null;

            try
            {
                arquivosRetorno = new List<string>();

                string arquivoRetorno = string.Empty;
                // Counts the numbers in the current chunk. Its only job is to decide whether a
                // comma is needed before the next number, so it is reset whenever a chunk is
                // closed.
                int sequencial = 0;

                // Reading starts at the stream's current position; the stream is not rewound here.
                reader = new StreamReader(Arquivo);
                while (!reader.EndOfStream)
                {
                    string linha = reader.ReadLine();

                    // Offset 7 holds the record type, and only type "3" lines are examined. A line
                    // shorter than 8 characters makes Substring throw, which aborts the whole
                    // read.
                    if (linha.Substring(7, 1) == "3")
                    {
                        // Offset 13 holds the segment letter. Each segment keeps its control
                        // number at its own offset: A at 73, J at 182, N at 195 and O at 174. Any
                        // other letter adds nothing.
                        switch (linha.Substring(13, 1))
                        {
                            //TED  /  Pagamento a Fornecedores / Honorários / Salários / Pessoas Crédito conta mesmo Banco / CC / Benefício
                            case "A":
                                if (sequencial != 0)
                                    arquivoRetorno += ",";

                                // Offset 73 is also where LeituraDebitoAutomatico240 reads the
                                // control number of segment A lines.
                                arquivoRetorno += linha.Substring(73, 8);
                                sequencial++;
                                break;
                            //DARF Simples
                            case "J":
                                //Identifica o codigo 52 que e tipo DARF Simples
                                if (linha.Substring(17, 2) == "52")
                                {
                                    // This break only leaves the switch, so a code-52 J line adds
                                    // nothing and does not advance sequencial.
                                    break;
                                }
                                if (sequencial != 0)
                                    arquivoRetorno += ",";

                                arquivoRetorno += linha.Substring(182, 8);
                                sequencial++;
                                break;
                            //FGTS GRF GRRF GFIP
                            case "N":
                                if (sequencial != 0)
                                    arquivoRetorno += ",";

                                arquivoRetorno += linha.Substring(195, 8);
                                sequencial++;
                                break;
                            //IPVA
                            case "O":
                                if (sequencial != 0)
                                    arquivoRetorno += ",";

                                arquivoRetorno += linha.Substring(174, 8);
                                sequencial++;
                                break;
                        }
                    }

                    // Segmento O /  Segmento J / FGTS / IPVA
                    if (arquivoRetorno != "")
                    {
                        //Controlar 8 mil caracteres (Segundo o banco esse é o maximo suportado)
                        if (arquivoRetorno.Length > 7991)
                        {
                            arquivosRetorno.Add(arquivoRetorno);
                            arquivoRetorno = string.Empty;
                            // Resetting sequencial keeps the next chunk from starting with a
                            // comma.
                            sequencial = 0;
                        }
                    }
                }

                // Stores the last partial chunk. A chunk stored inside the loop left the builder
                // empty, so nothing is stored twice.
                if (arquivoRetorno != "")
                {
                    arquivosRetorno.Add(arquivoRetorno);
                }

                return arquivosRetorno;


            }
            catch (GoException ex)
            {
                // GoException and GoExceptionOperacional are rebuilt with the same message, so
                // callers can still tell them apart from a generic Exception.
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
            finally
            {
                // Only the local reference is cleared; the reader is not closed, so the caller's
                // stream stays open and remains the caller's to dispose.
                reader = null;
            }
        }

        /// <summary>
        /// LerArquivo_DebitoCC.
        /// </summary>
        /// <param name="Arquivo"></param>
        /// <returns></returns>
        public DataSet LerArquivo_DebitoCC(Stream Arquivo)
        {
            // Checks the first line to confirm the file is a remittance, then walks through the
            // header and detail lines of either the 150 layout (records "A" and "E") or the 240
            // layout (header type "0", segment "A"). It writes rows to DADOS and collects new
            // units and bank accounts along the way. It returns a new DataSet holding the
            // Unidades, DADOS and CtaBancarias tables.
            StreamReader reader = null;
            DataTable odtUnidades = null;
            DataTable odtCtaBancaria = null;
            DataTable odt = null;
            DataSet odsRetorno = null;

            // These flags are set by the two scans over DADOS on every kept line. They decide
            // whether the current unit or account is added to its own table.
            int iTemCondominio = 0;
            int iTemContaBancaria = 0;

            try
            {

                // This first reader is replaced before anything is read from it.
                reader = new StreamReader(Arquivo);



                odt = new DataTable();
                odtUnidades = new DataTable();
                odtCtaBancaria = new DataTable();
                odsRetorno = new DataSet();

                odtUnidades.TableName = "Unidades";
                odtCtaBancaria.TableName = "CtaBancarias";
                odt.TableName = "DADOS";

                // These locals live across lines: header values carry into every later detail row,
                // and detail values keep the previous line's data until another line overwrites
                // them. Only 150-layout "E" lines set condominio, bloco, unidade and
                // nrContaBancaria, so rows from the 240 layout keep 0, "" and 0 for them.
                int codBancoReceituado = 0;
                string nomeBancoReceituado = string.Empty;
                DateTime dataGeracaoArqBancoRec = new DateTime();
                int sequenciaArqBancoRec = 0;
                string codAgenciaDebtoBancoRec = string.Empty;
                DateTime dataVenctoLcto = new DateTime();
                string usoEmpresaBancoRec = string.Empty;
                string digContaDebto = string.Empty;
                string digAgContaDebto = string.Empty;
                decimal valorLanc = 0;
                int condominio = 0;
                string bloco = string.Empty;
                string unidade = string.Empty;
                string convenio = string.Empty;
                // No line below assigns cnpref, so every row's TpPessoa column holds the empty
                // string.
                string cnpref = string.Empty;
                string cnpjEmpresa = string.Empty;
                int nrContaBancaria = 0;
                // Turns to 1 once the first line has passed validation, so only the first line of
                // the stream is checked.
                int iCabecalhoValidado = 0;

                //Criar as colunas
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

                //Colunas das tabelas de Unidades e as Contas Bancarias
                odtUnidades.Columns.Add("condominio", System.Type.GetType("System.Int32"));
                odtUnidades.Columns.Add("bloco");
                odtUnidades.Columns.Add("unidade");
                odtCtaBancaria.Columns.Add("contabancaria", System.Type.GetType("System.Int32"));

                // Rewinding makes parsing start at the first byte whatever the caller has read
                // before. It needs a seekable stream, because setting Position on a non-seekable
                // one throws NotSupportedException.
                Arquivo.Position = 0;
                reader = new StreamReader(Arquivo);
                while (!reader.EndOfStream)
                {
                    string linha = reader.ReadLine();

                    // Reset on every line. It is set only for a 240-character line with record
                    // type "0" at offset 7 and "341" at offset 0, from the 15 characters at offset
                    // 102.
                    string nomeBancoTransmissor = "";

                    if (linha.Length == 240 && linha.Substring(7, 1) == "0" && linha.Substring(0, 3) == "341")
                    {
                        nomeBancoTransmissor = linha.Substring(102, 15).Trim();
                    }

                    // Only the first line is validated. A 150-character "A" record with "341" at
                    // offset 42 needs "1" at offset 1. A 240 header named "BANCO ITAU" needs "1"
                    // at offset 142. Anything else throws the invalid-file message. Either way the
                    // flag is then set.
                    if (iCabecalhoValidado == 0)
                    {
                        if (linha.Length == 150 && linha.Substring(0, 1) == "A" && linha.Substring(42, 3) == "341")
                        {
                            if (linha.Substring(1, 1) != "1")
                            {
                                throw new Exception("O arquivo selecionado não é um arquivo de remessa.");
                            }
                        }
                        else if (nomeBancoTransmissor == "BANCO ITAU")
                        {
                            if (linha.Substring(142, 1) != "1")
                            {
                                throw new Exception("O arquivo selecionado não é um arquivo de remessa.");
                            }
                        }
                        else
                        {
                            throw new Exception("O arquivo informado não é um arquivo válido.");
                        }
                        iCabecalhoValidado = 1;
                    }

                    //Descartar o Trailler Arquivo
                    if ((linha.Length == 150 && linha.Substring(0, 1) != "Z")
                       || (linha.Length == 240 && linha.Substring(7, 1) != "5" && linha.Substring(7, 1) != "9" && linha.Substring(8, 1) != "D"))
                    {
                        if (linha.Length == 240)
                        {
                            // 240 header: the DDMMYYYY date at offsets 143-150 is rebuilt as
                            // "YYYY/MM/DD" before Convert.ToDateTime. The 6-digit sequence comes
                            // from offset 157 and the 13-character convenio from offset 32, and
                            // both carry into later rows.
                            if (linha.Substring(7, 1) == "0")
                            {
                                codBancoReceituado = Convert.ToInt32(linha.Substring(0, 3).Trim());
                                nomeBancoReceituado = linha.Substring(102, 30).Trim();
                                string dataGeracaoArqAno = linha.Substring(147, 4).Trim();
                                string dataGeracaoArqMes = linha.Substring(145, 2).Trim();
                                string DataGeracaoArqDia = linha.Substring(143, 2).Trim();
                                dataGeracaoArqBancoRec = Convert.ToDateTime(dataGeracaoArqAno + "/" + dataGeracaoArqMes + "/" + DataGeracaoArqDia);
                                sequenciaArqBancoRec = Convert.ToInt32(linha.Substring(157, 6).Trim());
                                convenio = linha.Substring(32, 13).Trim();
                            }
                            else if (linha.Substring(13, 1) == "A")
                            {
                                // Segment A detail: the agency is at 24, the account at 36, the
                                // digit at 42, and the DDMMYYYY due date at 93, also rebuilt year
                                // first.
                                codAgenciaDebtoBancoRec = linha.Substring(24, 4).Trim();
                                digContaDebto = linha.Substring(36, 5).Trim();
                                digAgContaDebto = linha.Substring(42, 1).Trim();
                                string dataVenctoLctoAno = linha.Substring(97, 4).Trim();
                                string dataVenctoLctoMes = linha.Substring(95, 2).Trim();
                                string dataVenctoLctoDia = linha.Substring(93, 2).Trim();
                                dataVenctoLcto = Convert.ToDateTime(dataVenctoLctoAno + "/" + dataVenctoLctoMes + "/" + dataVenctoLctoDia);
                                string valorLancInteiro = linha.Substring(119, 13).Trim();
                                string valorLancDec = linha.Substring(132, 2).Trim();
                                // The 13 integer digits and 2 decimal digits are joined with ",",
                                // so "0000000001234" and "56" give 1234.56 only when the current
                                // culture uses a comma as its decimal separator.
                                valorLanc = Convert.ToDecimal(valorLancInteiro + "," + valorLancDec);
                                usoEmpresaBancoRec = linha.Substring(73, 15).Trim();
                                // Going through long drops leading zeros: "00012345678901" is
                                // stored as "12345678901". A blank or non-numeric field throws.
                                long cpfCnpj = Convert.ToInt64(linha.Substring(216, 14).Trim());
                                cnpjEmpresa = cpfCnpj.ToString();
                            }
                        }
                        else if (linha.Substring(0, 1) == "A")
                        {
                            // 150 "A" header: the bank code is at 42, a 10-character name at 45,
                            // the YYYYMMDD date at 65-72, the sequence at 73 and the convenio at
                            // 2.
                            codBancoReceituado = Convert.ToInt32(linha.Substring(42, 3).Trim());
                            nomeBancoReceituado = linha.Substring(45, 10).Trim();
                            string dataGeracaoArqAno = linha.Substring(65, 4).Trim();
                            string dataGeracaoArqMes = linha.Substring(69, 2).Trim();
                            string dataGeracaoArqDia = linha.Substring(71, 2).Trim();
                            dataGeracaoArqBancoRec = Convert.ToDateTime(dataGeracaoArqAno + "/" + dataGeracaoArqMes + "/" + dataGeracaoArqDia);
                            sequenciaArqBancoRec = Convert.ToInt32(linha.Substring(73, 6).Trim());
                            convenio = linha.Substring(2, 13).Trim();
                        }
                        else if (linha.Substring(0, 1) == "E")
                        {
                            // "E" detail: condominio takes 4 digits at offset 1, bloco 4
                            // characters at 5 and unidade 6 at 9. The YYYYMMDD due date is at 44
                            // and the amount's 13+2 digits at 52 and 65.
                            condominio = Convert.ToInt32(linha.Substring(1, 4).Trim());
                            bloco = linha.Substring(5, 4).Trim();
                            unidade = linha.Substring(9, 6).Trim();
                            codAgenciaDebtoBancoRec = linha.Substring(26, 4).Trim();
                            digContaDebto = linha.Substring(38, 5).Trim();
                            digAgContaDebto = linha.Substring(43, 1).Trim();
                            string dataVenctoLctoAno = linha.Substring(44, 4).Trim();
                            string dataVenctoLctoMes = linha.Substring(48, 2).Trim();
                            string dataVenctoLctoDia = linha.Substring(50, 2).Trim();
                            dataVenctoLcto = Convert.ToDateTime(dataVenctoLctoAno + "/" + dataVenctoLctoMes + "/" + dataVenctoLctoDia);
                            string valorLancInteiro = linha.Substring(52, 13).Trim();
                            string valorLancDec = linha.Substring(65, 2).Trim();
                            valorLanc = Convert.ToDecimal(valorLancInteiro + "," + valorLancDec);
                            usoEmpresaBancoRec = linha.Substring(69, 21).Trim();
                            long cpfCnpj = Convert.ToInt64(linha.Substring(135, 14).Trim());
                            cnpjEmpresa = cpfCnpj.ToString();
                            // A blank account field leaves nrContaBancaria with the value of the
                            // previous "E" line, or 0 if there was none.
                            if (linha.Substring(90, 4).Trim() != "")
                            {
                                nrContaBancaria = Convert.ToInt32(linha.Substring(90, 4).Trim());
                            }
                        }

                        // Compares the current account with the rows already in DADOS before the
                        // current line's row is added. The flag ends at 0 on a match or when
                        // condominio is 0, and at 1 when the last row compared differs. With DADOS
                        // still empty the loop does not run and the flag keeps its previous value.
                        foreach (DataRow ldr in odt.Rows)
                        {
                            iTemContaBancaria = 0;
                            if (condominio != 0)
                            {
                                if (nrContaBancaria == (int)ldr["contabancaria"])
                                {
                                    iTemContaBancaria = 0;
                                    break;
                                }
                                else
                                    iTemContaBancaria = 1;
                            }
                        }

                        if (iTemContaBancaria == 1)
                        {
                            // Once a row carrying this account has been added to DADOS, later
                            // lines find it in the scan, so each new account is listed in
                            // CtaBancarias only once.
                            odtCtaBancaria.Rows.Add(new object[] { nrContaBancaria });
                        }

                        // Applies the same matching to the condominio/bloco/unidade triple. Any
                        // row compared that has Condominio 0 sets bRemoverRegistro. In the 150
                        // layout that row is the "A" header row written first, so the first "E"
                        // line both records its unit and drops the header row.
                        bool bRemoverRegistro = false;
                        foreach (DataRow ldr in odt.Rows)
                        {
                            iTemCondominio = 0;

                            //No arquivo atual ja tem um registro do condominio
                            if (condominio != 0)
                            {
                                // DADOS column names are looked up case-insensitively, so
                                // "Condominio" here and "contabancaria" in the loop above both
                                // resolve to existing columns.
                                if ((condominio == (int)ldr["Condominio"]) && (bloco == ldr["Bloco"].ToString()) && (unidade == ldr["Unidade"].ToString()))
                                {
                                    iTemCondominio = 0;
                                    break;
                                }
                                else
                                {
                                    iTemCondominio = 1;
                                    if ((int)ldr["Condominio"] == 0)
                                    {
                                        bRemoverRegistro = true;
                                    }
                                }
                            }
                        }

                        // The flag is 1 only when the last row compared did not match, so a unit
                        // already present in DADOS is not listed again.
                        if (iTemCondominio == 1)
                        {
                            odtUnidades.Rows.Add(new object[] { condominio, bloco, unidade });
                        }

                        if (bRemoverRegistro)
                        {
                            // Removes whatever row sits at index 0. With the header row added
                            // first, that is the Condominio 0 row. Removal happens before the
                            // current row is added, so the new row is never the one removed.
                            odt.Rows.Remove(odt.Rows[0]);
                        }

                        // In the 240 layout, a row is written only for segment A lines once
                        // usoEmpresaBancoRec is set, so headers and other segments add nothing. In the 150
                        // layout every kept line is written, the "A" header included.
                        if (linha.Length == 240 && usoEmpresaBancoRec != "" && linha.Substring(7, 1) != "0" && linha.Substring(13, 1) == "A")
                        {
                            //Gravar no DataTable
                            odt.Rows.Add(new object[] { codBancoReceituado,
                                                        nomeBancoReceituado,
                                                        dataGeracaoArqBancoRec,
                                                        sequenciaArqBancoRec,
                                                        codAgenciaDebtoBancoRec,
                                                        dataVenctoLcto,
                                                        usoEmpresaBancoRec,
                                                        digContaDebto,
                                                        digAgContaDebto,
                                                        valorLanc,
                                                        condominio,
                                                        bloco,
                                                        unidade,
                                                        convenio,
                                                        cnpref,
                                                        cnpjEmpresa,
                                                        nrContaBancaria });
                        }
                        else if (linha.Length != 240)
                        {
                            //Gravar no DataTable
                            odt.Rows.Add(new object[] { codBancoReceituado,
                                                        nomeBancoReceituado,
                                                        dataGeracaoArqBancoRec,
                                                        sequenciaArqBancoRec,
                                                        codAgenciaDebtoBancoRec,
                                                        dataVenctoLcto,
                                                        usoEmpresaBancoRec,
                                                        digContaDebto,
                                                        digAgContaDebto,
                                                        valorLanc,
                                                        condominio,
                                                        bloco,
                                                        unidade,
                                                        convenio,
                                                        cnpref,
                                                        cnpjEmpresa,
                                                        nrContaBancaria });
                        }
                    }
                }

                // The tables are added in the order Unidades, DADOS, CtaBancarias; callers can
                // also find them by these names.
                odsRetorno.Tables.Add(odtUnidades);
                odsRetorno.Tables.Add(odt);
                odsRetorno.Tables.Add(odtCtaBancaria);

                return odsRetorno;
            }
            catch (Exception e)
            {
                // Validation messages reach the caller with their text unchanged, wrapped in a
                // plain Exception.
                throw new Exception(e.Message);
            }
            finally
            {
                // Closing the StreamReader also closes the caller's stream. The returned DataSet
                // was captured before this block ran, so setting the locals to null does not
                // affect what the caller receives.
                reader.Close();
                reader.Dispose();
                odt = null;
                odtUnidades = null;
                odtCtaBancaria = null;
                odsRetorno = null;
            }
        }

        #region Arquivo Retorno Cobranca

        /// <summary>
        /// Realiza a leitura de arquivos de retorno de cobrança de acordo com o Layout estabelecido pelo banco
        /// Itaú.
        /// Utilizado para efetuar baixa de títulos na Telmerix.
        /// </summary>
        /// <param name="oArquivo">arquivo retorno de cobrança.</param>
        /// <returns>DataSet com informações sobre as transações realizadas no arquivo.</returns>

        public DataSet LerRetornoCobranca(StringBuilder oArquivo)
        {
            try
            {
                // Only the 400 layout is parsed here. With any other _Tamanho_Linha the shared
                // _odsBaixa is returned without being filled.
                if (_Tamanho_Linha == 400)
                {
                    // The reader fills the tables of the shared _odsBaixa in place, so this method
                    // returns that same instance.
                    LeituraRetornoCobranca400(oArquivo, ref _odsBaixa);
                }

                return _odsBaixa;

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
            finally
            {
                if (_odsBaixa != null) { _odsBaixa.Dispose(); }
            }
        }

        /// <summary>
        /// LerDebitoAutomatico
        /// </summary>
        /// <param name="oArquivo"></param>
        /// <returns></returns>
        public DataSet LerDebitoAutomatico(StringBuilder oArquivo)
        {
            // Picks the reader by line width: 150 goes to LeituraDebitoAutomatico150 and 240 to
            // LeituraDebitoAutomatico240. Any other width returns _odsBaixa as it is.
            try
            {
                //Se for lote 150
                if (_Tamanho_Linha == 150)
                {
                    // Both readers fill Recibos, Titulos and Resumo in _odsBaixa and then call
                    // Gravar_Totais_Transacao_Debito_Automatico.
                    LeituraDebitoAutomatico150(oArquivo, ref _odsBaixa);
                }
                else
                    if (_Tamanho_Linha == 240) //Se for lote 240
                {
                    LeituraDebitoAutomatico240(oArquivo, ref _odsBaixa);
                }

                return _odsBaixa;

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
            finally
            {
                if (_odsBaixa != null)
                {
                    _odsBaixa.Dispose();
                }
            }
        }

        /// <summary>
        /// Realiza a leitura de arquivos de retorno de cobrança de acordo com o Layout estabelecido pelo banco
        /// Itaú 240 posições.
        /// Utilizado para efetuar baixa de títulos na Telmerix.
        /// </summary>
        /// <param name="odrRetorno">arquivo retorno de cobrança.</param>
        /// <returns>DataSet com informações sobre as transações realizadas no arquivo.</returns>

        public DataSet LerRetornoCobranca(DataRow[] odrRetorno)
        {
            // Builds the same tables and totals as LeituraRetornoCobranca400, but from rows
            // already split into named columns. Amounts are used as decimal values, with no
            // division by 100.
            string sCodRegTitulo,
                   sCarteira,
                   sNossoNumero,
                   sContaEmpresa;

            decimal nValorTitulo = 0,
                   nValorDesconto = 0,
                   nValorAbatimento = 0,
                   nValorJuros = 0,
                   nValorTarifa = 0,
                   nValorTituloTransacao = 0;

            DateTime dDataPagto,
                   dDataCredito;

            int nReceita = 0,
                nTransacoes = 0,
                nVencidos = 0,
                nBaixas = 0,
                nEntradas = 0,
                nSequencia = 0;

            decimal nValorTitulosVencidos = 0,
                   nValorTitulosBaixados = 0,
                   nValorTarifas = 0;

            // _odsBaixa must already hold the transacao, Resumo and Titulos tables. They are
            // fetched before the try block, so a failure here is not rewrapped by the catch below.
            DataTable odtTransacoes = _odsBaixa.Tables["transacao"],
                    odtResumo = _odsBaixa.Tables["Resumo"],
                    odtTitulos = _odsBaixa.Tables["Titulos"];

            // Starts a fresh accumulator for Totaliza_Transacoes; Gravar_Totais_Transacao writes
            // it out at the end.
            _ResProc = new SortedList<string, TransacoesRetornoCobranca>();

            try
            {

                foreach (DataRow ldr in odrRetorno)
                {
                    // Counts every row, whatever its code, and becomes the record count in the
                    // Resumo row.
                    nSequencia++;

                    // Reset for each row. Discount, rebate and interest are reset only in the "06"
                    // branch, because only that branch reads them.
                    nReceita = 0;
                    nValorTitulo = 0;
                    nValorTarifa = 0;
                    nBaixas = 0;

                    sCodRegTitulo = ldr["identificacao"].ToString();
                    // TryParse uses the current culture and leaves 0 when the text does not parse,
                    // so a missing amount counts as zero instead of failing.
                    decimal.TryParse(ldr["valor_titulo"].ToString(), out nValorTitulo);
                    decimal.TryParse(ldr["valor_tarifa"].ToString(), out nValorTarifa);
                    sCarteira = ldr["nr_carteira"].ToString();

                    // Carteira "109" gives receita 41; every other carteira gives 2.
                    if (sCarteira == "109")
                    {
                        nReceita = 41;
                    }
                    else
                    {
                        nReceita = 2;
                    }

                    //Pegar o controle do tributo quando a carteira for do itau agora que ela usa seu proprio controle
                    if (sCarteira == "112")
                    {
                        // For carteira 112 the control number comes from numeroDocumento. If that
                        // is empty or not numeric, TryParse leaves 0 and the check below falls
                        // back to nr_boleto.
                        int.TryParse(ldr["numeroDocumento"].ToString(), out nBaixas);
                    }

                    if (nBaixas == 0)
                    {
                        int.TryParse(ldr["nr_boleto"].ToString(), out nBaixas);
                    }


                    // The nosso número is zero-filled to 8 characters: "1234" becomes "00001234".
                    // Longer values are kept whole.
                    sNossoNumero = ldr["nr_boleto"].ToString().Trim().PadLeft(8, '0');

                    // Tariffs are summed for every row, not only for settled ones.
                    nValorTarifas += nValorTarifa;

                    switch (sCodRegTitulo)
                    {
                        // Code "02" is counted in nVencidos and its value summed. Its Titulos row
                        // carries the nosso número only for carteira 112 and null for the others.
                        case "02":

                            nVencidos++;
                            nValorTitulosVencidos += nValorTitulo;

                            if (sCarteira == "112")
                            {
                                odtTitulos.Rows.Add(new object[] {
                                    null,
                                    nBaixas,
                                    sNossoNumero,
                                    nReceita });
                            }
                            else
                            {
                                odtTitulos.Rows.Add(new object[] {
                                    null,
                                    nBaixas,
                                    null,
                                    nReceita });
                            }

                            break;

                        // Code "03" increments nEntradas, which lands in the Resumo slot where the
                        // 400 reader puts its rejection count. Each of the five motivo columns
                        // goes to Grava_Rejeicao when a control number was found.
                        case "03":

                            nEntradas++;

                            if (nBaixas != 0)
                            {
                                Grava_Rejeicao(nBaixas, ldr["motivo1"].ToString());
                                Grava_Rejeicao(nBaixas, ldr["motivo2"].ToString());
                                Grava_Rejeicao(nBaixas, ldr["motivo3"].ToString());
                                Grava_Rejeicao(nBaixas, ldr["motivo4"].ToString());
                                Grava_Rejeicao(nBaixas, ldr["motivo5"].ToString());
                            }

                            break;

                        case "06":

                            // The transaction row carries the control number found above, so
                            // the paid title can be matched for settlement.
                            nValorTitulo = 0;
                            nValorDesconto = 0;
                            nValorAbatimento = 0;
                            nValorJuros = 0;

                            //VALOR DO TITULO
                            decimal.TryParse(ldr["valor_titulo"].ToString(), out nValorTitulo);
                            //VALOR DESCONTO CONCEDIDO
                            decimal.TryParse(ldr["valor_Desconto"].ToString(), out nValorDesconto);
                            //VALOR ABATIMENTO CONCEDIDO
                            decimal.TryParse(ldr["valor_abatimento"].ToString(), out nValorAbatimento);
                            //VALOR JUROS MORA
                            decimal.TryParse(ldr["Valor_Juros"].ToString(), out nValorJuros);

                            // A DBNull date makes Convert.ToDateTime throw, which aborts the whole
                            // call through the catch below.
                            dDataPagto = Convert.ToDateTime(ldr["data_pagamento"]);
                            dDataCredito = Convert.ToDateTime(ldr["data_credito"]);

                            // The account and its digit are joined as text: "12345" and "6" give
                            // "123456".
                            sContaEmpresa = ldr["conta"].ToString() + ldr["conta_digito"].ToString();

                            // The values must follow the column order of the transacao table, with
                            // receita, nosso número and control number first and the dates after
                            // the amounts.
                            odtTransacoes.Rows.Add(new object[] {
                            null,
                            null,    
                            nReceita,
                            sNossoNumero,
                            nBaixas,
                            nValorTitulo,
                            nValorDesconto,
                            nValorAbatimento,
                            nValorJuros,
                            nValorTarifa,
                            dDataPagto,
                            dDataCredito,
                            sContaEmpresa,
                            null
                            });

                            nTransacoes++;

                            // Adds the net amount paid, for example 100 + 2 - 5 - 0 = 97.
                            nValorTitulosBaixados += nValorTitulo + nValorJuros - nValorDesconto - nValorAbatimento;

                            break;
                    }

                    // Code "06" passes the net amount to Totaliza_Transacoes; every other code
                    // passes the title value.
                    if (sCodRegTitulo == "06")
                    {
                        nValorTituloTransacao = nValorTitulo + nValorJuros - nValorDesconto - nValorAbatimento;
                    }
                    else
                    {
                        nValorTituloTransacao = nValorTitulo;
                    }
                    Totaliza_Transacoes(sCodRegTitulo, nValorTituloTransacao);
                }

                // The Resumo values must follow that table's column order. The trailing nulls fill
                // its last three columns.
                odtResumo.Rows.Add(new object[] {
                    null,
                    null,
                    _Data_Arquivo,
                    _Data_Credito,
                    nSequencia,
                    nVencidos,
                    nValorTitulosVencidos,
                    nTransacoes,
                    nValorTitulosBaixados,
                    nEntradas,
                    nValorTarifas,
                    _Codigo_Banco + " - " + this.Nome_Banco,
                    null,null,null
                });

                // Writes the _ResProc totals into the DataSet. AcceptChanges then marks every
                // added row Unchanged, so later calls to GetChanges will not return them.
                Gravar_Totais_Transacao(ref _odsBaixa);

                _odsBaixa.AcceptChanges();

                return _odsBaixa;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region Métodos auxiliares Retorno Cobrança

        private void LeituraRetornoCobranca400(StringBuilder oArquivo, ref DataSet oDs)
        {
            // oDs must hold the transacao, Resumo and Titulos tables. Rows added here go straight
            // into the caller's DataSet.
            DataTable odtTransacoes = oDs.Tables["transacao"],
                      odtResumo = oDs.Tables["Resumo"],
                      odtTitulos = oDs.Tables["Titulos"];

            DataTable odtBaixas = oDs.Tables["Baixas_Rejeitadas"],
            odtEntradaConfirmada = oDs.Tables["EntradaConfirmadaAnalitica"];

            string sRegistro,
                   sCodRegTitulo,
                   sCarteira,
                   sMotivos,
                   sMotivo,
                   sNossoNumero,
                   sAgBenef,
                   sContBenef;

            // Amounts in the file are whole cents and are divided by 100 where they are used:
            // "0000000012345" parses to 12345 and is used as 123.45.
            decimal nValorTitulo = 0,
                    nValorDesconto = 0,
                    nValorAbatimento = 0,
                    nValorJuros = 0,
                    nValorTarifa = 0,
                    nValorTituloTransacao = 0;

            // nBaixas is the control number that every helper call receives. It is reset for each
            // detail line and then set according to the code and carteira.
            int nLinhas = 0, // linhas processadas
                nReceita = 0, //cod receita 41 ou 2
                nVencidos = 0, // qt vencidos 
                nEntradas = 0, //qt entradas
                nTransacoes = 0, //qt baixas
                nRejeicoes = 0, //qt rejeicoes
                nBaixas = 0; // numero controle para baixa

            decimal nValorTitulosVencidos = 0,
                    nValorTitulosEntradaConfirmada = 0,
                    nValorTitulosBaixados = 0,
                    nValorTarifas = 0;

            // A fresh accumulator, so totals from an earlier file are not carried over.
            _ResProc = new SortedList<string, TransacoesRetornoCobranca>();

            try
            {
                StringReader reader = new StringReader(oArquivo.ToString());

                while ((sRegistro = reader.ReadLine()) != null)
                {
                    nLinhas++;

                    // The first line shorter than 400 characters stops reading, so nothing after
                    // it is processed, even full-length lines.
                    if (sRegistro.Length < 400)
                    {
                        break;
                    }

                    // Only lines starting with "1" are treated as details; every other full-length
                    // line is skipped.
                    if (sRegistro.Substring(0, 1) == "1")
                    {
                        // Counts every detail line whatever its code. The count ends up first in
                        // the Resumo row's counts.
                        nEntradas++;
                        nBaixas = 0;

                        nValorTitulo = 0;
                        nValorDesconto = 0;
                        nValorAbatimento = 0;
                        nValorJuros = 0;
                        nValorTarifa = 0;
                        nValorTitulosEntradaConfirmada = 0;

                        nReceita = 0;

                        // The occurrence code sits at offset 108 and chooses the branch below.
                        sCodRegTitulo = sRegistro.Substring(108, 2);

                        decimal.TryParse(sRegistro.Substring(152, 13), out nValorTitulo);
                        decimal.TryParse(sRegistro.Substring(175, 13), out nValorTarifa);
                        sCarteira = sRegistro.Substring(82, 3);

                        if (sCarteira == "109")
                        {
                            nReceita = 41;
                        }
                        else
                        {
                            nReceita = 2;
                        }

                        // Tariffs, in cents, are converted and summed for every detail line.
                        nValorTarifas += nValorTarifa / 100;

                        switch (sCodRegTitulo)
                        {
                            case "02":

                                nVencidos++;
                                nValorTitulosVencidos += nValorTitulo / 100;

                                if (sCarteira == "112")
                                {
                                    // For carteira 112 the control number is the 10 digits at
                                    // offset 116, and Convert.ToInt32 throws if they are not
                                    // numeric. Other carteiras use the 8 digits at offset 62 and
                                    // have no nosso número.
                                    nBaixas = Convert.ToInt32(sRegistro.Substring(116, 10));
                                    sNossoNumero = sRegistro.Substring(62, 8);
                                }
                                else
                                {
                                    nBaixas = Convert.ToInt32(sRegistro.Substring(62, 8));
                                    sNossoNumero = null;
                                }

                                odtTitulos.Rows.Add(new object[] {
                                    null,
                                    nBaixas,
                                    sNossoNumero,
                                    nReceita });

                                // Only a positive title value is passed on; otherwise the amount
                                // reset at the start of the line, 0, is passed.
                                if (nValorTitulo > 0)
                                {
                                    nValorTitulosEntradaConfirmada = nValorTitulo / 100;
                                }


                                Entrada_ConfirmadaAnalitica(nBaixas, sCodRegTitulo, nValorTitulosEntradaConfirmada);

                                break;
                            case "03":
                                nRejeicoes++;

                                // The 8 characters at offset 377 hold four 2-character reasons:
                                // "01020300" is passed on as "01", "02", "03" and "00", each with
                                // the control number read from offset 118.
                                sMotivos = sRegistro.Substring(377, 8);

                                // TryParse leaves 0 when offset 118 is not numeric, and the
                                // reasons are still recorded under control number 0.
                                int.TryParse(sRegistro.Substring(118, 8), out nBaixas);

                                for (int i = 0; i < 8; i = i + 2)
                                {
                                    sMotivo = sMotivos.Substring(i, 2);

                                    Grava_Rejeicao(nBaixas, sMotivo);

                                }

                                break;
                            case "06":

                                // The control number comes from offset 118 for carteira 112 and
                                // from offset 62 otherwise. The nosso número is taken from offset
                                // 62 in both cases.
                                if (sCarteira == "112")
                                {
                                    int.TryParse(sRegistro.Substring(118, 8), out nBaixas);
                                    sNossoNumero = sRegistro.Substring(62, 8);
                                }
                                else
                                {
                                    int.TryParse(sRegistro.Substring(62, 8), out nBaixas);
                                    sNossoNumero = sRegistro.Substring(62, 8);
                                }

                                decimal.TryParse(sRegistro.Substring(152, 13), out nValorTitulo);
                                decimal.TryParse(sRegistro.Substring(227, 13), out nValorDesconto);
                                decimal.TryParse(sRegistro.Substring(240, 13), out nValorAbatimento);
                                decimal.TryParse(sRegistro.Substring(266, 13), out nValorJuros);

                                // DDMMYY at offset 110 becomes "DD/MM/20YY", which
                                // Convert.ToDateTime reads with the current culture. The culture
                                // must therefore read day first, and every year is placed in the
                                // 2000s.
                                DateTime dDataOcorrencia = Convert.ToDateTime(sRegistro.Substring(110, 2)
                                                                            + "/" + sRegistro.Substring(112, 2)
                                                                            + "/20" + sRegistro.Substring(114, 2));

                                DateTime dDataCredit;
                                // A blank credit date at offset 295 falls back to the
                                // _Data_Credito of the whole file.
                                if (sRegistro.Substring(295, 2).Trim() != "")
                                {
                                    dDataCredit = Convert.ToDateTime(sRegistro.Substring(295, 2)
                                                                                + "/" + sRegistro.Substring(297, 2)
                                                                                + "/20" + sRegistro.Substring(299, 2));
                                }
                                else
                                {
                                    dDataCredit = _Data_Credito;
                                }

                                // The agency is the 4 characters at offset 17 and the account the
                                // 6 at offset 23.
                                sAgBenef = sRegistro.Substring(17, 4);
                                sContBenef = sRegistro.Substring(23, 6);
                                sCarteira = sRegistro.Substring(82, 3);

                                // The 15 values follow the transacao column order. All amounts are
                                // divided by 100 here.
                                odtTransacoes.Rows.Add(new object[] {
                                    null,
                                    null,    
                                    nReceita,
                                    sNossoNumero,
                                    nBaixas,
                                    nValorTitulo / 100,
                                    nValorDesconto / 100,
                                    nValorAbatimento / 100,
                                    nValorJuros / 100,
                                    nValorTarifa / 100,
                                    dDataOcorrencia,
                                    dDataCredit,
                                    sContBenef,
                                    null,
                                    sAgBenef
                                    });

                                nTransacoes++;
                                // A worked case: (10000 + 200 - 500 - 0) / 100 adds 97.00 to the
                                // settled total.
                                nValorTitulosBaixados += (nValorTitulo + nValorJuros - nValorDesconto - nValorAbatimento) / 100;

                                break;

                            default:
                                // Any other code only sets the control number, which the call
                                // below uses.
                                if (sCarteira == "112")
                                {
                                    int.TryParse(sRegistro.Substring(118, 8), out nBaixas);
                                }
                                else
                                {
                                    int.TryParse(sRegistro.Substring(62, 8), out nBaixas);
                                }

                                break;
                        }

                        // Every code except "03" is passed to Baixa_Rejeitada_Recibos together
                        // with its control number.
                        if (sCodRegTitulo != "03")
                        {
                            Baixa_Rejeitada_Recibos(nBaixas, sCodRegTitulo);
                        }

                        if (sCodRegTitulo == "06")
                        {
                            // Code "06" is totalled at its net value, for example (10000 + 200 -
                            // 500) / 100 = 97.00. Other codes use the title value alone.
                            nValorTituloTransacao = (nValorTitulo + nValorJuros - nValorDesconto - nValorAbatimento) / 100;
                        }
                        else
                        {
                            nValorTituloTransacao = nValorTitulo / 100;
                        }

                        Totaliza_Transacoes(sCodRegTitulo, nValorTituloTransacao);

                    }

                }

                // Column order matches the Resumo table. The rejection count takes the slot that
                // the DataRow reader fills with nEntradas.
                odtResumo.Rows.Add(new object[] {
                    null,
                    null,
                    _Data_Arquivo,
                    _Data_Credito,
                    nEntradas,
                    nVencidos,
                    nValorTitulosVencidos,
                    nTransacoes,
                    nValorTitulosBaixados,
                    nRejeicoes,
                    nValorTarifas,
                    _Codigo_Banco + " - " + this.Nome_Banco,
                    null,null,null
                });

                Gravar_Totais_Transacao(ref oDs);
                // Marks every added row Unchanged, as the DataRow reader does.
                oDs.AcceptChanges();

            }
            catch (Exception ex)
            {
                // The line count includes the line that failed, so it points at the record that
                // caused the error.
                throw new Exception(ex.Message + " Linhas Processadas : " + nLinhas.ToString());
            }
        }

        /// <summary>
        /// LeituraDebitoAutomatico150
        /// </summary>
        /// <param name="oArquivo"></param>
        /// <param name="oDs"></param>
        private void LeituraDebitoAutomatico150(StringBuilder oArquivo, ref DataSet oDs)
        {
            // Reads "F" records and skips any repeat of a control-number/code pair. Codes "00" and
            // "31" go to Recibos, "BD" and "AT" to Titulos, and every other code is recorded as a
            // rejection. It then writes the counts and sums to Resumo and flushes the per-code
            // totals.
            string sRegistro = string.Empty;
            string sCodOco = string.Empty;
            // sNumeroBp and sNossoNumero are never assigned below, so the rows they feed get the
            // empty string.
            string sNumeroBp = string.Empty;
            decimal nValorPago = 0;
            decimal nValorRemessa = 0;
            decimal nValorTitulo = 0;
            DateTime dDataPagto;
            int nLinhas = 0; // linhas processadas
            int nBaixas = 0; // numero controle para baixa
            string sMotivoArq = string.Empty;
            int nRec = 0; // seq recibos
            int nSeqRec = 0; // seq titulos adesão
            int nTrans = 0; // seq titulos pagos
            int nRej = 0; // seq titulos rejeitados
            string sMotivoRejeicao = string.Empty;
            string sNossoNumero = string.Empty;
            // These three comma-separated strings act as sets: pairs already handled, control
            // numbers already counted in nRec, and control numbers already counted as rejected.
            // The counters beside them only decide whether a comma is needed.
            string sMotivoArqRegprocessado = string.Empty;
            string sNumeroBpRegistroProcessado = string.Empty;
            string sNossoNumeroRegprocessado = string.Empty;
            int nSequencialRegprocessado = 0;
            int nSeqRegprocessado = 0;
            int nBaixasRegprocessado = 0;
            decimal nValorAdesoes = 0;
            decimal nValorPagos = 0;

            DataTable odtRecibos = oDs.Tables["Recibos"],
                      odtResumo = oDs.Tables["Resumo"],
                      odtTitulos = oDs.Tables["Titulos"];

            // A fresh accumulator for Totaliza_Transacoes_Debito_Automatico.
            _ResProc = new SortedList<string, TransacoesRetornoCobranca>();

            try
            {
                StringReader reader = new StringReader(oArquivo.ToString());

                while ((sRegistro = reader.ReadLine()) != null)
                {
                    nLinhas++;

                    // The first line shorter than 150 characters stops reading altogether.
                    if (sRegistro.Length < 150)
                    {
                        break;
                    }

                    // Only lines starting with "F" are processed; all other records are ignored.
                    if (sRegistro.Substring(0, 1) == "F")
                    {
                        nBaixas = 0;

                        nValorPago = 0;
                        nValorRemessa = 0;
                        sMotivoArq = "";

                        // The control number is the 8 digits at offset 69. A non-numeric value
                        // throws and aborts the file, with the line count added to the message.
                        nBaixas = Convert.ToInt32(sRegistro.Substring(69, 8));
                        // Both amounts are 12 digits of cents. The YYYYMMDD date at offset 44 is
                        // rebuilt as "DD/MM/YYYY". If TryParse fails, the date is left at
                        // DateTime.MinValue.
                        decimal.TryParse(sRegistro.Substring(55, 12), out nValorPago);
                        decimal.TryParse(sRegistro.Substring(95, 12), out nValorRemessa);
                        DateTime.TryParse((sRegistro.Substring(50, 2) + "/" + sRegistro.Substring(48, 2) + "/" + sRegistro.Substring(44, 4)), out dDataPagto);
                        sCodOco = sRegistro.Substring(67, 2);

                        // The key joins the control number and the code, for example
                        // "00001234-00". Every key is exactly 11 characters with no comma inside,
                        // so the Contains check below matches only a whole earlier key.
                        sMotivoArq = sRegistro.Substring(69, 8).Trim().PadLeft(8, '0').Substring(0, 8) + "-" + sRegistro.Substring(67, 2);


                        // A line whose control number and code have both been seen before is
                        // skipped entirely: no counters, no rows and no totals.
                        if (!sMotivoArqRegprocessado.Contains(sMotivoArq.ToString()))
                        {
                            // The commas added on both sides make the match exact, so 123 is not
                            // found inside 1234. nRec therefore counts distinct control numbers,
                            // and one number seen with two codes is counted once.
                            if (!("," + sNossoNumeroRegprocessado + ",").Contains("," + nBaixas.ToString() + ","))
                            {
                                //adicionar sequencia de recibos do arquivo
                                nRec++;
                            }

                            if (sCodOco == "00" || sCodOco == "31")
                            {
                                //adicionar sequencia de recibos baixados
                                nTrans++;
                                // Paid value and remessa value are summed: 000000015000 plus
                                // 000000000000 adds 150.00. The Recibos row stores only the paid
                                // part.
                                nValorPagos += (nValorPago + nValorRemessa) / 100;

                                // nRec serves as the receipt sequence, so two codes for the same
                                // control number share one sequence value.
                                odtRecibos.Rows.Add(new object[] {
                                    null,
                                    nRec,
                                    nBaixas,
                                    nValorPago / 100,
                                    dDataPagto,
                                    sNumeroBp});
                            }
                            else if (sCodOco == "BD" || sCodOco == "AT")
                            {
                                //adicionar sequencia de adesões
                                nSeqRec++;
                                // Adesões are summed from the paid field only.
                                nValorAdesoes += nValorPago / 100;
                                odtTitulos.Rows.Add(new object[] {
                                        null,
                                        nBaixas,
                                        sNossoNumero});
                            }
                            else
                            {
                                // A control number is counted in nRej only once, but every
                                // distinct pair is still passed to
                                // Grava_Rejeicao_Debito_Automatico. Two reject codes for one
                                // number therefore give two entries and one count.
                                if (!("," + sNumeroBpRegistroProcessado + ",").Contains("," + nBaixas.ToString() + ","))
                                {
                                    //adicionar sequencia de rejeitados
                                    nRej++;
                                }

                                sMotivoRejeicao = sCodOco;

                                Grava_Rejeicao_Debito_Automatico(nBaixas, sMotivoRejeicao);

                                if (nBaixasRegprocessado != 0)
                                {
                                    sNumeroBpRegistroProcessado += ",";
                                }

                                sNumeroBpRegistroProcessado += nBaixas.ToString();
                                nBaixasRegprocessado++;
                            }

                            //totaliza a soma das transacoes
                            if (sCodOco == "00" || sCodOco == "31")
                            {
                                // Per-code totals mirror the branches above: paid codes include
                                // the remessa value, all others use the paid value alone.
                                nValorTitulo = (nValorPago + nValorRemessa) / 100;
                            }
                            else
                            {
                                nValorTitulo = nValorPago / 100;
                            }

                            Totaliza_Transacoes_Debito_Automatico(sCodOco, nValorTitulo);


                            if (nSequencialRegprocessado != 0)
                            {
                                sMotivoArqRegprocessado += ",";
                            }
                            // Records the pair so a later duplicate line is skipped.
                            sMotivoArqRegprocessado += sMotivoArq;
                            nSequencialRegprocessado++;

                            if (nSeqRegprocessado != 0)
                            {
                                sNossoNumeroRegprocessado += ","; 
                            }

                            // Records the control number so later codes for it are not counted in
                            // nRec again.
                            sNossoNumeroRegprocessado += nBaixas.ToString();
                            nSeqRegprocessado++;

                        }
                    }
                }

                // The Resumo row holds receipts, adesões with their value, paid items with their
                // value, and rejections. The tariff slot is null.
                odtResumo.Rows.Add(new object[] {
                    null,
                    null,
                    _Data_Arquivo,
                    _Data_Credito,
                    nRec,
                    nSeqRec,
                    nValorAdesoes,
                    nTrans,
                    nValorPagos,
                    nRej,
                    null,
                    _Codigo_Banco + " - " + this.Nome_Banco,
                    null,null,null
                });

                // No AcceptChanges follows here, so the rows added by this reader stay in the
                // Added state.
                Gravar_Totais_Transacao_Debito_Automatico(ref oDs);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + " Linhas Processadas : " + nLinhas.ToString());
            }
        }

        /// <summary>
        /// LeituraDebitoAutomatico240
        /// </summary>
        /// <param name="oArquivo"></param>
        /// <param name="oDs"></param>
        private void LeituraDebitoAutomatico240(StringBuilder oArquivo, ref DataSet oDs)
        {
            // Follows the same pattern as the 150 reader, applied to segment "A" lines of the 240
            // layout. Only "00" counts as paid and only "BD" as adesão.
            string sRegistro = string.Empty;
            string sCodOco = string.Empty;
            string sNumeroBp = string.Empty;
            decimal nValorPago = 0;
            decimal nValorRemessa = 0;
            decimal nValorTitulo = 0;
            DateTime dDataPagto;
            int nLinhas = 0; // linhas processadas
            int nBaixas = 0; // numero controle para baixa
            string sMotivoArq = string.Empty;
            int nRec = 0; // seq recibos
            int nSeqRec = 0; // seq titulos adesão
            int nTrans = 0; // seq titulos pagos
            int nRej = 0; // seq titulos rejeitados
            string sMotivoRejeicao = string.Empty;
            string sNossoNumero = string.Empty;
            string sMotivoArqRegprocessado = string.Empty;
            string sNumeroBpRegistroProcessado = string.Empty;
            string sNossoNumeroRegprocessado = string.Empty;
            int nSequencialRegprocessado = 0;
            int nSeqRegprocessado = 0;
            int nBaixasRegprocessado = 0;
            decimal nValorAdesoes = 0;
            decimal nValorPagos = 0;

            DataTable odtRecibos = oDs.Tables["Recibos"],
                      odtResumo = oDs.Tables["Resumo"],
                      odtTitulos = oDs.Tables["Titulos"];

            // A fresh accumulator for this file's per-code totals.
            _ResProc = new SortedList<string, TransacoesRetornoCobranca>();

            try
            {
                StringReader reader = new StringReader(oArquivo.ToString());

                while ((sRegistro = reader.ReadLine()) != null)
                {
                    nLinhas++;

                    // The first line shorter than 240 characters ends reading.
                    if (sRegistro.Length < 240)
                    {
                        break;
                    }

                    // Any full-length line with "A" at offset 13 is treated as a detail, whatever
                    // its record type at offset 7.
                    if (sRegistro.Substring(13, 1) == "A")
                    {
                        nBaixas = 0;

                        nValorPago = 0;
                        nValorRemessa = 0;
                        sMotivoArq = "";

                        // The control number is the 8 digits at offset 73, the same field
                        // LerArquivo_Rem_Pagto_Eletronico collects. A non-numeric value throws.
                        nBaixas = Convert.ToInt32(sRegistro.Substring(73, 8));
                        // The paid amount is 15 digits of cents at offset 162. No remessa value is
                        // read here, so nValorRemessa stays 0 in every sum below.
                        decimal.TryParse(sRegistro.Substring(162, 15), out nValorPago);
                        // The DDMMYYYY date at offset 154 becomes "DD/MM/YYYY". If TryParse fails,
                        // the date is left at DateTime.MinValue.
                        DateTime.TryParse((sRegistro.Substring(154, 2) + "/" + sRegistro.Substring(156, 2) + "/" + sRegistro.Substring(158, 4)), out dDataPagto);
                        // The occurrence code is the 2 characters at offset 230, read from the
                        // same line as the control number.
                        sCodOco = sRegistro.Substring(230, 2);

                        // The key has the same 11-character shape as in the 150 reader, for
                        // example "00001234-00", so Contains matches only a whole earlier key.
                        sMotivoArq = sRegistro.Substring(73, 8).Trim().PadLeft(8, '0').Substring(0, 8) + "-" + sRegistro.Substring(230, 2);


                        if (!sMotivoArqRegprocessado.Contains(sMotivoArq.ToString()))
                        {
                            // nRec counts distinct control numbers; the commas keep 123 from
                            // matching 1234.
                            if (!("," + sNossoNumeroRegprocessado + ",").Contains("," + nBaixas.ToString() + ","))
                            {
                                //adicionar sequencia de recibos do arquivo
                                nRec++;
                            }

                            // Only "00" is treated as paid here. "31" falls through to the
                            // rejection branch.
                            if (sCodOco == "00")
                            {
                                //adicionar sequencia de recibos baixados
                                nTrans++;
                                // With nValorRemessa always 0, this adds just the paid amount:
                                // 000000000015000 adds 150.00.
                                nValorPagos += (nValorPago + nValorRemessa) / 100;

                                odtRecibos.Rows.Add(new object[] {
                                    null,
                                    nRec,
                                    nBaixas,
                                    nValorPago / 100,
                                    dDataPagto,
                                    sNumeroBp});
                            }
                            else if (sCodOco == "BD")
                            {
                                //adicionar sequencia de adesões
                                nSeqRec++;
                                nValorAdesoes += nValorPago / 100;
                                odtTitulos.Rows.Add(new object[] {
                                        null,
                                        nBaixas,
                                        sNossoNumero});
                            }
                            else
                            {
                                // Each control number is counted once as rejected, while every
                                // distinct pair is still passed to
                                // Grava_Rejeicao_Debito_Automatico.
                                if (!("," + sNumeroBpRegistroProcessado + ",").Contains("," + nBaixas.ToString() + ","))
                                {
                                    //adicionar sequencia de rejeitados
                                    nRej++;
                                }

                                sMotivoRejeicao = sCodOco;

                                Grava_Rejeicao_Debito_Automatico(nBaixas, sMotivoRejeicao);

                                if (nBaixasRegprocessado != 0)
                                {
                                    sNumeroBpRegistroProcessado += ",";
                                }

                                sNumeroBpRegistroProcessado += nBaixas.ToString();
                                nBaixasRegprocessado++;
                            }

                            //totaliza a soma das transacoes
                            if (sCodOco == "00")
                            {
                                // Both branches give the same value here, because nValorRemessa is
                                // 0.
                                nValorTitulo = (nValorPago + nValorRemessa) / 100;
                            }
                            else
                            {
                                nValorTitulo = nValorPago / 100;
                            }

                            Totaliza_Transacoes_Debito_Automatico(sCodOco, nValorTitulo);


                            if (nSequencialRegprocessado != 0)
                            {
                                sMotivoArqRegprocessado += ",";
                            }
                            // Records the pair so a repeated line with the same control number and
                            // code is skipped.
                            sMotivoArqRegprocessado += sMotivoArq;
                            nSequencialRegprocessado++;

                            if (nSeqRegprocessado != 0)
                            {
                                sNossoNumeroRegprocessado += ","; 
                            }

                            // Records the control number so another code for it is not counted in
                            // nRec again.
                            sNossoNumeroRegprocessado += nBaixas.ToString();
                            nSeqRegprocessado++;

                        }
                    }
                }

                // The values follow the same Resumo order as the 150 reader, with a null tariff.
                odtResumo.Rows.Add(new object[] {
                    null,
                    null,
                    _Data_Arquivo,
                    _Data_Credito,
                    nRec,
                    nSeqRec,
                    nValorAdesoes,
                    nTrans,
                    nValorPagos,
                    nRej,
                    null,
                    _Codigo_Banco + " - " + this.Nome_Banco,
                    null,null,null
                });

                // As in the 150 reader, no AcceptChanges follows, so the rows added here stay in
                // the Added state.
                Gravar_Totais_Transacao_Debito_Automatico(ref oDs);
            }
            catch (Exception ex)
            {
                // The line count includes the line that failed.
                throw new Exception(ex.Message + " Linhas Processadas : " + nLinhas.ToString());
            }
        }

        #endregion
    }
}
