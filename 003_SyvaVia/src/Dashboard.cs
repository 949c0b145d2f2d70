/*
 * Builds per-user dashboards of cards for a web page. Card definitions are read from a card table
 * filtered by system and by the user's profiles, and a saved JSON layout supplies each card's
 * position and size; the layout is stored per user and falls back to a system-wide default.
 * MontaDashboard drives the flow: it resolves the user's permitted profiles, calls
 * SelecionarCards, makes sure a default layout exists, picks the selected dashboard and calls
 * AdicionarCard for each copy of each card. AdicionarCard wraps a dynamically loaded user control
 * in a grid item and sets its properties by reflection from the parsed parameters and
 * configurations. After rendering, the layout with its updated Padrao flags is written back under
 * the user's own key.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

/// <summary>
/// Serves both as the JSON model of one saved layout (id, default flag, card list) and as the
/// service that queries cards and renders them. MontaDashboard deserializes a list of these from
/// the stored parameter and serializes it back.
/// </summary>
public class Dashboard
{
    public Dashboard() { }

    [JsonProperty("id")]
    public int Id { get; set; }

    /// <summary>
    /// Excluded from the layout JSON, so Dashboard objects read from a stored layout carry no name.
    /// </summary>
    [JsonIgnore]
    public string Nome { get; set; }

    /// <summary>
    /// Marks the dashboard shown when no id is requested. MontaDashboard rewrites this flag so
    /// that, after its loop, only the chosen dashboard keeps it.
    /// </summary>
    [JsonProperty("padrao")]
    public bool Padrao { get; set; }

    /// <summary>
    /// Saved layout entries. One card id can appear several times, and its copies are told apart by
    /// GridStack.Index.
    /// </summary>
    [JsonProperty("cards")]
    public List<GridStack> Cards { get; set; }

    public void InsereCardPerfil(int sistema, int PerfilId, int cardId)
    {
        this.DashboardPerfil_Operacao("I", sistema, PerfilId, cardId);
    }

    /// <summary>
    /// Removes the card/profile link for the given system by sending operation code D to the same
    /// wrapper.
    /// </summary>
    public void ExclueCardPerfil(int sistema, int PerfilId, int cardId)
    {
        this.DashboardPerfil_Operacao("D", sistema, PerfilId, cardId);
    }

    /// <summary>
    /// Returns every card that applies to the system, and CHECADO holds the link row ID when the
    /// card is linked to the profile for that system, else 0. A card with SISTEMA '1,3' appears for
    /// systems 1 and 3, while a blank SISTEMA appears for every system. The link row is matched
    /// only if its own SISTEMA list also contains the system, so a link saved for system 1 leaves
    /// CHECADO 0 when listing system 3.
    /// </summary>
    public DataTable ItensDashboard(int perfilId, int? sistema = null)
    {
        DataTable dataTable = new DataTable();
        // Both variables refer to the same data-access instance; one builds the command and the
        // other the parameters and the query.
        DALTelmerix.csDALTelmerix CSD_AdOrd = new DALTelmerix.csDALTelmerix();
        DALTelmerix.csDALTelmerix dbGlb = CSD_AdOrd;
        DbCommand cmmDataGrid = dbGlb.Cria_Comando(@"
            SELECT d.ID, d.NOME, d.CONTROLE, ISNULL(d.PARAMETROS,'') AS PARAMETROS, ISNULL(d.SISTEMA,0) AS SISTEMA, ISNULL(d.PUBLICO,0) AS PUBLICO
                 , ISNULL(d.DIMENSOES,'') AS DIMENSOES, ISNULL(d.CONFIGURACOES,'') AS CONFIGURACOES, ISNULL(d.MULTIPLOS,1) AS MULTIPLOS, ISNULL(d.EXPANDIR,0) AS EXPANDIR, ISNULL(d.PADRAO,0) AS PADRAO, ISNULL(p.ID, 0) AS CHECADO 
            FROM GLB_DASHBOARD_CARD as d
            LEFT JOIN ( SELECT CARD_ID, ID FROM GLB_CARDINPERFIL WHERE PERFIL_ID = @p_perfilId AND @p_sistema IN ( SELECT item FROM dbo.GLBSF_SPLIT(ISNULL(SISTEMA,''), ',') ) ) as p on d.ID = p.CARD_ID
            WHERE ( ISNULL(d.SISTEMA,'') = '' OR @p_sistema IN ( SELECT item FROM dbo.GLBSF_SPLIT(d.SISTEMA, ',') ) )");
        cmmDataGrid.CommandType = CommandType.Text;

        // Both parameters are always supplied because the SQL text references each of them.
        DbParameter[] pars = new DbParameter[2];
        pars[0] = CSD_AdOrd.Cria_Parametro("@p_perfilId", perfilId);
        // Uses the current system when none is given. The value is matched against each entry
        // of the comma-separated SISTEMA list.
        pars[1] = CSD_AdOrd.Cria_Parametro("@p_sistema", (sistema ?? BaseUtility.GetCodigoSistema()).ToString());
        cmmDataGrid.Parameters.AddRange(pars);
        try
        {
            // The data-access layer fills dataTable through the ref argument.
            CSD_AdOrd.ExecuteQuery(ref cmmDataGrid, ref dataTable);

            return dataTable;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            cmmDataGrid = null;
            CSD_AdOrd = null;
            if (dataTable != null)
                dataTable.Dispose();
        }
    }

    /// <summary>
    /// Sends the operation code, system, profile and card id to the GLBSP_CARDS_IN_PERFIS_OPERACAO
    /// procedure. What each code does is decided by the procedure, and no result is read back.
    /// </summary>
    public void DashboardPerfil_Operacao(string stipo, int sistema, int perfilID, int cardId)
    {
        DALTelmerix.csDALTelmerix CSD_AdOrd = new DALTelmerix.csDALTelmerix();
        DbCommand cmm = CSD_AdOrd.Cria_Comando("GLBSP_CARDS_IN_PERFIS_OPERACAO");
        cmm.CommandType = CommandType.StoredProcedure;

        DbParameter[] pars = new DbParameter[4];
        // Parameters are created without values and then filled in below, in the same order as the
        // array slots.
        pars[0] = CSD_AdOrd.Cria_Parametro("@p_Tp");
        pars[1] = CSD_AdOrd.Cria_Parametro("@p_sistema");
        pars[2] = CSD_AdOrd.Cria_Parametro("@p_perfilID");
        pars[3] = CSD_AdOrd.Cria_Parametro("@p_cardId");

        pars[0].Value = stipo;
        pars[1].Value = sistema;
        pars[2].Value = perfilID;
        pars[3].Value = cardId;

        cmm.Parameters.AddRange(pars);

        try
        {
            CSD_AdOrd.ExecuteNonQuery(ref cmm);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            cmm = null;
            pars = null;
            CSD_AdOrd = null;
        }
    }

    /// <summary>
    /// Chooses between two queries. Administrators, or callers passing no profile, get every card
    /// for the current system with CHECADO fixed at 1, and only this query narrows by cardId when
    /// it is positive. Everyone else gets cards linked to any of the comma-separated profile ids,
    /// plus public cards. For example, with perfilId "4,7" a card linked to profile 7 has CHECADO
    /// equal to its id, and an unlinked public card comes back with CHECADO 0.
    /// </summary>
    public DataTable SelecionarCards(string perfilId = null, int? cardId = null)
    {
        DataTable dataTable = new DataTable();
        DALTelmerix.csDALTelmerix CSD_AdOrd = new DALTelmerix.csDALTelmerix();
        var Sql = string.Empty;

        // AdicionarCard relies on the null-profile path to reread a single card's definition
        // regardless of who is logged in.
        if (BaseUtility.GetUsuarioAdministrador() || perfilId == null)
        {
            Sql = @"SELECT d.ID, d.NOME, d.CONTROLE, ISNULL(d.PARAMETROS,'') AS PARAMETROS, ISNULL(d.SISTEMA,0) AS SISTEMA, ISNULL(d.PUBLICO,0) AS PUBLICO, ISNULL(d.DIMENSOES,'') AS DIMENSOES
                         , ISNULL(d.CONFIGURACOES,'') AS CONFIGURACOES, ISNULL(d.MULTIPLOS,1) AS MULTIPLOS, ISNULL(d.EXPANDIR,0) AS EXPANDIR, ISNULL(d.PADRAO,0) AS PADRAO, 1 AS CHECADO, ISNULL(d.ASYNC,0) AS ASYNC
                    FROM GLB_DASHBOARD_CARD as d (nolock) 
                    WHERE ( ISNULL(d.SISTEMA,'') = '' OR ISNULL(@p_CodigoSistema,0) = 0 OR @p_CodigoSistema IN ( SELECT item FROM dbo.GLBSF_SPLIT(d.SISTEMA, ',') ) ) " + (cardId.HasValue && cardId.Value > 0 ? "AND ISNULL(d.ID,0) = @p_cardId" : string.Empty) + @"
                    ORDER BY NOME";
        }
        else
        {
            // A card linked to several of the given profiles appears once per link because of the
            // LEFT JOIN. MontaDashboard skips the repeated rows by card id.
            Sql = @"SELECT d.ID, d.NOME, d.CONTROLE, ISNULL(d.PARAMETROS,'') AS PARAMETROS, ISNULL(d.SISTEMA,0) AS SISTEMA, ISNULL(d.PUBLICO,0) AS PUBLICO, ISNULL(d.DIMENSOES,'') AS DIMENSOES
                         , ISNULL(d.CONFIGURACOES,'') AS CONFIGURACOES, ISNULL(d.MULTIPLOS,1) AS MULTIPLOS, ISNULL(d.EXPANDIR,0) AS EXPANDIR, ISNULL(d.PADRAO,0) AS PADRAO, ISNULL(p.CARD_ID, 0) AS CHECADO, ISNULL(d.ASYNC,0) AS ASYNC
                    FROM GLB_DASHBOARD_CARD as d (nolock) 
                    LEFT JOIN( SELECT CARD_ID FROM GLB_CARDINPERFIL (nolock) WHERE PERFIL_ID in ( SELECT item FROM dbo.GLBSF_SPLIT(@p_perfilId, ',') ) AND ( ISNULL(@p_CodigoSistema,0) = 0 OR @p_CodigoSistema IN ( SELECT item FROM dbo.GLBSF_SPLIT(ISNULL(SISTEMA,''), ',') ) ) ) as p on d.ID = p.CARD_ID
                    WHERE ( ISNULL(p.CARD_ID, 0) <> 0 OR d.PUBLICO = 1) AND ( ISNULL(d.SISTEMA,'') = '' OR ISNULL(@p_CodigoSistema,0) = 0 OR @p_CodigoSistema IN ( SELECT item FROM dbo.GLBSF_SPLIT(d.SISTEMA, ',') ) ) ORDER BY NOME";
        }

        // All three parameters are added even when the chosen SQL does not use @p_cardId. A system
        // code of 0 switches off the system filter through the ISNULL(...,0) = 0 tests.
        DbParameter[] pars = new DbParameter[3];
        pars[0] = CSD_AdOrd.Cria_Parametro("@p_perfilId", perfilId);
        pars[1] = CSD_AdOrd.Cria_Parametro("@p_cardId", cardId, true);
        pars[2] = CSD_AdOrd.Cria_Parametro("@p_CodigoSistema", BaseUtility.GetCodigoSistema().ToString(), true);

        DbCommand cmmDataGrid = CSD_AdOrd.Cria_Comando(Sql);
        cmmDataGrid.CommandType = CommandType.Text;
        cmmDataGrid.Parameters.AddRange(pars);
        try
        {
            CSD_AdOrd.ExecuteQuery(ref cmmDataGrid, ref dataTable);

            return dataTable;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            cmmDataGrid = null;
            CSD_AdOrd = null;
            if (dataTable != null)
                dataTable.Dispose();
        }
    }

    /// <summary>
    /// Reads recent log activity through the GLB_LOG_DASHBOARD_LISTA procedure on the separate log
    /// connection string rather than the default one. Paging and the sample-data flag are passed
    /// straight through to the procedure.
    /// </summary>
    public DataTable AtividadesRecentes_Lista(string Usuario, DateTime DataIni, DateTime DataFin, string Funcao, string Operacao, int? nroPagina, int? qtdLinhas, bool dadosFicticios = false)
    {
        DataTable dataTable = new DataTable();

        DALTelmerix.csDALTelmerix CSD_AdOrd = new DALTelmerix.csDALTelmerix(BaseUtility.Retorna_StringConexao_Log(), "System.Data.SqlClient", false);
        DbCommand cmmDataGrid = CSD_AdOrd.Cria_Comando("GLB_LOG_DASHBOARD_LISTA");
        cmmDataGrid.CommandType = CommandType.StoredProcedure;
        DbParameter[] pars = new DbParameter[9];
        pars[0] = CSD_AdOrd.Cria_Parametro("@p_SISTEMA");
        pars[1] = CSD_AdOrd.Cria_Parametro("@p_DATAINI");
        pars[2] = CSD_AdOrd.Cria_Parametro("@p_DATAFIM");
        pars[3] = CSD_AdOrd.Cria_Parametro("@p_USUARIO");
        pars[4] = CSD_AdOrd.Cria_Parametro("@p_FUNCAO");
        pars[5] = CSD_AdOrd.Cria_Parametro("@p_OPERACAO");
        pars[6] = CSD_AdOrd.Cria_Parametro("@p_OffSet");
        pars[7] = CSD_AdOrd.Cria_Parametro("@p_NroLinhas");
        pars[8] = CSD_AdOrd.Cria_Parametro("@p_DadosFicticios");

        // Every parameter is marked nullable before values are assigned, because user, function,
        // operation and page may all be null.
        for (int i = 0; i < pars.Length; i++)
            pars[i].IsNullable = true;
        // The system always comes from the current context, not from an argument.
        pars[0].Value = BaseUtility.GetCodigoSistema();
        pars[1].Value = DataIni;
        pars[2].Value = DataFin;
        pars[3].Value = Usuario;
        pars[4].Value = Funcao;
        pars[5].Value = Operacao;
        // The page number goes into the offset parameter unchanged, so any conversion from page to
        // offset happens inside the procedure.
        pars[6].Value = nroPagina;
        // A missing page size defaults to 10 rows.
        pars[7].Value = qtdLinhas ?? 10;
        pars[8].Value = dadosFicticios;

        cmmDataGrid.Parameters.AddRange(pars);
        try
        {
            CSD_AdOrd.ExecuteQuery(ref cmmDataGrid, ref dataTable);
            return dataTable;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            // This method disposes the command and closes the log connection explicitly, unlike
            // the other queries in this class.
            cmmDataGrid.Dispose();
            CSD_AdOrd.FechaConexao();
            pars = null;
            CSD_AdOrd = null;
        }
    }

    /// <summary>
    /// Renders the chosen dashboard into controleDashboard. DashboardID works in both directions:
    /// if it is null, it is set to the first dashboard (by Id) flagged Padrao; if it is given, the
    /// Padrao flags are rewritten to match it. ToggleDash hides the thumbnail gallery, is passed to
    /// cards as DadosFicticios and skips the final save. AjaxQueue is the starting AJAX request
    /// queue size.
    /// </summary>
    public void MontaDashboard(GoPageBase oPage, ref int? DashboardID, Control controleDashboard, Control controleScroll, Control controleSemCards, Control divToggle, bool ToggleDash, bool IgnorarPostBack, int AjaxQueue)
    {
        ParamSistema paramSistema = null;
        List<Dashboard> dashboards = null;

        // The "no cards" placeholder is shown up front and hidden once the first visible card is
        // added.
        if (controleSemCards != null)
            controleSemCards.Visible = true;

        // Without an authenticated user nothing is rendered and nothing is saved.
        MembershipUser member = System.Web.Security.Membership.GetUser();

        if (member != null)
        {
            try
            {
                // Keeps only profiles whose permite value is non-null and non-zero, then joins
                // them. Rows (4, permite 1), (7, permite 0) and (9, null) give "4". With no rows
                // the result is an empty string rather than null, so non-administrators still take
                // the profile-based query.
                var perfis = new PerfilUsuario().PerfisUser(member.UserName).AsEnumerable().Where(w => !(w["permite"] is DBNull) && Convert.ToInt32(w["permite"]) != 0).Select(s => s["perfilid"].ToString());
                String perfilId = String.Join(",", perfis);

                using (DataTable DataTableCards = SelecionarCards(perfilId))
                {
                    paramSistema = new ParamSistema();
                    // The parameter name is passed already wrapped in single quotes.
                    var listaDash = paramSistema.ListaParametros(BaseUtility.GetCodigoSistema(), "'DASHBOARD_DEFAULT'");

                    // If the system has no default layout yet, one is built from every card
                    // flagged PADRAO, stored, and then used in memory. Element 3 of the parameter
                    // list holds the layout as UTF-8 bytes, which is why the list is padded with
                    // three nulls.
                    if (listaDash == null || listaDash.Count == 0 || listaDash[3] == null || string.IsNullOrWhiteSpace(listaDash[3].ToString()))
                    {
                        List<Dashboard> dashboardsDef = new List<Dashboard>();
                        Dashboard dashboardDef = new Dashboard();
                        dashboardDef.Id = 0;
                        dashboardDef.Padrao = true;
                        dashboardDef.Cards = new List<GridStack>();
                        // The parameterless call takes the administrator query, so every card in
                        // the system flagged PADRAO = 1 enters the default layout with no position
                        // or size.
                        using (var dtCards = SelecionarCards())
                            if (dtCards != null && dtCards.Rows.Count > 0)
                                foreach (var linha in dtCards.Select("PADRAO = 1"))
                                {
                                    GridStack g = new GridStack();
                                    g.Id = int.Parse(linha["ID"].ToString());
                                    // Index 1 marks the card as the first saved copy, which is why
                                    // the render loop below shows it as visible.
                                    g.Index = 1;
                                    dashboardDef.Cards.Add(g);
                                }

                        dashboardsDef.Add(dashboardDef);

                        var values = JsonConvert.SerializeObject(dashboardsDef, BaseUtility.jsonSettings);
                        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(values);
                        // Stores the generated default under DASHBOARD_DEFAULT using operation
                        // code U.
                        paramSistema.GravaParametros("U", BaseUtility.GetCodigoSistema(), "DASHBOARD_DEFAULT", null, bytes);

                        listaDash = new System.Collections.ArrayList(4);
                        listaDash.Add(null);
                        listaDash.Add(null);
                        listaDash.Add(null);
                        listaDash.Add(bytes);
                    }

                    // Looks up the user's own layout under DASHBOARD_ plus the user name.
                    var listaParam = paramSistema.ListaParametros(BaseUtility.GetCodigoSistema(), "'DASHBOARD_" + System.Web.Security.Membership.GetUser().UserName + "'");

                    // The default is used only when the user has no entry at all. A user entry
                    // whose element 3 is blank skips the rendering block below.
                    if (listaParam == null || listaParam.Count == 0)
                        listaParam = listaDash;

                    if (listaParam != null && (listaParam.Count > 3 && listaParam[3] != null && !string.IsNullOrWhiteSpace(listaParam[3].ToString())))
                    {
                        // The scroll limiter and grid-stack setup scripts are queued only when a
                        // layout is about to be rendered, and each is guarded by a typeof check in
                        // case the page lacks it.
                        if (controleScroll != null && oPage != null)
                            oPage.oRadAjaxManager.ResponseScripts.Add("if (typeof delimitarScrollJanela === 'function') { delimitarScrollJanela('" + controleScroll.ClientID + "'); }");

                        if (oPage != null)
                            oPage.oRadAjaxManager.ResponseScripts.Add("if (typeof configurarGridStack === 'function') { configurarGridStack(); }");

                        // Strips "data-" and "gs-" everywhere in the JSON text, so attribute-style
                        // names map to bare names: "data-gs-x" becomes "gs-x" and then "x". The
                        // replacement also applies to any value containing those substrings.
                        dashboards = (JsonConvert.DeserializeObject<List<Dashboard>>(System.Text.Encoding.UTF8.GetString((byte[])listaParam[3]).Replace("data-", "").Replace("gs-", ""), BaseUtility.jsonSettings));

                        // The thumbnail gallery is shown only outside toggle mode, and toggle mode
                        // is what each thumbnail itself renders.
                        if (divToggle != null)
                            divToggle.Visible = !ToggleDash;

                        if (dashboards != null && dashboards.Count > 0)
                            foreach (Dashboard dashboard in dashboards.OrderBy(o => o.Id))
                            {
                                if (DashboardID != null)
                                    dashboard.Padrao = DashboardID.Value == dashboard.Id;
                                else if (dashboard.Padrao)
                                    DashboardID = dashboard.Id;

                                // Each dashboard gets a frame showing a loader image. Its data-src
                                // points to an encrypted Dashboard.aspx URL that renders that
                                // dashboard in toggle mode without header or footer. "Aplicar"
                                // calls selecionarDashboard(id), and "Abrir" opens the same page
                                // outside toggle mode in a popup.
                                if (oPage != null && divToggle != null && divToggle.Visible)
                                {
                                    var dashFrame = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
                                    // Uses the same selection test as the render block below, so
                                    // the frame marked selected is the dashboard whose cards are
                                    // rendered.
                                    dashFrame.Attributes.Add("class", "dash-frame" + (((DashboardID == null && dashboard.Padrao) || (DashboardID != null && DashboardID == dashboard.Id)) ? " selected" : string.Empty));

                                    var img = new HtmlImage();
                                    img.Src = oPage.Request.ApplicationPath.TrimEnd('/') + "/assets/img/thumb-loader.gif";
                                    // The query string is encrypted and then URL-encoded so it can
                                    // sit after the ? of the URL.
                                    img.Attributes.Add("data-src", oPage.Page.Request.ApplicationPath.TrimEnd('/') + "/Dashboard.aspx?" + oPage.Server.UrlEncode(SolvaDex.CryptorEngine.Encrypt("controle=Controles/ucLogado.ascx&esconderHeader=true&esconderFooter=true&parametros=ToggleDash:true;Dashboard:" + dashboard.Id, true)));
                                    img.Attributes.Add("data-nothumb", oPage.Page.Request.ApplicationPath.TrimEnd('/') + "/assets/img/no-thumb.png");

                                    dashFrame.Controls.Add(img);

                                    var overlay = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
                                    overlay.Attributes.Add("class", "dash-frame-overlay");

                                    var btSelect = new HtmlButton();
                                    btSelect.Attributes.Add("type", "button");
                                    btSelect.Attributes.Add("class", "gobtn gobtn-6em gobtn-green gobtn-noimage");
                                    btSelect.Attributes.Add("style", "border-radius: 0 2em 2em 0");
                                    btSelect.Attributes.Add("data-dash", dashboard.Nome);
                                    btSelect.Attributes.Add("onclick", "selecionarDashboard(" + dashboard.Id + ")");
                                    btSelect.InnerHtml = "Aplicar";

                                    var btOpen = new HtmlButton();
                                    btOpen.Attributes.Add("type", "button");
                                    btOpen.Attributes.Add("class", "gobtn gobtn-6em gobtn-blue gobtn-noimage");
                                    btOpen.Attributes.Add("style", "border-radius: 2em 0 0 2em");
                                    // The popup takes 80% of the screen in each direction, so a
                                    // 1920x1080 screen gives 1536x864.
                                    btOpen.Attributes.Add("onclick", "var w = screen.width; var h = screen.height; w = (w / 100) * 80; h = (h / 100) * 80; OpenJanelaExterna('Dashboard', '" + oPage.Request.ApplicationPath.TrimEnd('/') + "/Dashboard.aspx?" + oPage.Server.UrlEncode(SolvaDex.CryptorEngine.Encrypt("controle=Controles/ucLogado.ascx&parametros=ToggleDash:false;dashboard:" + dashboard.Id, true)) + "', h, w)");
                                    btOpen.InnerHtml = "Abrir";

                                    overlay.Controls.Add(btSelect);
                                    overlay.Controls.Add(btOpen);

                                    dashFrame.Controls.Add(overlay);

                                    var inner = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
                                    inner.Attributes.Add("class", "dash-frame-check");
                                    inner.InnerHtml = "<span></span>";

                                    dashFrame.Controls.Add(inner);

                                    divToggle.Controls.Add(dashFrame);
                                }

                                // Only the selected dashboard's cards are rendered. The other
                                // dashboards contribute thumbnails only.
                                if (((DashboardID == null && dashboard.Padrao) || (DashboardID != null && DashboardID == dashboard.Id)))
                                {
                                    // Removes grid items already rendered, identified by having
                                    // both data-id and data-index. Without this, AdicionarCard
                                    // would find matching id/index pairs and skip every card on a
                                    // repeated call.
                                    if (controleDashboard.Controls != null && controleDashboard.Controls.Count > 0)
                                    {
                                        var objRemover = controleDashboard.Controls.Cast<object>().Where(w => w is System.Web.UI.HtmlControls.HtmlGenericControl && !string.IsNullOrWhiteSpace((w as System.Web.UI.HtmlControls.HtmlGenericControl).Attributes["data-id"]) && !string.IsNullOrWhiteSpace((w as System.Web.UI.HtmlControls.HtmlGenericControl).Attributes["data-index"])).ToArray();

                                        for (int X = 0; X < objRemover.Length; X++)
                                            controleDashboard.Controls.Remove(objRemover[X] as Control);
                                    }

                                    // Grows by one for each visible synchronous card, so their
                                    // data requests can all be queued together.
                                    int RequestQueueSize = AjaxQueue;
                                    List<GridStack> cardLoadModel = new List<GridStack>();
                                    // Walks the cards the user may see. cardLoadModel collects
                                    // every copy created, saved or new.
                                    foreach (DataRow r in DataTableCards.Rows)
                                    {
                                        int cardID = Convert.ToInt32(r["ID"]);
                                        // This is a deferred query over cardLoadModel, so it
                                        // reflects cards added later. A card id that already has
                                        // copies (a repeated row from the profile join) is
                                        // skipped.
                                        var listaAdd = cardLoadModel.Where(c => c.Id == cardID);

                                        if (listaAdd.Count() < 1)
                                        {
                                            // MULTIPLOS is the number of copies to render, with
                                            // null or blank counting as 1.
                                            int multiplicador = r["multiplos"] is DBNull || string.IsNullOrWhiteSpace(r["multiplos"].ToString()) ? 1 : int.Parse(r["multiplos"].ToString());
                                            bool async = r["async"] is DBNull ? false : Convert.ToBoolean(r["async"].ToString());

                                            var dashCards = dashboard.Cards.Where(w => w.Id == cardID);

                                            // Runs at least once and adds copies until the card
                                            // has multiplicador of them. With 3 copies wanted and
                                            // saved indexes 1 and 2, the first two passes reuse
                                            // those entries and the third creates a new entry,
                                            // which the else branch numbers 3.
                                            do
                                            {
                                                // Picks the first saved layout entry for this card
                                                // whose Index is not yet used by an added copy.
                                                GridStack card = dashCards.Where(w => listaAdd.Count(c => c.Index == w.Index) == 0).FirstOrDefault();

                                                // A copy missing from the layout gets a fresh entry
                                                // with no saved position or size.
                                                if (card == null)
                                                {
                                                    card = new GridStack();
                                                    card.Id = cardID;
                                                }

                                                // DIMENSOES uses the key:value;key:value form, for
                                                // example "defaultHeight:4;defaultWidth:6" gives
                                                // height 4 and width 6 when nothing was saved.
                                                var dimensoes = dashboard.MontaDicionario(r["DIMENSOES"].ToString());

                                                card.Nome = r["NOME"].ToString();
                                                card.Controle = r["CONTROLE"].ToString();
                                                card.Parametros = dashboard.MontaDicionario(r["PARAMETROS"].ToString());
                                                // A saved size always wins over the defaults. With
                                                // neither present the size stays null.
                                                card.Altura = card.Altura ?? (dimensoes.ContainsKey("defaultHeight") ? int.Parse(dimensoes["defaultHeight"]) : (int?)null);
                                                card.Largura = card.Largura ?? (dimensoes.ContainsKey("defaultWidth") ? int.Parse(dimensoes["defaultWidth"]) : (int?)null);
                                                card.TemExpandir = r["EXPANDIR"] != null && !string.IsNullOrWhiteSpace(r["EXPANDIR"].ToString()) ? bool.Parse(r["EXPANDIR"].ToString()) : false;

                                                // Default configurations from the card definition
                                                // are attached here only when the gallery is shown
                                                // and the layout entry has none.
                                                if (divToggle != null && divToggle.Visible)
                                                    if (card.Configuracoes == null || card.Configuracoes.Count == 0)
                                                        if (r["CONFIGURACOES"] != null && !string.IsNullOrWhiteSpace(r["CONFIGURACOES"].ToString()))
                                                            card.Configuracoes = JsonConvert.DeserializeObject<List<GridStack.CardConfiguracoes>>(r["CONFIGURACOES"].ToString(), BaseUtility.jsonSettings);

                                                // Copies from the saved layout are rendered visible.
                                                // Synchronous ones reload their data
                                                // (RecuperacaoDados true) and count toward the
                                                // queue; asynchronous ones are started by script
                                                // instead.
                                                if (card.Index > 0)
                                                {
                                                    dashboard.AdicionarCard(oPage, controleDashboard, card, ToggleDash, IgnorarPostBack, true, dashboard.Id, !async, null, async);

                                                    if (!async)
                                                        RequestQueueSize += 1;

                                                    if (controleSemCards != null && controleSemCards.Visible)
                                                        controleSemCards.Visible = false;
                                                }
                                                else
                                                {
                                                    // An unsaved copy gets the next index after the
                                                    // copies already added and is rendered hidden
                                                    // without loading data; for example, two existing
                                                    // copies give Index 3.
                                                    card.Index = cardLoadModel.Where(c => c.Id == card.Id).Count() + 1;
                                                    dashboard.AdicionarCard(oPage, controleDashboard, card, ToggleDash, IgnorarPostBack, false, dashboard.Id, RecuperacaoDados: false);
                                                }

                                                // Both saved and new copies are recorded, and the
                                                // count is recomputed so the loop condition sees the
                                                // new copy.
                                                cardLoadModel.Add(card);
                                                listaAdd = cardLoadModel.Where(w => w.Id == cardID);
                                            }
                                            while (listaAdd.Count() < multiplicador);
                                        }
                                    }

                                    // The queue size is only ever raised, never lowered below what
                                    // the page already had.
                                    if (oPage != null && oPage.oRadAjaxManager.RequestQueueSize < RequestQueueSize)
                                        oPage.oRadAjaxManager.RequestQueueSize = RequestQueueSize;
                                }
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                paramSistema = null;
            }

            // Saves the layout with its updated Padrao flags under the user's key, so the default
            // layout is copied to the user on the first visit. Toggle-mode renders never save.
            if (!ToggleDash && DashboardID != null && dashboards != null)
            {
                var valuesParam = JsonConvert.SerializeObject(dashboards, BaseUtility.jsonSettings);
                byte[] bytesParam = System.Text.Encoding.UTF8.GetBytes(valuesParam);
                new ParamSistema().GravaParametros("U", BaseUtility.GetCodigoSistema(), "DASHBOARD_" + member.UserName, null, bytesParam);
            }
        }
    }

    /// <summary>
    /// Adds one card copy under controleReferencia, and does nothing when oPage is null or a grid
    /// item with the same data-id and data-index already exists. With RecuperacaoDados, the card's
    /// definition and configurations are reloaded and RecuperacaoDadosArgs are applied on top. The
    /// user control is loaded from card.Controle and configured by reflection. Errors are swallowed
    /// unless debugging is enabled.
    /// </summary>
    public void AdicionarCard(GoPageBase oPage, Control controleReferencia, GridStack card, bool ToggleDash, bool IgnorarPostBack, bool Visible, int DashID, bool RecuperacaoDados = false, Dictionary<string, object> RecuperacaoDadosArgs = null, bool async = false)
    {
        if (oPage != null)
        {
            try
            {
                if (controleReferencia.Controls != null && controleReferencia.Controls.Count > 0)
                {
                    var cardOnDash = controleReferencia.Controls.Cast<object>()
                        .Count(w => (w is System.Web.UI.HtmlControls.HtmlGenericControl
                            && (w as System.Web.UI.HtmlControls.HtmlGenericControl).Attributes["data-id"] == card.Id.ToString()
                            && (w as System.Web.UI.HtmlControls.HtmlGenericControl).Attributes["data-index"] == card.Index.ToString()));
                    if (cardOnDash > 0)
                        return;
                }

                // Card 7 with Index 2 gives "load_crd0007idx02". PadLeft sets a minimum width
                // only, so id 12345 stays five digits long.
                string nomeControle = $@"load_{"crd"}{card.Id.ToString().PadLeft(4, '0')}{"idx"}{card.Index.ToString().PadLeft(2, '0')}";

                // The target defaults to the reference control itself and is replaced below by a
                // wrapper div, except for asynchronous data recovery, where the user control goes
                // straight into controleReferencia.
                Control controle = controleReferencia;

                if (RecuperacaoDados)
                {
                    // A null profile forces the administrator query, narrowed to this card id.
                    using (var dtCards = SelecionarCards(null, card.Id))
                    {
                        if (dtCards != null && dtCards.Rows.Count > 0)
                        {
                            var linha = dtCards.Rows[0];
                            card.Nome = linha["NOME"].ToString();
                            card.Controle = linha["CONTROLE"].ToString();
                            card.Parametros = MontaDicionario(linha["PARAMETROS"].ToString());

                            // Reads the user's stored layout again to recover configurations saved
                            // for this card.
                            var listaDash = new ParamSistema().ListaParametros(BaseUtility.GetCodigoSistema(), "'DASHBOARD_" + System.Web.Security.Membership.GetUser().UserName + "'");

                            if (listaDash != null && listaDash.Count > 3 && listaDash[3] != null && !string.IsNullOrWhiteSpace(listaDash[3].ToString()))
                            {
                                var dashboards = (JsonConvert.DeserializeObject<List<Dashboard>>(System.Text.Encoding.UTF8.GetString((byte[])listaDash[3]).Replace("data-", "").Replace("gs-", ""), BaseUtility.jsonSettings));

                                if (dashboards != null && dashboards.Count > 0)
                                {
                                    var dash = dashboards.Where(w => w.Id == DashID).FirstOrDefault();

                                    if (dash != null && dash.Cards != null && dash.Cards.Count > 0)
                                    {
                                        // Matches by card Id only, so every copy of a card takes
                                        // the configurations of its first saved copy.
                                        var cardExistente = dash.Cards.Where(w => w.Id == card.Id).FirstOrDefault();

                                        if (cardExistente != null && cardExistente.Configuracoes != null)
                                            card.Configuracoes = cardExistente.Configuracoes;
                                    }
                                }
                            }

                            // Falls back to the JSON configuration list stored on the card
                            // definition.
                            if (card.Configuracoes == null || card.Configuracoes.Count == 0)
                                if (linha["CONFIGURACOES"] != null && !string.IsNullOrWhiteSpace(linha["CONFIGURACOES"].ToString()))
                                    card.Configuracoes = JsonConvert.DeserializeObject<List<GridStack.CardConfiguracoes>>(linha["CONFIGURACOES"].ToString(), BaseUtility.jsonSettings);

                            if (RecuperacaoDadosArgs != null && RecuperacaoDadosArgs.Count > 0)
                            {

                                if (card.Configuracoes == null)
                                    card.Configuracoes = new List<GridStack.CardConfiguracoes>();

                                // Each argument overrides the configuration of the same name or is
                                // appended as a new one. For example, {"periodo": 30} sets Valor
                                // of an existing "periodo" entry to 30 or adds such an entry.
                                foreach (var pair in RecuperacaoDadosArgs)
                                {
                                    var config = card.Configuracoes.Where(w => w.Nome == pair.Key).ToList();
                                    if (config != null && config.Count > 0)
                                        config.ToList().ForEach(f => { if (f.Nome == pair.Key) f.Valor = pair.Value; });
                                    else
                                        card.Configuracoes.Add(new GridStack.CardConfiguracoes() { Nome = pair.Key, Valor = pair.Value });
                                }
                            }
                        }
                    }
                }

                // The wrapper carries the dashboard id, card id, index, the name of the client
                // load function and the control path as data attributes.
                if (!RecuperacaoDados || (RecuperacaoDados && !async))
                {
                    controle = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
                    (controle as System.Web.UI.HtmlControls.HtmlGenericControl).Attributes.Add("class", @"grid-stack-item");
                    (controle as System.Web.UI.HtmlControls.HtmlGenericControl).Attributes.Add("data-dash", DashID.ToString());
                    (controle as System.Web.UI.HtmlControls.HtmlGenericControl).Attributes.Add("data-id", card.Id.ToString());
                    (controle as System.Web.UI.HtmlControls.HtmlGenericControl).Attributes.Add("data-index", card.Index.ToString());
                    (controle as System.Web.UI.HtmlControls.HtmlGenericControl).Attributes.Add("data-function", nomeControle);
                    (controle as System.Web.UI.HtmlControls.HtmlGenericControl).Attributes.Add("data-card", oPage.Request.ApplicationPath + @"/" + card.Controle);

                    // Saved coordinates are used only when both are non-negative, otherwise
                    // grid-stack positions the card itself. Width and height are written even when
                    // null, which gives empty attributes.
                    if (card.Horizontal >= 0 && card.Vertical >= 0)
                    {
                        (controle as System.Web.UI.HtmlControls.HtmlGenericControl).Attributes.Add("data-gs-x", card.Horizontal.ToString());
                        (controle as System.Web.UI.HtmlControls.HtmlGenericControl).Attributes.Add("data-gs-y", card.Vertical.ToString());
                    }
                    else
                    {
                        (controle as System.Web.UI.HtmlControls.HtmlGenericControl).Attributes.Add("data-gs-auto-position", "yes");
                    }

                    (controle as System.Web.UI.HtmlControls.HtmlGenericControl).Attributes.Add("data-gs-width", card.Largura.ToString());
                    (controle as System.Web.UI.HtmlControls.HtmlGenericControl).Attributes.Add("data-gs-height", card.Altura.ToString());
                }

                // A control path that fails to load is treated like a missing control, and the
                // card is dropped without adding a wrapper.
                System.Web.UI.Control ucControle = null;

                try
                { ucControle = oPage.LoadControl(oPage.Request.ApplicationPath + @"/" + card.Controle); }
                catch { ucControle = null; }

                if (ucControle == null)
                    return;

                var c = (System.Web.UI.UserControl)ucControle;

                // Each of these well-known properties is set only if the loaded control declares
                // it, so controls can opt in to any subset. DadosFicticios receives the ToggleDash
                // value.
                var pi = c.GetType().GetProperty("oPage");
                if (pi != null)
                {
                    pi.SetValue(c, oPage, null);
                }

                pi = c.GetType().GetProperty("RecuperacaoDados");
                if (pi != null)
                {
                    pi.SetValue(c, RecuperacaoDados, null);
                }

                pi = c.GetType().GetProperty("IgnorarPostBack");
                if (pi != null)
                {
                    pi.SetValue(c, IgnorarPostBack, null);
                }

                pi = c.GetType().GetProperty("DadosFicticios");
                if (pi != null)
                {
                    pi.SetValue(c, ToggleDash, null);
                }

                pi = c.GetType().GetProperty("Nome");
                if (pi != null)
                    pi.SetValue(c, card.Nome, null);

                pi = c.GetType().GetProperty("TemConfiguracoes");

                if (pi != null)
                    pi.SetValue(c, card.Configuracoes != null && card.Configuracoes.Count > 0, null);

                pi = c.GetType().GetProperty("TemExpandir");

                if (pi != null)
                    pi.SetValue(c, card.TemExpandir, null);

                // Each parameter key names a control property, and its string value is converted
                // to that property's type. Properties of type GoPageBase are skipped, so the page
                // reference set above stays in place.
                if (card.Parametros != null)
                {
                    foreach (var kv in card.Parametros)
                    {
                        try
                        {
                            pi = c.GetType().GetProperty(kv.Key);
                            if (pi != null && pi.PropertyType != typeof(GoPageBase))
                            {
                                var valor = BaseUtility.ChangeType(kv.Value, pi.PropertyType);
                                pi.SetValue(c, valor, null);
                            }
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                    }
                }

                // Configuration names are URL-decoded and stripped of special characters before
                // the property lookup.
                if (card.Configuracoes != null)
                {
                    foreach (var kv in card.Configuracoes)
                    {
                        try
                        {
                            string pn = kv.Nome;
                            pn = oPage.Server.UrlDecode(pn);
                            pn = BaseUtility.RetiraTodosCaracteresEspeciais(pn);

                            pi = c.GetType().GetProperty(pn);

                            if (pi != null && pi.PropertyType != typeof(GoPageBase))
                            {
                                // An empty value falls back to the configuration's Padrao and then
                                // to the default of the property's type.
                                if (kv.Valor == null || string.IsNullOrEmpty(kv.Valor.ToString()))
                                    kv.Valor = kv.Padrao;

                                if (kv.Valor == null || string.IsNullOrEmpty(kv.Valor.ToString()))
                                    kv.Valor = BaseUtility.GetDefaultValue(pi.PropertyType);

                                if (kv.Valor != null)
                                {
                                    // For bool properties, "true", "yes" or "1" become true and
                                    // "false", "no" or "0" become false, ignoring case. Any other
                                    // text is left for ChangeType. Values for other types are
                                    // URL-decoded as strings.
                                    if (pi.PropertyType == typeof(bool) || pi.PropertyType == typeof(bool?))
                                    {
                                        if (kv.Valor.ToString().ToLower() == "true" || kv.Valor.ToString().ToLower() == "yes" || kv.Valor.ToString() == "1")
                                            kv.Valor = true;
                                        else if (kv.Valor.ToString().ToLower() == "false" || kv.Valor.ToString().ToLower() == "no" || kv.Valor.ToString() == "0")
                                            kv.Valor = false;
                                    }
                                    else
                                        kv.Valor = oPage.Server.UrlDecode(kv.Valor.ToString());
                                }

                                var valor = BaseUtility.ChangeType(kv.Valor, pi.PropertyType);
                                pi.SetValue(c, valor, null);
                            }
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                    }
                }

                // The control ID drops the "load_" prefix, for example "crd0007idx02". The full
                // name stays in data-function and is also the client function invoked below.
                c.ID = nomeControle.Replace("load_", "");

                c.Attributes.Add("data-function", nomeControle);

                controle.Controls.Add(ucControle);

                // Visibility is assigned and tested in one expression. The client load function is
                // called only for a visible asynchronous card that is not recovering data, on a
                // first request or when postbacks are ignored, and only when the system code is
                // 99.
                if ((controle.Visible = Visible) == true)
                {
                    if (async && !RecuperacaoDados && (!oPage.IsPostBack || IgnorarPostBack) && BaseUtility.GetCodigoSistema() == 99)
                        oPage.oRadAjaxManager.ResponseScripts.Add(nomeControle + @"()");
                }

                // Only the wrapper is appended here. In the asynchronous recovery case the user
                // control was already added directly to controleReferencia.
                if (!RecuperacaoDados || (RecuperacaoDados && !async))
                    controleReferencia.Controls.Add(controle);
            }
            catch (Exception ex)
            {
                // Outside debug mode the exception is dropped and the card is simply missing from
                // the page.
                if (HttpContext.Current.IsDebuggingEnabled)
                    throw ex;
            }
        }
    }

    /// <summary>
    /// Parses "key:value;key:value" text into a dictionary, so "a:1;b:2" gives a=1 and b=2. Blank
    /// input yields an empty dictionary. Segments without a colon are skipped, and only the text
    /// between the first and second colon is kept, so "k:1:2" gives k=1. A repeated key makes
    /// Dictionary.Add throw, and the exception reaches the caller.
    /// </summary>
    public Dictionary<string, string> MontaDicionario(string parametros)
    {
        var dict = new Dictionary<string, string>();

        try
        {
            if (!string.IsNullOrWhiteSpace(parametros))
            {
                var Params = parametros.Split(';');
                for (int x = 0; x < Params.Length; x++)
                {
                    if (!string.IsNullOrWhiteSpace(Params[x]))
                    {
                        var Param = Params[x].Split(':');

                        if (Param != null && Param.Length > 1)
                            dict.Add(Param[0], Param[1]);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            throw ex;
        }

        return dict;
    }
}
