namespace RenriRo
{
    /// <summary>
    /// Ambiente do EFD-Reinf (tpAmb): 1 - Produção; 2 - Produção restrita (testes).
    /// </summary>
    public enum Ambiente
    {
        Producao = 1,
        Restrita = 2,
        Testes = 2
    }
}
