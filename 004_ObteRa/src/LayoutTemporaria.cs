using System.Data;

/// <summary>
/// Função para geração de tabela temporaria com layout de importação
/// </summary>
public class LayoutTemporaria
{
    /// <summary>
    /// The field belongs to each instance, so every instance returns its own table.
    /// </summary>
    private DataTable _Tabela;
    public DataTable Tabela
    {
        get
        {
            return _Tabela;
        }
        private set
        {
        }
    }

    /// <summary>
    /// Builds an empty table with no rows: int id, eleven string columns col1 to col11, int codigo,
    /// string usuario.
    /// </summary>
    public LayoutTemporaria()
    {
        _Tabela = new DataTable();
        _Tabela.Columns.Add("id", typeof(int));
        _Tabela.Columns.Add("col1", typeof(string));
        _Tabela.Columns.Add("col2", typeof(string));
        _Tabela.Columns.Add("col3", typeof(string));
        _Tabela.Columns.Add("col4", typeof(string));
        _Tabela.Columns.Add("col5", typeof(string));
        _Tabela.Columns.Add("col6", typeof(string));
        _Tabela.Columns.Add("col7", typeof(string));
        _Tabela.Columns.Add("col8", typeof(string));
        _Tabela.Columns.Add("col9", typeof(string));
        _Tabela.Columns.Add("col10", typeof(string));
        _Tabela.Columns.Add("col11", typeof(string));
        _Tabela.Columns.Add("codigo", typeof(int));
        _Tabela.Columns.Add("usuario", typeof(string));
    }
}
