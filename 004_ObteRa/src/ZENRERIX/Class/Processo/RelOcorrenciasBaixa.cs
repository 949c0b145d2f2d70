/*
 * Holds the settings for one report run and renders them as an HTML summary. Both constructors
 * pass everything to Construtor: the first reads the user name from the current Membership user,
 * and the second takes it from the caller. Construtor stores the filters, sets the inherited
 * process settings, and registers the start and end dates as custom properties tied to
 * accountability parameters. ToString reads the same fields back, so any field added in Construtor
 * also needs a line there to show up in the summary.
 */
using System;
using System.Text;
using ZENRERIX.Class;
using System.Collections.Generic;
using System.Web.Security;
using System.Web;

namespace ZENRERIX.Class.Processo
{
	[Serializable]
	public class RelOcorrenciasBaixa : global::Processo
	{
		protected internal int _TipoRelatorio;
		protected internal int? _iLoteInicial;
		protected internal int? _iLoteFinal;
		protected internal int? _iContaBancaria;
		protected internal bool _bSeparaPorLote;
		protected internal bool _bPagosSemMulta;
		protected internal bool _bSomenteOcorrencia;
		protected internal string _Usuario;
		protected internal int? _iBanco;

        //Custom Properties
        public DateTime? _dtInicial;
        public DateTime? _dtFinal;

        /// <summary>
        /// Needs an authenticated user in the current request, because the user name comes from
        /// Membership.GetUser().
        /// </summary>
        public RelOcorrenciasBaixa(int iTipoRelatorio, int? iLoteInicial, int? iLoteFinal, DateTime? dtInicial, DateTime? dtFinal, int? iContaBancaria, bool bSeparaPorLote, bool bPagosSemMulta, bool bSomenteOcorrencia, int? iBanco)
		{
			Construtor(iTipoRelatorio, iLoteInicial, iLoteFinal, dtInicial, dtFinal, iContaBancaria, bSeparaPorLote, bPagosSemMulta, bSomenteOcorrencia, Membership.GetUser().UserName, iBanco);
		}

        /// <summary>
        /// Lets a caller supply the user name directly instead of reading it from Membership.
        /// </summary>
        public RelOcorrenciasBaixa(int iTipoRelatorio, int? iLoteInicial, int? iLoteFinal, DateTime? dtInicial, DateTime? dtFinal, int? iContaBancaria, bool bSeparaPorLote, bool bPagosSemMulta, bool bSomenteOcorrencia, string usuario, int? iBanco)
        {
            Construtor(iTipoRelatorio, iLoteInicial, iLoteFinal, dtInicial, dtFinal, iContaBancaria, bSeparaPorLote, bPagosSemMulta, bSomenteOcorrencia, usuario, iBanco);
        }

        /// <summary>
        /// Shared by both constructors. It copies every argument into its field unchanged, with no
        /// range or ordering checks between the start and end values, and then sets the inherited
        /// process settings.
        /// </summary>
        public void Construtor(int iTipoRelatorio, int? iLoteInicial, int? iLoteFinal, DateTime? dtInicial, DateTime? dtFinal, int? iContaBancaria, bool bSeparaPorLote, bool bPagosSemMulta, bool bSomenteOcorrencia, string usuario, int? iBanco)
        {
			_TipoRelatorio = iTipoRelatorio;
			_iLoteInicial = iLoteInicial;
			_iLoteFinal = iLoteFinal;
			_dtInicial = dtInicial;
			_dtFinal = dtFinal;
			_iContaBancaria = iContaBancaria;
			_bSeparaPorLote = bSeparaPorLote;
			_bPagosSemMulta = bPagosSemMulta;
			_bSomenteOcorrencia = bSomenteOcorrencia;
			_Usuario = usuario;
			_iBanco = iBanco;

			ProcessoTipo = ProcessoTipo.RelOcorrenciasBaixa;
			NomeClasse = "RelOcorrenciasBaixaProcess";
			Zipar = true;
			Mapeado = true;
			Habilita_Agendamento_Recorrente = true;
			Habilitar_Agenda_Pasta_PrestacaoContas = true;

            // A new list replaces any existing one, so calling Construtor again leaves exactly two
            // custom properties instead of appending duplicates.
            _ListaPropriedadesCustom = new List<ProcessoPropriedadeCustomizada>();

            // The first argument repeats the field name _dtInicial as text, so a rename of the
            // field must also change this string. Both dates share the "Período" group.
            _ListaPropriedadesCustom.Add(new ProcessoPropriedadeCustomizada("_dtInicial", "Inicial", "Período", Tipo_PropriedadeCustomizada.Data, Parametro_PrestacaoContas.Referencia_PrestacaoContas_Data_Ocorrencia_I));
            _ListaPropriedadesCustom.Add(new ProcessoPropriedadeCustomizada("_dtFinal", "Final", "Período", Tipo_PropriedadeCustomizada.Data, Parametro_PrestacaoContas.Referencia_PrestacaoContas_Data_Ocorrencia_F));
        }

		/// <summary>
		/// Builds an HTML fragment with each line ending in "&lt;br /&gt;". Lots, dates, account
		/// and bank appear only when their start value is set, while the three flags always print
		/// as Sim or Não.
		/// </summary>
		public override string ToString()
		{
			var strResult = new StringBuilder(string.Empty);

			// Only 0 and 1 have their own labels. Any other value, such as 2 or -1, prints the
			// line for both reports.
			switch (_TipoRelatorio)
			{
				case 0:
					strResult.Append("<strong>Relatório</strong>: Relatório de Ocorrências");
					break;
				case 1:
					strResult.Append("<strong>Relatório</strong>: Resumo geral");
					break;
				default:
					strResult.Append("<strong>Relatório</strong>: Ambos os relatórios");
					break;
			}

			strResult.Append("<br />");

			// Only the start values are checked before printing a range, so the end lot and end
			// date are expected whenever the start is set. A null end date or a null end lot
			// prints empty.
			if (_iLoteInicial != null)
			{
				strResult.AppendFormat("<strong>Lotes</strong>: {0} até {1}", _iLoteInicial.ToString(), _iLoteFinal.ToString());
                strResult.Append("<br />");
            }

			if (_dtInicial != null)
			{
				strResult.AppendFormat("<strong>Período:</strong> {0} até {1}", _dtInicial.Value.ToString("dd/MM/yyyy"), _dtFinal.HasValue ? _dtFinal.Value.ToString("dd/MM/yyyy") : string.Empty);
				strResult.Append("<br />");
			}

			if (_iContaBancaria != null)
			{
				// Prints the stored integer as is, with no lookup or formatting.
				strResult.AppendFormat("<strong>Conta bancária:</strong> {0}", _iContaBancaria);
				strResult.Append("<br />");
			}

			strResult.AppendFormat("<strong>Separar por lote:</strong> {0}", _bSeparaPorLote ? "Sim" : "Não");
			strResult.Append("<br />");
			strResult.AppendFormat("<b>Imprime somente recibos pagos até vencimento sem multa:</b> {0}", _bPagosSemMulta ? "Sim" : "Não");
			strResult.Append("<br />");
			strResult.AppendFormat("<b>Imprime somente recibos com ocorrências:</b> {0}", _bSomenteOcorrencia ? "Sim" : "Não");
			strResult.Append("<br />");

			// The bank line is printed last, after the flags, and only when a bank was given.
			if (_iBanco != null)
			{
				strResult.AppendFormat("<strong>Banco:</strong> {0}", _iBanco);
                strResult.Append("<br />");
            }

            return strResult.ToString();
        }
	}
}
