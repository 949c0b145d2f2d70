/*
 * Stores lists of values as rows in the sgLista table, all tagged with one generated key, and
 * returns that key so callers can refer to the stored list. There are three overloads: one for a
 * comma-separated string, one for a list of strings, and one for a DataTable. The list overload
 * builds comma-separated chunks and passes each to the string overload. The _chave field ties
 * these together: the list overload sets a new key first, and the string overload then reuses it
 * for every chunk. The DataTable overload builds its own parameterized UNION ALL inserts in
 * batches.
 */
using DALTelmerix;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using SyvaVia;

public class ListaSelecao
{
    private string _StringConexao;
    /// <summary>
    /// Key shared by every insert of one list. Zero means no key has been generated yet on this
    /// instance.
    /// </summary>
    private int _chave;
    public ListaSelecao()
    {
        _StringConexao = BaseUtility.Retorna_StringConexao();
    }

    public ListaSelecao(string StringConexao)
    {
        _StringConexao = StringConexao;
    }

    public int Gravar(string lista)
    {
        csDALTelmerix oDALTelmerix;
        DbCommand oCmd;
        DbParameter[] Param = new DbParameter[2];
        oDALTelmerix = new csDALTelmerix(_StringConexao);
        // Passes the whole list and ',' to dbo.GLBSF_SPLIT and inserts one row per returned item,
        // all under the same key.
        oCmd = oDALTelmerix.Cria_Comando("Insert sglista (chave,numero) select @p_Chave,item  from dbo.GLBSF_SPLIT(@p_Lista,',')");
        oCmd.CommandType = CommandType.Text;

        // A nonzero key is kept, so repeated calls on one instance add to the same list. This is
        // how the list overload stores all its chunks under one key.
        if (_chave == 0)
        {
            _chave = BaseUtility.ChaveLista();
        }
        Param[0] = oDALTelmerix.Cria_Parametro("@p_Chave");
        Param[1] = oDALTelmerix.Cria_Parametro("@p_Lista");
        Param[0].Value = _chave;
        Param[1].Value = lista;
        oCmd.Parameters.AddRange(Param);
        try
        {
            oDALTelmerix.ExecuteNonQuery(ref oCmd);

            return _chave;
        }
        catch (GoException e)
        {
            throw new GoException(e.Message);
        }
        catch (GoExceptionOperacional e)
        {
            throw new GoExceptionOperacional(e.Message);
        }
        catch (Exception e)
        {
            throw new GoExceptionOperacional(e.Message);
        }
        finally
        {
            Param = null;
            oDALTelmerix = null;
            oCmd = null;
        }
    }


    public int Gravar(List<string> oLista)
    {
        try
        {
            // Always starts a new key here, so the chunks written below never join a list from an
            // earlier call.
            _chave = BaseUtility.ChaveLista();
            StringBuilder oConteudo = new StringBuilder();
            oLista.ForEach(numero =>
            {
                oConteudo.Append(",");
                oConteudo.Append(numero);
                // Each value is written with a leading comma, so ["12","34"] becomes ",12,34". The
                // first comma is stripped before writing, giving "12,34". A chunk is flushed as
                // soon as it passes 7990 characters.
                if (oConteudo.Length > 7990)
                {
                    oConteudo.Remove(0, 1);
                    Gravar(oConteudo.ToString());
                    oConteudo.Clear();
                }
            });
            // Writes whatever is left after the last flush. An empty input list writes nothing but
            // still returns the new key.
            if (oConteudo.Length > 0)
            {
                oConteudo.Remove(0, 1);
                Gravar(oConteudo.ToString());
            }
            return _chave;
        }

        catch (GoException e)
        {
            throw new GoException(e.Message);
        }
        catch (GoExceptionOperacional e)
        {
            throw new GoExceptionOperacional(e.Message);
        }
        catch (Exception e)
        {
            throw new GoExceptionOperacional(e.Message);
        }
    }

    public int Gravar(DataTable oDtLista)
    {
        // A null or empty table returns 0 without generating a key.
        if (oDtLista == null || oDtLista.Rows.Count == 0)
        {
            return 0;
        }
        csDALTelmerix oDALTelmerix;
        DbCommand oCmd;
        List< DbParameter> Param1 = new List<DbParameter>();

        string SQL2 = "Insert Into sgLista (chave, numero";
        int I = 0;
        StringBuilder oSQL = new StringBuilder();
        StringBuilder oAux = new StringBuilder();

        oDALTelmerix = new csDALTelmerix(_StringConexao);
        oCmd = oDALTelmerix.Cria_Comando(string.Empty);
        oCmd.CommandType = CommandType.Text;

        // The key is generated before rows are checked. If every row has a blank first column, a
        // key is returned but no rows are inserted.
        _chave = BaseUtility.ChaveLista();
        try
        {
            //Varre tabela itens montando instrução select para inclusão dos itens na tabela sgLista do banco de dados com fim de registrar a lista de itens
            foreach (DataRow oDr in oDtLista.Rows)
            {
                if (!string.IsNullOrWhiteSpace(oDr[0].ToString()))
                {
                    if (oSQL.ToString() != "")
                    {
                        oSQL.Append(" Union All ");
                    }
                    Param1.Add(oDALTelmerix.Cria_Parametro(string.Format("@p_chave_i_{0}", I), _chave.ToString()));
                    Param1.Add(oDALTelmerix.Cria_Parametro(string.Format("@p_numero_i_{0}", I), oDr[0]));
                    oSQL.AppendFormat(string.Format("Select  @p_chave_i_{0} , @p_numero_i_{1}", I, I));

                    if (oDtLista.Columns.Count > 1)
                    {
                        // Auxiliary column names are added only for the first kept row. Every
                        // later SELECT must therefore supply the same number of values. Columns
                        // past the fifth are ignored.
                        if (I == 0)
                        {
                            oAux.Append(", aux_1");
                        }
                        Param1.Add(oDALTelmerix.Cria_Parametro(string.Format("@p_aux_1_i_{0}", I), oDr[1].ToString()));
                        oSQL.AppendFormat(string.Format(", @p_aux_1_i_{0}", I));
                    }
                    if (oDtLista.Columns.Count > 2)
                    {
                        if (I == 0)
                        {
                            oAux.Append(", aux_2");
                        }
                        Param1.Add(oDALTelmerix.Cria_Parametro(string.Format("@p_aux_2_i_{0}", I), oDr[2].ToString()));
                        oSQL.AppendFormat(string.Format(", @p_aux_2_i_{0}", I));
                    }
                    if (oDtLista.Columns.Count > 3)
                    {
                        if (I == 0)
                        {
                            oAux.Append(", aux_3");
                        }
                        Param1.Add(oDALTelmerix.Cria_Parametro(string.Format("@p_aux_3_i_{0}", I), oDr[3].ToString()));
                        oSQL.AppendFormat(string.Format(", @p_aux_3_i_{0}", I));
                    }
                    if (oDtLista.Columns.Count > 4)
                    {
                        if (I == 0)
                        {
                            oAux.Append(", aux_4");
                        }
                        Param1.Add(oDALTelmerix.Cria_Parametro(string.Format("@p_aux_4_i_{0}", I), oDr[4].ToString()));
                        oSQL.AppendFormat(string.Format(", @p_aux_4_i_{0}", I));
                    }
                    // Flushes once more than 2000 parameters have built up. With two columns, each
                    // row adds 3 parameters, so the flush happens after 667 rows (2001
                    // parameters).
                    if (Param1.Count > 2000)
                    {
                        oCmd.CommandText = SQL2 + oAux.ToString() + ")" + oSQL.ToString();

                        foreach (var param in Param1)
                        {
                            oCmd.Parameters.Add(param);
                        }
                        oDALTelmerix.ExecuteNonQuery(ref oCmd);                        
                        Param1.Clear();
                        oCmd.Parameters.Clear();
                        oSQL.Clear();
                    }
                    I++;
                }
            }           
            // Sends the final partial batch that did not reach the 2000-parameter threshold.
            if (Param1.Count>0)
            {
                oCmd.CommandText = SQL2 + oAux.ToString() + ")" + oSQL.ToString();
                foreach (var param in Param1)
                {
                    oCmd.Parameters.Add(param);
                }
                oDALTelmerix.ExecuteNonQuery(ref oCmd);
            }            
            return _chave;
        }
        finally
        {
            oCmd?.Dispose();
        }
    }

}
