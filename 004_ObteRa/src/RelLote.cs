/*
 * Holds a lote report request, made of the lote number and system code, and links it to
 * RelLoteProcess through NomeClasse. ToString gives an HTML summary that shows the lote.
 */
using System;
using System.Text;

[Serializable]
public class RelLote : Processo
{
    #region " Atributos "
    protected internal int _Lote;
    protected internal int _CodigoSistema;
    #endregion

    #region " Construtores "
    public RelLote(int lote, int codigoSistema)
    {
        _Lote = lote;
        _CodigoSistema = codigoSistema;
        ProcessoTipo = ProcessoTipo.Relatorio;
        // Names the class that runs this request.
        NomeClasse = "RelLoteProcess";
    }
    #endregion

    #region " Métodos "
    public override string ToString()
    {
        StringBuilder str = new StringBuilder(string.Empty);
        str.Append("<strong>Relatório</strong>: Relatório do lote");
        str.Append("<br />");
        str.AppendFormat("<strong>Lote:</strong> {0}", _Lote);
        str.Append("<br />");
        return str.ToString();
    }

    #endregion
}
