/*
 * Reads and writes bank account records through the csDALTelmerix database helper. It lists
 * accounts under several filters, reads one account's registration and display data, inserts,
 * updates and deletes accounts, and builds an XML block with an account's holder and bank data for
 * integration. Each database call creates its own helper, command and parameter array, binds the
 * values and runs the command with ExecuteQuery or ExecuteNonQuery. The only instance state is the
 * user name in _Usuario, which several methods fill from the membership user on first use and send
 * to the procedures unless BaseUtility reports that user as an administrator. Inserir, Alterar and
 * Excluir all funnel into Operacao, differing only in the operation letter and the values they
 * pass. Most methods catch exceptions and throw a new one of the same named type carrying only the
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using DALTelmerix;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web.Security;
using System.Security;
using SyvaVia;

/// <summary>
/// Descrição resumida de ContasBancarias
/// </summary>
public class ContasBancarias
{
    /// <summary>
    /// User name sent to the procedures. It is empty until a constructor sets it, or until
    /// ListarContasBancarias, ListarCadContaBancaria, LiberarImpressaoCheques or Operacao fills it
    /// from Membership.GetUser(). After that, the same instance reuses the name for every later
    /// call.
    /// </summary>
    string _Usuario = String.Empty;

    /// <summary>
    /// Leaves _Usuario empty, so the first method that needs a user name takes it from the current
    /// membership user.
    /// </summary>
    public ContasBancarias() { }
    /// <summary>
    /// Presets the user name. A null or whitespace value counts as no value and is replaced on
    /// first use.
    /// </summary>
    public ContasBancarias(string Usuario) { _Usuario = Usuario; }

    /// <summary>
    /// Metodo que retorna a lista de contas bancárias
    /// </summary>
    public DataTable ListarContasBancarias(
        int? codigo_inicial,
        int? codigo_final,
        int? cod_banco,
        int? conta_lider,
        int? condominio,
        string contaCorrente,
        int? controle,
        bool? disponiveis,
        int? empresa,
        int? cliente)
    {
        DataTable resultado = new DataTable();
        csDALTelmerix objBanco = new csDALTelmerix();
        // Values are assigned by array index further down, so each index must stay paired with its
        // parameter name when a parameter is added or removed.
        DbCommand objComando = objBanco.Cria_Comando("CNDSP_CONTASBANCARIAS_LISTA");
        objComando.CommandType = CommandType.StoredProcedure;

        // Eleven slots. Index 5 takes the user, which is set only for non-administrators, and
        // index 6 takes the account number after the empty-string check.
        DbParameter[] parametros = new DbParameter[11];
        parametros[0] = objBanco.Cria_Parametro("@p_codigo_inicial");
        parametros[1] = objBanco.Cria_Parametro("@p_codigo_final");
        parametros[2] = objBanco.Cria_Parametro("@p_cod_banco");
        parametros[3] = objBanco.Cria_Parametro("@p_conta_lider");
        parametros[4] = objBanco.Cria_Parametro("@p_condominio");
        parametros[5] = objBanco.Cria_Parametro("@p_USUARIO");
        parametros[6] = objBanco.Cria_Parametro("@p_ContaCorrente");
        parametros[7] = objBanco.Cria_Parametro("@p_Controle");
        parametros[8] = objBanco.Cria_Parametro("@p_Disponiveis");
        parametros[9] = objBanco.Cria_Parametro("@p_empresa");
        parametros[10] = objBanco.Cria_Parametro("@p_cliente");

        // The nullable filters are stored as they come, so a null int? becomes a null object
        // reference in Value.
        parametros[0].Value = codigo_inicial;
        parametros[1].Value = codigo_final;
        parametros[2].Value = cod_banco;
        parametros[3].Value = conta_lider;
        parametros[4].Value = condominio;

        // This runs outside the try, so a failure here reaches the caller without the rewrapping
        // below. Once filled, the name stays in the field for later calls on this instance.
        if (String.IsNullOrWhiteSpace(_Usuario)){
            _Usuario = Membership.GetUser().UserName;
        }

        // Maps controle to the system code used for the administrator check: 0 gives 85, 1 gives
        // 88, 2 gives 82, and any other value gives 90. Null also gives 90, because a null int?
        // compares unequal to every constant. The seven-argument overload always passes null here,
        // so it always checks against 90.
        int codigoSistema = controle == 0 ? 85 : controle == 1 ? 88 : controle == 2 ? 82 : 90;
        // For an administrator, @p_USUARIO keeps no assigned value; for anyone else it receives
        // the user name. This is the only effect administrator status has in this method.
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, codigoSistema))
        {
            parametros[5].Value = _Usuario;
        }

        // Only the exact empty string becomes no filter. Both "" and null end with Value null,
        // while whitespace such as "  " is not equal to "" and is sent unchanged.
        parametros[6].Value = null;
        if (contaCorrente != "")
        {
            parametros[6].Value = contaCorrente;
        }

        parametros[7].Value = controle;
        parametros[8].Value = disponiveis;
        parametros[9].Value = empresa;
        parametros[10].Value = cliente;

        // All eleven parameters are attached, including @p_USUARIO when it was left without a
        // value.
        objComando.Parameters.AddRange(parametros);

        try
        {
            // resultado is passed by ref for the helper to fill and is then returned as is.
            objBanco.ExecuteQuery(ref objComando, ref resultado);
            return resultado;
        }
        catch (GoException e)
        {
            // The rethrow builds a fresh exception from the message alone, so the caller sees the
            // same type but not the original stack trace or inner exception. Any other exception,
            // such as a database error, surfaces through the last catch as a plain Exception.
            throw new GoException(e.Message);
        }
        catch (GoExceptionOperacional e)
        {
            throw new GoExceptionOperacional(e.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {
            // Clears the local references. This does not affect the table already handed back to
            // the caller.
            parametros = null;
            objBanco = null;
            objComando = null;
        }
    }

    /// <summary>
    /// Metodo que retorna a lista de contas bancárias
    /// </summary>  
    public DataTable ListarContasBancarias(int? codigo_inicial, int? codigo_final, int? cod_banco, int? conta_lider, int? condominio, string contaCorrente, int? controle, int? empresa, int? cliente)
    {
        try
        {
            // Same listing without the disponiveis filter: null is passed in its slot and every
            // other argument keeps its position. The catch blocks here rewrap what the inner
            // method already rewrapped, again keeping only the message.
            return this.ListarContasBancarias(codigo_inicial, codigo_final, cod_banco, conta_lider, condominio, contaCorrente, controle, null, empresa, cliente);
        }
        catch (GoException e) { throw new GoException(e.Message); }
        catch (GoExceptionOperacional e) { throw new GoExceptionOperacional(e.Message); }
        catch (Exception f) { throw new Exception(f.Message); }
    }

    /// <summary>
    /// Metodo que retorna a lista de contas bancárias
    /// </summary>  
    public DataTable ListarContasBancarias(int? codigo_inicial, int? codigo_final, int? cod_banco, int? conta_lider, int? condominio, string contaCorrente, int? empresa)
    {
        try
        {
            // Passes null for controle, disponiveis and cliente. Because controle is null, the
            // inner method checks administrator status against system code 90.
            return this.ListarContasBancarias(codigo_inicial, codigo_final, cod_banco, conta_lider, condominio, contaCorrente, null, null, empresa, null);
        }
        catch (GoException e) { throw new GoException(e.Message); }
        catch (GoExceptionOperacional e) { throw new GoExceptionOperacional(e.Message); }
        catch (Exception f) { throw new Exception(f.Message); }
    }

    /// <summary>
    /// Metodo que retorna as contas bancárias
    /// </summary>
    public DataTable ListarCadContaBancaria(int codigo)
    {
        DataTable resultado = new DataTable();
        csDALTelmerix objBanco = new csDALTelmerix();
        // Reads one account's registration data by code. Unlike the listing, the system code comes
        // from BaseUtility.GetCodigoSistema() rather than from a controle argument.
        DbCommand objComando = objBanco.Cria_Comando("CNDSP_CONTASBANCARIAS_CAD_LISTA");
        objComando.CommandType = CommandType.StoredProcedure;

        // Three slots: the account code, the user (set only for non-administrators) and the system
        // code.
        DbParameter[] parametros = new DbParameter[3];
        parametros[0] = objBanco.Cria_Parametro("@p_codigo");
        parametros[1] = objBanco.Cria_Parametro("@P_usuario");
        parametros[2] = objBanco.Cria_Parametro("@p_SISTEMA");


        parametros[0].Value = codigo;

        if (String.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = Membership.GetUser().UserName;
        }

        // The same code value drives both the administrator test and @p_SISTEMA, so the two always
        // agree within one call.
        int codigoSistema = BaseUtility.GetCodigoSistema();
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario, codigoSistema))
        {
            parametros[1].Value = _Usuario;
        }
        // @p_SISTEMA is always set, unlike the user parameter above.
        parametros[2].Value = codigoSistema;

        objComando.Parameters.AddRange(parametros);

        try
        {
            objBanco.ExecuteQuery(ref objComando, ref resultado);
            return resultado;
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
            throw new Exception(e.Message);
        }
        finally
        {
            parametros = null;
            objBanco = null;
            objComando = null;
        }
    }

    /// <summary>
    /// Metodo que libera a impressao dos cheques das contas bancárias
    /// </summary>
    public DataTable LiberarImpressaoCheques(int codigo)
    {
        DataTable resultado = new DataTable();
        csDALTelmerix objBanco = new csDALTelmerix();
        // Runs the cheque-printing release procedure for one account and returns whatever table
        // the procedure produces. The administrator check below uses the overload without a system
        // code.
        DbCommand objComando = objBanco.Cria_Comando("CNDSP_LIBERA_IMPRESSAO_CHEQUES");
        objComando.CommandType = CommandType.StoredProcedure;

        DbParameter[] parametros = new DbParameter[2];
        parametros[0] = objBanco.Cria_Parametro("@p_codigo");
        parametros[1] = objBanco.Cria_Parametro("@P_usuario");

        parametros[0].Value = codigo;

        if (String.IsNullOrWhiteSpace(_Usuario))
        {
            _Usuario = Membership.GetUser().UserName;
        }

        // For administrators, @P_usuario keeps no assigned value; for everyone else it receives
        // the user name.
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario))
        {
            parametros[1].Value = _Usuario;
        }

        objComando.Parameters.AddRange(parametros);

        try
        {
            objBanco.ExecuteQuery(ref objComando, ref resultado);
            return resultado;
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
            throw new Exception(e.Message);
        }
        finally
        {
            parametros = null;
            objBanco = null;
            objComando = null;
        }
    }

    /// <summary>
    /// Metodo executa operações na tabela de contas bancárias
    /// </summary>
    public void Operacao(
        char Tp,
        int codigo,
        int? cod_banco,
        string cod_agencia,
        string nome_agencia,
        string conta_corrente,
        int? condominio,
        string diario,
        decimal? tarifa,
        decimal? conta_contabil,
        decimal? ficha_inicial,
        decimal? ficha_final,
        decimal? ultima_ficha,
        int? dias_float,
        int? convenio_pe,
        int? empresa,
        int? cod_cliente,
        int? grupo_empr,
        string tipo_impressao,
        string codigo_layout,
        int? conta_lider,
        string nome_cedente,
        int? gerar_extr_bx,
        string cidade_cheque,
        int? bx_data_detal,
        string conv_deb_aut,
        string instrucao_bco1,
        string instrucao_bco2,
        int? cob_registrada,
        decimal? limite_conta,
        int? liquidez_saldos,
        int? convenio_arrec,
        string titulo_conta,
        int? tipo_cta,
        int? pg_elet_desaut,
        int? cod_oper_pe,
        int? EfetuarLeitura,
        string Identificacao1,
        string Identificacao2,
        int? ult_remessa_forn,
        int? ult_remessa_trib,
        int? empresa_folha,
        string modal_pagto,
        decimal? pagto_Salario,
        bool? layout_pe,
        bool? real_time, 
        bool? temNumBanc,
        int? cobr_remessa,
        bool? Reg_Cobranca_Online,
        string Certificado_Digital,
        string convenio_pe_alfa,
        string pagto_sal_alfa,
        string Reg_Cob_Online_Cod_Estacao,
        bool cbCodMovtoSalario, 
        decimal? Nro_inscricao,
        int? Tipo_Transmissao,
        string payBox,
        string tipo_chave_pix,
        string chave_aleatoria_pix,
        bool? layout_cnab,
        bool? incluirPixQrCodeBoletos)
    {
        // Single write path for insert, update and delete. Tp carries the operation letter ('I',
        // 'U' or 'D' from the wrappers below), and the remaining arguments fill a 64-slot
        // parameter array.
        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objComando = objBanco.Cria_Comando("CNDSP_CONTASBANCARIAS_OPERACAO");
        objComando.CommandType = CommandType.StoredProcedure;
        // Used only to pick the @p_Gerencial value from the installed systems.
        LicencaFuncionalidades objLicencaFuncionalidades = new LicencaFuncionalidades();

        // Slots 0 to 40 follow the method's arguments in order. Slots 41, 42 and 48 are filled
        // from the user, the license and the running system instead of from arguments, and slot 43
        // onward resumes the arguments. Adding a field means keeping the array size, the parameter
        // name and the value index in step.
        DbParameter[] parametros = new DbParameter[64];
        parametros[0] = objBanco.Cria_Parametro("@p_TP");
        parametros[1] = objBanco.Cria_Parametro("@p_codigo");
        parametros[2] = objBanco.Cria_Parametro("@p_cod_banco");
        parametros[3] = objBanco.Cria_Parametro("@p_cod_agencia");
        parametros[4] = objBanco.Cria_Parametro("@p_nome_agencia");
        parametros[5] = objBanco.Cria_Parametro("@p_conta_corrente");
        parametros[6] = objBanco.Cria_Parametro("@p_condominio");
        parametros[7] = objBanco.Cria_Parametro("@p_diario");
        parametros[8] = objBanco.Cria_Parametro("@p_tarifa");
        parametros[9] = objBanco.Cria_Parametro("@p_conta_contabil");
        parametros[10] = objBanco.Cria_Parametro("@p_ficha_inicial");
        parametros[11] = objBanco.Cria_Parametro("@p_ficha_final");
        parametros[12] = objBanco.Cria_Parametro("@p_ultima_ficha");
        parametros[13] = objBanco.Cria_Parametro("@p_dias_float");
        parametros[14] = objBanco.Cria_Parametro("@p_convenio_pe");
        parametros[15] = objBanco.Cria_Parametro("@p_empresa");
        parametros[16] = objBanco.Cria_Parametro("@p_cod_cliente");
        parametros[17] = objBanco.Cria_Parametro("@p_grupo_empr");
        parametros[18] = objBanco.Cria_Parametro("@p_tipo_impressao");
        parametros[19] = objBanco.Cria_Parametro("@p_codigo_layout");
        parametros[20] = objBanco.Cria_Parametro("@p_conta_lider");
        parametros[21] = objBanco.Cria_Parametro("@p_nome_cedente");
        parametros[22] = objBanco.Cria_Parametro("@p_gerar_extr_bx");
        parametros[23] = objBanco.Cria_Parametro("@p_cidade_cheque");
        parametros[24] = objBanco.Cria_Parametro("@p_bx_data_detal");
        parametros[25] = objBanco.Cria_Parametro("@p_conv_deb_aut");
        parametros[26] = objBanco.Cria_Parametro("@p_instrucao_bco1");
        parametros[27] = objBanco.Cria_Parametro("@p_instrucao_bco2");
        parametros[28] = objBanco.Cria_Parametro("@p_cob_registrada");
        parametros[29] = objBanco.Cria_Parametro("@p_limite_conta");
        parametros[30] = objBanco.Cria_Parametro("@p_liquidez_saldo");
        parametros[31] = objBanco.Cria_Parametro("@p_convenio_arrec");
        parametros[32] = objBanco.Cria_Parametro("@p_titulo_conta");
        parametros[33] = objBanco.Cria_Parametro("@p_tipo_cta");
        parametros[34] = objBanco.Cria_Parametro("@p_pg_elet_desaut");
        parametros[35] = objBanco.Cria_Parametro("@p_cod_oper_pe");
        parametros[36] = objBanco.Cria_Parametro("@p_EfetuarLeitura");
        parametros[37] = objBanco.Cria_Parametro("@p_Identificacao1");
        parametros[38] = objBanco.Cria_Parametro("@p_Identificacao2");
        parametros[39] = objBanco.Cria_Parametro("@p_Ult_Remessa_forn");
        parametros[40] = objBanco.Cria_Parametro("@p_Ult_Remessa_trib");
        parametros[41] = objBanco.Cria_Parametro("@p_UserName");
        parametros[42] = objBanco.Cria_Parametro("@p_Gerencial");
        parametros[43] = objBanco.Cria_Parametro("@p_empresa_folha");
        parametros[44] = objBanco.Cria_Parametro("@p_modal_pagto");
        parametros[45] = objBanco.Cria_Parametro("@p_pagto_Salario");
        parametros[46] = objBanco.Cria_Parametro("@p_layout_pe");
        parametros[47] = objBanco.Cria_Parametro("@p_real_time");
        parametros[48] = objBanco.Cria_Parametro("@p_sistema");
        parametros[49] = objBanco.Cria_Parametro("@p_temNumBanc");
        parametros[50] = objBanco.Cria_Parametro("@p_Cobr_Remessa");
        parametros[51] = objBanco.Cria_Parametro("@p_Reg_Cobranca_Online");
        parametros[52] = objBanco.Cria_Parametro("@p_Certificado_Digital");
        parametros[53] = objBanco.Cria_Parametro("@p_Conv_Pe_Alfa");
        parametros[54] = objBanco.Cria_Parametro("@p_conv_pe_folha_alfa");
        parametros[55] = objBanco.Cria_Parametro("@p_Reg_Cob_Online_Cod_Estacao");
        parametros[56] = objBanco.Cria_Parametro("@p_SomenteCodigoMovtoContaSalario");
        parametros[57] = objBanco.Cria_Parametro("@p_NroInscricao");
        parametros[58] = objBanco.Cria_Parametro("@p_Tipo_Transmissao");
        parametros[59] = objBanco.Cria_Parametro("@p_PayBox");
        parametros[60] = objBanco.Cria_Parametro("@p_Tipo_Chave");
        parametros[61] = objBanco.Cria_Parametro("@p_Chave_Aleatoria");
        parametros[62] = objBanco.Cria_Parametro("@p_layout_cnab");
        parametros[63] = objBanco.Cria_Parametro("@p_Incluir_PixQrCode_Boletos");

        // Tp is boxed as a char, so the procedure receives a single character.
        parametros[0].Value = Tp;
        parametros[1].Value = codigo;
        parametros[2].Value = cod_banco;
        parametros[3].Value = cod_agencia;
        parametros[4].Value = nome_agencia;
        parametros[5].Value = conta_corrente;
        parametros[6].Value = condominio;
        parametros[7].Value = diario;
        parametros[8].Value = tarifa;
        parametros[9].Value = conta_contabil;
        parametros[10].Value = ficha_inicial;
        parametros[11].Value = ficha_final;
        parametros[12].Value = ultima_ficha;
        parametros[13].Value = dias_float;
        parametros[14].Value = convenio_pe;
        parametros[15].Value = empresa;
        parametros[16].Value = cod_cliente;
        parametros[17].Value = grupo_empr;
        parametros[18].Value = tipo_impressao;
        parametros[19].Value = codigo_layout;
        parametros[20].Value = conta_lider;
        parametros[21].Value = nome_cedente;
        parametros[22].Value = gerar_extr_bx;
        parametros[23].Value = cidade_cheque;
        parametros[24].Value = bx_data_detal;
        parametros[25].Value = conv_deb_aut;
        parametros[26].Value = instrucao_bco1;
        parametros[27].Value = instrucao_bco2;
        parametros[28].Value = cob_registrada;
        parametros[29].Value = limite_conta;
        parametros[30].Value = liquidez_saldos;
        parametros[31].Value = convenio_arrec;
        parametros[32].Value = titulo_conta;
        parametros[33].Value = tipo_cta;
        parametros[34].Value = pg_elet_desaut;
        parametros[35].Value = cod_oper_pe;
        parametros[36].Value = EfetuarLeitura;
        parametros[37].Value = Identificacao1;
        parametros[38].Value = Identificacao2;
        parametros[39].Value = ult_remessa_forn;
        parametros[40].Value = ult_remessa_trib;

        // Same lazy fill as in the listing methods. It happens before the try, so a failure here
        // is not rewrapped.
        if (String.IsNullOrWhiteSpace(_Usuario)){
            _Usuario = Membership.GetUser().UserName;
        }

        // Administrator status is checked without a system code here. For administrators,
        // @p_UserName keeps no assigned value.
        if (!BaseUtility.GetUsuarioAdministrador(_Usuario))
        {
            parametros[41].Value = _Usuario;
        }

        // The first match wins. A license with system 88 gives "1" even if 55 is also present, 55
        // alone gives "0", and neither gives "2".
        if (objLicencaFuncionalidades.Tem_Sistema(88))// GERENCIAL
        {
            parametros[42].Value = "1";
        }
        else if (objLicencaFuncionalidades.Tem_Sistema(55))// FOLHA
        {
            parametros[42].Value = "0";
        }
        else
        {
            parametros[42].Value = "2";
        }

        parametros[43].Value = empresa_folha;
        parametros[44].Value = modal_pagto;
        parametros[45].Value = pagto_Salario;
        parametros[46].Value = layout_pe;
        parametros[47].Value = real_time;
        // @p_sistema comes from the running system, not from a caller argument.
        parametros[48].Value = BaseUtility.GetCodigoSistema();
        parametros[49].Value = temNumBanc;
        parametros[50].Value = cobr_remessa;
        parametros[51].Value = Reg_Cobranca_Online;
        parametros[52].Value = Certificado_Digital;
        parametros[53].Value = convenio_pe_alfa;
        parametros[54].Value = pagto_sal_alfa;
        parametros[55].Value = Reg_Cob_Online_Cod_Estacao;
        parametros[56].Value = cbCodMovtoSalario;
        parametros[57].Value = Nro_inscricao;
        parametros[58].Value = Tipo_Transmissao;
        parametros[59].Value = payBox;
        parametros[60].Value = tipo_chave_pix;
        parametros[61].Value = chave_aleatoria_pix;
        parametros[62].Value = layout_cnab;
        parametros[63].Value = incluirPixQrCodeBoletos;
        // All 64 parameters are attached at once, so any slot left unassigned still goes along
        // without a value.
        objComando.Parameters.AddRange(parametros);

        try
        {
            // Sets the log description before executing. The label depends on the current system
            // code: 85 gives "CND@ContaBancaria", 90 gives "IMV@ContaBancaria", 88 gives
            // "GER@ContaBancaria", and any other code gives "FOL@ContaBancaria". Tp is passed
            // along, so the log entry carries the same operation letter as the procedure call.
            // GetCodigoSistema is evaluated up to three times in this expression.
            objBanco.ParamLog = new ParamLog[] { new ParamLog("atbconta", "codigo = {0}", "*", BaseUtility.GetCodigoSistema() == 85 ? "CND@ContaBancaria" : BaseUtility.GetCodigoSistema() == 90 ? "IMV@ContaBancaria" : BaseUtility.GetCodigoSistema() == 88 ? "GER@ContaBancaria" : "FOL@ContaBancaria", Tp, "1", "1") };
            // No rows come back. Success is signalled only by the absence of an exception.
            objBanco.ExecuteNonQuery(ref objComando);
            return;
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
            throw new Exception(e.Message);
        }
        finally
        {
            parametros = null;
            objBanco = null;
            objComando = null;
        }
    }
    
    /// <summary>
    /// Short insert for callers that have only the account's identity, holder name and registration
    /// number. It forwards to the full Inserir with fixed defaults: diario "S", liquidez_saldos 0,
    /// a few other integer settings at 1, every bool flag false, and the remaining fields null.
    /// </summary>
    public void Inserir(
        int codigo,
        int? cod_banco,
        string cod_agencia,
        string nome_agencia,
        string conta_corrente,
        int? condominio,
        string nome_cedente,
        decimal? Nro_inscricao)
    {
        // Arguments are positional against the 60-parameter overload. A shift by one slot moves
        // values into the wrong fields or fails to compile, so compare with the full signature
        // when editing.
        Inserir(
            codigo,
            cod_banco,
            cod_agencia,
            nome_agencia,
            conta_corrente,
            condominio,
            "S",
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            nome_cedente,
            null,
            null,
            1,
            null,
            null,
            null,
            null,
            null,
            0,
            null,
            null,
            null,
            1,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            false,
            false,
            false,
            null,
            false,
            null,
            null,
            null,
            null, 
            false,
            Nro_inscricao,
            null,
            null,
            null,
            null,
            false,
            false);
    }

    /// <summary>
    /// Full insert that forwards every argument to Operacao with 'I'. Here the flag parameters are
    /// plain bool and liquidez_saldos is a plain int, so an insert can never send null for them,
    /// although Operacao accepts null.
    /// </summary>
    public void Inserir(
        int codigo,
        int? cod_banco,
        string cod_agencia,
        string nome_agencia,
        string conta_corrente,
        int? condominio,
        string diario,
        decimal? tarifa,
        decimal? conta_contabil,
        decimal? ficha_inicial,
        decimal? ficha_final,
        decimal? ultima_ficha,
        int? dias_float,
        int? convenio_pe,
        int? empresa,
        int? cod_cliente,
        int? grupo_empr,
        string tipo_impressao,
        string codigo_layout,
        int? conta_lider,
        string nome_cedente,
        int? gerar_extr_bx,
        string cidade_cheque,
        int? bx_data_detal,
        string conv_deb_aut,
        string instrucao_bco1,
        string instrucao_bco2,
        int? cob_registrada,
        decimal? limite_conta,
        int liquidez_saldos,
        int? convenio_arrec,
        string titulo_conta,
        int? tipo_cta,
        int? pg_elet_desaut,
        int? cod_oper_pe,
        int? EfetuarLeitura,
        string Identificacao1,
        string Identificacao2,
        int? ult_remessa_forn,
        int? ult_remessa_trib,
        int? empresa_folha,
        string modal_pagto,
        decimal? pagto_Salario,
        bool layout_pe,
        bool real_time,
        bool temNumBanc,
        int? cobr_remessa,
        bool Reg_Cobranca_Online,
        string Certificado_Digital,
        string convenio_pe_alfa,
        string pagto_sal_alfa,
        string Reg_Cob_Online_Cod_Estacao,
        bool cbCodMovtoSalario,
        decimal? Nro_inscricao,
        int? Tipo_Transmissao,
        string payBox,
        string tipo_chave_pix,
        string chave_aleatoria_pix,
        bool layout_cnab,
        bool incluirPixQrCodeBoletos
        )
    {
        // The order matches Operacao's list after the letter, one argument per parameter.
        this.Operacao(
            'I',
            codigo,
            cod_banco,
            cod_agencia,
            nome_agencia,
            conta_corrente,
            condominio,
            diario,
            tarifa,
            conta_contabil,
            ficha_inicial,
            ficha_final,
            ultima_ficha,
            dias_float,
            convenio_pe,
            empresa,
            cod_cliente,
            grupo_empr,
            tipo_impressao,
            codigo_layout,
            conta_lider,
            nome_cedente,
            gerar_extr_bx,
            cidade_cheque,
            bx_data_detal,
            conv_deb_aut,
            instrucao_bco1,
            instrucao_bco2,
            cob_registrada,
            limite_conta,
            liquidez_saldos,
            convenio_arrec,
            titulo_conta,
            tipo_cta,
            pg_elet_desaut,
            cod_oper_pe,
            EfetuarLeitura,
            Identificacao1,
            Identificacao2,
            ult_remessa_forn,
            ult_remessa_trib,
            empresa_folha,
            modal_pagto,
            pagto_Salario,
            layout_pe,
            real_time,
            temNumBanc,
            cobr_remessa,
            Reg_Cobranca_Online,
            Certificado_Digital,
            convenio_pe_alfa,
            pagto_sal_alfa,
            Reg_Cob_Online_Cod_Estacao,
            cbCodMovtoSalario,
            Nro_inscricao,
            Tipo_Transmissao,
            payBox,
            tipo_chave_pix,
            chave_aleatoria_pix,
            layout_cnab,
            incluirPixQrCodeBoletos);
    }
    
    /// <summary>
    /// Update counterpart of the full Inserir, with an identical parameter list and the same
    /// forwarding, differing only in the letter 'U'. A change to one of these signatures normally
    /// needs the same change in the other and in Operacao.
    /// </summary>
    public void Alterar(
        int codigo,
        int? cod_banco,
        string cod_agencia,
        string nome_agencia,
        string conta_corrente,
        int? condominio,
        string diario,
        decimal? tarifa,
        decimal? conta_contabil,
        decimal? ficha_inicial,
        decimal? ficha_final,
        decimal? ultima_ficha,
        int? dias_float,
        int? convenio_pe,
        int? empresa,
        int? cod_cliente,
        int? grupo_empr,
        string tipo_impressao,
        string codigo_layout,
        int? conta_lider,
        string nome_cedente,
        int? gerar_extr_bx,
        string cidade_cheque,
        int? bx_data_detal,
        string conv_deb_aut,
        string instrucao_bco1,
        string instrucao_bco2,
        int? cob_registrada,
        decimal? limite_conta,
        int liquidez_saldos,
        int? convenio_arrec,
        string titulo_conta,
        int? tipo_cta,
        int? pg_elet_desaut,
        int? cod_oper_pe,
        int? EfetuarLeitura,
        string Identificacao1,
        string Identificacao2,
        int? ult_remessa_forn,
        int? ult_remessa_trib,
        int? empresa_folha,
        string modal_pagto,
        decimal? pagto_Salario,
        bool layout_pe,
        bool real_time,
        bool temNumBanc,
        int? cobr_remessa,
        bool Reg_Cobranca_Online,
        string Certificado_Digital,
        string convenio_pe_alfa,
        string pagto_sal_alfa,
        string Reg_Cob_Online_Cod_Estacao,
        bool cbCodMovtoSalario,
        decimal? Nro_inscricao,
        int? Tipo_Transmissao,
        string payBox,
        string tipo_chave_pix,
        string chave_aleatoria_pix,
        bool layout_cnab,
        bool incluirPixQrCodeBoletos)
    {
        // Same argument sequence as the insert call, so both paths send identical parameter sets
        // apart from @p_TP.
        this.Operacao(
            'U',
            codigo,
            cod_banco,
            cod_agencia,
            nome_agencia,
            conta_corrente,
            condominio,
            diario,
            tarifa,
            conta_contabil,
            ficha_inicial,
            ficha_final,
            ultima_ficha,
            dias_float,
            convenio_pe,
            empresa,
            cod_cliente,
            grupo_empr,
            tipo_impressao,
            codigo_layout,
            conta_lider,
            nome_cedente,
            gerar_extr_bx,
            cidade_cheque,
            bx_data_detal,
            conv_deb_aut,
            instrucao_bco1,
            instrucao_bco2,
            cob_registrada,
            limite_conta,
            liquidez_saldos,
            convenio_arrec,
            titulo_conta,
            tipo_cta,
            pg_elet_desaut,
            cod_oper_pe,
            EfetuarLeitura,
            Identificacao1,
            Identificacao2,
            ult_remessa_forn,
            ult_remessa_trib,
            empresa_folha,
            modal_pagto,
            pagto_Salario,
            layout_pe,
            real_time,
            temNumBanc,
            cobr_remessa,
            Reg_Cobranca_Online,
            Certificado_Digital,
            convenio_pe_alfa,
            pagto_sal_alfa,
            Reg_Cob_Online_Cod_Estacao,
            cbCodMovtoSalario,
            Nro_inscricao,
            Tipo_Transmissao,
            payBox,
            tipo_chave_pix,
            chave_aleatoria_pix,
            layout_cnab,
            incluirPixQrCodeBoletos);
    }
    
    /// <summary>
    /// Deletes by code through Operacao with 'D'. Every field except codigo is null, apart from
    /// cbCodMovtoSalario, which is a non-nullable bool in Operacao and therefore gets false.
    /// </summary>
    public void Excluir(int codigo)
    {
        // When editing, count the slots carefully: the single false is the 54th argument counting
        // the letter, which is the cbCodMovtoSalario position.
        this.Operacao(
            'D',
            codigo, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, 
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, false, null, null, null, null, null, null, null);
    }

    /// <summary>
    ///Método para retora os dados da conta bancário que esta no somplemento do cliente 
    /// </summary>
    public DataTable RetornaDadosBancaria(int bancaria)
    {
        // Runs a SQL text query, not a stored procedure and without bound parameters, for one
        // account joined with its bank.
        csDALTelmerix objBanco = new csDALTelmerix();
        DataTable resultado = new DataTable();
        StringBuilder strsql = new StringBuilder();

        strsql.Append( "Select" );
        strsql.Append( "\t c.cod_banco" );
        strsql.Append( "        ,b.nomebanco" );
        strsql.Append( "        ,c.cod_agencia" );
        strsql.Append( "        ,ltrim(rtrim(c.conta_corrente)) as conta_corrente" );
        strsql.Append( "        ,0 as valor_ted" );
        // consol_8 is read from the GLB_Consol8 key of paramsistema_adm with code 0. Both isnull
        // calls turn a missing key or a null value into 0, so every returned row has a number.
        // valor_ted is always the constant 0.
        strsql.Append( "        ,isnull( (select isnull(valor,0) from paramsistema_adm (nolock) where codigo = 0 and chave = 'GLB_Consol8' ),0) as consol_8 " );
        strsql.Append( "        ,isnull(c.qtde_autorizacoes,0) as qtde_autorizacoes " );
        strsql.Append( "        ,Convert(TinyInt, isnull(c.layout_pe,0)) as layout_pe " );
        strsql.Append( "From atbconta       as c (nolock) " );
        // This is an inner join, so an account whose cod_banco has no row in atbancos returns no
        // rows, just like an unknown account code.
        strsql.Append( "Inner Join atbancos as b (nolock) on b.codbanco = c.cod_banco " );
        // The int is converted to text and appended directly; for example, 42 produces "Where
        // c.codigo =  42".
        strsql.Append( "Where c.codigo =  " + bancaria.ToString() );
      
        DbCommand objComando = objBanco.Cria_Comando(strsql.ToString());
        objComando.CommandType = CommandType.Text;

        try
        {
            objBanco.ExecuteQuery(ref objComando, ref resultado);
            return resultado;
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
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    ///Método para retorna os dados da conta bancário que esta no somplemento do cliente 
    /// </summary>
    public DataTable RetornaDadosBancariaSaldoAdm(int bancaria)
    {
        // Same lookup shape as RetornaDadosBancaria, but it returns the two balance columns and a
        // description of what the account is linked to.
        csDALTelmerix objBanco = new csDALTelmerix();
        DataTable resultado = new DataTable();
        StringBuilder strsql = new StringBuilder();

        strsql.Append( "Select" );
        strsql.Append( "\t c.cod_banco" );
        strsql.Append( "        ,b.nomebanco" );
        strsql.Append( "        ,c.cod_agencia" );
        strsql.Append( "        ,isnull(c.saldo_partadm,0) as saldo_partadm" );
        strsql.Append( "        ,isnull(c.saldo_partida,0) as saldo_partida" );
        strsql.Append( "        ,ltrim(rtrim(c.conta_corrente)) as conta_corrente" );
        // The condominium is checked first. With condominio 5 and cod_cliente 9 both set, the
        // label is the condominium one; with both 0 or null it is 'ADMINISTRADORA'. The codes pass
        // through dbo.FOLSF_ZEROESQUERDA with widths 4 and 6 before the name is appended.
        strsql.Append( "        ,Case When ( isnull(c.condominio,0)  <> 0  ) Then  'Condomínio: ' + CONVERT(VARCHAR,  + dbo.FOLSF_ZEROESQUERDA (a.codigo,4)) + ' - ' + a.nome When ( isnull(c.cod_cliente,0) <> 0  ) Then  'Cliente: ' + CONVERT(VARCHAR,  + dbo.FOLSF_ZEROESQUERDA (d.codigo,6)) + ' - ' + d.nome Else 'ADMINISTRADORA' End as conta_vinculada " );
        strsql.Append( "From atbconta       as c (nolock)" );
        strsql.Append( "Inner Join atbancos as b (nolock) on b.codbanco = c.cod_banco " );
        // The left joins keep the account even when the linked condominium or client row is
        // missing; the label then works with a null code and name.
        strsql.Append( "Left  Join cndcondo as a (nolock) on a.codigo = c.condominio " );
        strsql.Append( "Left  Join ilclient as d (nolock) on d.codigo = c.cod_cliente " );
        strsql.Append( "Where c.codigo =  " + bancaria.ToString() );
      
        DbCommand objComando = objBanco.Cria_Comando(strsql.ToString());
        objComando.CommandType = CommandType.Text;

        try
        {
            objBanco.ExecuteQuery(ref objComando, ref resultado);
            return resultado;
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
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Método para retorna a conta caixa
    /// </summary>
    public DataTable RetornaContaCaixa()
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        DataTable resultado = new DataTable();

        // Reads the GLB_ContaCaixa entry under code 0. The table has no rows if the key is absent,
        // and callers read the column under the alias conta_caixa.
        DbCommand objComando = objBanco.Cria_Comando("Select valor as conta_caixa From paramsistema_adm (nolock) where codigo = 0 and chave = 'GLB_ContaCaixa'");
        objComando.CommandType = CommandType.Text;

        try
        {
            objBanco.ExecuteQuery(ref objComando, ref resultado);
            return resultado;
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
            throw new Exception(e.Message);
        }
    }
    
    /// <summary>
    /// Método que valida a conta caixa
    /// </summary>
    public void ValidaContaCaixa(int conta)
    {
        // Passes the account code to GLBSP_VALIDA_CONTA_CAIXA. The method returns nothing, so the
        // procedure's outcome can reach the caller only as an exception thrown by the execution.
        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand objComando = objBanco.Cria_Comando("GLBSP_VALIDA_CONTA_CAIXA");
        objComando.CommandType = CommandType.StoredProcedure;

        DbParameter[] parametros = new DbParameter[1];
        parametros[0] = objBanco.Cria_Parametro("@p_CONTA");
        
        parametros[0].Value = conta;

        objComando.Parameters.AddRange(parametros);

        try
        {
            // A non-query execution: any rows the procedure might select are not read.
            objBanco.ExecuteNonQuery(ref objComando);
            return;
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
            throw new Exception(e.Message);
        }
        finally
        {
            parametros = null;
            objBanco = null;
            objComando = null;
        }
    }

    /// <summary>
    /// Retorna dados para integração bancária
    /// </summary>
    protected DataTable IntBanc_Conta_Lista(int conta_bancaria)
    {
        // Supplies IntBanc_CadastroConta. It is protected, so outside code reaches it only through
        // that method or a subclass.
        csDALTelmerix objBanco = new csDALTelmerix();
        DataTable resultado = new DataTable();
        DbCommand objComando = objBanco.Cria_Comando("GLBSP_CADCONTAS_INTEGRACAOBANCARIA");
        objComando.CommandType = CommandType.StoredProcedure;
        DbParameter[] parametros = new DbParameter[2];
        parametros[0] = objBanco.Cria_Parametro("@p_conta_bancaria");
        parametros[1] = objBanco.Cria_Parametro("@p_SISTEMA");
        parametros[0].Value = conta_bancaria;
        // The system code is taken from the running system, so the same account can produce
        // different data under different systems.
        parametros[1].Value = BaseUtility.GetCodigoSistema();
        objComando.Parameters.AddRange(parametros);

        try
        {
            objBanco.ExecuteQuery(ref objComando, ref resultado);
            return resultado;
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
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Monta o XML de CEDENTE com base no dados da conta condominio
    /// </summary>
    public string IntBanc_CadastroConta(int conta_bancaria)
    {
        // Created before the try so the finally block always has a table to dispose, even if the
        // query throws.
        DataTable dados_cedente = new DataTable();

        try
        {
            // The column names read below must match what GLBSP_CADCONTAS_INTEGRACAOBANCARIA
            // returns.
            dados_cedente = this.IntBanc_Conta_Lista(conta_bancaria);
            // No account data gives an empty string rather than an XML document, so callers must
            // check for "" before parsing the result.
            if ((dados_cedente.Rows.Count == 0))
            {
                return "";
            }

            StringBuilder strxml = new StringBuilder();
            // Only the first row is used; any further rows are ignored.
            DataRow diarow = dados_cedente.Rows[0];

            // Values are appended as trimmed text escaped for XML. The element names and their
            // order make up the layout the receiving side reads. A column missing from the
            // procedure's result makes the indexer throw.
            strxml.Append("<arquivo>");
            // empresaDocumento sits directly under arquivo, outside detalhe. Escaping turns &, <,
            // >, " and ' into entities, so "A & B" becomes "A &amp; B". A DBNull column becomes an
            // empty element because its ToString() is empty.
            strxml.Append("<empresaDocumento>");
            strxml.Append(SecurityElement.Escape(diarow["empresaDocumento"].ToString().Trim()));
            strxml.Append("</empresaDocumento>");

            // detalhe holds the holder's registration fields first, then, from nr_banco on, the
            // bank, branch, account, portfolio and agreement codes.
            strxml.Append("<detalhe>");

            strxml.Append("<codigo>");
            strxml.Append(SecurityElement.Escape(diarow["codigo"].ToString().Trim()));
            strxml.Append("</codigo>");
            strxml.Append("<nome>");
            strxml.Append(SecurityElement.Escape(diarow["nome"].ToString().Trim()));
            strxml.Append("</nome>");
            strxml.Append("<razaoSocial>");
            strxml.Append(SecurityElement.Escape(diarow["razaoSocial"].ToString().Trim()));
            strxml.Append("</razaoSocial>");
            strxml.Append("<endereco>");
            strxml.Append(SecurityElement.Escape(diarow["endereco"].ToString().Trim()));
            strxml.Append("</endereco>");
            strxml.Append("<numero>");
            strxml.Append(SecurityElement.Escape(diarow["numero"].ToString().Trim()));
            strxml.Append("</numero>");
            strxml.Append("<compl>");
            strxml.Append(SecurityElement.Escape(diarow["compl"].ToString().Trim()));
            strxml.Append("</compl>");
            strxml.Append("<cep>");
            strxml.Append(SecurityElement.Escape(diarow["cep"].ToString().Trim()));
            strxml.Append("</cep>");
            strxml.Append("<cidade>");
            strxml.Append(SecurityElement.Escape(diarow["cidade"].ToString().Trim()));
            strxml.Append("</cidade>");
            strxml.Append("<estado>");
            strxml.Append(SecurityElement.Escape(diarow["estado"].ToString().Trim()));
            strxml.Append("</estado>");
            strxml.Append("<email>");
            strxml.Append(SecurityElement.Escape(diarow["email"].ToString().Trim()));
            strxml.Append("</email>");
            strxml.Append("<site>");
            strxml.Append(SecurityElement.Escape(diarow["site"].ToString().Trim()));
            strxml.Append("</site>");
            strxml.Append("<breve>");
            strxml.Append(SecurityElement.Escape(diarow["breve"].ToString().Trim()));
            strxml.Append("</breve>");
            strxml.Append("<fone1>");
            strxml.Append(SecurityElement.Escape(diarow["fone1"].ToString().Trim()));
            strxml.Append("</fone1>");
            strxml.Append("<fone2>");
            strxml.Append(SecurityElement.Escape(diarow["fone2"].ToString().Trim()));
            strxml.Append("</fone2>");
            strxml.Append("<fone3>");
            strxml.Append(SecurityElement.Escape(diarow["fone3"].ToString().Trim()));
            strxml.Append("</fone3>");
            strxml.Append("<fax>");
            strxml.Append(SecurityElement.Escape(diarow["fax"].ToString().Trim()));
            strxml.Append("</fax>");
            strxml.Append("<tipoStatus>");
            strxml.Append(SecurityElement.Escape(diarow["tipoStatus"].ToString().Trim()));
            strxml.Append("</tipoStatus>");
            strxml.Append("<tipoPessoa>");
            strxml.Append(SecurityElement.Escape(diarow["tipoPessoa"].ToString().Trim()));
            strxml.Append("</tipoPessoa>");
            strxml.Append("<cnpj_cpf>");
            strxml.Append(SecurityElement.Escape(diarow["cnpj_cpf"].ToString().Trim()));
            strxml.Append("</cnpj_cpf>");
            strxml.Append("<contato>");
            strxml.Append(SecurityElement.Escape(diarow["contato"].ToString().Trim()));
            strxml.Append("</contato>");
            strxml.Append("<clienteDesde>");
            strxml.Append(SecurityElement.Escape(diarow["clienteDesde"].ToString().Trim()));
            strxml.Append("</clienteDesde>");

            // From here the values describe the bank relationship. Branch and account digits are
            // emitted as separate elements from the numbers themselves.
            strxml.Append("<nr_banco>");
            strxml.Append(SecurityElement.Escape(diarow["nr_banco"].ToString().Trim()));
            strxml.Append("</nr_banco>");
            strxml.Append("<agencia>");
            strxml.Append(SecurityElement.Escape(diarow["agencia"].ToString().Trim()));
            strxml.Append("</agencia>");
            strxml.Append("<agencia_digito>");
            strxml.Append(SecurityElement.Escape(diarow["agencia_digito"].ToString().Trim()));
            strxml.Append("</agencia_digito>");
            strxml.Append("<conta>");
            strxml.Append(SecurityElement.Escape(diarow["conta"].ToString().Trim()));
            strxml.Append("</conta>");
            strxml.Append("<conta_digito>");
            strxml.Append(SecurityElement.Escape(diarow["conta_digito"].ToString().Trim()));
            strxml.Append("</conta_digito>");
            strxml.Append("<nr_carteira>");
            strxml.Append(SecurityElement.Escape(diarow["nr_carteira"].ToString().Trim()));
            strxml.Append("</nr_carteira>");
            strxml.Append("<convenio_cobranca>");
            strxml.Append(SecurityElement.Escape(diarow["convenio_cobranca"].ToString().Trim()));
            strxml.Append("</convenio_cobranca>");
            strxml.Append("<convenio_pagfor>");
            strxml.Append(SecurityElement.Escape(diarow["convenio_pagfor"].ToString().Trim()));
            strxml.Append("</convenio_pagfor>");
            strxml.Append("<convenio_ptrb>");
            strxml.Append(SecurityElement.Escape(diarow["convenio_ptrb"].ToString().Trim()));
            strxml.Append("</convenio_ptrb>");
            strxml.Append("<convenio_folha>");
            strxml.Append(SecurityElement.Escape(diarow["convenio_folha"].ToString().Trim()));
            strxml.Append("</convenio_folha>");
            strxml.Append("<convenio_conciliacao>");
            strxml.Append(SecurityElement.Escape(diarow["convenio_conciliacao"].ToString().Trim()));
            strxml.Append("</convenio_conciliacao>");
            strxml.Append("<convenio_debito>");
            strxml.Append(SecurityElement.Escape(diarow["convenio_debito"].ToString().Trim()));
            strxml.Append("</convenio_debito>");

            strxml.Append("</detalhe>");

            strxml.Append("</arquivo>");

            return strxml.ToString();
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
            throw new Exception(e.Message);
        }
        finally
        {
            // Runs on both the success and error paths. The returned string does not depend on the
            // disposed table.
            dados_cedente.Dispose();
        }
    }

    /// <summary>
    /// Método que retorna as contas bancárias para o modelo de cheque
    /// </summary>
    public DataTable ListarContasBancariasModeloCheque(int cod_banco)
    {
        DataTable resultado = new DataTable();
        csDALTelmerix objBanco = new csDALTelmerix();
        // Two left joins to paramsistema_adm look up cheque model entries keyed by the account
        // code. Each flag is 1 when that entry has an image and 0 when the entry is missing or its
        // image is null. More than one entry per key and account would repeat the account row.
        string strSql = "Select ag.codigo, ag.cod_agencia, ag.nome_agencia, ag.conta_corrente,case when pl.imagem is null then 0 else 1 end as modelo_laser_jato,case when pm.imagem is null then 0 else 1 end as modelo_matricial ";
        strSql += "	From atbconta as ag (nolock) ";
        strSql += "	left join paramsistema_adm as pl (nolock) on pl.codigo = ag.codigo and pl.chave = 'MODELOCHEQUE_CONTA' ";
        strSql += "	left join paramsistema_adm as pm (nolock) on pm.codigo = ag.codigo and pm.chave = 'MODELOCHEQUE_CONTA_MATRICIAL' ";
        strSql += "	Where ag.cod_banco = @p_cod_banco ";
        // Rows sort by codigo first; agency name and account number only order rows that share a
        // codigo.
        strSql += "	order by ag.codigo, ag.nome_agencia,ag.conta_corrente ";

        DbCommand objComando = objBanco.Cria_Comando(strSql);
        objComando.CommandType = CommandType.Text;

        DbParameter[] parametros = new DbParameter[1];
        parametros[0] = objBanco.Cria_Parametro("@p_cod_banco");
        parametros[0].IsNullable = true;
        // The bank code travels as a bound parameter rather than inside the SQL text.
        parametros[0].Value = cod_banco;

        objComando.Parameters.AddRange(parametros);

        try
        {
            objBanco.ExecuteQuery(ref objComando, ref resultado);
            return resultado;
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
            throw new Exception(e.Message);
        }
        finally
        {
            parametros = null;
            objBanco = null;
            if (objComando != null)
                objComando.Dispose();
            if (resultado != null)
                resultado.Dispose();
        }
    }

    /// <summary>
    /// Retornar Convenios das Contas Bancárias
    /// </summary>
    public DataTable ListarConvenios(string list_contas_bancarias, string StringConexao)
    {
        DataTable resultado = new DataTable();

        // A null or whitespace connection string falls back to
        // BaseUtility.Retorna_StringConexao(), so callers can target another database by passing
        // their own.
        if (string.IsNullOrWhiteSpace(StringConexao)) StringConexao = BaseUtility.Retorna_StringConexao();

        // This constructor takes the connection string and the SqlClient provider name explicitly,
        // unlike the parameterless one used elsewhere in the class.
        csDALTelmerix objBanco = new csDALTelmerix(StringConexao, "System.Data.SqlClient", false);
        // The comma list is split on the server by dbo.GLBSF_SPLIT, so "3,7,12" returns the
        // agreement codes of accounts 3, 7 and 12 in one query. Codes with no account yield no
        // row.
        DbCommand objComando = objBanco.Cria_Comando("Select codigo, convenio_pe, convenio_arrec, conv_pe_folha From Atbconta (nolock) Where codigo in ( select item from dbo.GLBSF_SPLIT (@p_list_contas_bancarias, ',')) ");
        objComando.CommandType = CommandType.Text;

        DbParameter[] parametros = new DbParameter[1];
        // The whole list is bound as one text parameter, whatever its length.
        parametros[0] = objBanco.Cria_Parametro("@p_list_contas_bancarias", list_contas_bancarias);
        parametros[0].IsNullable = true;
        objComando.Parameters.AddRange(parametros);

        try
        {
            objBanco.ExecuteQuery(ref objComando, ref resultado);
            return resultado;
        }
        catch (Exception e)
        {
            // Only the general catch exists here, so any exception type, including the Go ones,
            // comes back as a plain Exception with the original message.
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Retornar Cedente da conta/carteira bancária
    /// </summary>
    public string ListarCedente(int? conta_bancaria, string carteira, string StringConexao)
    {
        DataTable resultado = new DataTable();

        if (string.IsNullOrWhiteSpace(StringConexao)) StringConexao = BaseUtility.Retorna_StringConexao();

        csDALTelmerix objBanco = new csDALTelmerix(StringConexao, "System.Data.SqlClient", false);
        // Looks up the cedente for one account and portfolio pair in Atbconta_Carteiras, joined to
        // atbconta by the account code.
        DbCommand objComando = objBanco.Cria_Comando("Select c.cedente From Atbconta_Carteiras as c (nolock) Inner Join atbconta as b (nolock) on b.codigo = c.Conta_bancaria Where b.codigo = @p_conta_bancaria and c.carteira = @p_carteira");
        objComando.CommandType = CommandType.Text;

        DbParameter[] parametros = new DbParameter[2];
        parametros[0] = objBanco.Cria_Parametro("@p_conta_bancaria", conta_bancaria);
        parametros[1] = objBanco.Cria_Parametro("@p_carteira", carteira);

        // Both parameters are marked nullable, since conta_bancaria is an int? and carteira may be
        // null.
        for (int i = 0; i < parametros.Length; i++) {
            parametros[i].IsNullable = true;
        }
        
        objComando.Parameters.AddRange(parametros);

        try
        {
            objBanco.ExecuteQuery(ref objComando, ref resultado);
            if (resultado.Rows.Count > 0)
            {
                // Reads the first row only. A row whose cedente is DBNull gives "", because
                // DBNull.ToString() is empty, which differs from the null returned when no row
                // exists.
                return resultado.Rows[0]["cedente"].ToString();
            }
        }
        catch (Exception e)
        {
            // Rewrapped as a plain Exception whose message has a fixed bracketed prefix in front
            // of the original text.
            throw new Exception("[LimparLogCobranca]" + e.Message);
        }

        // Reached only when the query returns no rows.
        return null;
    }

    /// <summary>
    /// Takes no account or filter argument and acts on whole tables.
    /// </summary>
    public void Desativa_reg_conta_digital()
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        // Two UPDATE statements run in one batch with no WHERE clause, so reg_conta_digital
        // becomes 0 on every row of cndcondo and of ilcotrto.
        DbCommand objComando = objBanco.Cria_Comando("Update cndcondo Set reg_conta_digital = 0 Update ilcotrto Set reg_conta_digital = 0");
        objComando.CommandType = CommandType.Text;

        try{  objBanco.ExecuteNonQuery(ref objComando); }
        catch (GoException e) { throw new GoException(e.Message); }
        catch (GoExceptionOperacional e) { throw new GoExceptionOperacional(e.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
    }

    /// <summary>
    /// Reports whether any credenciais_pjbank row refers to the given bank account.
    /// </summary>
    public bool ContaBancEmUso(int Conta_Bancaria)
    {
        DataTable resultado = new DataTable();
        csDALTelmerix objBanco = new csDALTelmerix();
        // The outer Select around the count always yields exactly one row, so Rows[0][0] exists
        // even when nothing matches. Because of isnull(conta_bancaria,0), an argument of 0 also
        // counts credentials whose conta_bancaria is null.
        DbCommand objComando = objBanco.Cria_Comando("Select ( Select Count(1) From credenciais_pjbank (nolock) where isnull(conta_bancaria,0) = " + Conta_Bancaria.ToString() + " ) ");
        objComando.CommandType = CommandType.Text;

        try
        {
            objBanco.ExecuteQuery(ref objComando, ref resultado);
            // A count of 0 gives false and any positive count gives true; for example, two
            // credential rows for account 15 give 2 and therefore true.
            if (int.Parse(resultado.Rows[0][0].ToString()) > 0)
                return true;
            else
                return false;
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
            throw new Exception(e.Message);
        }
    }
}
