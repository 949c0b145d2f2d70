using System;
using System.Xml;
using System.Security.Cryptography.X509Certificates;

namespace PriveLin
{
    /// <summary>
    /// Versão do Assinar que facilita e prioriza o Modo Diagnóstico:
    /// - Construtor define Diagnostics = true
    /// </summary>
    public class AssinarDiagnostics : Assinar
    {
        /// <summary>
        /// Passing true to the base constructor and also assigning Diagnostics keeps diagnostic
        /// mode on regardless of how the base treats its argument.
        /// </summary>
        public AssinarDiagnostics() : base(true)
        {
            // Observação: Diagnostics agora é verdadeira por padrão neste construtor.
            Diagnostics = true;
        }

        /// <summary>
        /// Assina as tags informadas usando o certificado fornecido.
        /// </summary>
        public XmlDocument XmlTag(XmlDocument Doc, string[] sTagsAssinar, bool bRef, bool bSha256, X509Certificate2 Cert)
        {
            try
            {
                // A fresh InfoCertificado is created on every call, so the supplied certificate
                // replaces any one set earlier on this instance.
                InfoCertificado = new InfoCertificado();
                InfoCertificado.Certificado = Cert;
                // The null and false arguments leave the remaining options of the wider overload
                // unset.
                return XmlTag(Doc, sTagsAssinar, bRef, null, null, false, bSha256, null);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
    }
}
