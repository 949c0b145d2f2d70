/*
 * Reads and writes broker contact records through stored procedures run by csDALTelmerix.
 * ListarContatos runs the listing procedure and returns its rows as a DataTable. IncluirContatos,
 * AlterarContatos and ExcluirContatos each call the private OperacaoContatos with an operation
 * letter ('I', 'U' or 'D'), and that method builds one command for the operation procedure. Every
 * method creates its own DAL object and command, so calls share no state. Failures are rethrown as
 * GoException when they were GoException and as GoExceptionOperacional otherwise, keeping only the
 * message.
 */
using System;
using System.Data;
using System.Data.Common;
using DALTelmerix;

public class CorretorasContatos
{
    public CorretorasContatos()
    {
    }

    /// <summary>
    /// Either filter may be null; a null is sent to the procedure as DBNull, so the procedure
    /// receives SQL NULL for that parameter.
    /// </summary>
    public DataTable ListarContatos( int? corretora, int? Id )
    {
        DataTable dt = new DataTable();
        csDALTelmerix objDAL = new csDALTelmerix();

        DbCommand dbCommand = objDAL.Cria_Comando( "CNDSP_CORRETORAS_CONTATO_LISTA" );
        dbCommand.CommandType = CommandType.StoredProcedure;

        DbParameter[] dbParameter = new DbParameter[2];

        dbParameter[0] = objDAL.Cria_Parametro( "@p_corretora" );
        dbParameter[1] = objDAL.Cria_Parametro( "@p_Id" );

        for ( int i = 0; i < dbParameter.Length; i++ )
            dbParameter[i].IsNullable = true;

        // The cast to object is needed because ?? cannot mix int? and DBNull directly; a null int?
        // boxes to null, so DBNull.Value is used instead.
        dbParameter[0].Value = (object)corretora ?? DBNull.Value;
        dbParameter[1].Value = (object)Id ?? DBNull.Value;

        dbCommand.Parameters.AddRange( dbParameter );
        try
        {
            // ExecuteQuery fills dt through the ref argument, and that same table is returned.
            objDAL.ExecuteQuery( ref dbCommand, ref dt );

            return dt;
        }
        catch ( GoException ex )
        {
            throw new GoException( ex.Message );
        }
        catch ( GoExceptionOperacional ex )
        {
            throw new GoExceptionOperacional( ex.Message );
        }
        catch ( Exception ex )
        {
            throw new GoExceptionOperacional( ex.Message );
        }
    }

    /// <summary>
    /// The tp letter is passed as the first parameter, so the procedure chooses between insert,
    /// update and delete. Nullable values are sent as DBNull when they are null.
    /// </summary>
    private void OperacaoContatos( char tp, int? corretora, int? tipo, string tel_email, string observacao, bool? cto_preferencial, int? Id )
    {
        csDALTelmerix objDAL = new csDALTelmerix();
        DbCommand dbCommand = objDAL.Cria_Comando( "CNDSP_CORRETORAS_CONTATO_OPERACAO" );
        dbCommand.CommandType = CommandType.StoredProcedure;

        DbParameter[] dbParameter = new DbParameter[8];

        dbParameter[0] = objDAL.Cria_Parametro( "@p_tp" );
        dbParameter[1] = objDAL.Cria_Parametro( "@p_corretora" );
        dbParameter[2] = objDAL.Cria_Parametro( "@p_tipo" );
        dbParameter[3] = objDAL.Cria_Parametro( "@p_tel_email" );
        dbParameter[4] = objDAL.Cria_Parametro( "@p_observacao" );
        dbParameter[5] = objDAL.Cria_Parametro( "@p_CtoPreferencial" );
        dbParameter[6] = objDAL.Cria_Parametro( "@p_Id" );
        dbParameter[7] = objDAL.Cria_Parametro( "@p_id_ret" );

        for ( int i = 0; i < dbParameter.Length; i++ )
            dbParameter[i].IsNullable = true;

        dbParameter[0].Value = tp;
        dbParameter[1].Value = (object)corretora ?? DBNull.Value;
        dbParameter[2].Value = (object)tipo ?? DBNull.Value;
        dbParameter[3].Value = (object)tel_email ?? DBNull.Value;
        dbParameter[4].Value = (object)observacao ?? DBNull.Value;
        dbParameter[5].Value = (object)cto_preferencial ?? DBNull.Value;
        dbParameter[6].Value = (object)Id ?? DBNull.Value;
        // The last parameter is output-only and gets no value, so its DbType is set explicitly to
        // Int32.
        dbParameter[7].Direction = ParameterDirection.Output;
        dbParameter[7].DbType = DbType.Int32;

        dbCommand.Parameters.AddRange( dbParameter );

        try
        {
            // Both branches assign the same log configuration, so it is set when Id has a value or
            // when tp is 'I'. For example, ExcluirContatos with a null Id sets no ParamLog.
            if (Id != null)
                objDAL.ParamLog = new ParamLog[]
                {
                    new ParamLog("cndcorretoracontatos", "dfrecnum = {0}", "*", "Contatos da Corretora - Cadastro", tp , "6" , "7")
                };

            if (tp == 'I')
                objDAL.ParamLog = new ParamLog[]
                {
                    new ParamLog("cndcorretoracontatos", "dfrecnum = {0}", "*", "Contatos da Corretora - Cadastro", tp , "6" , "7")
                };
            // The command runs only after ParamLog is assigned, so the DAL can see that
            // configuration when it executes.
            objDAL.ExecuteNonQuery( ref dbCommand );
        }
        catch ( GoException ex )
        {
            throw new GoException( ex.Message );
        }
        catch ( GoExceptionOperacional ex )
        {
            throw new GoExceptionOperacional( ex.Message );
        }
        catch ( Exception ex )
        {
            throw new GoExceptionOperacional( ex.Message );
        }
        finally
        {
            dbParameter = null;
            objDAL = null;
            dbCommand = null;
        }
    }

    public void IncluirContatos(int? corretora, int? tipo, string tel_email, string observacao, bool cto_preferencial, int? Id)
    {
        try
        {
            OperacaoContatos( 'I', corretora, tipo, tel_email, observacao, cto_preferencial, null );
        }
        catch ( GoException ex )
        {
            throw new GoException( ex.Message );
        }
        catch ( GoExceptionOperacional ex )
        {
            throw new GoExceptionOperacional( ex.Message );
        }
        catch ( Exception ex )
        {
            throw new GoExceptionOperacional( ex.Message );
        }
    }
    
    /// <summary>
    /// Id is a non-nullable int here, so the Id check in OperacaoContatos always sets the log
    /// configuration for updates.
    /// </summary>
    public void AlterarContatos(int? corretora, int? tipo, string tel_email, string observacao, bool cto_preferencial, int Id)
    {
        try
        {
            OperacaoContatos( 'U', corretora, tipo, tel_email, observacao, cto_preferencial, Id );
        }
        catch ( GoException ex )
        {
            throw new GoException( ex.Message );
        }
        catch ( GoExceptionOperacional ex )
        {
            throw new GoExceptionOperacional( ex.Message );
        }
        catch ( Exception ex )
        {
            throw new GoExceptionOperacional( ex.Message );
        }
    }
    /// <summary>
    /// Sends empty strings rather than DBNull for tel_email and observacao, because "" is not null.
    /// cto_preferencial is null, so it is sent as DBNull.
    /// </summary>
    public void ExcluirContatos(int? corretora, int? tipo, int? Id)
    {
        try
        {
            OperacaoContatos( 'D', corretora, tipo, "", "", null, Id );
        }
        catch ( GoException ex )
        {
            throw new GoException( ex.Message );
        }
        catch ( GoExceptionOperacional ex )
        {
            throw new GoExceptionOperacional( ex.Message );
        }
        catch ( Exception ex )
        {
            throw new GoExceptionOperacional( ex.Message );
        }
    }
}
