/*
 * Reads and writes received cheques through the default DAL connection. AcessoChequesLoockup and
 * Lista return tables filtered by stored procedures. DadosUnidade runs an inline parameterized
 * query for a unit's name. Operacao sends every cheque field plus an operation code to a single
 * procedure. Inserir, Alterar and Excluir all forward to Operacao, so the action taken is set by
 * the operacao character the caller passes, not by which of them is called.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Web.Security;

using DALTelmerix;
using SyvaVia;


[Serializable()]
public class ManutencaoChequesRecebidos
{
    #region Métodos

    /// <summary>
    /// LookUp com cheques emitidos do acesso
    /// </summary>
    public DataTable AcessoChequesLoockup(int? codacesso_ini, int? codacesso_fin, string emitente)
    {
        // The parameterless DAL is used in every method of this class, so the connection comes
        // from the DAL's own default.
        csDALTelmerix DAL = new csDALTelmerix();
        DbCommand cmd = null;
        DataTable dt = new DataTable();

        cmd = DAL.Cria_Comando("GLBSP_ACESSO_CHEQUES_EMIT_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] prms = new DbParameter[3];
        prms[0] = DAL.Cria_Parametro("@p_COD_INI");
        prms[1] = DAL.Cria_Parametro("@p_COD_FIN");
        prms[2] = DAL.Cria_Parametro("@p_NOME_EMITENTE");

        // A null int? boxes to a null reference, so an unset bound reaches the parameter as null.
        prms[0].Value = codacesso_ini;
        prms[1].Value = codacesso_fin;
        prms[2].Value = emitente;

        cmd.Parameters.AddRange(prms);

        try
        {
            DAL.ExecuteQuery(ref cmd, ref dt);
            return dt;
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
            cmd = null;
            DAL = null;
            // Clearing the local does not affect the table already handed to the caller by the
            // return.
            dt = null;
        }
    }
    /// <summary>
    /// Takes six optional filters; any of them may be null because every parameter is marked
    /// nullable below.
    /// </summary>
    public DataTable Lista(int? acesso_ini, int? acesso_fin, DateTime? dt_recebimento, int? banco, string nro_cheque, decimal? valor)
    {
        DataTable dt = new DataTable();
        csDALTelmerix DAL = new csDALTelmerix();
        DbCommand cmd = null;

        cmd = DAL.Cria_Comando("GLBSP_MANUTENCAO_CHEQUES_RECEBIDOS_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] prms = new DbParameter[7];
        prms[0] = DAL.Cria_Parametro("@p_Acesso_Ini");
        prms[1] = DAL.Cria_Parametro("@p_Acesso_Fin");
        prms[2] = DAL.Cria_Parametro("@p_DataRecebimento");
        prms[3] = DAL.Cria_Parametro("@p_Banco");
        prms[4] = DAL.Cria_Parametro("@p_NroCheque");
        prms[5] = DAL.Cria_Parametro("@p_Valor");
        // Unlike the lookup, this list also sends the current system code from BaseUtility.
        prms[6] = DAL.Cria_Parametro("@P_Cod_Sistema");

        for (int x = 0; x < prms.Length; x++) prms[x].IsNullable = true;

        prms[0].Value = acesso_ini;
        prms[1].Value = acesso_fin;
        prms[2].Value = dt_recebimento;
        prms[3].Value = banco;
        prms[4].Value = nro_cheque;
        prms[5].Value = valor;
        prms[6].Value = BaseUtility.GetCodigoSistema();

        cmd.Parameters.AddRange(prms);

        try
        {
            DAL.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException err)
        {
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional err)
        {
            throw new GoExceptionOperacional(err.Message);
        }
        catch (Exception err)
        {
            // Any other exception is converted to GoExceptionOperacional here, not to a plain
            // Exception.
            throw new GoExceptionOperacional(err.Message);
        }
        finally
        {
            // The returned table is disposed here. DataTable.Dispose does not clear its rows, so
            // the caller still reads the data.
            dt.Dispose();
            DAL = null;
            cmd.Dispose();
            prms = null;
        }
    }

    /// <summary>
    /// Looks up the nome column of one unit by condominium, block and unit code.
    /// </summary>
    public DataTable DadosUnidade(string condo, string bloco, string unidade)
    {
        DataTable dt = new DataTable();
        // Inline SQL with named parameters, so the three values are never concatenated into the
        // query text.
        const string sql = "Select nome From cndunida Where condominio = @p_condo and bloco = @p_bloco and unidade = @p_unidade";

        csDALTelmerix DAL = new csDALTelmerix();
        DbCommand cmd = DAL.Cria_Comando(sql);
        cmd.CommandType = CommandType.Text;
                
        DbParameter[] prms = new DbParameter[3];
        prms[0] = DAL.Cria_Parametro("@p_condo", condo);
        prms[1] = DAL.Cria_Parametro("@p_bloco", bloco);
        prms[2] = DAL.Cria_Parametro("@p_unidade", unidade);

        for (int x = 0; x < prms.Length; x++) prms[x].IsNullable = true;

        cmd.Parameters.AddRange(prms);

        try
        {
            DAL.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException err)
        {
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional err)
        {
            throw new GoExceptionOperacional(err.Message);
        }
        catch (Exception err)
        {
            throw new Exception(err.Message);
        }
        finally
        {
            DAL = null;
        }
    }
    /// <summary>
    /// Maps each argument to one procedure parameter in order, adds the user, a license flag and an
    /// output parameter, and then executes with a log entry attached. Every parameter is nullable,
    /// so null arguments are accepted.
    /// </summary>
    public void Operacao(char operacao, int? acesso, int? cod_operacao, int? terminal, 
                            DateTime? dt_recebimento, int? banco, string agencia, 
                            string conta_corrente, string nro_cheque, decimal? valor, int? cta_banc_deposito, 
                            DateTime? dt_deposito, int? codigo, string bloco, string unidade, 
                            string emitente, string telefone, string documento)
    {
        csDALTelmerix dal = new csDALTelmerix();
        DbCommand cmd ;

        cmd = dal.Cria_Comando("GLBSP_MANUTENCAO_CHEQUES_RECEBIDOS_OPERACAO");
        cmd.CommandType = CommandType.StoredProcedure;

        // Created only to read the SISTEMA_SIGADM license flag for @p_Gerencial.
        LicencaFuncionalidades licSis = new LicencaFuncionalidades();

        // There are 21 parameters: the 18 arguments in order, then @p_UserName, @p_NovoAcesso and
        // @p_Gerencial.
        DbParameter[] prms = new DbParameter[21];
        prms[0] = dal.Cria_Parametro("@p_Tp_Operacao");
        prms[1] = dal.Cria_Parametro("@p_Acesso");
        prms[2] = dal.Cria_Parametro("@p_Operacao");
        prms[3] = dal.Cria_Parametro("@p_Terminal");
        prms[4] = dal.Cria_Parametro("@p_Data_Recbto");
        prms[5] = dal.Cria_Parametro("@p_Banco");
        prms[6] = dal.Cria_Parametro("@p_Agencia");
        prms[7] = dal.Cria_Parametro("@p_Conta_Corrente");
        prms[8] = dal.Cria_Parametro("@p_Numero_Cheque");
        prms[9] = dal.Cria_Parametro("@p_Valor");
        prms[10] = dal.Cria_Parametro("@p_Cta_Banc_Deposito");
        prms[11] = dal.Cria_Parametro("@p_Data_Deposito");
        prms[12] = dal.Cria_Parametro("@p_Condo_Contr_Empr");
        prms[13] = dal.Cria_Parametro("@p_Bloco");
        prms[14] = dal.Cria_Parametro("@p_Unidade");
        prms[15] = dal.Cria_Parametro("@p_Emitente");
        prms[16] = dal.Cria_Parametro("@p_Telefone");
        prms[17] = dal.Cria_Parametro("@p_Documento");
        prms[18] = dal.Cria_Parametro("@p_UserName");
        prms[19] = dal.Cria_Parametro("@p_NovoAcesso");
        prms[20] = dal.Cria_Parametro("@p_Gerencial");

        for (int x = 0; x < prms.Length; x++)
        {
            prms[x].IsNullable = true;
        }

        // The single character sent as @p_Tp_Operacao is what distinguishes one call from another,
        // since Inserir, Alterar and Excluir all end here.
        prms[0].Value = operacao;
        prms[1].Value = acesso;
        prms[2].Value = cod_operacao;
        prms[3].Value = terminal;
        prms[4].Value = dt_recebimento;
        prms[5].Value = banco;
        prms[6].Value = agencia;
        prms[7].Value = conta_corrente;
        prms[8].Value = nro_cheque;
        prms[9].Value = valor;
        prms[10].Value = cta_banc_deposito;
        prms[11].Value = dt_deposito;
        prms[12].Value = codigo;
        prms[13].Value = bloco;
        prms[14].Value = unidade;
        prms[15].Value = emitente;
        prms[16].Value = telefone;
        prms[17].Value = documento;
        // For an administrator, @p_UserName is left without a value. Otherwise it gets the
        // logged-in user's name, and because GetUser() returns null when nobody is logged in, that
        // case throws.
        if (!BaseUtility.GetUsuarioAdministrador())
        {
            prms[18].Value = Membership.GetUser().UserName.ToString();
        }
        // @p_NovoAcesso is an Int32 output parameter, so its value is filled by the procedure
        // during execution and not taken from the arguments.
        prms[19].DbType = DbType.Int32;
        prms[19].Direction = ParameterDirection.Output;
        // @p_Gerencial carries whether the license includes SISTEMA_SIGADM.
        prms[20].Value = licSis.Tem_Sistema((int)TipoSistema.SISTEMA_SIGADM);

        cmd.Parameters.AddRange(prms);

        try
        {
            // The log entry for cxcheque is attached to the DAL before ExecuteNonQuery runs, with
            // the operation code passed along. The "acesso = {0}" text is a format with one
            // placeholder.
            dal.ParamLog = new ParamLog[]{ new ParamLog("cxcheque", "acesso = {0}", "*",
                                                     "Manutenção de Cheques Recebidos", operacao,
                                                     "1", "19") };
            dal.ExecuteNonQuery(ref cmd);
        }
        catch (GoException err)
        {
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional err)
        {
            throw new GoExceptionOperacional(err.Message);
        }
        catch (Exception err)
        {
            throw new Exception(err.Message);
        }
        finally
        {
            dal = null;
            cmd = null;
            prms = null;
        }
    }
    /// <summary>
    /// Forwards all arguments unchanged to Operacao and differs from Alterar only in name. Any
    /// exception other than the two Go types comes back as GoExceptionOperacional.
    /// </summary>
    public void Inserir(char operacao, int? acesso, int? cod_operacao, int? terminal, 
                            DateTime? dt_recebimento, int? banco, string agencia, 
                            string conta_corrente, string nro_cheque, decimal? valor, int? cta_banc_deposito, 
                            DateTime? dt_deposito, int? codigo, string bloco, string unidade, 
                            string emitente, string telefone, string documento)
    {
        try
        {
            Operacao(operacao, acesso, cod_operacao, terminal, dt_recebimento,
                     banco, agencia, conta_corrente, nro_cheque, valor, cta_banc_deposito, 
                     dt_deposito, codigo, bloco, unidade, emitente, telefone, documento);
        }
        catch (GoException err)
        {
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional err)
        {
            throw new GoExceptionOperacional(err.Message);
        }
        catch (Exception err)
        {
            throw new GoExceptionOperacional(err.Message);
        }
    }
    /// <summary>
    /// Forwards the same way as Inserir, so the operacao value passed in decides the action.
    /// </summary>
    public void Alterar(char operacao, int? acesso, int? cod_operacao, int? terminal, 
                            DateTime? dt_recebimento, int? banco, string agencia, 
                            string conta_corrente, string nro_cheque, decimal? valor, int? cta_banc_deposito, 
                            DateTime? dt_deposito, int? codigo, string bloco, string unidade, 
                            string emitente, string telefone, string documento)
    {
        try
        {
            Operacao(operacao, acesso, cod_operacao, terminal, dt_recebimento,
                     banco, agencia, conta_corrente, nro_cheque, valor, cta_banc_deposito, 
                     dt_deposito, codigo, bloco, unidade, emitente, telefone, documento);
        }
        catch (GoException err)
        {
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional err)
        {
            throw new GoExceptionOperacional(err.Message);
        }
        catch (Exception err)
        {
            throw new GoExceptionOperacional(err.Message);
        }
    }
    /// <summary>
    /// Keeps only operacao and acesso and sends null for every other field, so the remaining
    /// arguments have no effect on the call.
    /// </summary>
    public void Excluir(char operacao, int? acesso, int? cod_operacao, int? terminal, 
                            DateTime? dt_recebimento, int? banco, string agencia, 
                            string conta_corrente, string nro_cheque, decimal? valor, int? cta_banc_deposito, 
                            DateTime? dt_deposito, int? codigo, string bloco, string unidade, 
                            string emitente, string telefone, string documento)
    {
        try
        {
            Operacao(operacao, acesso, null, null, null, null, null, null, null, null, null,
                     null, null, null, null, null, null, null);
        }
        catch (GoException err)
        {
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional err)
        {
            throw new GoExceptionOperacional(err.Message);
        }
        catch (Exception err)
        {
            throw new GoExceptionOperacional(err.Message);
        }
    }
    #endregion
}
