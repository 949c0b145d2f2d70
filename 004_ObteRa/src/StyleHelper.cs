using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;

/// <summary>
/// Folhas de estilo (GoUI) de uma página: cada Add* anota um arquivo e Merge as registra,
/// uma única vez cada, no cabeçalho da página.
/// </summary>
public class StyleHelper
{
    #region Propriedades
    protected readonly Page _Page;
    protected readonly bool _Versao;
    protected readonly List<string> _Arquivos = new List<string>();
    protected const string Pasta = "~/GoUI/Styles/";
    #endregion

    #region Construtor
    /// <param name="page">página que recebe os estilos</param>
    /// <param name="versao">acrescenta a versão do sistema ao endereço (renova o cache do navegador)</param>
    public StyleHelper(Page page, bool versao)
    {
        _Page = page;
        _Versao = versao;
    }
    #endregion

    #region Métodos
    protected void Add(string nome)
    {
        if (!_Arquivos.Contains(nome))
            _Arquivos.Add(nome);
    }

    protected string Endereco(string pasta, string nome, string extensao)
    {
        string url = _Page.ResolveUrl(pasta + nome + extensao);
        return _Versao ? url + "?v=" + typeof(StyleHelper).Assembly.GetName().Version : url;
    }

    /// <param name="gopage">páginas do portal (início, dashboard, perfil, avisos, gerenciador)</param>
    public void AddGoPage(bool gopage) { Add(gopage ? "gopage.portal" : "gopage"); }
    public void AddFuncao() { Add("funcao"); }
    public void AddAvisos() { Add("avisos"); }
    public void AddSplide() { Add("splide"); }
    public void AddLogin() { Add("login"); }
    public void AddGridstack() { Add("gridstack"); }
    public void AddGomenu() { Add("gomenu"); }
    public void AddGerenciador() { Add("gerenciador"); }
    public void AddDashboard() { Add("dashboard"); }

    /// <summary>
    /// Registra no cabeçalho da página os estilos anotados.
    /// </summary>
    public void Merge()
    {
        if (_Page.Header == null)
            return;

        foreach (string nome in _Arquivos)
        {
            HtmlLink link = new HtmlLink();
            link.Href = Endereco(Pasta, nome, ".css");
            link.Attributes["rel"] = "stylesheet";
            link.Attributes["type"] = "text/css";
            _Page.Header.Controls.Add(link);
        }
    }
    #endregion
}

/// <summary>
/// Scripts (GoUI) de uma página: cada Add* anota um arquivo e Merge os registra, uma única vez cada.
/// </summary>
public class ScriptHelper : StyleHelper
{
    protected new const string Pasta = "~/GoUI/Scripts/";

    public ScriptHelper(Page page, bool versao) : base(page, versao)
    {
    }

    public void AddValidadores() { Add("validadores"); }
    public void AddMaisOpcoes() { Add("maisopcoes"); }
    public void AddHtml2Canvas() { Add("html2canvas"); }
    public void AddApex() { Add("apexcharts"); }

    /// <summary>
    /// Registra na página os scripts anotados.
    /// </summary>
    public new void Merge()
    {
        foreach (string nome in _Arquivos)
            _Page.ClientScript.RegisterClientScriptInclude(typeof(ScriptHelper), nome, Endereco(Pasta, nome, ".js"));
    }
}
