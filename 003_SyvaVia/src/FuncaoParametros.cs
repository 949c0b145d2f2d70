/*
 * Pairs a page id with a parameter text; FuncaoRelaciona uses the entries whose page id matches
 * its own to fill in its parameter names.
 */
using System.Web;

/// <summary>
/// Summary description for FuncaoParametros
/// </summary>
public class FuncaoParametros
{
    string _parametro;
    int _paginaid;

    public string Parametro
    {
        get { return _parametro; }
        set { _parametro = value; }
    }

    public int Paginaid
    {
        get { return _paginaid; }
        set { _paginaid = value; }
    }
    
    // Construtor
    public FuncaoParametros(int paginaid, string parametro)
    {
        _paginaid = paginaid;
        _parametro = parametro;
    }
}
