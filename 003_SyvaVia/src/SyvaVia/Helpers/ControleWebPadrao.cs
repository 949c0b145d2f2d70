/*
 * Pairs an OperacaoWebPadroes value with a Web Forms control in a KeyValuePair, doing nothing
 * beyond that pairing.
 */
namespace SyvaVia.Helpers
{
    using System.Collections.Generic;
    using System.Web.UI;

    public static class ControleWebPadrao
    {
        public static KeyValuePair<OperacaoWebPadroes, Control> Identificar(OperacaoWebPadroes tipo, Control controle)
        {
            return new KeyValuePair<OperacaoWebPadroes, Control>(tipo, controle);
        }
    }
}
