/// <summary>
/// Summary description for MunicipioProvedor
/// </summary>
public class MunicipioProvedor
{
    /// <summary>
    /// All four fields are set only by the constructor and exposed through read-only properties.
    /// </summary>
    private int _CodIBGE;
    private string _Municipio = string.Empty;
    private int _Provedor;
    private bool _EmTeste;

    public int Provedor
    {
        get { return _Provedor; }
    }

    public string Municipio
    {
        get { return _Municipio; }
    }

    /// <summary>
    /// Worked out again from _Provedor on every read.
    /// </summary>
    public string DescricaoProvedor
    {
        get { return DescProvedor(); }
    }

    public int CodIBGE
    {
        get { return _CodIBGE; }
    }

    public bool EmTeste
    {
        get { return _EmTeste; }
    }

    public MunicipioProvedor(int CodIBGE, string Municipio, int Provedor, bool EmTeste)
    {
        _CodIBGE = CodIBGE;
        _Municipio = Municipio;
        _Provedor = Provedor;
        _EmTeste = EmTeste;
    }

    /// <summary>
    /// Maps each known provider number to a label. Any number without a case falls to "Próprio";
    /// for example, 54 returns "Próprio".
    /// </summary>
    private string DescProvedor()
    {
        switch (_Provedor)
        {
            case 1:
                return "GINFES";
            case 2:
                return "ISS.NET (Nota Control)";
            case 3:
                return "SEMFAZ";
            case 4:
                return "DSF";
            case 5:
                return "SVC-AN - Sefaz Virtual de Contingência Ambiente Nacional";
            case 50:
                return "Belo Horizonte/MG";
            case 51:
                return "Taboão da Serra/SP";
            case 52:
                return "Salvador/BA";
            case 53:
                return "São Paulo/SP";
            case 55:
                return "Limeira/SP";
            case 56:
                return "Vitória/ES";
            case 57:
                return "Belém/PA";
            case 58:
                return "Fortaleza/CE";
            case 59:
                return "Sorocaba/SP";
            default:
                return "Próprio";
        }
    }
}
