namespace SyraNor
{
    /// <summary>Form areas, by the system number their parameters and look-ups are kept under.</summary>
    public enum AreaFormulario
    {
        MenuPagamentosGerencial = 88
    }

    /// <summary>Modules, by system number.</summary>
    public enum TipoModulo
    {
        Pagar_Imoveis = 90
    }
}

namespace GoClass
{
    /// <summary>Systems, by number (85 Condomínio, 88 Gerencial, 90 Imóveis).</summary>
    public enum ModuloSistema
    {
        Gerencial = 88
    }
}
