/*
 * Static helpers that turn form strings, booleans, objects and byte arrays into nullable numbers
 * and dates, "S"/"N" flags, "Sim"/"Não" text or zero defaults.
 */
using System;
using System.Text;


public static class ConvertGo
{
    /// <summary>
    /// Only null or "" gives null. A whitespace string such as " " still goes to Convert.ToInt32
    /// and throws FormatException.
    /// </summary>
    public static int? ToIntNull(string valor)
    {
        if (!String.IsNullOrEmpty(valor))
        {
            return Convert.ToInt32(valor);
        }
        else
        {
            return null;
        }
    }

    public static decimal? ToDecimalNull(string valor)
    {
        if (!String.IsNullOrEmpty(valor))
        {
            return Convert.ToDecimal(valor);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Produces the single-character S/N flag; BoolToString gives the same letters as strings.
    /// </summary>
    public static char BoolToChar(bool valor)
    {
        if (valor == true)
        {
            return 'S';
        }
        else
        {
            return 'N';
        }
    }

    public static string BoolToString(bool valor)
    {
        if (valor == true)
        {
            return "S";
        }
        else
        {
            return "N";
        }
    }

    /// <summary>
    /// Only a real null gives null. DBNull.Value is not null and is passed on to
    /// Convert.ToDateTime.
    /// </summary>
    public static DateTime? ObjectToDateTimeNull(object valor)
    {
        if (valor != null)
        {
            return Convert.ToDateTime(valor);
        }
        else
        {
            return null;
        }
    }

    public static DateTime? StringToDateTimeNull(string valor)
    {
        if (!String.IsNullOrEmpty(valor))
        {
            return Convert.ToDateTime(valor);
        }
        else
        {
            return null;
        }
    }

    public static string BoolToText(bool valor)
    {
        if (valor == true)
        {
            return "Sim";
        }
        else
        {
            return "Não";
        }
    }

    /// <summary>
    /// Compares case-insensitively with "true", so "True" gives "Sim" and "1" gives "Não". A null
    /// argument throws at ToLower.
    /// </summary>
    public static string RetornaSimOuNao(string valor)
    {
        if (valor.ToLower() == "true")
        {
            return "Sim";
        }
        else
        {
            return "Não";
        }
    }

    /// <summary>
    /// ASCII encoding replaces any non-ASCII character with '?' (byte 63), so "ã" becomes one 0x3F
    /// byte.
    /// </summary>
    public static byte[] StringToByte(string valor)
    {
        var ret = new System.Text.ASCIIEncoding();
        return ret.GetBytes(valor);
    }

    public static string ByteToString(byte[] valor)
    {
        var ret = new System.Text.ASCIIEncoding();
        return ret.GetString(valor);
    }

    /// <summary>
    /// Treats whitespace as empty too: "  " becomes null and " a " is returned unchanged.
    /// </summary>
    public static string EmptyToNull(string valor)
    {
        if (!String.IsNullOrWhiteSpace(valor))
        {
            return valor;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Empty or null gives 0 instead of null; other text is parsed and can throw.
    /// </summary>
    public static decimal StringToDecimalOrZero(string valor)
    {
        if (!String.IsNullOrEmpty(valor))
        {
            return Convert.ToDecimal(valor);
        }
        else
        {
            return 0;
        }
    }

    public static decimal DoubleToDecimalOrZero(double? valor)
    {
        if (valor.HasValue)
        {
            return Convert.ToDecimal(valor);
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Unlike StringToDateTimeNull, whitespace-only input also gives null instead of being parsed.
    /// </summary>
    public static DateTime? ToDateTimeNull(string valor)
    {
        if (!String.IsNullOrWhiteSpace(valor))
        {
            return Convert.ToDateTime(valor);
        }
        else
        {
            return null;
        }
    }
};
