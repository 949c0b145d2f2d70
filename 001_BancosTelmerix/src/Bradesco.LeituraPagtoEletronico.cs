/*
 * Builds fixed-width 240-character detail lines for an electronic payment remittance, reads
 * identifiers back out of remittance files, and checks return files and sends each to a reader by
 * layout. The three Transacao_PE_240 writers each append one line to the shared _Arquivo buffer.
 * They pass every field through Append_NumEsq or Append_TxtDir, so each completed line is exactly
 * 240 characters. LerArquivo_Rem_Pagto_Eletronico scans a file in one of four layouts and gathers
 * 8-character fields into comma-separated strings. On the return side, Valida_Ret_Pagto_Eletronico
 * checks the header and sets Data_Arquivo. LeDetalhes_Arq_Retorno sets _Tipo_Arquivo_Retorno from
 * the header length, and DefineTabelaLeitura later reads that field to choose its columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace BancosTelmerix
{
    public partial class Bradesco : IBancos, IRemessaCobranca, ICobrancaOnline
    {
        /// <summary>
        /// Writes one segment N line. The common prefix takes 110 characters: bank code, lot,
        /// record type 3, sequence, segment N, 0, instruction, seu_numero, 20 reserved blanks,
        /// contributor name, payment date and payment value. Each branch adds 120 and the trailing
        /// blanks add 10, giving 240. A value longer than its width is cut by the helpers, not
        /// rejected, so an oversize numero_registro silently loses its leading digits.
        /// </summary>
        public void Transacao_PE_240_Tipo_D_F(DataRow RowTransacao, string tipo_pagto)
        {
            try
            {
                _Arquivo.Append("237"); // Codigo do Bradesco na Camara COmpensação
                this.Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);
                _Arquivo.Append("3");
                this.Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);
                _Arquivo.Append("N");
                _Arquivo.Append("0");
                this.Append_NumEsq(RowTransacao["instrucao_movimento"].ToString(), 2);
                this.Append_TxtDir(RowTransacao["seu_numero"].ToString(), 20);
                this.Append_TxtDir(" ", 20); // Sistema Reservado para uso da empresa
                this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["contribuinte"].ToString()), 30);
                this.Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);
                this.Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);

                // Only "D" takes this branch; any other tipo_pagto, including null or an unknown
                // code, gets the else layout. Here the 120 characters are 6+2+14+2, month 2, year
                // 4, three 15-digit amounts and 45 blanks.
                if (tipo_pagto == "D")
                {

                    this.Append_TxtDir(RowTransacao["codigo_pagto"].ToString(), 6);
                    this.Append_NumEsq(RowTransacao["tipo_favorecido"].ToString(), 2);
                    this.Append_NumEsq(RowTransacao["nro_inscricao"].ToString(), 14);
                    this.Append_TxtDir(RowTransacao["codigo_registro"].ToString(), 2);
                    this.Append_NumEsq(RowTransacao["mes"].ToString(), 2);
                    this.Append_NumEsq(RowTransacao["ano"].ToString(), 4);
                    this.Append_NumEsq(RowTransacao["valor_tributo"].ToString(), 15);
                    this.Append_NumEsq(RowTransacao["valor_outros"].ToString(), 15);
                    this.Append_NumEsq(RowTransacao["valor_atm"].ToString(), 15);
                    this.Append_TxtDir(" ", 45);
                }
                else
                {
                    // Same first four fields as the D layout, then data_apuracao (8), a
                    // zero-filled 17-digit block, the three amounts, vencto_lancto (8) and 18
                    // blanks. That is again 120 characters, so both branches end at column 230.
                    this.Append_TxtDir(RowTransacao["codigo_pagto"].ToString(), 6);
                    this.Append_NumEsq(RowTransacao["tipo_favorecido"].ToString(), 2);
                    this.Append_NumEsq(RowTransacao["nro_inscricao"].ToString(), 14);
                    this.Append_TxtDir(RowTransacao["codigo_registro"].ToString(), 2);
                    this.Append_NumEsq(RowTransacao["data_apuracao"].ToString(), 8);
                    this.Append_NumEsq("0", 17);
                    this.Append_NumEsq(RowTransacao["valor_tributo"].ToString(), 15);
                    this.Append_NumEsq(RowTransacao["valor_outros"].ToString(), 15);
                    this.Append_NumEsq(RowTransacao["valor_atm"].ToString(), 15);
                    this.Append_NumEsq(RowTransacao["vencto_lancto"].ToString(), 8);
                    this.Append_TxtDir(" ", 18);
                }

                // These final 10 blanks bring the line to 240 before the line break.
                this.Append_TxtDir(" ", 10);

                // AppendLine adds the platform newline, so each record is 240 characters plus that
                // terminator.
                _Arquivo.AppendLine();
            }
            catch (Exception exception)
            {
                // Only the message survives: the original type and stack trace are replaced by a
                // plain Exception.
                throw new Exception(exception.Message);
            }
        }

        /// <summary>
        /// Writes one segment O line from a bar code. The fields are a 17-character prefix, a
        /// 44-character bar code, a 30-character payee name, due date, payment date, a 15-digit
        /// value, seu_numero, 20 reserved blanks and 78 blanks, totalling 240.
        /// </summary>
        private void Transacao_PE_240_Tipo_E_H_I_J_K_M_O(DataRow RowTransacao)
        {
            try
            {
                String Nome_Beneficiario = String.Empty;
                String CodBarras = String.Empty;
                Nome_Beneficiario = Utility.RetiraCaracteresEspeciais(RowTransacao["nome_fornecedor"].ToString());
                // Left-padding with zeros guarantees at least 48 characters, so the four Substring
                // calls below cannot run past the end. A longer value is not shortened, and only
                // its first 47 characters are looked at.
                CodBarras = RowTransacao["codigo_barras"].ToString().PadLeft(48, '0');
                // Keeps characters 0-10, 12-22, 24-34 and 36-46, dropping the last character of
                // each 12-character block. For example, for
                // "AAAAAAAAAAAxBBBBBBBBBBByCCCCCCCCCCCzDDDDDDDDDDDw" the result is the 44 letters
                // with x, y, z and w removed, which fits the 44-character field exactly.
                CodBarras = CodBarras.Substring(0, 11) + CodBarras.Substring(12, 11) + CodBarras.Substring(24, 11) + CodBarras.Substring(36, 11);

                _Arquivo.Append("237"); // Codigo do Bradesco na Camara COmpensação
                this.Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);
                _Arquivo.Append("3");
                this.Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);
                _Arquivo.Append("O");
                _Arquivo.Append("0");
                this.Append_NumEsq(RowTransacao["instrucao_movimento"].ToString(), 2);
                this.Append_TxtDir(CodBarras, 44);
                this.Append_TxtDir(Nome_Beneficiario, 30);
                this.Append_NumEsq(RowTransacao["vencto_lancto"].ToString(), 8);
                this.Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);
                this.Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);
                this.Append_TxtDir(RowTransacao["seu_numero"].ToString(), 20);
                this.Append_TxtDir(" ", 20); // Sistema Reservado para uso da empresa
                this.Append_TxtDir(" ", 78);
                _Arquivo.AppendLine();
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
        }

        /// <summary>
        /// Writes one segment 5 line; apart from identificacao and vencto_lancto, the fields are
        /// zeros or blanks. The widths are a 14-character prefix, 3 blanks, 25 zeros, a
        /// 50-character identification, 18 zeros, 17 blanks, the due date, 55 blanks, the
        /// 15-character value and 35 blanks, 240 in total.
        /// </summary>
        private void Transacao_PE_240_SEG_5(DataRow RowTransacao, string tipo_pagto)
        {
            try
            {
                _Arquivo.Append("237"); // Codigo do Bradesco na Camara COmpensação
                this.Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);
                _Arquivo.Append("3");
                this.Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);
                _Arquivo.Append("5");
                this.Append_TxtDir(" ", 3); // Somente no Bradesco Apenas Brancos
                this.Append_NumEsq("0", 9);
                this.Append_NumEsq("0", 6);
                this.Append_NumEsq("0", 5);
                this.Append_NumEsq("0", 5);
                this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["identificacao"].ToString()), 50);
                this.Append_NumEsq("0", 3);
                this.Append_NumEsq("0", 15);
                this.Append_TxtDir(" ", 2);
                this.Append_TxtDir(" ", 15);
                this.Append_NumEsq(RowTransacao["vencto_lancto"].ToString(), 8);
                this.Append_TxtDir(" ", 55);
                // Types 5, 6 and 7 get a zero-filled value; every other code, including null, gets
                // 15 blanks. Both branches are 15 wide, so the line length does not depend on
                // tipo_pagto.
                if ((tipo_pagto == "5") || (tipo_pagto == "6") || (tipo_pagto == "7"))
                {
                    this.Append_NumEsq("0", 15);  // Valor Original
                }
                else
                {
                    this.Append_TxtDir(" ", 15);
                }

                this.Append_TxtDir(" ", 25);
                this.Append_TxtDir(" ", 10);
                _Arquivo.AppendLine();
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
        }

        /// <summary>
        /// Left-aligns text in a field of exactly tamanho characters. Null becomes empty and
        /// surrounding spaces are trimmed first, so a single-space argument yields an all-blank
        /// field. Longer text keeps its leftmost characters: "ABCDEF" at width 4 gives "ABCD",
        /// while "AB" at width 4 gives "AB" followed by two spaces.
        /// </summary>
        private void Append_TxtDir(string texto, int tamanho)
        {
            texto = texto == null ? "" : texto.Trim();

            if (texto.Length > tamanho)
            {
                texto = texto.Substring(0, tamanho);
            }

            _Arquivo.Append(texto.PadRight(tamanho, ' '));
        }

        /// <summary>
        /// Right-aligns text in a field of exactly tamanho characters, zero-filled on the left.
        /// Longer text keeps its rightmost characters, so "123456" at width 4 gives "3456", and
        /// "42" at width 5 gives "00042". No digit check is made, so non-digit characters pass
        /// through unchanged.
        /// </summary>
        private void Append_NumEsq(string texto, int tamanho)
        {
            texto = texto == null ? "" : texto.Trim();

            if (texto.Length > tamanho)
            {
                texto = texto.Substring(texto.Length - tamanho, tamanho);
            }

            _Arquivo.Append(texto.PadLeft(tamanho, '0'));
        }

        /// <summary>
        /// Reads a remittance file and returns its 8-character identifiers as comma-separated
        /// strings. tipo selects the layout: 1 and 2 read records starting with "1", 3 reads
        /// records by their first character, and 4 reads 240-layout detail records by segment
        /// letter. Layouts 1 and 2 split the result into entries of at most 8000 characters, while
        /// layouts 3 and 4 yield a single entry. Any other tipo, or a file with no matching lines,
        /// returns an empty list.
        /// </summary>
        public List<string> LerArquivo_Rem_Pagto_Eletronico(Stream Arquivo, int tipo)
        {
            StreamReader StreamLeitura = null;
            List<String> NovoList = null;
            try
            {
                NovoList = new List<String>();
                String RespInList = String.Empty;
                String Linha = String.Empty;
                int NumeroLinha = 0;

                // The finally block only drops this reference and does not dispose the reader, so
                // the stream is left open for the caller.
                StreamLeitura = new StreamReader(Arquivo);

                if (tipo == 1)
                {
                    while (!StreamLeitura.EndOfStream)
                    {
                        Linha = StreamLeitura.ReadLine();

                        // Substring(0, 1) throws on an empty line, and Substring(127, 8) needs at
                        // least 135 characters. Either failure ends the whole read with an
                        // exception carrying only the message.
                        if (Linha.Substring(0, 1) == "1")
                        {
                            // NumeroLinha counts identifiers in the current chunk and is reset
                            // when a chunk closes, so no chunk starts with a
                            // comma.
                            if (NumeroLinha != 0)
                                RespInList += ",";

                            RespInList += Linha.Substring(127, 8);
                            NumeroLinha++;

                            // Each identifier adds 8 characters plus a comma, so a chunk of n
                            // identifiers is 9n-1 long. The chunk closes once this exceeds 7991:
                            // 888 identifiers give 7991 and stay open, while 889 give 8000 and
                            // close, so no entry is longer than 8000.
                            if (RespInList != "" && RespInList.Length > 7991)
                            {
                                NovoList.Add(RespInList);
                                RespInList = String.Empty;
                                NumeroLinha = 0;
                            }
                        }
                    }
                }
                else if (tipo == 2)
                {
                    while (!StreamLeitura.EndOfStream)
                    {
                        Linha = StreamLeitura.ReadLine();

                        if (Linha.Substring(0, 1) == "1")
                        {
                            // Only records whose three characters at index 37 are 001, 005 or 006
                            // contribute. The identifier sits at index 959, so those lines must be
                            // at least 967 characters long.
                            if ((Linha.Substring(37, 3) == "001") || (Linha.Substring(37, 3) == "005") || (Linha.Substring(37, 3) == "006"))
                            {
                                if (NumeroLinha != 0)
                                    RespInList += ",";

                                RespInList += Linha.Substring(959, 8);
                                NumeroLinha++;
                            }
                        }

                        // Unlike layout 1, this check runs for every line. RespInList only grows
                        // inside the filter, though, so chunks still close at the same
                        // 8000-character point.
                        if (RespInList != "" && RespInList.Length > 7991)
                        {
                            NovoList.Add(RespInList);
                            RespInList = String.Empty;
                            NumeroLinha = 0;
                        }
                    }
                }
                else if (tipo == 3)
                {
                    while (!StreamLeitura.EndOfStream)
                    {
                        Linha = StreamLeitura.ReadLine();

                        switch (Linha.Substring(0, 1))
                        {
                            case "B":
                                {
                                    if (NumeroLinha != 0)
                                        RespInList += ",";

                                    RespInList += Linha.Substring(383, 8);
                                    NumeroLinha++;
                                    break;
                                }
                            case "D":
                                {
                                    if (NumeroLinha != 0)
                                        RespInList += ",";

                                    RespInList += Linha.Substring(383, 8);
                                    NumeroLinha++;
                                    break;
                                }
                            case "F":
                                {
                                    if (NumeroLinha != 0)
                                        RespInList += ",";

                                    RespInList += Linha.Substring(383, 8);
                                    NumeroLinha++;
                                    break;
                                }
                            case "2":
                                {
                                    if (NumeroLinha != 0)
                                        RespInList += ",";

                                    RespInList += Linha.Substring(292, 8);
                                    NumeroLinha++;
                                    break;
                                }
                            case "7":
                                {
                                    if (NumeroLinha != 0)
                                        RespInList += ",";

                                    RespInList += Linha.Substring(262, 8);
                                    NumeroLinha++;
                                    break;
                                }
                            case "I":
                                {
                                    if (NumeroLinha != 0)
                                        RespInList += ",";

                                    RespInList += Linha.Substring(383, 8);
                                    NumeroLinha++;
                                    break;
                                }
                        }
                    }

                    // This check runs once, after the loop, so layout 3 is never split. Whether
                    // the string is added here or by the final add below, all its identifiers end
                    // up in one entry.
                    if (RespInList != "" && RespInList.Length > 7991)
                    {
                        NovoList.Add(RespInList);
                        RespInList = String.Empty;
                    }
                }
                else if (tipo == 4)
                {
                    while (!StreamLeitura.EndOfStream)
                    {
                        Linha = StreamLeitura.ReadLine();

                        // Only detail records, with "3" at index 7, are read, and index 13 holds
                        // the segment letter. These match the positions written by the
                        // Transacao_PE_240 methods above.
                        if (Linha.Substring(7, 1) == "3")
                        {
                            switch (Linha.Substring(13, 1))
                            {
                                case "A":
                                    {
                                        if (NumeroLinha != 0)
                                            RespInList += ",";

                                        RespInList += Linha.Substring(73, 8);
                                        NumeroLinha++;
                                        break;
                                    }
                                case "J":
                                    {
                                        // A J line with "52" at index 17 is skipped. Here continue
                                        // resumes the while loop, not the switch, so nothing is
                                        // appended for that line.
                                        if (Linha.Substring(17, 2) == "52")
                                            continue;

                                        if (NumeroLinha != 0)
                                            RespInList += ",";

                                        RespInList += Linha.Substring(182, 8);
                                        NumeroLinha++;
                                        break;
                                    }
                                case "O":
                                    {
                                        if (NumeroLinha != 0)
                                            RespInList += ",";

                                        // For segment O the identifier starts at index 122, where
                                        // Transacao_PE_240_Tipo_E_H_I_J_K_M_O writes seu_numero,
                                        // so the first 8 characters of that value come back.
                                        RespInList += Linha.Substring(122, 8);
                                        NumeroLinha++;
                                        break;
                                    }
                                case "N":
                                    {
                                        if (NumeroLinha != 0)
                                            RespInList += ",";

                                        // Index 17 is where Transacao_PE_240_Tipo_D_F writes
                                        // seu_numero, right after the 2-digit instruction code at
                                        // 15-16.
                                        RespInList += Linha.Substring(17, 8);
                                        NumeroLinha++;
                                        break;
                                    }
                            }
                        }
                    }
                }
                // Flushes the unfinished string for every layout. Layout 4 has no size check, so
                // all its identifiers end up here in one entry.
                if (RespInList != "")
                {
                    NovoList.Add(RespInList);
                }

                return NovoList;
            }
            catch (GoException exception)
            {
                // Each catch throws a new exception of the same kind built from the message only.
                // Callers can still tell the custom types apart, but the stack trace is lost.
                throw new GoException(exception.Message);
            }
            catch (GoExceptionOperacional exception)
            {
                throw new GoExceptionOperacional(exception.Message);
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
            finally
            {
                StreamLeitura = null;
            }

        }

        /// <summary>
        /// Checks that the stream holds a return file for the line size in _Tamanho_Linha, which
        /// must already be set. On success it stores the header date in Data_Arquivo. When a check
        /// fails it returns false and leaves a message in _ErroValidacaoRetorno. A _Tamanho_Linha
        /// other than 500, 1000 or 240 skips all checks and only parses the date.
        /// </summary>
        public Boolean Valida_Ret_Pagto_Eletronico(Stream oArquivo)
        {
            try
            {
                // Rewinds first so the header is read even if the stream was already consumed,
                // which requires a seekable stream.
                oArquivo.Position = 0;
                StreamReader Reader = new StreamReader(oArquivo);
                String Linha_Header = Reader.ReadLine();

                // For 500-character files the character at index 67 must be 1 or 2; for
                // 1000-character files the character at index 78 must be 2 or 3.
                if (this._Tamanho_Linha == 500)
                {
                    if ((Linha_Header.Substring(67, 1) != "1") && (Linha_Header.Substring(67, 1) != "2"))
                    {
                        this._ErroValidacaoRetorno = "Arquivo informado não é de retorno.";
                        return false;
                    }
                }
                else if (this._Tamanho_Linha == 1000)
                {
                    if ((Linha_Header.Substring(78, 1) != "2") && (Linha_Header.Substring(78, 1) != "3"))
                    {
                        this._ErroValidacaoRetorno = "Arquivo informado não é de retorno.";
                        return false;
                    }
                }
                else if (this._Tamanho_Linha == 240)  // Segmento C ou I
                {
                    // In the 240 layout this flag sits at index 142, just before the date and time
                    // that Retorna_DataArquivo_Arq_Retorno reads from index 143.
                    if (Linha_Header.Substring(142, 1) != "2")
                    {
                        this._ErroValidacaoRetorno = "Arquivo informado não é de retorno.";
                        return false;
                    }

                    // The second line is the first detail record, and its character at index 8 is
                    // checked against "C,I". If the file has only a header, ReadLine returns null
                    // and the Substring call throws.
                    String Linha_Detalhe = Reader.ReadLine();

                    if (!"C,I".Contains(Linha_Detalhe.Substring(8, 1).Trim()))
                    {
                        this._ErroValidacaoRetorno = "O arquivo informado não é válido para pagamento eletrônico";
                        return false;
                    }
                }

                // The date is parsed from the header text, so its layout is chosen by the header's
                // actual length, not by _Tamanho_Linha.
                this.Data_Arquivo = this.Retorna_DataArquivo_Arq_Retorno(Linha_Header);
                return true;
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
        }

        /// <summary>
        /// Builds a day/month/year string from fixed header positions and parses it with
        /// Convert.ToDateTime, which uses the current culture. The result is only read as intended
        /// where that culture puts the day first. A malformed or out-of-range date throws, and it
        /// is rethrown with its message only.
        /// </summary>
        public DateTime Retorna_DataArquivo_Arq_Retorno(string linhaHeader)
        {
            try
            {
                DateTime DataArquivo;

                DataArquivo = new DateTime();

                if (linhaHeader.Length == 500)
                {
                    // The 500 layout holds an 8-digit year, month and day starting at index 78:
                    // year at 78-81, month at 82-83, day at 84-85. These are reordered to
                    // day/month/year with a midnight time.
                    DataArquivo = Convert.ToDateTime(linhaHeader.Substring(84, 2) + "/" + linhaHeader.Substring(82, 2) + "/" + linhaHeader.Substring(78, 4) + " 00:00:00");
                }
                else if (linhaHeader.Length == 1000)
                {
                    // The 1000 layout holds the same year-month-day order, starting at index 29.
                    DataArquivo = Convert.ToDateTime(linhaHeader.Substring(35, 2) + "/" + linhaHeader.Substring(33, 2) + "/" + linhaHeader.Substring(29, 4) + " 00:00:00");
                }
                else
                {
                    // Every other length is treated as the 240 layout: day, month and year at
                    // 143-150, followed by hour, minute and second at 151-156. This branch
                    // therefore keeps the time of day, and a header shorter than 157 characters
                    // throws.
                    DataArquivo = Convert.ToDateTime(linhaHeader.Substring(143, 2) + "/" + linhaHeader.Substring(145, 2) + "/" + linhaHeader.Substring(147, 4) + " " + linhaHeader.Substring(151, 2) + ":" + linhaHeader.Substring(153, 2) + ":" + linhaHeader.Substring(155, 2));
                }
                return DataArquivo;
            }
            catch (GoException exception)
            {
                throw new GoException(exception.Message);
            }
            catch (GoExceptionOperacional exception)
            {
                throw new GoExceptionOperacional(exception.Message);
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }

        }

        /// <summary>
        /// Reads the header to pick the layout by its length and records it in
        /// _Tipo_Arquivo_Retorno: 1 for 500, 2 for 1000, 3 for 240. It then hands the whole stream
        /// to the matching reader. A header of any other length returns null and leaves
        /// _Tipo_Arquivo_Retorno unchanged.
        /// </summary>
        public DataTable LeDetalhes_Arq_Retorno(Stream Arquivo, int id_Arquivo_Retorno)
        {
            try
            {
                DataTable dtRetorno = null;

                StreamReader Reader = new StreamReader(Arquivo);

                String Linha_Header = Reader.ReadLine();

                // Rewinding the base stream lets the layout reader start again from the header.
                // This reader is abandoned, so its buffered data is not used. The stream must be
                // seekable, and it is not rewound before the first ReadLine, so it has to arrive
                // positioned at the header.
                Reader.BaseStream.Position = 0;

                if (Linha_Header.Length == 500)
                {
                    // The field is set before the reader runs because DefineTabelaLeitura picks
                    // its columns from it.
                    _Tipo_Arquivo_Retorno = 1;
                    dtRetorno = LeDetalhes_Arq_Retorno_500(Arquivo, id_Arquivo_Retorno);
                }
                else if (Linha_Header.Length == 1000)
                {
                    _Tipo_Arquivo_Retorno = 2;
                    dtRetorno = LeDetalhes_Arq_Retorno_1000(Arquivo, id_Arquivo_Retorno);
                }
                else if (Linha_Header.Length == 240)
                {
                    _Tipo_Arquivo_Retorno = 3;
                    dtRetorno = LeDetalhes_Arq_Retorno_240(Arquivo, id_Arquivo_Retorno);
                }

                return dtRetorno;
            }
            catch (GoException exception)
            {
                throw new GoException(exception.Message);
            }
            catch (GoExceptionOperacional exception)
            {
                throw new GoExceptionOperacional(exception.Message);
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
        }

        /// <summary>
        /// Creates an empty table whose columns match the return layout in _Tipo_Arquivo_Retorno:
        /// 25 columns for type 1, 40 for type 2 and 42 otherwise. Any value other than 1 or 2,
        /// including an unset 0, gets the 240 layout's columns. The field therefore has to be set
        /// first, as LeDetalhes_Arq_Retorno does, to get the matching columns.
        /// </summary>
        protected DataTable DefineTabelaLeitura()
        {
            DataTable Tabela = null;
            try
            {
                Tabela = new DataTable();

                if (this._Tipo_Arquivo_Retorno == 1)
                {
                    // All three layouts start with the same eight columns, IdArquivos_Retorno
                    // through Descricao_Ocorrencia, in the same order. Code that touches only
                    // those can address them by position in any layout.
                    Tabela.Columns.Add("IdArquivos_Retorno", typeof(int));
                    Tabela.Columns.Add("Lancto", typeof(int));
                    Tabela.Columns.Add("Remessa", typeof(int));
                    Tabela.Columns.Add("Vencto", typeof(DateTime));
                    Tabela.Columns.Add("Valor", typeof(decimal));
                    Tabela.Columns.Add("Autenticacao", typeof(string));
                    Tabela.Columns.Add("Ocorrencia_Banco", typeof(string));
                    Tabela.Columns.Add("Descricao_Ocorrencia", typeof(string));
                    Tabela.Columns.Add("Data_Pagto", typeof(DateTime));
                    Tabela.Columns.Add("Nro_Nota", typeof(string));
                    Tabela.Columns.Add("Banco_Favorecido", typeof(string));
                    Tabela.Columns.Add("Agencia_Favorecido", typeof(string));
                    Tabela.Columns.Add("Conta_Favorecido", typeof(string));
                    Tabela.Columns.Add("Valor_Pagamento", typeof(decimal));
                    Tabela.Columns.Add("Endereco", typeof(string));
                    Tabela.Columns.Add("Cep", typeof(string));
                    Tabela.Columns.Add("Uso_Empresa", typeof(string));
                    Tabela.Columns.Add("Identificador", typeof(string));
                    Tabela.Columns.Add("Empresa", typeof(string));
                    Tabela.Columns.Add("Nosso_Nro", typeof(string));
                    Tabela.Columns.Add("Cpf_Cnpj", typeof(string));
                    Tabela.Columns.Add("Cod_Receita", typeof(int));
                    // Carteira is an int here and in the 240 layout but a string in the 1000
                    // layout. Values stored into it must suit that layout's column type, or the
                    // DataRow assignment throws.
                    Tabela.Columns.Add("Carteira", typeof(int));
                    Tabela.Columns.Add("Vencto_Original", typeof(DateTime));
                    Tabela.Columns.Add("Tipo_Proc_Arquivo", typeof(int));

                }
                else if (this._Tipo_Arquivo_Retorno == 2)
                {
                    // The 1000 layout adds a breakdown of principal, fine, interest, discount and
                    // total values plus several code fields. It has no favorecido bank columns.
                    Tabela.Columns.Add("IdArquivos_Retorno", typeof(int));
                    Tabela.Columns.Add("Lancto", typeof(int));
                    Tabela.Columns.Add("Remessa", typeof(int));
                    Tabela.Columns.Add("Vencto", typeof(DateTime));
                    Tabela.Columns.Add("Valor", typeof(decimal));
                    Tabela.Columns.Add("Autenticacao", typeof(string));
                    Tabela.Columns.Add("Ocorrencia_Banco", typeof(string));
                    Tabela.Columns.Add("Descricao_Ocorrencia", typeof(string));
                    Tabela.Columns.Add("Valor_Principal", typeof(decimal));
                    Tabela.Columns.Add("Valor_Multa", typeof(decimal));
                    Tabela.Columns.Add("Valor_Juros", typeof(decimal));
                    Tabela.Columns.Add("Valor_Descontos", typeof(decimal));
                    Tabela.Columns.Add("Valor_Total", typeof(decimal));
                    Tabela.Columns.Add("Data_Validade", typeof(DateTime));
                    Tabela.Columns.Add("Data_Pagto", typeof(DateTime));
                    Tabela.Columns.Add("Periodo_Apuracao", typeof(DateTime));
                    Tabela.Columns.Add("Cod_Receita", typeof(int));
                    Tabela.Columns.Add("Cod_Referencia", typeof(decimal));
                    Tabela.Columns.Add("Identificador", typeof(string));
                    Tabela.Columns.Add("Concessionaria", typeof(string));
                    Tabela.Columns.Add("Nro_Nota", typeof(string));
                    Tabela.Columns.Add("Convenio", typeof(int));
                    Tabela.Columns.Add("Competencia", typeof(string));
                    Tabela.Columns.Add("Nro_Documento", typeof(string));
                    Tabela.Columns.Add("Cpf_Cnpj", typeof(string));
                    Tabela.Columns.Add("Agencia", typeof(string));
                    Tabela.Columns.Add("Nosso_Nro", typeof(string));
                    Tabela.Columns.Add("Tipo_Docto", typeof(string));
                    Tabela.Columns.Add("Rgi", typeof(string));
                    Tabela.Columns.Add("Descricao_Rgi", typeof(string));
                    Tabela.Columns.Add("Carteira", typeof(string));
                    Tabela.Columns.Add("Cod_Pagto", typeof(int));
                    Tabela.Columns.Add("Nome", typeof(string));
                    Tabela.Columns.Add("Cod_Barras", typeof(string));
                    Tabela.Columns.Add("Empresa", typeof(string));
                    Tabela.Columns.Add("Endereco", typeof(string));
                    Tabela.Columns.Add("Cep", typeof(string));
                    Tabela.Columns.Add("Cod_Controle", typeof(string));
                    Tabela.Columns.Add("Vencto_Original", typeof(DateTime));
                    Tabela.Columns.Add("Conta", typeof(string));

                }
                else
                {

                    // The 240 layout takes the favorecido bank columns of type 1 and the value
                    // breakdown of type 2, and adds Tipo_Favorecido and Inscricao_Favorecido.
                    Tabela.Columns.Add("IdArquivos_Retorno", typeof(int));
                    Tabela.Columns.Add("Lancto", typeof(int));
                    Tabela.Columns.Add("Remessa", typeof(int));
                    Tabela.Columns.Add("Vencto", typeof(DateTime));
                    Tabela.Columns.Add("Valor", typeof(decimal));
                    Tabela.Columns.Add("Autenticacao", typeof(string));
                    Tabela.Columns.Add("Ocorrencia_Banco", typeof(string));
                    Tabela.Columns.Add("Descricao_Ocorrencia", typeof(string));
                    Tabela.Columns.Add("Data_Pagto", typeof(DateTime));
                    Tabela.Columns.Add("Nro_Nota", typeof(string));
                    Tabela.Columns.Add("Agencia", typeof(string));
                    Tabela.Columns.Add("Conta", typeof(string));
                    Tabela.Columns.Add("Banco_Favorecido", typeof(string));
                    Tabela.Columns.Add("Agencia_Favorecido", typeof(string));
                    Tabela.Columns.Add("Conta_Favorecido", typeof(string));
                    Tabela.Columns.Add("Favorecido", typeof(string));
                    Tabela.Columns.Add("Endereco", typeof(string));
                    Tabela.Columns.Add("Cep", typeof(string));
                    Tabela.Columns.Add("Identificador", typeof(string));
                    Tabela.Columns.Add("Nosso_Nro", typeof(string));
                    Tabela.Columns.Add("Cpf_Cnpj", typeof(string));
                    Tabela.Columns.Add("Cod_Receita", typeof(int));
                    Tabela.Columns.Add("Carteira", typeof(int));
                    Tabela.Columns.Add("Vencto_Original", typeof(DateTime));
                    Tabela.Columns.Add("Valor_Principal", typeof(decimal));
                    Tabela.Columns.Add("Valor_Descontos", typeof(decimal));
                    Tabela.Columns.Add("Valor_Multa", typeof(decimal));
                    Tabela.Columns.Add("Valor_Juros", typeof(decimal));
                    Tabela.Columns.Add("Valor_Total", typeof(decimal));
                    Tabela.Columns.Add("Rgi", typeof(string));
                    Tabela.Columns.Add("Convenio", typeof(int));
                    Tabela.Columns.Add("Empresa", typeof(string));
                    Tabela.Columns.Add("Data_Validade", typeof(DateTime));
                    Tabela.Columns.Add("Competencia", typeof(string));
                    Tabela.Columns.Add("Cod_Barras", typeof(string));
                    Tabela.Columns.Add("Nome", typeof(string));
                    Tabela.Columns.Add("Cod_Pagto", typeof(int));
                    Tabela.Columns.Add("Cod_Referencia", typeof(decimal));
                    Tabela.Columns.Add("Periodo_Apuracao", typeof(DateTime));
                    Tabela.Columns.Add("Tipo_Favorecido", typeof(string));
                    Tabela.Columns.Add("Inscricao_Favorecido", typeof(string));
                    Tabela.Columns.Add("Nro_Documento", typeof(string));
                }

                return Tabela;
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
        }
    }
}
