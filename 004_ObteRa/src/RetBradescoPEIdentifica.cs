/*
 * Holds the name and full text of a return file for RetBradescoPEIdentificaProcess, and sets that
 * class name, the import process type and Zipar false on the base Processo.
 */
using System;
using System.Text;
using System.Data.Common;

using DALTelmerix;

[Serializable()]
public class RetBradescoPEIdentifica : Processo
{
    protected internal string _NomeArquivo;
    protected internal string _Arquivo;

    public RetBradescoPEIdentifica(string NomeArquivo, string Arquivo)
    {
        _NomeArquivo = NomeArquivo;
        _Arquivo = Arquivo;
        base.NomeClasse = "RetBradescoPEIdentificaProcess";
        base.ProcessoTipo = ProcessoTipo.ImportarRetornoBradescoPE;
        base.Zipar = false;
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder(string.Empty);
        // Only the file name goes into the display text; the file content is not shown.
        sb.AppendFormat("<strong>Nome do Arquivo </strong>: {0} ", _NomeArquivo);
        sb.Append("<br />");

        return sb.ToString();
    }
}
