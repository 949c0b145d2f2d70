using System;
using System.Collections.Generic;

/// <summary>
/// Campo de um Processo que o agendamento recorrente recalcula a cada execução
/// (Processo.GerarNovosValores): _nome_prop1 (e _nome_prop2 para MesAno) são os nomes dos campos
/// do Processo (públicos ou privados); _opcao é o valor escolhido de Valores_PropriedadeCustomizada_&lt;Tipo&gt;.
/// </summary>
[Serializable]
public class ProcessoPropriedadeCustomizada
{
    public string _nome_prop1;
    public string _nome_prop2;
    public string _descricao;
    public string _grupo;
    public Tipo_PropriedadeCustomizada _tipo;
    public Parametro_PrestacaoContas _parametro;
    public bool _Exibir_no_Agendamento = true;
    public int _opcao;
    public int? _dia;

    public ProcessoPropriedadeCustomizada()
    {
    }

    public ProcessoPropriedadeCustomizada(string nome_prop1, string descricao, string grupo, Tipo_PropriedadeCustomizada tipo, Parametro_PrestacaoContas parametro)
    {
        _nome_prop1 = nome_prop1;
        _descricao = descricao;
        _grupo = grupo;
        _tipo = tipo;
        _parametro = parametro;
    }

    public ProcessoPropriedadeCustomizada(string nome_prop1, string nome_prop2, string descricao, string grupo, Tipo_PropriedadeCustomizada tipo, Parametro_PrestacaoContas parametro)
        : this(nome_prop1, descricao, grupo, tipo, parametro)
    {
        _nome_prop2 = nome_prop2;
    }

    /// <summary>
    /// Novo valor de um campo (Data, Mes, Ano ou Int) conforme a opção escolhida. null_ e
    /// Manter_Informado mantêm o valor atual.
    /// </summary>
    public object NovoValor(object valorAtual)
    {
        DateTime hoje = DateTime.Today;
        switch (_tipo)
        {
            case Tipo_PropriedadeCustomizada.Data:
                {
                    int dia = _dia ?? (valorAtual is DateTime d ? d.Day : hoje.Day);
                    switch ((Valores_PropriedadeCustomizada_Data)_opcao)
                    {
                        case Valores_PropriedadeCustomizada_Data.Atual: return hoje;
                        case Valores_PropriedadeCustomizada_Data.Inicio: return new DateTime(hoje.Year, hoje.Month, 1);
                        case Valores_PropriedadeCustomizada_Data.Final: return new DateTime(hoje.Year, hoje.Month, DateTime.DaysInMonth(hoje.Year, hoje.Month));
                        case Valores_PropriedadeCustomizada_Data.Atual_Dia: return DiaNoMes(hoje, dia);
                        case Valores_PropriedadeCustomizada_Data.Proximo_Dia: return DiaNoMes(hoje.AddMonths(1), dia);
                        case Valores_PropriedadeCustomizada_Data.Anterior_Dia: return DiaNoMes(hoje.AddMonths(-1), dia);
                        default: return valorAtual;
                    }
                }
            case Tipo_PropriedadeCustomizada.Mes:
                switch ((Valores_PropriedadeCustomizada_Mes)_opcao)
                {
                    case Valores_PropriedadeCustomizada_Mes.Atual: return Converter(hoje.Month, valorAtual);
                    case Valores_PropriedadeCustomizada_Mes.Anterior: return Converter(hoje.AddMonths(-1).Month, valorAtual);
                    case Valores_PropriedadeCustomizada_Mes.Proximo: return Converter(hoje.AddMonths(1).Month, valorAtual);
                    default: return valorAtual;
                }
            case Tipo_PropriedadeCustomizada.Ano:
                switch ((Valores_PropriedadeCustomizada_Ano)_opcao)
                {
                    case Valores_PropriedadeCustomizada_Ano.Atual: return Converter(hoje.Year, valorAtual);
                    case Valores_PropriedadeCustomizada_Ano.Anterior: return Converter(hoje.Year - 1, valorAtual);
                    case Valores_PropriedadeCustomizada_Ano.Proximo: return Converter(hoje.Year + 1, valorAtual);
                    default: return valorAtual;
                }
            default:
                return valorAtual;
        }
    }

    /// <summary>
    /// Novos valores de mês e ano (tipo MesAno): Anterior e Proximo andam um mês (o ano acompanha);
    /// Primeiro e Ultimo dão janeiro ou dezembro do ano corrente. Null mantém os dois campos.
    /// </summary>
    public List<object> NovoValor(object mesAtual, object anoAtual)
    {
        DateTime hoje = DateTime.Today;
        DateTime? ref_ = null;
        switch ((Valores_PropriedadeCustomizada_MesAno)_opcao)
        {
            case Valores_PropriedadeCustomizada_MesAno.Atual: ref_ = hoje; break;
            case Valores_PropriedadeCustomizada_MesAno.Anterior: ref_ = hoje.AddMonths(-1); break;
            case Valores_PropriedadeCustomizada_MesAno.Proximo: ref_ = hoje.AddMonths(1); break;
            case Valores_PropriedadeCustomizada_MesAno.Primeiro: ref_ = new DateTime(hoje.Year, 1, 1); break;
            case Valores_PropriedadeCustomizada_MesAno.Ultimo: ref_ = new DateTime(hoje.Year, 12, 1); break;
        }
        if (ref_ == null)
            return null;
        return new List<object> { Converter(ref_.Value.Month, mesAtual), Converter(ref_.Value.Year, anoAtual) };
    }

    private static DateTime DiaNoMes(DateTime mes, int dia)
    {
        return new DateTime(mes.Year, mes.Month, Math.Min(Math.Max(dia, 1), DateTime.DaysInMonth(mes.Year, mes.Month)));
    }

    // Mantém o tipo do campo (int, short, string, decimal...) ao gravar o valor calculado.
    private static object Converter(int valor, object valorAtual)
    {
        if (valorAtual == null || valorAtual is int)
            return valor;
        if (valorAtual is string)
            return valor.ToString();
        return Convert.ChangeType(valor, valorAtual.GetType());
    }
}
