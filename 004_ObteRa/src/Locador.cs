/*
 * Reads landlord, contract, property, guarantor, tenant and lookup data through csDALTelmerix.
 * Each public method builds its own stored-procedure or SQL-text command, fills the parameters and
 * runs ExecuteQuery into a DataTable, DataSet, ArrayList or string, which it returns or reduces to
 * a bool, char or list. The only shared state is _Usuario. Methods that need it fill it from the
 * ASP.NET Membership user the first time, then reuse it on the same instance. Many queries send
 * that user name only when BaseUtility.GetUsuarioAdministrador says the user fails its check, so
 * the database side can narrow rows by user. No call order is required between the methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DALTelmerix;
using System.Data;
using System.Data.Common;
using System.Web.Security;
using SyvaVia;

/// <summary>
/// Holds no connection or command between calls: each method creates a fresh csDALTelmerix and
/// DbCommand, so the methods are independent of one another apart from the cached user name.
/// </summary>
public class Locador
{
    /// <summary>
    /// An empty or whitespace value means "not resolved yet". The first user-aware method replaces
    /// it with Membership.GetUser().UserName, and later calls on the same instance reuse that name.
    /// Verifica_Locador takes its user as an argument instead, and several plain lookups never read
    /// this field.
    /// </summary>
    private string _Usuario = string.Empty;

    /// <summary>
    /// Leaves _Usuario empty, so user-aware methods take the logged-on Membership user. They need
    /// an authenticated request, because Membership.GetUser() returns null when no user is logged
    /// on and the UserName read would then throw.
    /// </summary>
    public Locador()
    {
    }

    /// <summary>
    /// Lets a caller fix the user instead of relying on Membership. A null, empty or whitespace
    /// argument behaves like the parameterless constructor, because every check uses
    /// IsNullOrWhiteSpace.
    /// </summary>
    public Locador(string Usuario)
    {
        this._Usuario = Usuario;
    }

    /// <summary>
    /// Returns a single count produced by a stored procedure with no parameters and no user filter.
    /// The value comes back as text through the ref string and is then converted to int.
    /// </summary>
    public int QtdeLocadores()
    {
        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando("IMVSP_LOCADOR_COUNT");
        Comm.CommandType = CommandType.StoredProcedure;
        try
        {
            string Retorno = string.Empty;
            // Retorno starts as an empty string. Convert.ToInt32 returns 0 for a null string but
            // throws FormatException for an empty or non-numeric one, so if no value is written
            // here the method fails rather than returning 0.
            DALG.ExecuteQuery(ref Comm, ref Retorno);
            return Convert.ToInt32(Retorno);
        }
        catch (Exception ex)
        {
            // The rethrow builds a new Exception that carries only the message text, so callers
            // lose the original exception type, stack trace and inner exception.
            throw new Exception(ex.Message.ToString());
        }
        finally
        {
            Comm = null;
            DALG = null;
        }
    }

    /// <summary>
    /// Returns the landlord rows between LocIni and LocFin as an untyped ArrayList. For users who
    /// fail the administrator check, the user name is also passed so the procedure can narrow the
    /// result.
    /// </summary>
    public ArrayList ListaLocadores(int LocIni, int LocFin)
    {
        ArrayList List1 = new ArrayList();
        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando("IMVSP_LOCADORES_LISTA");
        Comm.CommandType = CommandType.StoredProcedure;

        DbParameter[] VarPar = new DbParameter[3];
        VarPar[0] = DALG.Cria_Parametro("@p_LOCADOR_INI");
        VarPar[1] = DALG.Cria_Parametro("@p_LOCADOR_FIN");
        VarPar[2] = DALG.Cria_Parametro("@p_USERNAME");

        VarPar[0].Value = LocIni;
        VarPar[1].Value = LocFin;
        // Lazy resolution of the user: this runs only while _Usuario is still blank. Once filled,
        // the Membership lookup is skipped on later calls.
        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = Membership.GetUser().UserName;
        }
        // The user name is assigned only when the check returns false. Otherwise @p_USERNAME is
        // added with no Value set, which is how users who pass the check request the unfiltered
        // list.
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 90))
        {
            VarPar[2].Value = _Usuario;
        }
        Comm.Parameters.AddRange(VarPar);
        try
        {
            DALG.ExecuteQuery(ref Comm, ref List1);
            return List1;
        }
        catch (GoException ex)
        {
            // Each typed catch rebuilds the same exception type from its message only, keeping the
            // type visible to callers while dropping the inner exception. C# rejects a catch that
            // an earlier one already covers, so GoExceptionOperacional does not derive from
            // GoException.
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
            Comm = null;
            DALG = null;
            List1 = null;
        }
    }

    /// <summary>
    /// Shortcut that always passes true for IncluirBaixados. The extra try/catch only rewraps
    /// whatever the three-argument overload throws into a plain Exception with the same message.
    /// </summary>
    public DataTable ListaDadosLocadores(int LocIni, int LocFin)
    {
        try
        {
            return ListaDadosLocadores(LocIni, LocFin, true);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
    }

    /// <summary>
    /// IncluirBaixados is a nullable bool, so callers can send true, false or null to the
    /// procedure. The two-argument overload always uses true.
    /// </summary>
    public DataTable ListaDadosLocadores(int LocIni, int LocFin, bool? IncluirBaixados)
    {
        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando("IMVSP_LOCADORESDADOS_LISTA");
        Comm.CommandType = CommandType.StoredProcedure;

        DataTable DATA = new DataTable();

        DbParameter[] VarPar = new DbParameter[4];
        VarPar[0] = DALG.Cria_Parametro("@p_LOCADOR_INI");
        VarPar[1] = DALG.Cria_Parametro("@p_LOCADOR_FIN");
        VarPar[2] = DALG.Cria_Parametro("@p_LOCADOR_BAIXADOS");
        VarPar[3] = DALG.Cria_Parametro("@p_USERNAME");
        // All four parameters are marked nullable because some of them, such as @p_USERNAME for
        // users who pass the check and IncluirBaixados when null, are added with no real value.
        for (int i = 0; i < VarPar.Length; i++)
        {
            VarPar[i].IsNullable = true;
        }
        VarPar[0].Value = LocIni;
        VarPar[1].Value = LocFin;
        // A null IncluirBaixados is stored as a null Value; the code does not convert it to
        // DBNull.
        VarPar[2].Value = IncluirBaixados;
        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = Membership.GetUser().UserName;
        }
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 90))
        {
            VarPar[3].Value = _Usuario;
        }
        Comm.Parameters.AddRange(VarPar);
        try
        {
            DALG.ExecuteQuery(ref Comm, ref DATA);
            return DATA;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
        finally
        {
            Comm = null;
            DALG = null;
            DATA = null;
        }
    }

    /// <summary>
    /// Searches landlords by code range, name, numeric CNPJ/CPF and an active-only flag. It runs a
    /// separate procedure and never consults _Usuario, so the result has no per-user narrowing,
    /// unlike ListaLocadores.
    /// </summary>
    public DataTable ListarLocadores(int? iCodigo_ini, int? iCodigo_fin, string sNome, decimal? cnpj_cpf, bool? somenteAtivo)
    {
        csDALTelmerix DALG = new csDALTelmerix();
        DataTable dTable = new DataTable();
        DbCommand Comm = DALG.Cria_Comando("CNDSP_LOCADORES_LISTA_SEL");
        Comm.CommandType = CommandType.StoredProcedure;
        DbParameter[] VarPar = new DbParameter[5];
        VarPar[0] = DALG.Cria_Parametro("@p_codigo_ini");
        VarPar[1] = DALG.Cria_Parametro("@p_codigo_fin");
        VarPar[2] = DALG.Cria_Parametro("@p_nome");
        VarPar[3] = DALG.Cria_Parametro("@p_cnpjcpf");
        VarPar[4] = DALG.Cria_Parametro("@p_somente_ativo");


        // Every filter may be null. Marking the parameters nullable lets a caller leave any of
        // them out, for example passing only sNome with both codes null.
        for (int i = 0; i < VarPar.Length; i++)
        {
            VarPar[i].IsNullable = true;
        }

        VarPar[0].Value = iCodigo_ini;
        VarPar[1].Value = iCodigo_fin;
        VarPar[2].Value = sNome;
        VarPar[3].Value = cnpj_cpf;
        VarPar[4].Value = somenteAtivo;

        Comm.Parameters.AddRange(VarPar);

        try
        {
            DALG.ExecuteQuery(ref Comm, ref dTable);
            return dTable;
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

    /// <summary>
    /// Asks a procedure, keyed by one landlord code, for the row that tells whether a logo exists,
    /// and returns that table as is. Unlike most methods here, the parameter is not marked
    /// IsNullable, even though a null code is assigned directly.
    /// </summary>
    public DataTable TemLogotipo(int? Locador)
    {
        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando("IMVSP_POSSUI_LOGOTIPO_PARAMETROS");
        Comm.CommandType = CommandType.StoredProcedure;

        DataTable DATA = new DataTable();

        DbParameter[] VarPar = new DbParameter[1];
        VarPar[0] = DALG.Cria_Parametro("@p_LOCADOR");

        VarPar[0].Value = Locador;

        Comm.Parameters.AddRange(VarPar);
        try
        {
            DALG.ExecuteQuery(ref Comm, ref DATA);
            return DATA;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
        finally
        {
            Comm = null;
            DALG = null;
            DATA = null;
        }
    }

    /// <summary>
    /// Lookup search for landlords by code range, name, person type, document text and an active
    /// flag, narrowed per user when the administrator check fails. Person type and document travel
    /// as separate parameters.
    /// </summary>
    public DataTable ListarLocadores_Loockup(int? iLocadorInicial, int? iLocadorFinal, string sNome, char? cTipoPessoa, string cnpj_cpf, bool? IncluirAtivos)
    {
        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando("IMVSP_LOCADORES_LISTA_LOOKUP");
        Comm.CommandType = CommandType.StoredProcedure;
        DataTable DATA = new DataTable();

        DbParameter[] VarPar = new DbParameter[7];
        VarPar[0] = DALG.Cria_Parametro("@P_CODIGO_INICIAL");
        VarPar[1] = DALG.Cria_Parametro("@P_CODIGO_FINAL");
        VarPar[2] = DALG.Cria_Parametro("@P_NOME");
        VarPar[3] = DALG.Cria_Parametro("@P_TIPO_PESSOA");
        VarPar[4] = DALG.Cria_Parametro("@P_CNPJ_CPF");
        VarPar[5] = DALG.Cria_Parametro("@P_ATIVOS");
        VarPar[6] = DALG.Cria_Parametro("@p_USERNAME");

        for (int i = 0; i < VarPar.Length; i++)
        {
            VarPar[i].IsNullable = true;
        }

        VarPar[0].Value = iLocadorInicial;
        VarPar[1].Value = iLocadorFinal;
        VarPar[2].Value = sNome;
        // Person type is sent only when cnpj_cpf differs from string.Empty. Example: cnpj_cpf ""
        // leaves @P_TIPO_PESSOA without a value, while cnpj_cpf null or "123" sends cTipoPessoa,
        // because null is not equal to string.Empty.
        if (cnpj_cpf != string.Empty)
            VarPar[3].Value = cTipoPessoa;
        VarPar[4].Value = cnpj_cpf;
        VarPar[5].Value = IncluirAtivos;
        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = Membership.GetUser().UserName;
        }
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 90))
        {
            VarPar[6].Value = _Usuario;
        }

        Comm.Parameters.AddRange(VarPar);
        try
        {
            DALG.ExecuteQuery(ref Comm, ref DATA);
            return DATA;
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
            Comm = null;
            DALG = null;
            DATA = null;
        }
    }

    /// <summary>
    /// Returns a one-cell table with the result of a database function that decides whether the
    /// current user may access the given landlord. The SQL text is chosen according to the
    /// administrator check.
    /// </summary>
    public DataTable Verifica_Acesso_Locador(int locador)
    {
        csDALTelmerix DALG = new csDALTelmerix();
        DataTable DATA = new DataTable();
        DbCommand Comm = null;
        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = Membership.GetUser().UserName;
        }
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 90))
        {
            // The landlord code is placed in the text with int.ToString, so only digits and an
            // optional minus sign can appear there. The user name goes in as the @p_Usuario
            // parameter.
            Comm = DALG.Cria_Comando("select dbo.IMVSF_VERIFICA_ACESSO_LOCADOR(" + locador.ToString() + ", @p_Usuario)");
            DbParameter ParUsuario = DALG.Cria_Parametro("@p_Usuario");
            ParUsuario.Value = _Usuario;
            Comm.Parameters.Add(ParUsuario);
        }
        else
        {
            // Users who pass the check call the same function with a literal SQL null for the user
            // argument, so no parameter is added in this branch.
            Comm = DALG.Cria_Comando("select dbo.IMVSF_VERIFICA_ACESSO_LOCADOR(" + locador.ToString() + ", null)");
        }

        // CommandType is set after the branch because the command object itself is created inside
        // the branch.
        Comm.CommandType = CommandType.Text;

        try
        {
            DALG.ExecuteQuery(ref Comm, ref DATA);
            return DATA;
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
            Comm = null;
            DALG = null;
            DATA = null;
        }
    }

    /// <summary>
    /// Builds SQL text that reads one landlord's name, situation, codes and document, plus the
    /// linked client's person type and document and the municipality's fields. The left joins keep
    /// the landlord row when no client or municipality matches; those columns then come back as
    /// DBNull. No user filter is applied.
    /// </summary>
    public DataTable Retorna_Dados_Locador(int locador)
    {
        DataTable DATA = new DataTable();
        // locador is an int, so the concatenation yields plain digits. Example: 15 produces "...
        // where i.codigo = 15".
        string Comando = "Select i.nome, i.situacao, i.codigo, i.gerente, i.data_baixa, m.cod_dimob, m.dia_vcto_iss, i.tipo_pessoa, i.cnpj_cpf, c.tipo_pessoa as tp_cliente, c.cnpj_cpf as insc_cliente From ilocador as i Left Join ilclient as c on c.codigo = i.cliente Left Join ilmunic as M on M.codigo = c.municipio where i.codigo = " + locador;

        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando(Comando);
        Comm.CommandType = CommandType.Text;
        try
        {
            DALG.ExecuteQuery(ref Comm, ref DATA);
            return DATA;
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

    /// <summary>
    /// Reports whether the landlord's situacao column holds the value "2". The comparison is on
    /// text, so the column type does not matter as long as its ToString gives "2".
    /// </summary>
    public bool LocadorBaixado(int Locador)
    {
        DataTable DT = new DataTable();
        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando("Select situacao from ilocador where codigo = " + Locador);
        Comm.CommandType = CommandType.Text;
        try
        {
            DALG.ExecuteQuery(ref Comm, ref DT);
            // An unknown code yields no rows and is reported as false, the same answer as an
            // existing landlord in any other situation.
            if (DT.Rows.Count == 0)
                return false;
            // Only the first row is read. Any value other than "2", including DBNull, whose
            // ToString is empty, gives false.
            if (DT.Rows[0]["situacao"].ToString() == "2")
                return true;
            else
                return false;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
        finally
        {
            Comm = null;
            DALG = null;
        }
    }

    /// <summary>
    /// Returns the result sets of a procedure keyed by one landlord as a DataSet.
    /// </summary>
    public DataSet Filiais_Locador_Lista(int locador)
    {
        DataSet ds = null;
        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando("IMVSP_FILIAIS_LOCADOR_LISTA");
        Comm.CommandType = CommandType.StoredProcedure;
        DbParameter[] VarPar = new DbParameter[1];
        VarPar[0] = DALG.Cria_Parametro("@p_Locador");
        VarPar[0].Value = locador;
        Comm.Parameters.AddRange(VarPar);
        try
        {
            ds = new DataSet();

            DALG.ExecuteQuery(ref Comm, ref ds, "DataSet");
            // The first two tables are renamed MATRIZ and FILIAIS only when at least two come
            // back. With fewer tables the names stay as ExecuteQuery set them, so callers that
            // look tables up by these names need both sets present.
            if (ds.Tables.Count >= 2)
            {
                ds.Tables[0].TableName = "MATRIZ";
                ds.Tables[1].TableName = "FILIAIS";
            }


            return ds;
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
            if (ds != null)
                ds.Dispose();
        }
    }

    /// <summary>
    /// Calls a scalar SQL function with the client code and the e-mail and web flags, and turns its
    /// textual result into a bool.
    /// </summary>
    public bool ValidaEnvioBoletoEmail(int Cliente, bool email, bool web)
    {
        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando("Select dbo.IMVSF_CAD_LOCADORES_VALIDA_EMAIL (@p_Cliente, @p_Email, @p_Web)");
        Comm.CommandType = CommandType.Text;
        // result starts as "0", which maps to false.
        string result = "0";
        DbParameter[] VarPar = new DbParameter[3];
        VarPar[0] = DALG.Cria_Parametro("@p_Cliente");
        VarPar[1] = DALG.Cria_Parametro("@p_Email");
        VarPar[2] = DALG.Cria_Parametro("@p_Web");
        for (int i = 0; i < VarPar.Length; i++)
        {
            VarPar[i].IsNullable = true;
        }
        VarPar[0].Value = Cliente;
        VarPar[1].Value = email;
        VarPar[2].Value = web;
        Comm.Parameters.AddRange(VarPar);

        try
        {
            DALG.ExecuteQuery(ref Comm, ref result);
            // Only the exact text "1" counts as true. Values such as "True", " 1" or an empty
            // string all give false.
            return (result == "1");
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
            // Unlike most methods here, the finally block disposes the command explicitly.
            DALG = null;
            Comm.Dispose();
            VarPar = null;
        }
    }

    /// <summary>
    /// Finds the first client whose CNPJ/CPF column starts with the digits of Inscricao and returns
    /// its code and name. It returns null when nothing matches.
    /// </summary>
    public List<string> Pesquisa_Locador(long Inscricao)
    {
        DataTable DATA = new DataTable();

        string Comando = string.Empty;

        // Inscricao is a long, so the pattern holds only its decimal digits, with no separators or
        // leading zeros. Example: 12345678 gives "cnpj_cpf like '12345678%'". NoLock reads the
        // table without taking shared locks.
        Comando = "Select codigo,nome From ilclient (NoLock) where cnpj_cpf like '" + Inscricao + "%'";

        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando(Comando);
        Comm.CommandType = CommandType.Text;
        try
        {
            DALG.ExecuteQuery(ref Comm, ref DATA);
            if (DATA != null && DATA.Rows.Count > 0)
            {
                // Only row 0 is used, so when several clients share the prefix the one returned
                // depends on the row order the database produces. The list always has exactly two
                // strings: index 0 holds the code and index 1 the name.
                List<string> result = new List<string>(2) { DATA.Rows[0][0].ToString(), DATA.Rows[0][1].ToString() };
                return result;
            }
            else
                return null;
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
            DALG = null;
            if (Comm != null)
                Comm.Dispose();
        }

    }

    /// <summary>
    /// Returns the name of the client with the given code from ilclient. DATA starts as an empty
    /// string, and the result is whatever ExecuteQuery leaves in it.
    /// </summary>
    public string Pesquisa_Locad(int codigo)
    {
        string DATA = string.Empty;

        string Comando = string.Empty;

        Comando = "Select nome From ilclient (NoLock) where codigo = " + codigo;

        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando(Comando);
        Comm.CommandType = CommandType.Text;
        try
        {
            DALG.ExecuteQuery(ref Comm, ref DATA);
            return DATA;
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
            DALG = null;
            if (Comm != null)
                Comm.Dispose();
        }

    }

    /// <summary>
    /// Lists contracts by code range, rental type, classification and a flag for closed contracts.
    /// Each filter is nullable, and the user name is sent only for users who fail the administrator
    /// check.
    /// </summary>
    public DataTable ContratoLista(int? ContratoIni, int? ContratoFin, int? TipoLocacao, int? Classificacao, bool? Baixados)
    {
        DataTable DATA = new DataTable();
        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando("IMVSP_CONTRATOS_LISTA");
        Comm.CommandType = CommandType.StoredProcedure;

        DbParameter[] VarPar = new DbParameter[6];
        VarPar[0] = DALG.Cria_Parametro("@p_ContratoInicial");
        VarPar[1] = DALG.Cria_Parametro("@p_ContratoFinal");
        VarPar[2] = DALG.Cria_Parametro("@p_Tipo_Locacao");
        VarPar[3] = DALG.Cria_Parametro("@p_Classificacao");
        VarPar[4] = DALG.Cria_Parametro("@p_Baixados");
        VarPar[5] = DALG.Cria_Parametro("@p_UserName");

        for (int i = 0; i < VarPar.Length; i++)
        {
            VarPar[i].IsNullable = true;
        }

        VarPar[0].Value = ContratoIni;
        VarPar[1].Value = ContratoFin;
        VarPar[2].Value = TipoLocacao;
        VarPar[3].Value = Classificacao;
        VarPar[4].Value = Baixados;
        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = Membership.GetUser().UserName;
        }
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 90))
        {
            VarPar[5].Value = _Usuario;
        }
        Comm.Parameters.AddRange(VarPar);

        // The returned DataTable is the same object that the finally block passes to Dispose.
        try
        {
            DALG.ExecuteQuery(ref Comm, ref DATA);
            return DATA;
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
            VarPar = null;
            DALG = null;
            if (DATA != null)
                DATA.Dispose();
            if (Comm != null)
                Comm.Dispose();
        }
    }

    /// <summary>
    /// Lists contracts by property code, address, neighbourhood, postal code and closed flag, with
    /// the same per-user narrowing used by the other contract lists.
    /// </summary>
    public DataTable ContratoLista_Imoveis(int? Imovel, string Endereco, string Bairro, decimal? Cep, bool? Baixados)
    {
        DataTable DATA = new DataTable();

        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando("IMVSP_CONTRATOS_IMOVEL_LISTA");
        Comm.CommandType = CommandType.StoredProcedure;

        DbParameter[] VarPar = new DbParameter[6];
        VarPar[0] = DALG.Cria_Parametro("@p_Codigo");
        VarPar[1] = DALG.Cria_Parametro("@p_Endereco");
        VarPar[2] = DALG.Cria_Parametro("@p_Bairro");
        VarPar[3] = DALG.Cria_Parametro("@p_Cep");
        VarPar[4] = DALG.Cria_Parametro("@p_Baixados");
        VarPar[5] = DALG.Cria_Parametro("@p_UserName");

        for (int i = 0; i < VarPar.Length; i++)
        {
            VarPar[i].IsNullable = true;
        }

        VarPar[0].Value = Imovel;
        // Address and neighbourhood are assigned only when they differ from string.Empty. An empty
        // string therefore leaves the Value unset, and a null argument stores null, so both reach
        // the procedure without a value.
        if (Endereco != string.Empty)
            VarPar[1].Value = Endereco;
        if (Bairro != string.Empty)
            VarPar[2].Value = Bairro;
        VarPar[3].Value = Cep;
        VarPar[4].Value = Baixados;
        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = Membership.GetUser().UserName;
        }
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 90))
        {
            VarPar[5].Value = _Usuario;
        }
        Comm.Parameters.AddRange(VarPar);

        try
        {
            DALG.ExecuteQuery(ref Comm, ref DATA);
            return DATA;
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
            VarPar = null;
            DALG = null;
            if (DATA != null)
                DATA.Dispose();
            if (Comm != null)
                Comm.Dispose();
        }
    }

    /// <summary>
    /// Lists contracts by tenant code, name, numeric document and closed flag, with the same
    /// per-user narrowing.
    /// </summary>
    public DataTable ContratoLista_Locatario(int? Locatario, string Nome, decimal? CnpjCpf, bool? Baixados)
    {
        DataTable DATA = new DataTable();

        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando("IMVSP_CONTRATOS_LOCATARIO_LISTA");
        Comm.CommandType = CommandType.StoredProcedure;

        DbParameter[] VarPar = new DbParameter[5];
        VarPar[0] = DALG.Cria_Parametro("@p_Codigo");
        VarPar[1] = DALG.Cria_Parametro("@p_Nome");
        VarPar[2] = DALG.Cria_Parametro("@p_Cnpj_Cpf");
        VarPar[3] = DALG.Cria_Parametro("@p_Baixados");
        VarPar[4] = DALG.Cria_Parametro("@p_UserName");

        for (int i = 0; i < VarPar.Length; i++)
        {
            VarPar[i].IsNullable = true;
        }

        VarPar[0].Value = Locatario;
        // An empty Nome leaves the Value unset, so the procedure receives no name filter, the same
        // as with a null name.
        if (Nome != string.Empty)
            VarPar[1].Value = Nome;
        VarPar[2].Value = CnpjCpf;
        VarPar[3].Value = Baixados;
        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = Membership.GetUser().UserName;
        }
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 90))
        {
            VarPar[4].Value = _Usuario;
        }
        Comm.Parameters.AddRange(VarPar);

        try
        {
            DALG.ExecuteQuery(ref Comm, ref DATA);
            return DATA;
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
            VarPar = null;
            DALG = null;
            if (DATA != null)
                DATA.Dispose();
            if (Comm != null)
                Comm.Dispose();
        }
    }

    /// <summary>
    /// Same filter shape as ContratoLista_Locador's siblings, but keyed by landlord code and run
    /// against the landlord variant of the contract-list procedure.
    /// </summary>
    public DataTable ContratoLista_Locador(int? Locador, string Nome, decimal? CnpjCpf, bool? Baixados)
    {
        DataTable DATA = new DataTable();

        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando("IMVSP_CONTRATOS_LOCADOR_LISTA");
        Comm.CommandType = CommandType.StoredProcedure;

        DbParameter[] VarPar = new DbParameter[5];
        VarPar[0] = DALG.Cria_Parametro("@p_Codigo");
        VarPar[1] = DALG.Cria_Parametro("@p_Nome");
        VarPar[2] = DALG.Cria_Parametro("@p_Cnpj_Cpf");
        VarPar[3] = DALG.Cria_Parametro("@p_Baixados");
        VarPar[4] = DALG.Cria_Parametro("@p_UserName");
        for (int i = 0; i < VarPar.Length; i++)
        {
            VarPar[i].IsNullable = true;
        }

        VarPar[0].Value = Locador;
        // An empty name is skipped here too; a null CnpjCpf or Baixados goes through as a null
        // Value.
        if (Nome != string.Empty)
            VarPar[1].Value = Nome;
        VarPar[2].Value = CnpjCpf;
        VarPar[3].Value = Baixados;
        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = Membership.GetUser().UserName;
        }
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 90))
        {
            VarPar[4].Value = _Usuario;
        }
        Comm.Parameters.AddRange(VarPar);

        try
        {
            DALG.ExecuteQuery(ref Comm, ref DATA);
            return DATA;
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
            VarPar = null;
            DALG = null;
            if (DATA != null)
                DATA.Dispose();
            if (Comm != null)
                Comm.Dispose();
        }
    }

    /// <summary>
    /// Same filter shape again, keyed by guarantor code and run against the guarantor contract-list
    /// procedure.
    /// </summary>
    public DataTable ContratoLista_Fiador(int? Fiador, string Nome, decimal? CnpjCpf, bool? Baixados)
    {
        DataTable DATA = new DataTable();

        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando("IMVSP_CONTRATOS_FIADOR_LISTA");
        Comm.CommandType = CommandType.StoredProcedure;

        DbParameter[] VarPar = new DbParameter[5];
        VarPar[0] = DALG.Cria_Parametro("@p_Codigo");
        VarPar[1] = DALG.Cria_Parametro("@p_Nome");
        VarPar[2] = DALG.Cria_Parametro("@p_Cnpj_Cpf");
        VarPar[3] = DALG.Cria_Parametro("@p_Baixados");
        VarPar[4] = DALG.Cria_Parametro("@p_UserName");

        for (int i = 0; i < VarPar.Length; i++)
        {
            VarPar[i].IsNullable = true;
        }

        VarPar[0].Value = Fiador;
        if (Nome != string.Empty)
            VarPar[1].Value = Nome;
        VarPar[2].Value = CnpjCpf;
        VarPar[3].Value = Baixados;
        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = Membership.GetUser().UserName;
        }
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 90))
        {
            VarPar[4].Value = _Usuario;
        }
        Comm.Parameters.AddRange(VarPar);

        try
        {
            DALG.ExecuteQuery(ref Comm, ref DATA);
            return DATA;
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
            VarPar = null;
            DALG = null;
            if (DATA != null)
                DATA.Dispose();
            if (Comm != null)
                Comm.Dispose();
        }
    }

    public DataTable ContratoLista_Edificio(string Edificio, bool? Baixados)
    {
        DataTable DATA = new DataTable();

        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando("IMVSP_CONTRATOS_EDIFICIO_LISTA");
        Comm.CommandType = CommandType.StoredProcedure;

        DbParameter[] VarPar = new DbParameter[3];
        VarPar[0] = DALG.Cria_Parametro("@p_Edificio");
        VarPar[1] = DALG.Cria_Parametro("@p_Baixados");
        VarPar[2] = DALG.Cria_Parametro("@p_UserName");

        for (int i = 0; i < VarPar.Length; i++)
        {
            VarPar[i].IsNullable = true;
        }
        if (Edificio != string.Empty)
            VarPar[0].Value = Edificio;
        VarPar[1].Value = Baixados;
        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = Membership.GetUser().UserName;
        }
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 90))
        {
            VarPar[2].Value = _Usuario;
        }
        Comm.Parameters.AddRange(VarPar);
        try
        {
            DALG.ExecuteQuery(ref Comm, ref DATA);
            return DATA;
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
            VarPar = null;
            DALG = null;
            if (DATA != null)
                DATA.Dispose();
            if (Comm != null)
                Comm.Dispose();
        }
    }

    /// <summary>
    /// Guarantor lookup with eight filters plus the user name. Code range, name, document text,
    /// closed flag, contract code and person type may be null, while bTipoLista is a non-nullable
    /// bool and is therefore always sent as true or false.
    /// </summary>
    public DataTable ListaFiadoresLookup(int? iFiadorInicial, int? iFiadorFinal, string sNome, string cnpj_cpf, bool? bContratosBaixados, int? iCodContrato, bool bTipoLista, char? Tppessoa)
    {
        DataTable DATA = new DataTable();
        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando("IMVSP_FIADOR_LISTA_LOOKUP");
        Comm.CommandType = CommandType.StoredProcedure;

        DbParameter[] VarPar = new DbParameter[9];
        VarPar[0] = DALG.Cria_Parametro("@P_CODIGO_INI");
        VarPar[1] = DALG.Cria_Parametro("@P_CODIGO_FIN");
        VarPar[2] = DALG.Cria_Parametro("@P_NOME");
        VarPar[3] = DALG.Cria_Parametro("@P_CNPJ_CPF");
        VarPar[4] = DALG.Cria_Parametro("@P_BAIXADOS");
        VarPar[5] = DALG.Cria_Parametro("@P_CONTRATO");
        VarPar[6] = DALG.Cria_Parametro("@p_TpPessoa");
        VarPar[7] = DALG.Cria_Parametro("@P_TIPO");
        VarPar[8] = DALG.Cria_Parametro("@P_USERNAME");
        for (int i = 0; i < VarPar.Length; i++)
        {
            VarPar[i].IsNullable = true;
        }
        VarPar[0].Value = iFiadorInicial;
        VarPar[1].Value = iFiadorFinal;
        VarPar[2].Value = sNome;
        // cnpj_cpf is passed as text without the empty-string check used in
        // ListarLocadores_Loockup, so "" reaches the procedure as an empty string.
        VarPar[3].Value = cnpj_cpf;
        VarPar[4].Value = bContratosBaixados;
        VarPar[5].Value = iCodContrato;
        // A null Tppessoa is stored as a null Value; otherwise the single char is sent.
        VarPar[6].Value = Tppessoa;
        VarPar[7].Value = bTipoLista;        
        
        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = Membership.GetUser().UserName;
        }
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 90))
        {
            VarPar[8].Value = _Usuario;
        }
        Comm.Parameters.AddRange(VarPar);

        try
        {
            DALG.ExecuteQuery(ref Comm, ref DATA);
            return DATA;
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
            VarPar = null;
            DALG = null;
            if (DATA != null)
                DATA.Dispose();
            if (Comm != null)
                Comm.Dispose();
        }
    }

    /// <summary>
    /// Runs the payment-slip procedure for one bank account and returns its result sets as a
    /// DataSet. Of the eight parameters, only the account and the two user-name slots are filled;
    /// the date, copy range, copies and entries are left without values.
    /// </summary>
    public DataSet FichaPagto_ProcessaQueryImv(int ContaBancaria)
    {
        DataSet DATA = new DataSet();
        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando("IMVSP_FICHAS_PAGAMENTOS");
        Comm.CommandType = CommandType.StoredProcedure;

        DbParameter[] VarPar = new DbParameter[8];
        VarPar[0] = DALG.Cria_Parametro("@p_DataEmissao");
        VarPar[1] = DALG.Cria_Parametro("@p_CopiaInicial");
        VarPar[2] = DALG.Cria_Parametro("@p_CopiaFinal");
        VarPar[3] = DALG.Cria_Parametro("@p_CodigoContaBancaria");
        VarPar[4] = DALG.Cria_Parametro("@p_Vias");
        VarPar[5] = DALG.Cria_Parametro("@p_Lancamentos");
        VarPar[6] = DALG.Cria_Parametro("@p_UserName");
        VarPar[7] = DALG.Cria_Parametro("@p_UserName_Complementos");

        for (int i = 0; i < VarPar.Length; i++)
        {
            VarPar[i].IsNullable = true;
        }

        // Index 3 is the account code; indexes 0, 1, 2, 4 and 5 are added with no Value.
        VarPar[3].Value = ContaBancaria;
        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = Membership.GetUser().UserName;
        }
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 90))
        {
            VarPar[6].Value = _Usuario;
        }
        // @p_UserName_Complementos always receives the user name, even for users who pass the
        // administrator check. @p_UserName above is filled only for those who fail it.
        VarPar[7].Value = _Usuario;
        Comm.Parameters.AddRange(VarPar);
        try
        {
            // The "table" argument is passed to ExecuteQuery together with the DataSet, in the
            // same way Filiais_Locador_Lista passes "DataSet".
            DALG.ExecuteQuery(ref Comm, ref DATA, "table");
            return DATA;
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
            VarPar = null;
            DALG = null;
            if (DATA != null)
                DATA.Dispose();
            if (Comm != null)
                Comm.Dispose();
        }
    }

    /// <summary>
    /// Property lookup by code range, address, type, occupancy flags, closed flag and landlord,
    /// narrowed per user when the administrator check fails.
    /// </summary>
    public DataTable ImoveisListaLK(int? codigoInicial, int? codigoFinal, string endereco, int tipo, bool vagos, bool alugados, bool baixados, int? locador)
    {
        DataTable DATA = new DataTable();
        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando("IMVSP_IMOVEIS_LISTA_LOOKUP");
        Comm.CommandType = CommandType.StoredProcedure;

        DbParameter[] VarPar = new DbParameter[9];
        VarPar[0] = DALG.Cria_Parametro("@p_Codigo_Inicial");
        VarPar[1] = DALG.Cria_Parametro("@p_Codigo_Final");
        VarPar[2] = DALG.Cria_Parametro("@p_Endereco");
        VarPar[3] = DALG.Cria_Parametro("@p_Tipo");
        VarPar[4] = DALG.Cria_Parametro("@p_Vagos");
        VarPar[5] = DALG.Cria_Parametro("@p_Alugados");
        VarPar[6] = DALG.Cria_Parametro("@p_Baixados");
        VarPar[7] = DALG.Cria_Parametro("@p_Locador");
        VarPar[8] = DALG.Cria_Parametro("@p_UserName");

        for (int i = 0; i < VarPar.Length; i++)
        {
            VarPar[i].IsNullable = true;
        }

        VarPar[0].Value = codigoInicial;
        VarPar[1].Value = codigoFinal;
        VarPar[2].Value = endereco;
        // tipo, vagos, alugados and baixados are non-nullable, so these four always carry a value.
        // Only the code range, address and landlord can be null.
        VarPar[3].Value = tipo;
        VarPar[4].Value = vagos;
        VarPar[5].Value = alugados;
        VarPar[6].Value = baixados;
        VarPar[7].Value = locador;
        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = Membership.GetUser().UserName;
        }
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 90))
        {
            VarPar[8].Value = _Usuario;
        }
        Comm.Parameters.AddRange(VarPar);
        try
        {
            DALG.ExecuteQuery(ref Comm, ref DATA);
            return DATA;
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
            VarPar = null;
            DALG = null;
            if (DATA != null)
                DATA.Dispose();
            if (Comm != null)
                Comm.Dispose();
        }
    }

    /// <summary>
    /// Lookup of property types by code range and description. No user name is involved, so the
    /// result is the same for every user.
    /// </summary>
    public DataTable ListarTiposImoveis_LK(int? codigoInicial, int? codigoFinal, string descricao)
    {
        DataTable DATA = new DataTable();
        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando("IMVSP_TIPO_IMOVEL_LOOKUP");
        Comm.CommandType = CommandType.StoredProcedure;

        DbParameter[] VarPar = new DbParameter[3];
        VarPar[0] = DALG.Cria_Parametro("@p_CodigoInicial");
        VarPar[1] = DALG.Cria_Parametro("@p_CodigoFinal");
        VarPar[2] = DALG.Cria_Parametro("@p_Descricao");

        for (int i = 0; i < VarPar.Length; i++)
        {
            VarPar[i].IsNullable = true;
        }

        VarPar[0].Value = codigoInicial;
        VarPar[1].Value = codigoFinal;
        VarPar[2].Value = descricao;

        Comm.Parameters.AddRange(VarPar);

        try
        {
            DALG.ExecuteQuery(ref Comm, ref DATA);
            return DATA;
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
            VarPar = null;
            DALG = null;
            if (DATA != null)
                DATA.Dispose();
            if (Comm != null)
                Comm.Dispose();
        }
    }

    /// <summary>
    /// Lists rental classifications with the same three nullable filters as the type lookups and no
    /// user filter.
    /// </summary>
    public DataTable ListarClassificacao(int? codigoInicial, int? codigoFinal, string descricao)
    {
        DataTable DATA = new DataTable();
        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando("IMVSP_CLASSIFICACAO_LOCACAO_LISTA");
        Comm.CommandType = CommandType.StoredProcedure;

        DbParameter[] VarPar = new DbParameter[3];
        VarPar[0] = DALG.Cria_Parametro("@p_CodigoInicial");
        VarPar[1] = DALG.Cria_Parametro("@p_CodigoFinal");
        VarPar[2] = DALG.Cria_Parametro("@p_Descricao");

        for (int i = 0; i < VarPar.Length; i++)
        {
            VarPar[i].IsNullable = true;
        }

        VarPar[0].Value = codigoInicial;
        VarPar[1].Value = codigoFinal;
        VarPar[2].Value = descricao;

        Comm.Parameters.AddRange(VarPar);
        try
        {
            DALG.ExecuteQuery(ref Comm, ref DATA);
            return DATA;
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
            VarPar = null;
            DALG = null;
            if (DATA != null)
                DATA.Dispose();
            if (Comm != null)
                Comm.Dispose();
        }
    }

    /// <summary>
    /// Lookup of rental types by code range and description, built exactly like
    /// ListarTiposImoveis_LK but calling a different procedure.
    /// </summary>
    public DataTable ListarTiposLK(int? codigoInicial, int? codigoFinal, string descricao)
    {
        DataTable DATA = new DataTable();
        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando("IMVSP_TIPOS_LOCACAO_LOOKUP");
        Comm.CommandType = CommandType.StoredProcedure;

        DbParameter[] VarPar = new DbParameter[3];
        VarPar[0] = DALG.Cria_Parametro("@p_CodigoInicial");
        VarPar[1] = DALG.Cria_Parametro("@p_CodigoFinal");
        VarPar[2] = DALG.Cria_Parametro("@p_Descricao");

        for (int i = 0; i < VarPar.Length; i++)
        {
            VarPar[i].IsNullable = true;
        }

        VarPar[0].Value = codigoInicial;
        VarPar[1].Value = codigoFinal;
        VarPar[2].Value = descricao;

        Comm.Parameters.AddRange(VarPar);

        try
        {
            DALG.ExecuteQuery(ref Comm, ref DATA);
            return DATA;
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
            VarPar = null;
            DALG = null;
            if (DATA != null)
                DATA.Dispose();
            if (Comm != null)
                Comm.Dispose();
        }
    }

    public DataTable ListaLocatariosLookup(int? iLocatarioInicial, int? iLocatarioFinal, string sNome, string cnpj_cpf, bool? bContratosBaixados, int? iCodContrato, bool bTipoLista, char? Tppessoa)
    {
        DataTable DATA = new DataTable();
        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando("IMVSP_LOCATARIO_LISTA_LOOKUP");
        Comm.CommandType = CommandType.StoredProcedure;

        DbParameter[] VarPar = new DbParameter[9];
        VarPar[0] = DALG.Cria_Parametro("@P_CODIGO_INI");
        VarPar[1] = DALG.Cria_Parametro("@P_CODIGO_FIN");
        VarPar[2] = DALG.Cria_Parametro("@P_NOME");
        VarPar[3] = DALG.Cria_Parametro("@P_CNPJ_CPF");
        VarPar[4] = DALG.Cria_Parametro("@P_BAIXADOS");
        VarPar[5] = DALG.Cria_Parametro("@P_CONTRATO");
        VarPar[6] = DALG.Cria_Parametro("@p_TpPessoa");
        VarPar[7] = DALG.Cria_Parametro("@P_TIPO");
        VarPar[8] = DALG.Cria_Parametro("@P_USERNAME");

        for (int i = 0; i < VarPar.Length; i++)
        {
            VarPar[i].IsNullable = true;
        }

        VarPar[0].Value = iLocatarioInicial;
        VarPar[1].Value = iLocatarioFinal;
        VarPar[2].Value = sNome;
        VarPar[3].Value = cnpj_cpf;
        VarPar[4].Value = bContratosBaixados;
        VarPar[5].Value = iCodContrato;
        VarPar[6].Value = Tppessoa;
        VarPar[7].Value = bTipoLista;
        if (string.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = Membership.GetUser().UserName;
        }
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 90))
        {
            VarPar[8].Value = _Usuario;
        }
        Comm.Parameters.AddRange(VarPar);


        try
        {
            DALG.ExecuteQuery(ref Comm, ref DATA);
            return DATA;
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
            VarPar = null;
            DALG = null;
            if (DATA != null)
                DATA.Dispose();
            if (Comm != null)
                Comm.Dispose();
        }
    }

    /// <summary>
    /// Lists chart-of-accounts entries filtered by plan code and account type, both nullable, with
    /// no user filter.
    /// </summary>
    public DataTable Listar_PlanoDeContasIMV(int? Cod_Plano, int? Tpconta)
    {
        DataTable DATA = new DataTable();
        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando("IMVSP_PLANO_DE_CONTAS_LISTA");
        Comm.CommandType = CommandType.StoredProcedure;

        DbParameter[] VarPar = new DbParameter[2];
        VarPar[0] = DALG.Cria_Parametro("@p_Cod_Plano");
        VarPar[1] = DALG.Cria_Parametro("@p_Tp_Contas");
        // Only two parameters, so they are marked nullable one by one instead of in the loop used
        // elsewhere.
        VarPar[0].IsNullable = true;
        VarPar[1].IsNullable = true;
        VarPar[0].Value = Cod_Plano;
        VarPar[1].Value = Tpconta;

        Comm.Parameters.AddRange(VarPar);
        try
        {
            DALG.ExecuteQuery(ref Comm, ref DATA);
            return DATA;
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
            VarPar = null;
            DALG = null;
            if (DATA != null)
                DATA.Dispose();
            if (Comm != null)
                Comm.Dispose();
        }
    }

    /// <summary>
    /// Boolean form of the access check for a landlord. It works on the usuario argument, not on
    /// _Usuario, so it never reads or fills the cached user and never touches Membership.
    /// </summary>
    public bool Verifica_Locador(int locador, string usuario)
    {
        csDALTelmerix DALG = new csDALTelmerix();
        string DATA = string.Empty;
        DbCommand Comm = null;
        DbParameter[] VarPar = null;

        // The administrator check decides the SQL text. Users who fail it pass @p_Usuario into the
        // function, and users who pass it get a literal null as the user argument.
        if (!BaseUtility.GetUsuarioAdministrador(usuario, 90))
        {
            Comm = DALG.Cria_Comando("select dbo.IMVSF_VERIFICA_ACESSO_LOCADOR(@p_Locador,@p_Usuario)");
        }
        else
        {
            Comm = DALG.Cria_Comando("select dbo.IMVSF_VERIFICA_ACESSO_LOCADOR(@p_Locador, null)");
        }

        // Both parameters are added in either branch. Here, unlike Verifica_Acesso_Locador, the
        // landlord code travels as a parameter instead of being written into the text.
        VarPar = new DbParameter[2];
        VarPar[0] = DALG.Cria_Parametro("@p_Locador");
        VarPar[1] = DALG.Cria_Parametro("@p_Usuario");
        for (int i = 0; i < VarPar.Length; i++)
        {
            VarPar[i].IsNullable = true;
        }
        VarPar[0].Value = locador;
        VarPar[1].Value = usuario;
        Comm.Parameters.AddRange(VarPar);
        Comm.CommandType = CommandType.Text;

        try
        {
            DALG.ExecuteQuery(ref Comm, ref DATA);

            // An empty result gives false. Any other text goes through Convert.ToBoolean, which
            // accepts only "True" or "False" in any casing; text such as "1" raises
            // FormatException, which the catch below rewraps into a plain Exception.
            if (!string.IsNullOrEmpty(DATA))
                return Convert.ToBoolean(DATA);
            else
                return false;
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
            DALG = null;
            if (Comm != null)
                Comm.Dispose();
        }
    }

    /// <summary>
    /// Returns the first character of the landlord's perm_contas column. ISNULL maps a null column
    /// to 'N', and the check below also gives 'N' when no row exists.
    /// </summary>
    public char GerarLanctoContasPagar(int codigoLocador)
    {
        // codigoLocador is an int formatted with {0}, so the text holds only digits. Example: 42
        // gives "... WHERE codigo = 42".
        string sql = string.Format("SELECT ISNULL(perm_contas,'N') FROM ilocador WHERE codigo = {0}", codigoLocador);
        csDALTelmerix DALG = new csDALTelmerix();
        DbCommand Comm = DALG.Cria_Comando(sql);
        Comm.CommandType = CommandType.Text;

        try
        {
            string permContasPagar = string.Empty;
            DALG.ExecuteQuery(ref Comm, ref permContasPagar);

            // Only the first character is returned. Example: a stored "S" returns 'S', and a
            // missing landlord leaves the string empty and returns 'N'.
            return string.IsNullOrEmpty(permContasPagar) ? 'N' : permContasPagar[0];
        }
        finally
        {
            if (Comm != null)
                Comm.Dispose();
        }
    }
}
