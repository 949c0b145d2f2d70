using System;
using System.Text;
using OtpNet;

namespace SyvaVia.Authenticator
{
    /// <summary>
    /// Validação do PIN de autenticação em dois fatores (TOTP de 30 s, 6 dígitos) pela biblioteca
    /// Otp.NET. A chave da conta é usada como texto (bytes UTF-8), a mesma da chave manual do SetupCode.
    /// </summary>
    public class TwoFactorAuthenticator
    {
        /// <summary>Aceita o PIN do intervalo corrente e de um intervalo antes ou depois.</summary>
        public bool ValidateTwoFactorPIN(string accountSecretKey, string twoFactorCodeFromClient)
        {
            if (string.IsNullOrEmpty(accountSecretKey) || string.IsNullOrWhiteSpace(twoFactorCodeFromClient))
                return false;
            var totp = new Totp(Encoding.UTF8.GetBytes(accountSecretKey));
            long passo;
            return totp.VerifyTotp(twoFactorCodeFromClient.Trim(), out passo, new VerificationWindow(1, 1));
        }
    }
}
