/*
 * One interface per execution kind, named after the ProcessoTipo values. A process class must
 * implement the interface matching its Processo's ProcessoTipo. Only IProcessoProcess reports
 * affected rows instead of a generated file.
 */
using System;
using System.Collections;

// Contratos das classes de processo criadas por reflexão em SolicitacaoProcess (GoSolicitaProcess.cs):
// a classe é achada pelo Processo.NomeClasse e recebe o Processo no construtor.

public interface IRelatorioProcess
{
    object Imprimir();
    void GerarPdf();
    string ArquivoGerado { get; }
    int IdSolicitacao { get; set; }
}

/// <summary>
/// Same members as IRelatorioProcess, but a class implementing only one of them does not satisfy
/// the other.
/// </summary>
public interface IRelatorioObjProcess
{
    object Imprimir();
    void GerarPdf();
    string ArquivoGerado { get; }
    int IdSolicitacao { get; set; }
}

/// <summary>
/// Imprimir returns an ArrayList here instead of a single object.
/// </summary>
public interface IMultiplosRelatoriosProcess
{
    ArrayList Imprimir();
    void GerarPdf();
    string ArquivoGerado { get; }
    int IdSolicitacao { get; set; }
    int TipoArquivo { get; }
}

public interface IProcessoProcess
{
    void Processar();
    int LinhasAfetadas { get; }
}

public interface IProcessoRelatorioProcess
{
    object ProcessarImprimir();
    void ProcessarGerarEmDisco();
    string ArquivoGerado { get; }
}

public interface IProcessoRelatorioObjProcess
{
    object ProcessarImprimir();
    void ProcessarGerarEmDisco();
    string ArquivoGerado { get; }
}

public interface IProcessoRel_OcorrenciaProcess
{
    object ProcessarImprimir();
    void ProcessarGerarEmDisco();
    string ArquivoGerado { get; }
}

public interface IProcessoRel_OcorrenciaObjProcess
{
    object ProcessarImprimir();
    void ProcessarGerarEmDisco();
    string ArquivoGerado { get; }
}

public interface IGeracaoArquivoProcess
{
    string GeraArquivo();
    void GeraArquivoEmDisco();
    string ArquivoGerado { get; }
    int IdSolicitacao { get; set; }
}

/// <summary>
/// Differs from IGeracaoArquivoProcess in GeraArquivo returning object instead of string.
/// </summary>
public interface IGeracaoArquivo_RelOcorrenciaProcess
{
    object GeraArquivo();
    void GeraArquivoEmDisco();
    string ArquivoGerado { get; }
    int IdSolicitacao { get; set; }
}
