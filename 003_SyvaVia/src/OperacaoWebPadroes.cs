/// <summary>
/// Controles padrão de uma tela de cadastro registrados no OperacaoWebHelper/ControleWebPadrao
/// (botões, painéis e subtítulo), e os dados da operação (Id, Página, Operação).
/// </summary>
public enum OperacaoWebPadroes
{
    Id,
    Pagina,
    Operacao,
    InserirBotao,
    AlterarBotao,
    ExcluirBotao,
    GravarBotao,
    GravarMaisBotao,
    CadastroPainel,
    FiltroPainel,
    GridPainel,
    SubtituloLabel,
    SubtituloImagem
}

/// <summary>Página do framework (GoPageBase e derivadas).</summary>
public interface IGoPage
{
}

/// <summary>Controle de usuário do framework (GoUserControlBase e derivados).</summary>
public interface IGoUserControl
{
}

/// <summary>Pedido do relatório de perfil (PerfilProcess): perfil, sistema e pasta do arquivo gerado.</summary>
[System.Serializable]
public class Perfil : Processo
{
    public int _idPerfil;
    public int _Sistema;
    public string _PerfilText;

    public Perfil()
    {
    }

    public Perfil(int idPerfil, int sistema, string perfilText)
    {
        _idPerfil = idPerfil;
        _Sistema = sistema;
        _PerfilText = perfilText;
        NomeClasse = "PerfilProcess,SyvaVia";
        ProcessoTipo = ProcessoTipo.RelatorioObj;
    }
}
