using System;
using System.Text;

namespace ObteRa
{
    /// <summary>
    /// Classe para Geração de Relatório dos Índices Econômicos
    /// </summary>
    [Serializable]
    public class Rel_IndicesEconomicos : Processo
    {
        protected internal Int32 _CodIni;
        protected internal Int32 _CodFin;
        protected internal DateTime? _DataIni;
        protected internal DateTime? _DataFin;

        /// <summary>
        /// Codes give an inclusive range; the dates may be null to leave the validity period
        /// unfiltered.
        /// </summary>
        public Rel_IndicesEconomicos(Int32 Codigo_Inicial,
                                     Int32 Codigo_Final,
                                     DateTime? Data_Inicial,
                                     DateTime? Data_Final)
        {
            _CodIni = Codigo_Inicial;
            _CodFin = Codigo_Final;
            _DataIni = Data_Inicial;
            _DataFin = Data_Final;

            base.ProcessoTipo = ProcessoTipo.Relatorio_SQL_p;
            base.NomeClasse = "ObteRa.Rel_IndicesEconomicosProcess,ObteRa";
        }

        /// <summary>
        /// Monta a descrição do relatório que será gravada na tabela de solicitações.
        /// </summary>
        public override String ToString()
        {
            StringBuilder texto = new StringBuilder(String.Empty);

            // Equal codes print as a single code, e.g. 5 and 5 give "Código: 5".
            if (_CodIni == _CodFin)
            {
                texto.AppendFormat("<strong>Código</strong>: {0}", _CodIni);
                texto.Append("<br />");
            }
            else
            {
                texto.AppendFormat("<strong>Códigos</strong>: {0} até {1}", _CodIni, _CodFin);
                texto.Append("<br />");
            }

            // The period is shown only when a start date is set. If no end date was given, the
            // end of the period is left blank.
            if (this._DataIni.HasValue)
            {
                if (this._DataIni == this._DataFin)
                {
                    // Período Vigencia
                    texto.AppendFormat("<strong>Vigência</strong>: {0}", _DataIni.Value.ToString("dd/MM/yyyy"));
                    texto.Append("<br />");
                }
                else
                {
                    // Período Vigencia
                    texto.AppendFormat("<strong>Vigência</strong>: {0} até {1}", _DataIni.Value.ToString("dd/MM/yyyy"), _DataFin.HasValue ? _DataFin.Value.ToString("dd/MM/yyyy") : String.Empty);
                    texto.Append("<br />");
                }
            }

            return texto.ToString();
        }
    }
}
