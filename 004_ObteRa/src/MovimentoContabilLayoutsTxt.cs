/*
 * Builds the text of an accounting-entry export file in one of four layouts from a DataSet. The
 * first table holds entries keyed by nro_lcto and the second holds their debit and credit lines.
 * Three layouts walk the first table and pull each entry's lines from the second with a filter,
 * while the Nasajon layout reads only the second table. MontarArquivoTxt picks the builder from a
 * layout code, and each builder stores a new StringBuilder in a shared field and returns it. Each
 * method rethrows a caught exception as a new one carrying only its message; any type other than
 * the two named ones becomes a plain Exception.
 */
using System;
using System.Text;
using System.Data;

public class MovimentoContabilLayoutsTxt
{
    /// <summary>
    /// Holds the builder of the latest call. Each builder replaces it with a new instance, so a
    /// builder returned earlier is not changed by later calls.
    /// </summary>
    private StringBuilder _Arquivo;
    /// <summary>
    /// Scratch buffer reused by every FormatarComplemento call. Because both fields are rewritten
    /// on each call, calls on one instance must not overlap.
    /// </summary>
    private StringBuilder _buffer = new StringBuilder();
    public MovimentoContabilLayoutsTxt()
    {
    }
    #region MontarArquivoTxt
    public StringBuilder MontarArquivoTxt(int? LayoutArquivo, DataSet oDs)
    {
        try
        {
            // A null code matches none of the three tests, so null and any code other than 0, 1 or
            // 2 fall through to the AlterData layout.
            if (LayoutArquivo == 0)
                _Arquivo = this.MontaArqAhreas(oDs);
            else if (LayoutArquivo == 1)
                _Arquivo = this.MontaArqContmatic(oDs);
            else if (LayoutArquivo == 2)
                _Arquivo = this.MontaArqNasajon(oDs);
            else
                _Arquivo = this.MontaArqAlterData(oDs);
            return _Arquivo;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex2)
        {
            throw new GoExceptionOperacional(ex2.Message);
        }
        catch (Exception ex3)
        {
            throw new Exception(ex3.Message);
        }
    }
    #endregion

    #region MontaArqAhreas
    public StringBuilder MontaArqAhreas(DataSet oDs)
    {
        try
        {
            _Arquivo = new StringBuilder(string.Empty);
            // Each entry row produces an "L|" header line followed by one "P|" line per matching
            // debit or credit line.
            foreach (DataRow dr in oDs.Tables[0].Rows)
            {
                _Arquivo.AppendFormat("{0}", "L|");
                _Arquivo.AppendFormat("{0}", dr["nro_lcto"].ToString() + "|");
                // A date such as 5 March 2024 becomes "05/03/2024". That is already ten
                // characters, so the pad only matters for a shorter result.
                _Arquivo.AppendFormat("{0}", Convert.ToDateTime(dr["data"].ToString()).ToString("dd/MM/yyyy").PadLeft(10, ' ') + "|");
                _Arquivo.Append(dr["historico"].ToString().Trim() + "|");
                // Only the decimal comma is changed, so "10,50" becomes "10.50"; a value already
                // written with a dot passes through unchanged.
                _Arquivo.AppendFormat("{0}", dr["valor"].ToString().Replace(',', '.') + "|");
                _Arquivo.AppendLine();
                // The filter is built by joining the raw nro_lcto value into the expression. A
                // numeric key such as 12 gives "nro_lcto = 12", and an empty value gives an
                // invalid expression that Select rejects with an exception.
                var CreditoDebito = oDs.Tables[1].Select
                   ("nro_lcto = " + dr["nro_lcto"]);

                foreach (DataRow drEntidade in CreditoDebito)
                {
                    _Arquivo.AppendFormat("{0}", "P|");
                    _Arquivo.AppendFormat("{0}", drEntidade["nro_lcto"].ToString() + "|");

                    // Sign "D" fills the debit column and leaves credit empty, while "C" does the
                    // reverse. Any other sign leaves both columns empty. For example, D with
                    // account 1.1.01 gives "P|12|1.1.01||text|10.50|cc|".
                    if (drEntidade["sinal"].ToString() == "D")
                    {
                        _Arquivo.AppendFormat("{0}", drEntidade["conta_exportacao"].ToString() + "|");
                    }
                    else
                    {
                        _Arquivo.AppendFormat("{0}", "|");
                    }

                    if (drEntidade["sinal"].ToString() == "C")
                    {
                        _Arquivo.AppendFormat("{0}", drEntidade["conta_exportacao"].ToString() + "|");
                    }
                    else
                    {
                        _Arquivo.AppendFormat("{0}", "|");
                    }
                    _Arquivo.Append(drEntidade["historico"].ToString() + "|");
                    _Arquivo.AppendFormat("{0}", drEntidade["valor"].ToString().Replace(',', '.') + "|");
                    // An empty cost center still writes its separator, so every "P|" line has the
                    // same number of fields.
                    _Arquivo.Append((drEntidade["centro_custo_externo"]).ToString() != "" ? drEntidade["centro_custo_externo"].ToString() + "|" : "|");
                    _Arquivo.AppendLine();
                }
            }
            return _Arquivo;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex2)
        {
            throw new GoExceptionOperacional(ex2.Message);
        }
        catch (Exception ex3)
        {
            throw new Exception(ex3.Message);
        }
    }
    #endregion

    /// <summary>
    /// Writes fixed-width records. PadLeft and PadRight only widen a field, so a value longer than
    /// its width shifts every later column. The account columns are the exception, since they are
    /// cut to seven characters.
    /// </summary>
    public StringBuilder MontaArqContmatic(DataSet oDs)
    {
        try
        {
            _Arquivo = new StringBuilder(string.Empty);
            string filler = string.Empty;
            foreach (DataRow dr in oDs.Tables[0].Rows)
            {
                // The entry number is zero-filled to seven characters, so 42 becomes "0000042".
                _Arquivo.AppendFormat("{0}", dr["nro_lcto"].ToString().PadLeft(7, '0'));
                _Arquivo.AppendFormat("{0}", Convert.ToDateTime(dr["data"].ToString()).ToString("dd/MM").PadLeft(5, ' '));
                _Arquivo.AppendFormat("{0}", "M".PadRight(7, ' '));
                _Arquivo.AppendFormat("{0}", "M".PadRight(7, ' '));
                // The value is zero-filled to 17 characters, so "10,50" becomes
                // "00000000000010.50".
                _Arquivo.AppendFormat("{0}", dr["valor"].ToString().Replace(',', '.').PadLeft(17, '0'));
                _Arquivo.AppendFormat("{0}", filler.PadLeft(5, ' '));
                // The header line fills with blanks the 200-character slot that part lines use for
                // the history text.
                _Arquivo.AppendFormat("{0}", filler.PadLeft(200, ' '));
                _Arquivo.AppendFormat("{0}", filler.PadLeft(42, ' '));
                _Arquivo.AppendFormat("{0}", filler.PadLeft(42, ' '));
                _Arquivo.AppendLine();
                var CreditoDebito = oDs.Tables[1].Select
                    ("nro_lcto = " + dr["nro_lcto"]);

                foreach (DataRow drEntidade in CreditoDebito)
                {
                    _Arquivo.AppendFormat("{0}", drEntidade["nro_lcto"].ToString().PadLeft(7, '0'));
                    // Part lines take their date from the line's own data column, not from the
                    // entry row.
                    _Arquivo.AppendFormat("{0}", Convert.ToDateTime(drEntidade["data"].ToString()).ToString("dd/MM").PadLeft(5, ' '));

                    if (drEntidade["sinal"].ToString() == "D")
                    {
                        // The account is zero-filled and then cut to seven characters. For
                        // example, "123" becomes "0000123" and "123456789" becomes "1234567".
                        _Arquivo.AppendFormat("{0}", drEntidade["conta_exportacao"].ToString().PadLeft(7, '0').Substring(0, 7));
                    }
                    else
                    {
                        // A line that is not a debit gets "T" followed by six spaces in the debit
                        // column, and the credit column below works the same way.
                        _Arquivo.AppendFormat("{0}", "T".PadRight(7, ' '));
                    }

                    if (drEntidade["sinal"].ToString() == "C")
                    {
                        _Arquivo.AppendFormat("{0}", drEntidade["conta_exportacao"].ToString().PadLeft(7, '0').Substring(0, 7));
                    }
                    else
                    {
                        _Arquivo.AppendFormat("{0}", "T".PadRight(7, ' '));
                    }
                    _Arquivo.AppendFormat("{0}", drEntidade["valor"].ToString().Replace(',', '.').PadLeft(17, '0'));
                    _Arquivo.AppendFormat("{0}", filler.PadLeft(5, ' '));
                    // The history is cleaned and padded to at least 200 characters, matching the
                    // header's blank slot.
                    _Arquivo.Append(FormatarComplemento(drEntidade["historico"].ToString()));
                    _Arquivo.AppendFormat("{0}", filler.PadLeft(42, ' '));
                    _Arquivo.AppendFormat("{0}", filler.PadLeft(42, ' '));
                    _Arquivo.AppendLine();
                }
            }
            return _Arquivo;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex2)
        {
            throw new GoExceptionOperacional(ex2.Message);
        }
        catch (Exception ex3)
        {
            throw new Exception(ex3.Message);
        }
    }

    #region MontaArqNasajon
    /// <summary>
    /// Reads only the second table, in row order. It expects columns already prepared with the _njs
    /// suffix, and it does not group lines under an entry.
    /// </summary>
    public StringBuilder MontaArqNasajon(DataSet oDs)
    {
        try
        {
            _Arquivo = new StringBuilder(string.Empty);
            string filler = "";
            foreach (DataRow drEntidade in oDs.Tables[1].Rows)
            {
                // The date is right-aligned in four characters and is not reformatted here.
                _Arquivo.AppendFormat("{0}", drEntidade["data_njs"].ToString().PadLeft(4, ' '));
                _Arquivo.AppendFormat("{0}", drEntidade["cta_debito_njs"].ToString().PadRight(16, ' '));
                _Arquivo.AppendFormat("{0}", drEntidade["cta_credito_njs"].ToString().PadRight(16, ' '));
                _Arquivo.AppendFormat("{0}", drEntidade["centro_custo_njs"].ToString().PadRight(10, ' '));
                _Arquivo.AppendFormat("{0}", drEntidade["historico_njs"].ToString().PadRight(50, ' '));
                // This layout wants a decimal comma, so "10.50" becomes "10,50", right-aligned in
                // 14 characters.
                _Arquivo.AppendFormat("{0}", drEntidade["valor_njs"].ToString().Replace('.', ',').PadLeft(14, ' '));
                _Arquivo.AppendFormat("{0}", filler.PadRight(1, ' '));
                _Arquivo.AppendFormat("{0}", filler.PadRight(20, ' '));
                _Arquivo.AppendFormat("{0}", filler.PadRight(30, ' '));
                _Arquivo.AppendLine();
            }
            return _Arquivo;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex2)
        {
            throw new GoExceptionOperacional(ex2.Message);
        }
        catch (Exception ex3)
        {
            throw new Exception(ex3.Message);
        }
    }
    #endregion

    #region MontaArqAlterData
    /// <summary>
    /// Writes one comma-separated line of quoted fields for each debit or credit line, with no
    /// header line per entry. The first field and the sixth field are always empty strings.
    /// </summary>
    public StringBuilder MontaArqAlterData(DataSet oDs)
    {
        try
        {
            _Arquivo = new StringBuilder(string.Empty);
            foreach (DataRow dr in oDs.Tables[0].Rows)
            {
                // This filter is built the same way as in MontaArqAhreas, with the same needs on
                // the nro_lcto value.
                var CreditoDebito = oDs.Tables[1].Select
                    ("nro_lcto = " + dr["nro_lcto"]);

                foreach (DataRow drEntidade in CreditoDebito)
                {

                    _Arquivo.AppendFormat("{0}", "\"\",");
                    if (drEntidade["sinal"].ToString() == "D")
                    {
                        // Dots are removed from the account, so "1.1.01" is written as "1101".
                        _Arquivo.AppendFormat("{0}", "\"" + drEntidade["conta_exportacao"].ToString().Replace(".", "") + "\",");
                    }
                    else
                    {
                        _Arquivo.AppendFormat("{0}", "\"\",");
                    }

                    if (drEntidade["sinal"].ToString() == "C")
                    {
                        _Arquivo.AppendFormat("{0}", "\"" + drEntidade["conta_exportacao"].ToString().Replace(".", "") + "\",");
                    }
                    else
                    {
                        _Arquivo.AppendFormat("{0}", "\"\",");
                    }
                    // The date comes from the parent entry row rather than from the line, so every
                    // line of one entry carries the same date.
                    _Arquivo.AppendFormat("{0}", "\"" + Convert.ToDateTime(dr["data"].ToString()).ToString("dd/MM/yyyy").PadLeft(10, ' ') + "\",");
                    _Arquivo.AppendFormat("{0}", "\"" + drEntidade["valor"].ToString().Replace('.', ',') + "\",");
                    _Arquivo.Append("\"" + drEntidade["centro_custo_externo"].ToString() + "\",");
                    _Arquivo.AppendFormat("{0}", "\"\",");
                    _Arquivo.Append("\"" + drEntidade["historico"].ToString() + "\",");
                    // The identification number is zero-filled to five characters, so 7 becomes
                    // "00007". It is the last field and has no trailing comma.
                    _Arquivo.Append("\"" + (drEntidade["nro_identificacao"]).ToString().PadLeft(5,'0') + "\"");
                    _Arquivo.AppendLine();
                }
            }
            return _Arquivo;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex2)
        {
            throw new GoExceptionOperacional(ex2.Message);
        }
        catch (Exception ex3)
        {
            throw new Exception(ex3.Message);
        }
    }
    #endregion
    /// <summary>
    /// Returns a string built from the shared buffer, so the caller's string keeps its value when
    /// the buffer is cleared on the next call.
    /// </summary>
    private string FormatarComplemento(string complemento) {
        _buffer.Clear();

        // The text is left-aligned in a field of at least 200 characters once it is cleaned. Longer
        // text is not cut, so an over-long history widens that record.
        _buffer.Append(complemento);

        //Quebras de linha no complemento são removidas e o caractere '|' é substituído por espaço.
        string caracteresEspeciais = "\n\r", caracterReservado = "|";

        // The loop runs over the buffer's current length, which holds only the input text, since
        // the pad is added afterwards.
        // After a removal, i is stepped back so the character that slid into position i is checked
        // too.
        for (int i = 0; i < _buffer.Length; i++) {
            char caractere = _buffer[i];

            // For example, "a|b\r\nc" becomes "a bc" before padding. The "|" turns into a space,
            // and the two line breaks are removed one after the other because i is stepped back
            // after each removal.
            if (caracteresEspeciais.IndexOf(caractere) != -1) {
                _buffer.Remove(i, 1);
                i--;
            }

            else if (caracterReservado.IndexOf(caractere) != -1)
                _buffer.Replace(caractere, ' ', i, 1);
        }

        return _buffer.ToString().PadRight(200, ' ');
    }
}
