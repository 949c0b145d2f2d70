/*
 * Signs an RPS batch with Assinar and AssinarDiagnostics and checks each result with SignedXml
 * against the certificate made by CertificadoTeste. It also checks that Conexao and WebRequest
 * attach that certificate to a SOAP proxy and to a WebRequestHandler. The certificate is found by
 * CertificadoTeste.Nome in the user store, except where a test loads it from the PFX file or
 * passes the object itself. Verifica is the common check: each Signature must carry exactly one
 * certificate with the expected thumbprint, and its signature value must hold.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Web.Services.Protocols;
using System.Xml;
using Xunit;

namespace PriveLin.Tests
{
    /// <summary>
    /// xUnit creates one CertificadoTeste for all classes in the "certificado" collection and
    /// disposes it after the last of them. Classes in one collection do not run in parallel, so
    /// they never see the store change under them.
    /// </summary>
    [CollectionDefinition("certificado")]
    public class ColecaoCertificado : ICollectionFixture<CertificadoTeste> { }

    // Signing, and the client certificate on SOAP proxy / WebRequestHandler
    [Collection("certificado")]
    public class AssinarTests
    {
        readonly CertificadoTeste _c;

        public AssinarTests(CertificadoTeste c)
        {
            _c = c;
        }

        /// <summary>
        /// The Ids rps1, rps2 and lote1 are the targets that the signature references must point
        /// to.
        /// </summary>
        static XmlDocument Lote()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<EnviarLoteRpsEnvio><LoteRps Id=\"lote1\"><NumeroLote>1</NumeroLote>" +
                        "<Rps><InfRps Id=\"rps1\"><Numero>10</Numero></InfRps></Rps>" +
                        "<Rps><InfRps Id=\"rps2\"><Numero>11</Numero></InfRps></Rps></LoteRps></EnviarLoteRpsEnvio>");
            return doc;
        }

        /// <summary>Checks every Signature of the document with the key in its KeyInfo, and returns them.</summary>
        static XmlElement[] Verifica(XmlDocument doc, X509Certificate2 esperado)
        {
            // The Signature elements are copied into an array in document order before any is
            // checked, and the callers rely on that order.
            var assinaturas = doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl).Cast<XmlElement>().ToArray();
            foreach (XmlElement assinatura in assinaturas)
            {
                var signed = new SignedXml(doc);
                signed.LoadXml(assinatura);
                // Single throws unless the KeyInfo has exactly one X509Data holding exactly one
                // certificate, which fails the test.
                var cert = signed.KeyInfo.OfType<KeyInfoX509Data>().Single().Certificates.Cast<X509Certificate2>().Single();
                Assert.Equal(esperado.Thumbprint, cert.Thumbprint);
                // With verifySignatureOnly set to true, only the signature value and the reference
                // digests are checked, not the certificate chain.
                Assert.True(signed.CheckSignature(cert, true));
            }
            return assinaturas;
        }

        [Fact]
        public void XmlTag_AssinaCadaTagComCertificadoDoRepositorio()
        {
            // Signing both InfRps and LoteRps gives one signature per InfRps plus one for LoteRps,
            // so 3 in all. In document order the two Rps signatures come first, each placed inside
            // its Rps.
            var doc = new Assinar(true).XmlTag(Lote(), new[] { "InfRps", "LoteRps" }, true, CertificadoTeste.Nome, null, false, false, null);

            var assinaturas = Verifica(doc, _c.Certificado);
            Assert.Equal(3, assinaturas.Length);
            var referencias = assinaturas.Select(a => a.GetElementsByTagName("Reference", SignedXml.XmlDsigNamespaceUrl)[0].Attributes["URI"].Value).ToArray();
            Assert.Equal(new[] { "#rps1", "#rps2", "#lote1" }, referencias);
            Assert.Equal("Rps", assinaturas[0].ParentNode.Name);
        }

        [Fact]
        public void XmlTag_Sha256()
        {
            // This overload must produce the RSA-SHA256 signature method and the SHA-256 digest,
            // which are checked through their algorithm URIs.
            var doc = new Assinar(true).XmlTag(Lote(), "LoteRps", true, CertificadoTeste.Nome, true, TipoCertificado.A1);

            var assinatura = Verifica(doc, _c.Certificado).Single();
            Assert.Contains("rsa-sha256", assinatura.OuterXml);
            Assert.Contains("xmlenc#sha256", assinatura.OuterXml);
        }

        [Fact]
        public void XmlTag_TipoA3ComCertificadoA1Recusa()
        {
            // The test certificate is A1, so a request for A3 must fail. Assert.Throws needs the
            // exact type Exception, so a subclass would fail the test.
            var ex = Assert.Throws<Exception>(() => new Assinar(true).XmlTag(Lote(), "LoteRps", true, CertificadoTeste.Nome, TipoCertificado.A3));
            Assert.Contains("não é do tipo A3", ex.Message);
        }

        [Fact]
        public void XmlDocumento_AssinaODocumentoInteiro()
        {
            var doc = new Assinar(true).XmlDocumento(Lote(), CertificadoTeste.Nome);

            var assinatura = Verifica(doc, _c.Certificado).Single();
            // The single signature is appended as a child of the root element.
            Assert.Same(doc.DocumentElement, assinatura.ParentNode);
        }

        [Fact]
        public void XmlConsulta_AssinaturaComIdDoProtocolo()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<ConsultarLoteRpsEnvio><Prestador><Cnpj>11222333000181</Cnpj></Prestador><Protocolo>12:34</Protocolo></ConsultarLoteRpsEnvio>");

            // The protocol "12:34" gives the signature Id "Ass_12_34", with the colon turned into
            // an underscore.
            doc = new Assinar(true).XmlConsulta(doc, "Prestador", "12:34", CertificadoTeste.Nome);

            var assinatura = Verifica(doc, _c.Certificado).Single();
            Assert.Equal("Ass_12_34", assinatura.GetAttribute("Id"));
            Assert.Contains("#WithComments", assinatura.OuterXml);
        }

        [Fact]
        public void RPS_AssinaturaConfereComOCertificado()
        {
            const string rps = "RPS 10 A 20140211";

            // RPS signs the ASCII bytes of the text with RSA and SHA1, so the check below
            // recomputes over those same bytes.
            byte[] assinatura = new Assinar(true).RPS(rps, CertificadoTeste.Nome);

            var rsa = (System.Security.Cryptography.RSACryptoServiceProvider)_c.Certificado.PublicKey.Key;
            Assert.True(rsa.VerifyData(System.Text.Encoding.ASCII.GetBytes(rps), "SHA1", assinatura));
        }

        [Fact]
        public void Diagnostics_AssinaComCertificadoInformado()
        {
            // Loaded straight from the PFX file rather than from the store, because
            // AssinarDiagnostics takes the certificate object.
            var cert = new X509Certificate2(_c.ArquivoPfx, CertificadoTeste.SenhaPfx, X509KeyStorageFlags.Exportable);

            var doc = new AssinarDiagnostics().XmlTag(Lote(), new[] { "LoteRps" }, true, true, cert);

            Assert.Contains("rsa-sha256", Verifica(doc, cert).Single().OuterXml);
        }

        /// <summary>
        /// An empty proxy, used only to carry ClientCertificates, Timeout and ConnectionGroupName.
        /// </summary>
        [System.Web.Services.WebServiceBinding(Name = "ProxyTeste", Namespace = "http://tempuri.org/")]
        public class ProxyTeste : SoapHttpClientProtocol { }

        [Fact]
        public void Conexao_ColocaCertificadoNoProxySoap()
        {
            var proxy = new ProxyTeste();
            // The proxy already holds a copy of the same certificate, so Single afterwards shows
            // that Conexao leaves exactly one rather than adding a second.
            proxy.ClientCertificates.Add(new X509Certificate2(_c.Certificado.RawData));
            new Assinar(true).Conexao(proxy, CertificadoTeste.Nome);

            Assert.Equal(_c.Certificado.Thumbprint, ((X509Certificate2)proxy.ClientCertificates.Cast<X509Certificate>().Single()).Thumbprint);
            // -1 is the infinite timeout.
            Assert.Equal(-1, proxy.Timeout);
            Assert.Equal(proxy.UserAgent, proxy.ConnectionGroupName);

            var outro = new ProxyTeste();
            new Assinar(true).Conexao(outro, _c.Certificado);
            // A second proxy, set up from the certificate object, must get a connection group
            // different from the first.
            Assert.NotEqual(proxy.ConnectionGroupName, outro.ConnectionGroupName);
        }

        [Fact]
        public void WebRequest_ColocaCertificadoNoHandler()
        {
            var handler = new WebRequestHandler();
            new Assinar(true).WebRequest(ref handler, CertificadoTeste.Nome);

            // Manual makes the handler send the certificates placed in ClientCertificates.
            Assert.Equal(ClientCertificateOption.Manual, handler.ClientCertificateOptions);
            Assert.Equal(_c.Certificado.Thumbprint, ((X509Certificate2)handler.ClientCertificates[0]).Thumbprint);
        }
    }
}
