/*
 * Holds the parameters of the report run by RelatorioFavorecidosProcess: an integer code range, a
 * sort choice and a user. The process class name and report type are stored in the base Processo,
 * and ToString renders the parameters as HTML lines.
 */
using System;
using System.Text;



[Serializable()]
public class RelatorioFavorecidos : Processo
{
    protected internal int _CodIni;
    protected internal int _CodFin;
    protected internal int _Classificacao;
    protected internal string _Usuario;

    public RelatorioFavorecidos(int Cod_Ini, int Cod_Fin, int Classificacao, string Usuario)

    {

        _CodIni = Cod_Ini;
        _CodFin = Cod_Fin;
        _Classificacao = Classificacao;
        _Usuario = Usuario;
        base.ProcessoTipo = ProcessoTipo.Relatorio;
        base.NomeClasse = "RelatorioFavorecidosProcess,ObteRa";

    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder(string.Empty);
        sb.AppendFormat("<strong>Favorecido</strong>: {0} até {1}", _CodIni, _CodFin);
        sb.Append("<br />");

        string _tmpNome = string.Empty;
        // Only 0, 1 and 2 have labels; any other value still prints the Classificação line, with
        // nothing after the colon.
        if (_Classificacao == 0)
        {
            _tmpNome = "Código do favorecido";
        }
        if (_Classificacao == 1)
        {
            _tmpNome = "Nome do favorecido";
        }
        if (_Classificacao == 2)
        {
            _tmpNome = "CPF/CNPJ do favorecido";
        }

        sb.AppendFormat("<strong>Classificação</strong>: {0}", _tmpNome);
        sb.Append("<br />");
        return sb.ToString();
    }
}
