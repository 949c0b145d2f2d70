/*
 * Carries an account, its secret key, manual entry key and QR code URL; only this assembly can set
 * them.
 */
namespace SyvaVia.Authenticator
{
    public class SetupCode
    {
        public string? Account { get; internal set; }
                
        public string? AccountSecretKey { get; internal set; }

        public string? ManualEntryKey { get; internal set; }

        public string? QrCodeUrl { get; internal set; }
    }
}
