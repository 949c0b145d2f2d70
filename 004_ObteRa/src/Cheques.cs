/*
 * Wraps bank-cheque stored procedures for listing, next-number lookup, cancellation, print
 * validation, emission confirmation and single-cheque printing. Each public method creates its own
 * csDALTelmerix, names one procedure, fills an array of DbParameters by position, and runs it as a
 * query or non-query. Most methods share the instance field _Usuario: the first method that finds
 * it blank fills it from the current ASP.NET Membership user, and later calls on the same instance
 * reuse that name. The CNDSP, GERSP and IMVSP method groups mirror each other and differ in
 * procedure names, some filters, and the number passed to BaseUtility.GetUsuarioAdministrador (85,
 * 88 or 90).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using DALTelmerix;
using SyvaVia;
using System.Data;

/// <summary>
/// Keeps no data-access state between calls, only the user name. Once _Usuario has been set it is
/// never cleared, so an instance reused across requests keeps the first user's name for every later
/// user-name filter.
/// </summary>
public class Cheques
{
    /// <summary>
    /// Holds the name used for the user-name parameters. Blank means the name is still unresolved.
    /// The methods that need it test it with string.IsNullOrWhiteSpace, so empty and
    /// whitespace-only values are also replaced with the Membership user name.
    /// </summary>
    string _Usuario = string.Empty;

    /// <summary>
    /// Leaves _Usuario empty. The first user-filtered method called on this instance therefore
    /// reads the name from System.Web.Security.Membership, which needs a logged-on membership user
    /// in the current request.
    /// </summary>
    public Cheques() { }

    /// <summary>
    /// Stores the given name so later calls skip the Membership lookup. Passing null, empty or
    /// whitespace-only text gives the same result as the parameterless constructor, because each
    /// lookup is guarded by string.IsNullOrWhiteSpace. Cancela_Cheque, ListaChequeDisponivel and
    /// the Confirma methods ignore this field and use their own Usuario argument.
    /// </summary>
    public Cheques(string Usuario)
    {
        this._Usuario = Usuario;
    }

    /// <summary>
    /// Returns the table filled by CNDSP_CHEQUES_SEL from five filters. No user-name parameter is
    /// involved and _Usuario is never read, so administrators and other users get the same call.
    /// The two plain int arguments always carry a value. The three nullable ones box to a null
    /// Value when they have no value, which is the same state as a parameter that was never
    /// assigned.
    /// </summary>
    public DataTable ListarChequesLoockup(int conta_bancaria, int nro_talao, int? cheque_inicial, int? cheque_final, bool? disponiveis)
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        DataTable objResultado = new DataTable();

        // Cria_Comando receives only the procedure name. Switching CommandType to StoredProcedure
        // makes ADO.NET send the name as a procedure call rather than as SQL text, so the named
        // parameters are bound to the procedure's arguments.
        DbCommand objCmd = objBanco.Cria_Comando("CNDSP_CHEQUES_SEL");
        objCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] parametros = new DbParameter[] { objBanco.Cria_Parametro("@p_Conta_Bancaria"), 
                                                       objBanco.Cria_Parametro("@p_Talao_Cheques"),
                                                       objBanco.Cria_Parametro("@p_Cheque_Inicial"),
                                                       objBanco.Cria_Parametro("@p_Cheque_Final"),
                                                       objBanco.Cria_Parametro("@p_Disponiveis")};

        // All five parameters are marked nullable before their values are set, so a missing cheque
        // range or availability flag is accepted as a parameter state.
        parametros[0].IsNullable = true;
        parametros[1].IsNullable = true;
        parametros[2].IsNullable = true;
        parametros[3].IsNullable = true;
        parametros[4].IsNullable = true;

        // The index order must follow the array literal above: index 0 is @p_Conta_Bancaria, index
        // 4 is @p_Disponiveis. If a parameter is added or reordered, the array and these
        // assignments must change together, or values end up under the wrong names.
        parametros[0].Value = conta_bancaria;
        parametros[1].Value = nro_talao;
        parametros[2].Value = cheque_inicial;
        parametros[3].Value = cheque_final;
        parametros[4].Value = disponiveis;

        // Parameters are attached only after every value is set. AddRange copies the references
        // into the command's collection, so later changes to the array elements would still reach
        // the command.
        objCmd.Parameters.AddRange(parametros);

        try
        {
            // ExecuteQuery receives both the command and the table by ref and fills objResultado.
            // The filled table is returned inside the try block, so the handlers below only run if
            // the query itself fails.
            objBanco.ExecuteQuery(ref objCmd, ref objResultado);
            return objResultado;
        }
        catch (GoException Ex)
        {
            // Each handler throws a new exception of the caught type that carries only the
            // message. The original stack trace and any inner exception do not reach the caller.
            // This catch order compiles only because GoExceptionOperacional does not derive from
            // GoException. The final Exception handler catches anything else, including provider
            // errors.
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    public DataTable ListarCheques(int conta_bancaria, int? nro_talao)
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        DataTable objResultado = new DataTable();

        DbCommand objCmd = objBanco.Cria_Comando("CNDSP_FOLHASCHEQUE_LISTA");
        objCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] parametros = new DbParameter[] { objBanco.Cria_Parametro("@p_Conta_Bancaria"), 
                                                       objBanco.Cria_Parametro("@p_Talao"),
                                                       objBanco.Cria_Parametro("@p_UserName")};

        parametros[0].IsNullable = true;
        parametros[1].IsNullable = true;
        parametros[2].IsNullable = true;

        parametros[0].Value = conta_bancaria;
        // A null nro_talao boxes to null here, so the booklet filter arrives in the same state as
        // the unassigned @p_UserName.
        parametros[1].Value = nro_talao;

        // The name is resolved lazily and stored in the field. On one instance, only the first
        // user-filtered call calls Membership.GetUser(); every later call, in any method of this
        // class, uses the stored name.
        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = System.Web.Security.Membership.GetUser().UserName;
        }

        // This one-argument overload is used only by ListarCheques, ListarChequesCancel and
        // ListarChequesCancelOperacao. The emission methods pass an extra number. When the check
        // is true, parametros[2] keeps no value, so an administrator's call carries no user name
        // at all.
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario))
        {
            parametros[2].Value = _Usuario;
        }
        objCmd.Parameters.AddRange(parametros);

        try
        {
            objBanco.ExecuteQuery(ref objCmd, ref objResultado);
            return objResultado;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    public DataTable ListarChequesCancel(int conta_bancaria, int? nro_talao)
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        DataTable objResultado = new DataTable();

        DbCommand objCmd = objBanco.Cria_Comando("CNDSP_CANCELFOLHASCHEQUE_LISTA");
        objCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] parametros = new DbParameter[] { objBanco.Cria_Parametro("@p_Conta_Bancaria"), 
                                                       objBanco.Cria_Parametro("@p_Talao"),
                                                       objBanco.Cria_Parametro("@p_UserName")};

        parametros[0].IsNullable = true;
        parametros[1].IsNullable = true;
        parametros[2].IsNullable = true;

        parametros[0].Value = conta_bancaria;
        parametros[1].Value = nro_talao;

        // Shares the stored _Usuario with every other method of this instance, so calling
        // ListarCheques first means no second Membership lookup happens here.
        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = System.Web.Security.Membership.GetUser().UserName;
        }

        if (!BaseUtility.GetUsuarioAdministrador(_Usuario))
        {
            parametros[2].Value = _Usuario;
        }

        objCmd.Parameters.AddRange(parametros);

        try
        {
            objBanco.ExecuteQuery(ref objCmd, ref objResultado);
            return objResultado;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    /// <summary>
    /// Sends a cancellation request and returns whatever table CNDSP_CANCELFOLHASCHEQUE_OPERACAO
    /// produces. Codigos is passed as a single string exactly as received, and this method does not
    /// parse or split it. Valida is sent as given, and the method does not interpret its value. The
    /// nullable account, booklet and cheque arguments box to null when empty.
    /// </summary>
    public DataTable ListarChequesCancelOperacao(string Codigos, DateTime Data_Cancel, int Valida, int? Conta_Bancaria, int? Nro_Talao, string Serie, int? Nro_Cheque)
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        DataTable objResultado = new DataTable();

        DbCommand objCmd = objBanco.Cria_Comando("CNDSP_CANCELFOLHASCHEQUE_OPERACAO");
        objCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] parametros = new DbParameter[] { objBanco.Cria_Parametro("@p_Codigos"), 
                                                       objBanco.Cria_Parametro("@p_DataCancel"),
                                                       objBanco.Cria_Parametro("@p_Valida"),
                                                       objBanco.Cria_Parametro("@p_Conta_Bancaria"),
                                                       objBanco.Cria_Parametro("@p_Nro_Talao"),
                                                       objBanco.Cria_Parametro("@p_Serie"),
                                                       objBanco.Cria_Parametro("@p_Cheque"),
                                                       objBanco.Cria_Parametro("@p_NomeUsuario"),
                                                       objBanco.Cria_Parametro("@p_Usuario")};

        // Every one of the nine parameters is marked nullable in one loop, so no index can be
        // missed when the list changes.
        foreach (var parametro in parametros)
        {
            parametro.IsNullable = true;
        }

        // Indexes 0 to 6 follow the method arguments in order. Indexes 7 and 8 are both user-name
        // slots and are filled below from _Usuario.
        parametros[0].Value = Codigos;
        parametros[1].Value = Data_Cancel;
        parametros[2].Value = Valida;
        parametros[3].Value = Conta_Bancaria;
        parametros[4].Value = Nro_Talao;
        parametros[5].Value = Serie;
        parametros[6].Value = Nro_Cheque;

        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = System.Web.Security.Membership.GetUser().UserName;
        }

        // @p_NomeUsuario follows the usual rule and is set only when the caller is not an
        // administrator.
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario))
        {
            parametros[7].Value = _Usuario;
        }

        // Unlike @p_NomeUsuario, @p_Usuario always gets the resolved name, administrator or not.
        // For an administrator the procedure gets index 8 but not index 7; for anyone else both
        // hold the same name.
        parametros[8].Value = _Usuario;

        objCmd.Parameters.AddRange(parametros);

        try
        {
            objBanco.ExecuteQuery(ref objCmd, ref objResultado);
            return objResultado;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
    }

    /// <summary>
    /// Builds a DataSet of available cheques for a range of bank accounts and can run against a
    /// connection string the caller supplies. It neither reads nor writes _Usuario. The user filter
    /// and the administrator check both use the Usuario argument, and the system code falls back to
    /// BaseUtility when zero.
    /// </summary>
    public DataSet ListaChequeDisponivel(int _BancaIni, int _BancaFin, int? _Quantidade, bool _Baixados, bool _SemTalao, string _StringConexao, int _CodigoSistema, string Usuario)
    {
        var dsListaCheque = new DataSet();
        string _String = string.Empty;
        // Only an exactly empty string selects BaseUtility.Retorna_StringConexao(). A null
        // connection string fails the == string.Empty test and takes the else branch, so null is
        // used as the connection string.
        if (_StringConexao == string.Empty)
        {
            _String = BaseUtility.Retorna_StringConexao();
        }
        else
        {
            _String = _StringConexao;
        }
        // string.Concat with one argument returns that string, or an empty string for null. The
        // provider name "System.Data.SqlClient" is given explicitly here, unlike the other
        // methods, which use the parameterless csDALTelmerix constructor.
        csDALTelmerix objConexao = new csDALTelmerix(string.Concat(_String), "System.Data.SqlClient", false);
        DbCommand objCmdDataSet = objConexao.Cria_Comando("CNDSP_Relacao_Cheques_Disponiveis");
        objCmdDataSet.CommandType = CommandType.StoredProcedure;

        DbParameter[] parametros = new DbParameter[] { objConexao.Cria_Parametro("@p_Conta_Bancaria_Ini"),
                                                       objConexao.Cria_Parametro("@p_Conta_Bancaria_Fin"),
                                                       objConexao.Cria_Parametro("@p_Quantidade"),
                                                       objConexao.Cria_Parametro("@p_Baixados"),
                                                       objConexao.Cria_Parametro("@p_Sem_Talao"),
                                                       objConexao.Cria_Parametro("@p_UserName"),
                                                       objConexao.Cria_Parametro("@p_sistema")};

        // The loop starts at index 1, so @p_Conta_Bancaria_Ini is the one parameter not marked
        // nullable, while the other six are. Its int argument always carries a value.
        for (int i = 1; i < parametros.Length; i++)
            parametros[i].IsNullable = true;

        parametros[0].Value = _BancaIni;
        parametros[1].Value = _BancaFin;
        parametros[2].Value = _Quantidade;
        parametros[3].Value = _Baixados;
        parametros[4].Value = _SemTalao;
        // The administrator check uses the same source as the connection. With the default
        // connection, the parameterless GetUsuarioAdministrador() overload decides. With a
        // caller-supplied connection, the check gets Usuario, the number 85 and that connection
        // string. In both cases only a non-administrator gets Usuario as @p_UserName.
        if (_StringConexao == string.Empty)
        {
            if (!BaseUtility.GetUsuarioAdministrador())
                parametros[5].Value = Usuario;
        }
        else
        {
            if (!BaseUtility.GetUsuarioAdministrador(Usuario, 85, _StringConexao))
                parametros[5].Value = Usuario;
        }
        // Zero means "use BaseUtility.GetCodigoSistema()", and any other value is sent as is. For
        // example, _CodigoSistema 0 sends BaseUtility's code, while 12 sends 12.
        parametros[6].Value = _CodigoSistema == 0 ? BaseUtility.GetCodigoSistema() : _CodigoSistema;

        objCmdDataSet.Parameters.AddRange(parametros);

        try
        {
            // This ExecuteQuery overload fills the DataSet and receives the name "table" as its
            // third argument. The DataSet reference is returned from inside the try block.
            objConexao.ExecuteQuery(ref objCmdDataSet, ref dsListaCheque, "table");
            return dsListaCheque;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            // The return value is already evaluated before this block runs, so setting these
            // locals to null does not affect the DataSet the caller receives.
            dsListaCheque = null;
            objCmdDataSet = null;
            objConexao = null;
        }
    }

    /// <summary>
    /// Asks CNDSP_PROXIMO_CHEQUE for the next cheque of an account and returns a two-element array:
    /// element 0 is the returned series and element 1 is the returned number. Either element stays
    /// null when the procedure leaves its output as DBNull. serie is typed object so a raw data
    /// cell can be passed directly.
    /// </summary>
    public object[] ProximoCheque(int conta_bancaria, object serie, int? numero)
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objCmd = objBanco.Cria_Comando("CNDSP_PROXIMO_CHEQUE");
        objCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] parametros = new DbParameter[] { objBanco.Cria_Parametro("@p_ContaBancaria"),
                                                        objBanco.Cria_Parametro("@p_Serie"),
                                                        objBanco.Cria_Parametro("@p_Numero"),
                                                        objBanco.Cria_Parametro("@p_Serie_Ret"),
                                                        objBanco.Cria_Parametro("@p_Numero_Ret")};

        // Only the series and number inputs are nullable; the account in index 0 always gets a
        // value.
        parametros[1].IsNullable = true;
        parametros[2].IsNullable = true;
        // For a string output parameter the provider needs an explicit Size. A series longer than
        // 8 characters from the procedure would not come back whole.
        parametros[3].Direction = ParameterDirection.Output;
        parametros[3].DbType = DbType.String;
        parametros[3].Size = 8;

        // The number output is typed Int32, so _Retorno[1] holds a boxed int whenever the
        // procedure returns a number.
        parametros[4].Direction = ParameterDirection.Output;
        parametros[4].DbType = DbType.Int32;

        parametros[0].Value = conta_bancaria;
        // Null and DBNull both leave @p_Serie unset. Any other object is sent as its ToString()
        // text, so the integer 12 is sent as "12" and the string "A" as "A". A null numero
        // likewise leaves @p_Numero unset.
        if (serie != null && !Convert.IsDBNull(serie)) parametros[1].Value = serie.ToString();
        if (numero != null) parametros[2].Value = numero;

        objCmd.Parameters.AddRange(parametros);

        try
        {
            // Output values can be read only after the command has run. Here they are read from
            // the same parameter objects that were added to the command, which is why the array is
            // still needed after AddRange.
            objBanco.ExecuteNonQuery(ref objCmd);
            object[] _Retorno = new object[2];
            // DBNull outputs stay as plain null in the returned array, so callers test for null,
            // not DBNull. For example, series "A" with no number returns {"A", null}, and no
            // outputs at all return {null, null}.
            if (!Convert.IsDBNull(parametros[3].Value)) _Retorno[0] = parametros[3].Value;
            if (!Convert.IsDBNull(parametros[4].Value)) _Retorno[1] = parametros[4].Value;
            return _Retorno;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            // The outputs are copied into _Retorno before this block runs, so disposing the
            // command here does not affect the returned values.
            objBanco = null;
            parametros = null;

            if (objCmd != null)
                objCmd.Dispose();
        }
    }

    /// <summary>
    /// Cancels one cheque through CNDSP_EMISSAO_CHEQUES_CANCELA. All five values come from the
    /// arguments: the user name is the Usuario argument, and there is no administrator check and no
    /// use of _Usuario. No parameter is marked nullable, so serie and Usuario are sent as given.
    /// </summary>
    public void Cancela_Cheque(int id_cheque, int conta_bancaria, string serie, int numero, string Usuario)
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objCmd = objBanco.Cria_Comando("CNDSP_EMISSAO_CHEQUES_CANCELA");
        objCmd.CommandType = CommandType.StoredProcedure;
        // CommandTimeout is measured in seconds, so 360 allows the procedure to run for up to six
        // minutes before the provider stops waiting.
        objCmd.CommandTimeout = 360;

        DbParameter[] parametros = new DbParameter[] { objBanco.Cria_Parametro("@p_Id_Cheque"),
                                                       objBanco.Cria_Parametro("@p_ContaBancaria"),
                                                       objBanco.Cria_Parametro("@p_Serie"),
                                                       objBanco.Cria_Parametro("@p_Numero"),
                                                       objBanco.Cria_Parametro("@p_UserName")};

        parametros[0].Value = id_cheque;
        parametros[1].Value = conta_bancaria;
        parametros[2].Value = serie;
        parametros[3].Value = numero;
        parametros[4].Value = Usuario;

        objCmd.Parameters.AddRange(parametros);

        try
        {
            // ExecuteNonQuery is used because cancellation returns nothing to this method. A
            // failure surfaces only through the rethrown exceptions below.
            objBanco.ExecuteNonQuery(ref objCmd);
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            objBanco = null;
            parametros = null;

            if (objCmd != null)
                objCmd.Dispose();
        }
    }

    /// <summary>
    /// Sends a cheque id, a payee name and an amount to CNDSP_CHEQUE_AUX_OPERACAO and returns
    /// nothing. The decimal amount is passed unchanged, with no rounding or scale set here. The
    /// same six-minute timeout is used as for cancellation.
    /// </summary>
    public void Atualiza_Cheque_Aux(int id_cheque, string favorecido, decimal valor)
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objCmd = objBanco.Cria_Comando("CNDSP_CHEQUE_AUX_OPERACAO");
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandTimeout = 360;

        // None of these three parameters is marked nullable, unlike the listing methods; a null
        // favorecido still ends up as a null Value.
        DbParameter[] parametros = new DbParameter[] { objBanco.Cria_Parametro("@p_ID"),
                                                       objBanco.Cria_Parametro("@p_FAVORECIDO"),
                                                       objBanco.Cria_Parametro("@p_VALOR")};

        parametros[0].Value = id_cheque;
        parametros[1].Value = favorecido;
        parametros[2].Value = valor;

        objCmd.Parameters.AddRange(parametros);
        try
        {
            objBanco.ExecuteNonQuery(ref objCmd);
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            objBanco = null;
            parametros = null;

            if (objCmd != null)
                objCmd.Dispose();
        }
    }

    /// <summary>
    /// Sends a cheque id, an entry number (nrolancto) and an amount to
    /// CNDSP_LANCTOS_CHEQUE_AUX_OPERACAO. It has the same shape as Atualiza_Cheque_Aux: three
    /// positional inputs, no output, no user name, and a 360-second timeout.
    /// </summary>
    public void Atualiza_Lanctos_Cheque_Aux(int id_cheque, int nrolancto, decimal valor)
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objCmd = objBanco.Cria_Comando("CNDSP_LANCTOS_CHEQUE_AUX_OPERACAO");
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandTimeout = 360;

        DbParameter[] parametros = new DbParameter[] { objBanco.Cria_Parametro("@p_ID_CHEQUE"),
                                                       objBanco.Cria_Parametro("@p_NROLANCTO"),
                                                       objBanco.Cria_Parametro("@p_VALOR")};

        parametros[0].Value = id_cheque;
        parametros[1].Value = nrolancto;
        parametros[2].Value = valor;

        objCmd.Parameters.AddRange(parametros);
        try
        {
            // Nothing is read back after the call, so the procedure's effect is visible only in
            // the database.
            objBanco.ExecuteNonQuery(ref objCmd);
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            objBanco = null;
            parametros = null;

            if (objCmd != null)
                objCmd.Dispose();
        }
    }

    /// <summary>
    /// Runs the emission procedure CNDSP_EMISSAO_CHEQUES over a date range for two bank accounts:
    /// one for the entries and one for emission. It takes optional manager, condominio, block,
    /// ledger account, payee and payment-type filters, and returns the resulting table. The user
    /// filter uses the 85 overload of the administrator check.
    /// </summary>
    public DataTable ProcessaEmissaoCheque(DateTime DataInicial, DateTime DataFinal, int ContaBancariaLancamentos, int ContaBancariaEmissao,
                                           int? Gerente, int? Condominio, string Bloco, int? ContaContabil, string Favorecido, string TipoPagto, DateTime Data_Emissao)
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objCmd = objBanco.Cria_Comando("CNDSP_EMISSAO_CHEQUES");
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandTimeout = 360;

        DbParameter[] parametros = new DbParameter[] { objBanco.Cria_Parametro("@p_DataInicial"), 
                                                        objBanco.Cria_Parametro("@p_DataFinal"),
                                                        objBanco.Cria_Parametro("@p_ContaBancariaLancamentos"),
                                                        objBanco.Cria_Parametro("@p_ContaBancariaEmissao"),
                                                        objBanco.Cria_Parametro("@p_Gerente"),
                                                        objBanco.Cria_Parametro("@p_Condominio"),
                                                        objBanco.Cria_Parametro("@p_Bloco"),
                                                        objBanco.Cria_Parametro("@p_ContaContabil"),
                                                        objBanco.Cria_Parametro("@p_Favorecido"),
                                                        objBanco.Cria_Parametro("@p_TipoPagto"),
                                                        objBanco.Cria_Parametro("@p_Data_Emissao"),
                                                        objBanco.Cria_Parametro("@p_UserName"),
                                                     };
        // All twelve parameters are made nullable, because most filters here are optional.
        foreach (var param in parametros)
        {
            param.IsNullable = true;
        }

        parametros[0].Value = DataInicial;
        parametros[1].Value = DataFinal;
        parametros[2].Value = ContaBancariaLancamentos;
        parametros[3].Value = ContaBancariaEmissao;
        // Null ints box to null Values, so an unspecified Gerente, Condominio or ContaContabil is
        // sent in the same state as an unassigned parameter.
        parametros[4].Value = Gerente;
        parametros[5].Value = Condominio;

        // An empty string leaves the parameter without a value instead of sending "". For example,
        // Bloco "" sends nothing and Bloco "B" sends "B". A null Bloco passes the != "" test, but
        // it assigns null, which ends in the same unset state. Favorecido and TipoPagto below
        // follow the same rule.
        if (Bloco != "") parametros[6].Value = Bloco;
        parametros[7].Value = ContaContabil;

        if (Favorecido != "") parametros[8].Value = Favorecido;
        if (TipoPagto != "") parametros[9].Value = TipoPagto;
        parametros[10].Value = Data_Emissao;
        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = System.Web.Security.Membership.GetUser().UserName;
        }

        // This group passes 85 with the name. GER methods pass 88 and IMV methods pass 90, so each
        // group's administrator check differs only in that number.
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 85))
        {
            parametros[11].Value = _Usuario;
        }

        objCmd.Parameters.AddRange(parametros);
        // The result table is created after the parameters are attached and only just before the
        // query runs.
        DataTable objResultado = new DataTable();
        try
        {
            objBanco.ExecuteQuery(ref objCmd, ref objResultado);
            return objResultado;
        }
        catch (Exception Ex)
        {
            // This method has only a general handler. A GoException or GoExceptionOperacional
            // raised during the query reaches the caller as a plain Exception with the same
            // message, unlike the methods with three handlers.
            throw new Exception(Ex.Message);
        }
        finally
        {
            objBanco = null;
            parametros = null;

            if (objResultado != null)
                objResultado.Dispose();

            if (objCmd != null)
                objCmd.Dispose();

        }
    }

    public bool ValidaImpressaoCheque(int id_cheque, DateTime data, int conta_bancaria, string serie, int numero)
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objCmd = objBanco.Cria_Comando("CNDSP_VALIDA_IMPRESSAO_CHEQUES");
        objCmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] parametros = new DbParameter[] { objBanco.Cria_Parametro("@p_id_cheque"),
                                                       objBanco.Cria_Parametro("@p_Data"),
                                                       objBanco.Cria_Parametro("@p_ContaBancaria"),
                                                       objBanco.Cria_Parametro("@p_Serie"),
                                                       objBanco.Cria_Parametro("@p_Numero"),
                                                       objBanco.Cria_Parametro("@p_ret")};

        parametros[3].IsNullable = true;
        parametros[4].IsNullable = true;

        // @p_ret is output-only. The value assigned to the five inputs below does not touch it,
        // and its typed DbType.Boolean lets the provider return a bool.
        parametros[5].Direction = ParameterDirection.Output;
        parametros[5].DbType = DbType.Boolean;

        parametros[0].Value = id_cheque;
        parametros[1].Value = data;
        parametros[2].Value = conta_bancaria;
        parametros[3].Value = serie;
        parametros[4].Value = numero;
        objCmd.Parameters.AddRange(parametros);

        try
        {
            objBanco.ExecuteNonQuery(ref objCmd);
            // Convert.ToBoolean turns a returned bool into the result. If @p_ret comes back as
            // DBNull, the conversion throws InvalidCastException, and the last handler rethrows
            // that as a plain Exception.
            return Convert.ToBoolean(parametros[5].Value);
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            objBanco = null;
            parametros = null;

            if (objCmd != null)
                objCmd.Dispose();

        }
    }

    /// <summary>
    /// Sends only the bank account id to CNDSP_LIBERA_CONTABANCARIA_CHEQUE and returns nothing. It
    /// uses the default command timeout, unlike the emission and cancellation calls.
    /// </summary>
    public void LiberaContaBancaria_Cheque(int conta_bancaria)
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objCmd = objBanco.Cria_Comando("CNDSP_LIBERA_CONTABANCARIA_CHEQUE");
        objCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] objParametros = new DbParameter[] { objBanco.Cria_Parametro("@p_ContaBancaria") };
        objParametros[0].Value = conta_bancaria;

        objCmd.Parameters.AddRange(objParametros);

        try
        {
            // Nothing is returned or read back, so this call succeeds whenever the procedure
            // raises no error.
            objBanco.ExecuteNonQuery(ref objCmd);
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            objBanco = null;
            objParametros = null;

            if (objCmd != null)
                objCmd.Dispose();
        }
    }

    public int Confirma_Emissao_Cheque(int id_cheque, int conta_bancaria, string serie, int numero, DateTime data, string Usuario, bool Tem_Sistema)
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objCmd = objBanco.Cria_Comando("CNDSP_EMISSAO_CHEQUES_CONFIRMA");
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandTimeout = 360;

        DbParameter[] parametros = new DbParameter[] { objBanco.Cria_Parametro("@p_Id_Cheque"),
                                                       objBanco.Cria_Parametro("@p_ContaBancaria"),
                                                       objBanco.Cria_Parametro("@p_Serie"),
                                                       objBanco.Cria_Parametro("@p_Numero"),
                                                       objBanco.Cria_Parametro("@p_Data"),
                                                       objBanco.Cria_Parametro("@p_Conciliacao"),
                                                       objBanco.Cria_Parametro("@p_UserName"),
                                                       objBanco.Cria_Parametro("@p_Nro_Copia")};

        parametros[0].Value = id_cheque;
        parametros[1].Value = conta_bancaria;
        parametros[2].Value = serie;
        parametros[3].Value = numero;
        parametros[4].Value = data;
        // The bool Tem_Sistema is sent as @p_Conciliacao; this is the only place that argument is
        // used.
        parametros[5].Value = Tem_Sistema;
        parametros[6].Value = Usuario;

        // The output parameter is configured after the inputs but before AddRange, so it is
        // already typed Int32 when the command runs.
        parametros[7].Direction = ParameterDirection.Output;
        parametros[7].DbType = DbType.Int32;

        objCmd.Parameters.AddRange(parametros);
        try
        {
            objBanco.ExecuteNonQuery(ref objCmd);
            // A DBNull output makes the method return 0. Callers therefore cannot tell a missing
            // copy number from a real 0: for example, output 3 returns 3, and output DBNull
            // returns 0.
            if (!Convert.IsDBNull(parametros[7].Value))
            {
                return Convert.ToInt32(parametros[7].Value);
            }
            return 0;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            objBanco = null;
            parametros = null;

            if (objCmd != null)
                objCmd.Dispose();

        }
    }

    /// <summary>
    /// Starts printing a single cheque through CNDSP_EMISSAO_CHEQUES_AVULSO for a date, account,
    /// series and number, and returns the procedure's table. The user filter follows the 85
    /// administrator check.
    /// </summary>
    public DataTable IniciaImpressaoChequeAvulso(DateTime data, int conta_bancaria, string serie, int numero)
    {

        DataTable objResultado = new DataTable();

        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objCmd = objBanco.Cria_Comando("CNDSP_EMISSAO_CHEQUES_AVULSO");
        objCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] parametros = new DbParameter[] { objBanco.Cria_Parametro("@p_Data"),
                                                       objBanco.Cria_Parametro("@p_ContaBancaria"),
                                                       objBanco.Cria_Parametro("@p_Serie"),
                                                       objBanco.Cria_Parametro("@p_Numero"),
                                                       objBanco.Cria_Parametro("@p_UserName")};
        // Only @p_UserName is marked nullable, because an administrator's call leaves it with no
        // value.
        parametros[4].IsNullable = true;

        parametros[0].Value = data;
        parametros[1].Value = conta_bancaria;
        parametros[2].Value = serie;
        parametros[3].Value = numero;

        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = System.Web.Security.Membership.GetUser().UserName;
        }

        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 85))
        {
            parametros[4].Value = _Usuario;
        }

        objCmd.Parameters.AddRange(parametros);
        try
        {
            objBanco.ExecuteQuery(ref objCmd, ref objResultado);
            return objResultado;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            objBanco = null;
            parametros = null;

            if (objResultado != null)
                objResultado.Dispose();

            if (objCmd != null)
                objCmd.Dispose();
        }
    }

    /// <summary>
    /// Lists single cheques through CNDSP_EMISSAO_CHEQUES_AVULSO_LISTA for a cheque id, an account,
    /// a date range and a CondoIni to CondoFin range. All range bounds are plain ints, so every
    /// call sends both ends. The command gets the same 360-second timeout as emission.
    /// </summary>
    public DataTable ChequeAvulso_Lista(int id_cheque, int ContaBancaria, DateTime DtIni, DateTime DtFin, int CondoIni, int CondoFin)
    {
        DataTable objResultado = new DataTable();

        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objCmd = objBanco.Cria_Comando("CNDSP_EMISSAO_CHEQUES_AVULSO_LISTA");
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandTimeout = 360;

        DbParameter[] objParametros = new DbParameter[] 
        { 
            objBanco.Cria_Parametro("@p_id_cheque"),
            objBanco.Cria_Parametro("@p_ContaBancaria"),
            objBanco.Cria_Parametro("@p_Data_Ini"),
            objBanco.Cria_Parametro("@p_Data_Fin"),
            objBanco.Cria_Parametro("@p_Condo_Ini"),
            objBanco.Cria_Parametro("@p_Condo_Fin"),
            objBanco.Cria_Parametro("@p_UserName")
        };

        // As in IniciaImpressaoChequeAvulso, only the user-name slot is nullable, because
        // administrators get no value there.
        objParametros[6].IsNullable = true;

        objParametros[0].Value = id_cheque;
        objParametros[1].Value = ContaBancaria;
        objParametros[2].Value = DtIni;
        objParametros[3].Value = DtFin;
        objParametros[4].Value = CondoIni;
        objParametros[5].Value = CondoFin;
        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = System.Web.Security.Membership.GetUser().UserName;
        }

        // Same 85 check as the other CNDSP emission methods; _Usuario is resolved first if still
        // blank.
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 85))
        {
            objParametros[6].Value = _Usuario;
        }
        objCmd.Parameters.AddRange(objParametros);
        try
        {
            objBanco.ExecuteQuery(ref objCmd, ref objResultado);
            return objResultado;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            objBanco = null;
            objParametros = null;

            if (objResultado != null)
                objResultado.Dispose();

            if (objCmd != null)
                objCmd.Dispose();
        }
    }

    /// <summary>
    /// Calls CNDSP_EMISSAO_CHEQUES_AVULSO_VERIF_SALDO and joins the first column of every returned
    /// row into one comma-separated string. Each value is left-padded with zeros to at least four
    /// characters. An empty result gives an empty string. For example, rows 7, 123 and 45678 give
    /// "0007,0123,45678".
    /// </summary>
    public string Cheque_Avulso_Verifica_Saldo(int id_cheque)
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objCmd = objBanco.Cria_Comando("CNDSP_EMISSAO_CHEQUES_AVULSO_VERIF_SALDO");
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandTimeout = 360;

        DbParameter[] parametros = new DbParameter[] { objBanco.Cria_Parametro("@p_Id_Cheque") };

        parametros[0].Value = id_cheque;

        objCmd.Parameters.AddRange(parametros);

        DataTable resultado = null;
        string _Retorno = string.Empty;
        try
        {
            // A new table is created inside the try block, so a failure while creating it is
            // handled by the same handlers as the query.
            resultado = new DataTable();
            objBanco.ExecuteQuery(ref objCmd, ref resultado);
            if (resultado != null && resultado.Rows.Count > 0)
            {
                foreach (DataRow row in resultado.Rows)
                {
                    // A comma goes before every value except the first. After the first row
                    // _Retorno always holds at least four characters, so the emptiness test adds
                    // separators correctly from the second row onward.
                    if (_Retorno != string.Empty) _Retorno += ",";

                    // PadLeft only lengthens, never truncates: "7" becomes "0007" and "45678"
                    // stays "45678". A DBNull cell turns into an empty string through ToString(),
                    // which pads to "0000".
                    _Retorno += row[0].ToString().PadLeft(4, '0');
                }
                return _Retorno;
            }
            else
                return string.Empty;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            // The string is built before this block runs, so disposing resultado here does not
            // affect what the caller receives.
            objBanco = null;
            parametros = null;

            if (resultado != null)
                resultado.Dispose();

            if (objCmd != null)
                objCmd.Dispose();
        }
    }

    /// <summary>
    /// GER version of emission processing on GERSP_EMISSAO_CHEQUES. In place of the manager,
    /// condominio, block and ledger-account filters it takes a single optional Empresa, so it has
    /// nine parameters instead of twelve. The administrator check uses 88.
    /// </summary>
    public DataTable ProcessaEmissaoCheque_GER(DateTime DataInicial, DateTime DataFinal, int ContaBancariaLancamentos, int ContaBancariaEmissao,
                                               int? Empresa, string Favorecido, string TipoPagto, DateTime Data_Emissao)
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objCmd = objBanco.Cria_Comando("GERSP_EMISSAO_CHEQUES");
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandTimeout = 360;

        DbParameter[] parametros = new DbParameter[] { objBanco.Cria_Parametro("@p_DataInicial"), 
                                                        objBanco.Cria_Parametro("@p_DataFinal"),
                                                        objBanco.Cria_Parametro("@p_ContaBancariaLancamentos"),
                                                        objBanco.Cria_Parametro("@p_ContaBancariaEmissao"),
                                                        objBanco.Cria_Parametro("@p_Empresa"),
                                                        objBanco.Cria_Parametro("@p_Favorecido"),
                                                        objBanco.Cria_Parametro("@p_TipoPagto"),
                                                        objBanco.Cria_Parametro("@p_Data_Emissao"),
                                                        objBanco.Cria_Parametro("@p_UserName")
                                                     };
        // Every parameter is nullable, as in the CNDSP emission call.
        foreach (var param in parametros)
        {
            param.IsNullable = true;
        }

        parametros[0].Value = DataInicial;
        parametros[1].Value = DataFinal;
        parametros[2].Value = ContaBancariaLancamentos;
        parametros[3].Value = ContaBancariaEmissao;
        parametros[4].Value = Empresa;

        // Empty Favorecido or TipoPagto leaves the parameter unset; indexes 5 and 6 here
        // correspond to 8 and 9 in ProcessaEmissaoCheque.
        if (Favorecido != "") parametros[5].Value = Favorecido;
        if (TipoPagto != "") parametros[6].Value = TipoPagto;
        parametros[7].Value = Data_Emissao;
        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = System.Web.Security.Membership.GetUser().UserName;
        }

        // With the GER number 88, a user who is an administrator under the 85 check may still get
        // the user-name filter here, or the other way round, since each check is made separately.
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 88))
        {
            parametros[8].Value = _Usuario;
        }

        objCmd.Parameters.AddRange(parametros);
        DataTable objResultado = new DataTable();
        try
        {
            objBanco.ExecuteQuery(ref objCmd, ref objResultado);
            return objResultado;
        }
        catch (Exception Ex)
        {
            // As in ProcessaEmissaoCheque, only a general handler exists, so domain exceptions
            // reach the caller as plain Exception.
            throw new Exception(Ex.Message);
        }
        finally
        {
            objBanco = null;
            parametros = null;

            if (objResultado != null)
                objResultado.Dispose();

            if (objCmd != null)
                objCmd.Dispose();

        }
    }

    /// <summary>
    /// GER version of ValidaImpressaoCheque: the same six parameters, Boolean output and
    /// conversion, but it calls GERSP_VALIDA_IMPRESSAO_CHEQUES.
    /// </summary>
    public bool ValidaImpressaoCheque_GER(int id_cheque, DateTime data, int conta_bancaria, string serie, int numero)
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objCmd = objBanco.Cria_Comando("GERSP_VALIDA_IMPRESSAO_CHEQUES");
        objCmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] parametros = new DbParameter[] { objBanco.Cria_Parametro("@p_id_cheque"),
                                                       objBanco.Cria_Parametro("@p_Data"),
                                                       objBanco.Cria_Parametro("@p_ContaBancaria"),
                                                       objBanco.Cria_Parametro("@p_Serie"),
                                                       objBanco.Cria_Parametro("@p_Numero"),
                                                       objBanco.Cria_Parametro("@p_ret")};

        parametros[3].IsNullable = true;
        parametros[4].IsNullable = true;

        parametros[5].Direction = ParameterDirection.Output;
        parametros[5].DbType = DbType.Boolean;

        parametros[0].Value = id_cheque;
        parametros[1].Value = data;
        parametros[2].Value = conta_bancaria;
        parametros[3].Value = serie;
        parametros[4].Value = numero;
        objCmd.Parameters.AddRange(parametros);

        try
        {
            objBanco.ExecuteNonQuery(ref objCmd);
            // A DBNull @p_ret throws during conversion here as well, rather than returning false.
            return Convert.ToBoolean(parametros[5].Value);
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            objBanco = null;
            parametros = null;

            if (objCmd != null)
                objCmd.Dispose();

        }
    }

    /// <summary>
    /// GER version of LiberaContaBancaria_Cheque. It sends the same single account id to
    /// GERSP_LIBERA_CONTABANCARIA_CHEQUE with the default timeout.
    /// </summary>
    public void LiberaContaBancaria_Cheque_GER(int conta_bancaria)
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objCmd = objBanco.Cria_Comando("GERSP_LIBERA_CONTABANCARIA_CHEQUE");
        objCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] objParametros = new DbParameter[] { objBanco.Cria_Parametro("@p_ContaBancaria") };
        objParametros[0].Value = conta_bancaria;

        objCmd.Parameters.AddRange(objParametros);

        try
        {
            objBanco.ExecuteNonQuery(ref objCmd);
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            objBanco = null;
            objParametros = null;

            if (objCmd != null)
                objCmd.Dispose();
        }
    }

    public int Confirma_Emissao_Cheque_GER(int id_cheque, int conta_bancaria, string serie, int numero, DateTime data, string Usuario, bool Tem_Sistema)
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objCmd = objBanco.Cria_Comando("GERSP_EMISSAO_CHEQUES_CONFIRMA");
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandTimeout = 360;

        DbParameter[] parametros = new DbParameter[] { objBanco.Cria_Parametro("@p_Id_Cheque"),
                                                       objBanco.Cria_Parametro("@p_ContaBancaria"),
                                                       objBanco.Cria_Parametro("@p_Serie"),
                                                       objBanco.Cria_Parametro("@p_Numero"),
                                                       objBanco.Cria_Parametro("@p_Data"),
                                                       objBanco.Cria_Parametro("@p_Conciliacao"),
                                                       objBanco.Cria_Parametro("@p_UserName"),
                                                       objBanco.Cria_Parametro("@p_Nro_Copia")};

        parametros[0].Value = id_cheque;
        parametros[1].Value = conta_bancaria;
        parametros[2].Value = serie;
        parametros[3].Value = numero;
        parametros[4].Value = data;
        parametros[5].Value = Tem_Sistema;
        parametros[6].Value = Usuario;

        parametros[7].Direction = ParameterDirection.Output;
        parametros[7].DbType = DbType.Int32;

        objCmd.Parameters.AddRange(parametros);
        try
        {
            objBanco.ExecuteNonQuery(ref objCmd);
            // Returns the procedure's copy number, or 0 when the output is DBNull.
            if (!Convert.IsDBNull(parametros[7].Value))
            {
                return Convert.ToInt32(parametros[7].Value);
            }
            return 0;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            objBanco = null;
            parametros = null;

            if (objCmd != null)
                objCmd.Dispose();

        }
    }

    public DataTable IniciaImpressaoChequeAvulso_GER(DateTime data, int conta_bancaria, string serie, int numero)
    {

        DataTable objResultado = new DataTable();

        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objCmd = objBanco.Cria_Comando("GERSP_EMISSAO_CHEQUES_AVULSO");
        objCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] parametros = new DbParameter[] { objBanco.Cria_Parametro("@p_Data"),
                                                       objBanco.Cria_Parametro("@p_ContaBancaria"),
                                                       objBanco.Cria_Parametro("@p_Serie"),
                                                       objBanco.Cria_Parametro("@p_Numero"),
                                                       objBanco.Cria_Parametro("@p_UserName")};
        parametros[4].IsNullable = true;

        parametros[0].Value = data;
        parametros[1].Value = conta_bancaria;
        parametros[2].Value = serie;
        parametros[3].Value = numero;

        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = System.Web.Security.Membership.GetUser().UserName;
        }

        // Uses 88 instead of the 85 in IniciaImpressaoChequeAvulso.
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 88))
        {
            parametros[4].Value = _Usuario;
        }

        objCmd.Parameters.AddRange(parametros);
        try
        {
            objBanco.ExecuteQuery(ref objCmd, ref objResultado);
            return objResultado;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            objBanco = null;
            parametros = null;

            if (objResultado != null)
                objResultado.Dispose();

            if (objCmd != null)
                objCmd.Dispose();
        }
    }

    public DataTable ChequeAvulso_Lista_GER(int id_cheque, int ContaBancaria, DateTime DtIni, DateTime DtFin, int EmpresaIni, int EmpreFin)
    {
        DataTable objResultado = new DataTable();

        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objCmd = objBanco.Cria_Comando("GERSP_EMISSAO_CHEQUES_AVULSO_LISTA");
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandTimeout = 360;

        DbParameter[] objParametros = new DbParameter[] 
        { 
            objBanco.Cria_Parametro("@p_id_cheque"),
            objBanco.Cria_Parametro("@p_ContaBancaria"),
            objBanco.Cria_Parametro("@p_Data_Ini"),
            objBanco.Cria_Parametro("@p_Data_Fin"),
            objBanco.Cria_Parametro("@p_Empresa_Ini"),
            objBanco.Cria_Parametro("@p_Empresa_Fin"),
            objBanco.Cria_Parametro("@p_UserName")
        };

        objParametros[6].IsNullable = true;

        objParametros[0].Value = id_cheque;
        objParametros[1].Value = ContaBancaria;
        objParametros[2].Value = DtIni;
        objParametros[3].Value = DtFin;
        objParametros[4].Value = EmpresaIni;
        objParametros[5].Value = EmpreFin;

        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = System.Web.Security.Membership.GetUser().UserName;
        }

        // The user-name slot at index 6 is set only when the 88 check is false.
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 88))
        {
            objParametros[6].Value = _Usuario;
        }
        objCmd.Parameters.AddRange(objParametros);
        try
        {
            objBanco.ExecuteQuery(ref objCmd, ref objResultado);
            return objResultado;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            objBanco = null;
            objParametros = null;

            if (objResultado != null)
                objResultado.Dispose();

            if (objCmd != null)
                objCmd.Dispose();
        }
    }

    /// <summary>
    /// IMV version of emission processing on IMVSP_EMISSAO_CHEQUES. It takes five optional int
    /// filters (Gerente, Imovel, Locador, Contrato, ContaContabil) in addition to the dates and two
    /// accounts, giving thirteen parameters in all. The administrator check uses 90.
    /// </summary>
    public DataTable ProcessaEmissaoChequeIMV(DateTime DataInicial, DateTime DataFinal, int ContaBancariaLancamentos, int ContaBancariaEmissao,
                                              int? Gerente, int? Imovel, int? Locador, int? Contrato, int? ContaContabil,
                                              string Favorecido, string TipoPagto, DateTime Data_Emissao)
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objCmd = objBanco.Cria_Comando("IMVSP_EMISSAO_CHEQUES");
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandTimeout = 360;

        DbParameter[] parametros = new DbParameter[] { objBanco.Cria_Parametro("@p_DataInicial"),
                                                        objBanco.Cria_Parametro("@p_DataFinal"),
                                                        objBanco.Cria_Parametro("@p_ContaBancariaLancamentos"),
                                                        objBanco.Cria_Parametro("@p_ContaBancariaEmissao"),
                                                        objBanco.Cria_Parametro("@p_Gerente"),
                                                        objBanco.Cria_Parametro("@p_Imovel"),
                                                        objBanco.Cria_Parametro("@p_Locador"),
                                                        objBanco.Cria_Parametro("@p_Contrato"),
                                                        objBanco.Cria_Parametro("@p_ContaContabil"),
                                                        objBanco.Cria_Parametro("@p_Favorecido"),
                                                        objBanco.Cria_Parametro("@p_TipoPagto"),
                                                        objBanco.Cria_Parametro("@p_Data_Emissao"),
                                                        objBanco.Cria_Parametro("@p_UserName"),
                                                     };
        // All thirteen parameters are nullable, so any of the five optional ints can be null.
        foreach (var param in parametros)
        {
            param.IsNullable = true;
        }

        parametros[0].Value = DataInicial;
        parametros[1].Value = DataFinal;
        parametros[2].Value = ContaBancariaLancamentos;
        parametros[3].Value = ContaBancariaEmissao;
        // Indexes 4 to 8 take the five nullable filters in argument order; a null one boxes to a
        // null Value.
        parametros[4].Value = Gerente;
        parametros[5].Value = Imovel;
        parametros[6].Value = Locador;
        parametros[7].Value = Contrato;
        parametros[8].Value = ContaContabil;

        // Empty Favorecido or TipoPagto leaves indexes 9 and 10 unset, the same rule as in the
        // other two emission methods.
        if (Favorecido != "") parametros[9].Value = Favorecido;
        if (TipoPagto != "") parametros[10].Value = TipoPagto;
        parametros[11].Value = Data_Emissao;
        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = System.Web.Security.Membership.GetUser().UserName;
        }

        // The IMV group checks with 90, so whether this user is treated as an administrator is
        // decided separately from the 85 and 88 checks.
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 90))
        {
            parametros[12].Value = _Usuario;
        }

        objCmd.Parameters.AddRange(parametros);
        DataTable objResultado = new DataTable();
        try
        {
            objBanco.ExecuteQuery(ref objCmd, ref objResultado);
            return objResultado;
        }
        catch (Exception Ex)
        {
            // Only a general handler here as well: domain exceptions from the query reach the
            // caller as plain Exception with the same message.
            throw new Exception(Ex.Message);
        }
        finally
        {
            objBanco = null;
            parametros = null;

            if (objResultado != null)
                objResultado.Dispose();

            if (objCmd != null)
                objCmd.Dispose();

        }
    }

    public bool ValidaImpressaoChequeIMV(int id_cheque, DateTime data, int conta_bancaria, string serie, int numero)
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objCmd = objBanco.Cria_Comando("IMVSP_VALIDA_IMPRESSAO_CHEQUES");
        objCmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] parametros = new DbParameter[] { objBanco.Cria_Parametro("@p_id_cheque"),
                                                       objBanco.Cria_Parametro("@p_Data"),
                                                       objBanco.Cria_Parametro("@p_ContaBancaria"),
                                                       objBanco.Cria_Parametro("@p_Serie"),
                                                       objBanco.Cria_Parametro("@p_Numero"),
                                                       objBanco.Cria_Parametro("@p_ret")};

        parametros[3].IsNullable = true;
        parametros[4].IsNullable = true;

        parametros[5].Direction = ParameterDirection.Output;
        parametros[5].DbType = DbType.Boolean;

        parametros[0].Value = id_cheque;
        parametros[1].Value = data;
        parametros[2].Value = conta_bancaria;
        parametros[3].Value = serie;
        parametros[4].Value = numero;
        objCmd.Parameters.AddRange(parametros);

        try
        {
            objBanco.ExecuteNonQuery(ref objCmd);
            // The returned bool comes only from the output parameter; the procedure's result rows,
            // if any, are not read.
            return Convert.ToBoolean(parametros[5].Value);
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            objBanco = null;
            parametros = null;

            if (objCmd != null)
                objCmd.Dispose();

        }
    }

    /// <summary>
    /// IMV version of the account release on IMVSP_LIBERA_CONTABANCARIA_CHEQUE, with one input and
    /// no return value.
    /// </summary>
    public void LiberaContaBancaria_ChequeIMV(int conta_bancaria)
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objCmd = objBanco.Cria_Comando("IMVSP_LIBERA_CONTABANCARIA_CHEQUE");
        objCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] objParametros = new DbParameter[] { objBanco.Cria_Parametro("@p_ContaBancaria") };
        objParametros[0].Value = conta_bancaria;

        objCmd.Parameters.AddRange(objParametros);

        try
        {
            objBanco.ExecuteNonQuery(ref objCmd);
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            objBanco = null;
            objParametros = null;

            if (objCmd != null)
                objCmd.Dispose();
        }
    }

    public int Confirma_Emissao_ChequeIMV(int id_cheque, int conta_bancaria, string serie, int numero, DateTime data, string Usuario, bool Tem_Sistema)
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objCmd = objBanco.Cria_Comando("IMVSP_EMISSAO_CHEQUES_CONFIRMA");
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandTimeout = 360;

        DbParameter[] parametros = new DbParameter[] { objBanco.Cria_Parametro("@p_Id_Cheque"),
                                                       objBanco.Cria_Parametro("@p_ContaBancaria"),
                                                       objBanco.Cria_Parametro("@p_Serie"),
                                                       objBanco.Cria_Parametro("@p_Numero"),
                                                       objBanco.Cria_Parametro("@p_Data"),
                                                       objBanco.Cria_Parametro("@p_Conciliacao"),
                                                       objBanco.Cria_Parametro("@p_UserName"),
                                                       objBanco.Cria_Parametro("@p_Nro_Copia")};

        parametros[0].Value = id_cheque;
        parametros[1].Value = conta_bancaria;
        parametros[2].Value = serie;
        parametros[3].Value = numero;
        parametros[4].Value = data;
        parametros[5].Value = Tem_Sistema;
        parametros[6].Value = Usuario;

        parametros[7].Direction = ParameterDirection.Output;
        parametros[7].DbType = DbType.Int32;

        objCmd.Parameters.AddRange(parametros);
        try
        {
            objBanco.ExecuteNonQuery(ref objCmd);
            // The same DBNull-to-0 rule applies: output 2 returns 2, and output DBNull returns 0.
            if (!Convert.IsDBNull(parametros[7].Value))
            {
                return Convert.ToInt32(parametros[7].Value);
            }
            return 0;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            objBanco = null;
            parametros = null;

            if (objCmd != null)
                objCmd.Dispose();

        }
    }

    /// <summary>
    /// IMV version of the single-cheque print start on IMVSP_EMISSAO_CHEQUES_AVULSO, with the
    /// user-name slot filled only when the 90 check is false.
    /// </summary>
    public DataTable IniciaImpressaoChequeAvulsoIMV(DateTime data, int conta_bancaria, string serie, int numero)
    {
        DataTable objResultado = new DataTable();

        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objCmd = objBanco.Cria_Comando("IMVSP_EMISSAO_CHEQUES_AVULSO");
        objCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] parametros = new DbParameter[] { objBanco.Cria_Parametro("@p_Data"),
                                                       objBanco.Cria_Parametro("@p_ContaBancaria"),
                                                       objBanco.Cria_Parametro("@p_Serie"),
                                                       objBanco.Cria_Parametro("@p_Numero"),
                                                       objBanco.Cria_Parametro("@p_UserName")};
        parametros[4].IsNullable = true;

        parametros[0].Value = data;
        parametros[1].Value = conta_bancaria;
        parametros[2].Value = serie;
        parametros[3].Value = numero;

        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = System.Web.Security.Membership.GetUser().UserName;
        }

        // Uses 90 here, matching the other IMV methods.
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 90))
        {
            parametros[4].Value = _Usuario;
        }

        objCmd.Parameters.AddRange(parametros);
        try
        {
            objBanco.ExecuteQuery(ref objCmd, ref objResultado);
            return objResultado;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            objBanco = null;
            parametros = null;

            if (objResultado != null)
                objResultado.Dispose();

            if (objCmd != null)
                objCmd.Dispose();
        }
    }

    public DataTable ChequeAvulso_ListaIMV(int id_cheque, int ContaBancaria, DateTime DtIni, DateTime DtFin, int LocaIni, int LocaFin)
    {
        DataTable objResultado = new DataTable();

        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objCmd = objBanco.Cria_Comando("IMVSP_EMISSAO_CHEQUES_AVULSO_LISTA");
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandTimeout = 360;

        DbParameter[] objParametros = new DbParameter[] 
        { 
            objBanco.Cria_Parametro("@p_id_cheque"),
            objBanco.Cria_Parametro("@p_ContaBancaria"),
            objBanco.Cria_Parametro("@p_Data_Ini"),
            objBanco.Cria_Parametro("@p_Data_Fin"),
            objBanco.Cria_Parametro("@p_Locador_Ini"),
            objBanco.Cria_Parametro("@p_Locador_Fin"),
            objBanco.Cria_Parametro("@p_UserName")
        };

        objParametros[6].IsNullable = true;

        objParametros[0].Value = id_cheque;
        objParametros[1].Value = ContaBancaria;
        objParametros[2].Value = DtIni;
        objParametros[3].Value = DtFin;
        objParametros[4].Value = LocaIni;
        objParametros[5].Value = LocaFin;

        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = System.Web.Security.Membership.GetUser().UserName;
        }

        // The user-name slot at index 6 gets _Usuario only when the 90 administrator check is
        // false, and otherwise stays without a value.
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 90))
        {
            objParametros[6].Value = _Usuario;
        }
        objCmd.Parameters.AddRange(objParametros);
        try
        {
            objBanco.ExecuteQuery(ref objCmd, ref objResultado);
            return objResultado;
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            objBanco = null;
            objParametros = null;

            if (objResultado != null)
                objResultado.Dispose();

            if (objCmd != null)
                objCmd.Dispose();
        }
    }
}
