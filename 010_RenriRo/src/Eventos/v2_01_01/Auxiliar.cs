namespace RenriRo.Eventos.v2_01_01.Auxiliar
{
    /// <summary>
    /// Processo de emissão do evento (procEmi).
    /// </summary>
    public enum Tipo_de_Processo
    {
        Aplicativo_do_Contribuinte = 1
    }
}
