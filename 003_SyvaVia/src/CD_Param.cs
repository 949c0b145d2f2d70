/*
 * Keeps one CD_Param per license number in a concurrent dictionary and exposes its fields through
 * static properties that always act on the entry for the current DadosLicenca.Licenca.
 * AdicionarParametro must register the current license first, since every property except
 * ParametroCarregado throws KeyNotFoundException when no entry exists. ParametroCarregado instead
 * returns false on read and ignores writes when no entry exists. The first read of
 * ParametroCarregado, while its flag is still null, marks it false and, unless SegundoPlano is
 * set, constructs a Catalogo_Documentos from the base connection string.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

public static class Catalogo_Documentos_Param
{
    public static bool SegundoPlano
    {
        get { return PegarParametro()._SegundoPlano; }
        set { PegarParametro()._SegundoPlano = value; }
    }

    public static void AdicionarParametro(CD_Param parametro)
    {
        // Indexer assignment replaces any earlier entry with the same _Licenca, so the last
        // registration for a license wins.
        _lista[parametro._Licenca] = parametro;
    }
    public static bool ParametroCarregado
    {
        get
        {
            var param = PegarParametro(false);
            if (param == null) return false;

            // Null means the flag was never checked. It is set to false before the construction
            // below, so any nested read during that construction returns false instead of
            // constructing again.
            if (!param._ParametroCarregado.HasValue)
            {
                param._ParametroCarregado = false;

                if (!param._SegundoPlano)
                {
                    // The new instance is discarded. If anything sets the flag through the setter
                    // during this construction, that value is what the return below reports.
                    new Catalogo_Documentos(BaseUtility.Retorna_StringConexao(), null, 0);
                }
            }

            return param._ParametroCarregado.Value;
        }
        set
        {
            var param = PegarParametro(false);
            if (param != null)
                param._ParametroCarregado = value;
        }
    }

    public static int ModoArmazenamento
    {
        get { return PegarParametro()._ModoArmazena; }
        set { PegarParametro()._ModoArmazena = value; }
    }

    public static string Url_Publicacao
    {
        get { return PegarParametro()._UrlPublicacao; }
        set { PegarParametro()._UrlPublicacao = value; }
    }

    public static string StringConexao_BD_Doctos
    {
        get { return PegarParametro()._StringConexao_BD_Doctos; }
        set { PegarParametro()._StringConexao_BD_Doctos = value; }
    }

    public static string UrlWebService_Doctos
    {
        get { return PegarParametro()._UrlWebService_Doctos; }
        set { PegarParametro()._UrlWebService_Doctos = value; }
    }

    public static TimeSpan? Timeout
    {
        get { return PegarParametro()._Timeout; }
        set { PegarParametro()._Timeout = value; }
    }

    private static ConcurrentDictionary<int, CD_Param> _lista = new ConcurrentDictionary<int, CD_Param>();

    /// <summary>
    /// Passing false turns a missing license into a null result instead of an exception.
    /// </summary>
    private static CD_Param PegarParametro(bool lancarExcecao = true)
    {
        CD_Param parametro = null;
        if (_lista.TryGetValue(DadosLicenca.Licenca, out parametro))
        {
            return parametro;
        }
        else
        {
            if (lancarExcecao)
            {
                throw new KeyNotFoundException("Parâmetros do controle de documentos não foram carregados");
            }
            else
            {
                return null;
            }
        }
    }

    public static bool CacheHabilitado
    {
        get { return PegarParametro()._CacheHabilitado; }
        set { PegarParametro()._CacheHabilitado = value; } 
    }

}

public class CD_Param
{
    public int _Licenca, _Cliente;
    public bool? _ParametroCarregado;
    public int _ModoArmazena;
    public string _UrlPublicacao;
    public string _StringConexao_BD_Doctos;
    public string _UrlWebService_Doctos;
    public bool _SegundoPlano;
    public TimeSpan? _Timeout;
    /// <summary>
    /// Caching starts enabled; the full constructor does not touch this field, so it stays true
    /// there too.
    /// </summary>
    public bool _CacheHabilitado = true;

    public CD_Param()
    {

    }

    /// <summary>
    /// Timeout is non-nullable here, so this constructor always stores a value; only the
    /// parameterless constructor leaves _Timeout null.
    /// </summary>
    public CD_Param(int Licenca, int Cliente, bool? ParametroCarregado, int ModoArmazena, string UrlPublicacao, string StringConexao_BD_Doctos, string UrlWebService_Doctos, bool SegundoPlano, TimeSpan Timeout)
    {
        _Licenca = Licenca;
        _Cliente = Cliente;
        _ParametroCarregado = ParametroCarregado;
        _ModoArmazena = ModoArmazena;
        _UrlPublicacao = UrlPublicacao;
        _StringConexao_BD_Doctos = StringConexao_BD_Doctos;
        _UrlWebService_Doctos = UrlWebService_Doctos;
        _SegundoPlano = SegundoPlano;
        _Timeout = Timeout;
    }
}
