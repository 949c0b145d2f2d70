/*
 * Holds the parameters of the report run by RelatorioFornecedoresProcess: a code range kept as
 * text, a sort choice, a user and a nullable situation filter. The process class name and report
 * type are set on the base Processo, and ToString renders everything as labelled HTML lines.
 */
using System;
using System.Text;


[Serializable()]
public class RelatorioFornecedores : Processo
{
    protected internal string _CodIni;
    protected internal string _CodFin;
    protected internal int _Classificacao;
    protected internal string _Usuario;
    protected internal bool? _Situacao;

    public RelatorioFornecedores(string Cod_Ini, string Cod_Fin, int Classificacao, string Usuario,bool ? Situacao)
    {

        _CodIni = Cod_Ini;
        _CodFin = Cod_Fin;
        _Classificacao = Classificacao;
        _Usuario = Usuario;
        _Situacao = Situacao;
        base.ProcessoTipo = ProcessoTipo.Relatorio;
        base.NomeClasse = "RelatorioFornecedoresProcess,ObteRa";
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder(string.Empty);
        sb.AppendFormat("<strong>Fornecedor</strong>: {0} até {1}", _CodIni, _CodFin);
        sb.Append("<br />");

        string _tmpIdentif = string.Empty;
        // Values other than 0, 1 or 2 leave the label empty while still printing the Classificação
        // line.
        if (_Classificacao == 0)
        {
            _tmpIdentif = "Código do fornecedor";
        }
        if (_Classificacao == 1)
        {
            _tmpIdentif = "Nome do fornecedor";
        }
        if (_Classificacao == 2)
        {
            _tmpIdentif = "Inscrição do fornecedor";
        }

        sb.AppendFormat("<strong>Classificação</strong>: {0}", _tmpIdentif );
        sb.Append("<br />");

        string _tmpTexto = string.Empty;
        if (_Situacao == false)
        {
            _tmpTexto = "Ativo";
        }
        else if (_Situacao == true)
        {
            _tmpTexto = "Baixado";
        }
        else
        {
            _tmpTexto = "Todos";
        }
        sb.AppendFormat("<strong>Situação</strong>: {0}",_tmpTexto);
        sb.Append("<br />");
        
        return sb.ToString();
    }
}
