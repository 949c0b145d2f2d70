/*
 * Holds the filters of a bank-account report request and describes them. The constructor stores
 * the account range, the optional bank, condominium and account-type codes, the synthetic/analytic
 * flag and the user in protected internal fields, which RelContasBancariasProcess reads directly.
 * It also names that class as the processor. ToString turns the same values into an HTML summary,
 * one line per filter, each ending in <br />.
 */
using Stimulsoft.Report;
using System;
using System.Data.Common;
using System.Text;

namespace ObteRa
{
    [Serializable]
    public class RelContasBancarias : Processo
    {
        protected internal Int32 _Conta_Ini;
        protected internal Int32 _Conta_Fin;
        protected internal Int32? _Cod_Banco;
        protected internal Int32? _Cod_Condo;
        protected internal Boolean _Tipo_Relat;

        protected internal Int32? _Tipo_Conta;

        protected internal String _Usuario;

        public RelContasBancarias(Int32 conta_ini, Int32 conta_fin, Int32? banco, Int32? condo, Boolean tipo_relat, Int32? tipo_conta, String usuario)
        {
            this._Conta_Ini = conta_ini;
            this._Conta_Fin = conta_fin;
            this._Cod_Banco = banco;
            this._Cod_Condo = condo;
            this._Tipo_Relat = tipo_relat;
            this._Tipo_Conta = tipo_conta;

            this._Usuario = usuario;

            base.ProcessoTipo = ProcessoTipo.Relatorio_SQL_p;
            // NomeClasse has the "Namespace.Type,Assembly" form. RelContasBancariasProcess's
            // object constructor casts this instance back to RelContasBancarias.
            base.NomeClasse = "ObteRa.RelContasBancariasProcess,ObteRa";

            // Only a condominium filter sets Mapeado and copies the same code into both Codigo1
            // and Codigo2; without one, these keep their base values.
            if (condo.HasValue)
            {
                base.Mapeado = true;
                base.Codigo1 = condo.Value;
                base.Codigo2 = condo.Value;
            }

        }

        /// <summary>
        /// Monta a descrição do relatório que será gravada na tabela de solicitações.
        /// </summary>
        public override String ToString()
        {
            StringBuilder texto = new StringBuilder(String.Empty);

            // False means analytic and true means synthetic.
            // RelContasBancariasProcess.ImprimirBase uses the same flag to pick the layout and the
            // table names.
            if (!_Tipo_Relat)
            {
                texto.AppendFormat("<strong>Tipo do relatório</strong>: Analítico");
                texto.Append("<br />");
            }
            else
            {
                texto.AppendFormat("<strong>Tipo do relatório</strong>: Sintético");
                texto.Append("<br />");
            }

            // Conta Bancária
            texto.AppendFormat("<strong>Conta bancária</strong>: {0} até {1}", this._Conta_Ini.ToString(), this._Conta_Fin.ToString());
            texto.Append("<br />");

            // Cod_Banco
            if (_Cod_Banco.HasValue)
            {
                // With HasValue true, Nullable.ToString gives the plain number; a filter with no
                // value adds no line.
                texto.AppendFormat("<strong>Banco</strong>: {0}", _Cod_Banco.ToString());
                texto.Append("<br />");
            }
            // Cod_Condo
            if (_Cod_Condo.HasValue)
            {
                texto.AppendFormat("<strong>Condomínio</strong>: {0}", _Cod_Condo.ToString());
                texto.Append("<br />");
            }

            if(_Tipo_Conta.HasValue)
            {
                texto.AppendFormat("<strong>Tipo de conta bancária</strong>: {0}", _Tipo_Conta.ToString());
                texto.Append("<br />");
            }

            return texto.ToString();
        }

    }
}
