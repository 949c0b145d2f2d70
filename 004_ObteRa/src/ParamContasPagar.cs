/*
 * Loads, saves and deletes accounts-payable settings, kept as string key/value pairs, through
 * ParamSistema. It also lists and updates approval rows for the current user through two stored
 * procedures. The constructor fills four dictionaries with every known key and a default value:
 * prm is handled under code 0, while prmCnd, prmGer and prmImv are handled under a code the caller
 * gives. A load overwrites only keys already present, so if nothing was loaded the constructor
 * defaults are what a save passes on. Every public method other than the constructors rethrows
 * GoException and GoExceptionOperacional as new exceptions of the same type, and anything else as
 * plain Exception, keeping only the message.
 */
using System;
using DALTelmerix;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Web.Security;
using SyvaVia;

public class ParamContasPagar
{
    #region Variáveis

    /// <summary>
    ///  Condomínio / Imóveis / Gerencial
    /// </summary>
    public Dictionary<string, string> prm;
    /// <summary>
    /// These scope dictionaries share some key names with prm but are separate instances, so a
    /// value loaded into prmCnd does not appear in prm, and the reverse is also true.
    /// </summary>
    public Dictionary<string, string> prmCnd;
    public Dictionary<string, string> prmGer;
    public Dictionary<string, string> prmImv;

    /// <summary>
    /// Handed to every ParamSistema this class creates. It is public, so a caller can replace it
    /// after construction. The two approval methods build their data access without it.
    /// </summary>
    public string _StringConexao = string.Empty;

    #endregion

    #region Construtores
    /// <summary>
    /// Builds the dictionaries first and only then takes the connection string from BaseUtility, so
    /// every key exists before any load or save can run.
    /// </summary>
    public ParamContasPagar()
    {
        Inicializa_Parametros();

        _StringConexao = BaseUtility.Retorna_StringConexao();
    }
    /// <summary>
    /// Same setup, but the caller supplies the connection string.
    /// </summary>
    public ParamContasPagar(string StringConexao)
    {
        Inicializa_Parametros();

        _StringConexao = StringConexao;
    }

    #endregion
    #region Métodos

    /// <summary>
    /// Concentrar todas as chaves necessárias
    /// </summary>
    private void Inicializa_Parametros()
    {
        // Every key a load can fill must be created here, because ListarParametros skips rows
        // whose key is absent. Flags are stored through bool.ToString() as "False" or "True", an
        // empty string stands for no value, and the GLB_DUPL day counts start at "0".
        prm = new Dictionary<string, string>();

        prm["GLB_ContaCaixa"] = "";
        prm["GLB_ProvisaCheque"] = "";
        prm["GLB_ImpEnd"] = false.ToString();
        prm["GLB_VrLimRetencao"] = "";
        prm["GLB_ValorTed"] = "";
        prm["GLB_Consol5"] = false.ToString();
        prm["GLB_Consol6"] = false.ToString();
        prm["GLB_Consol7"] = false.ToString();
        prm["GLB_Consol8"] = false.ToString();
        prm["GLB_ConsolP"] = false.ToString();
        prm["GLB_ConsolQ"] = false.ToString();
        prm["CND_ConfDocPagar"] = false.ToString();
        prm["CND_ConfDocContabil"] = false.ToString();
        prm["CND_DiaINSS"] = "";
        prm["CND_DiaIRRF"] = "";
        prm["CND_DiaCSLL_2Quinzena"] = "";
        prm["CND_TipoVenctoIrrf"] = "";
        prm["GLB_VenctoIgualFatoGerador"] = false.ToString();
        prm["CND_PagamentoISSQN"] = "";
        prm["CND_PagamentoINSS"] = "";
        prm["CND_PagamentoIRRF"] = "";
        prm["CND_PagamentoCSLL"] = "";
        prm["IMV_PagamentoISSQN"] = "";
        prm["IMV_PagamentoINSS"] = "";
        prm["IMV_PagamentoIRRF"] = "";
        prm["IMV_PagamentoCSLL"] = "";
        prm["GER_PagamentoISSQN"] = "";
        prm["GER_PagamentoINSS"] = "";
        prm["GER_PagamentoIRRF"] = "";
        prm["GER_PagamentoCSLL"] = "";
        prm["CND_FornecedorISSQN"] = "";
        prm["CND_FornecedorINSS"] = "";
        prm["CND_FornecedorIRRF"] = "";
        prm["CND_FornecedorCSLL"] = "";
        prm["GLB_DCTFWeb"] = false.ToString();
        prm["GLB_IRRFDCTFWeb"] = false.ToString();
        prm["GLB_CSLLDCTFWeb"] = false.ToString();
        prm["GLB_GravAutoDCTFWeb"] = false.ToString();
        // The GLB_DUPL_ flags are the only entries that start as "True"; every other flag here
        // starts as "False".
        prm["GLB_DUPL_CONDOMINIO"] = true.ToString();
        prm["GLB_DUPL_BLOCO"] = true.ToString();
        prm["GLB_DUPL_FORNECEDOR"] = true.ToString();
        prm["GLB_DUPL_VENCTO_DIAS"] = "0";
        prm["GLB_DUPL_EMPRESA"] = true.ToString();
        prm["GLB_DUPL_FORNEC_GER"] = true.ToString();
        prm["GLB_DUPL_VENCTO_DIAS_GER"] = "0";
        prm["CND_LegendaISS"] = "";
        prm["CND_LegendaINSS"] = "";
        prm["CND_LegendaIRRF"] = "";
        prm["CND_LegendaCSLL"] = "";
        prm["CND_LegendaNF"] = "";
        prm["CND_HistSelecao"] = "";
        prm["GLB_DUPL_IMOVEL"] = true.ToString();
        prm["GLB_DUPL_FORNECEDOR_IMV"] = true.ToString();
        prm["GLB_DUPL_VENCTO_DIAS_IMV"] = "0";
        // The Dictionary indexer replaces an existing entry instead of throwing, so setting these
        // IMV keys again still leaves one entry each, with the same empty default.
        prm["IMV_PagamentoISSQN"] = "";
        prm["IMV_PagamentoINSS"] = "";
        prm["IMV_PagamentoIRRF"] = "";
        prm["IMV_PagamentoCSLL"] = "";
        prm["IMV_ContaISSQN"] = "";
        prm["IMV_ContaINSS"] = "";
        prm["IMV_ContaIRRF"] = "";
        prm["IMV_ContaCSLL"] = "";
        prm["GLB_contr_saldo"] = false.ToString();
        prm["GLB_vr_lim_pagto"] = "";
        prm["GLB_saldo_eletro"] = "";
        prm["GLB_CatalogoBaixa"] = false.ToString();
        prm["GLB_RetencaoImposto"] = false.ToString();
        prm["CND_PagamentoINSSDCTFWeb"] = "";
        prm["CND_PagamentoIRRFDCTFWeb"] = "";
        prm["CND_PagamentoCSLLDCTFWeb"] = "";
        prm["IMV_PagamentoINSSDCTFWeb"] = "";
        prm["IMV_PagamentoIRRFDCTFWeb"] = "";
        prm["IMV_PagamentoCSLLDCTFWeb"] = "";
        prm["GER_PagamentoINSSDCTFWeb"] = "";
        prm["GER_PagamentoIRRFDCTFWeb"] = "";
        prm["GER_PagamentoCSLLDCTFWeb"] = "";
        prm["GLB_Vr_Arredonda_DCTFWeb"] = "";
        prm["GLB_Vr_Arredonda_ISS"] = "";
        prm["GLB_GravCatalogoFichaPagto"] = false.ToString();
        prm["GLB_ContaContabilReceita"] = false.ToString();
        prm["GLB_req_aut_lcto_folha"] = false.ToString();

        // CONDOMINIO
        prmCnd = new Dictionary<string, string>();
        // CND_FornecedorCondoISSQN exists only in this dictionary, while prm holds
        // CND_FornecedorISSQN instead, so each dictionary is read and saved with its own key set.
        prmCnd["CND_PagamentoISSQN"] = "";
        prmCnd["CND_PagamentoINSS"] = "";
        prmCnd["CND_PagamentoIRRF"] = "";
        prmCnd["CND_PagamentoCSLL"] = "";
        prmCnd["CND_FornecedorCondoISSQN"] = "";
        prmCnd["CND_PagamentoINSSDCTFWeb"] = "";
        prmCnd["CND_PagamentoIRRFDCTFWeb"] = "";
        prmCnd["CND_PagamentoCSLLDCTFWeb"] = "";

        // GERENCIAL
        prmGer = new Dictionary<string, string>();
        prmGer["GER_PagamentoISSQN"] = "";
        prmGer["GER_PagamentoINSS"] = "";
        prmGer["GER_PagamentoIRRF"] = "";
        prmGer["GER_PagamentoCSLL"] = "";
        prmGer["GER_PagamentoINSSDCTFWeb"] = "";
        prmGer["GER_PagamentoIRRFDCTFWeb"] = "";
        prmGer["GER_PagamentoCSLLDCTFWeb"] = "";

        // IMOVEIS
        prmImv = new Dictionary<string, string>();
        prmImv["IMV_PagamentoISSQN"] = "";
        prmImv["IMV_PagamentoINSS"] = "";
        prmImv["IMV_PagamentoIRRF"] = "";
        prmImv["IMV_PagamentoCSLL"] = "";
        // IMV_FornecedorImovISSQN likewise exists only in prmImv.
        prmImv["IMV_FornecedorImovISSQN"] = "";
        prmImv["IMV_PagamentoINSSDCTFWeb"] = "";
        prmImv["IMV_PagamentoIRRFDCTFWeb"] = "";
        prmImv["IMV_PagamentoCSLLDCTFWeb"] = "";
    }

    /// <summary>
    /// Atualiza as variáveis locais de acordo com o valor encontrado na tabela Parametro_Sistema
    /// </summary>
    public void ListarParametros(int codigo, ref Dictionary<string, string> pr)
    {
        // This empty table is replaced by the one ListaValoresParametros returns, and it is that
        // returned table that the finally block disposes.
        DataTable objTab = new DataTable();

        ParamSistema objParam = new ParamSistema(_StringConexao);

        string s_Chave = string.Empty;

        try
        {
            // Passes the dictionary itself together with codigo and the fixed 50 that every
            // ParamSistema call in this class also uses. The rows read back must have a chave
            // column and a valor column.
            objTab = objParam.ListaValoresParametros(codigo, pr, 50);

            foreach (DataRow row in objTab.Rows)
            {
                s_Chave = row["chave"].ToString();

                // Copies a value only when it is not NULL and its key is already in the
                // dictionary. Unknown keys are ignored and a NULL value keeps the default.
                // Example: a row with chave GLB_ImpEnd and valor True sets pr["GLB_ImpEnd"] to
                // "True", while a row with chave XYZ changes nothing.
                if (!Convert.IsDBNull(row["valor"]) && pr.ContainsKey(s_Chave))
                {
                    // Writes into the dictionary instance the caller passed. For the wrappers
                    // below this is one of the fields, so the loaded values become visible through
                    // prm, prmCnd, prmGer or prmImv.
                    pr[s_Chave] = row["valor"].ToString();
                }
            }
        }
        catch (GoException ex)
        {
            // Each catch builds a new exception of the matching type from the message alone, so
            // the original stack trace and inner exception are not passed on. Exceptions of any
            // other type reach the caller as plain Exception.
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
            // Runs on success and on failure alike. The table is disposed only after its values
            // have been copied into the dictionary, so nothing left behind depends on it.
            objParam = null;
            objTab.Dispose();
        }
    }

    /// <summary>
    /// Buscar uma linha da Parametro_Sistema
    /// </summary>
    public void ListarParametros()
    {
        try
        {
            // Code 0 is also the code GravarParametros and ExcluirParametros use for prm, so
            // loads, saves and deletes of this set all point at the same records.
            ListarParametros(0, ref prm);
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

    public void ListarParametrosCND(int codigo)
    {
        try
        {
            // Loads prmCnd under codigo. GravarParametrosCnd and ExcluirParametrosCnd take their
            // own codigo, and nothing in this class ties the two values together.
            ListarParametros(codigo, ref prmCnd);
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

    public void ListarParametrosGER(int codigo)
    {
        try
        {
            // Same pattern for prmGer, under the given codigo.
            ListarParametros(codigo, ref prmGer);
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

    public void ListarParametrosIMV(int codigo)
    {
        try
        {
            // Same pattern for prmImv, under the given codigo.
            ListarParametros(codigo, ref prmImv);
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

    public DataSet ListarCondominiosAprovacao()
    {
        DataSet objSet = new DataSet();

        // Created with no arguments, so _StringConexao plays no part in this call.
        csDALTelmerix objDal = new csDALTelmerix();

        DbCommand objCmd = objDal.Cria_Comando("CNDSP_PARAM_CONTAS_APROV_LISTA");

        objCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] objParam = new DbParameter[1];

        objParam[0] = objDal.Cria_Parametro("@p_Username");
        // Marked nullable because administrators leave it without a value, while every other user
        // sends their own name.
        objParam[0].IsNullable = true;

        if (!BaseUtility.GetUsuarioAdministrador())
        {
            // Membership.GetUser() with no arguments returns the current authenticated user, so a
            // call from a non-administrator needs a logged-in session.
            objParam[0].Value = Membership.GetUser().UserName;
        }

        objCmd.Parameters.AddRange(objParam);

        try
        {
            // The result is loaded into objSet under the name "tables" and returned as it is.
            objDal.ExecuteQuery(ref objCmd, ref objSet, "tables");

            return objSet;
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
    /// Método que inclui ou altera uma linha na Parametro_Sistema
    /// </summary>
    public void GravarParametros()
    {
        // Primeiro verifica se o registro existe, caso exista faz um UPDATE, senão, faz um INSERT
        ParamSistema objDal = new ParamSistema(_StringConexao);

        try
        {
            // The "U" operation passes every key in prm, so any key not loaded beforehand goes out
            // with its constructor default.
            objDal.GravaParametros("U", 0, prm, 50);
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

    public void GravarParametrosCnd(int codigo)
    {
        // Primeiro verifica se o registro existe, caso exista faz um UPDATE, senão, faz um INSERT
        ParamSistema objDal = new ParamSistema(_StringConexao);

        try
        {
            // Same "U" operation, with prmCnd and the caller's codigo in place of prm and 0.
            objDal.GravaParametros("U", codigo, prmCnd, 50);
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

    public void GravarParametrosGer(int codigo)
    {
        // Primeiro verifica se o registro existe, caso exista faz um UPDATE, senão, faz um INSERT
        ParamSistema objDal = new ParamSistema(_StringConexao);

        try
        {
            // Same "U" operation for prmGer under codigo.
            objDal.GravaParametros("U", codigo, prmGer, 50);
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

    public void GravarParametrosImv(int codigo)
    {
        // Primeiro verifica se o registro existe, caso exista faz um UPDATE, senão, faz um INSERT
        ParamSistema objDal = new ParamSistema(_StringConexao);

        try
        {
            // Same "U" operation for prmImv under codigo.
            objDal.GravaParametros("U", codigo, prmImv, 50);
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
    /// Método que deleta uma linha da Parametro_Sistema
    /// </summary>
    public void ExcluirParametros()
    {
        ParamSistema objDal = new ParamSistema(_StringConexao);

        try
        {
            // Runs the "D" operation for code 0, still passing the whole prm dictionary.
            objDal.GravaParametros("D", 0, prm, 50);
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

    public void ExcluirParametrosCnd(int codigo)
    {
        ParamSistema objDal = new ParamSistema(_StringConexao);

        try
        {
            // Runs the "D" operation with prmCnd under the caller's codigo.
            objDal.GravaParametros("D", codigo, prmCnd, 50);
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

    public void ExcluirParametrosGer(int codigo)
    {
        ParamSistema objDal = new ParamSistema(_StringConexao);

        try
        {
            // Runs the "D" operation with prmGer under codigo.
            objDal.GravaParametros("D", codigo, prmGer, 50);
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

    public void ExcluirParametrosImv(int codigo)
    {
        ParamSistema objDal = new ParamSistema(_StringConexao);

        try
        {
            // Runs the "D" operation with prmImv under codigo.
            objDal.GravaParametros("D", codigo, prmImv, 50);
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

    public void GravarCondominiosAprovacao(int chave)
    {
        // Like the approval listing, this is built without _StringConexao.
        csDALTelmerix objDal = new csDALTelmerix();

        DbCommand objCmd = objDal.Cria_Comando("CNDSP_PARAM_CONTAS_APROV_OPERACAO");

        objCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] objParam = new DbParameter[2];

        objParam[0] = objDal.Cria_Parametro("@p_Chave");
        objParam[1] = objDal.Cria_Parametro("@p_Username");
        objParam[1].IsNullable = true;

        // chave is always sent; the username is added only for non-administrators, the same rule
        // ListarCondominiosAprovacao applies.
        objParam[0].Value = chave;

        if (!BaseUtility.GetUsuarioAdministrador())
        {
            objParam[1].Value = Membership.GetUser().UserName;
        }

        objCmd.Parameters.AddRange(objParam);

        try
        {
            // Nothing is read back; a failure can surface only through the catch chain below.
            objDal.ExecuteNonQuery(ref objCmd);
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
    #endregion
}
