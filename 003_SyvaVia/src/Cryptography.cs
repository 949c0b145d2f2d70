using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Criptografia de cookies, senhas e parâmetros (AES-256-CBC; vetor de inicialização aleatório no
/// início do texto cifrado). A chave vem de AppSettings "ChaveCriptografia" e é derivada por SHA-256.
/// Outras partes acrescentam membros em arquivos próprios (partial).
/// </summary>
public static partial class Cryptography
{
    private static string ChavePadrao
    {
        get { return ConfigurationManager.AppSettings["ChaveCriptografia"] ?? "CHANGE_ME_24_BYTE_KEY_00"; }
    }

    public static byte[] Encrypt(string texto)
    {
        return Encrypt(texto, ChavePadrao);
    }

    public static string Decrypt(byte[] cifrado)
    {
        return Decrypt(cifrado, ChavePadrao);
    }

    /// <summary>Texto em Base64 de Encrypt.</summary>
    public static string Decrypt(string cifradoBase64)
    {
        return Decrypt(Convert.FromBase64String(cifradoBase64), ChavePadrao);
    }

    /// <summary>Texto em Base64 cifrado com a chave informada (ex.: JsonAcesso/JsonKey do SaaS).</summary>
    public static string Decrypt(string cifradoBase64, string chave)
    {
        return Decrypt(Convert.FromBase64String(cifradoBase64), chave);
    }

    private static byte[] Encrypt(string texto, string chave)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = DerivaChave(chave);
            aes.GenerateIV();
            using (var ms = new MemoryStream())
            {
                ms.Write(aes.IV, 0, aes.IV.Length);
                using (var cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] dados = Encoding.UTF8.GetBytes(texto ?? string.Empty);
                    cs.Write(dados, 0, dados.Length);
                }
                return ms.ToArray();
            }
        }
    }

    private static string Decrypt(byte[] cifrado, string chave)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = DerivaChave(chave);
            byte[] iv = new byte[16];
            Array.Copy(cifrado, iv, 16);
            aes.IV = iv;
            using (var decifrador = aes.CreateDecryptor())
            {
                byte[] dados = decifrador.TransformFinalBlock(cifrado, 16, cifrado.Length - 16);
                return Encoding.UTF8.GetString(dados);
            }
        }
    }

    private static byte[] DerivaChave(string chave)
    {
        using (var sha = SHA256.Create())
        {
            return sha.ComputeHash(Encoding.UTF8.GetBytes(chave ?? string.Empty));
        }
    }

    /// <summary>JWT (HS256) para o login do widget de atendimento: kid = chave, assinado com o segredo.</summary>
    public static string GenerateToken_ZenDesk(string chave, string segredo, string externalId, string email, string nome)
    {
        string cabecalho = "{\"alg\":\"HS256\",\"typ\":\"JWT\",\"kid\":" + Newtonsoft.Json.JsonConvert.ToString(chave) + "}";
        var corpo = new
        {
            scope = "user",
            external_id = externalId,
            email = email,
            name = nome,
            email_verified = true,
            iat = DateTimeOffset.UtcNow.ToUnixTimeSeconds()
        };
        string dados = Base64Url(Encoding.UTF8.GetBytes(cabecalho)) + "." + Base64Url(Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(corpo)));
        using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(segredo ?? string.Empty)))
        {
            return dados + "." + Base64Url(hmac.ComputeHash(Encoding.UTF8.GetBytes(dados)));
        }
    }

    private static string Base64Url(byte[] bytes)
    {
        return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }
}
