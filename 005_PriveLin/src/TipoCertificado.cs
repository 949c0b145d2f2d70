namespace PriveLin
{
    /// <summary>
    /// Tipos de certificado digital ICP-Brasil: A (assinatura) e S (sigilo), 1 a 4.
    /// A1/S1 e A2/S2 ficam no equipamento (arquivo); A3/S3 e A4/S4 em cartão ou token.
    /// </summary>
    public enum TipoCertificado
    {
        A1,
        A2,
        A3,
        A4,
        S1,
        S2,
        S3,
        S4
    }
}
