using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace NFSe
{
    /// <summary>
    /// Assinatura dos lotes e consultas de NFS-e com o certificado já selecionado. A assinatura XML
    /// é feita pelo PriveLin.Assinar, que recebe o certificado em InfoCertificado.
    /// </summary>
    public class AssinarXML
    {
        private PriveLin.AssinarDiagnostics Assinador(X509Certificate2 oCertificado)
        {
            if (oCertificado == null)
                throw new Exception("Certificado digital não selecionado.");

            PriveLin.AssinarDiagnostics oAssinar = new PriveLin.AssinarDiagnostics();
            oAssinar.InfoCertificado = new PriveLin.InfoCertificado();
            oAssinar.InfoCertificado.Certificado = oCertificado;
            return oAssinar;
        }

        /// <summary>
        /// Assina cada elemento com a tag informada (assinatura envelopada, SHA-1). Com bRef a
        /// referência aponta para o Id do elemento.
        /// </summary>
        public XmlDocument Assinar(XmlDocument Doc, string Tag_Assinar, X509Certificate2 oCertificado, bool bRef)
        {
            return new PriveLin.AssinarDiagnostics().XmlTag(Doc, new string[] { Tag_Assinar }, bRef, false, oCertificado);
        }

        /// <summary>
        /// Como Assinar; com bAssinaturaNaRaiz a assinatura é gravada no elemento raiz do documento
        /// e não no pai do elemento assinado.
        /// </summary>
        public XmlDocument Assinar(XmlDocument Doc, string Tag_Assinar, X509Certificate2 oCertificado, bool bRef, bool bAssinaturaNaRaiz)
        {
            Doc = Assinar(Doc, Tag_Assinar, oCertificado, bRef);
            if (bAssinaturaNaRaiz)
            {
                foreach (XmlElement oSignature in Doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl))
                {
                    if (oSignature.ParentNode != Doc.DocumentElement)
                    {
                        Doc.DocumentElement.AppendChild(oSignature.ParentNode.RemoveChild(oSignature));
                        break;
                    }
                }
            }
            return Doc;
        }

        /// <summary>
        /// Assina o documento inteiro, sem referência a Id.
        /// </summary>
        public XmlDocument AssinarXml_Inteiro(XmlDocument Doc, X509Certificate2 oCertificado)
        {
            return Assinador(oCertificado).XmlDocumento(Doc);
        }

        /// <summary>
        /// Assina a consulta, com a assinatura identificada pelo protocolo.
        /// </summary>
        public XmlDocument AssinarConsulta(XmlDocument Doc, X509Certificate2 oCertificado, string Tag_Assinar, string Protocolo)
        {
            return Assinador(oCertificado).XmlConsulta(Doc, Tag_Assinar, Protocolo);
        }

        /// <summary>
        /// Assinatura RSA-SHA1 do texto (ASCII) com a chave privada do certificado.
        /// </summary>
        public byte[] CriarHash_Assina(X509Certificate2 oCertificado, string sTexto)
        {
            if (oCertificado == null)
                throw new Exception("Certificado digital não selecionado.");

            RSACryptoServiceProvider oRsa = (RSACryptoServiceProvider)oCertificado.PrivateKey;
            return oRsa.SignData(Encoding.ASCII.GetBytes(sTexto), new SHA1CryptoServiceProvider());
        }

        /// <summary>
        /// Hash SHA-1 do texto (ASCII) em hexadecimal minúsculo.
        /// </summary>
        public string CriarHashSHA1(string sTexto)
        {
            using (SHA1 oSha = SHA1.Create())
                return Hexadecimal(oSha.ComputeHash(Encoding.ASCII.GetBytes(sTexto)));
        }

        /// <summary>
        /// Hash SHA-512 do texto (UTF-8) em hexadecimal minúsculo.
        /// </summary>
        public string CriarHasSHA512(string sTexto)
        {
            using (SHA512 oSha = SHA512.Create())
                return Hexadecimal(oSha.ComputeHash(Encoding.UTF8.GetBytes(sTexto)));
        }

        private static string Hexadecimal(byte[] bHash)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in bHash)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }
}
