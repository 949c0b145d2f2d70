/*
 * Reads and writes client records through csDALTelmerix, using stored procedures and a few inline
 * SQL queries. Each data method creates its own DAL object and command, fills a DbParameter array
 * by fixed index, runs ExecuteQuery into a DataTable or DataSet, and rethrows caught exceptions
 * rebuilt from their messages. The listing methods turn optional filters into null parameter
 * values. ClienteOperacao is the one write path: Inserir, Alterar and Excluir call it with 'I',
 * 'U' or 'D'. It reads output parameters back for the new client id and for four flags that, on
 * updates, start follow-up calls to JaldatixCondo. The class holds no fields, and the system code
 * comes from BaseUtility on each call.
 */
using System;
using System.Data;
using DALTelmerix;
using System.Web.Security;
using System.Web;
using RenriRo;
using SyvaVia;

/// <summary>
/// Has no fields and an empty constructor, so one instance can be used for many calls; every query
/// method builds its own command and parameters.
/// </summary>
public class Clientes
{
    public Clientes()
    {
    }

    /// <summary>
    /// Passes every argument unchanged to the ten-filter Listar overload and returns the table it
    /// produces.
    /// </summary>
    public DataTable ListarClient(int? codigo_ini, int? codigo_fin, string nome, char tipo_pessoa, decimal? cpf_cnpj, bool? condomino, bool? conselho, bool? locador, bool? locatario, bool? fiador)
    {
        return Listar(codigo_ini, codigo_fin, nome, tipo_pessoa, cpf_cnpj, condomino, conselho, locador, locatario, fiador);
    }

    public DataTable Listar(int? codigo_ini, int? codigo_fin, string nome, char tipo_pessoa, decimal? cpf_cnpj, bool? condomino, bool? conselho, bool? locador, bool? locatario, bool? fiador)
    {
        DataTable dt = new DataTable();
        csDALTelmerix clsDAL = new csDALTelmerix();
        System.Data.Common.DbCommand cmd;

        cmd = clsDAL.Cria_Comando("CNDSP_CLIENTES_SEL");
        
        cmd.CommandType = CommandType.StoredProcedure;

        // The same indexes are used again when values are assigned below, so adding a parameter
        // means changing the array size, the name list and the value list together.
        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[10];

        param[0] = clsDAL.Cria_Parametro("@p_Cod_ini");
        param[1] = clsDAL.Cria_Parametro("@p_Cod_fin");
        param[2] = clsDAL.Cria_Parametro("@p_Nome");
        param[3] = clsDAL.Cria_Parametro("@p_Tp_pessoa");
        param[4] = clsDAL.Cria_Parametro("@p_Cpf_Cnpj");
        param[5] = clsDAL.Cria_Parametro("@p_Condomino");
        param[6] = clsDAL.Cria_Parametro("@p_Conselho");
        param[7] = clsDAL.Cria_Parametro("@p_Locador");
        param[8] = clsDAL.Cria_Parametro("@p_Locatario");
        param[9] = clsDAL.Cria_Parametro("@p_Fiador");

        // Every parameter is marked nullable because each filter may be sent without a value.
        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        if (codigo_ini != null)
        {
            param[0].Value = codigo_ini;
        }
        else
        {
            param[0].Value = null;
        }

        if (codigo_fin != null)
        {
            param[1].Value = codigo_fin;
        }
        else
        {
            param[1].Value = null;
        }

        // The name is passed exactly as given: null stays null and an empty string stays empty.
        // ClienteOperacao differs here, because it maps "" to null.
        param[2].Value = nome;

        // 'T' is the value that turns off the person-type filter in this method. Any other
        // character is sent as given.
        if (tipo_pessoa != 'T')
        {
            param[3].Value = tipo_pessoa;
        }
        else
        {
            param[3].Value = null;
        }

        // Convert.ToDecimal only unwraps the nullable value, so the number is sent unchanged.
        if (cpf_cnpj != null)
        {
            param[4].Value = Convert.ToDecimal(cpf_cnpj);
        }
        else
        {
            param[4].Value = null;
        }

        // The five role flags go straight through, and a null bool? reaches the parameter as null
        // without a branch.
        param[5].Value = condomino;
        param[6].Value = conselho;
        param[7].Value = locador;
        param[8].Value = locatario;
        param[9].Value = fiador;

        cmd.Parameters.AddRange(param);

        try
        {
            // ExecuteQuery fills dt through the ref argument, and that table is what the method
            // returns.
            clsDAL.ExecuteQuery(ref cmd, ref dt);

            return dt;
        }

        catch (GoException caught)
        {
            // Each handler throws a new exception of the caught type, built from its message, so
            // callers can still tell GoException, GoExceptionOperacional and other exceptions
            // apart.
            throw new GoException(caught.Message);
        }

        catch (GoExceptionOperacional caught)
        {
            throw new GoExceptionOperacional(caught.Message);
        }

        catch (Exception caught)
        {
            throw new Exception(caught.Message);
        }

        finally
        {
            // The finally block runs on success as well as failure, after the return value has
            // already been taken.
            dt.Dispose();
            clsDAL = null;
            cmd.Dispose();
            param = null;
        }
    }

    public DataTable Listar(int? codigo, string nome, char tipo_pessoa)
    {
        DataTable dt = new DataTable();
        csDALTelmerix clsDAL = new csDALTelmerix();
        System.Data.Common.DbCommand cmd;

        cmd = clsDAL.Cria_Comando("CNDSP_CLIENTES_SEL");

        cmd.CommandType = CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[3];

        param[0] = clsDAL.Cria_Parametro("@p_Cod_ini");
        param[1] = clsDAL.Cria_Parametro("@p_Nome");
        param[2] = clsDAL.Cria_Parametro("@p_Tp_pessoa");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        param[0].Value = codigo;
        param[1].Value = nome;

        // For example, 'J' is sent as 'J', while 'A' skips the assignment.
        if (tipo_pessoa != 'A')
        {
            param[2].Value = tipo_pessoa;
        }

        cmd.Parameters.AddRange(param);

        try
        {
            clsDAL.ExecuteQuery(ref cmd, ref dt);

            return dt;
        }

        catch (GoException caught)
        {
            throw new GoException(caught.Message);
        }

        catch (GoExceptionOperacional caught)
        {
            throw new GoExceptionOperacional(caught.Message);
        }

        catch (Exception caught)
        {
            throw new Exception(caught.Message);
        }

        finally
        {
            dt.Dispose();
            clsDAL = null;
            cmd.Dispose();
            param = null;
        }
    }

    /// <summary>
    /// Returns the nome column of ilclient rows whose codigo equals the given code. An unknown code
    /// yields a table with no rows.
    /// </summary>
    public DataTable Listar(int codigo)
    {
        DataTable dt = new DataTable();
        csDALTelmerix clsDAL = new csDALTelmerix();
        System.Data.Common.DbCommand cmd;

        // The code is bound as @p_Codigo instead of being joined into the SQL text. The parameter
        // is not marked nullable because an int always has a value.
        cmd = clsDAL.Cria_Comando("Select nome from ilclient where codigo = @p_Codigo");

        cmd.CommandType = CommandType.Text;

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[1];

        param[0] = clsDAL.Cria_Parametro("@p_Codigo");

        param[0].Value = codigo;

        cmd.Parameters.AddRange(param);

        try
        {
            clsDAL.ExecuteQuery(ref cmd, ref dt);

            return dt;
        }

        catch (GoException caught)
        {
            throw new GoException(caught.Message);
        }

        catch (GoExceptionOperacional caught)
        {
            throw new GoExceptionOperacional(caught.Message);
        }

        catch (Exception caught)
        {
            throw new Exception(caught.Message);
        }

        finally
        {
            dt.Dispose();
            clsDAL = null;
            cmd.Dispose();
        }
    }

    /// <summary>
    /// The main registration list, run through CNDSP_CAD_CLIENTES_LISTA with thirteen parameters.
    /// The first ten follow the same rules as the ten-filter Listar (null becomes null, 'T' becomes
    /// null), except that the role filters are int? here. operacao, sistema and email are passed as
    /// given.
    /// </summary>
    public DataTable ListarCad(int? codigo_ini, int? codigo_fin, string nome, char tipo_pessoa, decimal? cpf_cnpj, int? condomino, int? conselho, int? locador, int? locatario, int? fiador, char operacao, int? sistema, string email)
    {
        DataTable dt = new DataTable();
        csDALTelmerix clsDAL = new csDALTelmerix();
        System.Data.Common.DbCommand cmd;


        cmd = clsDAL.Cria_Comando("CNDSP_CAD_CLIENTES_LISTA");

        cmd.CommandType = CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[13];

        param[0] = clsDAL.Cria_Parametro("@p_Cod_ini");
        param[1] = clsDAL.Cria_Parametro("@p_Cod_fin");
        param[2] = clsDAL.Cria_Parametro("@p_Nome");
        param[3] = clsDAL.Cria_Parametro("@p_Tp_pessoa");
        param[4] = clsDAL.Cria_Parametro("@p_Cpf_Cnpj");
        param[5] = clsDAL.Cria_Parametro("@p_Condomino");
        param[6] = clsDAL.Cria_Parametro("@p_Conselho");
        param[7] = clsDAL.Cria_Parametro("@p_Locador");
        param[8] = clsDAL.Cria_Parametro("@p_Locatario");
        param[9] = clsDAL.Cria_Parametro("@p_Fiador");
        param[10] = clsDAL.Cria_Parametro("@p_Tp_operacao");
        param[11] = clsDAL.Cria_Parametro("@p_Sistema");
        param[12] = clsDAL.Cria_Parametro("@p_Email");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        if (codigo_ini != null)
        {
            param[0].Value = codigo_ini;
        }
        else
        {
            param[0].Value = null;
        }

        if (codigo_fin != null)
        {
            param[1].Value = codigo_fin;
        }
        else
        {
            param[1].Value = null;
        }

        param[2].Value = nome;

        if (tipo_pessoa != 'T')
        {
            param[3].Value = tipo_pessoa;
        }
        else
        {
            param[3].Value = null;
        }

        if (cpf_cnpj != null)
        {
            param[4].Value = Convert.ToDecimal(cpf_cnpj);
        }
        else
        {
            param[4].Value = null;
        }

        param[5].Value = condomino;

        param[6].Value = conselho;

        param[7].Value = locador;

        param[8].Value = locatario;

        param[9].Value = fiador;

        // operacao is a plain char, so it always carries a value. sistema and email can be null
        // when a caller passes null directly.
        param[10].Value = operacao;

        param[11].Value = sistema;

        param[12].Value = email;

        cmd.Parameters.AddRange(param);

        try
        {
            clsDAL.ExecuteQuery(ref cmd, ref dt);

            return dt;
        }

        catch (GoException caught)
        {
            throw new GoException(caught.Message);
        }

        catch (GoExceptionOperacional caught)
        {
            throw new GoExceptionOperacional(caught.Message);
        }

        catch (Exception caught)
        {
            throw new Exception(caught.Message);
        }

        finally
        {
            dt.Dispose();
            param = null;
            clsDAL = null;
            cmd.Dispose();
        }
    }

    /// <summary>
    /// Fills sistema with BaseUtility.GetCodigoSistema() and forwards email unchanged.
    /// </summary>
    public DataTable ListarCad(int? codigo_ini, int? codigo_fin, string nome, char tipo_pessoa, decimal? cpf_cnpj, int? condomino, int? conselho, int? locador, int? locatario, int? fiador, char operacao, string email)
    {
        return ListarCad(codigo_ini, codigo_fin, nome, tipo_pessoa, cpf_cnpj, condomino, conselho, locador, locatario, fiador, operacao, BaseUtility.GetCodigoSistema(),email);
    }
    /// <summary>
    /// Fills sistema with the current system code and sends a null email.
    /// </summary>
    public DataTable ListarCad(int? codigo_ini, int? codigo_fin, string nome, char tipo_pessoa, decimal? cpf_cnpj, int? condomino, int? conselho, int? locador, int? locatario, int? fiador, char operacao)
    {

        return ListarCad(codigo_ini, codigo_fin, nome, tipo_pessoa, cpf_cnpj, condomino, conselho, locador, locatario, fiador, operacao, BaseUtility.GetCodigoSistema(), null);
    }


    /// <summary>
    /// Returns, for one protocol number, the CPF/CNPJ and name from Cnd_AA_Cliente together with
    /// the address columns of the linked cndcondo row (condominio = codigo). Because of the inner
    /// join, a protocol with no matching cndcondo row returns an empty table. munic_cod is renamed
    /// to municipio in the result.
    /// </summary>
    public DataTable DadosNovoClienteJaldatix(int nro_protocolo)
    {
        DataTable dt = new DataTable();
        csDALTelmerix clsDAL = new csDALTelmerix();

        string sql = "Select g.cnpj_cpf, g.nome_jaldatix, c.logradouro, c.endereco, c.complemento, c.bairro, c.munic_cod as municipio, c.cidade, c.estado, c.cep " +
                     "From Cnd_AA_Cliente as g " +
                     "Inner Join cndcondo as c on c.codigo = g.condominio " +
                     "Where g.nro_protocolo = @p_nro_protocolo";

        System.Data.Common.DbCommand cmd = clsDAL.Cria_Comando(sql);

        cmd.CommandType = CommandType.Text;

        try
        {
            // The parameter is built inside the try, so a failure while creating it goes through
            // the same rethrow handlers as the query.
            System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[1];

            param[0] = clsDAL.Cria_Parametro("@p_nro_protocolo");

            param[0].Value = nro_protocolo;

            cmd.Parameters.AddRange(param);

            clsDAL.ExecuteQuery(ref cmd, ref dt);

            return dt;
        }

        catch (GoException caught)
        {
            throw new GoException(caught.Message);
        }

        catch (GoExceptionOperacional caught)
        {
            throw new GoExceptionOperacional(caught.Message);
        }

        catch (Exception caught)
        {
            throw new Exception(caught.Message);
        }

        finally
        {
            clsDAL = null;
            cmd = null;
        }
    }

    /// <summary>
    /// Returns a DataSet of links for one client. The stored procedure depends on the system code
    /// from BaseUtility: 85 uses CNDSP_CAD_CLIENTES_VINCULOS and 90 uses
    /// IMVSP_CAD_CLIENTES_VINCULOS. The same client code is sent as both the initial and final
    /// bound, so client 7 becomes the range 7 to 7. A null client sends null for both bounds.
    /// </summary>
    public DataSet PesquisarVinculos(int? cliente, string usuario)
    {
        DataSet dsRetorno = new DataSet();

        csDALTelmerix clsDAL = new csDALTelmerix();

        System.Data.Common.DbCommand cmd = null;

        if (BaseUtility.GetCodigoSistema() == 85)
        {
            cmd = clsDAL.Cria_Comando("CNDSP_CAD_CLIENTES_VINCULOS");
        }

        else if (BaseUtility.GetCodigoSistema() == 90)
        {
            cmd = clsDAL.Cria_Comando("IMVSP_CAD_CLIENTES_VINCULOS");
        }

        cmd.CommandType = CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[3];

        param[0] = clsDAL.Cria_Parametro("@p_Cliente_Inicial");
        param[1] = clsDAL.Cria_Parametro("@p_Cliente_Final");
        param[2] = clsDAL.Cria_Parametro("@p_UserName");

        // Only the two client bounds are marked nullable. The user name parameter is handled by
        // the administrator check below.
        for (int i = 0; i < 2; i++)
        {
            param[i].IsNullable = true;
        }

        param[0].Value = cliente;
        param[1].Value = cliente;

        // Administrators of the current system, as decided by BaseUtility.GetUsuarioAdministrador,
        // leave @p_UserName without a value. Every other user sends their own name.
        if (!BaseUtility.GetUsuarioAdministrador(usuario, BaseUtility.GetCodigoSistema()))
        {
            param[2].Value = usuario;
        }

        cmd.Parameters.AddRange(param);

        try
        {
            // This ExecuteQuery overload fills the DataSet and receives "table" as its third
            // argument.
            clsDAL.ExecuteQuery(ref cmd, ref dsRetorno, "table");

            return dsRetorno;
        }

        catch (GoException caught)
        {
            throw new GoException(caught.Message);
        }

        catch (GoExceptionOperacional caught)
        {
            throw new GoExceptionOperacional(caught.Message);
        }

        catch (Exception caught)
        {
            // In this method any other exception is turned into GoExceptionOperacional, so callers
            // only ever see the two custom types. No finally block follows.
            throw new GoExceptionOperacional(caught.Message);
        }
    }

    /// <summary>
    /// Counts ilclient rows with the given code and returns true when the count is not zero.
    /// </summary>
    public bool VerificaClienteExiste(int Cliente)
    {
        DataTable dt = new DataTable();
        csDALTelmerix clsDAL = new csDALTelmerix();
        System.Data.Common.DbCommand cmd;

        cmd = clsDAL.Cria_Comando("Select Count(1) from ilclient where codigo = @p_cliente");

        cmd.CommandType = CommandType.Text;

        try
        {
            System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[1];

            param[0] = clsDAL.Cria_Parametro("@p_cliente");

            param[0].Value = Cliente;

            cmd.Parameters.AddRange(param);

            clsDAL.ExecuteQuery(ref cmd, ref dt);

            // The count is compared as text. A result of 1 gives "1" and returns true, and 0 gives
            // "0" and returns false. A Count query always yields one row, so Rows[0] exists
            // whenever the query succeeds.
            if (dt != null && dt.Rows[0][0].ToString() != "0")
            {
                return true;
            }

            return false;
        }

        catch (GoException caught)
        {

            throw new GoException(caught.Message);
        }

        catch (GoExceptionOperacional caught)
        {
            throw new GoExceptionOperacional(caught.Message);
        }

        catch (Exception caught)
        {
            throw new Exception(caught.Message);
        }

        finally
        {

            clsDAL = null;
            cmd = null;
        }
    }

    /// <summary>
    /// The shared insert, update and delete routine. Tp picks the action: Inserir passes 'I',
    /// Alterar 'U' and Excluir 'D'. It sends 84 parameters to CNDSP_CAD_CLIENTES_OPERACAO. Indexes
    /// 72, 77, 78, 79 and 83 are outputs read after execution. It then calls Integra.Gerar for each
    /// returned row when a code was given, and runs JaldatixCondo updates on 'U' according to the
    /// output flags. It returns the id from index 72, or 0.
    /// </summary>
    public int ClienteOperacao(char Tp, int? codigo, string nome, string aos_cuidados, string logradouro, string endereco, string complemento, string bairro, int? municipio, string cidade, string estado, string cep, string tipo_pessoa, decimal? cnpj_cpf, DateTime? data_nascimento, int? nro_dependentes, DateTime? data_cadastro, string profissao, string nacionalidade, string tipo_identidade, string nro_identidade, string orgao_emissor, DateTime? data_emissao, int? estado_civil, string observacao, int? qt_contacor, int? qt_inquilino, int? qt_fiador, string er_logradouro, string er_endereco, string er_complemento, string er_bairro, string er_cidade, string er_estado, string er_cep, string cj_nome, decimal? cj_cpf, DateTime? cj_data_nascto, string cj_profissao, string cj_nacionalid, string cj_rg, string cj_org_emissor, DateTime? cj_data_emissao, string end_corresp, string imp_etiq, int? qt_condomino, string er_aos_cuidados, string reside_exterior, bool? estrangeiro, string nro_end, string er_nro_end, string usuario, int? religiao, char? sexo, int? dia_ani, int? mes_ani, int? ano_ani, string inscr_inss, string inscr_pis, int? situacao_prof, DateTime? dt_inscr_inss, DateTime? dt_inscr_pis, string cartorio_1, string cartorio_2, int? qt_conselho, bool? exterior, string pais, string cod_postal, bool? er_exterior, string er_pais, string er_cod_postal, int? cod_pais, int? optante, int? tipo_opt, int? resp_legal, string empresa, decimal? cnpj)
    {
        csDALTelmerix clsDAL = new csDALTelmerix();
        System.Data.Common.DbCommand cmd;

        cmd = clsDAL.Cria_Comando("CNDSP_CAD_CLIENTES_OPERACAO");

        cmd.CommandType = CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[84];

        // LeLicenca is called right after construction, before CodigoCliente is read further down
        // to fill @p_CodigoCliente.
        Licenca s_Licenca = new Licenca(BaseUtility.GetCodigoSistema());
        s_Licenca.LeLicenca();

        // Stays 0 unless the procedure returns a non-null value in @p_Id_Novo_Cliente.
        int iRetCli = 0;

        param[0] = clsDAL.Cria_Parametro("@P_Tp");
        param[1] = clsDAL.Cria_Parametro("@P_codigo");
        param[2] = clsDAL.Cria_Parametro("@P_nome");
        param[3] = clsDAL.Cria_Parametro("@P_aos_cuidados");
        param[4] = clsDAL.Cria_Parametro("@P_logradouro");
        param[5] = clsDAL.Cria_Parametro("@P_endereco");
        param[6] = clsDAL.Cria_Parametro("@P_complemento");
        param[7] = clsDAL.Cria_Parametro("@P_bairro");
        param[8] = clsDAL.Cria_Parametro("@P_municipio");
        param[9] = clsDAL.Cria_Parametro("@P_cidade");
        param[10] = clsDAL.Cria_Parametro("@P_estado");
        param[11] = clsDAL.Cria_Parametro("@P_cep");
        param[12] = clsDAL.Cria_Parametro("@P_tipo_pessoa");
        param[13] = clsDAL.Cria_Parametro("@P_cnpj_cpf");
        param[14] = clsDAL.Cria_Parametro("@P_data_nascimento");
        param[15] = clsDAL.Cria_Parametro("@P_nro_dependentes");
        param[16] = clsDAL.Cria_Parametro("@P_data_cadastro");
        param[17] = clsDAL.Cria_Parametro("@P_profissao");
        param[18] = clsDAL.Cria_Parametro("@P_nacionalidade");
        param[19] = clsDAL.Cria_Parametro("@P_tipo_identidade");
        param[20] = clsDAL.Cria_Parametro("@P_nro_identidade");
        param[21] = clsDAL.Cria_Parametro("@P_orgao_emissor");
        param[22] = clsDAL.Cria_Parametro("@P_data_emissao");
        param[23] = clsDAL.Cria_Parametro("@P_estado_civil");
        param[24] = clsDAL.Cria_Parametro("@P_observacao");
        param[25] = clsDAL.Cria_Parametro("@P_qt_contacor");
        param[26] = clsDAL.Cria_Parametro("@P_qt_inquilino");
        param[27] = clsDAL.Cria_Parametro("@P_qt_fiador");
        param[28] = clsDAL.Cria_Parametro("@P_er_logradouro");
        param[29] = clsDAL.Cria_Parametro("@P_er_endereco");
        param[30] = clsDAL.Cria_Parametro("@P_er_complemento");
        param[31] = clsDAL.Cria_Parametro("@P_er_bairro");
        param[32] = clsDAL.Cria_Parametro("@P_er_cidade");
        param[33] = clsDAL.Cria_Parametro("@P_er_estado");
        param[34] = clsDAL.Cria_Parametro("@P_er_cep");
        param[35] = clsDAL.Cria_Parametro("@P_cj_nome");
        param[36] = clsDAL.Cria_Parametro("@P_cj_cpf");
        param[37] = clsDAL.Cria_Parametro("@P_cj_data_nascto");
        param[38] = clsDAL.Cria_Parametro("@P_cj_profissao");
        param[39] = clsDAL.Cria_Parametro("@P_cj_nacionalid");
        param[40] = clsDAL.Cria_Parametro("@P_cj_rg");
        param[41] = clsDAL.Cria_Parametro("@P_cj_org_emissor");
        param[42] = clsDAL.Cria_Parametro("@P_cj_data_emissao");
        param[43] = clsDAL.Cria_Parametro("@P_end_corresp");
        param[44] = clsDAL.Cria_Parametro("@P_imp_etiq");
        param[45] = clsDAL.Cria_Parametro("@P_qt_condomino");
        param[46] = clsDAL.Cria_Parametro("@P_er_aos_cuidados");
        param[47] = clsDAL.Cria_Parametro("@P_reside_exterior");
        param[48] = clsDAL.Cria_Parametro("@P_estrangeiro");
        param[49] = clsDAL.Cria_Parametro("@P_nro_end");
        param[50] = clsDAL.Cria_Parametro("@P_er_nro_end");
        param[51] = clsDAL.Cria_Parametro("@P_usuario");
        param[52] = clsDAL.Cria_Parametro("@P_religiao");
        param[53] = clsDAL.Cria_Parametro("@P_sexo");
        param[54] = clsDAL.Cria_Parametro("@P_dia_ani");
        param[55] = clsDAL.Cria_Parametro("@P_mes_ani");
        param[56] = clsDAL.Cria_Parametro("@P_ano_ani");
        param[57] = clsDAL.Cria_Parametro("@P_inscr_inss");
        param[58] = clsDAL.Cria_Parametro("@P_inscr_pis");
        param[59] = clsDAL.Cria_Parametro("@P_situacao_prof");
        param[60] = clsDAL.Cria_Parametro("@P_dt_inscr_inss");
        param[61] = clsDAL.Cria_Parametro("@P_dt_inscr_pis");
        param[62] = clsDAL.Cria_Parametro("@P_cartorio_1");
        param[63] = clsDAL.Cria_Parametro("@P_cartorio_2");
        param[64] = clsDAL.Cria_Parametro("@P_qt_conselho");
        param[65] = clsDAL.Cria_Parametro("@P_exterior");
        param[66] = clsDAL.Cria_Parametro("@P_pais");
        param[67] = clsDAL.Cria_Parametro("@P_cod_postal");
        param[68] = clsDAL.Cria_Parametro("@P_er_exterior");
        param[69] = clsDAL.Cria_Parametro("@P_er_pais");
        param[70] = clsDAL.Cria_Parametro("@P_er_cod_postal");
        param[71] = clsDAL.Cria_Parametro("@P_cod_pais");
        // This output is the method's return value; its type and direction are set after the input
        // values.
        param[72] = clsDAL.Cria_Parametro("@p_Id_Novo_Cliente");
        param[73] = clsDAL.Cria_Parametro("@p_Sistema");
        param[74] = clsDAL.Cria_Parametro("@p_CodigoCliente");

        param[75] = clsDAL.Cria_Parametro("@p_optante");
        param[76] = clsDAL.Cria_Parametro("@p_tipo_opt");
        // These three flags and @p_Altera_Jaldatix_Membro at index 83 are boolean outputs. The
        // code after ExecuteQuery reads them to decide which JaldatixCondo updates run.
        param[77] = clsDAL.Cria_Parametro("@p_Altera_Jaldatix_Unid");
        param[78] = clsDAL.Cria_Parametro("@p_Altera_Jaldatix_Contatos");
        param[79] = clsDAL.Cria_Parametro("@p_Altera_Jaldatix_CpfCnpj");
        param[80] = clsDAL.Cria_Parametro("@p_resp_legal");
        param[81] = clsDAL.Cria_Parametro("@p_empresa");
        param[82] = clsDAL.Cria_Parametro("@p_cnpj");
        param[83] = clsDAL.Cria_Parametro("@p_Altera_Jaldatix_Membro");

        // All 84 parameters are marked nullable, the outputs included.
        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        // Tp is sent unchanged.
        param[0].Value = Tp;

        if (codigo != null)
        {
            param[1].Value = codigo;
        }

        else
        {
            param[1].Value = null;
        }

        // Text fields follow this rule: they are compared only with "", so an empty string becomes
        // null, and a null also ends up null. For example, "" sends null, null sends null, and
        // "abc" sends "abc".
        if (nome != "")
        {
            param[2].Value = nome;
        }

        else
        {
            param[2].Value = null;
        }


        // Unlike the other text fields, tipo_pessoa has no else branch. An empty string leaves
        // @P_tipo_pessoa with no Value assigned, while null passes the check and assigns null.
        if (tipo_pessoa != "")
        {
            param[12].Value = tipo_pessoa;
        }

        // A missing CPF/CNPJ is sent as 0 rather than null, so a delete through Excluir sends 0
        // here.
        if (cnpj_cpf != null)
        {
            param[13].Value = cnpj_cpf;
        }

        else
        {
            param[13].Value = 0;
        }

        if (data_cadastro != null)
        {
            param[16].Value = data_cadastro;
        }

        else
        {
            param[16].Value = null;
        }

        // reside_exterior is checked against null, not "", so an empty string is sent as an empty
        // string.
        if (reside_exterior != null)
        {
            param[47].Value = reside_exterior;
        }

        else
        {
            param[47].Value = null;
        }

        if (aos_cuidados != "")
        {
            param[3].Value = aos_cuidados;
        }
        else
        {
            param[3].Value = null;
        }
        if (logradouro != "")
        {
            param[4].Value = logradouro;
        }
        else
        {
            param[4].Value = null;
        }
        if (endereco != "")
        {
            param[5].Value = endereco;
        }

        else
        {
            param[5].Value = null;
        }

        if (complemento != "")
        {
            param[6].Value = complemento;
        }

        else
        {
            param[6].Value = null;
        }

        if (bairro != "")
        {
            param[7].Value = bairro;
        }

        else
        {
            param[7].Value = null;
        }

        // Nullable numbers, booleans and dates follow one rule: a value is sent as is, and null is
        // sent as null.
        if (municipio != null)
        {
            param[8].Value = municipio;
        }

        else
        {
            param[8].Value = null;
        }

        if (cidade != "")
        {
            param[9].Value = cidade;
        }

        else
        {
            param[9].Value = null;
        }

        if (estado != "")
        {
            param[10].Value = estado;
        }

        else
        {
            param[10].Value = null;
        }

        // The postal code is sent as a number. For example, "01310100" becomes 1310100, so a
        // leading zero is not kept. Hyphens are removed, and a null or empty value is sent as
        // null.
        if (cep != null && cep.Replace("-", "") != "")
        {
            // Convert.ToDecimal throws on any text that is not numeric once the hyphens are
            // removed, and the general catch below rethrows that exception.
            param[11].Value = Convert.ToDecimal(cep.Replace("-", ""));
        }

        else
        {
            param[11].Value = null;
        }

        if (nro_end != "")
        {
            param[49].Value = nro_end;
        }

        else
        {
            param[49].Value = null;
        }

        // Indexes 65 to 67 and 71 carry the foreign-address fields of the main address. They are
        // set together here, while their er_ counterparts come further down.
        if (exterior != null)
        {
            param[65].Value = exterior;
        }

        else
        {
            param[65].Value = null;
        }

        if (pais != "")
        {
            param[66].Value = pais;
        }
        else
        {
            param[66].Value = null;
        }

        if (cod_postal != "")
        {
            param[67].Value = cod_postal;
        }

        else
        {
            param[67].Value = null;
        }

        if (cod_pais != null)
        {
            param[71].Value = cod_pais;
        }

        else
        {
            param[71].Value = null;
        }

        // The er_ fields are a second address with the same null and empty rules as the main one.
        if (er_logradouro != "")
        {
            param[28].Value = er_logradouro;
        }
        else
        {
            param[28].Value = null;
        }

        if (er_endereco != "")
        {
            param[29].Value = er_endereco;
        }
        else
        {
            param[29].Value = null;
        }

        if (er_complemento != "")
        {
            param[30].Value = er_complemento;
        }

        else
        {
            param[30].Value = null;
        }

        if (er_bairro != "")
        {
            param[31].Value = er_bairro;
        }

        else
        {
            param[31].Value = null;
        }

        if (er_cidade != "")
        {
            param[32].Value = er_cidade;
        }

        else
        {
            param[32].Value = null;
        }

        if (er_estado != "")
        {
            param[33].Value = er_estado;
        }

        else
        {
            param[33].Value = null;
        }

        // Hyphens are removed, and a null or empty value is sent as null; any other text must
        // parse as a decimal.
        if (er_cep != null && er_cep.Replace("-", "") != "")
        {
            param[34].Value = Convert.ToDecimal(er_cep.Replace("-", ""));
        }

        else
        {
            param[34].Value = null;
        }

        if (end_corresp != "")
        {
            param[43].Value = end_corresp;
        }

        else
        {
            param[43].Value = null;
        }

        if (imp_etiq != "")
        {
            param[44].Value = imp_etiq;
        }
        else
        {
            param[44].Value = null;
        }

        if (er_aos_cuidados != "")
        {
            param[46].Value = er_aos_cuidados;
        }
        else
        {
            param[46].Value = null;
        }

        if (er_nro_end != "")
        {
            param[50].Value = er_nro_end;
        }

        else
        {
            param[50].Value = null;
        }

        if (er_exterior != null)
        {
            param[68].Value = er_exterior;
        }

        else
        {
            param[68].Value = null;
        }

        if (er_pais != "")
        {
            param[69].Value = er_pais;
        }
        else
        {
            param[69].Value = null;
        }

        if (er_cod_postal != "")
        {
            param[70].Value = er_cod_postal;
        }

        else
        {
            param[70].Value = null;
        }

        // Personal document fields use the text rule: an empty string becomes null.
        if (profissao != "")
        {
            param[17].Value = profissao;
        }

        else
        {
            param[17].Value = null;
        }

        if (nacionalidade != "")
        {
            param[18].Value = nacionalidade;
        }

        else
        {
            param[18].Value = null;
        }

        if (tipo_identidade != "")
        {
            param[19].Value = tipo_identidade;
        }

        else
        {
            param[19].Value = null;
        }

        if (nro_identidade != "")
        {
            param[20].Value = nro_identidade;
        }

        else
        {
            param[20].Value = null;
        }

        if (orgao_emissor != "")
        {
            param[21].Value = orgao_emissor;
        }
        else
        {
            param[21].Value = null;
        }

        if (data_emissao != null)
        {
            param[22].Value = data_emissao;
        }

        else
        {
            param[22].Value = null;
        }

        if (estado_civil != null)
        {
            param[23].Value = estado_civil;
        }

        else
        {
            param[23].Value = null;
        }

        if (nro_dependentes != null)
        {
            param[15].Value = nro_dependentes;
        }

        else
        {
            param[15].Value = null;
        }

        if (estrangeiro != null)
        {
            param[48].Value = estrangeiro;
        }

        else
        {
            param[48].Value = null;
        }

        // A missing religion is sent as the string "9999", not null.
        if (religiao != null)
        {
            param[52].Value = religiao;
        }

        else
        {
            param[52].Value = "9999";
        }

        if (sexo != null)
        {
            param[53].Value = sexo;
        }

        else
        {
            param[53].Value = null;
        }

        if (dia_ani != null)
        {
            param[54].Value = dia_ani;
        }

        else
        {
            param[54].Value = null;
        }

        if (mes_ani != null)
        {
            param[55].Value = mes_ani;
        }

        else
        {
            param[55].Value = null;
        }

        if (ano_ani != null)
        {
            param[56].Value = ano_ani;
        }

        else
        {
            param[56].Value = null;
        }

        if (situacao_prof != null)
        {
            param[59].Value = situacao_prof;
        }

        else
        {
            param[59].Value = null;
        }

        // The two registration numbers and their dates are assigned out of index order (57, 58,
        // 61, 62, 63, 60). Only the indexes decide where each value goes.
        if (inscr_inss != "")
        {
            param[57].Value = inscr_inss;
        }

        else
        {
            param[57].Value = null;
        }

        if (inscr_pis != "")
        {
            param[58].Value = inscr_pis;
        }

        else
        {
            param[58].Value = null;
        }

        if (dt_inscr_pis != null)
        {
            param[61].Value = dt_inscr_pis;
        }

        else
        {
            param[61].Value = null;
        }

        if (cartorio_1 != "")
        {
            param[62].Value = cartorio_1;
        }

        else
        {
            param[62].Value = null;
        }

        if (cartorio_2 != "")
        {
            param[63].Value = cartorio_2;
        }

        else
        {
            param[63].Value = null;
        }

        if (dt_inscr_inss != null)
        {
            param[60].Value = dt_inscr_inss;
        }

        else
        {
            param[60].Value = null;
        }

        if (resp_legal != null)
        {
            param[80].Value = resp_legal;
        }

        else
        {
            param[80].Value = null;
        }

        if (empresa != "")
        {
            param[81].Value = empresa;
        }

        else
        {
            param[81].Value = null;
        }

        if (cnpj != null)
        {
            param[82].Value = cnpj;
        }

        else
        {
            param[82].Value = null;
        }

        // The cj_ fields follow the same rules: text compared with "", nullable values compared
        // with null.
        if (cj_nome != "")
        {
            param[35].Value = cj_nome;
        }

        else
        {
            param[35].Value = null;
        }

        if (cj_cpf != null)
        {
            param[36].Value = cj_cpf;
        }

        else
        {
            param[36].Value = null;
        }

        if (cj_data_nascto != null)
        {
            param[37].Value = cj_data_nascto;
        }

        else
        {
            param[37].Value = null;
        }

        if (cj_profissao != "")
        {
            param[38].Value = cj_profissao;
        }

        else
        {
            param[38].Value = null;
        }

        if (cj_nacionalid != "")
        {
            param[39].Value = cj_nacionalid;
        }

        else
        {
            param[39].Value = null;
        }

        if (cj_rg != "")
        {
            param[40].Value = cj_rg;
        }

        else
        {
            param[40].Value = null;
        }

        if (cj_org_emissor != "")
        {
            param[41].Value = cj_org_emissor;
        }

        else
        {
            param[41].Value = null;
        }

        if (cj_data_emissao != null)
        {
            param[42].Value = cj_data_emissao;
        }

        else
        {
            param[42].Value = null;
        }

        if (observacao != "")
        {
            param[24].Value = observacao;
        }
        else
        {
            param[24].Value = null;
        }

        // usuario is the name passed in by the caller. The JaldatixCondo calls below use the
        // Membership user instead.
        if (usuario != "")
        {
            param[51].Value = usuario;
        }
        else
        {
            param[51].Value = null;
        }

        // Counters are assigned directly, so a null counter is sent as null.
        param[25].Value = qt_contacor;

        param[26].Value = qt_inquilino;

        param[27].Value = qt_fiador;

        param[45].Value = qt_condomino;

        param[64].Value = qt_conselho;

        // @P_data_nascimento is built as text from the three birthday parts, day first and without
        // zero padding. Day 5, month 3 and year 1980 give "5/3/1980". If any part is null, null is
        // sent.
        if (dia_ani != null && mes_ani != null && ano_ani != null)
        {
            param[14].Value = dia_ani + "/" + mes_ani + "/" + ano_ani;
        }
        else
        {
            param[14].Value = null;
        }

        //Parametro de retorno
        param[72].DbType = DbType.Int32;
        param[72].Direction = ParameterDirection.Output;

        // @p_Sistema always comes from BaseUtility, never from the arguments.
        param[73].Value = BaseUtility.GetCodigoSistema();
        param[74].Value = s_Licenca.CodigoCliente;

        param[75].Value = optante;
        param[76].Value = tipo_opt;

        //Parametro de Retorno
        param[77].Direction = ParameterDirection.Output;
        param[77].DbType = DbType.Boolean;

        //Parametro de Retorno
        param[78].Direction = ParameterDirection.Output;
        param[78].DbType = DbType.Boolean;

        //Parametro de Retorno
        param[79].Direction = ParameterDirection.Output;
        param[79].DbType = DbType.Boolean;

        //Parametro de Retorno
        param[83].Direction = ParameterDirection.Output;
        param[83].DbType = DbType.Boolean;

        // Parameters are added only after every value, type and direction has been set.
        cmd.Parameters.AddRange(param);

        try
        {
            // Rows returned by the procedure are used only to drive the Integra.Gerar calls below.
            DataTable dt = new DataTable();

            // ParamLog must be set before ExecuteQuery, which is the next call. clsDAL.IdLog, read
            // after execution, is passed to every later Integra.Gerar and JaldatixCondo call. The
            // log entry names ilclient, the "codigo = {0}" filter, all columns and the system
            // abbreviation plus "@CadCliente". The last argument, "72", equals the index of the
            // output parameter that carries the new id.
            clsDAL.ParamLog = new ParamLog[1] {new ParamLog("ilclient",
                                                            "codigo = {0}",
                                                            "*",
                                                            BaseUtility.GetSiglaSistema()+ "@CadCliente",
                                                            Tp, //operacao
                                                            "1", //auto
                                                            "72" //Campo Codigo
                                                               )}; //para o log

            // On 'U', the four output flags are read only after this call returns.
            clsDAL.ExecuteQuery(ref cmd, ref dt);

            // Runs only when a code was given and rows came back. Each row's sistema, codigo and
            // id_ret go to Integra.Gerar. The system abbreviation is looked up from the row's own
            // sistema, which must parse as an int, and not from the current system.
            if (codigo != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    //Integra Reinf
                    Integra integra = new Integra();

                    integra.Gerar(BaseUtility.GetSiglaSistema(int.Parse(row["sistema"].ToString())) + "@CadCliente",
                                  Convert.ToInt32(row["codigo"]),
                                  row["codigo"].ToString(),
                                  clsDAL.IdLog,
                                  Convert.ToInt32(row["id_ret"]),
                                  int.Parse(row["sistema"].ToString()));
                }
            }

            // Each JaldatixCondo call runs only for 'U', and only when its flag is non-null and
            // true. All of them use codigo.Value and Membership.GetUser().UserName.
            if (Tp == 'U' && !Convert.IsDBNull(param[77].Value) && Convert.ToBoolean(param[77].Value))
            {
                new JaldatixCondo().Atualiza_Unidade(Tp, codigo.Value, Membership.GetUser().UserName, clsDAL.IdLog);
            }

            // Both flags must be non-null. Contacts true and CPF/CNPJ false gives type 0, false
            // and true gives 1, and both true gives 2. When both are false, iTipo stays null and
            // no call is made.
            if (Tp == 'U' && !Convert.IsDBNull(param[78].Value) && !Convert.IsDBNull(param[79].Value))
            {
                int? iTipo = null;

                if (Convert.ToBoolean(param[78].Value) && !Convert.ToBoolean(param[79].Value))
                {
                    iTipo = 0;
                }
                else if (!Convert.ToBoolean(param[78].Value) && Convert.ToBoolean(param[79].Value))
                {
                    iTipo = 1;
                }
                else if (Convert.ToBoolean(param[78].Value) && Convert.ToBoolean(param[79].Value))
                {
                    iTipo = 2;
                }

                if (iTipo != null)
                {
                    new JaldatixCondo().Atualiza_Contato_Cliente(Tp, codigo.Value, Convert.ToInt32(iTipo), Membership.GetUser().UserName, clsDAL.IdLog,"");
                }
            }

            // The CPF/CNPJ flag on its own also triggers Atualiza_Contatos_Membros with the fixed
            // argument 1. With both flags true, this call and Atualiza_Contato_Cliente with type 2
            // both run.
            if (Tp == 'U' && !Convert.IsDBNull(param[79].Value) && Convert.ToBoolean(param[79].Value))
            {
                new JaldatixCondo().Atualiza_Contatos_Membros(Tp, 1, codigo.Value, Membership.GetUser().UserName, clsDAL.IdLog);
            }

            // Triggered by @p_Altera_Jaldatix_Membro, the output at index 83.
            if (Tp == 'U' && !Convert.IsDBNull(param[83].Value) && Convert.ToBoolean(param[83].Value))
            {
                new JaldatixCondo().Atualiza_Membros(Tp, codigo.Value, Membership.GetUser().UserName, clsDAL.IdLog);
            }

            // The new id is read only after all follow-up calls have finished. If the procedure
            // leaves it DBNull, for example on some updates and deletes, the method returns 0.
            if (!Convert.IsDBNull(param[72].Value))
            {
                iRetCli = Convert.ToInt32(param[72].Value);
            }

            return iRetCli;
        }
        catch (GoException caught)
        {
            // These handlers also catch exceptions thrown by Integra.Gerar and the JaldatixCondo
            // calls, not only those from the procedure.
            throw new GoException(caught.Message);
        }
        catch (GoExceptionOperacional caught)
        {
            throw new GoExceptionOperacional(caught.Message);
        }
        catch (Exception caught)
        {
            throw new Exception(caught.Message);
        }

        finally
        {
            param = null;
            cmd = null;
            clsDAL = null;
        }
    }

    public int Inserir(int? codigo, string nome, string aos_cuidados, string logradouro, string endereco, string complemento, string bairro, int? municipio, string cidade, string estado, string cep, string tipo_pessoa, decimal? cnpj_cpf, DateTime? data_nascimento, int? nro_dependentes, DateTime? data_cadastro, string profissao, string nacionalidade, string tipo_identidade, string nro_identidade, string orgao_emissor, DateTime? data_emissao, int? estado_civil, string observacao, int? qt_contacor, int? qt_inquilino, int? qt_fiador, string er_logradouro, string er_endereco, string er_complemento, string er_bairro, string er_cidade, string er_estado, string er_cep, string cj_nome, decimal? cj_cpf, DateTime? cj_data_nascto, string cj_profissao, string cj_nacionalid, string cj_rg, string cj_org_emissor, DateTime? cj_data_emissao, string end_corresp, string imp_etiq, int? qt_condomino, string er_aos_cuidados, string reside_exterior, bool? estrangeiro, string nro_end, string er_nro_end, string usuario, int? religiao, char? sexo, int? dia_ani, int? mes_ani, int? ano_ani, string inscr_inss, string inscr_pis, int? situacao_prof, DateTime? dt_inscr_inss, DateTime? dt_inscr_pis, string cartorio_1, string cartorio_2, int? qt_conselho, bool? exterior, string pais, string cod_postal, bool? er_exterior, string er_pais, string er_cod_postal, int? cod_pais, int? optante, int? tipo_opt, int? resp_legal, string empresa, decimal? cnpj)
    {
        try
        {
            return (ClienteOperacao('I', codigo, nome, aos_cuidados, logradouro, endereco, complemento, bairro, municipio, cidade, estado, cep, tipo_pessoa, cnpj_cpf, data_nascimento, nro_dependentes, data_cadastro, profissao, nacionalidade, tipo_identidade, nro_identidade, orgao_emissor, data_emissao, estado_civil, observacao, qt_contacor, qt_inquilino, qt_fiador, er_logradouro, er_endereco, er_complemento, er_bairro, er_cidade, er_estado, er_cep, cj_nome, cj_cpf, cj_data_nascto, cj_profissao, cj_nacionalid, cj_rg, cj_org_emissor, cj_data_emissao, end_corresp, imp_etiq, qt_condomino, er_aos_cuidados, reside_exterior, estrangeiro, nro_end, er_nro_end, usuario, religiao, sexo, dia_ani, mes_ani, ano_ani, inscr_inss, inscr_pis, situacao_prof, dt_inscr_inss, dt_inscr_pis, cartorio_1, cartorio_2, qt_conselho, exterior, pais, cod_postal, er_exterior, er_pais, er_cod_postal, cod_pais, optante, tipo_opt, resp_legal, empresa, cnpj));
        }

        catch (GoException caught)
        {
            throw new GoException(caught.Message);
        }

        catch (GoExceptionOperacional caught)
        {
            throw new GoExceptionOperacional(caught.Message);
        }

        catch (Exception caught)
        {
            throw new Exception(caught.Message);
        }
    }

    /// <summary>
    /// Update wrapper: calls ClienteOperacao with 'U' and discards the returned id. This is the
    /// only path that reaches the JaldatixCondo updates, which read codigo.Value whenever a flag is
    /// set.
    /// </summary>
    public void Alterar(int? codigo, string nome, string aos_cuidados, string logradouro, string endereco, string complemento, string bairro, int? municipio, string cidade, string estado, string cep, string tipo_pessoa, decimal? cnpj_cpf, DateTime? data_nascimento, int? nro_dependentes, DateTime? data_cadastro, string profissao, string nacionalidade, string tipo_identidade, string nro_identidade, string orgao_emissor, DateTime? data_emissao, int? estado_civil, string observacao, int? qt_contacor, int? qt_inquilino, int? qt_fiador, string er_logradouro, string er_endereco, string er_complemento, string er_bairro, string er_cidade, string er_estado, string er_cep, string cj_nome, decimal? cj_cpf, DateTime? cj_data_nascto, string cj_profissao, string cj_nacionalid, string cj_rg, string cj_org_emissor, DateTime? cj_data_emissao, string end_corresp, string imp_etiq, int? qt_condomino, string er_aos_cuidados, string reside_exterior, bool? estrangeiro, string nro_end, string er_nro_end, string usuario, int? religiao, char? sexo, int? dia_ani, int? mes_ani, int? ano_ani, string inscr_inss, string inscr_pis, int? situacao_prof, DateTime? dt_inscr_inss, DateTime? dt_inscr_pis, string cartorio_1, string cartorio_2, int? qt_conselho, bool? exterior, string pais, string cod_postal, bool? er_exterior, string er_pais, string er_cod_postal, int? cod_pais, int? optante, int? tipo_opt, int? resp_legal, string empresa, decimal? cnpj)
    {
        try
        {
            ClienteOperacao('U', codigo, nome, aos_cuidados, logradouro, endereco, complemento, bairro, municipio, cidade, estado, cep, tipo_pessoa, cnpj_cpf, data_nascimento, nro_dependentes, data_cadastro, profissao, nacionalidade, tipo_identidade, nro_identidade, orgao_emissor, data_emissao, estado_civil, observacao, qt_contacor, qt_inquilino, qt_fiador, er_logradouro, er_endereco, er_complemento, er_bairro, er_cidade, er_estado, er_cep, cj_nome, cj_cpf, cj_data_nascto, cj_profissao, cj_nacionalid, cj_rg, cj_org_emissor, cj_data_emissao, end_corresp, imp_etiq, qt_condomino, er_aos_cuidados, reside_exterior, estrangeiro, nro_end, er_nro_end, usuario, religiao, sexo, dia_ani, mes_ani, ano_ani, inscr_inss, inscr_pis, situacao_prof, dt_inscr_inss, dt_inscr_pis, cartorio_1, cartorio_2, qt_conselho, exterior, pais, cod_postal, er_exterior, er_pais, er_cod_postal, cod_pais, optante, tipo_opt, resp_legal, empresa, cnpj);
        }

        catch (GoException caught)
        {
            throw new GoException(caught.Message);
        }

        catch (GoExceptionOperacional caught)
        {
            throw new GoExceptionOperacional(caught.Message);
        }

        catch (Exception caught)
        {
            throw new Exception(caught.Message);
        }
    }

    /// <summary>
    /// Delete wrapper: sends 'D' and the code, with null for every other argument. Under the rules
    /// in ClienteOperacao, the text fields become null, the CPF/CNPJ becomes 0, religion becomes
    /// "9999" and the postal codes pass their null checks as null.
    /// </summary>
    public void Excluir(int codigo)
    {
        try
        {
            // Because codigo always has a value here, any rows the procedure returns for a delete
            // still go to Integra.Gerar.
            ClienteOperacao('D', codigo,
                            null, null, null, null, null,
                            null, null, null, null, null,
                            null, null, null, null, null,
                            null, null, null, null, null,
                            null, null, null, null, null,
                            null, null, null, null, null,
                            null, null, null, null, null,
                            null, null, null, null, null,
                            null, null, null, null, null,
                            null, null, null, null, null,
                            null, null, null, null, null,
                            null, null, null, null, null,
                            null, null, null, null, null,
                            null, null, null, null, null,
                            null, null, null, null, null);
        }

        catch (GoException caught)
        {
            throw new GoException(caught.Message);
        }

        catch (GoExceptionOperacional caught)
        {
            throw new GoExceptionOperacional(caught.Message);
        }

        catch (Exception caught)
        {
            throw new Exception(caught.Message);
        }
    }
}
