namespace RenriRo
{
    /// <summary>
    /// Etapas do processo; o nome é o sufixo das procedures RESP_PROCESSOS_ e a pasta dos arquivos.
    /// </summary>
    public enum Etapas
    {
        Operacao,
        Autorizacao,
        Apuracao,
        Envio,
        Retorno_Envio,
        Consulta,
        Retorno_Processamento,
        Atualizacao,
        Fechar_Competencia,
        Fim_Processamento
    }
}
