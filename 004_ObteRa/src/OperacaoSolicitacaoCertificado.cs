/// <summary>
/// Certificate request operations; Instalar is 0 and Desinstalar 1 by declaration order.
/// </summary>
public enum OperacaoSolicitacaoCertificado
{
    Instalar,
    Desinstalar
}
