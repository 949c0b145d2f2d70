/*
 * Reads and writes alert data: alert types in AlertaProcesso, alert records in
 * AlertaProcessoDetalhe and per-user rows in AlertaProcessoUsuario, all through DALTelmerix
 * commands. ListarAlertas resolves the user from Membership or from an argument. For paged or push
 * lists it then runs TratarAlertas, which rewrites each description as HTML with a popup link and,
 * for some keys, wraps it in an image template. PegaAvisos asks PegaDataUltimoAviso for a start
 * date, fetches flat records from a web service and stores each one through GravarAvisos. No
 * fields are kept, so calls share only the database and the current HTTP context.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Mail;
using System.Web;
using System.Web.Security;

/// <summary>
/// Most methods repeat one shape: build a fresh DAL object and command, fill the parameters, run
/// the command and rewrap any failure. Several stored procedure names are prefixed with
/// BaseUtility.GetSiglaSistema(), so which procedure is reached depends on the sigla that call
/// returns.
/// </summary>
public class Alertas
{
    public Alertas()
    {
    }

    /// <summary>
    /// Returns every alert type row of the running system except ids 12 and 13, with all columns,
    /// in whatever order the database yields.
    /// </summary>
    public DataTable ListarTiposAlertas()
    {
        DataTable oDt = new DataTable();
        DALTelmerix.csDALTelmerix oDAL = new DALTelmerix.csDALTelmerix();
        // The system code is an int turned into text, so it is concatenated as a bare number; only
        // the chave and id filters in the other overloads go through parameters.
        DbCommand oCmd = oDAL.Cria_Comando("Select * From AlertaProcesso Where id not in (12,13) and sistema = " + BaseUtility.GetCodigoSistema().ToString());
        oCmd.CommandType = CommandType.Text;

        try
        {
            oDAL.ExecuteQuery(ref oCmd, ref oDt);

            return oDt;
        }
        catch (GoException oErro)
        {
            // Each catch throws a new exception of the same type built from the message alone.
            // Callers can still tell GoException from GoExceptionOperacional, but they get neither
            // the inner exception nor the original stack trace.
            throw new GoException(oErro.Message);
        }
        catch (GoExceptionOperacional oErroOper)
        {
            throw new GoExceptionOperacional(oErroOper.Message);
        }
        catch (System.Exception oExceAlert)
        {
            throw new System.Exception(oExceAlert.Message);
        }
    }

    /// <summary>
    /// Looks up a single type by id. Unlike the other two overloads it neither filters by the
    /// running system nor excludes ids 12 and 13, so any id in the table can come back; an unknown
    /// id yields an empty table.
    /// </summary>
    public DataTable ListarTiposAlertas(int ID)
    {
        DataTable oDt = new DataTable();
        DALTelmerix.csDALTelmerix oDAL = new DALTelmerix.csDALTelmerix();
        DbCommand oCmd = oDAL.Cria_Comando("Select * From AlertaProcesso Where " +
            " id = @p_id");
        oCmd.CommandType = CommandType.Text;

        DbParameter[] Parametros = new DbParameter[1];
        Parametros[0] = oDAL.Cria_Parametro("@p_id", ID);
        Parametros[0].IsNullable = true;

        oCmd.Parameters.AddRange(Parametros);

        try
        {
            oDAL.ExecuteQuery(ref oCmd, ref oDt);

            return oDt;
        }
        catch (GoException oErro)
        {
            throw new GoException(oErro.Message);
        }
        catch (GoExceptionOperacional oErroOper)
        {
            throw new GoExceptionOperacional(oErroOper.Message);
        }
        catch (System.Exception oExceAlert)
        {
            throw new System.Exception(oExceAlert.Message);
        }
    }

    /// <summary>
    /// Uses the same filter as the parameterless overload plus an exact match on chave, passed as a
    /// parameter. A key of another system, or one belonging to ids 12 or 13, gives an empty table.
    /// </summary>
    public DataTable ListarTiposAlertas(string chave)
    {
        DataTable oDt = new DataTable();
        DALTelmerix.csDALTelmerix oDAL = new DALTelmerix.csDALTelmerix();
        DbCommand oCmd = oDAL.Cria_Comando("Select * From AlertaProcesso Where id not in (12,13) and sistema = " + BaseUtility.GetCodigoSistema().ToString()
            + " and chave =@p_chave ");
        oCmd.CommandType = CommandType.Text;

        DbParameter[] Parametros = new DbParameter[1];
        Parametros[0] = oDAL.Cria_Parametro("@p_chave", chave);
        Parametros[0].IsNullable = true;

        oCmd.Parameters.AddRange(Parametros);

        try
        {
            oDAL.ExecuteQuery(ref oCmd, ref oDt);

            return oDt;
        }
        catch (GoException oErro)
        {
            throw new GoException(oErro.Message);
        }
        catch (GoExceptionOperacional oErroOper)
        {
            throw new GoExceptionOperacional(oErroOper.Message);
        }
        catch (System.Exception oExceAlert)
        {
            throw new System.Exception(oExceAlert.Message);
        }
    }

    /// <summary>
    /// Returns the running system's alert types, except ids 12 and 13, for which the given user has
    /// no row yet in AlertaProcessoParam.
    /// </summary>
    public DataTable ListarTiposAlertasDisponiveis(string usuario)
    {
        DataTable oDt = new DataTable();
        DALTelmerix.csDALTelmerix oDAL = new DALTelmerix.csDALTelmerix();
        // The LEFT JOIN together with "p.usuario is null" keeps only the types that have no
        // matching parameter row. Keys and user names are trimmed on both sides, so "ABC " and
        // "ABC" count as the same value.
        DbCommand oCmd = oDAL.Cria_Comando("Select a.* From AlertaProcesso as a Left Join AlertaProcessoParam as p on rtrim(ltrim(a.chave)) = rtrim(ltrim(p.chave)) and rtrim(ltrim(p.usuario)) = @p_usuario Where a.sistema = " + BaseUtility.GetCodigoSistema().ToString()
            + " and p.usuario is null and a.id not in (12, 13)");

        DbParameter[] Parametros = new DbParameter[1];
        // Trim is called on usuario directly, so a null user raises NullReferenceException before
        // any query runs.
        Parametros[0] = oDAL.Cria_Parametro("@p_usuario", usuario.Trim());
        Parametros[0].IsNullable = true;

        oCmd.Parameters.AddRange(Parametros);

        oCmd.CommandType = CommandType.Text;

        try
        {
            oDAL.ExecuteQuery(ref oCmd, ref oDt);

            return oDt;
        }
        catch (GoException oErro)
        {
            throw new GoException(oErro.Message);
        }
        catch (GoExceptionOperacional oErroOper)
        {
            throw new GoExceptionOperacional(oErroOper.Message);
        }
        catch (System.Exception oExceTAo)
        {
            throw new System.Exception(oExceTAo.Message);
        }
    }

    /// <summary>
    /// Saves one alert type's settings through GLBSP_TIPO_ALERTA_OPERACAO, passing the six values
    /// under the parameter names listed below.
    /// </summary>
    public void TiposAlertasOperacao(int id, bool pode_marcar, bool condos_acesso, bool marcar_auto, int? qtde_dias, int criterio)
    {
        DALTelmerix.csDALTelmerix oDAL = new DALTelmerix.csDALTelmerix();
        DbCommand oCmd = oDAL.Cria_Comando("GLBSP_TIPO_ALERTA_OPERACAO");
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] Parametros = new DbParameter[6];
        Parametros[0] = oDAL.Cria_Parametro("@p_ID");
        Parametros[1] = oDAL.Cria_Parametro("@p_Pode_Marcar");
        Parametros[2] = oDAL.Cria_Parametro("@p_Condos_Acesso");
        Parametros[3] = oDAL.Cria_Parametro("@p_Marcar_Auto");
        Parametros[4] = oDAL.Cria_Parametro("@p_Qtde_Dias");
        Parametros[5] = oDAL.Cria_Parametro("@p_Criterio");
        // Every parameter is marked nullable so that a null qtde_dias can be sent; the other five
        // arguments are non-nullable value types.
        for (int i = 0; i < Parametros.Length; i++)
        {
            Parametros[i].IsNullable = true;
        }

        Parametros[0].Value = id;
        Parametros[1].Value = pode_marcar;
        Parametros[2].Value = condos_acesso;
        Parametros[3].Value = marcar_auto;
        Parametros[4].Value = qtde_dias;
        Parametros[5].Value = criterio;

        // Label handed to the log settings: system code 90 uses the IMV prefix and every other
        // code uses CND.
        string sigla = "CND@ParamAlertas";
        if (BaseUtility.GetCodigoSistema() == 90)
        {
            sigla = "IMV@ParamAlertas";
        }

        oCmd.Parameters.AddRange(Parametros);

        try
        {
            DALTelmerix.ParamLog[] oParamLog = new DALTelmerix.ParamLog[1];
            // Log settings are attached to the DAL before ExecuteNonQuery runs. They name the
            // table AlertaProcesso and an "id = {0}" filter template. Their column list shows the
            // bit flags as Sim or Não, and shows criterio 0 as Vencimento and any other value as
            // Emissão do alerta.
            oParamLog[0] = new DALTelmerix.ParamLog("AlertaProcesso",
                    "id = {0}",
                    "descricao, Case When pode_marcar = 1 Then 'Sim' Else 'Não' End as pode_marcar, Case When condos_acesso = 1 Then 'Sim' Else 'Não' End as condos_acesso, Case When marcar_auto = 1 Then 'Sim' Else 'Não' End as marcar_auto, qtde_dias, Case When ( criterio = 0 ) Then 'Vencimento' Else 'Emissão do alerta' End as criterio",
                    sigla);

            oDAL.ParamLog = oParamLog;
            oDAL.ExecuteNonQuery(ref oCmd);
        }
        catch (GoException oErro)
        {
            throw new GoException(oErro.Message);
        }
        catch (GoExceptionOperacional oErroOper)
        {
            throw new GoExceptionOperacional(oErroOper.Message);
        }
        catch (System.Exception oExceTAo)
        {
            throw new System.Exception(oExceTAo.Message);
        }
        finally
        {
            // Clearing the references in finally happens on success and on every rethrown
            // exception; setting them to null does not dispose either object.
            oCmd = null;
            oDAL = null;
        }
    }

    /// <summary>
    /// Lists alerts for one user through the system's SP_ALERTAPROCESSO_LISTA procedure. ultimoID,
    /// nroLinhas and DataInicial are passed as given, nulls included. propaganda 0 lists ordinary
    /// alerts, while ListarPropagandas passes 1 or 2.
    /// </summary>
    public DataTable ListarAlertas(int? ultimoID, int? nroLinhas, DateTime? DataInicial, bool somentePush, int propaganda = 0, string usuario = null)
    {
        DataTable oDt = new DataTable();
        DALTelmerix.csDALTelmerix oDAL = new DALTelmerix.csDALTelmerix();
        // For a system whose sigla is XYZ, the procedure called is XYZSP_ALERTAPROCESSO_LISTA.
        DbCommand oCmd = oDAL.Cria_Comando(BaseUtility.GetSiglaSistema() + "SP_ALERTAPROCESSO_LISTA");
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] Parametros = new DbParameter[7];
        Parametros[0] = oDAL.Cria_Parametro("@p_usuario");
        Parametros[1] = oDAL.Cria_Parametro("@p_username");
        Parametros[2] = oDAL.Cria_Parametro("@p_DataInicial");
        Parametros[3] = oDAL.Cria_Parametro("@p_UltimoId");
        Parametros[4] = oDAL.Cria_Parametro("@p_NroLinhas");
        Parametros[5] = oDAL.Cria_Parametro("@p_SomentePush");
        Parametros[6] = oDAL.Cria_Parametro("@p_Propaganda");
        for (int i = 0; i < Parametros.Length; i++)
        {
            Parametros[i].IsNullable = true;
        }

        // propaganda 2 sends an empty user, so the query is not tied to any login, and @p_username
        // stays unset.
        if (propaganda == 2)
        {
            Parametros[0].Value = string.Empty;
        }
        else if (string.IsNullOrWhiteSpace(usuario))
        {
            // With no explicit user, the logged-in Membership user is used. @p_username is filled
            // only for non-administrators, so an administrator's call leaves it null.
            if (Membership.GetUser() != null)
            {
                Parametros[0].Value = Membership.GetUser().UserName;
                if (!BaseUtility.GetUsuarioAdministrador())
                {
                    Parametros[1].Value = Membership.GetUser().UserName;
                }
            }
            else
            {
                // When nobody is logged in, the session is signed out and a redirect to the login
                // page is issued. The still-empty table is then returned without querying.
                FormsAuthentication.SignOut();
                FormsAuthentication.RedirectToLoginPage();
                return oDt;
            }
        }
        else if (!string.IsNullOrWhiteSpace(usuario))
        {
            // An explicit user name is used as given, and its administrator rights are checked by
            // that name rather than from the current login.
            Parametros[0].Value = usuario;
            if (!BaseUtility.GetUsuarioAdministrador(usuario))
            {
                Parametros[1].Value = usuario;
            }
        }

        Parametros[2].Value = DataInicial;
        Parametros[3].Value = ultimoID;
        Parametros[4].Value = nroLinhas;
        Parametros[5].Value = somentePush;
        Parametros[6].Value = propaganda;
        oCmd.Parameters.AddRange(Parametros);

        try
        {
            oDAL.ExecuteQuery(ref oCmd, ref oDt);

            // Only ordinary alerts (propaganda 0) are rewritten, and only when they have a
            // positive row count or are a push-only listing. For example, nroLinhas 10 with push
            // false is rewritten. nroLinhas null with push false, as QuantidadeAvisos sends,
            // returns the rows untouched, and a propaganda list is never rewritten.
            if (((nroLinhas ?? 0) > 0 || somentePush) && propaganda == 0)
            {
                TratarAlertas(oDt);
            }

            return oDt;
        }
        catch (GoException oErro)
        {
            throw new GoException(oErro.Message);
        }
        catch (GoExceptionOperacional oErroOper)
        {
            throw new GoExceptionOperacional(oErroOper.Message);
        }
        catch (System.Exception oExceAlert)
        {
            throw new System.Exception(oExceAlert.Message);
        }
    }

    /// <summary>
    /// Passes both arguments straight to Cotar_Seguro on a new quotation object and returns its
    /// string unchanged; the only thing added here is the exception rewrapping.
    /// </summary>
    public string PJBankCotacao(int condominio, int id_seguro)
    {
        try
        {
            CotacaoSeguroPJBank _cotacao = new CotacaoSeguroPJBank();
            return _cotacao.Cotar_Seguro(condominio, id_seguro);
        }
        catch (GoException oErro)
        {
            throw new GoException(oErro.Message);
        }
        catch (GoExceptionOperacional oErroOper)
        {
            throw new GoExceptionOperacional(oErroOper.Message);
        }
        catch (System.Exception oExceAlert)
        {
            throw new System.Exception(oExceAlert.Message);
        }
    }

    /// <summary>
    /// Rewrites the descricao column of each row in place. A row whose descricao contains
    /// "&lt;a&gt;" gets a link that opens a popup on the page matching the row's chave. Rows whose
    /// keys are in the image lists get their text wrapped in the modelo_alerta template, with a
    /// title, a tooltip and a per-key image.
    /// </summary>
    private void TratarAlertas(DataTable oDt)
    {
        try
        {
            if (oDt == null) { return; }

            string corpo_email = string.Empty;
            string descricao = string.Empty;
            // Trailing slashes are dropped so that page paths, which start with a slash, can be
            // appended directly. For an application at the site root the path "/" becomes empty.
            string applicationpath = HttpContext.Current.Request.ApplicationPath.TrimEnd('/');
            int codigo_sistema = BaseUtility.GetCodigoSistema();

            #region -- Funcionalidades que possuem imagensm --
            // Keys whose alerts are shown inside the image template. Only system codes 85 and 90
            // add any, so for every other system both lists stay empty.
            List<string> siglas_usam_imagens = new List<string>();
            switch (codigo_sistema)
            {
                case 90:
                    siglas_usam_imagens.AddRange(
                        new List<string>()
                        {
                            "VENCIMENTO_SEGURO_INCENDIO",
                            "CONTRATO_VENCIMENTO", "CONTRATO_PROX_REAJUSTE", "VENCIMENTO_GARANTIA_LOCATICIA",
                            "RESPONSAVEL_PRONTUARIO_LOCADOR", "RESPONSAVEL_PRONTUARIO_IMOVEL", "RESPONSAVEL_PRONTUARIO_CONTRATO", "RESPONSAVEL_PRONTUARIO_CONTRATO_JUR"
                        }
                    );
                    break;

                case 85:
                    siglas_usam_imagens.AddRange(
                        new List<string>() {
                            "SEGUROS",
                            "CONTRATOS",
                            "MANDATO_CORPO_DIR",
                            "ANIVERSARIO_CORPO_DIR",
                            "CERTIF_DIGITAL",
                            "ALTERACAO_CADASTRAL",
                            "RATEIO_SOLICITACAO",
                            "RATEIO_PROCESSAMENTO",
                            "RATEIO_ENVIO",
                            "AVCB",
                            "FATURAS_MENSAIS",
                            "RECEBIMENTO_CONTAS_PAGAR",
                            "RECEBIMENTO_CONTAS_PAGAR_AUT",
                            "ATENDIMENTO_COBRANCA",
                            "APROVACAO",
                            "CONTRATOS_PROXIMO_REAJUSTE",
                            "RESPONSAVEL_PRONTUARIO_CND",
                            "RESPONSAVEL_PRONTUARIO_UND", }
                    );
                    break;
            }

            #endregion

            #region -- Funcionalidades com imagem de e-mail --
            // Holds exactly the same keys per system as the list above, so every row that reaches
            // the image branch further down has just reloaded the template for itself.
            List<string> siglas_com_logomarca = new List<string>();
            switch (codigo_sistema)
            {
                case 85:
                    siglas_com_logomarca.AddRange(
                        new List<string>()
                        {
                            "SEGUROS", "CONTRATOS", "MANDATO_CORPO_DIR", "ANIVERSARIO_CORPO_DIR", "CERTIF_DIGITAL", "ALTERACAO_CADASTRAL", "RATEIO_SOLICITACAO", "RATEIO_PROCESSAMENTO", "RATEIO_ENVIO", "AVCB", "FATURAS_MENSAIS", "RECEBIMENTO_CONTAS_PAGAR", "RECEBIMENTO_CONTAS_PAGAR_AUT", "ATENDIMENTO_COBRANCA", "APROVACAO", "CONTRATOS_PROXIMO_REAJUSTE", "RESPONSAVEL_PRONTUARIO_CND", "RESPONSAVEL_PRONTUARIO_UND"
                        }
                    );
                    break;

                case 90:
                    siglas_com_logomarca.AddRange(
                        new List<string>()
                        {
                            "VENCIMENTO_SEGURO_INCENDIO", "CONTRATO_VENCIMENTO", "CONTRATO_PROX_REAJUSTE", "VENCIMENTO_GARANTIA_LOCATICIA",
                            "RESPONSAVEL_PRONTUARIO_LOCADOR", "RESPONSAVEL_PRONTUARIO_IMOVEL", "RESPONSAVEL_PRONTUARIO_CONTRATO", "RESPONSAVEL_PRONTUARIO_CONTRATO_JUR"
                        }
                    );
                    break;
            }
            #endregion

            foreach (DataRow oDr in oDt.Rows)
            {
                string chave = oDr["chave"].ToString();

                // -- TRATAR IMAGENS --
                // Busca modelo de alerta que possui imagem
                if (siglas_usam_imagens.Contains(chave))
                {
                    // corpo_email is declared outside the loop and reset only here; because the
                    // two key lists match, a previous row's template never reaches the next row.
                    corpo_email = SyvaVia.Properties.Resources.modelo_alerta;
                    // The title marker is filled with the row's titulo before the body is known;
                    // the body marker is filled only after the link has been built.
                    corpo_email = corpo_email.Replace("<% Titulo %>", oDr["titulo"].ToString());
                }

                // descricao is re-read for every row, so link rewriting always starts from the
                // database text.
                descricao = oDr["descricao"].ToString();

                // -- redirecionamento --
                if (descricao.Contains("<a>"))
                {
                    // Link building reads the row's chave and, for most keys, the codigo,
                    // condominio_contrato, bloco or unidade columns. A key that reads a column the
                    // procedure did not return makes the DataRow indexer throw, and TratarAlertas
                    // rethrows that exception.
                    string sLink = string.Empty;
                    string sInicioFont = "<font style=\"color:darkblue;font-weight:bold;text-decoration:underline\">";

                    // Every link calls OpenJanelaExterna with the window name janela137, a page
                    // path under the application path and two numeric sizes. The branches below
                    // append the page, its query string and the sizes.
                    sLink = "<a onclick=\"OpenJanelaExterna('janela137','" + applicationpath;

                    // The two background-process keys include the system code. With code 85 they
                    // are PSP_85 and PSP_NOTIF_85, and both open the same page filtered by the day
                    // of data_inclusao.
                    if (chave.CompareTo("PSP_" + codigo_sistema.ToString()) == 0)
                    {
                        // data_inclusao is formatted day/month/year, so a row added on the 5th of
                        // March is sent as 05/03 followed by its year.
                        sLink += "/SigadmProcessos/AcompanhamentoSegundoPlano.aspx?data=" + Convert.ToDateTime(oDr["data_inclusao"]).ToString("dd/MM/yyyy") + "',650,1200);\" href=\"#\">";
                    }
                    else if (chave.CompareTo("PSP_NOTIF_" + codigo_sistema.ToString()) == 0)
                    {
                        sLink += "/SigadmProcessos/AcompanhamentoSegundoPlano.aspx?data=" + Convert.ToDateTime(oDr["data_inclusao"]).ToString("dd/MM/yyyy") + "',650,1200);\" href=\"#\">";
                    }
                    else if (chave.CompareTo("SEGUROS") == 0)
                    {
                        sLink += "/Cadastro/Seguros.aspx?CODIGO=" + oDr["codigo"].ToString() + "',650,1200);\" href=\"#\">";
                    }
                    else if (chave.CompareTo("CONTRATOS") == 0)
                    {
                        sLink += "/Cadastro/Contratos/CadContratosServicos.aspx?CONTRATO=" + oDr["codigo"].ToString() + "&CONDO=" + oDr["condominio_contrato"].ToString() + "',650,1200);\" href=\"#\">";
                    }
                    else if (chave.CompareTo("MANDATO_CORPO_DIR") == 0)
                    {
                        sLink += "/Cadastro/Cadastros/CadCorpoDiretivo.aspx?CONDO=" + oDr["condominio_contrato"].ToString() + "&BLOCO=" + oDr["bloco"].ToString() + "',650,1200);\" href=\"#\">";
                    }
                    else if (chave.CompareTo("CERTIF_DIGITAL") == 0)
                    {
                        sLink += "/CertificadosDigitais/Certificados.aspx?CERTIFICADO=" + oDr["codigo3"].ToString() + "&ID_CERTIFICADO=" + oDr["codigo2"].ToString() + "',650,1200);\" href=\"#\">";
                    }
                    else if (chave.CompareTo("ALTERACAO_CADASTRAL") == 0)
                    {
                        sLink += "/Cadastro/Cadastros/AtualizacaoCadastral.aspx?NROPROT=" + oDr["codigo"].ToString() + "',650,1200);\" href=\"#\">";
                    }
                    else if (chave.Contains("RATEIO"))
                    {
                        // Contains matches every key with RATEIO in it, such as
                        // RATEIO_SOLICITACAO, RATEIO_PROCESSAMENTO and RATEIO_ENVIO, so all three
                        // open the same page keyed by codigo.
                        sLink += "/receber/rateio/controle/ProgramacaoRateioGer.aspx?EMISSAO=" + oDr["codigo"].ToString() + "',650,1300);\" href=\"#\">";
                    }
                    else if (chave.Contains("AVCB"))
                    {
                        sLink += "/Cadastro/Cadastros/CadastroAVCB.aspx?CONDO=" + oDr["condominio_contrato"].ToString() + "',650,1300);\" href=\"#\">";
                    }
                    else if (chave.Contains("FATURAS_MENSAIS"))
                    {
                        sLink += "/Pagar/PagtosRegulares/FaturasMensais.aspx?CONDO=" + oDr["condominio_contrato"].ToString() + "&FATURA=" + oDr["codigo"].ToString() + "',680,1300);\" href=\"#\">";
                    }
                    else if (chave.Contains("RECEBIMENTO_CONTAS_PAGAR") || chave.Contains("RECEBIMENTO_CONTAS_PAGAR_AUT"))
                    {
                        // RECEBIMENTO_CONTAS_PAGAR is a substring of RECEBIMENTO_CONTAS_PAGAR_AUT,
                        // so the first test alone already covers both keys.
                        sLink += "/Pagar/Programacao/LanctosApp.aspx?ID=" + oDr["codigo"].ToString() + "',930,1300);\" href=\"#\">";
                    }
                    else if (chave.Contains("ATENDIMENTO_COBRANCA"))
                    {
                        sLink += "/receber/cobranca/AtendimentoCobranca.aspx?COND=" + oDr["condominio_contrato"].ToString() + "&BLOCO=" + oDr["bloco"].ToString() + "&UNIDADE=" + oDr["unidade"].ToString() + "&ID=" + oDr["codigo"].ToString() + "',930,1300);\" href=\"#\">";
                    }
                    else if (chave.CompareTo("APROVACAO") == 0)
                    {
                        sLink += "/Cadastro/Cadastros/CadCorpoDiretivo.aspx?CONDO=" + oDr["condominio_contrato"].ToString() + "&BLOCO=" + oDr["bloco"].ToString() + "',650,1200);\" href=\"#\">";
                    }
                    else if (chave.Contains("CONTRATOS_PROXIMO_REAJUSTE"))
                    {
                        // The earlier CONTRATOS test uses CompareTo, which needs the whole string
                        // to match, so it does not catch this longer key.
                        sLink += "/Cadastro/Contratos/CadContratosServicos.aspx?CONTRATO=" + oDr["codigo"].ToString() + "&CONDO=" + oDr["condominio_contrato"].ToString() + "',650,1200);\" href=\"#\">";
                    }
                    else if (chave.Contains("RESPONSAVEL_PRONTUARIO_CND"))
                    {
                        sLink += "/Cadastro/Cadastros/CadProntCond.aspx?CONDO=" + oDr["condominio_contrato"].ToString() + "&PRONT=" + oDr["codigo"].ToString() + "',650,1200);\" href=\"#\">";
                    }
                    else if (chave.Contains("RESPONSAVEL_PRONTUARIO_UND"))
                    {
                        sLink += "/Cadastro/Cadastros/CadProntuario.aspx?COND=" + oDr["condominio_contrato"].ToString() + "&BL=" + oDr["bloco"].ToString() + "&UNID=" + oDr["unidade"].ToString() + "&PRONT=" + oDr["codigo"].ToString() + "',650,1200);\" href=\"#\">";
                    }
                    else if (chave.CompareTo("VENCIMENTO_SEGURO_INCENDIO") == 0)
                    {
                        sLink += "/Cadastro/Cadastro/CadContratos.aspx?CONTRATO=" + oDr["condominio_contrato"].ToString() + "',650,1200);\" href=\"#\">";
                    }
                    else if (chave.CompareTo("CONTRATO_VENCIMENTO") == 0)
                    {
                        sLink += "/Cadastro/Cadastro/CadContratos.aspx?CONTRATO=" + oDr["condominio_contrato"].ToString() + "',650,1200);\" href=\"#\">";
                    }
                    else if (chave.CompareTo("CONTRATO_PROX_REAJUSTE") == 0)
                    {
                        sLink += "/Cadastro/Cadastro/CadContratos.aspx?CONTRATO=" + oDr["condominio_contrato"].ToString() + "',650,1200);\" href=\"#\">";
                    }
                    else if (chave.CompareTo("VENCIMENTO_GARANTIA_LOCATICIA") == 0)
                    {
                        sLink += "/Cadastro/Cadastro/CadContratos.aspx?CONTRATO=" + oDr["condominio_contrato"].ToString() + "',650,1200);\" href=\"#\">";
                    }
                    else if (chave.CompareTo("RESPONSAVEL_PRONTUARIO_LOCADOR") == 0)
                    {
                        sLink += "/Cadastro/Cadastro/CadProntLocador.aspx?NUMERO_PRONTUARIO=" + oDr["codigo"].ToString() + "',650,1200);\" href=\"#\">";
                    }
                    else if (chave.CompareTo("RESPONSAVEL_PRONTUARIO_IMOVEL") == 0)
                    {
                        sLink += "/Cadastro/Cadastro/CadProntImovel.aspx?NUMERO_PRONTUARIO=" + oDr["codigo"].ToString() + "',650,1200);\" href=\"#\">";
                    }
                    else if (chave.CompareTo("RESPONSAVEL_PRONTUARIO_CONTRATO") == 0)
                    {
                        // The two contract-record keys share one page and differ only in JURIDICO,
                        // which is 0 here and 1 for the _JUR key.
                        sLink += "/Cadastro/Cadastro/CadProntContratos.aspx?JURIDICO=0" + "&CONTRATO=" + oDr["condominio_contrato"].ToString() + "&NUMERO_PRONTUARIO=" + oDr["codigo"].ToString() + "',650,1200);\" href=\"#\">";
                    }
                    else if (chave.CompareTo("RESPONSAVEL_PRONTUARIO_CONTRATO_JUR") == 0)
                    {
                        sLink += "/Cadastro/Cadastro/CadProntContratos.aspx?JURIDICO=1" + "&CONTRATO=" + oDr["condominio_contrato"].ToString() + "&NUMERO_PRONTUARIO=" + oDr["codigo"].ToString() + "',650,1200);\" href=\"#\">";
                    }

                    // The bare <a> tag becomes a styled font tag followed by the opening anchor
                    // with its onclick. Each </a> then gets a closing </font> after it, so the
                    // text between the two tags becomes the clickable label.
                    descricao = descricao.Replace("<a>", sInicioFont + sLink);
                    descricao = descricao.Replace("</a>", "</a></font>");
                }

                // Image branch: picks a GIF under /Imagens for the key and writes it into the
                // template in place of the template's own image file name.
                if (siglas_com_logomarca.Contains(chave))
                {
                    #region - Cada alerta pode ter uma imagem especifica de acordo com a necessidade -
                    if (chave == "SEGUROS")
                    {
                        // String.Replace swaps every occurrence of that image name in the
                        // template, not just the first.
                        corpo_email = corpo_email.Replace("ixbevik.jpg", applicationpath + "/Imagens/alerta_seguros.gif");
                    }
                    else if (chave == "CONTRATOS")
                    {
                        corpo_email = corpo_email.Replace("ixbevik.jpg", applicationpath + "/Imagens/alerta_contratos.gif");
                    }
                    else if (chave == "MANDATO_CORPO_DIR")
                    {
                        corpo_email = corpo_email.Replace("ixbevik.jpg", applicationpath + "/Imagens/alerta_mandato.gif");
                    }
                    else if (chave == "ANIVERSARIO_CORPO_DIR")
                    {
                        corpo_email = corpo_email.Replace("ixbevik.jpg", applicationpath + "/Imagens/alerta_niver.gif");
                    }
                    else if (chave == "CERTIF_DIGITAL")
                    {
                        corpo_email = corpo_email.Replace("ixbevik.jpg", applicationpath + "/Imagens/alerta_certificado.gif");
                    }
                    else if (chave == "ALTERACAO_CADASTRAL")
                    {
                        corpo_email = corpo_email.Replace("ixbevik.jpg", applicationpath + "/Imagens/alerta_atu_cadastral.gif");
                    }
                    else if (chave.Contains("RATEIO"))
                    {
                        corpo_email = corpo_email.Replace("ixbevik.jpg", applicationpath + "/Imagens/alerta_rateio.gif");
                    }
                    else if (chave.Contains("AVCB"))
                    {
                        corpo_email = corpo_email.Replace("ixbevik.jpg", applicationpath + "/Imagens/alerta_AVCB.gif");
                    }
                    else if (chave.Contains("FATURAS_MENSAIS"))
                    {
                        corpo_email = corpo_email.Replace("ixbevik.jpg", applicationpath + "/Imagens/alerta_faturas_mensais.gif");
                    }
                    else if (chave.Contains("RECEBIMENTO_CONTAS_PAGAR") || chave.Contains("RECEBIMENTO_CONTAS_PAGAR_AUT"))
                    {
                        corpo_email = corpo_email.Replace("ixbevik.jpg", applicationpath + "/Imagens/alerta_receb_contas_pagar.gif");
                    }
                    else if (chave.Contains("ATENDIMENTO_COBRANCA"))
                    {
                        corpo_email = corpo_email.Replace("ixbevik.jpg", applicationpath + "/Imagens/alerta_atendimento_cobranca.gif");
                    }
                    else if (chave == "APROVACAO")
                    {
                        corpo_email = corpo_email.Replace("ixbevik.jpg", applicationpath + "/Imagens/alerta_mandato_aprovacao.gif");
                    }
                    else if (chave.Contains("CONTRATOS_PROXIMO_REAJUSTE"))
                    {
                        corpo_email = corpo_email.Replace("ixbevik.jpg", applicationpath + "/Imagens/alerta_contratos_proximo_reajuste.gif");
                    }
                    else if (chave.Contains("RESPONSAVEL_PRONTUARIO_CND"))
                    {
                        corpo_email = corpo_email.Replace("ixbevik.jpg", applicationpath + "/Imagens/alerta_responsavel_prontuario_cnd.gif");
                    }
                    else if (chave.Contains("RESPONSAVEL_PRONTUARIO_UND"))
                    {
                        corpo_email = corpo_email.Replace("ixbevik.jpg", applicationpath + "/Imagens/alerta_responsavel_prontuario_und.gif");
                    }
                    else if (chave == "VENCIMENTO_SEGURO_INCENDIO")
                    {
                        corpo_email = corpo_email.Replace("ixbevik.jpg", applicationpath + "/Imagens/alerta_vencimento_seguro_incendio.gif");
                    }
                    else if (chave == "CONTRATO_VENCIMENTO")
                    {
                        corpo_email = corpo_email.Replace("ixbevik.jpg", applicationpath + "/Imagens/alerta_contrato_vencimento.gif");
                    }
                    else if (chave == "CONTRATO_PROX_REAJUSTE")
                    {
                        corpo_email = corpo_email.Replace("ixbevik.jpg", applicationpath + "/Imagens/alerta_contrato_prox_reajuste.gif");
                    }
                    else if (chave == "VENCIMENTO_GARANTIA_LOCATICIA")
                    {
                        corpo_email = corpo_email.Replace("ixbevik.jpg", applicationpath + "/Imagens/alerta_vencimento_garantia_locaticia.gif");
                    }
                    else if (chave == "RESPONSAVEL_PRONTUARIO_LOCADOR")
                    {
                        corpo_email = corpo_email.Replace("ixbevik.jpg", applicationpath + "/Imagens/alerta_responsavel_prontuario_locador.gif");
                    }
                    else if (chave == "RESPONSAVEL_PRONTUARIO_IMOVEL")
                    {
                        corpo_email = corpo_email.Replace("ixbevik.jpg", applicationpath + "/Imagens/alerta_responsavel_prontuario_imovel.gif");
                    }
                    else if (chave == "RESPONSAVEL_PRONTUARIO_CONTRATO")
                    {
                        corpo_email = corpo_email.Replace("ixbevik.jpg", applicationpath + "/Imagens/alerta_responsavel_prontuario_contrato.gif");
                    }
                    else if (chave == "RESPONSAVEL_PRONTUARIO_CONTRATO_JUR")
                    {
                        // The _JUR key reuses the same GIF as RESPONSAVEL_PRONTUARIO_CONTRATO.
                        corpo_email = corpo_email.Replace("ixbevik.jpg", applicationpath + "/Imagens/alerta_responsavel_prontuario_contrato.gif");
                    }
                    #endregion

                    // The tooltip text and the body marker are filled last, so the body receives
                    // the description after its link has been inserted.
                    corpo_email = corpo_email.Replace("tooltip_imagem", oDr["titulo"].ToString());
                    corpo_email = corpo_email.Replace("<% Corpo %>", descricao);

                    // An image-template row has its descricao replaced by the whole HTML template;
                    // every other row gets back the link-rewritten text.
                    oDr["descricao"] = corpo_email;
                }
                else
                {
                    oDr["descricao"] = descricao;
                }
            }


        }
        catch (System.Exception oException)
        {
            throw oException;
        }
    }

    public void MarcarAvisoComoLido(int Id)
    {
        DataTable oDt = new DataTable();
        DALTelmerix.csDALTelmerix oDAL = new DALTelmerix.csDALTelmerix();
        DbCommand oCmd = oDAL.Cria_Comando(BaseUtility.GetSiglaSistema() + "SP_ALERTAPROCESSO_OPERACAO");
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] Parametros = new DbParameter[2];
        Parametros[0] = oDAL.Cria_Parametro("@p_id_detalhe");
        Parametros[1] = oDAL.Cria_Parametro("@p_usuario");

        Parametros[0].Value = Id;
        // Membership.GetUser() is used without a null check, so calling this with nobody logged in
        // raises NullReferenceException.
        Parametros[1].Value = Membership.GetUser().UserName;

        if (!BaseUtility.GetUsuarioAdministrador())
        {
            Parametros[1].Value = Membership.GetUser().UserName;
        }

        oCmd.Parameters.AddRange(Parametros);

        try
        {
            // The DataTable filled here is discarded; the call matters only for what the procedure
            // writes.
            oDAL.ExecuteQuery(ref oCmd, ref oDt);
        }
        catch (GoException oErro)
        {
            throw new GoException(oErro.Message);
        }
        catch (GoExceptionOperacional oErroOper)
        {
            throw new GoExceptionOperacional(oErroOper.Message);
        }
        catch (System.Exception oExceAlert)
        {
            throw new System.Exception(oExceAlert.Message);
        }
    }

    /// <summary>
    /// Marks one detail row as read for the current user, with no accumulation flag and no type.
    /// </summary>
    public void MarcarAvisoComoLidoUsuario(int Id)
    {
        try
        {
            MarcarAvisoComoLidoUsuario(Id, false, null);
        }
        catch (GoException oErro)
        {
            throw oErro;
        }
        catch (GoExceptionOperacional oErroOper)
        {
            throw oErroOper;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Sends operation U with the detail id, the current user, and the optional accumulation flag
    /// and type. All six parameters are nullable, so a null Acumulados or Tipo passes through as
    /// null.
    /// </summary>
    public void MarcarAvisoComoLidoUsuario(int Id, bool? Acumulados, short? Tipo)
    {
        DataTable oDt = new DataTable();
        DALTelmerix.csDALTelmerix oDAL = new DALTelmerix.csDALTelmerix();
        DbCommand oCmd = oDAL.Cria_Comando(BaseUtility.GetSiglaSistema() + "SP_ALERTAPROCESSO_OPERACAO");
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] Parametros = new DbParameter[6];
        Parametros[0] = oDAL.Cria_Parametro("@p_tp");
        Parametros[1] = oDAL.Cria_Parametro("@p_id_detalhe");
        Parametros[2] = oDAL.Cria_Parametro("@p_usuario");
        Parametros[3] = oDAL.Cria_Parametro("@p_acumulados");
        Parametros[4] = oDAL.Cria_Parametro("@p_tipo");
        Parametros[5] = oDAL.Cria_Parametro("@p_username");
        for (int i = 0; i < Parametros.Length; i++)
        {
            Parametros[i].IsNullable = true;
        }

        Parametros[0].Value = "U";
        Parametros[1].Value = Id;
        Parametros[2].Value = Membership.GetUser().UserName;
        Parametros[3].Value = Acumulados;
        Parametros[4].Value = Tipo;
        // As in ListarAlertas, @p_username is set only for non-administrators, so administrators
        // send it as null.
        if (!BaseUtility.GetUsuarioAdministrador())
        {
            Parametros[5].Value = Membership.GetUser().UserName;
        }

        oCmd.Parameters.AddRange(Parametros);

        try
        {
            oDAL.ExecuteQuery(ref oCmd, ref oDt);
        }
        catch (GoException oErro)
        {
            throw new GoException(oErro.Message);
        }
        catch (GoExceptionOperacional oErroOper)
        {
            throw new GoExceptionOperacional(oErroOper.Message);
        }
        catch (System.Exception oExceAlert)
        {
            throw new System.Exception(oExceAlert.Message);
        }
    }

    /// <summary>
    /// Returns when the newest stored notice was written, or the fixed 1900 value when the last
    /// check was recent enough. nomeTabela names a key/value table that holds the last check time
    /// under sigla@PEGAAVISOS with codigo 0. When nomeTabela is blank the check is skipped and the
    /// newest date is always queried.
    /// </summary>
    public DateTime? PegaDataUltimoAviso(string nomeTabela, string sigla)
    {
        string comandoAviso = string.Empty;
        string senaoAviso = string.Empty;

        if (!string.IsNullOrWhiteSpace(nomeTabela))
        {
            // The newest date is selected only when the stored value is empty or older than the
            // configured number of hours. For example, with GetHorasPesquisaAvisos returning 2, a
            // value stored one hour ago fails the test, so the ELSE branch returns the fixed 1900
            // value instead.
            comandoAviso = " DECLARE @data NVARCHAR(4000) SELECT"
                + " @data = valor FROM dbo." + nomeTabela
                + " WHERE codigo = 0 AND chave = @p_sigla + '@PEGAAVISOS'"
                + " IF ( ISNULL(@data,'') = '' OR CAST(@data AS DATETIME) < DATEADD(hh, -" + BaseUtility.GetHorasPesquisaAvisos().ToString() + ", GETDATE())) ";

            // Pairs with the IF above. When nomeTabela is blank, neither part is added and the
            // batch is a plain SELECT.
            senaoAviso = " ELSE SELECT CAST('01/01/1900' AS DATETIME) ";
        }

        DALTelmerix.csDALTelmerix oDAL = new DALTelmerix.csDALTelmerix();
        // Takes the newest data_inclusao across six keys: the general notice and advertising keys,
        // each with and without the sigla prefix. With sigla CND, for example, the keys include
        // @AVISOS and CND@AVISOS.
        DbCommand oCmd = oDAL.Cria_Comando(comandoAviso + " select max(data_inclusao) from dbo.AlertaProcessoDetalhe where"
            + " chave IN ( '@AVISOS', @p_sigla + '@AVISOS', '@PROPAGANDA', '@PROPAGANDA_LOGIN', @p_sigla + '@PROPAGANDA', @p_sigla + '@PROPAGANDA_LOGIN' ) " + senaoAviso);
        oCmd.CommandType = CommandType.Text;
        // A null sigla is sent as an empty string, so the prefixed keys collapse into the
        // unprefixed ones.
        oCmd.Parameters.Add(oDAL.Cria_Parametro("@p_sigla", (object)sigla ?? string.Empty));

        try
        {
            string data = string.Empty;

            oDAL.ExecuteQuery(ref oCmd, ref data);

            // The scalar arrives as text and is parsed by Convert.ToDateTime under the current
            // culture; an empty string gives null.
            if (data != string.Empty)
            {
                return Convert.ToDateTime(data);
            }
            else
            {
                return null;
            }
        }
        catch (GoException oErro)
        {
            throw new GoException(oErro.Message);
        }
        catch (GoExceptionOperacional oErroOper)
        {
            throw new GoExceptionOperacional(oErroOper.Message);
        }
        catch (System.Exception oExceAlert)
        {
            throw new System.Exception(oExceAlert.Message);
        }
        finally
        {
            oCmd = null;
            oDAL = null;
        }
    }

    /// <summary>
    /// Downloads the notices for this client and system since the last stored date and writes each
    /// one through the single-record GravarAvisos. nomeTabela is only passed on to
    /// PegaDataUltimoAviso; nothing here stamps the check time.
    /// </summary>
    public void PegaAvisos(string nomeTabela, string chaveAvisos)
    {
        DateTime? data = PegaDataUltimoAviso(nomeTabela, chaveAvisos);

        if (!data.HasValue)
        {
            // With no stored date, every notice since 1950 is requested.
            data = Convert.ToDateTime("01/01/1950");
        }

        int codigo_sistema = BaseUtility.GetCodigoSistema();
        // An appSettings entry named wsgosoft.wsatualizacao overrides the web service URL; without
        // that entry the proxy keeps its default Url.
        SyvaVia.pribelia.WsAtualizacao pribeLia = new SyvaVia.pribelia.WsAtualizacao();
        if (System.Configuration.ConfigurationManager.AppSettings["wsgosoft.wsatualizacao"] != null)
        {
            pribeLia.Url = System.Configuration.ConfigurationManager.AppSettings["wsgosoft.wsatualizacao"].ToString();
        }

        object[] avisos = null;

        LicencaFuncionalidades Lic = null;
        try
        {
            Lic = new LicencaFuncionalidades(codigo_sistema);
            // The access call takes the license key plus an eight-digit code made of the client
            // code and the system code, each left-padded to four digits. Client 12 on system 85,
            // for example, sends 00120085.
            string acesso = pribeLia.Get_Acesso(Lic.Retorna_Chave(), Lic.Retorna_CodigoCliente().ToString().PadLeft(4, '0') + codigo_sistema.ToString().PadLeft(4, '0'));

            avisos = pribeLia.Avisos_ListaNovo(Lic.Retorna_CodigoCliente(), codigo_sistema, data.Value, acesso);

            if (avisos.Length > 0)
            {
                // The increment runs e += 7 and then e++, so e moves by 8 per record: 0, 8, 16.
                // Record n therefore reads slots 8n through 8n+7.
                for (int e = 0; e < avisos.Length; e += 7, e++)
                {
                    // The key passed to GravarAvisos is this record's own slot 4 when not blank.
                    // A blank slot 4 uses the key passed in as chaveAvisos.
                    string chave = chaveAvisos;
                    if (!string.IsNullOrWhiteSpace(avisos[e + 4].ToString()))
                    {
                        chave = avisos[e + 4].ToString();
                    }

                    // Slot mapping: 0 codigo, 1 descricao, 2 data, 3 data_validade, 5 push, 6 obs,
                    // 7 data_baixa. In slot 7 the text "0" means no data_baixa. usuario,
                    // vencimento, codigo2 and codigo3 are always null for downloaded notices.
                    this.GravarAvisos(chave, Convert.ToDateTime(avisos[e + 2]), null, Convert.ToInt32(avisos[e]), avisos[e + 1].ToString(),
                        null, Convert.ToDateTime(avisos[e + 3]), null, null, Convert.ToBoolean(avisos[e + 5]), avisos[e + 6].ToString(),
                        avisos[e + 7].ToString() == "0" ? null : (DateTime?)DateTime.Parse(avisos[e + 7].ToString()));
                }
            }
        }
        catch (GoException oErro)
        {
            throw new GoException(oErro.Message);
        }
        catch (GoExceptionOperacional oErroOper)
        {
            throw new GoExceptionOperacional(oErroOper.Message);
        }
        catch (System.Exception oExceAlert)
        {
            throw new System.Exception(oExceAlert.Message);
        }
        finally
        {
            // The service proxy is disposed on every path, including when a rewrapped exception
            // leaves the method.
            pribeLia.Dispose();
            Lic = null;
            avisos = null;
        }
    }

    /// <summary>
    /// The shorter overloads all end in the nine-argument call below, filling absent values with
    /// null; for usuario, this overload passes an empty string instead.
    /// </summary>
    public int GravarAvisos(string chave, DateTime data, int codigo, string descricao, DateTime? data_validade)
    {
        return GravarAvisos(chave, data, string.Empty, codigo, descricao, null, data_validade);
    }

    public int GravarAvisos(string chave, DateTime data, string usuario, int codigo, string descricao, DateTime? vencimento)
    {
        return GravarAvisos(chave, data, usuario, codigo, descricao, vencimento, null);
    }

    public int GravarAvisos(string chave, DateTime data, string usuario, int codigo, string descricao, DateTime? vencimento, DateTime? data_validade)
    {
        return GravarAvisos(chave, data, usuario, codigo, descricao, vencimento, data_validade, null, null);
    }

    /// <summary>
    /// Creates one notice with no owning user and codigo 0, and assigns it to each listed user.
    /// </summary>
    public int GravarAvisos(string chave, DateTime data, string descricao, List<string> usuariosOcorrencias)
    {
        return GravarAvisos(chave, data, null, 0, descricao, null, null, null, null, usuariosOcorrencias);
    }

    /// <summary>
    /// Stores the notice once, then adds one AlertaProcessoUsuario row per user. Returns the new
    /// detail id, or 0 when no id came back.
    /// </summary>
    public int GravarAvisos(string chave, DateTime data, string usuario, int codigo, string descricao, DateTime? vencimento, DateTime? data_validade, string codigo2, string codigo3, List<string> usuariosOcorrencias)
    {
        // A null or empty user list returns 0 before anything is written, so no detail row is
        // created without users.
        if (usuariosOcorrencias == null || usuariosOcorrencias.Count == 0) { return 0; }

        try
        {
            // Aviso individual
            int idDetalhe = 0;
            // The trailing false binds to the push parameter, which steers overload resolution to
            // the single-record method rather than back into this one.
            idDetalhe = GravarAvisos(chave, data, usuario, codigo, descricao, vencimento, data_validade, codigo2, codigo3, false);

            // Assiatura
            if (idDetalhe > 0)
            {
                // User rows are added only when the procedure returned a positive id; with id 0,
                // no user rows are written and 0 is returned.
                GravarAvisos_Usuarios(idDetalhe, usuariosOcorrencias);
            }

            return idDetalhe;
        }
        catch (System.Exception oErro)
        {
            throw new System.Exception(oErro.Message);
        }
    }

    public int GravarAvisos(string chave, DateTime data, string usuario, int codigo, string descricao, DateTime? vencimento, DateTime? data_validade, string codigo2, string codigo3, bool push = false, string obs = null, DateTime? data_baixa = null)
    {
        int id = 0;

        DALTelmerix.csDALTelmerix oDAL = new DALTelmerix.csDALTelmerix();
        DbCommand oCmd = oDAL.Cria_Comando("AVISOSATUALIZA_OPERACAO");
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] Parametros = new DbParameter[13];
        Parametros[0] = oDAL.Cria_Parametro("@p_chave");
        Parametros[1] = oDAL.Cria_Parametro("@p_data");
        Parametros[2] = oDAL.Cria_Parametro("@p_usuario");
        Parametros[3] = oDAL.Cria_Parametro("@p_codigo");
        Parametros[4] = oDAL.Cria_Parametro("@p_descricao");
        Parametros[5] = oDAL.Cria_Parametro("@p_vencimento");
        Parametros[6] = oDAL.Cria_Parametro("@p_data_validade");
        Parametros[7] = oDAL.Cria_Parametro("@p_codigo2");
        Parametros[8] = oDAL.Cria_Parametro("@p_codigo3");
        Parametros[9] = oDAL.Cria_Parametro("@p_ID");
        Parametros[10] = oDAL.Cria_Parametro("@p_Push");
        Parametros[11] = oDAL.Cria_Parametro("@p_Obs");
        Parametros[12] = oDAL.Cria_Parametro("@p_DATA_BAIXA");

        Parametros[0].Value = chave;
        Parametros[1].Value = data;
        Parametros[2].Value = usuario;
        Parametros[3].Value = codigo;
        Parametros[4].Value = descricao;
        Parametros[5].Value = vencimento;
        Parametros[6].Value = data_validade;
        Parametros[7].Value = codigo2;
        Parametros[8].Value = codigo3;
        // @p_ID is read back after execution, so it needs Output direction, an Int32 type and a
        // size.
        Parametros[9].Direction = ParameterDirection.Output;
        Parametros[9].DbType = DbType.Int32;
        Parametros[9].Size = 10;
        Parametros[9].IsNullable = true;
        Parametros[10].Value = push;
        Parametros[11].Value = obs;
        Parametros[12].Value = data_baixa;

        oCmd.Parameters.AddRange(Parametros);

        try
        {
            oDAL.ExecuteNonQuery(ref oCmd);

            // A DBNull output leaves id at 0, which the user-list overload treats as nothing
            // stored.
            if (!Convert.IsDBNull(Parametros[9].Value))
            {
                id = Convert.ToInt32(Parametros[9].Value);
            }

            return id;
        }
        catch (GoException oErro)
        {
            throw new GoException(oErro.Message);
        }
        catch (GoExceptionOperacional oErroOper)
        {
            throw new GoExceptionOperacional(oErroOper.Message);
        }
        catch (System.Exception oExceAlert)
        {
            throw new System.Exception(oExceAlert.Message);
        }
        finally
        {
            oCmd = null;
            oDAL = null;
        }
    }

    /// <summary>
    /// Bulk variant: turns a flat notice array into one SQL batch that drops closed notices,
    /// refreshes changed ones, inserts new ones and then stamps the check time in nomeTabela. With
    /// a null or empty array only the stamp runs; with neither an array nor a table, nothing runs.
    /// </summary>
    public void GravarAvisos(string nomeTabela, string sigla, object[] avisos)
    {
        string comandoAviso = string.Empty;

        if (avisos != null && avisos.Length > 0)
        {
            #region -- Gravar os Avisos --
            List<string> inserts = new List<string>();
            // Uses the same eight-slot record layout as PegaAvisos. After a successful record, e
            // advances by 7 in the body and by 1 in the loop header.
            for (int e = 0; e < avisos.Length; e++)
            {
                try
                {
                    string _chave = sigla + "@AVISOS";
                    // A record's own slot 4 replaces the default sigla@AVISOS key when it is not
                    // blank.
                    if (!string.IsNullOrWhiteSpace(avisos[e + 4].ToString()))
                    {
                        _chave = avisos[e + 4].ToString();
                    }

                    // Slots 2 and 3 are cast directly, so they must already hold DateTime values;
                    // anything else throws, and the catch skips that record.
                    DateTime _data = (DateTime)avisos[e + 2];
                    DateTime _data_baixa = (DateTime)avisos[e + 3];
                    // Slot 7 holding "0" becomes NULL; any other value is converted to a date.
                    DateTime? _data_validade = avisos[e + 7].ToString() == "0" ? null : (DateTime?)Convert.ToDateTime(avisos[e + 7]);

                    // Each record becomes a SELECT of literals in the INSERT's column order: data,
                    // chave, descricao, codigo, slot 3 as data_validade, push as a BIT cast, obs
                    // (or NULL when blank), and slot 7 as data_baixa (or NULL). Quotes in text are
                    // doubled, so it's becomes it''s inside the literal. Dates are written as
                    // day-first text with milliseconds.
                    inserts.Add("SELECT '" + _data.ToString("dd/MM/yyyy HH:mm:ss.fff") + "', '" + _chave.Replace("'", "''") + "', '" + avisos[e + 1].ToString().Replace("'", "''") + "', " + Convert.ToInt32(avisos[e]).ToString() + ", '" + _data_baixa.ToString("dd/MM/yyyy HH:mm:ss.fff")
                        + "', " + (Convert.ToBoolean(avisos[e + 5]) ? "CAST(1 AS BIT)" : "CAST(0 AS BIT)") + ", " + (string.IsNullOrWhiteSpace(avisos[e + 6].ToString()) ? "NULL" : "'" + avisos[e + 6].ToString().Replace("'", "''") + "'") + ", " + (_data_validade.HasValue ? "'" + _data_validade.Value.ToString("dd/MM/yyyy HH:mm:ss.fff") + "'" : "NULL") + " ");
                }
                catch
                {
                    continue;
                }

                e += 7;
            }

            // The batch order matters. Closed notices are removed first. Next, open notices newer
            // than the stored row reset their users to unread before the detail row takes the new
            // date. Only then are the remaining rows inserted.
            if (inserts.Count > 0)
            {
                // Text columns use COLLATE DATABASE_DEFAULT so that joins against the permanent
                // tables do not hit a collation conflict with tempdb.
                comandoAviso = "CREATE TABLE #AVISOS ( data_inclusao DATETIME, chave VARCHAR(100) COLLATE DATABASE_DEFAULT, descricao VARCHAR(3000) COLLATE DATABASE_DEFAULT, codigo INT, data_validade DATETIME, push BIT, obs NVARCHAR(1000) COLLATE DATABASE_DEFAULT, data_baixa DATETIME ) ";
                for (int i = 0; i < inserts.Count; i++)
                {
                    // The first SELECT follows the INSERT header and the rest are joined by UNION
                    // ALL, giving a single INSERT ... SELECT statement; three records, for
                    // example, produce two UNION ALL.
                    if (i == 0)
                    {
                        comandoAviso += "INSERT INTO #AVISOS ( data_inclusao, chave, descricao, codigo, data_validade, push, obs, data_baixa ) ";
                    }
                    else
                    {
                        comandoAviso += "UNION ALL ";
                    }

                    comandoAviso += inserts[i];
                }

                // -- Deletar avisos inativos --
                comandoAviso += "DELETE u FROM dbo.AlertaProcessoUsuario          AS u INNER JOIN dbo.AlertaProcessoDetalhe    AS a ON a.id = u.id_detalhe " +
                        "INNER JOIN #AVISOS                      AS t ON t.codigo = a.codigo and a.chave = t.chave WHERE t.data_baixa IS NOT NULL " +
                        "  AND ( t.chave LIKE '%@AVISOS' OR t.chave LIKE '%@PROPAGANDA' OR t.chave LIKE '%@PROPAGANDA_LOGIN' ) ";
                // Detail rows are deleted after their user rows because the user delete finds its
                // rows by joining through AlertaProcessoDetalhe.id. Only notices that have a
                // data_baixa and a key ending in @AVISOS, @PROPAGANDA or @PROPAGANDA_LOGIN are
                // removed, matched on codigo plus chave.
                comandoAviso += "DELETE a FROM dbo.AlertaProcessoDetalhe  AS a INNER JOIN #AVISOS              AS t ON t.codigo = a.codigo and a.chave = t.chave " +
                        " WHERE t.data_baixa IS NOT NULL" +
                        "  AND ( t.chave LIKE '%@AVISOS' OR t.chave LIKE '%@PROPAGANDA' OR t.chave LIKE '%@PROPAGANDA_LOGIN' ) ";

                // -- Marcar avisos como novos --
                comandoAviso += "UPDATE u SET u.status = 0 FROM dbo.AlertaProcessoUsuario               AS u INNER JOIN dbo.AlertaProcessoDetalhe    AS a ON a.id = u.id_detalhe INNER JOIN #AVISOS" +
                        "     AS t ON t.codigo = a.codigo and a.chave = t.chave  WHERE t.data_baixa IS NULL AND ( t.chave LIKE '%@AVISOS' OR t.chave LIKE '%@PROPAGANDA' OR t.chave LIKE '%@PROPAGANDA_LOGIN' )" +
                        "  AND t.data_inclusao > a.data_inclusao ";
                // The detail update runs after the user update because both test t.data_inclusao >
                // a.data_inclusao, and this statement overwrites a.data_inclusao. The insert that
                // follows takes open records with no matching detail row. It also takes every open
                // record whose key lacks those three suffixes or starts with GP@, even when a row
                // already exists.
                comandoAviso += "UPDATE a SET a.data_inclusao = t.data_inclusao, a.chave = t.chave, a.descricao = t.descricao, a.codigo = t.codigo, a.status = 0, a.data_validade = t.data_validade, a.push = t.push, " +
                    "a.obs = CASE WHEN ( ISNULL(t.obs,'') = '0' ) THEN NULL ELSE t.obs END " +
                    " FROM dbo.AlertaProcessoDetalhe  AS a INNER JOIN #AVISOS    AS t ON t.codigo = a.codigo and a.chave = t.chave " +
                    " WHERE t.data_baixa IS NULL" +
                    "  AND ( t.chave LIKE '%@AVISOS' OR t.chave LIKE '%@PROPAGANDA' OR t.chave LIKE '%@PROPAGANDA_LOGIN' )" +
                    "  AND t.data_inclusao > a.data_inclusao ";

                // Inserir os novos avisos --
                comandoAviso += "INSERT INTO AlertaProcessoDetalhe ( data_inclusao, chave, descricao, codigo, status, data_validade, push, obs ) SELECT t.data_inclusao, t.chave, t.descricao, t.codigo, CAST(0 AS BIT), t.data_validade, t.push, t.obs" +
                        " FROM #AVISOS                        AS t LEFT JOIN dbo.AlertaProcessoDetalhe AS a ON a.codigo = t.codigo AND a.chave = t.chave WHERE t.data_baixa IS NULL" +
                        "  AND ( ( t.chave NOT LIKE '%@AVISOS' AND t.chave NOT LIKE '%@PROPAGANDA' AND t.chave NOT LIKE '%@PROPAGANDA_LOGIN' ) OR ( t.chave LIKE 'GP@%' ) OR ( ISNULL(a.id,0) = 0 ) ) ";
            }
            #endregion
        }

        // Records the check time under sigla@PEGAAVISOS with codigo 0, as dd/mm/yyyy hh:mi:ss text
        // built from styles 103 and 8, which PegaDataUltimoAviso later casts back to DATETIME. The
        // row is inserted on first use and updated afterwards.
        if (!string.IsNullOrWhiteSpace(nomeTabela))
        {
            comandoAviso += "IF NOT EXISTS ( SELECT valor FROM dbo." + nomeTabela + " WHERE codigo = 0 AND chave = @p_sigla + '@PEGAAVISOS' ) INSERT INTO dbo." + nomeTabela + " ( codigo, chave, valor ) SELECT 0, @p_sigla + '@PEGAAVISOS', CONVERT(VARCHAR,GETDATE(), 103) + ' ' + CONVERT(VARCHAR,GETDATE(), 8)"
                + " ELSE UPDATE dbo." + nomeTabela + " SET valor = CONVERT(VARCHAR,GETDATE(), 103) + ' ' + CONVERT(VARCHAR,GETDATE(), 8) WHERE codigo = 0 AND chave = @p_sigla + '@PEGAAVISOS' ";
        }

        // The whole batch runs as one command, with @p_sigla as its only parameter.
        if (!string.IsNullOrWhiteSpace(comandoAviso))
        {
            DALTelmerix.csDALTelmerix oDAL = new DALTelmerix.csDALTelmerix();
            DbCommand oCmd = oDAL.Cria_Comando(comandoAviso);
            oCmd.CommandType = CommandType.Text;
            // A null sigla is sent as an empty string, so the stamp key becomes the bare
            // @PEGAAVISOS.
            oCmd.Parameters.Add(oDAL.Cria_Parametro("@p_sigla", (object)sigla ?? string.Empty));

            try
            {
                oDAL.ExecuteNonQuery(ref oCmd);
            }
            catch (GoException oErro)
            {
                throw new GoException(oErro.Message);
            }
            catch (GoExceptionOperacional oErroOper)
            {
                throw new GoExceptionOperacional(oErroOper.Message);
            }
            catch (System.Exception oExceAlert)
            {
                throw new System.Exception(oExceAlert.Message);
            }
            finally
            {
                oCmd = null;
                oDAL = null;
            }
        }
    }

    /// <summary>
    /// Writes one unread row per user for a stored notice in a single multi-row INSERT; its only
    /// caller has already returned early on an empty list.
    /// </summary>
    private void GravarAvisos_Usuarios(int idDetalhe, List<string> usuariosOcorrencias)
    {
        // Row template: detail id, parameter name, quoted time and status 0. For id 42 and two
        // users, the VALUES part reads (42,@p_usuario0,'time',0),(42,@p_usuario1,'time',0).
        string _value = "({0},{1},'{2}',{3})";

        DALTelmerix.csDALTelmerix oDAL = new DALTelmerix.csDALTelmerix();
        List<DbParameter> Parametros = new List<DbParameter>();

        string _comandoValues = string.Empty;
        foreach (var usuario in usuariosOcorrencias)
        {
            // ( id_detalhe, usuario, data, status ) values (#ID_DETALHE, 'USUARIO', '#DATA', '0')
            if (!string.IsNullOrWhiteSpace(_comandoValues))
            {
                _comandoValues += ",";
            }

            // Parameter names come from the running count, so each one is unique; a null user name
            // is sent as an empty string.
            string nomeParametro = "@p_usuario" + Parametros.Count.ToString();
            Parametros.Add(oDAL.Cria_Parametro(nomeParametro, (object)usuario ?? string.Empty));

            _comandoValues += string.Format(_value, idDetalhe.ToString(), nomeParametro, DateTime.Now.ToString(), "0");
        }

        // set dateformat dmy makes the server read the DateTime.Now text day first, while that
        // text itself follows the web server's current culture.
        DbCommand oCmd = oDAL.Cria_Comando("set dateformat dmy insert into AlertaProcessoUsuario (id_detalhe, usuario, data, status) Values " + _comandoValues);
        oCmd.CommandType = CommandType.Text;
        oCmd.Parameters.AddRange(Parametros.ToArray());

        try
        {
            oDAL.ExecuteNonQuery(ref oCmd);
        }
        catch (System.Exception oErro)
        {
            throw new System.Exception(oErro.Message);
        }
        finally
        {
            oCmd = null;
            oDAL = null;
        }
    }

    /// <summary>
    /// Generic call to SP_ALERTAPROCESSO_OPERACAO with a caller-chosen operation code, detail id
    /// and user; the result table is discarded.
    /// </summary>
    public void AvisoOperacao(string tp, int Id, string usuario)
    {
        DataTable oDt = new DataTable();
        DALTelmerix.csDALTelmerix oDAL = new DALTelmerix.csDALTelmerix();
        DbCommand oCmd = oDAL.Cria_Comando(BaseUtility.GetSiglaSistema() + "SP_ALERTAPROCESSO_OPERACAO");
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] Parametros = new DbParameter[3];
        Parametros[0] = oDAL.Cria_Parametro("@p_tp");
        Parametros[1] = oDAL.Cria_Parametro("@p_id_detalhe");
        Parametros[2] = oDAL.Cria_Parametro("@p_usuario");

        Parametros[0].Value = tp;
        Parametros[1].Value = Id;
        Parametros[2].Value = usuario;

        oCmd.Parameters.AddRange(Parametros);

        try
        {
            oDAL.ExecuteQuery(ref oCmd, ref oDt);
        }
        catch (GoException oErro)
        {
            throw new GoException(oErro.Message);
        }
        catch (GoExceptionOperacional oErroOper)
        {
            throw new GoExceptionOperacional(oErroOper.Message);
        }
        catch (System.Exception oExceAlert)
        {
            throw new System.Exception(oExceAlert.Message);
        }
    }

    /// <summary>
    /// Sends an HTML alert e-mail through the default SMTP account to the listed users, whose
    /// addresses are looked up through Usuario.GetEmails_Usuarios.
    /// </summary>
    public void EnviarEmailAlerta(string mensagem, List<string> Destinatarios)
    {
        try
        {
            MailMessage Mensagem = new MailMessage();
            Usuario oUsu = new Usuario();

            List<string> ListaEmailsValidos = oUsu.GetEmails_Usuarios(Destinatarios);
            for (int i = 0; i < ListaEmailsValidos.Count; i++)
            {
                // MailAddress rejects a malformed address with FormatException, which the catch
                // below rewraps.
                MailAddress oMailA = new MailAddress(ListaEmailsValidos[i], "");
                Mensagem.To.Add(oMailA);
            }

            Mensagem.IsBodyHtml = true;
            // A plain HTML Body is set first; the alternate view added below carries the template
            // version of the same message.
            Mensagem.Body = "Prezado Cliente,<br><br>" + mensagem +
                    "<br><br><br>TelmeRix Informática" +
                    "<br>Resposta automática de e-mail<br>";

            // titulo_funcionalidade stays empty, so the title marker in modelo_ocorrencia is
            // simply removed.
            string titulo_funcionalidade = string.Empty;
            string modelo_email = SyvaVia.Properties.Resources.modelo_ocorrencia;

            Mensagem.Subject = "Gerenciador de Processos";
            Mensagem.IsBodyHtml = true;
            string body = modelo_email.Replace("<% Titulo_Funcionalidade %>", titulo_funcionalidade).Replace("<% Corpo %>", mensagem);

            LinkedResource oLRLogo = null;
            AlternateView oAVLogo = null;

            oLRLogo = new LinkedResource(CarregaImage(SyvaVia.Properties.Resources.GP_Erro), "image/gif");
            // References to GP_Erro.gif in the template are pointed at cid:Pic1, and the GP_Erro
            // resource image is embedded under that content id, so the picture travels inside the
            // message.
            oAVLogo = AlternateView.CreateAlternateViewFromString(body.Replace("GP_Erro.gif", "cid:Pic1"), null, "text/html");

            oLRLogo.ContentId = "Pic1";
            oAVLogo.LinkedResources.Add(oLRLogo);

            Mensagem.AlternateViews.Add(oAVLogo);

            SmtpClientEx SMTPClient = new SmtpClientEx();

            SMTPClient.Enviar_Com_ContaPadrao(Mensagem);
        }
        catch (Exception oException)
        {
            throw new Exception(oException.Message);
        }
    }

    /// <summary>
    /// Saves the image as a GIF into a new MemoryStream and rewinds it so that LinkedResource reads
    /// from the first byte; the stream is returned open for the message to use.
    /// </summary>
    private Stream CarregaImage(System.Drawing.Image Imagem)
    {
        try
        {
            ImageFormat format = ImageFormat.Gif;
            MemoryStream ms = new MemoryStream();

            Imagem.Save(ms, format);
            ms.Position = 0;
            return ms;
        }
        catch (Exception oException)
        {
            throw new Exception(oException.Message);
        }
    }

    /// <summary>
    /// Fills three counters from the first row of an alert listing for the given or current user:
    /// the total, the last 30 minutes and push.
    /// </summary>
    public void QuantidadeAvisos(ref int qtde, ref int qtde30min, ref int qtdePush, string usuario = null)
    {
        // The counters are reset first, so an empty result or an exception leaves them at 0.
        qtde = 0;
        qtde30min = 0;
        qtdePush = 0;

        // DataInicial is now minus 30 minutes; at 14:00, for example, the cut-off is 13:30.
        DateTime dataUltimos30 = DateTime.Now.AddMinutes(-30);

        try
        {
            // nroLinhas null and push false make ListarAlertas skip TratarAlertas, so the counts
            // come back unmodified.
            DataTable oDt = ListarAlertas(null, null, dataUltimos30, false, usuario: usuario);

            if (oDt != null && oDt.Rows.Count > 0)
            {
                // Each column is checked for DBNull separately and parsed from text, so a null
                // count keeps its zero without affecting the others.
                if (!(oDt.Rows[0]["qtde"] is DBNull))
                {
                    qtde = int.Parse(oDt.Rows[0]["qtde"].ToString());
                }

                if (!(oDt.Rows[0]["qtde30min"] is DBNull))
                {
                    qtde30min = int.Parse(oDt.Rows[0]["qtde30min"].ToString());
                }

                if (!(oDt.Rows[0]["qtdePush"] is DBNull))
                {
                    qtdePush = int.Parse(oDt.Rows[0]["qtdePush"].ToString());
                }
            }

        }
        catch (System.Exception ex)
        {
            throw ex;
        }

    }

    /// <summary>
    /// Asks for 5 advertising rows since dataInicial. login true selects mode 2, which sends an
    /// empty user; otherwise mode 1 resolves the logged-in user.
    /// </summary>
    public DataTable ListarPropagandas(DateTime? dataInicial, bool login = false)
    {
        DataTable oDt = null;

        try
        {
            oDt = ListarAlertas(null, 5, dataInicial, false, (login ? 2 : 1));
        }
        catch (System.Exception oException)
        {
            throw oException;
        }

        return oDt;
    }

    /// <summary>
    /// Lists each distinct system code present in AlertaProcesso together with a label built in
    /// SQL.
    /// </summary>
    public DataTable Listar_SistemasAcompanhamento()
    {
        DataTable oDt = new DataTable();
        DALTelmerix.csDALTelmerix oDAL = new DALTelmerix.csDALTelmerix();
        // The CASE has no ELSE, so a code outside 50, 82, 85, 89 and 90 yields NULL, and under SQL
        // Server's default null concatenation adding it to the prefix also yields NULL.
        string comando = "Select distinct sistema, 'SIGADM - ' + " + "Case " +
                        "When(sistema = 50) Then 'Administração' " +
                        "When(sistema = 82) Then 'Gestão de Pessoal' " +
                        "When(sistema = 85) Then 'Administração de Condomínio' " +
                        "When(sistema = 89) Then 'Notas Fiscais' " +
                        "When(sistema = 90) Then 'Imóveis' " +
                        "End as desc_sistema From AlertaProcesso ";

        DbCommand oCmd = oDAL.Cria_Comando(comando);

        oCmd.CommandType = CommandType.Text;

        try
        {
            oDAL.ExecuteQuery(ref oCmd, ref oDt);

            return oDt;
        }
        catch (GoException oErro)
        {
            throw new GoException(oErro.Message);
        }
        catch (GoExceptionOperacional oErroOper)
        {
            throw new GoExceptionOperacional(oErroOper.Message);
        }
        catch (System.Exception oExceAlert)
        {
            throw new System.Exception(oExceAlert.Message);
        }
        finally
        {
            if (oDt != null)
            {
                oDt.Dispose();
            }

            oDAL = null;
            oCmd = null;
        }
    }

    /// <summary>
    /// Lists the distinct key and description pairs of one system's alert types, including ids 12
    /// and 13, which the type listings above exclude.
    /// </summary>
    public DataTable Listar_FuncoesAcompanhamento(int sistema)
    {
        DataTable oDt = new DataTable();
        DALTelmerix.csDALTelmerix oDAL = new DALTelmerix.csDALTelmerix();
        // sistema is an int, so its text in the statement is always a plain number.
        DbCommand oCmd = oDAL.Cria_Comando(@"Select distinct chave, descricao From AlertaProcesso Where sistema = " + sistema.ToString());

        oCmd.CommandType = CommandType.Text;

        try
        {
            oDAL.ExecuteQuery(ref oCmd, ref oDt);

            return oDt;
        }
        catch (GoException oErro)
        {
            throw new GoException(oErro.Message);
        }
        catch (GoExceptionOperacional oErroOper)
        {
            throw new GoExceptionOperacional(oErroOper.Message);
        }
        catch (System.Exception oExceAlert)
        {
            throw new System.Exception(oExceAlert.Message);
        }
        finally
        {
            if (oDt != null)
            {
                oDt.Dispose();
            }

            oDAL = null;
            oCmd = null;
        }
    }

    /// <summary>
    /// Runs GLBSP_ACOMPANHAMENTO_RECEBIMENTO_ALERTAS_LISTA with five optional filters; each filter
    /// is marked nullable and is sent as null when not given.
    /// </summary>
    public DataTable Lista_AcompanhamentoRecebimentoAlertas(int? sistema, DateTime? periodo_ini, DateTime? periodo_fin, string chave, string usuario)
    {
        DataTable oDt = new DataTable();
        DALTelmerix.csDALTelmerix oDAL = new DALTelmerix.csDALTelmerix();

        DbCommand oCmd = oDAL.Cria_Comando("GLBSP_ACOMPANHAMENTO_RECEBIMENTO_ALERTAS_LISTA");
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] Parametros = new DbParameter[5];
        Parametros[0] = oDAL.Cria_Parametro("@P_SISTEMA");
        Parametros[1] = oDAL.Cria_Parametro("@P_PERIODO_INI");
        Parametros[2] = oDAL.Cria_Parametro("@P_PERIODO_FIN");
        Parametros[3] = oDAL.Cria_Parametro("@P_CHAVE");
        Parametros[4] = oDAL.Cria_Parametro("@P_USUARIO");
        for (int i = 0; i < Parametros.Length; i++)
        {
            Parametros[i].IsNullable = true;
        }

        Parametros[0].Value = sistema;
        Parametros[1].Value = periodo_ini;
        Parametros[2].Value = periodo_fin;
        Parametros[3].Value = chave;
        Parametros[4].Value = usuario;

        oCmd.Parameters.AddRange(Parametros);

        try
        {
            oDAL.ExecuteQuery(ref oCmd, ref oDt);

            return oDt;
        }
        catch (GoException oErro)
        {
            throw new GoException(oErro.Message);
        }
        catch (GoExceptionOperacional oErroOper)
        {
            throw new GoExceptionOperacional(oErroOper.Message);
        }
        catch (System.Exception oExceAlert)
        {
            throw new System.Exception(oExceAlert.Message);
        }
        finally
        {
            if (oDt != null)
            {
                oDt.Dispose();
            }

            oDAL = null;
            oCmd = null;
            Parametros = null;
        }
    }
}
