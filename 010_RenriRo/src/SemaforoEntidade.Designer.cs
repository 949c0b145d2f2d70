namespace RenriRo
{
    public class SemaforoEntidade
    {
        public string situacaoProducao { get; set; }
        public string situacaoProducaoRestrita { get; set; }
    }
}
