using System.Data;

/// <summary>Apoio comum dos serviços web.</summary>
internal static class WsUtility
{
    /// <summary>
    /// Uma DataTable só é serializada com nome: a que volta sem nome leva o nome "Table", como a
    /// que o DataAdapter preenche num DataSet.
    /// </summary>
    internal static DataTable Nomear(DataTable tabela)
    {
        if (tabela != null && string.IsNullOrEmpty(tabela.TableName))
            tabela.TableName = "Table";
        return tabela;
    }
}
