/*
 * Carries the parameters of a chart-of-accounts report request: plan number, reduced code, account
 * and name, all set once in the constructor. It tags itself with its process type and the "type,
 * assembly" name of PlanoContasRelProcess, and describes itself as an HTML fragment.
 */
using System;
using System.Text;

[Serializable]
public class PlanoContasRel : Processo
{
    #region Campos

        /// <summary>
        /// PlanoContasRelProcess reads _Plano directly through this protected internal access.
        /// </summary>
        protected internal int _Plano;
        protected internal string _CodReduzido;
        protected internal string _Conta;
        protected internal string _Nome;

    #endregion

    #region Construtores

        public PlanoContasRel(int Plano, string CodReduzido, string Conta, string Nome)
        {
            _Plano = Plano;
            _CodReduzido = CodReduzido;
            _Conta = Conta;
            _Nome = Nome;
            
            ProcessoTipo = ProcessoTipo.PlanoContasRel;
            NomeClasse = "PlanoContasRelProcess, ObteRa";
        }

    #endregion

    #region Métodos

    public override string ToString()
    {
        // Each field becomes a bold label and its value followed by <br />, giving one line per
        // field when rendered as HTML.
        StringBuilder Msg = new StringBuilder(string.Empty);
        Msg.AppendFormat("<strong>Plano</strong>: {0} ", _Plano);
        Msg.Append("<br />");
        Msg.AppendFormat("<strong>Código reduzido</strong>: {0} ", _CodReduzido);
        Msg.Append("<br />");
        Msg.AppendFormat("<strong>Conta</strong>: {0} ", _Conta);
        Msg.Append("<br />");
        Msg.AppendFormat("<strong>Nome</strong>: {0} ", _Nome);
        Msg.Append("<br />");

        return Msg.ToString();
    }
    #endregion
}
