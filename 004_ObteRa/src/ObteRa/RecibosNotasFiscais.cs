/*
 * Describes one queued report job for receipts or invoices: the constructors copy the caller's
 * filters into fields and set the inherited Processo members (Mapeado, Codigo1, Codigo2,
 * NomeClasse, ProcessoTipo) the same way. The two constructors differ only in the date range and
 * CPF/CNPJ filter they add, and in the _CodigoSistema they record (90 or 89). ToString turns the
 * stored filters into an HTML fragment, one bold label and value per line, and leaves out optional
 * lines whose filter is empty.
 */
using DALTelmerix;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SyvaVia;

namespace ObteRa
{
    [Serializable]
    public class RecibosNotasFiscais : Processo
    {
        /// <summary>
        /// _Empresa is also copied into both Codigo1 and Codigo2 by each constructor.
        /// </summary>
        protected internal int? _Empresa;
        protected internal int? _Nota_Ini;
        protected internal int? _Nota_Fin;
        protected internal string _Nat_Operacao;
        protected internal string _Prest_Servicos;
        protected internal string _Cond_Pagamento;
        protected internal int? _Tipo;
        protected internal int? _Id_Modelo;
        protected internal List<Reports_Variaveis> _Variaveis;
        /// <summary>
        /// Printed under "Notas Fiscais" only when it holds non-whitespace text.
        /// </summary>
        protected internal string _Rps_Geradas;
        protected internal string _UsuarioSegPlano;
        protected internal DateTime? _DtInicial;
        protected internal DateTime? _DtFinal;
        protected internal decimal? _CPF_CNPJ;
        /// <summary>
        /// Set to 90 by the shorter constructor and 89 by the longer one; no other assignment
        /// appears here.
        /// </summary>
        protected internal int _CodigoSistema;

        /// <summary>
        /// The shorter constructor leaves _DtInicial, _DtFinal and _CPF_CNPJ null, so ToString
        /// prints no date or tomador line for these jobs.
        /// </summary>
        public RecibosNotasFiscais(
            int? Empresa, int? Nota_Ini, int? Nota_Fin, String Nat_Operacao, String Prest_Servicos, String Cond_Pagamento,
            int? Tipo, int? Id_Modelo, List<Reports_Variaveis> _Variaveis, String Rps_Geradas, string UsuarioSegPlano)
        {
            try
            {
                _Empresa = Empresa;
                _Nota_Ini = Nota_Ini;
                _Nota_Fin = Nota_Fin;
                _Nat_Operacao = Nat_Operacao;
                _Prest_Servicos = Prest_Servicos;
                _Cond_Pagamento = Cond_Pagamento;
                _Tipo = Tipo;
                _Id_Modelo = Id_Modelo;
                this._Variaveis = _Variaveis;
                _Rps_Geradas = Rps_Geradas;
                _UsuarioSegPlano = UsuarioSegPlano;
                _CodigoSistema = 90;

                // Inherited Processo state. NomeClasse holds the text
                // "RecibosNotasFiscaisProcess,ObteRa" in type-name, assembly form, and the job is
                // tagged RelatorioPortal.
                Mapeado = true;
                this.Codigo1 = _Empresa;
                this.Codigo2 = _Empresa;
                this.NomeClasse = "RecibosNotasFiscaisProcess,ObteRa";
                this.ProcessoTipo = ProcessoTipo.RelatorioPortal;
            }
            catch (Exception e)
            {
                // Any failure is rethrown as a plain Exception carrying only the message, so the
                // original exception type and stack trace do not reach the caller.
                throw new Exception(e.Message);
            }
        }

        public RecibosNotasFiscais(
            int? Empresa, int? Nota_Ini, int? Nota_Fin, String Nat_Operacao, String Prest_Servicos, String Cond_Pagamento,
            int? Tipo, int? Id_Modelo, List<Reports_Variaveis> _Variaveis, String Rps_Geradas, string UsuarioSegPlano,
            DateTime? Inicial, DateTime? Final, decimal? cpf_cnpj)
        {
            try
            {
                _Empresa = Empresa;
                _Nota_Ini = Nota_Ini;
                _Nota_Fin = Nota_Fin;
                _Nat_Operacao = Nat_Operacao;
                _Prest_Servicos = Prest_Servicos;
                _Cond_Pagamento = Cond_Pagamento;
                _Tipo = Tipo;
                _Id_Modelo = Id_Modelo;
                this._Variaveis = _Variaveis;
                _Rps_Geradas = Rps_Geradas;
                _UsuarioSegPlano = UsuarioSegPlano;
                _DtInicial = Inicial;
                _DtFinal = Final;
                _CPF_CNPJ = cpf_cnpj;
                // This variant records 89 where the shorter constructor records 90.
                _CodigoSistema = 89;

                Mapeado = true;
                this.Codigo1 = _Empresa;
                this.Codigo2 = _Empresa;
                this.NomeClasse = "RecibosNotasFiscaisProcess,ObteRa";
                this.ProcessoTipo = ProcessoTipo.RelatorioPortal;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Lines are appended in a fixed order: Empresa, RPS list, tomador, note range, emission
        /// dates, natureza, prestação, condições and tipo. Each line ends with a break tag.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(string.Empty);
            sb.AppendFormat("<b>Empresa:</b> {0}", _Empresa);
            sb.Append("<br>");

            if (!string.IsNullOrWhiteSpace(_Rps_Geradas))
            {
                sb.AppendFormat("<b>Notas Fiscais:</b> {0}", _Rps_Geradas);
                sb.Append("<br>");
            }

            // Convert.ToString of a null boxed nullable returns an empty string, so this test is
            // true only when _CPF_CNPJ has a value.
            if (!string.IsNullOrWhiteSpace(Convert.ToString(_CPF_CNPJ)))
            {
                string sCpfCnpj = BaseUtility.ConverteCnpjCpf(_CPF_CNPJ.ToString(), 0);
                sb.AppendFormat("<b>Tomador de serviço:</b> {0}", sCpfCnpj);
                sb.Append("<br>");
            }

            if (!string.IsNullOrWhiteSpace(Convert.ToString(_Nota_Ini)))
            {
                // Nullable equality compares the values. For example, 100 and 100 print "Nota
                // Fiscal: 100", while 100 and 120 print "Notas Fiscais: 100 até 120".
                if (this._Nota_Ini == this._Nota_Fin)
                {
                    sb.AppendFormat("<b>Nota Fiscal:</b> {0}", _Nota_Ini);
                    sb.Append("<br>");
                }
                else
                {
                    sb.AppendFormat("<b>Notas Fiscais:</b> {0} até {1}", _Nota_Ini, _Nota_Fin);
                    sb.Append("<br>");
                }
            }

            if (!string.IsNullOrWhiteSpace(Convert.ToString(_DtInicial)))
            {
                // Equal start and end dates give a single dd/MM/yyyy date. Otherwise both dates
                // are printed joined by " até ", and _DtFinal is cast to DateTime.
                if (_DtInicial == _DtFinal)
                {
                    sb.AppendFormat("<strong>Data de emissão</strong>: {0}", ((DateTime)_DtInicial).ToString("dd/MM/yyyy"));
                    sb.Append("<br />");
                }
                else
                {
                    sb.AppendFormat("<strong>Data de emissão</strong>: {0}", ((DateTime)_DtInicial).ToString("dd/MM/yyyy") + " até " + ((DateTime)_DtFinal).ToString("dd/MM/yyyy"));
                    sb.Append("<br />");
                }
            }

            sb.AppendFormat("<b>Natureza da operação:</b> {0}", _Nat_Operacao);
            sb.Append("<br>");

            sb.AppendFormat("<b>Prestação de serviços:</b> {0}", _Prest_Servicos);
            sb.Append("<br>");

            // Only the exact empty string suppresses this line; any other value, null included,
            // prints the label.
            if (_Cond_Pagamento != string.Empty)
            {
                sb.AppendFormat("<b>Condições de pagamento:</b> {0}", _Cond_Pagamento);
                sb.Append("<br>");
            }

            // Only _Tipo 0 selects the "RPS (P.M.S.P)" label. Every other value, null included,
            // falls to default and prints "Recibo de quitação".
            switch (_Tipo)
            {
                case 0:
                    sb.AppendFormat("<b>Tipo:</b> {0}", "RPS (P.M.S.P)");
                    break;
                default:
                    sb.AppendFormat("<b>Tipo:</b> {0}", "Recibo de quitação");
                    break;
            }
            sb.Append("<br>");

            return sb.ToString();
        }
    }
}
