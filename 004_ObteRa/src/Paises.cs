/*
 * Wraps country lookups and updates. ListarPaises and PaisesOperacao call stored procedures
 * through a fresh csDALTelmerix helper with positional parameters, and Alterar forwards to
 * PaisesOperacao with 'U'. PegaNomePais runs a text query and reads one descricao value into a
 * string. Unlike the nota fiscal writes, no ParamLog is attached before executing.
 */
using BancosTelmerix;
using DALTelmerix;
using SyvaVia;
using System;
using System.Data;
using System.Data.Common;

/// <summary>
/// Operações de países
/// </summary>
public class Paises
{
    // Construtor
    public Paises()
    {
    }

    /// <summary>
    /// All four filters are passed as given, with no nullable flags and no empty-string checks:
    /// null ints and strings become null Values, and "" is sent as "".
    /// </summary>
    public DataTable ListarPaises(int? codigo_ini, int? codigo_fin, string descricao, string sigla)
    {
        csDALTelmerix _dbAuxiliar = new csDALTelmerix();
        DataTable tabela = new DataTable();

        DbCommand comando = _dbAuxiliar.Cria_Comando("CNDSP_PAISES_LISTA");
        comando.CommandType = CommandType.StoredProcedure;

        DbParameter[] parameters = new DbParameter[4];
        {
            parameters[0] = _dbAuxiliar.Cria_Parametro("@p_Codigo_Inicial");
            parameters[1] = _dbAuxiliar.Cria_Parametro("@p_Codigo_Final");
            parameters[2] = _dbAuxiliar.Cria_Parametro("@p_Nome");
            parameters[3] = _dbAuxiliar.Cria_Parametro("@p_Sigla");

            parameters[0].Value = codigo_ini;
            parameters[1].Value = codigo_fin;
            parameters[2].Value = descricao;
            parameters[3].Value = sigla;
        }

        comando.Parameters.AddRange(parameters);

        // The exception handlers rethrow each caught type as a new instance of that type carrying
        // only the message.
        try
        {
            _dbAuxiliar.ExecuteQuery(ref comando, ref tabela);
            return tabela;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {
            comando = null;
            _dbAuxiliar = null;
            tabela = null;
        }
    }

    // Operações (Tipo: 'I'nsert ; 'U'pdate)
    public void PaisesOperacao(char cTp, int codigo, string sigla)
    {
        // The operation code goes to @p_Tp; the method is public, so callers may pass a code
        // directly as well as through Alterar.
        csDALTelmerix _dbAuxiliar = new csDALTelmerix();
        DbCommand comando = _dbAuxiliar.Cria_Comando("CNDSP_PAISES_OPERACAO");
        comando.CommandType = CommandType.StoredProcedure;

        DbParameter[] parameters = new DbParameter[3];
        {
            parameters[0] = _dbAuxiliar.Cria_Parametro("@p_Tp");
            parameters[1] = _dbAuxiliar.Cria_Parametro("@p_Codigo");
            parameters[2] = _dbAuxiliar.Cria_Parametro("@p_Sigla");

            parameters[0].Value = cTp;
            parameters[1].Value = codigo;
            parameters[2].Value = sigla;
        }
        comando.Parameters.AddRange(parameters);

        try
        {
            _dbAuxiliar.ExecuteNonQuery(ref comando);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {
            parameters = null;
            _dbAuxiliar = null;
            comando = null;
        }
    }

    public void Alterar(int codigo, string sigla)
    {
        try
        {
            PaisesOperacao('U', codigo, sigla);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// Builds the SQL text by appending codigoPais to the query. The ref string overload of
    /// ExecuteQuery then fills strNome, which starts as "".
    /// </summary>
    public String PegaNomePais(int codigoPais)
    {
        String strNome = "";
        csDALTelmerix _dbAuxiliar = new csDALTelmerix();
        DbCommand comando = _dbAuxiliar.Cria_Comando("Select descricao from sgpaises where codigo =  " + codigoPais);

        comando.CommandType = CommandType.Text;
        try
        {
            _dbAuxiliar.ExecuteQuery(ref comando, ref strNome);
            return strNome;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }
}
