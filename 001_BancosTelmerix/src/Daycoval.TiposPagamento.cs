    /*
     * Builds fixed-width text records for the Daycoval bank and appends them to the shared
     * _Arquivo buffer, one line per method call. Each method reads named columns from a DataRow
     * and forces every value to its field width with PadRight or PadLeft followed by Substring.
     * Filler fields are built by padding an empty string. Each record sums to 240 characters, with
     * one trailer exception noted there. The order of lines in the output is the order in which
     * callers invoke these methods: a batch header, then detail segments for the payment kind,
     * then the matching trailer.
     */
    using System;
    using System.Data;
    using System.Net.Http;
    using System.Net.Http.Headers;


    using System.Security.Cryptography.X509Certificates;
    using System.Net.Security;
    using Newtonsoft.Json;
    using System.Security.Cryptography;

namespace BancosTelmerix
{
public partial class Daycoval : IBancos
{
    /// <summary>
    /// Appends the batch header line of 27 fields totalling 240 characters. Codes and identifiers
    /// are padded on the right with '0', so a codigo_lote of "1" becomes "1000". Values longer than
    /// the width are cut to their leftmost characters.
    /// </summary>
    public void Header_Lote(DataRow RowLote)
    {
        try
        {
            // pSpace stays empty, so pSpace.PadRight(n, c) yields n copies of c. The pad character
            // alone decides whether a filler field is blanks or zeros.
            string pSpace = "";

            // A DBNull column gives "" from ToString, so a missing value becomes a field made
            // entirely of pad characters. Substring after PadRight cannot throw, because the
            // padded text is at least as long as the width.
            _Arquivo.AppendFormat("{0}", RowLote["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
            _Arquivo.AppendFormat("{0}", RowLote["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
            _Arquivo.AppendFormat("{0}", RowLote["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", RowLote["tipo_operacao"].ToString().PadRight(1, '0').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", RowLote["tipo_pagamento"].ToString().PadRight(2, ' ').Substring(0, 2));
            _Arquivo.AppendFormat("{0}", RowLote["forma_pagamento"].ToString().PadRight(2, ' ').Substring(0, 2));
            _Arquivo.AppendFormat("{0}", RowLote["layout_lote"].ToString().PadRight(3, '0').Substring(0, 3));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(1, ' ').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", RowLote["tipo_inscricao"].ToString().PadRight(1, ' ').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", RowLote["numero_inscricao"].ToString().PadRight(14, '0').Substring(0, 14));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(20, ' ').Substring(0, 20));
            _Arquivo.AppendFormat("{0}", RowLote["agencia"].ToString().PadRight(5, '0').Substring(0, 5));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(1, ' ').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", RowLote["conta_corrente"].ToString().PadRight(12, '0').Substring(0, 12));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(1, ' ').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", RowLote["dac_conta"].ToString().PadRight(1, '0').Substring(0, 1));
            // The company name is trimmed and passed through Utility.RetiraCaracteresEspeciais
            // before it is fitted, so the 30 characters are measured on the processed text.
            _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowLote["nome_empresa"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
            // These filler fields have no Substring, because padding an empty string already gives
            // the exact width. Together the fields from here on add 138 characters, which
            // completes the 240.
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(30, ' '));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(10, ' '));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(30, ' '));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(5, '0'));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(15, ' '));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(20, ' '));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(8, '0'));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(2, ' '));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(8, ' '));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(10, ' '));

            // Ends the header record, so the next writer call starts on its own line.
            _Arquivo.AppendLine();

        }
        catch (Exception ex)
        {
            // Only the message survives. Callers receive a plain Exception without the original
            // exception type or an inner exception.
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Appends the batch trailer used for tax payment kinds D and F: ten fields totalling 240
    /// characters. The amount fields depend on tipo_pagto_sigadm.
    /// </summary>
    public void Trailer_Lote_Pagto_D_F(DataRow RowTrailer_Lote)
    {
        try
        {
            string pSpace = "";
            string valor_trailler = string.Empty;
            string valor_trailler2 = string.Empty;
            // The total starts at 0 rather than null, so adding valor_atm later never produces
            // null, even when valor_outros was empty.
            decimal? valor_total = null;

            valor_total = 0;

            valor_trailler = RowTrailer_Lote["valor_outros"].ToString();
            valor_trailler2 = RowTrailer_Lote["valor_atm"].ToString();

            // An empty text, including a DBNull column, is skipped instead of parsed. Non-empty
            // text goes through Convert.ToDecimal with the current culture. Text that is not a
            // number raises FormatException, which the catch block rethrows.
            if (valor_trailler != "")
                valor_total = Convert.ToDecimal(valor_trailler);

            if (valor_trailler2 != "")
                valor_total = valor_total + Convert.ToDecimal(valor_trailler2);

            _Arquivo.AppendFormat("{0}", RowTrailer_Lote["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
            _Arquivo.AppendFormat("{0}", RowTrailer_Lote["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
            _Arquivo.AppendFormat("{0}", RowTrailer_Lote["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(9, ' ').Substring(0, 9));
            // Counts and amounts are right-aligned with leading zeros, so a qtde_registros of "12"
            // becomes "000012". A longer value is cut to its leftmost six characters.
            _Arquivo.AppendFormat("{0}", RowTrailer_Lote["qtde_registros"].ToString().PadLeft(6, '0').Substring(0, 6));
            _Arquivo.AppendFormat("{0}", RowTrailer_Lote["valor_principal"].ToString().PadLeft(14, '0').Substring(0, 14));

            // For "F", the first of the two amount fields is 14 zeros and the second holds the
            // sum. For example, valor_outros "150" and valor_atm "25" give 175, written as
            // "00000000000175".
            if (RowTrailer_Lote["tipo_pagto_sigadm"].ToString() == "F")
            {
                _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(14, '0').Substring(0, 14));
                _Arquivo.AppendFormat("{0}", valor_total.ToString().PadLeft(14, '0').Substring(0, 14));
            }
            else
            {
                // For any other kind, the two row columns are written separately, exactly as their
                // text appears.
                _Arquivo.AppendFormat("{0}", RowTrailer_Lote["valor_outros"].ToString().PadLeft(14, '0').Substring(0, 14));
                _Arquivo.AppendFormat("{0}", RowTrailer_Lote["valor_atm"].ToString().PadLeft(14, '0').Substring(0, 14));
            }

            // This field takes the row's valor_total column, not the local valor_total computed
            // above.
            _Arquivo.AppendFormat("{0}", RowTrailer_Lote["valor_total"].ToString().PadLeft(14, '0').Substring(0, 14));
            // The 161 spaces bring the trailer to 240 characters.
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(161, ' ').Substring(0, 161));

            _Arquivo.AppendLine();

        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Appends the batch trailer for payment kinds 5, 6, 7 and 8: header key, count, an 18-digit
    /// total, 18 zeros and 181 spaces.
    /// </summary>
    public void Trailer_Lote_Pagto_5_6_7_8(DataRow RowTrailer_Lote)
    {
        try
        {
            string pSpace = "";

            _Arquivo.AppendFormat("{0}", RowTrailer_Lote["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
            _Arquivo.AppendFormat("{0}", RowTrailer_Lote["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
            _Arquivo.AppendFormat("{0}", RowTrailer_Lote["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(9, ' ').Substring(0, 9));
            _Arquivo.AppendFormat("{0}", RowTrailer_Lote["qtde_registros"].ToString().PadLeft(6, '0').Substring(0, 6));
            // This total has no Substring. The line is 240 characters only while the value's text
            // has at most 18 characters; a longer value shifts every later field to the right.
            _Arquivo.AppendFormat("{0}", RowTrailer_Lote["valor_total"].ToString().PadLeft(18, '0'));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(18, '0').Substring(0, 18));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(181, ' ').Substring(0, 181));

            _Arquivo.AppendLine();

        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Appends the batch trailer for payment kinds E, H, J, K, M, N and O. It has the same key,
    /// count and 18-digit total as the 5-8 trailer, then 15 zeros and 184 blanks, for 240
    /// characters.
    /// </summary>
    public void Trailer_Lote_Pagto_E_H_J_K_M_N_O(DataRow RowTrailer_Lote)
    {
        try
        {
            string pSpace = "";

            _Arquivo.AppendFormat("{0}", RowTrailer_Lote["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
            _Arquivo.AppendFormat("{0}", RowTrailer_Lote["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
            _Arquivo.AppendFormat("{0}", RowTrailer_Lote["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(9, ' ').Substring(0, 9));
            _Arquivo.AppendFormat("{0}", RowTrailer_Lote["qtde_registros"].ToString().PadLeft(6, '0').Substring(0, 6));
            // As in the 5-8 trailer, this total is padded but not cut, so a value longer than 18
            // characters lengthens the line.
            _Arquivo.AppendFormat("{0}", RowTrailer_Lote["valor_total"].ToString().PadLeft(18, '0'));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(15, '0').Substring(0, 15));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(174, ' ').Substring(0, 174));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(10, ' ').Substring(0, 10));

            _Arquivo.AppendLine();

        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }


    //TED E DOC
    public void Tipo_pagto_5_6_7_Seg_A(DataRow RowDetalhe)
    {
        // Writes detail segment A for payment kinds 5, 6 and 7: 32 fields totalling 240
        // characters. The two three-character codes after the segment letter are chosen below, not
        // copied straight from the row.
        try
        {
            string tipo_movimento;
            string pSpace = "";
            // The default code is "000". Only a tipo_pagto_sigadm of "P" switches it to "009".
            string codigo_camara_centralizadora = "000";

            if (RowDetalhe["tipo_pagto_sigadm"].ToString() == "P")
            {
                codigo_camara_centralizadora = "009";
            }

            // Kind "5" forces the movement code from the trimmed tipo_favorecido: "J" gives "002"
            // and "F" gives "001". Any other kind or favored type falls through to the row's own
            // tipo_movimento.
            if (RowDetalhe["tipo_pagto_sigadm"].ToString() == "5" && RowDetalhe["tipo_favorecido"].ToString().Trim() == "J")
            {
                tipo_movimento = "002";
            }
            else if (RowDetalhe["tipo_pagto_sigadm"].ToString() == "5" && RowDetalhe["tipo_favorecido"].ToString().Trim() == "F")
            {
                tipo_movimento = "001";
            }
            else
            {
                // The row value is blank-padded or cut to three characters, so "1" is written as
                // "1  ".
                tipo_movimento = RowDetalhe["tipo_movimento"].ToString().PadRight(3, ' ').Substring(0, 3);
            }

            _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
            _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
            _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
            // numero_registro is padded on the right with '0', so "1" is written as "10000".
            _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadRight(5, '0').Substring(0, 5));
            _Arquivo.AppendFormat("{0}", RowDetalhe["segmento"].ToString().PadRight(1, '0').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", tipo_movimento);
            _Arquivo.AppendFormat("{0}", codigo_camara_centralizadora);
            _Arquivo.AppendFormat("{0}", RowDetalhe["banco_favorecido"].ToString().PadRight(3, '0').Substring(0, 3));
            _Arquivo.AppendFormat("{0}", RowDetalhe["agencia"].ToString().PadRight(5, '0').Substring(0, 5));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(1, ' ').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", RowDetalhe["conta"].ToString().PadRight(12, '0').Substring(0, 12));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(1, ' '));
            _Arquivo.AppendFormat("{0}", RowDetalhe["digito_conta"].ToString().PadRight(1, '0').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["nome_favorecido"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
            _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadRight(20, ' ').Substring(0, 20));
            _Arquivo.AppendFormat("{0}", RowDetalhe["data_pagto"].ToString().PadRight(8, ' ').Substring(0, 8));
            _Arquivo.AppendFormat("{0}", RowDetalhe["moeda"].ToString().PadRight(3, ' ').Substring(0, 3));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(15, '0').Substring(0, 15));
            // The amount is right-aligned in 15 characters with leading zeros: "12345" becomes
            // "000000000012345". Characters in the value's text, such as a separator, are written
            // unchanged.
            _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));
            _Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadRight(15, ' ').Substring(0, 15));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(5, ' ').Substring(0, 5));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(8, '0').Substring(0, 8));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(15, '0').Substring(0, 15));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(18, ' ').Substring(0, 18));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(2, ' '));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(6, '0'));
            // The registration number is padded on the right with zeros to 14 characters, unlike
            // the amounts, which are padded on the left.
            _Arquivo.AppendFormat("{0}", RowDetalhe["nro_inscricao"].ToString().PadRight(14, '0').Substring(0, 14));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(2, ' '));
            _Arquivo.AppendFormat("{0}", RowDetalhe["finalidade_ted"].ToString().PadRight(5, '0').Substring(0, 5));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(5, ' ').Substring(0, 5));
            _Arquivo.AppendFormat("{0}", RowDetalhe["aviso"].ToString().PadRight(1, '0').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(10, ' ').Substring(0, 10));

            _Arquivo.AppendLine();

        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Writes detail segment J for kind 8: 19 fields totalling 240 characters, including a
    /// 44-character codigo_barras.
    /// </summary>
    public void Tipo_pagto_8_Segmento_J(DataRow RowDetalhe)
    {
        try
        {
            string pSpace = "";

            _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
            _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
            _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadRight(5, '0').Substring(0, 5));
            _Arquivo.AppendFormat("{0}", RowDetalhe["segmento"].ToString().PadRight(1, '0').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_movimento"].ToString().PadRight(3, ' ').Substring(0, 3));
            _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_barras"].ToString().PadRight(44, ' ').Substring(0, 44));
            _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["nome_favorecido"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
            // Dates are padded with '0', so an empty vencto_lancto is written as "00000000".
            _Arquivo.AppendFormat("{0}", RowDetalhe["vencto_lancto"].ToString().PadRight(8, '0').Substring(0, 8));
            _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(15, '0').Substring(0, 15));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(15, '0').Substring(0, 15));
            _Arquivo.AppendFormat("{0}", RowDetalhe["data_pagto"].ToString().PadRight(8, '0').Substring(0, 8));
            // valor_pagto is written a second time, here at positions 153-167. Its first copy is
            // at positions 100-114, with two 15-zero fields between them.
            _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(15, '0').Substring(0, 15));
            _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadRight(20, ' ').Substring(0, 20));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(13, ' ').Substring(0, 13));
            // nosso_numero is trimmed before fitting here. Segments A and F write it untrimmed.
            _Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().Trim().PadRight(15, ' ').Substring(0, 15));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(10, ' ').Substring(0, 10));

            _Arquivo.AppendLine();

        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Writes the segment J-52 record that follows segment J for kind 8: 18 fields totalling 240
    /// characters. The favored party comes either from the beneficiary columns or from the supplier
    /// columns.
    /// </summary>
    public void Tipo_pagto_8_Segmento_J_52(DataRow RowDetalhe)
    {
        try
        {
            string pSpace = "";
            string favorecido = string.Empty;
            string tipo_inscricao = string.Empty;
            string numero_inscricao = string.Empty;

            // Convert.ToBoolean throws InvalidCastException on DBNull and FormatException on text
            // that is not "True" or "False". Either exception is rethrown as a plain Exception.
            if ((Convert.ToBoolean(RowDetalhe["info_beneficiario"])))
            {
                favorecido = RowDetalhe["nome_beneficiario"].ToString();
                tipo_inscricao = RowDetalhe["tipo_beneficiario"].ToString();
                numero_inscricao = RowDetalhe["insc_beneficiario"].ToString();
            }
            else
            {
                favorecido = RowDetalhe["nome_fornecedor"].ToString();
                tipo_inscricao = RowDetalhe["tipo_fornecedor"].ToString();
                numero_inscricao = RowDetalhe["inscricao_fornecedor"].ToString();
            }

            _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
            _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
            _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadRight(5, '0').Substring(0, 5));
            _Arquivo.AppendFormat("{0}", RowDetalhe["segmento"].ToString().PadRight(1, '0').Substring(0, 1));
            // A single '0' sits between the segment letter and a two-character movement code,
            // unlike the three-character movement field in the other segments.
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(1, '0').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_movimento"].ToString().PadRight(2, ' ').Substring(0, 2));
            _Arquivo.AppendFormat("{0}", RowDetalhe["remessa"].ToString().PadRight(2, '0').Substring(0, 2));
            // tipo_sacado must convert to an integer; only the first digit of that number is
            // written, so 2 gives "2" and 12 gives "1".
            _Arquivo.AppendFormat("{0}", Convert.ToInt32(RowDetalhe["tipo_sacado"]).ToString().PadRight(1, '0').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", RowDetalhe["inscricao_sacado"].ToString().PadRight(15, '0').Substring(0, 15));
            _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["nome_sacado"].ToString().Trim()).PadRight(40, ' ').Substring(0, 40));
            _Arquivo.AppendFormat("{0}", tipo_inscricao.PadRight(1, '0').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", numero_inscricao.PadRight(15, '0').Substring(0, 15));
            // favorecido is not trimmed before Utility.RetiraCaracteresEspeciais, unlike
            // nome_sacado above. Surrounding spaces in the source column therefore count toward
            // the 40 characters.
            _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(favorecido).PadRight(40, ' ').Substring(0, 40));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(1, ' ').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", pSpace.PadRight(15, '0').Substring(0, 15));
            _Arquivo.AppendFormat("{0}", pSpace.PadRight(40, ' ').Substring(0, 40));
            // The 53 blanks complete the 240-character record.
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(53, ' ').Substring(0, 53));
            

            _Arquivo.AppendLine();

        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }


    /// <summary>
    /// Writes the detail record for tax kind D: 22 fields totalling 240 characters. It carries four
    /// 14-character amounts in the order valor_tributo, valor_outros, valor_atm, valor_pagto.
    /// </summary>
    public void Tipo_pagto_D(DataRow RowDetalhe)
    {
        try
        {
            string pSpace = "";

            _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
            _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
            _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadRight(5, '0').Substring(0, 5));
            _Arquivo.AppendFormat("{0}", RowDetalhe["segmento"].ToString().PadRight(1, '0').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_movimento"].ToString().PadRight(3, ' ').Substring(0, 3));
            _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_registro"].ToString().PadRight(2, '0').Substring(0, 2));
            _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_pagto"].ToString().PadRight(4, '0').Substring(0, 4));
            _Arquivo.AppendFormat("{0}", RowDetalhe["mes"].ToString().PadRight(2, '0').Substring(0, 2));
            _Arquivo.AppendFormat("{0}", RowDetalhe["ano"].ToString().PadRight(4, '0').Substring(0, 4));
            _Arquivo.AppendFormat("{0}", RowDetalhe["nro_inscricao"].ToString().PadRight(14, '0').Substring(0, 14));
            // These amounts are 14 wide, one less than the 15-wide amounts in segments A and J.
            // Each is zero-filled on the left.
            _Arquivo.AppendFormat("{0}", RowDetalhe["valor_tributo"].ToString().PadLeft(14, '0').Substring(0, 14));
            _Arquivo.AppendFormat("{0}", RowDetalhe["valor_outros"].ToString().PadLeft(14, '0').Substring(0, 14));
            _Arquivo.AppendFormat("{0}", RowDetalhe["valor_atm"].ToString().PadLeft(14, '0').Substring(0, 14));
            _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(14, '0').Substring(0, 14));
            _Arquivo.AppendFormat("{0}", RowDetalhe["data_pagto"].ToString().PadRight(8, '0').Substring(0, 8));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(8, ' ').Substring(0, 8));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(50, ' ').Substring(0, 50));
            // The taxpayer name is trimmed and processed like the other names, then fitted to 30
            // characters.
            _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["contribuinte"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
            _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadRight(20, ' ').Substring(0, 20));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(15, ' ').Substring(0, 15));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(10, ' ').Substring(0, 10));

            _Arquivo.AppendLine();

        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Writes the detail record for kinds E, H, J, K, M and O: 21 fields totalling 240 characters.
    /// Its codigo_barras field is 48 wide, against 44 in segment J.
    /// </summary>
    public void Tipo_pagto_E_H_J_K_M_O(DataRow RowDetalhe)
    {
        try
        {
            string pSpace = "";

            _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
            _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
            _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadRight(5, '0').Substring(0, 5));
            _Arquivo.AppendFormat("{0}", RowDetalhe["segmento"].ToString().PadRight(1, '0').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_movimento"].ToString().PadRight(3, ' ').Substring(0, 3));
            _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_barras"].ToString().PadRight(48, ' ').Substring(0, 48));
            // nome_fornecedor is processed without a Trim, so leading spaces in the column use up
            // part of the 30 characters.
            _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["nome_fornecedor"].ToString()).PadRight(30, ' ').Substring(0, 30));
            // This due date is padded with blanks; segment J and kind F pad their dates with '0'.
            _Arquivo.AppendFormat("{0}", RowDetalhe["vencto_lancto"].ToString().PadRight(8, ' ').Substring(0, 8));
            _Arquivo.AppendFormat("{0}", RowDetalhe["moeda"].ToString().PadRight(3, ' ').Substring(0, 3));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(15, '0').Substring(0, 15));
            _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));
            _Arquivo.AppendFormat("{0}", RowDetalhe["data_pagto"].ToString().PadRight(8, ' ').Substring(0, 8));
            // The 15 zeros, 3, 9 and 3 blanks are fixed filler between the payment date and
            // seu_numero.
            _Arquivo.AppendFormat("{0}", pSpace.PadRight(15, '0').Substring(0, 15));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(3, ' ').Substring(0, 3));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(9, ' ').Substring(0, 9));
            _Arquivo.AppendFormat("{0}", pSpace.PadRight(3, ' ').Substring(0, 3));
            _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadRight(20, ' ').Substring(0, 20));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(21, ' ').Substring(0, 21));
            _Arquivo.AppendFormat("{0}", pSpace.PadRight(15, ' ').Substring(0, 15));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(10, ' ').Substring(0, 10));

            _Arquivo.AppendLine();

        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Writes the detail record for tax kind F: 23 fields totalling 240 characters. It has the same
    /// four 14-character amounts as kind D, plus an apuracao date and separate due and payment
    /// dates.
    /// </summary>
    public void Tipo_pagto_F(DataRow RowDetalhe)
    {
        try
        {
            string pSpace = "";

            _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
            _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
            _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadRight(5, '0').Substring(0, 5));
            _Arquivo.AppendFormat("{0}", RowDetalhe["segmento"].ToString().PadRight(1, '0').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_movimento"].ToString().PadRight(3, ' ').Substring(0, 3));
            _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_registro"].ToString().PadRight(2, '0').Substring(0, 2));
            _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_pagto"].ToString().PadRight(4, '0').Substring(0, 4));
            // tipo_favorecido is written as its first raw character, untrimmed, whereas segment A
            // trims it before comparing.
            _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_favorecido"].ToString().PadRight(1, '0').Substring(0, 1));
            _Arquivo.AppendFormat("{0}", RowDetalhe["nro_inscricao"].ToString().PadRight(14, '0').Substring(0, 14));
            _Arquivo.AppendFormat("{0}", RowDetalhe["data_apuracao"].ToString().PadRight(8, '0').Substring(0, 8));
            // 17 zeros fill the gap between the apuracao date and the amounts.
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(17, '0').Substring(0, 17));
            _Arquivo.AppendFormat("{0}", RowDetalhe["valor_tributo"].ToString().PadLeft(14, '0').Substring(0, 14));
            _Arquivo.AppendFormat("{0}", RowDetalhe["valor_outros"].ToString().PadLeft(14, '0').Substring(0, 14));
            _Arquivo.AppendFormat("{0}", RowDetalhe["valor_atm"].ToString().PadLeft(14, '0').Substring(0, 14));
            _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(14, '0').Substring(0, 14));
            _Arquivo.AppendFormat("{0}", RowDetalhe["vencto_lancto"].ToString().PadRight(8, '0').Substring(0, 8));
            _Arquivo.AppendFormat("{0}", RowDetalhe["data_pagto"].ToString().PadRight(8, '0').Substring(0, 8));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(30, ' ').Substring(0, 30));
            // The contributor name is trimmed and processed before being fitted to 30 characters.
            // The 30 blanks written just before it are separate filler.
            _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["contribuinte"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
            _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadRight(20, ' ').Substring(0, 20));
            _Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadRight(15, ' ').Substring(0, 15));
            _Arquivo.AppendFormat("{0}", pSpace.ToString().PadRight(10, ' ').Substring(0, 10));

            _Arquivo.AppendLine();

        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

  
}
}
