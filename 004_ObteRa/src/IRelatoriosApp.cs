/// <summary>
/// Relatório executado fora da fila web (aplicação cliente): recebe a conexão e o sistema,
/// devolve o arquivo gerado em bytes, com o nome e o tipo de saída e as mensagens de retorno.
/// </summary>
public interface IRelatoriosApp
{
    string StringConexao { get; set; }
    int CodigoSistema { get; set; }
    string Mensagem_Retorno_ComConteudo { get; set; }
    string Mensagem_Retorno_SemConteudo { get; set; }
    string NomeArqSaida();
    int TipoArquivoSaida();
    byte[] Relatorio();
}
