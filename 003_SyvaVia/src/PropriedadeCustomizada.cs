/*
 * Describes one selectable option, made of an id, a label and the kind of value it applies to, and
 * builds the fixed option lists for the date, month, year and month-year kinds. State is set only
 * through the constructors and exposed through read-only properties. The class is marked
 * serializable, so instances can go through binary serialization. Monta_Lista_Opcoes reads no
 * instance state, so any instance can build a list, even one made with the empty constructor.
 */
using System;
using System.Collections.Generic;
using System.Web;

[Serializable]
public class PropriedadeCustomizada
{
    /// <summary>
    /// For options built by Monta_Lista_Opcoes, holds the matching Valores_PropriedadeCustomizada_*
    /// member cast to int.
    /// </summary>
    public int Id
    {
        get { return _id; }
    }

    public string Descricao
    {
        get { return _descricao; }
    }

    public Tipo_PropriedadeCustomizada Tipo
    {
        get { return _tipo; }
    }

    /// <summary>
    /// The backing fields are never reassigned after construction.
    /// </summary>
    private int _id;
    private string _descricao;
    private Tipo_PropriedadeCustomizada _tipo;

    public PropriedadeCustomizada(int id, string descricao, Tipo_PropriedadeCustomizada tipo)
	{
		_id = id;
        _descricao = descricao;
        _tipo = tipo;
	}

    /// <summary>
    /// Leaves Descricao null; only Id and Tipo are set.
    /// </summary>
    public PropriedadeCustomizada(int id, Tipo_PropriedadeCustomizada tipo)
    {
        _id = id;
        _tipo = tipo;
    }

    /// <summary>
    /// Leaves Id at 0, Descricao null and Tipo at the enum's default value.
    /// </summary>
    public PropriedadeCustomizada()
    {
    }

    /// <summary>
    /// Returns a new list on each call, in display order. In every kind the first entry is the
    /// null_ member labelled "Manter conforme prestação" and the last is Manter_Informado.
    /// </summary>
    public List<PropriedadeCustomizada> Monta_Lista_Opcoes(Tipo_PropriedadeCustomizada tipo)
    {
        List<PropriedadeCustomizada> lpc = new List<PropriedadeCustomizada>();
        switch (tipo)
        {
            case Tipo_PropriedadeCustomizada.Data:
                // Each entry repeats the case's kind as Tipo, so an entry still carries its kind
                // once it is outside this list.
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_Data.null_, "Manter conforme prestação", Tipo_PropriedadeCustomizada.Data));
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_Data.Atual, "Dia atual", Tipo_PropriedadeCustomizada.Data));
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_Data.Inicio, "1º dia do mês", Tipo_PropriedadeCustomizada.Data));
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_Data.Final, "Último dia do mês", Tipo_PropriedadeCustomizada.Data));
                // These three entries pair a day the user gives with the current, next or previous
                // month.
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_Data.Atual_Dia, "Dia informado + mês atual", Tipo_PropriedadeCustomizada.Data));
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_Data.Proximo_Dia, "Dia informado + próximo mês", Tipo_PropriedadeCustomizada.Data));
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_Data.Anterior_Dia, "Dia informado + mês anterior", Tipo_PropriedadeCustomizada.Data));
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_Data.Manter_Informado, "Manter valor informado", Tipo_PropriedadeCustomizada.Data));
                break;
            // The month options offer the current, previous and next month, plus the two keep
            // options.
            case Tipo_PropriedadeCustomizada.Mes:
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_Mes.null_, "Manter conforme prestação", Tipo_PropriedadeCustomizada.Mes));
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_Mes.Atual, "Mês atual", Tipo_PropriedadeCustomizada.Mes));
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_Mes.Anterior, "Mês anterior ao atual", Tipo_PropriedadeCustomizada.Mes));
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_Mes.Proximo, "Mês posterior ao atual", Tipo_PropriedadeCustomizada.Mes));
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_Mes.Manter_Informado, "Manter valor informado", Tipo_PropriedadeCustomizada.Mes));
                break;
            case Tipo_PropriedadeCustomizada.Ano:
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_Ano.null_, "Manter conforme prestação", Tipo_PropriedadeCustomizada.Ano));
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_Ano.Atual, "Ano atual", Tipo_PropriedadeCustomizada.Ano));
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_Ano.Anterior, "Ano anterior ao atual", Tipo_PropriedadeCustomizada.Ano));
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_Ano.Proximo, "Ano posterior ao atual", Tipo_PropriedadeCustomizada.Ano));
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_Ano.Manter_Informado, "Manter valor informado", Tipo_PropriedadeCustomizada.Ano));
                break;
            // The month-year kind adds the first and last month of the year to the relative
            // choices; its previous and next labels reuse the month wording.
            case Tipo_PropriedadeCustomizada.MesAno:
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_MesAno.null_, "Manter conforme prestação", Tipo_PropriedadeCustomizada.MesAno));
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_MesAno.Atual, "Mês e ano atual", Tipo_PropriedadeCustomizada.MesAno));
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_MesAno.Anterior, "Mês anterior ao atual", Tipo_PropriedadeCustomizada.MesAno));
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_MesAno.Proximo, "Mês posterior ao atual", Tipo_PropriedadeCustomizada.MesAno));
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_MesAno.Primeiro, "1º mês do ano", Tipo_PropriedadeCustomizada.MesAno));
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_MesAno.Ultimo, "Último mês do ano", Tipo_PropriedadeCustomizada.MesAno));
                lpc.Add(new PropriedadeCustomizada((int)Valores_PropriedadeCustomizada_MesAno.Manter_Informado, "Manter valor informado", Tipo_PropriedadeCustomizada.MesAno));
                break;
        }
        // There is no default branch, so a kind with no case returns an empty list rather than
        // throwing.
        return lpc;
    }
}
