/*
 * Maintains the instances configured for a process feature. Stored procedures list instances,
 * insert, update or delete one, and reassign lists between two instances, while a direct UPDATE
 * turns one on or off. Each method creates its own csDALTelmerix with the default constructor,
 * builds and runs one command, and closes the connection in finally, so nothing is kept between
 * calls. Optional numeric and boolean arguments are int? or bool?, and every method requires the
 * feature id.
 */
using System;
using System.Data;
using System.Data.Common;
using DALTelmerix;

public class Processos_ParamInstancias
{
    #region Procedure Listar

    /// <summary>
    /// Select 
    /// </summary>
    public DataSet Listar(int Funcionalidade)
    {
        try
        {
            // Passes null as the instance, so the procedure receives no instance value to filter
            // on.
            return Listar(Funcionalidade, null);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    public DataSet Listar(int Funcionalidade, int? Instancia)
    {
        csDALTelmerix lBD = new csDALTelmerix();
        DbCommand dbCom = lBD.Cria_Comando("GLBSP_SIGADMPROCESSOS_INSTANCIAS_LISTA");
        dbCom.CommandType = CommandType.StoredProcedure;
        DbParameter[] dbPars = new DbParameter[2];
        dbPars[0] = lBD.Cria_Parametro("@p_FUNCIONALIDADE");
        dbPars[1] = lBD.Cria_Parametro("@p_INSTANCIA");

        // The loop starts at 1, so every parameter except @p_FUNCIONALIDADE is marked nullable,
        // and the feature id is always supplied as a plain int.
        for (int ctr = 1; ctr < dbPars.Length; ctr++)
            dbPars[ctr].IsNullable = true;

        dbPars[0].Value = Funcionalidade;
        dbPars[1].Value = Instancia;

        dbCom.Parameters.AddRange(dbPars);
        DataSet data = new DataSet();

        try
        {
            // The result rows go into a table named table1 inside the DataSet.
            lBD.ExecuteQuery(ref dbCom, ref data, "table1");
            return data;
        }
        catch (GoException erro)
        {
            throw new GoException(erro.Message);
        }
        catch (GoExceptionOperacional erro)
        {
            throw new GoExceptionOperacional(erro.Message);
        }
        catch (Exception erro)
        {
            throw new Exception(erro.Message);
        }
        finally
        {
            lBD.FechaConexao();
            if (dbCom != null)
                dbCom.Dispose();
            if (data != null)
                data.Dispose();
        }
    }
    #endregion


    #region Procedure Operacao
    /// <summary>
    /// Insert, Update e Delete de Processos_ParamInstancias
    /// </summary>
    public int Operacao(int Funcionalidade, char Operacao, int? Instancia, string Descricao, int? Tempo, bool? AlocacaoAuto)
    {
        csDALTelmerix lBD = new csDALTelmerix();
        DbCommand dbCom = lBD.Cria_Comando("GLBSP_SIGADMPROCESSOS_INSTANCIAS_OPERACAO");
        dbCom.CommandType = CommandType.StoredProcedure;
        // Six inputs plus @p_OUT, which the procedure writes back after it runs.
        DbParameter[] dbPars = new DbParameter[7];
        dbPars[0] = lBD.Cria_Parametro("@p_FUNCIONALIDADE");
        dbPars[1] = lBD.Cria_Parametro("@p_OPERACAO");
        dbPars[2] = lBD.Cria_Parametro("@p_INSTANCIA");
        dbPars[3] = lBD.Cria_Parametro("@p_DESCRICAO");
        dbPars[4] = lBD.Cria_Parametro("@p_TEMPO");
        dbPars[5] = lBD.Cria_Parametro("@p_ALOCACAO_AUTO");
        dbPars[6] = lBD.Cria_Parametro("@p_OUT");

        for (int ctr = 1; ctr < dbPars.Length; ctr++)
            dbPars[ctr].IsNullable = true;

        dbPars[0].Value = Funcionalidade;
        // Operacao is bound as a single char, and the procedure decides which letter selects
        // insert, update or delete.
        dbPars[1].Value = Operacao;
        dbPars[2].Value = Instancia;
        dbPars[3].Value = Descricao;
        dbPars[4].Value = Tempo;
        dbPars[5].Value = AlocacaoAuto;
        // Declared as an Int32 output, so after execution the provider places the procedure's
        // result in dbPars[6].Value.
        dbPars[6].Direction = ParameterDirection.Output;
        dbPars[6].DbType = DbType.Int32;

        dbCom.Parameters.AddRange(dbPars);

        try
        {
            lBD.ExecuteNonQuery(ref dbCom);
            int iidret = 0;
            // The output is read through its text form, so a value of 15 returns 15, while
            // anything that does not parse as an int leaves iidret at 0, which is then returned.
            int.TryParse(dbPars[6].Value.ToString(), out iidret);
            return iidret;
        }
        catch (GoException erro)
        {
            throw new GoException(erro.Message);
        }
        catch (GoExceptionOperacional erro)
        {
            throw new GoExceptionOperacional(erro.Message);
        }
        catch (Exception erro)
        {
            throw new Exception(erro.Message);
        }
        finally
        {
            lBD.FechaConexao();
            if (dbCom != null)
                dbCom.Dispose();
        }
    }
    #endregion

    #region Procedure Alocar
    /// <summary>
    /// Alocação de Processos_ParamInstancias
    /// </summary>
    public void Alocar(int Funcionalidade, bool? AlocacaoAuto, int? InstanciaA, int? InstanciaB, string[] Listas)
    {
        csDALTelmerix lBD = new csDALTelmerix();
        DbCommand dbCom = lBD.Cria_Comando("GLBSP_SIGADMPROCESSOS_INSTANCIAS_ALOCACAO");
        dbCom.CommandType = CommandType.StoredProcedure;
        DbParameter[] dbPars = new DbParameter[6];
        dbPars[0] = lBD.Cria_Parametro("@p_FUNCIONALIDADE");
        dbPars[1] = lBD.Cria_Parametro("@p_ALOCACAO_AUTO");
        dbPars[2] = lBD.Cria_Parametro("@p_INSTANCIA_A");
        dbPars[3] = lBD.Cria_Parametro("@p_LISTA_A");
        dbPars[4] = lBD.Cria_Parametro("@p_INSTANCIA_B");
        dbPars[5] = lBD.Cria_Parametro("@p_LISTA_B");

        // Again only @p_FUNCIONALIDADE stays non-nullable; the flag, both instances and both lists
        // may go as null.
        for (int ctr = 1; ctr < dbPars.Length; ctr++)
            dbPars[ctr].IsNullable = true;

        dbPars[0].Value = Funcionalidade;
        dbPars[1].Value = AlocacaoAuto;
        dbPars[2].Value = InstanciaA;
        // When Listas is given it must hold at least two entries, with Listas[0] paired to
        // InstanciaA and Listas[1] to InstanciaB. A shorter array throws IndexOutOfRangeException
        // before any database call. A null array sends DBNull for both lists.
        if (Listas != null)
            dbPars[3].Value = Listas[0];
        else
            dbPars[3].Value = DBNull.Value;
        dbPars[4].Value = InstanciaB;
        if (Listas != null)
            dbPars[5].Value = Listas[1];
        else
            dbPars[5].Value = DBNull.Value;

        dbCom.Parameters.AddRange(dbPars);

        try
        {
            lBD.ExecuteNonQuery(ref dbCom);
        }
        catch (GoException erro)
        {
            throw new GoException(erro.Message);
        }
        catch (GoExceptionOperacional erro)
        {
            throw new GoExceptionOperacional(erro.Message);
        }
        catch (Exception erro)
        {
            throw new Exception(erro.Message);
        }
        finally
        {
            lBD.FechaConexao();
            if (dbCom != null)
                dbCom.Dispose();
        }
    }
    #endregion

    #region Procedure Ligar/Desligar
    /// <summary>
    /// Liga/Desliga
    /// </summary>
    public void Ligar(int funcionalidade, int id_instancia, bool ativar)
    {
        csDALTelmerix lBD = new csDALTelmerix();
        // The statement text is built from the two ints and the flag: ativar true sets
        // liga_desliga to 1 and false sets it to 0. For example, (5, 2, true) updates the row
        // WHERE id_processo = 5 AND id_instancia = 2.
        DbCommand dbCom = lBD.Cria_Comando("UPDATE Glb_Gp_Instancias SET liga_desliga = " + (ativar ? "1" : "0") + " WHERE id_processo = " + funcionalidade.ToString() + " AND id_instancia = " + id_instancia.ToString());
        dbCom.CommandType = CommandType.Text;

        try
        {
            lBD.ExecuteNonQuery(ref dbCom);
        }
        catch (GoException erro)
        {
            throw new GoException(erro.Message);
        }
        catch (GoExceptionOperacional erro)
        {
            throw new GoExceptionOperacional(erro.Message);
        }
        catch (Exception erro)
        {
            throw new Exception(erro.Message);
        }
        finally
        {
            lBD.FechaConexao();
            if (dbCom != null)
                dbCom.Dispose();
        }
    }
    #endregion
}
