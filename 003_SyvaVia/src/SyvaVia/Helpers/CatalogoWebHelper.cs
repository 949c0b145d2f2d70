namespace SyvaVia.Helpers
{
    using System;
    using System.Data;

    /// <summary>
    /// Chooses the image and tooltip for the catalogue button based on whether the record has
    /// documents linked.
    /// </summary>
    public class CatalogoWebHelper
    {
        /// <summary>
        /// The instance properties read and write static fields, so a setter changes the value for
        /// every instance and for the static Get methods.
        /// </summary>
        public string ImageUrlTemDocto { get => _imageUrlTemDocto; set => _imageUrlTemDocto = value; }

        public string ImageUrlTemDoctoNao { get => _imageUrlTemDoctoNao; set => _imageUrlTemDoctoNao = value; }

        public string GridUrlTemDocto { get => _gridUrlTemDocto; set => _gridUrlTemDocto = value; }

        public string GridUrlTemDoctoNao { get => _gridUrlTemDoctoNao; set => _gridUrlTemDoctoNao = value; }

        public string Tooltip { get => _tooltip; set => _tooltip = value; }

        public string TooltipNao { get => _tooltipNao; set => _tooltipNao = value; }

        private static string _imageUrlTemDocto = "~/Imagens/btnDocumentos.gif";
        private static string _imageUrlTemDoctoNao = "~/Imagens/btnDocumentosNao.gif";
        private static string _gridUrlTemDocto = "~/Imagens/Documents.gif";
        private static string _gridUrlTemDoctoNao = "~/Imagens/Documents_Nao.gif";
        private static string _tooltip = "Possui documentos vinculados";
        private static string _tooltipNao = "Não possui documentos vinculados";

        /// <summary>
        /// Recupera a URL da imagem do botão do catálogo com base na informação da existência de documentos já digitalizados.
        /// </summary>
        public static string GetImageUrlButton(bool temDocumento)
        {
            return temDocumento ? _imageUrlTemDocto : _imageUrlTemDoctoNao;
        }

        /// <summary>
        /// Recupera a URL da imagem do grid com base na informação da existência de documentos já digitalizados.
        /// </summary>
        public static string GetImageUrlGrid(bool temDocumento)
        {
            return temDocumento ? _gridUrlTemDocto : _gridUrlTemDoctoNao;
        }

        /// <summary>
        /// Recupera o tooltip com base na informação da existência de documentos já digitalizados.
        /// </summary>
        public static string GetTooltip(bool temDocumento)
        {
            return temDocumento ? _tooltip : _tooltipNao;
        }

        /// <summary>
        /// Recupera o script do botão para abertura do catálogo.
        /// </summary>
        /// <param name="idLancto">id do lançamento para backend do catálogo</param>
        /// <param name="funcao">função do backend do catálogo</param>
        /// <param name="titulo">título da tela do catálogo</param>
        /// <param name="subtitulo">subtítulo da tela do catálogo</param>
        public static string GetCatalogoClick(string idLancto, string funcao, string titulo, string subtitulo, string queryAdicional = null)
        {
            // Arguments are concatenated as they are, without quotes, so callers must pass them
            // already as JavaScript literals; a null queryAdicional leaves an empty last argument.
            return "OpenJanela_Catalogo(" + idLancto + ", " + funcao + ", " + titulo + ", " + subtitulo + ", " + queryAdicional + ");";
        }

        /// <summary>
        /// Preenche valores das colunas de exibição do catálogo na tabela de um DataSet.
        /// Caso já tenha os appends ignora a adição e o preenchimento
        /// </summary>
        /// <param name="tabelas">DataSet com a tabela para receber as colunas já preenchidas</param>
        /// <param name="nomeColuna">Nome da coluna com a informação de disponibilidade do catálogo na tabela</param>
        public void PreencherValoresCatalogo(DataSet tabelas, string nomeColuna)
        {
            if (tabelas == null)
                return;

            // Every table is processed; a table that lacks nomeColuna is skipped by the overload.
            foreach (DataTable tabela in tabelas.Tables)
            {
                PreencherValoresCatalogo(tabela, nomeColuna);
            }
        }

        /// <summary>
        /// Preenche valores das colunas de exibição do catálogo na tabela.
        /// Caso já tenha os appends ignora a adição e o preenchimento
        /// </summary>
        /// <param name="tabela">Tabela que receberá as colunas já preenchidas</param>
        /// <param name="nomeColuna">Nome da coluna com a informação de disponibilidade do catálogo na tabela</param>
        public void PreencherValoresCatalogo(DataTable tabela, string nomeColuna)
        {
            if (string.IsNullOrWhiteSpace(nomeColuna) || tabela == null || !tabela.Columns.Contains(nomeColuna))
                return;

            // If any one of the three columns already exists, nothing is added, so repeated calls
            // leave the table as it is.
            if (
                tabela.Columns.Contains("catalogo_tooltip") ||
                tabela.Columns.Contains("catalogo_grid") ||
                tabela.Columns.Contains("catalogo_botao"))
                return;

            var catalogoTooltipColumn = tabela.Columns.Add("catalogo_tooltip", typeof(string));
            var catalogoGridColumn = tabela.Columns.Add("catalogo_grid", typeof(string));
            var catalogoBotaoColumn = tabela.Columns.Add("catalogo_botao", typeof(string));
            foreach (DataRow linha in tabela.Rows)
            {
                // DBNull counts as no documents; other values go through Convert.ToBoolean, which
                // throws for strings other than "True" or "False".
                bool temDocto = linha[nomeColuna] != DBNull.Value && Convert.ToBoolean(linha[nomeColuna]);
                linha[catalogoTooltipColumn] = temDocto ? Tooltip : TooltipNao;
                linha[catalogoGridColumn] = temDocto ? GridUrlTemDocto : GridUrlTemDoctoNao;
                linha[catalogoBotaoColumn] = temDocto ? ImageUrlTemDocto : ImageUrlTemDoctoNao;
            }
        }
    }
}
