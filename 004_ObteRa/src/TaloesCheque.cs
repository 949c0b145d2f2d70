/*
 * Lists, reports on and maintains cheque books for bank accounts by calling stored procedures
 * through a csDALTelmerix instance created inside each method. Every method builds a DbCommand,
 * fills a DbParameter array by position, then either returns a DataTable or DataSet or runs a
 * non-query. Inserir, Alterar and Excluir each delegate to TaloesOperacao with the operation
 * letter I, U or D. The _Usuario field is shared across calls: when it is blank, the first list or
 * write call fills it from the current membership user and later calls on the same instance reuse
 * it. A user who is not an administrator has their name passed to the procedure.
 */
using System;
using System.Data;
using System.Data.Common;
using SyvaVia;

/// <summary>
/// Classe responsavel para todos os procedimentos necessarios para manutenção
/// da rotina talões de cheque
/// </summary>

public class TaloesCheque
{
    /// <summary>
    /// User name sent to the procedures for users who are not administrators; it stays empty until
    /// the constructor sets it or a call reads it from Membership.
    /// </summary>
    private string _Usuario = string.Empty;

    public TaloesCheque() { }
    /// <summary>
    /// Supplying a name here means ListarTaloesLoockup, ListarTaloes and TaloesOperacao skip the
    /// Membership lookup.
    /// </summary>
    public TaloesCheque(string Usuario)
    {
        _Usuario = Usuario;
    }
 

    /// <summary>
    /// Returns cheque-book rows for one account from CNDSP_TALOESCHEQUE_SEL, with optional
    /// book-number bounds and the disponiveis value passed through unchanged; unlike ListarTaloes
    /// the account is required, and the administrator check passes 85 as an extra argument.
    /// </summary>
    public DataTable ListarTaloesLoockup(int conta_bancaria, int? talao_inicial, int? talao_final, int? disponiveis)
    {
        DALTelmerix.csDALTelmerix DALTelmerix = new DALTelmerix.csDALTelmerix();

        DataTable dt = new DataTable();
        DbCommand cmd = DALTelmerix.Cria_Comando("CNDSP_TALOESCHEQUE_SEL");
        cmd.CommandType = CommandType.StoredProcedure;

        // All five parameters are positional and flagged nullable; null talao and disponiveis
        // arguments are assigned directly as null values.
        DbParameter[] prm = new DbParameter[5];
        prm[0] = DALTelmerix.Cria_Parametro("@p_conta_bancaria");
        prm[1] = DALTelmerix.Cria_Parametro("@p_talao_inicial");
        prm[2] = DALTelmerix.Cria_Parametro("@p_Talao_final");
        prm[3] = DALTelmerix.Cria_Parametro("@p_Disponiveis");
        prm[4] = DALTelmerix.Cria_Parametro("@p_NomeUsuario");
        prm[0].IsNullable = true;
        prm[1].IsNullable = true;
        prm[2].IsNullable = true;
        prm[3].IsNullable = true;
        prm[4].IsNullable = true;

        prm[0].Value = conta_bancaria;
        prm[1].Value = talao_inicial;
        prm[2].Value = talao_final;
        prm[3].Value = disponiveis;

        // Stores the current membership user's name in the field, so later calls on the same
        // instance skip this lookup; a whitespace-only name counts as blank.
        if (string.IsNullOrWhiteSpace(_Usuario))
            _Usuario = System.Web.Security.Membership.GetUser().UserName;

        // For an administrator @p_NomeUsuario keeps no assigned value; for anyone else it carries
        // their name.
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 85))
            prm[4].Value = _Usuario;


        cmd.Parameters.AddRange(prm);

        // Each catch throws a new exception of the same type that carries only the message, so the
        // caller gets the type and text but not the original stack trace or inner exception.
        try
        {
            DALTelmerix.ExecuteQuery(ref cmd, ref dt);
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
        catch (System.Exception err)
        {
            throw new System.Exception(err.Message);
        }
    }

    /// <summary>
    /// Returns cheque books from CNDSP_TALOESCHEQUES_LISTA; every filter is optional, and a null
    /// account or bound is assigned as a null value.
    /// </summary>
    public DataTable ListarTaloes(int? Conta_Bancaria, int? Talao_Inicial, int? Talao_Final)
    {
        DataTable dt = new DataTable();
        DALTelmerix.csDALTelmerix DALTelmerix = new DALTelmerix.csDALTelmerix();
        DbCommand cmd = DALTelmerix.Cria_Comando("CNDSP_TALOESCHEQUES_LISTA");

        cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] prm = new DbParameter[4];
        prm[0] = DALTelmerix.Cria_Parametro("@p_Conta_bancaria");
        prm[1] = DALTelmerix.Cria_Parametro("@p_Talao_Inicial");
        prm[2] = DALTelmerix.Cria_Parametro("@p_Talao_Final");
        prm[3] = DALTelmerix.Cria_Parametro("@p_UserName");
        prm[0].IsNullable = true;
        prm[1].IsNullable = true;
        prm[2].IsNullable = true;
        prm[3].IsNullable = true;

        if (Conta_Bancaria != null)
            prm[0].Value = Conta_Bancaria;
        else
            prm[0].Value = null;

        if (Talao_Inicial != null)
            prm[1].Value = Talao_Inicial;
        else
            prm[1].Value = null;

        if (Talao_Final != null)
            prm[2].Value = Talao_Final;
        else
            prm[2].Value = null;


        // Same lazy fill of _Usuario as in ListarTaloesLoockup, but here the administrator check
        // uses the overload that takes only the name.
        if (string.IsNullOrWhiteSpace(_Usuario))
            _Usuario = System.Web.Security.Membership.GetUser().UserName;

        if (!BaseUtility.GetUsuarioAdministrador(_Usuario))
            prm[3].Value = _Usuario;

        

        cmd.Parameters.AddRange(prm);

        try
        {
            DALTelmerix.ExecuteQuery(ref cmd, ref dt);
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
        catch (System.Exception err)
        {
            throw new System.Exception(err.Message);
        }
    }    

    /// <summary>
    /// Runs CNDSP_TALOESCHEQUES_OPERACAO for the operation letter Tp, which the wrappers set to I,
    /// U or D, after attaching a ParamLog descriptor to the DAL instance.
    /// </summary>
    public void TaloesOperacao(char Tp, int? ContaBancaria, string Serie, int? PrimCheque, int? UltCheque, DateTime? DataRecebto, string Responsavel, int? NroTalao)
    {   
        DALTelmerix.csDALTelmerix DALTelmerix = new DALTelmerix.csDALTelmerix();
        
        DbCommand cmd = DALTelmerix.Cria_Comando("CNDSP_TALOESCHEQUES_OPERACAO");

        cmd.CommandType = CommandType.StoredProcedure;        
        DbParameter[] prm = new DbParameter[10];
        prm[0] = DALTelmerix.Cria_Parametro("@p_Tp");
        prm[1] = DALTelmerix.Cria_Parametro("@p_Conta_Bancaria");
        prm[2] = DALTelmerix.Cria_Parametro("@p_Serie");
        prm[3] = DALTelmerix.Cria_Parametro("@p_Prim_Cheque");
        prm[4] = DALTelmerix.Cria_Parametro("@p_Ult_Cheque");
        prm[5] = DALTelmerix.Cria_Parametro("@p_Data_Recebto");
        prm[6] = DALTelmerix.Cria_Parametro("@p_Responsavel");
        prm[7] = DALTelmerix.Cria_Parametro("@p_Nro_Talao");
        prm[8] = DALTelmerix.Cria_Parametro("@p_UserName");
        prm[9] = DALTelmerix.Cria_Parametro("@p_Id_Ret");        
        // Every one of the ten parameters, the output one included, is marked nullable.
        for (int i = 0; i < prm.Length; i++)
        {
            prm[i].IsNullable = true;
        }

        prm[0].Value = Tp;

        if (ContaBancaria != null)
            prm[1].Value = ContaBancaria;
        else
            prm[1].Value = null;

        // Any Serie other than the empty string is assigned as given; Excluir passes null, which
        // is not equal to the empty string, so @p_Serie receives a null value.
        if (Serie != "")
            prm[2].Value = Serie;
        else
            prm[2].Value = "";

        if (PrimCheque != null)
            prm[3].Value = PrimCheque;
        else
            prm[3].Value = null;

        if (UltCheque != null)
            prm[4].Value = UltCheque;
        else
            prm[4].Value = null;

        if (DataRecebto != null)
            prm[5].Value = DataRecebto;
        else
            prm[5].Value = null;


        if (Responsavel != null)
            prm[6].Value = Responsavel;
        else
            prm[6].Value = null;

        if (NroTalao != null)
            prm[7].Value = NroTalao;
        else
            prm[7].Value = null;

        if (string.IsNullOrWhiteSpace(_Usuario))
            _Usuario = System.Web.Security.Membership.GetUser().UserName;

        // An administrator leaves @p_UserName with no assigned value.
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario))
            prm[8].Value = _Usuario;              

        // @p_Id_Ret is declared as an Int32 output parameter, the only one in this call that is
        // not an input.
        prm[9].Direction = ParameterDirection.Output;
        prm[9].DbType = DbType.Int32;

        cmd.Parameters.AddRange(prm);

        try
        {
            string Pagina = string.Empty;

            // Chooses the log page key from the system code: 85 gives CND@CadTaloesCheques, 90
            // gives IMV@TaloesCheques, and every other code falls back to GER@CadTaloesCheques.
            if (BaseUtility.GetCodigoSistema() == 85)
                Pagina = "CND@CadTaloesCheques";
            else if (BaseUtility.GetCodigoSistema() == 90)
                Pagina = "IMV@TaloesCheques";
            else
                Pagina = "GER@CadTaloesCheques";

            // The descriptor pairs the literal template nro_talao = {0} with the page key and the
            // letter Tp, and is assigned to the DAL instance before ExecuteNonQuery runs.
            DALTelmerix.ParamLog[] parametrosLog = {  new DALTelmerix.ParamLog("cptalao","nro_talao = {0}", "*", Pagina, Tp, "7", "9")};
            DALTelmerix.ParamLog = parametrosLog;


            DALTelmerix.ExecuteNonQuery(ref cmd);
        }
        catch (GoException err)
        {
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional err)
        {
            throw new GoExceptionOperacional(err.Message);
        }
        catch (System.Exception err)
        {
            throw new System.Exception(err.Message);
        }
        finally
        {
            // Setting the locals to null neither disposes the command nor the DAL.
            prm = null;
            DALTelmerix = null;
            cmd = null;
        }
    }


    /// <summary>
    /// Builds the cheque-book report DataSet from CNDSP_Taloes_Cheques, taking the connection
    /// string, system code and user as arguments; the _Usuario parameter hides the field, so a name
    /// given to the constructor is not used here.
    /// </summary>
    public DataSet RelTaloes(int _TpRelatorio, int _BancaIni, int _BancaFin, int? _TalaoCheqIni, int? _TalaoCheqFin, int? _CheqIni, int? _CheqFin, string _StringConexao, int _CodigoSistema, string _Usuario)
    {
        DataSet dtsRelatorio = new DataSet();
        DALTelmerix.csDALTelmerix DALTelmerix = null;
        string StConexao = "";

        // Only the exact empty string selects the default connection from BaseUtility; null is not
        // equal to it and is passed to the DAL constructor unchanged.
        if (_StringConexao == string.Empty)
            StConexao = BaseUtility.Retorna_StringConexao();
        else
            StConexao = _StringConexao;

        // Unlike the other methods, this DAL is built with an explicit connection string and the
        // System.Data.SqlClient provider name.
        DALTelmerix = new DALTelmerix.csDALTelmerix(StConexao, "System.Data.SqlClient", false);

        DbCommand cmd = DALTelmerix.Cria_Comando("CNDSP_Taloes_Cheques");
        cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] prm = new DbParameter[9];
        prm[0] = DALTelmerix.Cria_Parametro("@p_Tipo_Relatorio");
        prm[1] = DALTelmerix.Cria_Parametro("@p_Conta_Bancaria_Ini");
        prm[2] = DALTelmerix.Cria_Parametro("@p_Conta_Bancaria_Fin");
        prm[3] = DALTelmerix.Cria_Parametro("@p_Talao_Cheques_Ini");
        prm[4] = DALTelmerix.Cria_Parametro("@p_Talao_Cheques_Fin");
        prm[5] = DALTelmerix.Cria_Parametro("@p_Cheque_Inicial");
        prm[6] = DALTelmerix.Cria_Parametro("@p_Cheque_Final");
        prm[7] = DALTelmerix.Cria_Parametro("@p_UserName");
        prm[8] = DALTelmerix.Cria_Parametro("@p_sistema");

        // The loop starts at index 1, so @p_Tipo_Relatorio is the one parameter not flagged
        // nullable; it is always set from _TpRelatorio.
        for (int i = 1; i < prm.Length; i++)
            prm[i].IsNullable = true;

        prm[0].Value = _TpRelatorio;
        prm[1].Value = _BancaIni;
        prm[2].Value = _BancaFin;
        prm[3].Value = _TalaoCheqIni;
        prm[4].Value = _TalaoCheqFin;
        prm[5].Value = _CheqIni;
        prm[6].Value = _CheqFin;

        // The connection string decides which administrator check runs: the default connection
        // uses the overload with no arguments, while a supplied one passes the user, 85 and that
        // string; a user who is not an administrator has their name sent in @p_UserName.
        if (_StringConexao == string.Empty)
        {
            if (!BaseUtility.GetUsuarioAdministrador())
                prm[7].Value = _Usuario;
        }
        else
        {
            if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 85, _StringConexao))
                prm[7].Value = _Usuario;
        }

        // Zero means no system code was given, so the current one from BaseUtility is used; for
        // example 0 sends GetCodigoSistema() while 90 sends 90.
        if (_CodigoSistema == 0)
            prm[8].Value = BaseUtility.GetCodigoSistema();
        else
            prm[8].Value = _CodigoSistema;

        cmd.Parameters.AddRange(prm);
        try
        {
            DALTelmerix.ExecuteQuery(ref cmd, ref dtsRelatorio, "table");

            return dtsRelatorio;
        }
        catch (GoException err)
        {
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional err)
        {
            throw new GoExceptionOperacional(err.Message);
        }
        catch (System.Exception err)
        {
            throw new System.Exception(err.Message);
        }
        finally
        {
            // The return statement has already taken the DataSet reference, so clearing the local
            // here does not change what the caller receives.
            dtsRelatorio = null;
            cmd = null;
            DALTelmerix = null;
        }
    }


    public void Inserir(int? ContaBancaria, string Serie, int? PrimCheque, int? UltCheque, DateTime? DataRecebto, string Responsavel, int? NroTalao)
    {
        try
        {
            TaloesOperacao('I', ContaBancaria, Serie, PrimCheque, UltCheque, DataRecebto, Responsavel, NroTalao);
        }
        catch (GoException err)
        {
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional err)
        {
            throw new GoExceptionOperacional(err.Message);
        }
        catch (System.Exception err)
        {
            throw new System.Exception(err.Message);
        }
    }

    /// <summary>
    /// Same as Inserir but with operation U.
    /// </summary>
    public void Alterar(int? ContaBancaria, string Serie, int? PrimCheque, int? UltCheque, DateTime? DataRecebto, string Responsavel, int? NroTalao)
    {
        try
        {
            TaloesOperacao('U', ContaBancaria, Serie, PrimCheque, UltCheque, DataRecebto, Responsavel, NroTalao);
        }
        catch (GoException err)
        {
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional err)
        {
            throw new GoExceptionOperacional(err.Message);
        }
        catch (System.Exception err)
        {
            throw new System.Exception(err.Message);
        }
    }

    /// <summary>
    /// Deletes with operation D, sending only the account and book number; every other field goes
    /// as null.
    /// </summary>
    public void Excluir(int? ContaBancaria, int? NroTalao)
    {
        try
        {
            TaloesOperacao('D', ContaBancaria, null, null, null, null, null, NroTalao);
        }
        catch (GoException err)
        {
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional err)
        {
            throw new GoExceptionOperacional(err.Message);
        }
        catch (System.Exception err)
        {
            throw new System.Exception(err.Message);
        }
    }
}
