/*
 * Builds a CertificadoDigital with true passed to the base constructor and Diagnostics set to
 * true.
 */
using System.Security.Cryptography.X509Certificates;

namespace PriveLin
{
    public class CertificadoDigitalDiagnostics : CertificadoDigital
    {
        public CertificadoDigitalDiagnostics() : base(true)
        {
            Diagnostics = true;
        }
    }
}
