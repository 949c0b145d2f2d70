namespace ObteRa {
    using System;
    using System.Text;
    using SyvaVia;
    /// <summary>
    /// Classe responsável em solicitar a impressão dos relatórios do retorno da cobrança registrada
    /// </summary>
    [Serializable]
    public class RelatoriosRetornoCobranca : Processo {
        #region Atribuição de valores da solicitação

        /// <summary>
        /// Propriedade que representa a identificação do arquivo retorno
        /// </summary>
        protected internal int _idArqRetorno;

        #endregion



        /// <summary>
        /// Construtor das propriedades do processo
        /// </summary>
        public RelatoriosRetornoCobranca(int idArqRetorno) {
            // Id of the bank return file whose reports are bundled.
            _idArqRetorno = idArqRetorno;

            base.ProcessoTipo = ProcessoTipo.RelatoriosRetornoCobranca;
            base.NomeClasse = "RelatoriosRetornoCobrancaProcess";
            // The generated reports are delivered as one zip.
            base.Zipar = true;

        }
        /// <summary>
        /// Sobreescrita do método ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            // Summary in HTML for display of the request.
            StringBuilder str = new StringBuilder("");

            str.Append("<strong>Processo: </strong> Relatórios do retorno de cobrança");
            str.Append("<br />");

            str.AppendFormat("<strong>Identificação do arquivo:</strong> {0} ", _idArqRetorno.ToString());
            str.Append("<br />");

            return (str.ToString());
        }
    }
}
