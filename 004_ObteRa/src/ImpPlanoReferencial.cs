/*
 * Replaces the contents of table spdplref with rows read from a semicolon-separated text file, and
 * lists that table through a stored procedure. LerArquivo reads the stream line by line and checks
 * the header. It builds one T-SQL batch in _Query that deletes every row and then inserts one row
 * per data line, all inside a transaction. Processar sends that batch as a single command, so an
 * import either fully applies or rolls back. PlanoReferencial_Lista does not depend on the import
 * and returns filtered rows as a DataTable.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using DALTelmerix;

public class ImpPlanoReferencial
{
    /// <summary>
    /// Shared by LerArquivo, which builds the batch, and Processar, which runs it; LerArquivo
    /// reassigns it at the start of every import, so no earlier text carries over.
    /// </summary>
    private string _Query = string.Empty;

    public ImpPlanoReferencial()
    {
    }

    /// <summary>
    /// Every line after the header becomes one insert, using fields 0 to 7 in order. A data line
    /// with fewer than eight fields makes the index access throw before anything reaches the
    /// database. An empty stream skips the header check, yet the batch still deletes all rows and
    /// commits.
    /// </summary>
    public void LerArquivo(Stream Arquivo)
    {
        StreamReader sData = null;
        int RegLido = 0;
        string DataIni = string.Empty;
        string DataFim = string.Empty;

        try
        {
            // Bytes are decoded with the current culture's ANSI code page, so the accented header
            // matches only if the file uses that code page.
            sData = new StreamReader(Arquivo, Encoding.GetEncoding(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ANSICodePage));

            // A failing statement makes the @@error check jump to the rollback label, so a bad
            // insert also undoes the delete.
            _Query = "BEGIN TRANSACTION ";
            _Query += " Delete spdplref ";
            _Query += " If (@@error <> 0) goto errorTratamentoRoolback ";

            while (!sData.EndOfStream)
            {
                string xLeitura = sData.ReadLine();

                //1° Linha de título deve existir
                if (RegLido == 0 && !xLeitura.ToUpper().Contains("CÓDIGO;DESCRIÇÃO;DT_INI;DT_FIM;TIPO;CONTA SUPERIOR;NÍVEL;NATUREZA"))
                {
                    // Only the first line is tested; upper-casing it makes the match
                    // case-insensitive, and any text around the header still passes because only
                    // containment is checked.
                    throw new GoExceptionOperacional("Arquivo informado é inválido");
                }

                // RegLido counts blank lines too, so the header is always line zero and is never
                // inserted.
                if (RegLido > 0 && xLeitura.Trim() != "")//Ler a partir da 2° linha
                {
                    String[] Linha = xLeitura.Split(';');
                    if (Linha.Count() == 0)
                    {
                        throw new GoExceptionOperacional("Arquivo informado é inválido");
                    }

                    for (int i = 0; i < Linha.Length; i++)
                    {
                        // Doubling single quotes lets each value sit inside a quoted SQL literal;
                        // the date code below undoes this before slicing and reapplies it
                        // afterwards.
                        Linha[i] = Linha[i].Replace("'", "''");
                    }

                    // An empty date field is written as the unquoted keyword null; a filled one
                    // becomes a quoted string.
                    DataIni = "null";
                    DataFim = "null";

                    if (Linha[2].ToString() != "")
                    {
                        // The value is left-padded with zeros to eight characters and cut into
                        // characters 0–1, 2–3 and 4–7 joined by slashes: '1234567' becomes
                        // '01234567', then '01/23/4567'; anything past the eighth character is
                        // dropped.
                        DataIni = "'" + (Linha[2].ToString().Replace("''", "'").PadLeft(8, '0').Substring(0,2).ToString() + "/" + Linha[2].ToString().Replace("''", "'").PadLeft(8, '0').Substring(2, 2).ToString() + "/" + Linha[2].ToString().Replace("''", "'").PadLeft(8, '0').Substring(4, 4).ToString()).Replace("'", "''") + "'";
                    }
                    if (Linha[3].ToString() != "")
                    {
                        DataFim = "'" + (Linha[3].ToString().Replace("''", "'").PadLeft(8, '0').Substring(0, 2).ToString() + "/" + Linha[3].ToString().Replace("''", "'").PadLeft(8, '0').Substring(2, 2).ToString() + "/" + Linha[3].ToString().Replace("''", "'").PadLeft(8, '0').Substring(4, 4).ToString()).Replace("'", "''") + "'";
                    }

                    _Query += " Insert Into spdplref (conta, nome, data_1, data_2, tipo, conta_superior, nivel, natureza) ";
                    _Query += " Values ('" + Linha[0] + "','" + Linha[1] + "'," + DataIni + "," + DataFim + ",'" + Linha[4] + "','" + Linha[5] + "','" + Linha[6] + "','" + Linha[7] + "')";
                    _Query += " If (@@error <> 0) goto errorTratamentoRoolback";
                }
                RegLido += 1;
            }

            // On success the batch commits and RETURNs before reaching the label, so the rollback
            // block runs only after a jump.
            _Query += " COMMIT TRANSACTION ";
            _Query += " RETURN ";
            _Query += " errorTratamentoRoolback: "; 
            _Query += " BEGIN ";
            _Query += " ROLLBACK TRANSACTION";
            _Query += " RETURN ";
            _Query += " END ";

            // Nothing reaches the database until the whole file is read, so a header or field
            // error leaves the table untouched.
            Processar();
        }
        catch (GoException ex)
        {
            // Each catch rethrows a new exception of the caught type carrying only the message, so
            // the original stack trace is not kept.
            throw new GoException (ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional (ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception (ex.Message);
        }
        finally
        {
            // Closing the reader also closes the Stream the caller passed in.
            if (sData != null)
            {
                sData.Close();
                sData.Dispose();
            }
        }
    }

    private void Processar()
    {
        csDALTelmerix oDal = new csDALTelmerix();
        DbCommand oComando = oDal.Cria_Comando(_Query);
        oComando.CommandType = CommandType.Text;
        // The whole file arrives as one command, so the 600-second timeout covers every insert
        // together.
        oComando.CommandTimeout = 600;

        try
        {
            oDal.ExecuteNonQuery(ref oComando);
        }
        catch (GoException ex)
        {
            throw new GoException (ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception (ex.Message);
        }
        finally
        {
            oComando = null;
            oDal     = null;
        }
    }

    public DataTable PlanoReferencial_Lista(string conta, string nome)
    {
        DataTable Res = new DataTable();

        csDALTelmerix oDAL = new csDALTelmerix();
        DbCommand oComando = oDAL.Cria_Comando("GERSP_PLANO_REFERENCIAL_LISTA");
        oComando.CommandType = CommandType.StoredProcedure;

        DbParameter[] Parametros = new DbParameter[2];
        Parametros[0]  = oDAL.Cria_Parametro("@p_CONTA");
        Parametros[1]  = oDAL.Cria_Parametro("@p_NOME");

        Parametros[0].IsNullable = true;
        Parametros[1].IsNullable = true;

        // Only an exact empty string leaves a parameter value unassigned; a null argument is
        // assigned as null.
        if (conta != String.Empty) Parametros[0].Value = conta;
        if (nome != String.Empty) Parametros[1].Value  = nome;

        oComando.Parameters.AddRange(Parametros);

        try
        {
            oDAL.ExecuteQuery(ref oComando, ref Res);
            return Res;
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
    }
}
