/*
 * Reads and writes supplier records and their federal-tax, municipal-tax and payment-data rows,
 * returning DataTables, strings or an integer id. Every method builds its own csDALTelmerix, asks
 * it for a command through Cria_Comando, attaches parameters from Cria_Parametro and runs
 * ExecuteQuery or ExecuteNonQuery, so calls share no state. Writes go through four Operacao
 * methods keyed by a char action code, 'I', 'U' or 'D', which the Inserir, Alterar and Excluir
 * wrappers supply, and each one sets ParamLog before running. natureza_rendimentos updates run in
 * two steps: rows are staged in sglista under one key, then a procedure reads that key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Data.SqlClient;
using SyvaVia;

/// <summary>
/// Has no fields, so instances are interchangeable. Methods with try blocks rethrow a new
/// GoException, GoExceptionOperacional or Exception built from the caught message alone. Callers
/// therefore keep the type and text but not the inner exception or the original stack. Text-query
/// helpers without a try block let the helper's exceptions pass through unchanged.
/// </summary>
public class FornecedorContas
{
    public FornecedorContas()
    {
    }
    /// <summary>
    /// Passes three empty filters to the three-argument ListarFornecedor. That overload runs
    /// CNDSP_FORNECEDOR_LISTA with every parameter left at the value Cria_Parametro gave it, not
    /// the CNDSP_FORNECEDORES_LISTA procedure that the eight-argument overload uses.
    /// </summary>
    public DataTable ListarTodosFornecedores()
    {
        try
        {
            return this.ListarFornecedor("", "", "");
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
    public DataTable ListarFornecedor(string Fornecedor_ini, string Fornecedor_Fin)
    {
        
        try
        {
            return this.ListarFornecedor(Fornecedor_ini, Fornecedor_Fin, "");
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
    public DataTable ListarFornecedor(string Fornecedor_ini, string Fornecedor_Fin, string Nome, string NomeFantasia, string tipo_inscricao, decimal? inscricao, char operacao, int? baixado) 
    {
        DataTable dtb = new DataTable();
        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
        // Cria_Comando receives only the procedure name. CommandType is set next so the text runs
        // as a stored procedure rather than as SQL.
        DbCommand cmd = exeSQL.Cria_Comando("CNDSP_FORNECEDORES_LISTA");

        cmd.CommandType = CommandType.StoredProcedure;

        // Nine slots in a fixed order. Values are assigned by index below, so each index must stay
        // aligned with the name given here.
        DbParameter[] param = new DbParameter[9];
        param[0] = exeSQL.Cria_Parametro("@p_Cod_ini");
        param[1] = exeSQL.Cria_Parametro("@p_Cod_fin");
        param[2] = exeSQL.Cria_Parametro("@p_Nome");
        param[3] = exeSQL.Cria_Parametro("@p_NomeFantasia");
        param[4] = exeSQL.Cria_Parametro("@p_Tp_pessoa");
        param[5] = exeSQL.Cria_Parametro("@p_Inscricao");
        param[6] = exeSQL.Cria_Parametro("@p_Tp_operacao");
        param[7] = exeSQL.Cria_Parametro("@p_ControleConta");
        param[8] = exeSQL.Cria_Parametro("@p_Tp_Situacao");
        // Every parameter is marked nullable before any value is set, because several of them are
        // left null or unassigned below.
        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        // A null argument also takes the first branch, because null != "" is true, and it ends up
        // as a null Value. Null and "" therefore behave alike here.
        if (Fornecedor_ini != "")
            param[0].Value = Fornecedor_ini;
        else
            param[0].Value = null;

        if (Fornecedor_Fin != "")
            param[1].Value = Fornecedor_Fin;
        else
            param[1].Value = null;

        if (Nome != "")
            param[2].Value = Nome;
        else
            param[2].Value = null;

        if (NomeFantasia != "")
            param[3].Value = NomeFantasia;
        else
            param[3].Value = null;

        // "T" is the only tipo_inscricao value turned into null. Any other code, including "", is
        // sent as given. Example: "J" is sent as "J" and "T" is sent as null.
        if (tipo_inscricao != "T")
            param[4].Value = tipo_inscricao;
        else
            param[4].Value = null;

        // There is no else branch. When inscricao is null the parameter keeps whatever Value
        // Cria_Parametro gave it.
        if (inscricao != null)
            param[5].Value = inscricao;

        // operacao is sent as a char, and no code value is checked here.
        param[6].Value = operacao;
        // Fixed to false in this listing and true in ListarFornecedorCad. Apart from the type of
        // baixado, this flag is the only difference between the two calls.
        param[7].Value = false;

        // baixado is assigned directly, so a null int? becomes a null Value.
        param[8].Value = baixado;

        cmd.Parameters.AddRange(param);
        try
        {
            // ExecuteQuery takes the command and the table by ref and fills dtb, and that filled
            // table is what the method returns.
            exeSQL.ExecuteQuery(ref cmd, ref dtb);
            return dtb;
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
    public DataTable ListarFornecedorCad(string Fornecedor_ini, string Fornecedor_Fin, string Nome, string NomeFantasia, string tipo_inscricao, decimal? inscricao, char operacao, bool? baixado)
    {
        DataTable dtb = new DataTable();
        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
        DbCommand cmd = exeSQL.Cria_Comando("CNDSP_FORNECEDORES_LISTA");

        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] param = new DbParameter[9];
        param[0] = exeSQL.Cria_Parametro("@p_Cod_ini");
        param[1] = exeSQL.Cria_Parametro("@p_Cod_fin");
        param[2] = exeSQL.Cria_Parametro("@p_Nome");
        param[3] = exeSQL.Cria_Parametro("@p_NomeFantasia");
        param[4] = exeSQL.Cria_Parametro("@p_Tp_pessoa");
        param[5] = exeSQL.Cria_Parametro("@p_Inscricao");
        param[6] = exeSQL.Cria_Parametro("@p_Tp_operacao");
        param[7] = exeSQL.Cria_Parametro("@p_ControleConta");
        param[8] = exeSQL.Cria_Parametro("@p_Tp_Situacao");
        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        if (Fornecedor_ini != "")
            param[0].Value = Fornecedor_ini;
        else
            param[0].Value = null;

        if (Fornecedor_Fin != "")
            param[1].Value = Fornecedor_Fin;
        else
            param[1].Value = null;

        if (Nome != "")
            param[2].Value = Nome;
        else
            param[2].Value = null;

        if (NomeFantasia != "")
            param[3].Value = NomeFantasia;
        else
            param[3].Value = null;

        if (tipo_inscricao != "T")
            param[4].Value = tipo_inscricao;
        else
            param[4].Value = null;

        if (inscricao != null)
            param[5].Value = inscricao;

        param[6].Value = operacao;
        // This fixed value is what sets this listing apart from ListarFornecedor.
        param[7].Value = true;

        param[8].Value = baixado;

        cmd.Parameters.AddRange(param);
        try
        {
            exeSQL.ExecuteQuery(ref cmd, ref dtb);
            return dtb;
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
    /// Runs CNDSP_FORNECEDOR_LISTA (singular), a different procedure from the nine-parameter
    /// listing, with only a code range and a name.
    /// </summary>
    public DataTable ListarFornecedor(string Fornecedor_ini, string Fornecedor_Fin, string Nome)
    {

        DataTable dtb = new DataTable();
        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
        DbCommand cmd = exeSQL.Cria_Comando("CNDSP_FORNECEDOR_LISTA");

        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] param = new DbParameter[3];
        param[0] = exeSQL.Cria_Parametro("@p_FORNECEDOR_INI");
        param[1] = exeSQL.Cria_Parametro("@p_FORNECEDOR_FIN");
        param[2] = exeSQL.Cria_Parametro("@p_NOME");
        param[0].IsNullable = true;
        param[1].IsNullable = true;
        param[2].IsNullable = true;
        // Unlike the other listings, an empty string leaves the Value untouched instead of setting
        // null, while a null string is still assigned because null != "". Example: ("", "", "")
        // assigns nothing, so all three parameters keep their initial value from Cria_Parametro.
        if (Fornecedor_ini != "")
            param[0].Value = Fornecedor_ini;
        if (Fornecedor_Fin != "")
            param[1].Value = Fornecedor_Fin;
        if(Nome != "")
            param[2].Value = Nome;

        cmd.Parameters.AddRange(param);
        try
        {
            exeSQL.ExecuteQuery(ref cmd, ref dtb);
            return dtb;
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
    /// Looks up federal-tax entries by cnae, section and denomination through
    /// CNDSP_TRIBUTOSFEDERAIS_LISTA. Each empty or null filter is sent as a null Value.
    /// </summary>
    public DataTable ListarTributosFederais(string cnae, string secao, string denominacao)
    {

        DataTable dtb = new DataTable();
        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
        DbCommand cmd = exeSQL.Cria_Comando("CNDSP_TRIBUTOSFEDERAIS_LISTA");

        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] param = new DbParameter[3];
        param[0] = exeSQL.Cria_Parametro("@p_Cnae");
        param[1] = exeSQL.Cria_Parametro("@p_Secao");
        param[2] = exeSQL.Cria_Parametro("@p_Denominacao");
        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        if (cnae != "")
            param[0].Value = cnae;
        else
            param[0].Value = null;

        if(secao != "")
            param[1].Value = secao;
        else
            param[1].Value = null;

        if (denominacao != "")
            param[2].Value = denominacao;
        else
            param[2].Value = null;

        cmd.Parameters.AddRange(param);
        try
        {
            exeSQL.ExecuteQuery(ref cmd, ref dtb);
            return dtb;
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
    public int FornecedorOperacao(char Tp, string Codigo, string Nome, string Endereco, string Cidade, string Estado, int? Cep, string Tipo_inscric, decimal? Inscricao, string Contato,
                                  string Telefone, string Fax, string E_mail, string Observacoes, string Nro_end, string Complemento, string Lograd, string Bairro, int? Cod_munic,
                                  int? Obrigar_nf, decimal? CCM, string Cod_ativ, int? Optante, int? Tipo_opt, decimal? Inscr_estadual, int? Dfrecnum, DateTime? dataCadastro, string tipoPessoa,
                                  string tipoPagamento, string mensagem, long? numeroInss, long? pis, string ramal, string celular, string tipoDocumento, long? subItem, int? codigoReceitaINSS,
                                  int? codigoReceitaIRRF, bool? Ativar_Import_CtaPagar, string Nome_Fantasia, bool? baixado, DateTime? data_baixa, bool? reside_exterior, string est_natureza, bool? obgAnlTribut)
    {

        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
        System.Data.Common.DbCommand cmd = exeSQL.Cria_Comando("CNDSP_FORNECEDORES_OPERACAO");

        cmd.CommandType = CommandType.StoredProcedure;

        // Has 46 slots: the 45 method arguments in declaration order, plus @p_Id_ret at index 26.
        // That insertion shifts every later argument up one position, so dataCadastro, the 27th
        // argument, sits at index 27 rather than 26.
        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[46];
        param[0] = exeSQL.Cria_Parametro("@P_Tp");
        param[1] = exeSQL.Cria_Parametro("@p_Codigo");
        param[2] = exeSQL.Cria_Parametro("@p_Nome");
        param[3] = exeSQL.Cria_Parametro("@p_Endereco");
        param[4] = exeSQL.Cria_Parametro("@p_Cidade");
        param[5] = exeSQL.Cria_Parametro("@p_Estado");
        param[6] = exeSQL.Cria_Parametro("@p_Cep");
        param[7] = exeSQL.Cria_Parametro("@p_Tipo_inscricao");
        param[8] = exeSQL.Cria_Parametro("@p_Inscricao");
        param[9] = exeSQL.Cria_Parametro("@p_Contato");
        param[10] = exeSQL.Cria_Parametro("@p_Telefone");
        param[11] = exeSQL.Cria_Parametro("@p_Fax");
        param[12] = exeSQL.Cria_Parametro("@p_E_mail");
        param[13] = exeSQL.Cria_Parametro("@p_Observacoes");
        param[14] = exeSQL.Cria_Parametro("@p_Nro_end");
        param[15] = exeSQL.Cria_Parametro("@p_Complemento");
        param[16] = exeSQL.Cria_Parametro("@p_Logradouro");
        param[17] = exeSQL.Cria_Parametro("@p_Bairro");
        param[18] = exeSQL.Cria_Parametro("@p_Cod_munic");
        param[19] = exeSQL.Cria_Parametro("@p_Obrigar_nf");
        param[20] = exeSQL.Cria_Parametro("@p_ccm");
        param[21] = exeSQL.Cria_Parametro("@p_cod_ativ");
        param[22] = exeSQL.Cria_Parametro("@p_optante");
        param[23] = exeSQL.Cria_Parametro("@p_tipo_opt");
        param[24] = exeSQL.Cria_Parametro("@p_inscr_estadual");
        param[25] = exeSQL.Cria_Parametro("@P_Dfrecnum");
        param[26] = exeSQL.Cria_Parametro("@p_Id_ret");
        param[27] = exeSQL.Cria_Parametro("@p_DataCadastro");
        param[28] = exeSQL.Cria_Parametro("@p_TipoPessoa");
        param[29] = exeSQL.Cria_Parametro("@p_TipoPagamento");
        param[30] = exeSQL.Cria_Parametro("@p_Mensagem");
        param[31] = exeSQL.Cria_Parametro("@p_NroInss");
        param[32] = exeSQL.Cria_Parametro("@p_Pis");
        param[33] = exeSQL.Cria_Parametro("@p_Ramal");
        param[34] = exeSQL.Cria_Parametro("@p_Celular");
        param[35] = exeSQL.Cria_Parametro("@p_TipoDocumento");
        param[36] = exeSQL.Cria_Parametro("@p_SubItem");
        param[37] = exeSQL.Cria_Parametro("@p_CodigoReceitaInss");
        param[38] = exeSQL.Cria_Parametro("@p_CodigoReceitaIrrf");
        param[39] = exeSQL.Cria_Parametro("@p_Ativar_Import_CtaPagar");
        param[40] = exeSQL.Cria_Parametro("@p_Nome_Fantasia");
        param[41] = exeSQL.Cria_Parametro("@p_TipoSituacao");
        param[42] = exeSQL.Cria_Parametro("@p_DataBaixa");
        param[43] = exeSQL.Cria_Parametro("@p_Reside_Exterior");
        param[44] = exeSQL.Cria_Parametro("@p_EstNatureza");
        param[45] = exeSQL.Cria_Parametro("@p_obgAnlTribut");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }
        // The action code is sent as a char and is not checked here, so an unexpected code reaches
        // the procedure unchanged.
        param[0].Value = Tp;
        // Text fields follow one rule: "" and null both become a null Value. Null passes the != ""
        // test and so is assigned as null. Example: Fax "" is sent as null and Fax "x" is sent as
        // "x".
        if (Codigo != "")
            param[1].Value = Codigo;
        else
            param[1].Value = null;

        if (Nome != "")
            param[2].Value = Nome;
        else
            param[2].Value = null;

        if (Endereco != "")
            param[3].Value = Endereco;
        else
            param[3].Value = null;

        if (Cidade != "")
            param[4].Value = Cidade;
        else
            param[4].Value = null;

        if (Estado != "")
            param[5].Value = Estado;
        else
            param[5].Value = null;

        // Nullable numbers use a null check instead. A null int? boxes to null, so both branches
        // give the same Value in that case.
        if (Cep != null)
            param[6].Value = Cep;
        else
            param[6].Value = null;

        // Tipo_inscric does not follow the empty-string rule, so "" is sent as an empty string
        // rather than null.
        param[7].Value = Tipo_inscric;

        if (Inscricao != null)
            param[8].Value = Inscricao;
        else
            param[8].Value = null;

        if (Contato != "")
            param[9].Value = Contato;
        else
            param[9].Value = null;

        if (Telefone != "")
            param[10].Value = Telefone;
        else
            param[10].Value = null;

        if (Fax != "")
            param[11].Value = Fax;
        else
            param[11].Value = null;

        if (E_mail != "")
            param[12].Value = E_mail;
        else
            param[12].Value = null;

        if (Observacoes != "")
            param[13].Value = Observacoes;
        else
            param[13].Value = null;

        if (Nro_end != "")
            param[14].Value = Nro_end;
        else
            param[14].Value = null;

        if (Complemento != "")
            param[15].Value = Complemento;
        else
            param[15].Value = null;

        if (Lograd != "")
            param[16].Value = Lograd;
        else
            param[16].Value = null;

        if (Bairro != "")
            param[17].Value = Bairro;
        else
            param[17].Value = null;

        if (Cod_munic != null)
            param[18].Value = Cod_munic;
        else
            param[18].Value = null;

        // Obrigar_nf is assigned directly, so both null and a value pass through as they are.
        param[19].Value = Obrigar_nf;

        if (CCM != null)
            param[20].Value = CCM;
        else
            param[20].Value = null;

        // Cod_ativ is compared with null rather than "", so an empty code is sent as "". The text
        // fields above turn "" into null instead.
        if (Cod_ativ != null)
            param[21].Value = Cod_ativ;
        else
            param[21].Value = null;

        if (Optante != null)
            param[22].Value = Optante;
        else
            param[22].Value = null;

        if (Tipo_opt != null)
            param[23].Value = Tipo_opt;
        else
            param[23].Value = null;

        if (Inscr_estadual != null)
            param[24].Value = Inscr_estadual;
        else
            param[24].Value = null;

        if (Dfrecnum != null)
            param[25].Value = Dfrecnum;
        else
            param[25].Value = null;

        // @p_Id_ret is the only output parameter and carries no input value. Its Int32 type
        // matches the Convert.ToInt32 applied after execution.
        param[26].Direction = ParameterDirection.Output;
        param[26].DbType = System.Data.DbType.Int32;

        // From here on each value is preset to null and then overwritten. For strings only null
        // gives null, so "" is sent as "" for tipoPessoa, tipoPagamento, mensagem, ramal, celular,
        // tipoDocumento and Nome_Fantasia.
        param[27].Value = null;
        if (dataCadastro.HasValue)
            param[27].Value = dataCadastro;

        param[28].Value = null;
        if (tipoPessoa != null)
            param[28].Value = tipoPessoa;

        param[29].Value = null;
        if (tipoPagamento != null)
            param[29].Value = tipoPagamento;

        param[30].Value = null;
        if (mensagem != null)
            param[30].Value = mensagem;

        param[31].Value = null;
        if (numeroInss.HasValue)
            param[31].Value = numeroInss;

        param[32].Value = null;
        if (pis.HasValue)
            param[32].Value = pis;

        param[33].Value = null;
        if (ramal != null)
            param[33].Value = ramal;

        param[34].Value = null;
        if (celular != null)
            param[34].Value = celular;

        param[35].Value = null;
        if (tipoDocumento != null)
            param[35].Value = tipoDocumento;
        
        param[36].Value = null;
        if (subItem.HasValue)
            param[36].Value = subItem;

        param[37].Value = null;
        if (codigoReceitaINSS.HasValue)
            param[37].Value = codigoReceitaINSS;

        param[38].Value = null;
        if (codigoReceitaIRRF.HasValue)
            param[38].Value = codigoReceitaIRRF;

        param[39].Value = null;
        if (Ativar_Import_CtaPagar.HasValue)
            param[39].Value = Ativar_Import_CtaPagar;

        param[40].Value = null;
        if (Nome_Fantasia != null)
            param[40].Value = Nome_Fantasia;

        // baixado, data_baixa, est_natureza and obgAnlTribut are assigned with no check.
        param[41].Value = baixado;
        param[42].Value = data_baixa;
        param[43].Value = null;
        if (reside_exterior.HasValue)
            param[43].Value = reside_exterior;
        param[44].Value = est_natureza;
        param[45].Value = obgAnlTribut;

        cmd.Parameters.AddRange(param);
        try
        {
            // The log label depends on the system code: 85 gives "CND@CadFornecedores", 90 gives
            // "IMV@CadFornecedores", and any other value gives "GER@CadFornecedores".
            // GetCodigoSistema is called a second time whenever the first result is not 85.
            string Codig_erp = string.Empty;

            if (BaseUtility.GetCodigoSistema() == 85)
            { Codig_erp = "CND@CadFornecedores"; }
            else if (BaseUtility.GetCodigoSistema() == 90)
            { Codig_erp = "IMV@CadFornecedores"; }
            else
            { Codig_erp = "GER@CadFornecedores"; }

            // Set before the command runs. It names table cpcredor, the key pattern "dfrecnum =
            // {0}", the label, the action code, and the strings "25" and "26", which match the
            // array positions of @P_Dfrecnum and @p_Id_ret.
            exeSQL.ParamLog = new DALTelmerix.ParamLog[]{new DALTelmerix.ParamLog("cpcredor", "dfrecnum = {0}", "*", Codig_erp,
                                                                                              Tp, "25", "26")};

            int Dfrecnum_Ret = 0;

            // The output parameter is only filled by this execution, which is why it is read
            // afterwards.
            exeSQL.ExecuteNonQuery(ref cmd);

            // The DBNull check keeps Convert.ToInt32 from throwing on a missing output, and the
            // result then stays 0. Example: if the procedure sets @p_Id_ret to 1234, the method
            // returns 1234.
            if (!Convert.IsDBNull(param[26].Value))
            {
                Dfrecnum_Ret = Convert.ToInt32(param[26].Value);
            }

            return Dfrecnum_Ret;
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
            // Nulling the locals in finally only drops references. The return value was already
            // evaluated, so the caller still gets it.
            param = null;
            exeSQL = null;
            cmd = null;
        }

    }
    public void FornecedorOperacao_Fed(char Tp, int? id, string CodFornecedor, string CodCnae, bool? principal, bool? des_folha_pag, decimal? percInss, decimal? percIrrf, decimal? percCsll, decimal? percPis, decimal? percCofins, int? classif_servico, int? natureza_rendimentos)
    {

        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
        System.Data.Common.DbCommand cmd = exeSQL.Cria_Comando("CNDSP_FORNECEDORES_TRIB_FED_OPERACAO");

        cmd.CommandType = CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[14];
        param[0] = exeSQL.Cria_Parametro("@P_Tp");
        param[1] = exeSQL.Cria_Parametro("@p_Id");
        param[2] = exeSQL.Cria_Parametro("@p_CodFornecedor");
        param[3] = exeSQL.Cria_Parametro("@p_CodCnae");
        param[4] = exeSQL.Cria_Parametro("@p_Principal");
        param[5] = exeSQL.Cria_Parametro("@p_Des_Folha_Pag");
        param[6] = exeSQL.Cria_Parametro("@p_PercInss");
        param[7] = exeSQL.Cria_Parametro("@p_PercIrrf");
        param[8] = exeSQL.Cria_Parametro("@p_PercCsll");
        param[9] = exeSQL.Cria_Parametro("@p_PercPis");
        param[10] = exeSQL.Cria_Parametro("@p_PercCofins");
        param[11] = exeSQL.Cria_Parametro("@p_Id_ret");
        param[12] = exeSQL.Cria_Parametro("@p_classif_servico");
        param[13] = exeSQL.Cria_Parametro("@p_natureza_rendimentos");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }
        param[0].Value = Tp;

        // id is null on insert and holds the row id on update or delete.
        if (id.HasValue)
            param[1].Value = id;
        else
            param[1].Value = null;

        // CodFornecedor and CodCnae follow the rule that "" or null becomes null. Null passes the
        // != "" test and is assigned as null.
        if (CodFornecedor != "")
            param[2].Value = CodFornecedor;
        else
            param[2].Value = null;

        if (CodCnae != "")
            param[3].Value = CodCnae;
        else
            param[3].Value = null;

        // principal and des_folha_pag are sent as they are, and on delete both are null.
        param[4].Value = principal;
        param[5].Value = des_folha_pag;

        if (percInss != null)
            param[6].Value = percInss;
        else
            param[6].Value = null;

        if (percIrrf != null)
            param[7].Value = percIrrf;
        else
            param[7].Value = null;

        if (percCsll != null)
            param[8].Value = percCsll;
        else
            param[8].Value = null;

        if (percPis != null)
            param[9].Value = percPis;
        else
            param[9].Value = null;

        if (percCofins != null)
            param[10].Value = percCofins;
        else
            param[10].Value = null;

            // @p_Id_ret is the Int32 output at index 11, between the percentages and
            // classif_servico. That position must not receive an input value.
            param[11].Direction = ParameterDirection.Output;
            param[11].DbType = System.Data.DbType.Int32;

			if (classif_servico != null)
				param[12].Value = classif_servico;
			else
				param[12].Value = null;

			if (natureza_rendimentos != null)
				param[13].Value = natureza_rendimentos;
			else
				param[13].Value = null;

			cmd.Parameters.AddRange(param);
        try
        {
            if (BaseUtility.GetCodigoSistema() == 85)
            { }
            else if (BaseUtility.GetCodigoSistema() == 90)
            { }
            else
            { }

            // Logged against table fornec_trib_fed with the key "id = {0}". "1" and "11" match the
            // positions of @p_Id and @p_Id_ret.
            exeSQL.ParamLog = new DALTelmerix.ParamLog[]{new DALTelmerix.ParamLog("fornec_trib_fed", "id = {0}", "*", "Fornecedores - Tributo federal",
                                                                                              Tp, "1", "11")};

            exeSQL.ExecuteNonQuery(ref cmd);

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
            param = null;
            exeSQL = null;
            cmd = null;
        }


    }
    public void FornecedorOperacao_Munic(char Tp, int? id, string CodFornecedor, int? CodServico, bool? principal, decimal? percIss)
    {

        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
        System.Data.Common.DbCommand cmd = exeSQL.Cria_Comando("CNDSP_FORNECEDORES_TRIB_MUNIC_OPERACAO");

        cmd.CommandType = CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[7];
        param[0] = exeSQL.Cria_Parametro("@P_Tp");
        param[1] = exeSQL.Cria_Parametro("@p_Id");
        param[2] = exeSQL.Cria_Parametro("@p_CodFornecedor");
        param[3] = exeSQL.Cria_Parametro("@p_CodServico");
        param[4] = exeSQL.Cria_Parametro("@p_Principal");
        param[5] = exeSQL.Cria_Parametro("@p_PercIss");
        param[6] = exeSQL.Cria_Parametro("@p_Id_ret");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }
        param[0].Value = Tp;

        if (id.HasValue)
            param[1].Value = id;
        else
            param[1].Value = null;

        if (CodFornecedor != "")
            param[2].Value = CodFornecedor;
        else
            param[2].Value = null;

        // CodServico is checked against null only, because it is a number.
        if (CodServico != null)
            param[3].Value = CodServico;
        else
            param[3].Value = null;

        param[4].Value = principal;

        if (percIss != null)
            param[5].Value = percIss;
        else
            param[5].Value = null;

        param[6].Direction = ParameterDirection.Output;
        param[6].DbType = System.Data.DbType.Int32;

        cmd.Parameters.AddRange(param);
        try
        {
            if (BaseUtility.GetCodigoSistema() == 85)
            { }
            else if (BaseUtility.GetCodigoSistema() == 90)
            { }
            else
            { }

            // Logged against fornec_trib_munic. "1" and "6" match the positions of @p_Id and
            // @p_Id_ret.
            exeSQL.ParamLog = new DALTelmerix.ParamLog[]{new DALTelmerix.ParamLog("fornec_trib_munic", "id = {0}", "*", "Fornecedores - Tributo municipal",
                                                                                              Tp, "1", "6")};

            exeSQL.ExecuteNonQuery(ref cmd);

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
            param = null;
            exeSQL = null;
            cmd = null;
        }


    }
    /// <summary>
    /// Writes a supplier's payment-data row (favorecido code, payment type, principal flag) through
    /// CNDSP_FORNECEDORES_DADOS_PAGAMENTO_OPERACAO, using the same Tp codes and the same output
    /// slot at the end.
    /// </summary>
    public void FornecedorOperacao_DadosPagto(char Tp, int? id, string CodFornecedor, int? CodFavorecido, string tipoPagamento, bool? principal)
    {
        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
        System.Data.Common.DbCommand cmd = exeSQL.Cria_Comando("CNDSP_FORNECEDORES_DADOS_PAGAMENTO_OPERACAO");

        cmd.CommandType = CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] param = new System.Data.Common.DbParameter[7];
        param[0] = exeSQL.Cria_Parametro("@P_Tp");
        param[1] = exeSQL.Cria_Parametro("@p_Id");
        param[2] = exeSQL.Cria_Parametro("@p_CodFornecedor");
        param[3] = exeSQL.Cria_Parametro("@p_CodFavorecido");
        param[4] = exeSQL.Cria_Parametro("@p_TipoPagamento");
        param[5] = exeSQL.Cria_Parametro("@p_Principal");
        param[6] = exeSQL.Cria_Parametro("@p_Id_ret");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }
        param[0].Value = Tp;

        if (id.HasValue)
            param[1].Value = id;
        else
            param[1].Value = null;

        if (CodFornecedor != "")
            param[2].Value = CodFornecedor;
        else
            param[2].Value = null;

        if (CodFavorecido != null)
            param[3].Value = CodFavorecido;
        else
            param[3].Value = null;

        // tipoPagamento "" and null both become a null Value.
        if (tipoPagamento != "")
            param[4].Value = tipoPagamento;
        else
            param[4].Value = null;

        param[5].Value = principal;

        param[6].Direction = ParameterDirection.Output;
        param[6].DbType = System.Data.DbType.Int32;

        cmd.Parameters.AddRange(param);
        try
        {
            if (BaseUtility.GetCodigoSistema() == 85)
            { }
            else if (BaseUtility.GetCodigoSistema() == 90)
            { }
            else
            { }

            // Logged against favorecidos_fornecedores, the table ListaDadosFornec joins as D. "1"
            // and "6" again match @p_Id and @p_Id_ret.
            exeSQL.ParamLog = new DALTelmerix.ParamLog[]{new DALTelmerix.ParamLog("favorecidos_fornecedores", "id = {0}", "*", "Fornecedores - Dados para pagamento",
                                                                                              Tp, "1", "6")};

            exeSQL.ExecuteNonQuery(ref cmd);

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
            param = null;
            exeSQL = null;
            cmd = null;
        }


    }

    /// <summary>
    /// Insert without the exterior and natureza fields. It forwards to the int-returning Inserir
    /// with reside_exterior false and est_natureza null, and discards the new id.
    /// </summary>
    public void Inserir(string Codigo, string Nome, string Endereco, string Cidade, string Estado, int? Cep, string Tipo_inscric, decimal? Inscricao, string Contato,
                                  string Telefone, string Fax, string E_mail, string Observacoes, string Nro_end, string Complemento, string Lograd, string Bairro, int? Cod_munic,
                                  int? Obrigar_nf, decimal? CCM, string Cod_ativ, int? Optante, int? Tipo_opt, decimal? Inscr_estadual, DateTime? dataCadastro, string tipoPessoa,
                                  string tipoPagamento, string mensagem, long? numeroInss, long? pis, string ramal, string celular, string tipoDocumento, long? subItem, int? codigoReceitaINSS,
                                  int? codigoReceitaIRRF, bool Ativar_Import_CtaPagar, string Nome_Fantasia, bool baixado, DateTime? data_baixa, bool obgAnlTribut)
    {
        try
        {
            this.Inserir(Codigo, Nome, Endereco, Cidade, Estado, Cep, Tipo_inscric, Inscricao, Contato,
                                  Telefone, Fax, E_mail, Observacoes, Nro_end, Complemento, Lograd, Bairro, Cod_munic,
                                  Obrigar_nf, CCM, Cod_ativ, Optante, Tipo_opt, Inscr_estadual, dataCadastro, tipoPessoa,
                                  tipoPagamento, mensagem, numeroInss, pis, ramal, celular, tipoDocumento, subItem, codigoReceitaINSS,
                                  codigoReceitaIRRF, Ativar_Import_CtaPagar, Nome_Fantasia, baixado, data_baixa, false, default(string), obgAnlTribut);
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
    public int Inserir(string Codigo, string Nome, string Endereco, string Cidade, string Estado, int? Cep, string Tipo_inscric, decimal? Inscricao, string Contato,
                                  string Telefone, string Fax, string E_mail, string Observacoes, string Nro_end, string Complemento, string Lograd, string Bairro, int? Cod_munic,
                                  int? Obrigar_nf, decimal? CCM, string Cod_ativ, int? Optante, int? Tipo_opt, decimal? Inscr_estadual, DateTime? dataCadastro, string tipoPessoa,
                                  string tipoPagamento, string mensagem, long? numeroInss, long? pis, string ramal, string celular, string tipoDocumento, long? subItem, int? codigoReceitaINSS,
                                  int? codigoReceitaIRRF, bool Ativar_Import_CtaPagar, string Nome_Fantasia, bool baixado, DateTime? data_baixa, bool reside_exterior, string est_natureza, bool obgAnlTribut)
    {
        try
        {
            return this.FornecedorOperacao('I', Codigo, Nome, Endereco, Cidade, Estado, Cep, Tipo_inscric, Inscricao, Contato,
                                  Telefone, Fax, E_mail, Observacoes, Nro_end, Complemento, Lograd, Bairro, Cod_munic,
                                  Obrigar_nf, CCM, Cod_ativ, Optante, Tipo_opt, Inscr_estadual, null, dataCadastro, tipoPessoa,
                                  tipoPagamento, mensagem, numeroInss, pis, ramal, celular, tipoDocumento, subItem, codigoReceitaINSS,
                                  codigoReceitaIRRF, Ativar_Import_CtaPagar, Nome_Fantasia, baixado, data_baixa, reside_exterior, est_natureza, obgAnlTribut);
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
    /// Federal-tax insert: id is passed as null, and the two bool flags are always non-null.
    /// </summary>
    public void Inserir_Fed(string CodFornecedor, string CodCnae, bool principal, bool des_folha_pag, decimal? percInss, decimal? percIrrf, decimal? percCsll, decimal? percPis, decimal? percCofins, int? classif_servico, int? natureza_rendimentos)
    {
        try
        {
            this.FornecedorOperacao_Fed('I', null, CodFornecedor, CodCnae, principal, des_folha_pag, percInss, percIrrf, percCsll, percPis, percCofins, classif_servico, natureza_rendimentos);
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
    /// CodServico is a plain int here, so an insert always sends a service code.
    /// </summary>
    public void Inserir_Munic(string CodFornecedor, int CodServico, bool principal, decimal? percIss)
    {
        try
        {
            this.FornecedorOperacao_Munic('I', null, CodFornecedor, CodServico, principal, percIss);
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
    /// Inserts payment data with a null id. Unlike the tax inserts, principal may be null.
    /// </summary>
    public void Inserir_DadosPagto(string CodFornecedor, int? CodFavorecido, string tipoPagamento, bool? principal)
    {
        try
        {
            this.FornecedorOperacao_DadosPagto('I', null, CodFornecedor, CodFavorecido, tipoPagamento, principal);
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
    /// Update without the exterior and natureza fields. It forwards with reside_exterior false and
    /// est_natureza null, so this path always sends those two values.
    /// </summary>
    public void Alterar(String Codigo, string Nome, string Endereco, string Cidade, string Estado, int? Cep, string Tipo_inscric, decimal? Inscricao, string Contato,
                                  string Telefone, string Fax, string E_mail, string Observacoes, string Nro_end, string Complemento, string Lograd, string Bairro, int? Cod_munic,
                                  int? Obrigar_nf, decimal? CCM, string Cod_ativ, int? Optante, int? Tipo_opt, decimal? Inscr_estadual, int? Dfrecnum, DateTime? dataCadastro, string tipoPessoa,
                                  string tipoPagamento, string mensagem, long? numeroInss, long? pis, string ramal, string celular, string tipoDocumento, long? subItem, int? codigoReceitaINSS,
                                  int? codigoReceitaIRRF, bool Ativar_Import_CtaPagar, string Nome_Fantasia, bool baixado, DateTime? data_baixa, bool obgAnlTribut)
    {
        try
        {
            Alterar(Codigo, Nome, Endereco, Cidade, Estado, Cep, Tipo_inscric, Inscricao, Contato,
                                  Telefone, Fax, E_mail, Observacoes, Nro_end, Complemento, Lograd, Bairro, Cod_munic,
                                  Obrigar_nf, CCM, Cod_ativ, Optante, Tipo_opt, Inscr_estadual, Dfrecnum, dataCadastro, tipoPessoa,
                                  tipoPagamento, mensagem, numeroInss, pis, ramal, celular, tipoDocumento, subItem, codigoReceitaINSS,
                                  codigoReceitaIRRF, Ativar_Import_CtaPagar, Nome_Fantasia, baixado, data_baixa, false, default(string), obgAnlTribut);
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
    public void Alterar(String Codigo, string Nome, string Endereco, string Cidade, string Estado, int? Cep, string Tipo_inscric, decimal? Inscricao, string Contato,
                                  string Telefone, string Fax, string E_mail, string Observacoes, string Nro_end, string Complemento, string Lograd, string Bairro, int? Cod_munic,
                                  int? Obrigar_nf, decimal? CCM, string Cod_ativ, int? Optante, int? Tipo_opt, decimal? Inscr_estadual, int? Dfrecnum, DateTime? dataCadastro, string tipoPessoa,
                                  string tipoPagamento, string mensagem, long? numeroInss, long? pis, string ramal, string celular, string tipoDocumento, long? subItem, int? codigoReceitaINSS,
                                  int? codigoReceitaIRRF, bool Ativar_Import_CtaPagar, string Nome_Fantasia, bool baixado, DateTime? data_baixa, bool reside_exterior, string est_natureza, bool obgAnlTribut)
    {
        try
        {
            FornecedorOperacao('U', Codigo, Nome, Endereco, Cidade, Estado, Cep, Tipo_inscric, Inscricao, Contato,
                                  Telefone, Fax, E_mail, Observacoes, Nro_end, Complemento, Lograd, Bairro, Cod_munic,
                                  Obrigar_nf, CCM, Cod_ativ, Optante, Tipo_opt, Inscr_estadual, Dfrecnum, dataCadastro, tipoPessoa,
                                  tipoPagamento, mensagem, numeroInss, pis, ramal, celular, tipoDocumento, subItem, codigoReceitaINSS,
                                  codigoReceitaIRRF, Ativar_Import_CtaPagar, Nome_Fantasia, baixado, data_baixa, reside_exterior, est_natureza, obgAnlTribut);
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
    /// Updates a federal-tax row by its id, which is a plain int here and so never null, unlike the
    /// insert path.
    /// </summary>
    public void Alterar_Fed(int id, string CodFornecedor, string CodCnae, bool principal, bool des_folha_pag, decimal? percInss, decimal? percIrrf, decimal? percCsll, decimal? percPis, decimal? percCofins, int? classif_servico, int? natureza_rendimentos)
    {
        try
        {
            FornecedorOperacao_Fed('U', id, CodFornecedor, CodCnae, principal, des_folha_pag, percInss, percIrrf, percCsll, percPis, percCofins, classif_servico, natureza_rendimentos);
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
    /// Updates a municipal-tax row by its int id, with the same fields as Inserir_Munic.
    /// </summary>
    public void Alterar_Munic(int id, string CodFornecedor, int CodServico, bool principal, decimal? percIss)
    {
        try
        {
            FornecedorOperacao_Munic('U', id, CodFornecedor, CodServico, principal, percIss);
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
    /// Updates a payment-data row by its int id.
    /// </summary>
    public void Alterar_DadosPagto(int id, string CodFornecedor, int? CodFavorecido, string tipoPagamento, bool? principal)
    {
        try
        {
            FornecedorOperacao_DadosPagto('U', id, CodFornecedor, CodFavorecido, tipoPagamento, principal);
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
    /// Deletes through FornecedorOperacao with 'D', sending only Codigo and Dfrecnum. Every other
    /// field is null except obgAnlTribut, which is false, and the nulls reach the procedure as null
    /// Values because null passes the != "" tests.
    /// </summary>
    public void Excluir(String Codigo, int? Dfrecnum)
    {
        try
        {
            FornecedorOperacao('D', Codigo, null, null, null, null, null, null, null, null,
                         null, null, null, null, null, null, null, null, null,
                         null, null, null, null, null, null, Dfrecnum, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false);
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
    /// Deletes a federal-tax row. Besides Tp, only id and CodFornecedor carry values.
    /// </summary>
    public void Excluir_Fed(int id, string CodFornecedor)
    {
        try
        {
            FornecedorOperacao_Fed('D', id, CodFornecedor, null, null, null, null, null, null, null, null, null, null);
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
    /// Deletes a municipal-tax row. Service code, principal flag and ISS percentage are all null.
    /// </summary>
    public void Excluir_Munic(int id, string CodFornecedor)
    {
        try
        {
            FornecedorOperacao_Munic('D', id, CodFornecedor, null, null, null);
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
    /// Deletes a payment-data row. The favorecido, payment type and principal flag are all null.
    /// </summary>
    public void Excluir_DadosPagto(int id, string CodFornecedor)
    {
        try
        {
            FornecedorOperacao_DadosPagto('D', id, CodFornecedor, null, default(string), null);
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
    /// Forwards with a null id_CodCnae.
    /// </summary>
    public DataTable ListarFornec_Fed(string CodFornecedor, string CodCnae, char operacao)
    {
        try
        {
            return this.ListarFornec_Fed(CodFornecedor, CodCnae, default(string), operacao );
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
    /// Lists a supplier's federal-tax rows through CNDSP_FORNECEDORES_TRIB_FED_LISTA. Values are
    /// assigned without the empty-string rule, so "" is sent as "" and null as null.
    /// </summary>
    public DataTable ListarFornec_Fed(string CodFornecedor, string CodCnae,string  id_CodCnae, char operacao)
    {

        DataTable dtb = new DataTable();
        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
        DbCommand cmd = exeSQL.Cria_Comando("CNDSP_FORNECEDORES_TRIB_FED_LISTA");

        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] param = new DbParameter[4];
        param[0] = exeSQL.Cria_Parametro("@p_CodFornecedor");
        param[1] = exeSQL.Cria_Parametro("@p_CodCnae");
        param[2] = exeSQL.Cria_Parametro("@p_id_CodCnae");
        param[3] = exeSQL.Cria_Parametro("@p_Tp_operacao");
        
        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }
        param[0].Value = CodFornecedor;
        param[1].Value = CodCnae;
        param[2].Value = id_CodCnae;
        param[3].Value = operacao;
       
        cmd.Parameters.AddRange(param);
        try
        {
            exeSQL.ExecuteQuery(ref cmd, ref dtb);
            return dtb;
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
    /// Forwards with a null id_Servico.
    /// </summary>
    public DataTable ListarFornec_Munic(string CodFornecedor, int? Servico, char operacao)
    {
        try
        {
             return this.ListarFornec_Munic(CodFornecedor, Servico, default(int?), operacao );
            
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
    /// Municipal counterpart of ListarFornec_Fed, through CNDSP_FORNECEDORES_TRIB_MUNIC_LISTA. The
    /// service values are int?, so they have no empty-string case.
    /// </summary>
    public DataTable ListarFornec_Munic(string CodFornecedor, int? Servico, int? id_Servico, char operacao)
    {

        DataTable dtb = new DataTable();
        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
        DbCommand cmd = exeSQL.Cria_Comando("CNDSP_FORNECEDORES_TRIB_MUNIC_LISTA");

        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] param = new DbParameter[4];
        param[0] = exeSQL.Cria_Parametro("@p_CodFornecedor");
        param[1] = exeSQL.Cria_Parametro("@p_CodServico");
        param[2] = exeSQL.Cria_Parametro("@p_id_CodServico");
        param[3] = exeSQL.Cria_Parametro("@p_Tp_operacao");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }
        param[0].Value = CodFornecedor;
        param[1].Value = Servico;
        param[2].Value = id_Servico;
        param[3].Value = operacao;

        cmd.Parameters.AddRange(param);
        try
        {
            exeSQL.ExecuteQuery(ref cmd, ref dtb);
            return dtb;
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
    public DataTable ListarFornec_DadosPagto(string CodFornecedor, int? codFavorecido, char operacao)
    {

        DataTable dtb = new DataTable();
        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
        DbCommand cmd = exeSQL.Cria_Comando("CNDSP_FORNECEDORES_DADOS_PAGAMENTO_LISTA");

        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] param = new DbParameter[3];
        param[0] = exeSQL.Cria_Parametro("@p_Tp_operacao");
        param[1] = exeSQL.Cria_Parametro("@p_CodFornecedor");
        param[2] = exeSQL.Cria_Parametro("@p_CodFavorecido");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }
        param[0].Value = operacao;
        param[1].Value = CodFornecedor;
        param[2].Value = codFavorecido;
        
        
        cmd.Parameters.AddRange(param);
        try
        {
            exeSQL.ExecuteQuery(ref cmd, ref dtb);
            return dtb;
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
    /// Selects services between two codes, with group and description filters, through
    /// CNDSP_FORNECEDORES_SERVICO_SEL. All four values are sent untouched, nulls included.
    /// </summary>
    public DataTable ListarServicoSel(int? codigo_inicial, int? codigo_final, int? grupo, string descricao) 
    {
        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
        DbCommand cmd = exeSQL.Cria_Comando("CNDSP_FORNECEDORES_SERVICO_SEL");

        cmd.CommandType = CommandType.StoredProcedure;
        DataTable dtb = new DataTable();

        DbParameter[] param = new DbParameter[4];
        param[0] = exeSQL.Cria_Parametro("@p_codigo_ini");
        param[1] = exeSQL.Cria_Parametro("@p_codigo_fin");
        param[2] = exeSQL.Cria_Parametro("@p_Grupo");
        param[3] = exeSQL.Cria_Parametro("@p_desc");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        param[0].Value = codigo_inicial;
        param[1].Value = codigo_final;
        param[2].Value = grupo;
        param[3].Value = descricao;

        cmd.Parameters.AddRange(param);
        try
        {
            exeSQL.ExecuteQuery(ref cmd, ref dtb);
            return dtb;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message.ToString());
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
        finally
        {
            // Clearing the locals does not affect the table being returned, because the return
            // value was already evaluated.
            cmd = null;
            exeSQL = null;
            dtb = null;
        }

    }
    /// <summary>
    /// Returns codigo and descricao from estruturas_natureza for one tipo_pessoa char. The (nolock)
    /// hint used throughout these queries reads without shared locks and can see uncommitted rows.
    /// </summary>
    public DataTable ListarEstruturasNatureza(char tipoPessoa)
    {
        DataTable dtb = new DataTable();
        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
        DbCommand cmd = exeSQL.Cria_Comando("Select codigo, descricao From estruturas_natureza (nolock) Where tipo_pessoa = @p_TipoPessoa");

        cmd.CommandType = CommandType.Text;

        cmd.Parameters.Add(exeSQL.Cria_Parametro("@p_TipoPessoa"));
        cmd.Parameters[0].Value = tipoPessoa;

        exeSQL.ExecuteQuery(ref cmd, ref dtb);
        return dtb;
    }
    /// <summary>
    /// Count(1) always yields exactly one row, so Rows[0][0] exists. Convert.ToBoolean turns 0 into
    /// false and any other count into true. Example: two cpcredor rows with usualcred "A" give 2,
    /// so the method returns true.
    /// </summary>
    public bool ExisteFornecedor(string fornecedor)
    {
        DataTable dtb = new DataTable();

        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
        DbCommand cmd = exeSQL.Cria_Comando("Select Count(1) From cpcredor (nolock) Where usualcred = @p_Fornecedor");

        cmd.CommandType = CommandType.Text;

        cmd.Parameters.Add(exeSQL.Cria_Parametro("@p_Fornecedor"));
        cmd.Parameters[0].Value = fornecedor;

        exeSQL.ExecuteQuery(ref cmd, ref dtb);

        return Convert.ToBoolean(dtb.Rows[0][0]);
    }
    /// <summary>
    /// Returns the service's aliquota as text with commas replaced by dots, so "2,50" becomes
    /// "2.50". The int code is appended to the SQL text rather than bound as a parameter. The inner
    /// join on ilmunic drops services whose cod_municipio has no cod_dimob match.
    /// </summary>
    public string RetornaValorISSdoServico(int codigoServico)
    {
        string dtb = "";

        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
        DbCommand cmd = exeSQL.Cria_Comando("select Replace(s.aliquota,',','.') from Servs_Municipais as s (nolock) inner join ilmunic as i (nolock) on i.cod_dimob = s.cod_municipio where s.cod_servico = " + codigoServico.ToString());

        cmd.CommandType = CommandType.Text;
        try
        {
            exeSQL.ExecuteQuery(ref cmd, ref dtb);
             return dtb;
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
    /// Returns section, division, group, class and subclass with their denominations for an exact
    /// subclass code.
    /// </summary>
    public DataTable RetornaInfoCNAE(string codCnae)
    {
        DataTable dtb = new DataTable();

        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
        string strSQL = "Select secao, sec_denominacao, divisao, div_denominacao, grupo, gru_denominacao, classe, cla_denominacao, subclasse, sub_denominacao from atividadesEconomicas (nolock) where subclasse = @p_Cod_cnae";

        DbCommand cmd = exeSQL.Cria_Comando(strSQL);

        cmd.CommandType = CommandType.Text;

        cmd.Parameters.Add(exeSQL.Cria_Parametro("@p_Cod_cnae"));
        cmd.Parameters[0].Value = codCnae;

        exeSQL.ExecuteQuery(ref cmd, ref dtb);

        return dtb;
    }
    public bool TemPercInss(string codCnae, string fornecedor)
    {
        DataTable dtb = new DataTable();
        bool tem = false;

        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
        string strSQL = "select isnull(perc_inss, 0) as perc_inss from Fornec_Trib_Fed as a (nolock) where fornecedor = @p_Fornecedor and cnae = @p_Cod_cnae";

        DbCommand cmd = exeSQL.Cria_Comando(strSQL);

        cmd.CommandType = CommandType.Text;

        cmd.Parameters.Add(exeSQL.Cria_Parametro("@p_Fornecedor"));
        cmd.Parameters.Add(exeSQL.Cria_Parametro("@p_Cod_cnae"));
        cmd.Parameters[0].Value = fornecedor;
        cmd.Parameters[1].Value = codCnae;

        exeSQL.ExecuteQuery(ref cmd, ref dtb);

        if (dtb.Rows.Count > 0)
            tem = dtb.Rows[0]["perc_inss"].ToString() == "0,00" ? false : true;

        return tem;
    }
    public string RetornaClassif_Servico(string fornecedor, string codCnae)
    {
        string dtb = string.Empty;

        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();

        // Returns null only when both keys are empty. With only one empty the query still runs,
        // and isnull(cnae, '') lets codCnae "" match rows whose cnae is null or empty.
        if (fornecedor == string.Empty && codCnae == string.Empty)
            return null;

        DbCommand cmd = exeSQL.Cria_Comando("Select classif_servico, perc_inss, natureza_rendimentos from fornec_trib_fed (nolock) where fornecedor = @p_Fornecedor and isnull(cnae, '') = @p_Cod_cnae");

        cmd.CommandType = CommandType.Text;

        cmd.Parameters.Add(exeSQL.Cria_Parametro("@p_Fornecedor"));
        cmd.Parameters.Add(exeSQL.Cria_Parametro("@p_Cod_cnae"));
        cmd.Parameters[0].Value = fornecedor;
        cmd.Parameters[1].Value = codCnae;

        // The string overload of ExecuteQuery receives the result, although the query selects
        // three columns.
        exeSQL.ExecuteQuery(ref cmd, ref dtb);

        return dtb;
    }
    /// <summary>
    /// Same query and same null return as RetornaClassif_Servico, returned as a DataTable with the
    /// columns classif_servico, perc_inss and natureza_rendimentos.
    /// </summary>
    public DataTable RetornaClassif_Servico_DataTable(string fornecedor, string codCnae)
	{
		DataTable dtb = new DataTable();
		DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
		try
		{
			if (fornecedor == string.Empty && codCnae == string.Empty)
				return null;

			DbCommand cmd = exeSQL.Cria_Comando("Select classif_servico, perc_inss, natureza_rendimentos from fornec_trib_fed (nolock) where fornecedor = @p_Fornecedor and isnull(cnae, '') = @p_Cod_cnae");

			cmd.CommandType = CommandType.Text;

			cmd.Parameters.Add(exeSQL.Cria_Parametro("@p_Fornecedor"));
			cmd.Parameters.Add(exeSQL.Cria_Parametro("@p_Cod_cnae"));
			cmd.Parameters[0].Value = fornecedor;
			cmd.Parameters[1].Value = codCnae;

			exeSQL.ExecuteQuery(ref cmd, ref dtb);

			return dtb;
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
			if (dtb != null)
			{
				dtb.Dispose();
			}

			exeSQL = null;
		}
	}

	/// <summary>
	/// Nullable ToString yields "" for null, so a null code looks up the text "" in the string
	/// overload. A code of 15 becomes "15".
	/// </summary>
	public DataTable RetornaInfoServico(int? codservico)
    {
        try
        {
            return this.RetornaInfoServico(codservico.ToString());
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
    /// Compares cod_servico converted to VarChar(20) with the text parameter, so matching is exact
    /// text. "15" finds 15, while "015" and " 15" do not.
    /// </summary>
    public DataTable RetornaInfoServico(string codservico)
    {
        DataTable dtb = null;

        DALTelmerix.csDALTelmerix exeSQL = null;
        try
        {
            dtb = new DataTable();
            string strSQL = string.Empty;

            exeSQL = new DALTelmerix.csDALTelmerix();
            strSQL = "Select cod_servico, descricao, grupo, gru_descricao, natureza, aliquota from Servs_Municipais (nolock) where Convert(VarChar(20), cod_servico) = @p_codservico";

            DbCommand cmd = exeSQL.Cria_Comando(strSQL);

            cmd.CommandType = CommandType.Text;

            DbParameter[] param = new DbParameter[1];

            // The two-argument Cria_Parametro receives the value directly, unlike the other
            // methods, which set Value afterwards.
            param[0] = exeSQL.Cria_Parametro("@p_codservico", codservico);
            param[0].IsNullable = true;

            cmd.Parameters.AddRange(param);
            exeSQL.ExecuteQuery(ref cmd, ref dtb);
            return dtb;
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
            if (dtb != null)
            { dtb.Dispose(); }

            exeSQL = null;
        }
    }
    /// <summary>
    /// Builds one supplier's summary row. It combines identity and inscricao, the principal federal
    /// and municipal tax rows, totals of all federal and municipal percentages, the principal
    /// payment data with its favorecido, and the reter_* flags with isnull defaults.
    /// </summary>
    public DataTable ListaDadosFornec(string fornecedor)
    {
        DataTable dtb = new DataTable();
        string strSQL = string.Empty;

        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();

        strSQL  = "select C.usualcred, C.nome, C.nome_fantasia, D.tipo_pagamento, F.codigo, conta_corrente, C.tipo_inscricao";
		// inscricao is passed to dbo.CNDSF_ZEROESQUERDA with 11 when tipo_pessoa is 'F', and with
		// 14 otherwise, including when tipo_pessoa is null.
		strSQL += ", Case When(C.tipo_pessoa = 'F') Then dbo.CNDSF_ZEROESQUERDA(C.inscricao,11) Else dbo.CNDSF_ZEROESQUERDA(C.inscricao,14) End as inscricao";
        strSQL += ", isnull(FS.perc_csll,0) as perc_csll, isnull(FS.perc_cofins,0) as perc_cofins, isnull(FS.perc_pis,0) as perc_pis, isnull(C.reter_impostos,'N') as reter_impostos";
        // retensoes_forncedor is computed for each row by dbo.GERSF_LISTA_RETENCOES_FORNECEDOR
        // from usualcred.
        strSQL += ", D.codFavorecido as cod_favor, f.favorecido, (dbo.GERSF_LISTA_RETENCOES_FORNECEDOR (C.usualcred)) as retensoes_forncedor,c.obrigar_nf";
        strSQL += ", isnull(FS.perc_inss,0) as perc_inss, isnull(FS.perc_irrf,0) as perc_irrf, isnull(C.reter_iss,0) as reter_iss, isnull(MS.perc_iss,0) as perc_iss, isnull(C.reter_inss,0) as reter_inss, isnull(C.reter_irrf,0) as reter_irrf, c.tipo_pessoa";
        strSQL += ", FP.cnae, MP.servico as servico_munic, isnull(C.flag_cadastro, 0) as flag_cadastro, FP.classif_servico, FP.natureza_rendimentos";
        strSQL += " from cpcredor as C (nolock)";
        // FP and MP join only rows flagged principal = 1. If a supplier had two such rows, its
        // line would repeat once per combination.
        strSQL += " Left Join fornec_trib_fed as FP (nolock) on FP.fornecedor = C.usualcred and FP.principal = 1";
        strSQL += " Left Join fornec_trib_munic as MP (nolock) on MP.fornecedor = C.usualcred and MP.principal = 1";
        // FS and MS sum all of the supplier's rows, principal or not, counting nulls as 0. A
        // supplier with no tax rows gets null from the left join, which the outer isnull turns
        // into 0. Example: rows with perc_inss 1.5 and 2.0 give perc_inss 3.5.
        strSQL += " Left Join ( Select fornecedor, Sum(isnull(perc_inss,0)) as perc_inss, Sum(isnull(perc_irrf,0)) as perc_irrf, Sum(isnull(perc_csll,0)) as perc_csll, Sum(isnull(perc_pis,0)) as perc_pis, Sum(isnull(perc_cofins,0)) as perc_cofins From fornec_trib_fed (nolock) Group By fornecedor ) as FS on FS.fornecedor = C.usualcred";
        strSQL += " Left Join ( Select fornecedor, Sum(isnull(perc_iss,0)) as perc_iss From fornec_trib_munic (nolock) Group By fornecedor ) as MS on MS.fornecedor = C.usualcred";
        // D is the principal payment-data row and F is its favorecido from cpfavor. Both are null
        // when no principal row exists.
        strSQL += " Left Join favorecidos_fornecedores as D (nolock) on D.codFornecedor = C.usualcred and D.principal = 1";
        strSQL += " Left Join cpfavor as F (nolock) on F.codigo = D.codFavorecido";
        
        strSQL += " where C.usualcred = @p_Fornecedor";

        DbCommand cmd = exeSQL.Cria_Comando(strSQL);

        cmd.CommandType = CommandType.Text;

        cmd.Parameters.Add(exeSQL.Cria_Parametro("@p_Fornecedor"));
        cmd.Parameters[0].Value = fornecedor;

        exeSQL.ExecuteQuery(ref cmd, ref dtb);

        return dtb;
    }
    /// <summary>
    /// Returns a comma-separated list of retention codes built from the summed federal percentages
    /// and reter_iss. 1 means perc_inss &gt; 0, 2 means reter_iss = 1, 3 means perc_irrf &gt; 0,
    /// and 4 means csll, pis and cofins are all &gt; 0. 5, 6 and 7 flag csll, cofins and pis each
    /// on its own.
    /// </summary>
    public string  VerificaRetencaoFornecedor(string fornecedor)
    {
        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
        string strSQL = string.Empty;

        strSQL += "select (Case When (isnull(FS.perc_inss,0) > 0) then '1,' else '' end) +";
		strSQL += " (Case When (isnull(C.reter_iss,0) = 1) then '2,' else '' end) +";
		strSQL += " (Case When (isnull(FS.perc_irrf,0) > 0) then '3,' else '' end) +";
		// Code 4 needs all three percentages above zero, and in that case 5, 6 and 7 are added as
		// well. A supplier with only those three set therefore gets "4,5,6,7".
		strSQL += " (Case When (isnull(FS.perc_csll,0) > 0) and (isnull(FS.perc_pis,0) > 0) and (isnull(FS.perc_cofins,0) > 0) then '4,' else '' end) +";
		strSQL += " (Case When (isnull(FS.perc_csll,0) > 0) then '5,' else '' end) +";
		strSQL += " (Case When (isnull(FS.perc_cofins,0) > 0) then '6,' else '' end) +";
		strSQL += " (Case When (isnull(FS.perc_pis,0) > 0) then '7,' else '' end)";
		strSQL += " from cpcredor as C (nolock)";
		strSQL += " Left Join fornec_trib_fed as FP (nolock) on FP.fornecedor = C.usualcred and FP.principal = 1";
		strSQL += " Left Join fornec_trib_munic as MP (nolock) on MP.fornecedor = C.usualcred and MP.principal = 1";
		strSQL += " Left Join ( Select fornecedor, Sum(isnull(perc_inss,0)) as perc_inss, Sum(isnull(perc_irrf,0)) as perc_irrf, Sum(isnull(perc_csll,0)) as perc_csll, Sum(isnull(perc_pis,0)) as perc_pis, Sum(isnull(perc_cofins,0)) as perc_cofins From fornec_trib_fed (nolock) Group By fornecedor ) as FS on FS.fornecedor = C.usualcred";
		strSQL += " Left Join ( Select fornecedor, Sum(isnull(perc_iss,0)) as perc_iss From fornec_trib_munic (nolock) Group By fornecedor ) as MS on MS.fornecedor = C.usualcred";
		strSQL += " Left Join favorecidos_fornecedores as D (nolock) on D.codFornecedor = C.usualcred and D.principal = 1";
		strSQL += " Left Join cpfavor as F (nolock) on F.codigo = D.codFavorecido";
		strSQL += " where C.usualcred = @p_Fornecedor";
        

        DbCommand cmd = exeSQL.Cria_Comando(strSQL);

        cmd.CommandType = CommandType.Text;

        cmd.Parameters.Add(exeSQL.Cria_Parametro("@p_Fornecedor"));
        cmd.Parameters[0].Value = fornecedor;

        // The string overload writes the query result into fornecedor itself. The parameter
        // already holds the supplier code, so reusing the variable does not change what was sent.
        exeSQL.ExecuteQuery(ref cmd, ref fornecedor);

        // Each code carries a trailing comma, so Remove drops the last character. Example:
        // "1,3,5," becomes "1,3,5", while "" returns string.Empty.
        if(!string.IsNullOrEmpty(fornecedor))
            return fornecedor.Remove(fornecedor.Length - 1);

        return string.Empty;
    }
    /// <summary>
    /// Reverse lookup from dfrecnum to the supplier code usualcred, through the string overload.
    /// The int is appended to the SQL text.
    /// </summary>
    public string RetornaCodFornecedor(int dfrecnum)
    {
        string dtb = "";

        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
        DbCommand cmd = exeSQL.Cria_Comando("Select usualcred From cpcredor (nolock) Where dfrecnum = " + dfrecnum.ToString());

        cmd.CommandType = CommandType.Text;
        try
        {
            exeSQL.ExecuteQuery(ref cmd, ref dtb);
            return dtb;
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
    public DataTable ListaProcessos_Condominio_Fornecedores(int? condominio, string fornecedor, int? idProcesso) 
    {
        DataTable dtb = new DataTable();
        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
        DbCommand cmd = exeSQL.Cria_Comando("CNDSP_CONDO_PROCESSO_FORNECEDOR");

        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] param = new DbParameter[4];
        param[0] = exeSQL.Cria_Parametro("@p_Condominio");
        param[1] = exeSQL.Cria_Parametro("@p_Fornecedor");
        param[2] = exeSQL.Cria_Parametro("@p_IpProcesso");
        param[3] = exeSQL.Cria_Parametro("@p_Sistema");

        for (int i = 0; i < param.Length; i++)
            param[i].IsNullable = true;

        param[0].Value = condominio;
        param[1].Value = fornecedor;
        param[2].Value = idProcesso;
        param[3].Value = BaseUtility.GetCodigoSistema();

        cmd.Parameters.AddRange(param);
        try
        {
            exeSQL.ExecuteQuery(ref cmd, ref dtb);
            return dtb;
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
    /// Locador counterpart, through IMVSP_LOC_PROCESSO_FORNECEDOR. It takes three parameters and
    /// sends no system code.
    /// </summary>
    public DataTable ListaProcessos_Locador_Fornecedores(int? locador, string fornecedor, int? idProcesso)
    {
        DataTable dtb = new DataTable();
        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
        DbCommand cmd = exeSQL.Cria_Comando("IMVSP_LOC_PROCESSO_FORNECEDOR");

        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] param = new DbParameter[3];
        param[0] = exeSQL.Cria_Parametro("@p_Locador");
        param[1] = exeSQL.Cria_Parametro("@p_Fornecedor");
        param[2] = exeSQL.Cria_Parametro("@p_IpProcesso");

        for (int i = 0; i < param.Length; i++)
            param[i].IsNullable = true;

        param[0].Value = locador;
        param[1].Value = fornecedor;
        param[2].Value = idProcesso;

        cmd.Parameters.AddRange(param);
        try
        {
            exeSQL.ExecuteQuery(ref cmd, ref dtb);
            return dtb;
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
    /// A lighter read than ListaDadosFornec: name, trade name, tipo_inscricao, dfrecnum and the
    /// same inscricao formatting, with no joins.
    /// </summary>
    public DataTable Lista_DadosFornecedor(string fornecedor)
    {
        DataTable dtb = new DataTable();
        string strSQL = string.Empty;

        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();

        strSQL = "select C.usualcred, C.nome, C.nome_fantasia, C.tipo_inscricao, C.dfrecnum";
        strSQL += ", Case When(C.tipo_pessoa = 'F') Then dbo.CNDSF_ZEROESQUERDA(C.inscricao,11) Else dbo.CNDSF_ZEROESQUERDA(C.inscricao,14) End as inscricao";
        strSQL += " from cpcredor as C (nolock)";
        strSQL += " where C.usualcred = @p_Fornecedor";

        DbCommand cmd = exeSQL.Cria_Comando(strSQL);

        cmd.CommandType = CommandType.Text;

        cmd.Parameters.Add(exeSQL.Cria_Parametro("@p_Fornecedor"));
        cmd.Parameters[0].Value = fornecedor;

        exeSQL.ExecuteQuery(ref cmd, ref dtb);

        return dtb;
    }
    /// <summary>
    /// Lists the product codes in glbProdutos_Fornecedores_Locacao for one supplier.
    /// </summary>
    public DataTable RetornaProdutosFornecedorLocacao(string fornecedor)
    {
        DataTable dtb = new DataTable();
        string strSQL = string.Empty;

        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();

        strSQL = "select produto";
        strSQL += " from glbProdutos_Fornecedores_Locacao (nolock)";
        strSQL += " where fornecedor = @p_Fornecedor";

        DbCommand cmd = exeSQL.Cria_Comando(strSQL);

        cmd.CommandType = CommandType.Text;

        cmd.Parameters.Add(exeSQL.Cria_Parametro("@p_Fornecedor"));
        cmd.Parameters[0].Value = fornecedor;

        exeSQL.ExecuteQuery(ref cmd, ref dtb);

        return dtb;
    }
    /// <summary>
    /// Returns every column of one supplier-product row, so the column set follows whatever the
    /// table defines.
    /// </summary>
    public DataTable RetornaDadosProdutoFornecedorLocacao(string fornecedor, string produto)
    {
        DataTable dtb = new DataTable();
        string strSQL = string.Empty;

        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();

        strSQL = "select *";
        strSQL += " from glbProdutos_Fornecedores_Locacao (nolock)";
        strSQL += " where fornecedor = @p_Fornecedor";
        strSQL += "   and produto    = @p_Produto";

        DbCommand cmd = exeSQL.Cria_Comando(strSQL);

        cmd.CommandType = CommandType.Text;

        cmd.Parameters.Add(exeSQL.Cria_Parametro("@p_Fornecedor"));
        cmd.Parameters.Add(exeSQL.Cria_Parametro("@p_Produto"));
        cmd.Parameters[0].Value = fornecedor;
        cmd.Parameters[1].Value = produto;

        exeSQL.ExecuteQuery(ref cmd, ref dtb);

        return dtb;
    }

    /// <summary>
    /// Runs the two steps in the required order. Staging the rows in sglista returns the key, and
    /// the procedure then reads that key, so both steps work on the same list.
    /// </summary>
    public void CNAE_NaturezaRendimentos(DataTable Dt)
    {
        this.CNAE_NaturezaRendimentos_Gravar(InsereSglista_NaturezaRendimentos(Dt));
    }
    /// <summary>
    /// Writes one sglista row per DataTable row in a single multi-row INSERT, all under one key
    /// from BaseUtility.ChaveLista(), and returns that key. Dt needs columns named
    /// natureza_rendimentos and cnae, the same names RetornaCnae returns.
    /// </summary>
    public int InsereSglista_NaturezaRendimentos(DataTable Dt)
    {
        System.Text.StringBuilder strSQLInsert = new System.Text.StringBuilder();
        System.Text.StringBuilder strSQLValues = new System.Text.StringBuilder();
        int chaveLista = BaseUtility.ChaveLista();

        DALTelmerix.csDALTelmerix exeSQL;
        System.Data.Common.DbCommand cmd;

        if (Dt.Rows.Count > 0)
        {
            strSQLInsert.AppendLine("Insert Into sglista ( chave, numero, aux_1) Values ");

            foreach (DataRow drow in Dt.Rows)
            {
                    // Each row starts with a comma. cnae has its quotes doubled for the SQL
                    // literal, while natureza_rendimentos is written unquoted. Example with key
                    // 57: "(57, 3, 'A')" after the first comma is removed, then ",(57, 5, 'B')".
                    strSQLValues.AppendLine(string.Format(",({0}, {1}, '{2}')", chaveLista, drow["natureza_rendimentos"], drow["cnae"].ToString().Replace("'", "''")));
            }

            // Removes the leading comma of the first row so the VALUES list is valid.
            strSQLValues.Remove(0, 1);

            strSQLInsert.AppendLine(strSQLValues.ToString());
        }

        exeSQL = new DALTelmerix.csDALTelmerix();
        cmd = exeSQL.Cria_Comando(strSQLInsert.ToString());
        cmd.CommandType = CommandType.Text;

        try
        {
            exeSQL.ExecuteNonQuery(ref cmd);
            return chaveLista;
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
    /// Calls CNDSP_CNAE_NATUREZA_RENDIMENTOS_GRAVAR with the sglista key, so the rows staged under
    /// that key must already exist. A plain Exception is rethrown here as GoExceptionOperacional.
    /// </summary>
    public void CNAE_NaturezaRendimentos_Gravar(int chave)
    {
        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
        DbCommand cmd = exeSQL.Cria_Comando("CNDSP_CNAE_NATUREZA_RENDIMENTOS_GRAVAR");

        cmd.CommandType = CommandType.StoredProcedure;

        DataTable dtb = new DataTable();

        DbParameter[] param = new DbParameter[1];
        param[0] = exeSQL.Cria_Parametro("@p_Chave");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        param[0].Value = chave;
        
        cmd.Parameters.AddRange(param);
        try
        {
            exeSQL.ExecuteNonQuery(ref cmd);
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
            throw new GoExceptionOperacional(ex.Message);
        }
        finally
        {
            // dtb is never filled in this method. It and the command are disposed in finally.
            dtb.Dispose();
            cmd.Dispose();
            exeSQL = null;
        }

    }
    /// <summary>
    /// Lists each cnae in Fornec_Trib_Fed that still has no natureza_rendimentos, with its
    /// sub_denominacao. A null cnae is mapped to '0000-0/00' and excluded along with that code. The
    /// isnull on natureza_rendimentos always yields 0, because the filter keeps only nulls.
    /// Grouping gives one row per cnae and denomination, sorted by cnae, and the inner join drops
    /// codes missing from atividadesEconomicas.
    /// </summary>
    public DataTable RetornaCnae()
    {
        DataTable dtb = new DataTable();
        DALTelmerix.csDALTelmerix exeSQL = new DALTelmerix.csDALTelmerix();
        DbCommand cmd = exeSQL.Cria_Comando(@"Select cnae, a.sub_denominacao, isnull(natureza_rendimentos, 0) as natureza_rendimentos
                                                    From Fornec_Trib_Fed as f
                                                    Inner join atividadesEconomicas as a on a.subclasse = f.cnae
                                                    Where isnull(f.cnae, '0000-0/00') <> '0000-0/00'
                                                    and f.natureza_rendimentos is null
                                                    Group by f.cnae, f.natureza_rendimentos, a.sub_denominacao
                                                    Order by f.cnae asc");

        cmd.CommandType = CommandType.Text;
        try
        {
            exeSQL.ExecuteQuery(ref cmd, ref dtb);
            return dtb;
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

}
