/*
 * Holds the fields of one implementation entry as private fields behind plain get/set properties,
 * with no logic of its own; until a caller sets them, strings are null, Tipo_implementacao is null
 * and Id and Paginaid are zero.
 */
using System;


public class ImplementacaoReport
{
    private string _titulo;
    public string Titulo
    {
        get { return _titulo; }
        set { _titulo = value; }
    }

    private string _versao;
    public string Versao
    {
        get { return _versao; }
        set { _versao = value; }
    }

    private string _menu;
    public string Menu
    {
        get { return _menu; }
        set { _menu = value; }
    }

    private string _tp_descricao;
    public string Tipo_descricao
    {
        get { return _tp_descricao; }
        set { _tp_descricao = value; }
    }

    /// <summary>
    /// Nullable, so an unset type stays distinguishable from 0, which Id and Paginaid cannot
    /// express.
    /// </summary>
    private Nullable<int> _tipo_implementacao;
    public Nullable<int> Tipo_implementacao
    {
        get { return _tipo_implementacao; }
        set { _tipo_implementacao = value; }
    }

    private string _descricao;
    public string Descricao
    {
        get { return _descricao; }
        set { _descricao = value; }
    }

    private int _id;
    public int Id
    {
        get { return _id; }
        set { _id = value; }
    }

    private int _paginaid;
    public int Paginaid
    {
        get { return _paginaid; }
        set { _paginaid = value; }
    }
    
    public ImplementacaoReport()
    {       
    }
}
