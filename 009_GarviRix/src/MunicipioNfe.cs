/*
 * Keeps a fixed in-memory table of municipalities, each with a CodIBGE key, a display name, a
 * provider number and a test flag. The constructor fills the table, and Le_Municipio searches it
 * by key. The provider number is turned into text by MunicipioProvedor.DescricaoProvedor.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Summary description for MunicipioNfe
/// </summary>
public class MunicipioNfe
{
    /// <summary>
    /// Filled once per instance. ListaMunicipios returns this same list, so changes a caller makes
    /// to it are seen by Le_Municipio.
    /// </summary>
    private List<MunicipioProvedor> _MP;

    public List<MunicipioProvedor> ListaMunicipios
    {
        get { return _MP; }
    }

    public MunicipioNfe()
    {
        _MP = new List<MunicipioProvedor>();
        // The arguments are key, display name, provider number and EmTeste. Provider 1 reads as
        // "GINFES" through DescricaoProvedor.
        _MP.Add(new MunicipioProvedor(3525904, "Jundiaí / SP", 1, false));             //Jundiai / SP
        // The display name keeps its trailing space as written.
        _MP.Add(new MunicipioProvedor(3513009, "Cotia / SP ", 1, false));              //Cotia
        _MP.Add(new MunicipioProvedor(3548708, "São Bernardo do Campo / SP", 1, false)); //São Bernardo do Campo
        _MP.Add(new MunicipioProvedor(3513801, "Diadema / SP", 1, false));             //Diadema
        _MP.Add(new MunicipioProvedor(3549904, "São José dos Campos / SP", 1, false)); //São José dos Campos
        _MP.Add(new MunicipioProvedor(3518800, "Guarulhos / SP", 1, false));           //Guarulhos
        _MP.Add(new MunicipioProvedor(3548807, "São Caetano do Sul / SP", 1, false));  //São Caetano do Sul
        _MP.Add(new MunicipioProvedor(3548500, "Santos / SP", 1, false));              //Santos
        _MP.Add(new MunicipioProvedor(3506359, "Bertioga / SP", 1, false));            //Bertioga
        _MP.Add(new MunicipioProvedor(3541000, "Praia Grande / SP", 2, true));         //Praia Grande
        _MP.Add(new MunicipioProvedor(5103403, "Cuiabá / MT", 2, true));               //Cuiaba
        _MP.Add(new MunicipioProvedor(3543402, "Ribeirão Preto / SP", 2, false));      //Ribeirão Preto
        _MP.Add(new MunicipioProvedor(1100205, "Porto Velho / RO", 3, false));         //Porto Velho
        _MP.Add(new MunicipioProvedor(2111300, "São Luís / MA", 3, true));             //São Luís
        _MP.Add(new MunicipioProvedor(5300108, "Brasília / DF", 5, false));			   //Brasilia
        _MP.Add(new MunicipioProvedor(3106200, "Belo Horizonte / MG", 50, false)); //Belo Horizonte
        _MP.Add(new MunicipioProvedor(3552809, "Taboão da Serra / SP", 51, true));
        //Taboão da Serra
        _MP.Add(new MunicipioProvedor(2927408, "Salvador / BA", 52, true)); //Salvador
        _MP.Add(new MunicipioProvedor(3550308, "São Paulo / SP", 53, false)); //São Paulo
        _MP.Add(new MunicipioProvedor(3526902, "Limeira / SP", 55, false)); //Limeira
        _MP.Add(new MunicipioProvedor(3205309, "Vitória / ES", 56, false)); //Vitoria
        _MP.Add(new MunicipioProvedor(1501402, "Belém / PA", 57, false)); //Belém
        _MP.Add(new MunicipioProvedor(2304400, "Fortaleza / CE", 58, true)); //Fortaleza
        _MP.Add(new MunicipioProvedor(3552205, "Sorocaba / SP", 59, true)); //Sorocaba

    }

    public MunicipioProvedor Le_Municipio(int CodIBGE)
    {
        // List.Find returns the first match, or null when no entry has that key, so callers must
        // handle null.
        MunicipioProvedor ret = _MP.Find(delegate (MunicipioProvedor x) { return x.CodIBGE == CodIBGE; });
        return ret;
    }

}
