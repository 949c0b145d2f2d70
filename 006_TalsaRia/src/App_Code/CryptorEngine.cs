extern alias SyvaVia;

namespace TalsaRia
{
    /// <summary>
    /// The instance form of the product's one CryptorEngine (SolvaDex, in SyvaVia) that TalsaRia's classes
    /// create to encrypt the web service credentials.
    /// </summary>
    public class CryptorEngine
    {
        public string Encrypt(string toEncrypt, bool useHashing)
        {
            return SyvaVia::SolvaDex.CryptorEngine.Encrypt(toEncrypt, useHashing);
        }

        public string Decrypt(string cipherString, bool useHashing)
        {
            return SyvaVia::SolvaDex.CryptorEngine.Decrypt(cipherString, useHashing);
        }
    }
}
