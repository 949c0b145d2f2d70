/*
 * Runs report and file generation for a page, either immediately or as scheduled background tasks.
 * For immediate runs, Imprimir and GerarArquivo load the user's pending requests through
 * SolicitacaoProcess. If there are none, they add one through AddLista, process the list and hand
 * the outcome to MostrarResultado. MostrarResultado publishes the result in session keys suffixed
 * with _NomeClasse (ARQUIVO, NOMEARQUIVO, TIPO, OCORRENCIA_, REPORT_DATASOURCE), which OnLoad uses
 * to show or hide the frame panel. ProcSegundoPlano instead registers one or two tasks with
 * SegundoPlano and logs each through GravarLog. Derived pages must set ObjetoClasse and the public
 * flags before these calls, and override CriaSolicitacao and MontaUrliFrame.
 * VerificaItensSolicitados runs on every load and after each run, switching the process and view
 * buttons by whether requests are pending.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Data;
using Telerik.Web.UI;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Stimulsoft.Report.Dialogs;

/// <summary>
/// Settings come in two forms: write-only properties that wrap private fields, and public fields
/// that derived pages assign directly before triggering a run.
/// </summary>
public class GoPageRelatorioBase : GoPageBase
{
   
    #region Controles

    /// <summary>
    /// Control IDs looked up with FindControl in VerificaItensSolicitados; derived pages can
    /// replace them through the setters further down.
    /// </summary>
    private string _NomeBotaoProcessar = "btnProcessar";    
    private string _NomeBotaoGravarSolicitacao = "btnGravarSolicitacao";
    private string _NomeBotaoVisualizarSolicitacao = "btnVisualizarSolicitacao";
        
    /// <summary>
    /// Validation group given to the process button when no requests are pending; the empty default
    /// means it validates the page's default group.
    /// </summary>
    private string _ValidaGrupo = "";
    /// <summary>
    /// Validation group given to the process button while requests are pending; with "A",
    /// validators in the default group no longer block its click.
    /// </summary>
    private string _NaoValidaGrupo = "A";

    private string _NomeUserControlFooter = "goFooter1";
    private string _NomeUserControlHeader = "goHeader1";

    #endregion

    #region Variáveis / Propriedades

    /// <summary>
    /// Serialized into the request row by AddLista and into the first background task by
    /// ProcSegundoPlano.
    /// </summary>
    private object _ObjetoClasse;
    /// <summary>
    /// When non-null, ProcSegundoPlano creates a second background task from this object; when
    /// null, only one task is created.
    /// </summary>
    private object _ObjetoClasse2;
    /// <summary>
    /// A non-zero value makes ProcSegundoPlano call the IncluirTarefa overload that takes an
    /// existing request id; zero selects the overload without it.
    /// </summary>
    private int _IdSolicitacao;
    /// <summary>
    /// Same role as _IdSolicitacao, but for the second task built from _ObjetoClasse2.
    /// </summary>
    private int _IdSolicitacao2;

    // Altera feita para permitir rodar a geração de múltiplos arquivos - Depende da programação em tela.
    // BOOLEANO PARA INFORMAR QUE O PROCESSO QUER GERAR UMA SOLICITAÇÃO, MAS QUE ESTA SOLICITAÇÃO NÃO É UM CADASTRO NORMAL, E SIM PARA PROCESSAR APENAS UMA IMPORTAÇÃO/ENVIO
    private bool _ProcessoEnvio;
        
    /// <summary>
    /// Created lazily by Imprimir, GerarArquivo or VerificaItensSolicitados when null; each of them
    /// calls LeSolicitacoes to refresh the request counts before reading them.
    /// </summary>
    public SolicitacaoProcess Process;

    /// <summary>
    /// Checked first when Imprimir picks the initial panel type, so it wins over _MostrarSoExcel
    /// and _MostrarTodasVisualizacoes.
    /// </summary>
    public bool _MostrarSoPdf;
    /// <summary>
    /// Used only when _MostrarSoPdf is false; it selects "XLSFILE".
    /// </summary>
    public bool _MostrarSoExcel;
    public bool _MostrarTodasVisualizacoes = true;

    /// <summary>
    /// Copied to Process.NaoGerarLOG by Imprimir after the list is read; GerarArquivo does not copy
    /// it.
    /// </summary>
    public bool _NaoGerarLog;

    // SE TIVER UM CÓDIGO DE REFERÊNCIA, ATENTAR QUE ELE PODE ESTAR ARMAZENANDO O CÓDIGO DE CNPJ DA ESCOLA, OU O CÓDIGO DA ESCOLA!
    public int _Codigo;
    
    /// <summary>
    /// When this or _SegundoPlanoDesmembrar is true, AddLista returns true without inserting a
    /// request row. With _SegundoPlanoDesmembrar false, this flag also makes ProcSegundoPlano clear
    /// the session file keys.
    /// </summary>
    public bool _OrigemSegundoPlano;

	/// <summary>
	/// Also suppresses the request insert in AddLista, but keeps ProcSegundoPlano from clearing the
	/// session file keys.
	/// </summary>
	public bool _SegundoPlanoDesmembrar;

    /// <summary>
    /// Set to true by VerificaItensSolicitados when any request is pending; that method does not
    /// reset it to false.
    /// </summary>
    public bool _SolicitacoesPendentes;

    /// <summary>
    /// Start time for the first background task; when null, ProcSegundoPlano uses the current time
    /// plus two minutes.
    /// </summary>
    public DateTime? _Tarefa1_Iniciar_Em;

    /// <summary>
    /// Start time for the second task, with the same two-minute default when null.
    /// </summary>
    public DateTime? _Tarefa2_Iniciar_Em;

    /// <summary>
    /// When true, the second task receives the first task's id as its dependency; when false it
    /// receives 0.
    /// </summary>
    public bool _Tarefa2_Depende_Tarefa1;

    /// <summary>
    /// RECEBE UMA STRING, QUE CONTERÁ UM NOME DE ARQUIVO PARA SER GERADO NO DOWNLOAD.
    /// </summary>
    public string _NomeArquivo = string.Empty;
    
    /// <summary>
    /// RECEBE UMA STRING, QUE CONTERA O TIPO DE ARQUIVO PARA SER GERADO NO DOWNLOAD.
    /// TIPOS ACEITOS:
    /// TXTFILE, TXTFILE_ANSI, XLSFILE, PDFFILE, FILENAME
    /// </summary>
    public string _TipoArquivo = string.Empty;

    /// <summary>
    /// When non-empty, MostrarResultado shows this text in place of its built-in messages in the
    /// "nothing produced" branches. A message left in the MENSAGEM session key still takes
    /// precedence.
    /// </summary>
    public string _MensagemProcessamentoConcluido = string.Empty;
        
    /// <summary>
    /// Overrides the group assigned while requests are pending (default "A").
    /// </summary>
    public string NaoValidaGrupo
    {
        set
        {
            this._NaoValidaGrupo = value;
        }
    }

    /// <summary>
    /// Overrides the group assigned when nothing is pending (default empty).
    /// </summary>
    public string ValidaGrupo
    {
        set
        {
            this._ValidaGrupo = value;
        }
    }

    /// <summary>
    /// Atribui valor positivo, caso a geração de solicitação seja um processo de envio
    /// </summary>
    public bool bProcessoEnvio
    {
        // Also passed to AddLista as bGominio by Imprimir and GerarArquivo, so a send process
        // skips the CriaSolicitacao check.
        set
        {
            this._ProcessoEnvio = value;
        }
    }

    /// <summary>
    /// Atribui um objeto da classe processo
    /// </summary>
    public object ObjetoClasse
    {
        get
        {
            return _ObjetoClasse;
        }
        set
        {
            _ObjetoClasse = value;
        }
    }

    /// <summary>
    /// Atribui um objeto da classe processo
    /// </summary>
    public object ObjetoClasse2
    {
        get
        {
            return _ObjetoClasse2;
        }
        set
        {
            _ObjetoClasse2 = value;
        }
    }

    /// <summary>
    /// Atribui um inteiro que representa o codigo da solicitacao (reaproveita uma solicitação do banco para ser executada no segundo plano)
    /// Usado para quando é programado e carregado do banco
    /// </summary>
    public int IdSolicitacao
    {
        get
        {
            return _IdSolicitacao;
        }
        set
        {
            _IdSolicitacao = value;
        }
    }

    /// <summary>
    /// Atribui um inteiro que representa o codigo da solicitacao (reaproveita uma solicitação do banco para ser executada no segundo plano)
    /// Usado para quando é programado e carregado do banco
    /// </summary>
    public int IdSolicitacao2
    {
        get
        {
            return _IdSolicitacao2;
        }
        set
        {
            _IdSolicitacao2 = value;
        }
    }

    #endregion

    #region Controles

    public string NomeBotaoProcessar
    {
        set
        {
            _NomeBotaoProcessar = value;
        }
    }

    public string NomeBotaoGravarSolicitacao
    {
        set
        {
            _NomeBotaoGravarSolicitacao = value;
        }
    }

    public string NomeBotaoVisualizarSolicitacao
    {
        set
        {
            _NomeBotaoVisualizarSolicitacao = value;
        }
    }

    public string NomeUserControlFooter
    {
        set
        {
            _NomeUserControlFooter = value;
        }
    }

    public string NomeUserControlHeader
    {
        set
        {
            _NomeUserControlHeader = value;
        }
    }

    #endregion

    private Panel _PnlFrameEsconde;
	/// <summary>
	/// Resolved once through GetPanel and cached. It can be null on pages without a pnlFrameEsconde
	/// panel; OnLoad checks for that before using it.
	/// </summary>
	public Panel PnlFrameEsconde
    {
        get
        {
            if (_PnlFrameEsconde == null)
            {
                _PnlFrameEsconde = (Panel)GetPanel("pnlFrameEsconde");
            }
            return _PnlFrameEsconde;
        }
    }

    protected override void InitializeCulture()
    {
        base.InitializeCulture();
    }

    /// <summary>
    /// VerificaItensSolicitados runs before the panel check, so the button state and pending flag
    /// are refreshed on every request, first loads included.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        VerificaItensSolicitados();
        
        // QUANDO A PÁGINA CARREGA, VERIFICA SE EXISTE UM ARQUIVO PARA SER GERADO. SE EXISTIR, GERA NA MESMA ABA, PARA NÃO PARECER QUE DEU ERRO.
        if (this.PnlFrameEsconde != null && this.IsPostBack)
        {
            // SE EXISTIR UM ARQUIVO PROCESSADO OU EM SEGUNDO PLANO, MOSTRA NO IFRAME, CASO CONTRÁRIO, ESCONDE!
            this.PnlFrameEsconde.Visible = ((this.Session["ARQUIVO" + _NomeClasse] != null) ||
                (this.Session["ARQUIVO_PRONTO_" + _NomeClasse] != null));
        }
    }

    /// <summary>
    /// Its result is added as a response script after ProcSegundoPlano and MostrarResultado; the
    /// base returns an empty string, so derived pages override it to provide the client script.
    /// </summary>
    protected virtual string MontaUrliFrame()
    {
        return string.Empty;
    }

    /// <summary>
    /// Force a criação de uma solicitação (sem checagem de usuário!)
    /// </summary>
    /// <param name="bGominio"></param>
    protected virtual bool AddLista(bool bGominio)
    {
        try
        {
            // SE NÃO CONSEGUIU CRIAR A SOLICITAÇÃO, RETORNA ERRO
            if (!bGominio)
            {
                // Derived pages validate the user's input here; the base implementation returns
                // false, so without an override nothing is ever queued.
                if (!CriaSolicitacao())
                {
                    return false;
                }
            }

            // Background runs stop here, because ProcSegundoPlano registers its own task instead
            // of a request row.
            if (_OrigemSegundoPlano || _SegundoPlanoDesmembrar)
            {
                return true;
            }

            oSolicita = new Solicitacao();                
            oSolicita.Solicitacao_Operacao(
                "I",
                null,
                Membership.GetUser().UserName,
                _NomeClasse,
                Serializa.SerializaObjeto(_ObjetoClasse),
                false,
                "",
                _ProcessoEnvio
                );

            return true;
        }
        finally
        {
            // Runs even when the insert throws, so the inherited oSolicita field is cleared after
            // every call.
            oSolicita = null;
        }
    }

    /// <summary>
    /// Always validates through CriaSolicitacao before inserting.
    /// </summary>
    protected virtual bool AddLista()
    {
        return this.AddLista(false);
    }

    /// <summary>
    /// IDENTIFICAR SE A LISTA QUE O USUÁRIO MONTOU ESTÁ CONSISTENTE PARA A GERAÇÃO DO ARQUIVO.
    /// </summary>
    /// <returns></returns>
    protected virtual bool CriaSolicitacao()
    {
        return false;
    }

    protected virtual void ProcSegundoPlano()
    {
        // Runs a single background schedule with CriaSolicitacao validation.
        this.ProcSegundoPlano(false);
    }

    /// <summary>
    /// Passing true skips CriaSolicitacao inside AddLista. The session clearing happens before the
    /// early return, so it takes effect even when AddLista fails.
    /// </summary>
    protected virtual void ProcSegundoPlano(bool ComSolicitacoesMultiplas)
    {
        bool bAddLista = AddLista(ComSolicitacoesMultiplas);

        // Limpa as sessions da classe anterior
        if (this._OrigemSegundoPlano && this._SegundoPlanoDesmembrar == false)
        {
            this.Session["ARQUIVO" + _NomeClasse] = null;
            this.Session["NOMEARQUIVO" + _NomeClasse] = null;
            this.Session["TIPO" + _NomeClasse] = null;
        }
        
        if (!bAddLista)
        {
            return;
        }        
        // Tasks are registered and later reloaded by GravarLog through the log connection string.
        SegundoPlano oSegPla = new SegundoPlano(BaseUtility.Retorna_StringConexao_Log());

        int id_seg_plano = 0;

        // Default start is two minutes after the call; a request made at 10:00:00 is scheduled for
        // 10:02:00 unless _Tarefa1_Iniciar_Em is set.
        DateTime iniciar_data = DateTime.Now.AddMinutes(2);

        if (_Tarefa1_Iniciar_Em.HasValue)
        {
            iniciar_data = Convert.ToDateTime(_Tarefa1_Iniciar_Em);
        }
                    
        //Verifica se é uma edição de solicitação (programação de envios) ou inclusão.
        //Caso seja edição, atualiza a solicitação na base.
        if (_IdSolicitacao != 0)
        {
            // Editing an existing schedule: the stored request id is passed so the task reuses it.
            id_seg_plano =
            oSegPla.IncluirTarefa(
                Membership.GetUser().UserName,
                _NomeClasse,
                Serializa.SerializaObjeto(this.ObjetoClasse),
                BaseUtility.GetCodigoSistema(),
                _IdSolicitacao,
                _Codigo,
                iniciar_data);
        }
        else
        {
            // New schedule: same arguments without a request id.
            id_seg_plano =
            oSegPla.IncluirTarefa(
                Membership.GetUser().UserName,
                _NomeClasse,
                Serializa.SerializaObjeto(this.ObjetoClasse),
                BaseUtility.GetCodigoSistema(),                
                _Codigo,
                iniciar_data);
        }

        // Stores the first task id under ID_ plus the class name; Imprimir and GerarArquivo reset
        // this key to an empty string.
        this.Session["ID_" + _NomeClasse] = id_seg_plano;

        // Each task is logged right after it is registered, so the log reflects the values
        // actually stored.
        this.GravarLog(id_seg_plano);

        int id_seg_plano_2 = 0;

        // The second task shares the user, class name and _Codigo, and differs only in its object,
        // start time and optional dependency. For example, if the first task got id 57 and
        // _Tarefa2_Depende_Tarefa1 is true, 57 is passed as the dependency.
        if (_ObjetoClasse2 != null)
        {
            DateTime iniciar_data_2 = DateTime.Now.AddMinutes(2);

            if (_Tarefa2_Iniciar_Em.HasValue)
            {
                iniciar_data_2 = Convert.ToDateTime(_Tarefa2_Iniciar_Em);
            }
            
            if (_IdSolicitacao2 != 0)
            {
                id_seg_plano_2 =
                    oSegPla.IncluirTarefa(
                    Membership.GetUser().UserName,
                    _NomeClasse,
                    Serializa.SerializaObjeto(this.ObjetoClasse2),
                    BaseUtility.GetCodigoSistema(),
                    _IdSolicitacao2,
                    _Codigo,
                    iniciar_data_2,
                    _Tarefa2_Depende_Tarefa1 ? id_seg_plano : 0);
            }
            else
            {
                id_seg_plano_2 =
                    oSegPla.IncluirTarefa(
                    Membership.GetUser().UserName,
                    _NomeClasse,
                    Serializa.SerializaObjeto(this.ObjetoClasse2),
                    BaseUtility.GetCodigoSistema(),                    
                    _Codigo,
                    iniciar_data_2,
                    _Tarefa2_Depende_Tarefa1 ? id_seg_plano : 0);
            }

            // Logged separately, so each task gets its own log entry.
            this.GravarLog(id_seg_plano_2);
        }

        // Shows the frame panel and sends the derived page's script after scheduling, even when
        // only one task was created.
        this.PnlFrameEsconde.Visible = true;
        this.oRadAjaxManager.ResponseScripts.Add(MontaUrliFrame());
    }

    /// <summary>
    /// Reloads the task by id instead of using in-memory values. It returns without logging when no
    /// row exists or when the stored object does not deserialize to a Processo.
    /// </summary>
    protected virtual void GravarLog(int id_seg_plano)
    {
        SegundoPlano oSP = new SegundoPlano(BaseUtility.Retorna_StringConexao_Log());
        DataTable dt = oSP.Tarefa_Lista(id_seg_plano);

        if (dt.Rows.Count == 0)
        {
            return;
        }

        object objClasseSerializada = Serializa.DeserializaObjeto((byte[])dt.Rows[0]["objeto"]);

        if (objClasseSerializada == null
            ||
            !(objClasseSerializada is Processo))
        {
            return;
        }

        // Zero codes are logged as null; for example, Codigo1 = 0 and Codigo2 = 5 give entidade
        // null and ano 5. Codigo3 to Codigo6 are passed as they are.
        int? gs_entidade = ((objClasseSerializada as Processo).Codigo1 == 0) ? null : (objClasseSerializada as Processo).Codigo1;
        int? gs_ano = ((objClasseSerializada as Processo).Codigo2 == 0) ? null : (objClasseSerializada as Processo).Codigo2;

        // The appended HTML summary has constant values for the schedule type ("Uma vez"), e-mail
        // ("Não") and SMS ("Não"); only the id and the start time vary.
        StringBuilder Html = new StringBuilder();
        Html.AppendLine();
        Html.AppendFormat("<strong>Dados do agendamento</strong>");
        Html.AppendLine();
        Html.AppendFormat("<strong>Nº do agendamento:</strong> {0}", id_seg_plano);
        Html.AppendLine();
        Html.AppendFormat("<strong>Tipo de agendamento:</strong> {0}", "Uma vez");
        Html.AppendLine();
        // The start time comes from the stored row, formatted day/month/year with a 24-hour clock.
        Html.AppendFormat("<strong>Iniciar a partir de</strong>: {0}", Convert.ToDateTime(dt.Rows[0]["iniciar_em"]).ToString("dd/MM/yyyy HH:mm:ss"));
        Html.AppendLine();
        Html.AppendFormat("<strong>Enviar e-mail</strong>: {0}", "Não");
        Html.AppendLine();
        Html.AppendFormat("<strong>Enviar notificação por SMS</strong>: {0}", "Não");
        Html.AppendLine();

        GoLOG oLOG = new GoLOG();
        // Logs operation "SI" with the user, system and class read from the task row; the
        // description is the Processo text followed by the HTML summary, and both timestamps are
        // the current time.
        oLOG.Gravar(
            (int)dt.Rows[0]["sistema"],
            dt.Rows[0]["usuario"].ToString(),
            dt.Rows[0]["classe"].ToString(),
            "SI",
            (objClasseSerializada as Processo).ToString() + Html.ToString(),
            null,
            0,
            gs_entidade,
            gs_ano,
            (objClasseSerializada as Processo).Codigo3,
            (objClasseSerializada as Processo).Codigo4,
            (objClasseSerializada as Processo).Codigo5,
            (objClasseSerializada as Processo).Codigo6,
            System.DateTime.Now,
            System.DateTime.Now,
            null,
            null
            );
    }
        
    /// <summary>
    /// DE ACORDO COM AS CONDIÇÕES DEFINIDAS NO LAYOUT, O RELATÓRIO/ARQUIVO É GERADO NAS VISUALIZAÇÕES DEFINIDAS NOS PARÂMETROS DA PÁGINA.
    /// ESSE METODO SE REFERE A TODOS OS TIPOS DE VISUALIZAÇÃO. (PDF, EXCEL, CR)
    /// </summary>
    protected virtual void Imprimir()
    {
        // Holds the panel type to display; it is updated after processing and also used by the
        // failure path in finally.
        string TipoPanelRelatorio = string.Empty;
        bool erro = false;

        if (this._MostrarSoPdf)
        {
            TipoPanelRelatorio = "SO_PDF";
        }
        else if (this._MostrarSoExcel)
        {
            TipoPanelRelatorio = "XLSFILE";
        }
        else if (this._MostrarTodasVisualizacoes)
        {
            TipoPanelRelatorio = "TODOS";
        }
        else
        {
            TipoPanelRelatorio = "PDFFILE";
        }

        // Clears any background task id left by an earlier ProcSegundoPlano, so the page does not
        // treat this immediate run as scheduled.
        this.Session["ID_" + _NomeClasse] = "";
        
        try
        {
            // Unlike the other lazy creations, which use Membership.GetUser().UserName, this one
            // uses the inherited Username.
            if (this.Process == null)
            {
                this.Process = new SolicitacaoProcess(
                    this.Username,
                    this._NomeClasse,
                    this.Page.Request.PhysicalApplicationPath);
            }
            
            //Cria lista caso na for uma edição de solicitação e não possua nenhuma na base
            this.Process.LeSolicitacoes();
            // Set after LeSolicitacoes and before ProcessaLista, so the flag applies to this run.
            this.Process.NaoGerarLOG = this._NaoGerarLog;
            
            // The nested tests add a request only when both counts are zero. For example, 0 and 0
            // add one and reload; 1 and 0 use the existing request; 3 pending go straight to
            // ProcessaLista.
            if (this.Process.TotalSolicitacao == 0 || this.Process.TotalSolicitacao == 1)
            {
                if (this.Process.TotalSolicitacao_ProcessoEnvio == 0 || this.Process.TotalSolicitacao_ProcessoEnvio == 1)
                {
                    if (this.Process.TotalSolicitacao == 0 && this.Process.TotalSolicitacao_ProcessoEnvio == 0)
                    {
                        // When the add fails, the method returns without processing; erro stays
                        // false, so finally does nothing extra.
                        if (!this.AddLista(this._ProcessoEnvio))
                        {
                            return;
                        }
                        // Reloaded so that the newly inserted request is counted before
                        // ProcessaLista runs.
                        this.Process.LeSolicitacoes();
                    }
                }
            }
            
            this.Process.ProcessaLista();

            //O retorno 10 do tipoArquivo vem de ProcessoRel_Notas
            switch (this.Process.TipoArquivo)
            {
                // Types 0, 1 and any unlisted value keep the panel type chosen from the display
                // flags; the listed types replace it.
                case 0: 
                case 1: break;
                case 2: TipoPanelRelatorio = "PDF"; break;
                case 3: TipoPanelRelatorio = "XMLFILE"; break;
                case 4:
                    TipoPanelRelatorio = "TXTFILE";
                    break;
                case 5:
                    TipoPanelRelatorio = "TXTFILE_ANSI";
                    break;
                case 10:
                    TipoPanelRelatorio = "XLSFILE";
                    break;
                default: break;
            }
                        
            // Types 0, 1, 2 and 10 are shown in report mode (GeracaoArquivo false); every other
            // type uses file mode. For example, type 4 goes to file mode with "TXTFILE".
            if (this.Process.TipoArquivo < 3 || this.Process.TipoArquivo == 10)
            {
                MostrarResultado(TipoPanelRelatorio, false, this.Process.Ocorrencias);
            }
            else
            {
                MostrarResultado(TipoPanelRelatorio, true, this.Process.Ocorrencias);
            }

            // Refreshes the buttons because ProcessaLista may have consumed the pending requests.
            VerificaItensSolicitados();
            return;
        }
        catch (Exception)
        {
            // The exception is rethrown unchanged; the flag only tells finally to run its recovery
            // steps.
            erro = true;
            throw;
        }
        finally
        {
            if (erro) //Se falhar, esconde solicitações caso não seja apenas um arquivo.
            {
                // After a failure with more than one request, whatever was produced is still
                // published in report mode; with 0 or 1 request nothing is published.
                if ((this.Process.TotalSolicitacao > 1) || (this.Process.TotalSolicitacao_ProcessoEnvio > 1))
                {
                    MostrarResultado(TipoPanelRelatorio, false, this.Process.Ocorrencias);
                }

                VerificaItensSolicitados();
            }
        }
    }

    /// <summary>
    /// DE ACORDO COM AS CONDIÇÕES DEFINIDAS NO LAYOUT, O RELATÓRIO/ARQUIVO É GERADO NAS VISUALIZAÇÕES DEFINIDAS NOS PARÂMETROS DA PÁGINA.
    /// ESSE METODO SE REFERE APENAS A ARQUIVOS!
    /// </summary>
    protected virtual void GerarArquivo()
    {
        // Unlike Imprimir, this always uses file mode and ignores the display flags and
        // _NaoGerarLog.
        string TipoPanelRelatorio = string.Empty;
        bool erro = false;

        this.Session["ID_" + _NomeClasse] = "";
        
        try
        {

            // Default when ProcessaLista reports a type that the switch below does not map.
            TipoPanelRelatorio = "TXTFILE";

            if (this.Process == null)
            {
                this.Process = new SolicitacaoProcess(
                    Membership.GetUser().UserName,
                    this._NomeClasse,
                    this.Page.Request.PhysicalApplicationPath);
            }
            
            // The request check below matches Imprimir: a request is added only when both counts
            // are zero.
            this.Process.LeSolicitacoes();

            if (this.Process.TotalSolicitacao == 0 || this.Process.TotalSolicitacao == 1)
            {
                if (this.Process.TotalSolicitacao_ProcessoEnvio == 0 || this.Process.TotalSolicitacao_ProcessoEnvio == 1)
                {
                    if (this.Process.TotalSolicitacao == 0 && this.Process.TotalSolicitacao_ProcessoEnvio == 0)
                    {
                        // A failed add ends the method without processing, and the finally block
                        // does no recovery.
                        if (!this.AddLista(this._ProcessoEnvio))
                        {
                            return;
                        }
                        this.Process.LeSolicitacoes();
                    }
                }
            }
            
            this.Process.ProcessaLista();
            
			// Maps 3, 4, 5 and 6 (6 becomes "XLSFILE"); 2, 10 and other values keep "TXTFILE".
			if (this.Process.TipoArquivo != 0)
            {
                switch (this.Process.TipoArquivo) 
                {
                    case 0: break;
                    case 1: break;
                    case 3: TipoPanelRelatorio = "XMLFILE"; break;
                    case 4:
                        TipoPanelRelatorio = "TXTFILE";
                        break;
                    case 5:
                        TipoPanelRelatorio = "TXTFILE_ANSI";
                        break;
                    case 6:
                        TipoPanelRelatorio = "XLSFILE";
                        break;
                    default: break;
                }
            }

            MostrarResultado(TipoPanelRelatorio, true, this.Process.Ocorrencias);

            VerificaItensSolicitados();
            return;
        }
        catch (Exception)
        {
            erro = true;
            throw;
        }
        finally
        {
            // After a failure with several requests, partial results are still published, in file
            // mode.
            if (erro) //Se falhar, esconde solicitações caso não seja apenas um arquivo.
            {
                if ((this.Process.TotalSolicitacao > 1) || (this.Process.TotalSolicitacao_ProcessoEnvio > 1))
                {
                    MostrarResultado(TipoPanelRelatorio, true, this.Process.Ocorrencias);
                }

                VerificaItensSolicitados();
            }
        }
    }

    /// <summary>
    /// Publishes the outcome through the ARQUIVO, NOMEARQUIVO and TIPO session keys and the panel
    /// visibility. Report mode (GeracaoArquivo false) looks at the report object and then the zip;
    /// file mode with 0 or 1 request looks at text content and then the file path; more requests
    /// look at the zip. When nothing was produced, the keys are cleared. In most branches a
    /// non-blank MENSAGEM session message is shown once and removed.
    /// </summary>
    protected void MostrarResultado(string TipoPanelRelatorio, bool GeracaoArquivo, bool ocorrencias)
    {
        // Zip paths are made relative to this folder; on cloud deployments the client folder is
        // appended, so IdentifCliente "abc" gives "~/Temp/abc/". An empty identifier throws
        // ArgumentException.
        var RelativeUrl = "~/Temp/";
        
        if (BaseUtility.AplicacaoNuvem())
        {
            if (string.IsNullOrEmpty(DadosLicenca.IdentifCliente))
            {
                throw new ArgumentException("Argumento inválido", "IdentifCliente");
            }
            
            RelativeUrl = RelativeUrl + DadosLicenca.IdentifCliente + "/";
        }

        if (!GeracaoArquivo)
        {
            var NomeArquivo = DefineNomeArquivo();

            // A report object exists only if at least one request was processed.
            if (Process.ReportCR != null && Process.TotalSolicitacao != 0)
            {
               // Guardar algumas informações acerca dos relatórios de notas de disciplina:
               // * TipoPanelRelatorio = "TODOS"         - quando clicado botão todos
               // * TipoPanelRelatorio = "XLSFILE"       - quando clicado botão planilha
               // * TipoPanelRelatorio = "SO_PDF"        - quando clicado botão pdf
               // * TipoPanelRelatorio = "PDFFILE"       - quando clicado botão visualizar e tipo layout <> Crystal. Esse processo já cai no botão PDF
               // * Process.ReportCR != CrystalReports   - quando visualizar e tipo <> layout. Esse processo já cai no botão PDF

                this.PnlFrameEsconde.Visible = true;
                this.Session["ARQUIVO" + _NomeClasse] = Process.ReportCR;
				// File name precedence: _NomeArquivo, then Process.NomeArquivoGerado, then the
				// DefineNomeArquivo result, then "Report".
				this.Session["NOMEARQUIVO" + _NomeClasse] = string.IsNullOrWhiteSpace(this._NomeArquivo) ? (string.IsNullOrWhiteSpace(Process.NomeArquivoGerado) ? (string.IsNullOrWhiteSpace(NomeArquivo) ? "Report" : NomeArquivo) : Process.NomeArquivoGerado) : this._NomeArquivo;
                if (Process.ReportCR is Stimulsoft.Report.StiReport || TipoPanelRelatorio == "XLSFILE")
                {
                    this.Session["TIPO" + _NomeClasse] = TipoPanelRelatorio;
                }
                else
                {
                    this.Session["TIPO" + _NomeClasse] = "PDF";
                }
                // A pending session message replaces the scheduled-send confirmation instead of
                // being shown alongside it.
                if (HttpContext.Current.Session["MENSAGEM" + _NomeClasse] != null && !string.IsNullOrWhiteSpace(HttpContext.Current.Session["MENSAGEM" + _NomeClasse].ToString()))
                    {
                        BaseUtility.MessageBox(this, HttpContext.Current.Session["MENSAGEM" + _NomeClasse].ToString());
                        HttpContext.Current.Session["MENSAGEM" + _NomeClasse] = null;
                    }
                else 
                {
                    if (this.Process.ProcessoEnvioProgramado && this.Process.TotalSolicitacao_ProcessoEnvio != 0)
                    {
                        BaseUtility.MessageBox(this, "<strong>Programação de envio de processos</strong><br><br>Programação de envio concluída com sucesso.<br>Para maiores detalhes verifique em acompanhamento de envio de processos.");
                    }
                }
            }
            else if (Process.ArquivoZipGerado != null && Process.ArquivoZipGerado != string.Empty && Process.TotalSolicitacao != 0)
            {
                // The zip is stored with its relative URL, while the bare zip name is used as the
                // download name.
                this.PnlFrameEsconde.Visible = true;
                this.Session["ARQUIVO" + _NomeClasse] = RelativeUrl + Process.ArquivoZipGerado;
                this.Session["NOMEARQUIVO" + _NomeClasse] = Process.ArquivoZipGerado;
                this.Session["TIPO" + _NomeClasse] = "FILENAME";
                if (HttpContext.Current.Session["MENSAGEM" + _NomeClasse] != null && !string.IsNullOrWhiteSpace(HttpContext.Current.Session["MENSAGEM" + _NomeClasse].ToString()))
                    {
                        BaseUtility.MessageBox(this, HttpContext.Current.Session["MENSAGEM" + _NomeClasse].ToString());
                        HttpContext.Current.Session["MENSAGEM" + _NomeClasse] = null;
                    }

                // In this branch the scheduled-send confirmation is not part of an else, so it can
                // appear after a session message.
                if (this.Process.ProcessoEnvioProgramado && this.Process.TotalSolicitacao_ProcessoEnvio != 0)
                {
                    BaseUtility.MessageBox(this, "<strong>Programação de envio de processos</strong><br><br>Programação de envio concluída com sucesso.<br>Para maiores detalhes verifique em acompanhamento de envio de processos.");
                }
            }
            else
            {
                // Clearing the keys lets OnLoad hide the panel on the next postback.
                this.PnlFrameEsconde.Visible = false;
                this.Session["ARQUIVO" + _NomeClasse] = null;
                this.Session["NOMEARQUIVO" + _NomeClasse] = null;
                this.Session["TIPO" + _NomeClasse] = null;

                if (HttpContext.Current.Session["MENSAGEM" + _NomeClasse] != null && !string.IsNullOrWhiteSpace(HttpContext.Current.Session["MENSAGEM" + _NomeClasse].ToString()))
                    {
                        BaseUtility.MessageBox(this, HttpContext.Current.Session["MENSAGEM" + _NomeClasse].ToString());
                        HttpContext.Current.Session["MENSAGEM" + _NomeClasse] = null;
                    }
                else if (string.IsNullOrEmpty(this._MensagemProcessamentoConcluido))
                {
                    // Built-in message order: scheduled-send confirmation, then "Processamento
                    // concluído." for the two processing types, then "Nenhum registro foi
                    // encontrado." for everything else.
                    if (this.Process.ProcessoEnvioProgramado && this.Process.TotalSolicitacao_ProcessoEnvio != 0)
                    {
                        BaseUtility.MessageBox(this, "<strong>Programação de envio de processos</strong><br><br>Programação de envio concluída com sucesso.<br>Para maiores detalhes verifique em acompanhamento de envio de processos.");
                    }
                    else if (this.Process.TipoProcesso == ProcessoTipo.Processo)
                    {
                        BaseUtility.MessageBox(this, "Processamento concluído.");
                    }
                    else if (this.Process.TipoProcesso == ProcessoTipo.ProcessoRel_Ocorrencia)
                    {
                        BaseUtility.MessageBox(this, "Processamento concluído.");
                    }
                    else
                    {
                        BaseUtility.MessageBox(this, "Nenhum registro foi encontrado.");
                    }
                }
                else
                {
                    BaseUtility.MessageBox(this, this._MensagemProcessamentoConcluido);
                }
            }
        }
        else if (Process.TotalSolicitacao == 1 || Process.TotalSolicitacao == 0)
        {
            // In-memory text content takes precedence over a generated file path.
            if (this.Process.ArquivoTxtGerado != null && this.Process.ArquivoTxtGerado.ToString().Trim() != "")
            {
                // A non-empty _TipoArquivo replaces the panel type that came from ProcessaLista.
                if (this._TipoArquivo != string.Empty)
                {
                    TipoPanelRelatorio = this._TipoArquivo;
                }

                this.PnlFrameEsconde.Visible = true;
                this.Session["ARQUIVO" + _NomeClasse] = Process.ArquivoTxtGerado;
                this.Session["NOMEARQUIVO" + _NomeClasse] = (string.IsNullOrWhiteSpace(this._NomeArquivo) ? Process.NomeArquivoGerado : this._NomeArquivo);
                this.Session["TIPO" + _NomeClasse] = TipoPanelRelatorio;

                if (HttpContext.Current.Session["MENSAGEM" + _NomeClasse] != null && !string.IsNullOrWhiteSpace(HttpContext.Current.Session["MENSAGEM" + _NomeClasse].ToString()))
                    {
                        BaseUtility.MessageBox(this, HttpContext.Current.Session["MENSAGEM" + _NomeClasse].ToString());
                        HttpContext.Current.Session["MENSAGEM" + _NomeClasse] = null;
                    }
            }
            else if (this.Process.NomeArquivoGerado != null && this.Process.NomeArquivoGerado.ToString().Trim() != "")
            {
                string localArquivoGerado = "";

                if (this._TipoArquivo != string.Empty)
                {
                    TipoPanelRelatorio = this._TipoArquivo;
                    // With _TipoArquivo set, the physical path is turned into an
                    // application-relative URL. For example, with application path C:\app\, the
                    // file C:\app\Temp\x.txt becomes ~/Temp/x.txt. Without it, the raw path is
                    // stored.
                    localArquivoGerado = this.Process.NomeArquivoGerado.Replace(this.Page.Request.PhysicalApplicationPath, "~/").Replace(@"\", "/");
                }
                else
                {
                    localArquivoGerado = this.Process.NomeArquivoGerado;
                }
                this.PnlFrameEsconde.Visible = true;
                // Any path containing ".ZIP" in any letter case becomes "FILENAME", overriding
                // _TipoArquivo.
                if (localArquivoGerado.ToUpper().Contains(".ZIP"))
                {
                    TipoPanelRelatorio = "FILENAME";
                }
                this.Session["ARQUIVO" + _NomeClasse] = localArquivoGerado;
                // The default download name is taken from the raw path, not from the converted
                // URL.
                this.Session["NOMEARQUIVO" + _NomeClasse] = (string.IsNullOrWhiteSpace(this._NomeArquivo) ? PegaSomenteNomeArquivo(Process.NomeArquivoGerado) : this._NomeArquivo);
                this.Session["TIPO" + _NomeClasse] = TipoPanelRelatorio;

                if (HttpContext.Current.Session["MENSAGEM" + _NomeClasse] != null && !string.IsNullOrWhiteSpace(HttpContext.Current.Session["MENSAGEM" + _NomeClasse].ToString()))
                    {
                        BaseUtility.MessageBox(this, HttpContext.Current.Session["MENSAGEM" + _NomeClasse].ToString());
                        HttpContext.Current.Session["MENSAGEM" + _NomeClasse] = null;
                    }
            }
            else
            {
                this.PnlFrameEsconde.Visible = false;
                this.Session["ARQUIVO" + _NomeClasse] = null;
                this.Session["NOMEARQUIVO" + _NomeClasse] = null;
                this.Session["TIPO" + _NomeClasse] = null;

                if (HttpContext.Current.Session["MENSAGEM" + _NomeClasse] != null && !string.IsNullOrWhiteSpace(HttpContext.Current.Session["MENSAGEM" + _NomeClasse].ToString()))
                    {
                        BaseUtility.MessageBox(this, HttpContext.Current.Session["MENSAGEM" + _NomeClasse].ToString());
                        HttpContext.Current.Session["MENSAGEM" + _NomeClasse] = null;
                    }
                else if (string.IsNullOrEmpty(this._MensagemProcessamentoConcluido))
                {
                    // Unlike report mode, file mode has no scheduled-send or processing-type
                    // messages; it shows either the custom text or "Nenhum registro foi
                    // encontrado.".
                    BaseUtility.MessageBox(this, "Nenhum registro foi encontrado.");
                }
                else
                {
                    BaseUtility.MessageBox(this, this._MensagemProcessamentoConcluido);
                }
            }
        }
        else if (Process.ArquivoZipGerado != null && Process.ArquivoZipGerado != "")
        {
            this.PnlFrameEsconde.Visible = true;
            this.Session["ARQUIVO" + _NomeClasse] = RelativeUrl + Process.ArquivoZipGerado;
            this.Session["NOMEARQUIVO" + _NomeClasse] = Process.ArquivoZipGerado;
            this.Session["TIPO" + _NomeClasse] = "FILENAME";

            if (HttpContext.Current.Session["MENSAGEM" + _NomeClasse] != null && !string.IsNullOrWhiteSpace(HttpContext.Current.Session["MENSAGEM" + _NomeClasse].ToString()))
                    {
                        BaseUtility.MessageBox(this, HttpContext.Current.Session["MENSAGEM" + _NomeClasse].ToString());
                        HttpContext.Current.Session["MENSAGEM" + _NomeClasse] = null;
                    }
        }
        else
        {
            this.PnlFrameEsconde.Visible = false;
            this.Session["ARQUIVO" + _NomeClasse] = null;
            this.Session["NOMEARQUIVO" + _NomeClasse] = null;
            this.Session["TIPO" + _NomeClasse] = null;

            if (HttpContext.Current.Session["MENSAGEM" + _NomeClasse] != null && !string.IsNullOrWhiteSpace(HttpContext.Current.Session["MENSAGEM" + _NomeClasse].ToString()))
                    {
                        BaseUtility.MessageBox(this, HttpContext.Current.Session["MENSAGEM" + _NomeClasse].ToString());
                        HttpContext.Current.Session["MENSAGEM" + _NomeClasse] = null;
                    }
            else if (string.IsNullOrEmpty(this._MensagemProcessamentoConcluido))
            {
                BaseUtility.MessageBox(this, "Nenhum registro foi encontrado.");
            }
            else
            {
                BaseUtility.MessageBox(this, this._MensagemProcessamentoConcluido);
            }
        }

        // Reached on every branch; the occurrence flag and the process data set are stored even
        // when no file was produced.
        this.Session["OCORRENCIA_" + _NomeClasse] = ocorrencias;
        this.Session["REPORT_DATASOURCE" + _NomeClasse] = Process.Ds;
        // The derived page's script is sent after the session keys are written.
        this.oRadAjaxManager.ResponseScripts.Add(MontaUrliFrame());        
    }

    /// <summary>
    /// Returns only the last path segment; for example, C:\a\b.zip gives b.zip.
    /// </summary>
    private string PegaSomenteNomeArquivo(string Path)
    {
        FileInfo fi = new FileInfo(Path);
        return fi.Name;
    }

    /// <summary>
    /// VERIFICA SE EXISTE ALGUMA SOLICITAÇÃO PENDENTE NA SESSION E MANIPULA O PAINEL
    /// </summary>
    protected virtual void VerificaItensSolicitados()
    {
        // Counts are reloaded on each call, so the button state follows the stored requests and
        // not earlier in-memory totals.
        if (this.Process == null)
        {
            this.Process = new SolicitacaoProcess(
                Membership.GetUser().UserName,
                this._NomeClasse,
                this.Page.Request.PhysicalApplicationPath);
        }
        
        this.Process.LeSolicitacoes();

        // Either kind of pending request (normal or send process) counts as pending.
        if ((this.Process.TotalSolicitacao > 0) || (this.Process.TotalSolicitacao_ProcessoEnvio > 0))
        {
            if (this.FindControl(_NomeBotaoProcessar) != null)
            {
                ((ImageButton)this.FindControl(_NomeBotaoProcessar)).ValidationGroup = this._NaoValidaGrupo;
            }

            if (this.FindControl(_NomeBotaoVisualizarSolicitacao) != null)
            {
                // The view control must be an ImageButton or an Image, because any other type
                // makes the cast fail.
                if (((Control)this.FindControl(_NomeBotaoVisualizarSolicitacao)) is ImageButton)
                {
                    ((ImageButton)this.FindControl(_NomeBotaoVisualizarSolicitacao)).Visible = true;
                }
                else
                {
                    ((Image)this.FindControl(_NomeBotaoVisualizarSolicitacao)).Visible = true;
                }
            }

            // Hides the client element whose id is held in the segundoplano script variable, when
            // that variable is non-empty; the variable must exist on the client page.
            this.oRadAjaxManager.ResponseScripts.Add("if (segundoplano != '') $telerik.$('#' + segundoplano).hide();");
            this._SolicitacoesPendentes = true;
        }
        else
        {
            // With nothing pending, the process button returns to _ValidaGrupo and the view
            // control is hidden again.
            if (this.FindControl(_NomeBotaoProcessar) != null)
            {
                ((ImageButton)this.FindControl(_NomeBotaoProcessar)).ValidationGroup = this._ValidaGrupo;
            }

            if (this.FindControl(_NomeBotaoVisualizarSolicitacao) != null)
            {
                if (((Control)this.FindControl(_NomeBotaoVisualizarSolicitacao)) is ImageButton)
                {
                    ((ImageButton)this.FindControl(_NomeBotaoVisualizarSolicitacao)).Visible = false;
                }
                else
                {
                    ((Image)this.FindControl(_NomeBotaoVisualizarSolicitacao)).Visible = false;
                }
            }

            // Shows the same client element again when there is nothing pending.
            this.oRadAjaxManager.ResponseScripts.Add("if (segundoplano != '') $telerik.$('#' + segundoplano).show();");
        }
    }

    /// <summary>
    /// VISUALIZAR SOLICITAÇÕES PENDENTES
    /// </summary>
    protected virtual void VisualizarSolicitacao()
    {
        // The solicitations page is filtered by this page's class name through the idName query
        // parameter.
        BaseUtility.CriaWindow(this, "Solicitações Pendentes.", "~/Global/SolicitacaoPorFuncao.aspx?idName=" + _NomeClasse, 400, 550, false, "OnClientCloseSolicita", false, "");
    }

    /// <summary>
    /// VISUALIZAR SOLICITAÇÕES PENDENTES
    /// </summary>
    protected virtual string VisualizarSolicitacaoJava()
    {
        // Builds an absolute URL from the application path, trimming its trailing slash so a root
        // application gives "/Global/..." and not "//Global/...". The returned script calls
        // OpenJanela with OnClientCloseSolicita as the close handler.
        return "OpenJanela('Solicitações Pendentes.','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/SolicitacaoPorFuncao.aspx?idName=" + _NomeClasse + "',480,550,false,OnClientCloseSolicita,false,null,null);";    
    }
}
