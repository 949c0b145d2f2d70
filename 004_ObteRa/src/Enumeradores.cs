using System;
using System.ComponentModel;
using SyvaVia;

#region Códigos dos sistemas
/// <summary>
/// Códigos dos sistemas (os mesmos de BaseUtility.GetCodigoSistema / GetSiglaSistema).
/// </summary>
public enum ESistemas
{
    CondoMaster = 85,   // CND
    ECO = 90,           // IMV
    Lutar = 88,         // GER
    Departamento = 82   // FOL
}

public enum eSistema
{
    CONDOMINIO = 85,
    IMOVEIS = 90
}

public enum Sistemas
{
    NFSe_SP = 89,
    IMV_Pereq = 90
}

public enum EnumTpSistema
{
    Concilia = 85,
    BaixaImovel = 90,
    Folha = 82
}

public enum TipoSistema
{
    SISTEMA_SIGADM = 88    // Sigla.STM_SIGADM
}

/// <summary>
/// Tela de origem do relatório espelho de lançamentos (o código do sistema da tela).
/// </summary>
public enum EntidadeCodigo
{
    TelaConContasPagar = 85,
    TelaImoAluguel = 90,
    TelaCondoEspelho = 88
}
#endregion

#region Log
/// <summary>
/// Função gravada no log (GoLOG) para as tabelas compartilhadas entre os sistemas.
/// </summary>
public enum EnumShareTableGoLog
{
    [Description("CND@Feriados")]
    ConciliaFeriados,
    [Description("IMV@Feriados")]
    ConciliaImovelFeriados,
    [Description("FOL@Feriados")]
    FolhaFeriados
}

/// <summary>
/// Operação gravada no log (GoLOG).
/// </summary>
public enum EnumInsercaoLOG
{
    [Description("P")]
    PesquisarProcessar
}

public static class EnumeradoresExtensoes
{
    /// <summary>
    /// Texto do enumerador (DescriptionAttribute; sem ele, o nome).
    /// </summary>
    public static string GetEnum<T>(this T valor) where T : struct
    {
        string nome = valor.ToString();
        System.Reflection.FieldInfo campo = typeof(T).GetField(nome);
        DescriptionAttribute[] atributos = campo == null ? new DescriptionAttribute[0] : (DescriptionAttribute[])campo.GetCustomAttributes(typeof(DescriptionAttribute), false);
        return atributos.Length > 0 ? atributos[0].Description : nome;
    }
}
#endregion

#region Tipo do arquivo de saída
public enum TipoArquivoSaidaSolicitacao
{
    Pdf = 2
}

public interface IGlobulRel
{
    public enum eTipoArquivo
    {
        acrobat = 2
    }
}

namespace ObteRa
{
    public enum ARQRetornoFormatacao
    {
        PDF = 2
    }
}

namespace SyvaVia
{
    public enum CodigosSistema
    {
        Gerencial = 88
    }
}
#endregion
