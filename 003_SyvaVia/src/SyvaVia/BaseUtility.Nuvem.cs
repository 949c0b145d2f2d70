namespace SyvaVia
{
    public static partial class BaseUtility
    {
        static partial void StringConexaoNuvem(ref string conexao)
        {
            conexao = DadosLicenca.StringConexao;
        }

        static partial void IdentifClienteNuvem(ref string identif)
        {
            identif = DadosLicenca.IdentifCliente;
        }
    }
}
