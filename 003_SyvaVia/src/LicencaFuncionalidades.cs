/*
 * Reads licence values kept as encrypted system parameters, decrypts them and turns them into
 * strings, integers or booleans. Every public method builds a key from the fixed prefix, the
 * system code chosen at construction and a suffix of its own, then calls RetornaValorChave to
 * fetch and decrypt the matching value. The constructors set the system code and connection
 * string, and nothing changes them afterwards. Each catch block throws a new exception of the
 * caught type that carries only the original message.
 */
using System;


/// <summary>
/// Answers licence questions from encrypted parameters whose keys are "TELMERIX" + system code + a
/// two-digit suffix.
/// </summary>
public class LicencaFuncionalidades
{
    /// <summary>
    /// System code used as the middle of every key and, through GetSiglaSistema, to choose which
    /// system's parameters are read.
    /// </summary>
    private int _Sistema;
    private string _StringConexao = string.Empty;

    public LicencaFuncionalidades()
    {
        // When IsSIGADM is true the code is fixed at 50, whatever GetCodigoSistema would return.
        _Sistema = (BaseUtility.IsSIGADM()) ? 50 : BaseUtility.GetCodigoSistema();
        _StringConexao = BaseUtility.Retorna_StringConexao();
    }
    
    public LicencaFuncionalidades(int Sistema)
    {
        _Sistema = Sistema;
        _StringConexao = BaseUtility.Retorna_StringConexao();
    }
    
    /// <summary>
    /// Lets a caller read licence values from a database other than the one Retorna_StringConexao
    /// points to.
    /// </summary>
    public LicencaFuncionalidades(int Sistema, string StringConexao)
    {
        _Sistema = Sistema;
        _StringConexao = StringConexao;
    }

    /// <summary>
    /// Returns the decrypted value for one parameter name, or an empty string when no entry
    /// matches.
    /// </summary>
    private string RetornaValorChave(string chave)
    {
        string sRetorno = string.Empty;

        try
        {
            ParamSistema oParam = new ParamSistema(_StringConexao);
            // The name is wrapped in single quotes because the lookup takes a quoted name list, in
            // the same form RecuperarDadosMarcaDagua passes.
            System.Collections.ArrayList Lista = oParam.ListaParametros_Sistema(0, "'" + chave + "'",BaseUtility.GetSiglaSistema(_Sistema));
            if (Lista.Count > 0)
            {
                for (int i = 0; i < Lista.Count; i++)
                {
                    // The list is flat, with each name followed by its encrypted value, so the
                    // value is read from the next element; if a name appears twice, the later
                    // match overwrites the earlier one.
                    if (Lista[i].ToString() == chave)
                        sRetorno = SolvaDex.CryptorEngine.Decrypt((Lista[i + 1].ToString()), true);
                }
            }

            return sRetorno;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            
        }
    }

    public string Retorna_Licenca()
    {
        try
        {
            // Suffix "01" holds the licence text, returned as decrypted.
            return RetornaValorChave("TELMERIX" + _Sistema.ToString() + "01");            
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public string Retorna_Chave()
    {
        try
        {            
            return RetornaValorChave("TELMERIX" + _Sistema.ToString() + "02");
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public int Retorna_CodigoCliente()
    {
        try
        {
            string RetornoValor = string.Empty;            
            
            // Suffix "07". Whitespace or an empty value gives 0; text that is not an integer makes
            // Convert.ToInt32 throw, and that is rethrown as a plain Exception.
            RetornoValor = RetornaValorChave("TELMERIX" + _Sistema.ToString() + "07");
            
            if (!string.IsNullOrWhiteSpace(RetornoValor))
                return Convert.ToInt32(RetornoValor);
            else
                return 0;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public int Retorna_CodigoLicenca()
    {
        try
        {
            string RetornoValor = string.Empty;            
            
            // Suffix "00", with the same rule: a decrypted "123" gives 123 and a blank value gives
            // 0.
            RetornoValor = RetornaValorChave("TELMERIX" + _Sistema.ToString() + "00");
            
            if (!string.IsNullOrWhiteSpace(RetornoValor))
                return Convert.ToInt32(RetornoValor);
            else
                return 0;            
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public bool Tem_Sistema(int CodSistema)
    {
        try
        {
            string retorno = string.Empty;

            // Maps a module code to its key suffix. An unlisted code leaves the suffix empty, so
            // the lookup uses the bare "TELMERIX" + system key.
            if (CodSistema == 55)
                retorno = "18";
            else if (CodSistema == 58)
                retorno = "19";
            else if (CodSistema == 81)
                retorno = "15";
            else if (CodSistema == 82)
                retorno = "09";
            else if (CodSistema == 85)
                retorno = "10";
            else if (CodSistema == 87)
                retorno = "16";
            else if (CodSistema == 88)
                retorno = "12";
            else if (CodSistema == 89)
                retorno = "17";
            else if (CodSistema == 90)
                retorno = "11";
            else if (CodSistema == 93)
                retorno = "14";
            else if (CodSistema == 94)
                retorno = "13";

            // Example: with _Sistema 12 and CodSistema 82, the key is "TELMERIX1282".
            retorno = RetornaValorChave("TELMERIX" + _Sistema.ToString() + retorno);
            
            // A missing value means the module is not licensed. Otherwise Convert.ToBoolean
            // accepts only "True" or "False", in any case, and throws on any other text.
            if (string.IsNullOrEmpty(retorno))            
                return false;
            else
                return Convert.ToBoolean(retorno);            
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public bool Tem_Funcionalidade(string IdFuncionalidade)
    {
        try
        {
            // The suffix "30" value is searched as text for the id padded to four digits, so "7"
            // is looked for as "0007"; an id already four or more characters long is left as it
            // is.
            return RetornaValorChave("TELMERIX" + _Sistema.ToString() + "30").Contains(IdFuncionalidade.PadLeft(4, '0'));
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
}
