/*
 * Business-layer access to companies (ger_Empresas) and their titulares (signatories) for the web
 * application: counts, listings, existence and access checks, inserts, updates and deletes, the
 * closing date, lookup tables and a logo check. Every method creates its own csDALTelmerix and a
 * DbCommand for a stored procedure or a SQL text, fills parameters by array position, and runs it
 * with ExecuteQuery (into a DataTable or string) or ExecuteNonQuery. Company and titular writes
 * pass through Empresas_Operacao and Titulares_Operacao, whose one-character type ('I', 'U', 'D')
 * tells the procedure which action to take. For non-administrator users the membership username is
 * sent to the procedures. Writes set cDados.ParamLog just before execution. Each catch rethrows a
 * new exception of the caught type carrying only the original message.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Web;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using DALTelmerix;
using SyvaVia;

/// <summary>
/// Holds no fields, so one instance can serve any number of calls; all state lives in locals of
/// each method.
/// </summary>
public class EmpresaGerencial
{
    public EmpresaGerencial()
    {
    }
    
    /// <summary>
    /// Returns the company count from CTBSP_EMPRESAS_COUNT, which ExecuteQuery writes into a string
    /// by reference; that string is parsed with Convert.ToInt32.
    /// </summary>
    public int QtdeEmpresas()
    {
        csDALTelmerix cDados = new csDALTelmerix();
        DbCommand ocmd = cDados.Cria_Comando("CTBSP_EMPRESAS_COUNT");
        ocmd.CommandType = CommandType.StoredProcedure;
        try
        {
            string retorno = string.Empty;
            cDados.ExecuteQuery(ref ocmd, ref retorno);
            // Convert.ToInt32 throws FormatException on an empty or non-numeric string, so if
            // retorno is still string.Empty after the query the call surfaces as the plain
            // Exception rethrown below.
            return Convert.ToInt32(retorno);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
        finally
        {
            ocmd = null;
            cDados = null;
        }
    }
    
    /// <summary>
    /// Delegates the filtered listing to Empresa_Gerencial and returns its DataTable as is; code,
    /// name and CNPJ are forwarded without change.
    /// </summary>
    public System.Data.DataTable ListaEmpresas(int? codigo, string nome, decimal? cnpj)
    {
        try
        {
            Empresa_Gerencial cEmpGer = new Empresa_Gerencial();
            return cEmpGer.ListaEmpresas(codigo, nome, cnpj);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {
        }
    }

    /// <summary>
    /// Calls the filtered overload with a null code, an empty name and a null CNPJ; how those
    /// values filter is decided by Empresa_Gerencial.
    /// </summary>
    public System.Data.DataTable ListaEmpresas()
    {
        try
        {
            return ListaEmpresas(null, "", null);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// Returns a one-row, one-column table holding count(1) for the given code; the caller reads
    /// that cell, e.g. codigo 15 runs "... where codigo = 15" and yields 0 when no company has that
    /// code.
    /// </summary>
    public System.Data.DataTable Empresa_existente(int codigo)
    {
        System.Data.DataTable oDt = new System.Data.DataTable();
        csDALTelmerix cDados = new csDALTelmerix();
        // The int is concatenated as its decimal text, so the SQL always holds a plain integer
        // literal.
        DbCommand ocmd = cDados.Cria_Comando("select count(1) from ger_Empresas where codigo = " + codigo.ToString());
        ocmd.CommandType = CommandType.Text;
        try
        {
            cDados.ExecuteQuery(ref ocmd, ref oDt);
            return oDt;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {
            cDados = null;
        }
    }

    protected bool VerificaGerencial()
    {
        try
        { 
            LicencaFuncionalidades oLicencaFuncionalidade = new LicencaFuncionalidades();
            bool temfuncionalidade = oLicencaFuncionalidade.Tem_Sistema(88);
            return temfuncionalidade;
        }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally { }
    }
    
    private void Empresas_Operacao(char Tipo, int codigo, int? plano, string nome, string logradouro, string endereco, string numero, string complemento, string bairro, string cidade, string estado, int? cep, decimal? cnpj, string inscricao_estadual, string registro_cartorio, DateTime? data_reg_cartorio, string inscricao_municipal, string registro_junta, DateTime? data_registro_junta, string contador_nome, string contador_crc, string contador_crc_uf, decimal? contador_cpf, string qualificacao_contador, int? codTermo, bool? integra_notas, int? municipio_ibge, int? conta_caixa, int? ind_nat_pj, int? cod_inc_trib, int? ind_apro_cred, int? cod_tipo_cont, int? ind_reg_cum, string contador_crc_seq, DateTime? contador_crc_validade, string contador_telefone, string contador_email, string ecf_NatJuridica, string ecf_Cnae, string empresa_email, int sistema_empresa, int? cod_plan_ref)
    {
        //Recuperando o cliente cadastrado nesse sistema
        Licenca cLicenca = new Licenca(BaseUtility.GetCodigoSistema());
        // Loads the license for the current system code so that CodigoCliente can be sent as
        // @p_CodigoCliente further down.
        cLicenca.LeLicenca();

        // Set together with @p_Sistema and reused afterwards to pick the log name and the
        // integration mode.
        int codigosistema = 0;
        csDALTelmerix cDados = new csDALTelmerix();
        DbCommand ocmd = cDados.Cria_Comando("GERSP_EMPRESAS_OPERACAO");
        ocmd.CommandType = CommandType.StoredProcedure;
        // Positions are fixed: each index below is referred to again when its value is set, so
        // adding a parameter means growing this size and keeping the indexes in step.
        DbParameter[] oParam = new DbParameter[46];

        oParam[0] = cDados.Cria_Parametro("@p_TP");
        oParam[1] = cDados.Cria_Parametro("@p_CODIGO");
        oParam[2] = cDados.Cria_Parametro("@p_PLANO");
        oParam[3] = cDados.Cria_Parametro("@p_NOME");
        oParam[4] = cDados.Cria_Parametro("@p_LOGRADOURO");
        oParam[5] = cDados.Cria_Parametro("@p_ENDERECO");
        oParam[6] = cDados.Cria_Parametro("@p_NUMERO");
        oParam[7] = cDados.Cria_Parametro("@p_COMPLEMENTO");
        oParam[8] = cDados.Cria_Parametro("@p_BAIRRO");
        oParam[9] = cDados.Cria_Parametro("@p_CIDADE");
        oParam[10] = cDados.Cria_Parametro("@p_ESTADO");
        oParam[11] = cDados.Cria_Parametro("@p_CEP");
        oParam[12] = cDados.Cria_Parametro("@p_CNPJ");
        oParam[13] = cDados.Cria_Parametro("@p_INSCRICAO_ESTADUAL");
        oParam[14] = cDados.Cria_Parametro("@p_REGISTRO_CARTORIO");
        oParam[15] = cDados.Cria_Parametro("@p_DATA_REG_CARTORIO");
        oParam[16] = cDados.Cria_Parametro("@p_INSCRICAO_MUNICIPAL");
        oParam[17] = cDados.Cria_Parametro("@p_REGISTRO_JUNTA");
        oParam[18] = cDados.Cria_Parametro("@p_DATA_REGISTRO_JUNTA");
        oParam[19] = cDados.Cria_Parametro("@p_CONTADOR_NOME");
        oParam[20] = cDados.Cria_Parametro("@p_CONTADOR_CRC");
        oParam[21] = cDados.Cria_Parametro("@p_CONTADOR_CTC_UF");
        oParam[22] = cDados.Cria_Parametro("@p_CONTADOR_CPF");
        oParam[23] = cDados.Cria_Parametro("@p_QUALIFICACAO_CONTADOR");
        oParam[24] = cDados.Cria_Parametro("@p_COD_TERMO");
        oParam[25] = cDados.Cria_Parametro("@p_INTEGRA_NOTAS");
        oParam[26] = cDados.Cria_Parametro("@p_MUNICIPIO_IBGE");
        oParam[27] = cDados.Cria_Parametro("@p_CONTA_CAIXA");
        oParam[28] = cDados.Cria_Parametro("@p_IND_NAT_PJ");
        oParam[29] = cDados.Cria_Parametro("@p_COD_INC_TRIB");
        oParam[30] = cDados.Cria_Parametro("@p_IND_APRO_CRED");
        oParam[31] = cDados.Cria_Parametro("@p_COD_TIPO_CONT");
        oParam[32] = cDados.Cria_Parametro("@p_IND_REG_CUM");
        oParam[33] = cDados.Cria_Parametro("@p_CONTADOR_CRC_SEQ");
        oParam[34] = cDados.Cria_Parametro("@p_CONTADOR_CRC_VALIDADE");
        oParam[35] = cDados.Cria_Parametro("@p_CONTADOR_TELEFONE");
        oParam[36] = cDados.Cria_Parametro("@p_CONTADOR_EMAIL");
        oParam[37] = cDados.Cria_Parametro("@p_ECF_NATJURIDICA");
        oParam[38] = cDados.Cria_Parametro("@p_ECF_CNAE");
        oParam[39] = cDados.Cria_Parametro("@p_EMPRESA_EMAIL");
        oParam[40] = cDados.Cria_Parametro("@p_USERNAME");
        oParam[41] = cDados.Cria_Parametro("@p_Id_ret");
        oParam[42] = cDados.Cria_Parametro("@p_Sistema");
        oParam[43] = cDados.Cria_Parametro("@p_CodigoCliente");
        oParam[44] = cDados.Cria_Parametro("@p_SistemaEmpresa");
        oParam[45] = cDados.Cria_Parametro("@p_COD_PLAN_REF");

        // The loop starts at 1, so @p_TP is the one parameter not marked nullable; it always
        // receives Tipo.
        for (int ind = 1; ind < oParam.Length; ind++) oParam[ind].IsNullable = true;

        // Tipo is assigned as a char.
        oParam[0].Value = Tipo;
        oParam[1].Value = codigo;
        oParam[2].Value = plano;
        // Text fields are assigned only when they differ from string.Empty, so an empty string
        // leaves Value unassigned, while a null string passes the check and is assigned as null.
        if (nome != string.Empty) oParam[3].Value = nome;
        if (logradouro != string.Empty) oParam[4].Value = logradouro;
        if (endereco != string.Empty) oParam[5].Value = endereco;
        if (numero != string.Empty) oParam[6].Value = numero;
        if (complemento != string.Empty) oParam[7].Value = complemento;
        if (bairro != string.Empty) oParam[8].Value = bairro;
        if (cidade != string.Empty) oParam[9].Value = cidade;
        if (estado != string.Empty) oParam[10].Value = estado;
        // Nullable value types are assigned directly; a null int?, decimal?, DateTime? or bool?
        // boxes to a null Value.
        oParam[11].Value = cep;
        oParam[12].Value = cnpj;
        if (inscricao_estadual != string.Empty) oParam[13].Value = inscricao_estadual;
        if (registro_cartorio != string.Empty) oParam[14].Value = registro_cartorio;
        oParam[15].Value = data_reg_cartorio;
        if (inscricao_municipal != string.Empty) oParam[16].Value = inscricao_municipal;
        if (registro_junta != string.Empty) oParam[17].Value = registro_junta;
        oParam[18].Value = data_registro_junta;
        if (contador_nome != string.Empty) oParam[19].Value = contador_nome;
        if (contador_crc != string.Empty) oParam[20].Value = contador_crc;
        if (contador_crc_uf != string.Empty) oParam[21].Value = contador_crc_uf;
        oParam[22].Value = contador_cpf;
        if (qualificacao_contador != string.Empty) oParam[23].Value = qualificacao_contador;
        oParam[24].Value = codTermo;
        oParam[25].Value = integra_notas;
        oParam[26].Value = municipio_ibge;
        oParam[27].Value = conta_caixa;
        oParam[28].Value = ind_nat_pj;
        oParam[29].Value = cod_inc_trib;
        oParam[30].Value = ind_apro_cred;
        oParam[31].Value = cod_tipo_cont;
        oParam[32].Value = ind_reg_cum;
        // These three use IsNullOrWhiteSpace, so whitespace-only text is also left unassigned,
        // unlike the fields above that only skip string.Empty.
        if (!string.IsNullOrWhiteSpace(contador_crc_seq)) oParam[33].Value = contador_crc_seq;
        oParam[34].Value = contador_crc_validade;
        if (!string.IsNullOrWhiteSpace(contador_telefone)) oParam[35].Value = contador_telefone;
        if (!string.IsNullOrWhiteSpace(contador_email)) oParam[36].Value = contador_email;
        // These three are assigned as given, including empty strings.
        oParam[37].Value = ecf_NatJuridica;
        oParam[38].Value = ecf_Cnae;
        oParam[39].Value = empresa_email;

        //Username
        MembershipUser User = Membership.GetUser();
        // Administrators leave @p_USERNAME unassigned; other users send their username only when
        // VerificaGerencial returns true, otherwise null. User.UserName is read directly, so this
        // part needs an authenticated user, and it runs outside the try block.
        if (!BaseUtility.GetUsuarioAdministrador(User.UserName))
        {
            bool temfuncionalidade = VerificaGerencial();
            oParam[40].Value = temfuncionalidade ? User.UserName : null;
        }
        // Output parameter for the id the procedure reports back; it is read after
        // ExecuteNonQuery.
        oParam[41].Direction = ParameterDirection.Output;
        oParam[41].DbType = DbType.Int32;
        // Assigns the system code to both the parameter and codigosistema in one expression.
        oParam[42].Value = codigosistema = BaseUtility.GetCodigoSistema();
        oParam[43].Value = cLicenca.CodigoCliente;
        oParam[44].Value = sistema_empresa;
        oParam[45].Value = cod_plan_ref;
        // Parameters are added in array order.
        ocmd.Parameters.AddRange(oParam);
        try
        {
            // The log entry is set before execution and records Tipo; its name depends on the
            // system: IMOVEIS gives "IMV@Empresas", CONDOMINIO gives "CND@Empresas", and any other
            // system gives "GER@Empresas".
            cDados.ParamLog = new ParamLog[] { new ParamLog("ger_Empresas", "codigo = {0}", "*", (codigosistema == (int)eSistema.IMOVEIS ? "IMV@Empresas" :  (codigosistema == (int)eSistema.CONDOMINIO ? "CND@Empresas" : "GER@Empresas")), Tipo, "1", "1", 0, "codigo", null, null) };
            cDados.ExecuteNonQuery(ref ocmd);

            int idRet = 0;
            // A DBNull output (the procedure did not set it) is treated as 0, so no integration
            // runs.
            if (!Convert.IsDBNull(oParam[41].Value))
            {
                idRet = Convert.ToInt32(oParam[41].Value);
            }

            // Only a nonzero id starts the integration step.
            if (idRet != 0)
            {
                RenriRo.Integra oInt = new RenriRo.Integra();

                // Repeats the name choice made for ParamLog above; both expressions have to give
                // the same string for the same system.
                string modoOpe = (codigosistema == (int)eSistema.IMOVEIS ? "IMV@Empresas" : (codigosistema == (int)eSistema.CONDOMINIO ? "CND@Empresas" : "GER@Empresas"));

                // Sends the mode, the company code as int and as text, cDados.IdLog as read after
                // execution, the returned id and the system code.
                oInt.Gerar(modoOpe, codigo, Convert.ToString(codigo), cDados.IdLog, idRet, codigosistema);

            } 

        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {
            // Only clears the local reference; nothing is closed or disposed here.
            cDados = null;
        }
    }
    
    /// <summary>
    /// Insere registro na tabela ger_empresas
    /// </summary>
    public void Empresas_Inserir(int codigo, int plano, string nome, string logradouro, string endereco, string numero, string complemento, string bairro, string cidade, string estado, int? cep, decimal? cnpj, string inscricao_estadual, string registro_cartorio, DateTime? data_reg_cartorio, string inscricao_municipal, string registro_junta, DateTime? data_registro_junta, string contador_nome, string contador_crc, string contador_crc_uf, decimal? contador_cpf, string qualificacao_contador, int? codTermo, bool? integra_notas, int? municipio_ibge, int? conta_caixa, int? ind_nat_pj, int? cod_inc_trib, int? ind_apro_cred, int? cod_tipo_cont, int? ind_reg_cum, string contador_crc_seq, DateTime? contador_crc_validade, string contador_telefone, string contador_email, string ecf_NatJuridica, string ecf_Cnae, string empresa_email, int sistema_empresa, int? cod_plan_ref)
    {
        // Runs the shared operation with 'I'; plano is a required int here and widens to int? for
        // the call.
        try
        {
            Empresas_Operacao('I', codigo, plano, nome, logradouro, endereco, numero, complemento, bairro, cidade, estado, cep, cnpj, inscricao_estadual, registro_cartorio, data_reg_cartorio, inscricao_municipal, registro_junta, data_registro_junta,contador_nome, contador_crc, contador_crc_uf, contador_cpf, qualificacao_contador, codTermo, integra_notas, municipio_ibge, conta_caixa, ind_nat_pj, cod_inc_trib, ind_apro_cred, cod_tipo_cont, ind_reg_cum, contador_crc_seq, contador_crc_validade, contador_telefone, contador_email, ecf_NatJuridica, ecf_Cnae, empresa_email, sistema_empresa, cod_plan_ref);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// Same arguments as Empresas_Inserir, sent with 'U' so the procedure updates the existing
    /// company with this code.
    /// </summary>
    public void Empresas_Alterar(int codigo, int plano, string nome, string logradouro, string endereco, string numero, string complemento, string bairro, string cidade, string estado, int? cep, decimal? cnpj, string inscricao_estadual, string registro_cartorio, DateTime? data_reg_cartorio, string inscricao_municipal, string registro_junta, DateTime? data_registro_junta, string contador_nome, string contador_crc, string contador_crc_uf, decimal? contador_cpf, string qualificacao_contador, int? codTermo, bool? integra_notas, int? municipio_ibge, int? conta_caixa, int? ind_nat_pj, int? cod_inc_trib, int? ind_apro_cred, int? cod_tipo_cont, int? ind_reg_cum, string contador_crc_seq, DateTime? contador_crc_validade, string contador_telefone, string contador_email, string ecf_NatJuridica, string ecf_Cnae, string empresa_email, int sistema_empresa, int? cod_plan_ref)
    {
        try
        {
            Empresas_Operacao('U', codigo, plano, nome, logradouro, endereco, numero, complemento, bairro, cidade, estado, cep, cnpj, inscricao_estadual, registro_cartorio, data_reg_cartorio, inscricao_municipal, registro_junta, data_registro_junta,contador_nome, contador_crc, contador_crc_uf, contador_cpf, qualificacao_contador, codTermo, integra_notas, municipio_ibge, conta_caixa, ind_nat_pj, cod_inc_trib, ind_apro_cred, cod_tipo_cont, ind_reg_cum, contador_crc_seq, contador_crc_validade, contador_telefone, contador_email, ecf_NatJuridica, ecf_Cnae, empresa_email, sistema_empresa, cod_plan_ref);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }
    
    /// <summary>
    /// Delete needs only the code and sistema_empresa; the other values are empty strings or nulls.
    /// </summary>
    public void Empresas_Excluir(int codigo, int sistema_empresa)
    {
        try
        {
            // The empty strings leave the text parameters unassigned and the nulls become null
            // Values; the license load, the username logic and the integration step still run as
            // for insert and update.
            Empresas_Operacao('D', codigo, null, "", "", "", "", "", "", "", "", null, null, "", "", null, "", "", null, "","", "",null,"",null,null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, sistema_empresa, null);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// Sets the company closing date through GERSP_EMPRESAS_DATA_FECHAMENTO, with excluir_post
    /// passed as a bool and the username for non-administrators.
    /// </summary>
    public void Empresas_DataFechamento(int empresa, DateTime data, bool excluir_post)
    {
        csDALTelmerix cDados = new csDALTelmerix();
        DbCommand ocmd = cDados.Cria_Comando("GERSP_EMPRESAS_DATA_FECHAMENTO");
        ocmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] oParam = new DbParameter[4];

        oParam[0] = cDados.Cria_Parametro("@p_CODIGO");
        oParam[1] = cDados.Cria_Parametro("@p_DATA");
        oParam[2] = cDados.Cria_Parametro("@p_EXCLUIR_POST");
        oParam[3] = cDados.Cria_Parametro("@p_USERNAME");

        // Only the flag and the username are marked nullable; code and date are always given.
        oParam[2].IsNullable = true;
        oParam[3].IsNullable = true;

        oParam[0].Value = empresa;
        oParam[1].Value = data;
        oParam[2].Value = excluir_post;

        //Username
        MembershipUser User = Membership.GetUser();
        // Administrators leave @p_USERNAME unassigned; others send their own username.
        if (!BaseUtility.GetUsuarioAdministrador(User.UserName)) oParam[3].Value = User.UserName;

        ocmd.Parameters.AddRange(oParam);

        try
        {
            // Logged under the fixed name "Empresas - Data de fechamento" with type 'U'.
            cDados.ParamLog = new ParamLog[] { new ParamLog("ger_Empresas", "codigo = {0}", "*", "Empresas - Data de fechamento", 'U', "0", "0", 0, "codigo", null, null) };
            cDados.ExecuteNonQuery(ref ocmd);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {
            cDados = null;
        }
    }

    /// <summary>
    /// Runs the scalar function GERSF_VERIFICA_ACESSO_EMPRESA and returns its single value in a
    /// one-cell table.
    /// </summary>
    public DataTable Verifica_Acesso_Empresa(int empresa)
    {
        csDALTelmerix cDados = new csDALTelmerix();
        DataTable oDt = new DataTable();
        DbCommand ocmd = null;
        // Non-administrators pass their username as a parameter; administrators get a literal null
        // in the SQL text instead, so no parameter is added.
        if (!BaseUtility.GetUsuarioAdministrador())
        {
            // The company code is an int concatenated as text; only the username travels as a
            // parameter.
            ocmd = cDados.Cria_Comando("select dbo.GERSF_VERIFICA_ACESSO_EMPRESA(" + empresa.ToString() + ",@p_USERNAME)");
            DbParameter oParam = cDados.Cria_Parametro("@p_USERNAME");
            oParam.Value = Membership.GetUser().UserName;
            ocmd.Parameters.Add(oParam);
        }
        else ocmd = cDados.Cria_Comando("select dbo.GERSF_VERIFICA_ACESSO_EMPRESA(" + empresa.ToString() + ",null)");
        ocmd.CommandType = CommandType.Text;

        try
        {
            // The table is returned before finally clears oDt; the return value is taken first, so
            // the caller still gets the filled table.
            cDados.ExecuteQuery(ref ocmd, ref oDt);
            return oDt;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {
            ocmd = null;
            cDados = null;
            oDt = null;
        }
    }
    
    /// <summary>
    /// Returns name, CNPJ and the municipality's cod_dimob for one company; the left join keeps the
    /// company row even when no ilmunic row matches municipio_ibge, with cod_dimob then null. An
    /// unknown code gives an empty table.
    /// </summary>
    public DataTable Nome_Empresa(int codigo)
    {
        DataTable oDt = new DataTable();
        csDALTelmerix cDados = new csDALTelmerix();
        DbCommand ocmd = cDados.Cria_Comando("select E.nome, E.cnpj, M.cod_dimob from ger_Empresas as E Left Join ilmunic as M on M.codigo = E.municipio_ibge where E.codigo = " + codigo.ToString());

        ocmd.CommandType = CommandType.Text;
        try
        {
            cDados.ExecuteQuery(ref ocmd, ref oDt);
            return oDt;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {
            cDados = null;
        }
    }

    /// <summary>
    /// Lists a company's titulares through GERSP_TITULARES_LISTA, filtered by id, name and CPF.
    /// </summary>
    public System.Data.DataTable ListaTitulares(int empresa, int? id, string nome, decimal? cpf)
    {
        csDALTelmerix cDados = new csDALTelmerix();
        DataTable oDt = new DataTable();
        DbCommand ocmd = cDados.Cria_Comando("GERSP_TITULARES_LISTA");
        ocmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] oParam = new DbParameter[5];

        oParam[0] = cDados.Cria_Parametro("@p_EMPRESA");
        oParam[1] = cDados.Cria_Parametro("@p_ID");
        oParam[2] = cDados.Cria_Parametro("@p_NOME");
        oParam[3] = cDados.Cria_Parametro("@p_CPF");
        oParam[4] = cDados.Cria_Parametro("@p_USERNAME");

        // None of these parameters is marked nullable; a null id or cpf is still assigned as a
        // null Value.
        oParam[0].Value = empresa;
        oParam[1].Value = id;
        // An empty name leaves @p_NOME unassigned.
        if (nome != string.Empty) oParam[2].Value = nome;
        oParam[3].Value = cpf;

        //Username
        MembershipUser User = Membership.GetUser();
        // Administrators leave @p_USERNAME unassigned; others send their username.
        if (!BaseUtility.GetUsuarioAdministrador(User.UserName)) oParam[4].Value = User.UserName;

        ocmd.Parameters.AddRange(oParam);

        try
        {
            cDados.ExecuteQuery(ref ocmd, ref oDt);
            // As in Verifica_Acesso_Empresa, the table is taken as the return value before finally
            // sets oDt to null.
            return oDt;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {
            ocmd = null;
            cDados = null;
            oDt = null;
        }
    }

    /// <summary>
    /// Lists every titular of the company by passing a null id, an empty name and a null CPF to the
    /// filtered overload.
    /// </summary>
    public System.Data.DataTable ListaTitulares(int empresa)
    {
        try
        {
            return ListaTitulares(empresa, null, "", null);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// Runs GERSP_TITULARES_OPERACAO for insert, update or delete of one titular; Tipo picks the
    /// action and id names the row for 'U' and 'D'.
    /// </summary>
    private void Titulares_Operacao(char Tipo, int Empresa, int? id, string nome, decimal? cpf, string identidade, bool? assina_balanco, bool? resp_receita, string qualific)
    {
        csDALTelmerix cDados = new csDALTelmerix();
        DbCommand ocmd = cDados.Cria_Comando("GERSP_TITULARES_OPERACAO");
        ocmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] oParam = new DbParameter[10];

        oParam[0] = cDados.Cria_Parametro("@p_TP");
        oParam[1] = cDados.Cria_Parametro("@p_ID");
        oParam[2] = cDados.Cria_Parametro("@p_EMPRESA");
        oParam[3] = cDados.Cria_Parametro("@p_NOME");
        oParam[4] = cDados.Cria_Parametro("@p_CPF");
        oParam[5] = cDados.Cria_Parametro("@p_IDENTIDADE");
        oParam[6] = cDados.Cria_Parametro("@p_ASSINA_BALANCO");
        oParam[7] = cDados.Cria_Parametro("@p_RESP_RECEITA");
        oParam[8] = cDados.Cria_Parametro("@p_Qualificacao");
        oParam[9] = cDados.Cria_Parametro("@p_ID_OUT");

        // Same pattern as the company operation: every parameter except @p_TP is marked nullable.
        for (int ind = 1; ind < oParam.Length; ind++) oParam[ind].IsNullable = true;

        oParam[0].Value = Tipo;
        oParam[1].Value = id;
        oParam[2].Value = Empresa;
        // Name and identity are assigned only when not string.Empty; qualific is assigned as
        // given.
        if (nome != string.Empty) oParam[3].Value = nome;
        oParam[4].Value = cpf;
        if(identidade != string.Empty) oParam[5].Value = identidade;
        oParam[6].Value = assina_balanco;
        oParam[7].Value = resp_receita;
        oParam[8].Value = qualific;
        // Declared as an Int32 output parameter of size 10.
        oParam[9].Direction = ParameterDirection.Output;
        oParam[9].DbType = DbType.Int32;
        oParam[9].Size = 10;

        ocmd.Parameters.AddRange(oParam);

        try
        {
            // The log entry for ger_Titulares is keyed by "id = {0}" and records Tipo.
            cDados.ParamLog = new ParamLog[] { new ParamLog("ger_Titulares", "id = {0}", "*", "Titulares", Tipo, "1", "9", 0, "empresa", null, null) };
            cDados.ExecuteNonQuery(ref ocmd);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {
            cDados = null;
        }
    }

    /// <summary>
    /// Insert passes a null id, leaving the procedure to assign one.
    /// </summary>
    public void Titulares_Inserir(int Empresa, string nome, decimal? cpf, string identidade, bool? assina_balanco, bool? resp_receita, string qualific)
    {
        try
        {
            Titulares_Operacao('I', Empresa, null, nome, cpf, identidade, assina_balanco, resp_receita, qualific);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// Update passes the existing titular id.
    /// </summary>
    public void Titulares_Alterar(int Empresa, int id, string nome, decimal? cpf, string identidade, bool? assina_balanco, bool? resp_receita, string qualific)
    {
        try
        {
            Titulares_Operacao('U', Empresa, id, nome, cpf, identidade, assina_balanco, resp_receita, qualific);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// Delete needs only company and id; empty strings leave name and identity unassigned, and the
    /// rest are nulls.
    /// </summary>
    public void Titulares_Excluir(int Empresa, int id)
    {
        try
        {
            Titulares_Operacao('D', Empresa,id,"",null,"", null,null,null);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// Returns all columns of the active titular qualifications (ativo = 1), sorted by codigo.
    /// </summary>
    public System.Data.DataTable Retorna_QualificacaoAssinante()
    {
        csDALTelmerix cDados = new csDALTelmerix();
        DataTable oDt = new DataTable();
        DbCommand ocmd = cDados.Cria_Comando("Select * From ger_Titulares_Qualif where ativo = 1 Order By codigo");
        ocmd.CommandType = CommandType.Text;
        try
        {
            cDados.ExecuteQuery(ref ocmd, ref oDt);
            return oDt;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// Returns all columns of the active legal-nature codes (ativo = 1), sorted by codigo.
    /// </summary>
    public System.Data.DataTable Retorna_NaturezaJurifica()
    {
        csDALTelmerix cDados = new csDALTelmerix();
        DataTable oDt = new DataTable();
        DbCommand ocmd = cDados.Cria_Comando("Select * From ger_Ecf_NatJuridica where ativo = 1 Order By codigo");
        ocmd.CommandType = CommandType.Text;
        try
        {
            cDados.ExecuteQuery(ref ocmd, ref oDt);
            return oDt;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// Returns all columns of the active CNAE codes (ativo = 1), sorted by codigo.
    /// </summary>
    public System.Data.DataTable Retorna_Cnae()
    {
        csDALTelmerix cDados = new csDALTelmerix();
        DataTable oDt = new DataTable();
        DbCommand ocmd = cDados.Cria_Comando("Select * From ger_Ecf_Cnae where ativo = 1 Order By codigo");
        ocmd.CommandType = CommandType.Text;
        try
        {
            cDados.ExecuteQuery(ref ocmd, ref oDt);
            return oDt;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// Runs GERSP_POSSUI_LOGOTIPO_PARAMETROS for the company and returns its result set; a null
    /// empresa is assigned as a null Value.
    /// </summary>
    public DataTable TemLogotipo(int? empresa)
    {
        csDALTelmerix cDados = new csDALTelmerix();
        DbCommand ocmd = cDados.Cria_Comando(@"GERSP_POSSUI_LOGOTIPO_PARAMETROS");
        ocmd.CommandType = CommandType.StoredProcedure;
        DataTable oDt = new DataTable();
        DbParameter[] oParam = new DbParameter[1];
        oParam[0] = cDados.Cria_Parametro("@p_EMPRESA");
        oParam[0].Value = empresa;
        ocmd.Parameters.AddRange(oParam);
        // This method has a single catch, so every exception, GoException types included, is
        // rethrown as a plain Exception with the same message.
        try
        {
            cDados.ExecuteQuery(ref ocmd, ref oDt);
            return oDt;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
        finally
        {
            ocmd = null;
            cDados = null;
            oDt = null;
        }
    }
}
