using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Token dos endereços de retorno (webhooks) que a integração PJBank (ObteRa) registra no
/// middleware: identifica a licença e o registro (condomínio, boleto, conta digital) da chamada.
/// </summary>
public static partial class Cryptography
{
    /// <summary>
    /// HMAC-SHA256 de "licença|id" com a chave de criptografia do sistema, em hexadecimal
    /// (minúsculas); o mesmo par dá sempre o mesmo token.
    /// </summary>
    public static string GenerateToken(int codigoLicenca, int id)
    {
        using (var hmac = new HMACSHA256(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(ChavePadrao))))
        {
            byte[] hash = hmac.ComputeHash(Encoding.UTF8.GetBytes(codigoLicenca.ToString() + "|" + id.ToString()));
            var sb = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }
}
