/*
 * Describes one related page and builds the URL and client script that open it. GetUrl runs
 * MontaParametros, which splits the parameter string on '&' and lets ProcuraParam replace each
 * name with a matching FuncaoParametros entry. This rewrites _parametros in place before it is
 * appended after '?'.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using DALTelmerix;
using System.Text.RegularExpressions;

public class FuncaoRelaciona
{
    int _paginaid;
    string _titulo;
    string _link;
    string _parametros;
    string _nome;


    public FuncaoParametros[] _obj;

    public int Paginaid
    {
        get { return _paginaid; }
        set { _paginaid = value; }
    }

    public string Titulo
    {
        get { return _titulo; }
        set { _titulo = value; }
    }

    public string Link
    {
        get { return _link; }
        set { _link = value; }
    }

    public string Parametros
    {
        get { return _parametros; }
        set { _parametros = value; }
    }

    public string Nome
    {
        get { return _nome; }
        set { _nome = value; }
    }

    public FuncaoParametros[] Obj
    {
        get { return _obj; }
        set { _obj = value; }
    }

    /// <summary>
    /// Each read calls GetUrl, so the substitution runs again on the current _parametros.
    /// </summary>
    public string LinkOpenJanela
    {
        get
        {
            return "OpenJanelaRelacionada('" + _nome + "','" + GetUrl() + "');";
        }
    }

    public string GetUrl()
    {
        MontaParametros();
        if (_parametros != String.Empty)
        {
            return _link + "?" + _parametros;
        }
        else
        {
            return _link;
        }
    }

    public void MontaParametros()
    {
        if (_parametros == String.Empty)
            return;

        string[] retString = _parametros.Split('&');

        foreach (string param in retString)
        {
            ProcuraParam(param);
        }
    }

    // Procura se existe Parametro valido para a funcao
    public string ProcuraParam(string p)
    {
        if (_obj == null) return string.Empty;
        foreach (FuncaoParametros fp in _obj)
        {
            if (fp.Paginaid == _paginaid && fp.Parametro.Contains(p))
            {
                // The first entry with the same page id whose text contains the piece replaces
                // every whole-word match. With _parametros "id&tipo" and an entry "id=42", the
                // string becomes "id=42&tipo", and "tipo" stays as it is because nothing matches
                // it.
                return _parametros = Regex.Replace(_parametros, @"\b" + p + @"\b", fp.Parametro);
            }
        }
        return String.Empty;
    }

    public FuncaoRelaciona(int paginaid, string link, string titulo, string parametros, FuncaoParametros[] obj)
    {
        _paginaid = paginaid;
        // "janela" plus the page id is the window name that LinkOpenJanela passes to
        // OpenJanelaRelacionada.
        _nome = "janela" + paginaid.ToString();
        // Needs a current HTTP context; "~" is replaced by the application path.
        _link = link.ToString().Replace("~", System.Web.HttpContext.Current.Request.ApplicationPath);
        _titulo = titulo;
        _parametros = parametros;
        _obj = obj;
    }
}
