/*
 * Holds the parameters of a payment report request (condominium range, period, optional manager,
 * page-split flag and user) and fills the base Processo control values that point to
 * RelLanctosBloqueadosProcess, which reads these fields back. ToString renders the same parameters
 * as an HTML summary.
 */
namespace ObteRa {
    using System;
    using System.Data.Odbc;
    using System.Text;
    using SyvaVia;
    /// <summary>
    /// Classe responsável em ler as propriedades entre a página e o banco de dados
    /// </summary>
    [Serializable]
    public class RelLanctosBloqueados : Processo {
        #region Atribuição de valores da solicitação

        /// <summary>
        /// Protected internal so that RelLanctosBloqueadosProcess, in the same assembly, can copy
        /// them straight into its own fields before querying.
        /// </summary>
        protected internal int _Condominio_Inicial;
        protected internal int _Condominio_Final;
        protected internal DateTime _DataInicial;
        protected internal DateTime _DataFinal;
        protected internal int? _Gerente;
        protected internal bool _Separar;
        protected internal string _Usuario;
        #endregion
        /// <summary>
        /// Construtor das propriedades do processo
        /// </summary>
        public RelLanctosBloqueados(int condoInicial, int condoFinal, DateTime dataInicial, DateTime dataFinal, int? gerente, bool Separar, string usuario) {
            try {
                _Condominio_Inicial = condoInicial;
                _Condominio_Final = condoFinal;
                _DataInicial = dataInicial;
                _DataFinal = dataFinal;
                _Gerente = gerente;
                _Separar = Separar;
                _Usuario = usuario;
                //Variaveis de controle
                base.ProcessoTipo = ProcessoTipo.RelatorioLanctosBloqueados;
                // Gives the type and assembly of the class that runs this request; that class's
                // object-taking constructor casts the instance back to RelLanctosBloqueados.
                base.NomeClasse = "ObteRa.RelLanctosBloqueadosProcess,ObteRa";
                base.Habilita_Agendamento_Recorrente = true;
                base.Mapeado = true;
                // Codigo1 and Codigo2 mirror the condominium range; Convert.ToInt32 on an int
                // returns it unchanged.
                base.Codigo1 = Convert.ToInt32(condoInicial);
                base.Codigo2 = Convert.ToInt32(condoFinal);
            }
            catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Sobreescrita do método ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            StringBuilder str = new StringBuilder("");

            str.AppendFormat("<strong>Condomínio</strong>: {0} até {1}", _Condominio_Inicial, _Condominio_Final);
            str.Append("<br />");

            str.AppendFormat("<strong>Período</strong>: {0} até {1}", _DataInicial.ToString("dd/MM/yyyy"), _DataFinal.ToString("dd/MM/yyyy"));
            str.Append("<br />");

            // A null manager leaves out the whole line instead of printing an empty value.
            if (_Gerente.HasValue) {
                str.AppendFormat("<strong>Gerente</strong>: {0}", _Gerente);
                str.Append("<br />");
            }

            string separar = "Não";
            // The flag prints as Sim or Não, and this last line gets no trailing <br />.
            if (_Separar) separar = "Sim";

            str.AppendFormat("<strong>Separar página por condomínio</strong>: {0}", separar);

            return str.ToString();
        }
    }
}
