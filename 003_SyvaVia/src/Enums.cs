using System;

// Enumerations of the framework (missing from the sources): values worked out from their callers.
// The system codes follow the licence keys "TELMERIX50<nn>" read by LicencaFuncionalidades
// (50 = ADM, 82 = Folha, 85 = Condomínio, 88 = Gerencial, 89 = Notas, 90 = Imóveis, 99 = interno).

/// <summary>Operação registrada no log de auditoria.</summary>
public enum TipoOperacao
{
    Inserir,
    Alterar,
    Excluir,
    Consultar,
    Filtrar
}

/// <summary>Tipo de execução de um Processo pela fila (SolicitacaoProcess).</summary>
[Serializable]
public enum ProcessoTipo
{
    Relatorio,
    RelatorioObj,
    Processo,
    ProcessoRelatorio,
    ProcessoRel_Ocorrencia,
    GeracaoArquivo,
    GeracaoArquivo_RelOcorrencia,
    ProcessoEnvio,
    MultiplosRelatorios,
    // Classificações usadas pelos processos do ObteRa
    Telmerix,
    CNDCobranca,
    Conciliação,
    DebitoAutomatico,
    Geracao,
    ImportarRetornoBradescoPE,
    ImpressaoManutExtratoBanc,
    ImprimirRemessaPE,
    LeitExtratoBancario,
    LerArqRetornoPE,
    PageReport,
    PlanoContasRel,
    RelDirf,
    RelOcorrenciasBaixa,
    RelTaloesCheques,
    Rel_Cheques_Disponiveis,
    RelatorioExcecoesRecebimentoCobranca,
    RelatorioLanctosBloqueados,
    RelatorioPortal,
    Relatorio_SQL_p,
    Relatorios,
    RelatoriosRetornoCobranca,
    ResumoArquivoRetornoInterno
}

/// <summary>Código do sistema licenciado.</summary>
public enum TipoLicenca
{
    Config = 0,
    Administrador = 0,
    Admin = 50,
    Contabilidade = 81,
    Folha = 82,
    Condo = 85,
    Conciliacao = 87,
    Gerencial = 88,
    Notas = 89,
    Imoveis = 90,
    Hospitalares = 93,
    Teste = 99
}

/// <summary>Sistemas do licenciamento (chaves TELMERIX&lt;sis&gt;).</summary>
public enum TelmerixSystems
{
    SyvaViaADM = 50,
    Gosatiweb = 55,
    Contabilidadedesk = 58,
    Contabilidadeweb = 81,
    Folhaweb = 82,
    Condominioweb = 85,
    Conciliacaoweb = 87,
    Notasfiscaisweb = 89,
    Imovelweb = 90,
    Caixaweb = 93,
    Captacao = 94,
    Imoveldesk = 95
}

/// <summary>Sistemas do usuário: cada um com o papel de cadastro que GoPageBase.RecuperarSistemaMasterRole lhe dá
/// (81 Cadastro_Gosati, 88 Cadastro_Contabil; Contabil e Gerencial são o mesmo sistema).</summary>
public enum SistemaEnum
{
    Config = 0,
    Gosati = 81,
    Contabil = 88,
    Folha = 82,
    Condominio = 85,
    Gerencial = 88,
    Notas = 89,
    ImoveisCorretores = 90
}

/// <summary>Códigos de sistema usados para escolher a tabela de parâmetros.</summary>
public static class Sigla
{
    public const int STM_GOADMIN = 0;
    public const int STM_ADM = 50;
    public const int STM_GOSIST = 55;
    public const int STM_PORTAL = 58;
    public const int STM_CONTABIL = 81;
    public const int STM_CONDO = 85;
    public const int STM_SIGADM = 88;
    public const int STM_NOTASLIVROS = 89;
    public const int STM_IMOVEIS = 90;
    public const int STM_GOADMIN_ASSISTENTE = 99;
}

public enum EChave
{
    Passo1 = 0
}

public enum EStatusProdutoFiscal
{
    DadosIncorretos,
    ChaveIncorreta,
    LicensedForIncorreto
}

[Serializable]
public enum Tipo_PropriedadeCustomizada
{
    Data,
    Mes,
    Ano,
    MesAno,
    Int
}

[Serializable]
public enum Valores_PropriedadeCustomizada_Data
{
    null_,
    Atual,
    Inicio,
    Final,
    Atual_Dia,
    Proximo_Dia,
    Anterior_Dia,
    Manter_Informado
}

[Serializable]
public enum Valores_PropriedadeCustomizada_Mes
{
    null_,
    Atual,
    Anterior,
    Proximo,
    Manter_Informado
}

[Serializable]
public enum Valores_PropriedadeCustomizada_Ano
{
    null_,
    Atual,
    Anterior,
    Proximo,
    Manter_Informado
}

[Serializable]
public enum Valores_PropriedadeCustomizada_MesAno
{
    null_,
    Atual,
    Anterior,
    Proximo,
    Primeiro,
    Ultimo,
    Manter_Informado
}

/// <summary>Parâmetro da prestação de contas de onde o agendamento tira o valor de um campo.</summary>
[Serializable]
public enum Parametro_PrestacaoContas
{
    NAO,
    MES,
    DATA_INICIO_COMPETENCIA,
    DATA_FIM_COMPETENCIA,
    Referencia_PrestacaoContas_Data_Ocorrencia_I,
    Referencia_PrestacaoContas_Data_Ocorrencia_F
}

public enum TipoAjaxLoadingPanel
{
    Geral,
    Painel,
    Mini
}

public enum GoDataSourceTipo
{
    ParJson
}

public enum GraficosTipos
{
    ApexChart,
    // Nome usado pelos controles de dashboard (GoUserControlBase.GerarGraficoApex): o mesmo gráfico.
    ApexCharts = ApexChart
}

public enum PaletaCores
{
    Padrao,
    PadraoDark,
    PadraoLight,
    PadraoFull,
    Apex,
    ApexDark,
    ApexLight,
    ApexFull,
    Material,
    MaterialDark,
    MaterialLight,
    MaterialFull,
    Pastel,
    Random,
    MaiorMenor,
    MenorMaior
}
