/*
 * Signs XML documents and byte strings with the RSA key of an X.509 certificate, and attaches
 * client certificates to SOAP proxies and HttpClient handlers. Each public overload family fills
 * in default arguments and forwards to one full overload. The signing paths first call
 * InformacoesCertificado to pick the certificate and key, then AplicaAssinatura to dispatch per
 * tag to Processar, which builds an XMLDSig Signature element or a PKCS#1 signature. The
 * connection string, system code, dialog and diagnostics flags and the last selected certificate
 * sit in static fields shared by every instance. Failures are rethrown with the message only,
 * often prefixed with "(Certificado: name)".
 */
namespace PriveLin
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Security;
    using System.Xml;
    using System.Net;
    using System.Net.Http;
    using System.Web;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    using System.Security.Cryptography.Xml;

    /// <summary>
    /// Every field below is static, so the constructors and property setters change settings for
    /// the whole process. A signing call made through one instance uses the connection string,
    /// system code and flags that any instance set last.
    /// </summary>
    public class Assinar
    {
        /// <summary>
        /// Passed to CertificadoDigital whenever a certificate is looked up by name. It stays null
        /// until a constructor or the StringConexao setter assigns it.
        /// </summary>
        private static string _StringConexao;

        public static string StringConexao
        {
            get { return _StringConexao; }
            set { _StringConexao = value; }
        }

        /// <summary>
        /// Starts false. It is forwarded only to the three-argument CertificadoDigital constructor
        /// in InformacoesCertificado; the lookup in Conexao does not receive it.
        /// </summary>
        private static bool _NaoSelecionarDialog = false;
        /// <summary>
        /// Starts at 0 and changes only through the two-argument constructor or the CodigoSistema
        /// setter.
        /// </summary>
        private static int _CodigoSistema;

        /// <summary>
        /// Leaves all shared settings as earlier code set them.
        /// </summary>
        public Assinar()
        {

        }

        /// <summary>
        /// Stores the shared connection string; the system code keeps whatever value it already
        /// had.
        /// </summary>
        public Assinar(string sConexao)
        {
            _StringConexao = sConexao;
            _CodigoSistema = CodigoSistema;
        }

        /// <summary>
        /// Sets both shared lookup settings at once, so later lookups from any instance use this
        /// connection string and system code.
        /// </summary>
        public Assinar(string sConexao, int iSistema)
        {
            _StringConexao = sConexao;
            _CodigoSistema = iSistema;
        }

        /// <summary>
        /// Changes only the shared dialog flag. The connection string and system code stay as an
        /// earlier instance left them.
        /// </summary>
        public Assinar(bool NaoSelecionarDialog)
        {
            _NaoSelecionarDialog = NaoSelecionarDialog;
        }

        public int CodigoSistema 
        {
            get { return _CodigoSistema; }
            set { _CodigoSistema = value; }
        }

        public bool NaoSelecionarDialog
        {
            get { return _NaoSelecionarDialog; }
            set { _NaoSelecionarDialog = value; }
        }

        /// <summary>
        /// Updated by the setter and by InformacoesCertificado outside Diagnostics mode, and read
        /// in place of a new lookup while Diagnostics is on. Conexao without a PIN and both paths
        /// that take an xCert leave it unchanged.
        /// </summary>
        private static InfoCertificado _InfoCertificado;

        public InfoCertificado InfoCertificado {
            get { return _InfoCertificado; }
            set { _InfoCertificado = value; }
        }

        #region "PIN"

        /// <summary>
        /// Opens the same key container a second time through a new provider, copying provider
        /// type, provider name and container name from the current key. The PIN goes in as
        /// KeyPassword, and NoPrompt stops the CSP from showing its own PIN dialog. An Exchange key
        /// number stays Exchange and any other value becomes Signature. InformacoesCertificado
        /// calls this only for A3 keys on the SHA-256 path. The provider passed in is not changed.
        /// </summary>
        private RSACryptoServiceProvider AplicarPIN(RSACryptoServiceProvider Chave, string sPIN)
        {
            try
            {
                return new RSACryptoServiceProvider(new CspParameters(Chave.CspKeyContainerInfo.ProviderType, Chave.CspKeyContainerInfo.ProviderName) { KeyNumber = Chave.CspKeyContainerInfo.KeyNumber == KeyNumber.Exchange ? (int)KeyNumber.Exchange : (int)KeyNumber.Signature, KeyContainerName = Chave.CspKeyContainerInfo.KeyContainerName, KeyPassword = StringToSecureString(sPIN), Flags = CspProviderFlags.UseDefaultKeyContainer | CspProviderFlags.NoPrompt });
            }
            catch (CryptographicException ex)
            {
                // Only the message is carried over. A CryptographicException keeps its type and
                // every other exception becomes a plain Exception, with no inner exception
                // attached. The same handler pair repeats throughout the class, so callers can
                // still tell cryptographic failures apart by type.
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Copies sPIN into a new SecureString one character at a time, so "1234" gives a
        /// four-character SecureString and an empty string gives an empty one. A null sPIN fails
        /// inside the foreach and reaches the caller as a plain Exception.
        /// </summary>
        public SecureString StringToSecureString(string sPIN)
        {
            try
            {
                SecureString oSecureString = new SecureString();
                foreach (char pass in sPIN) {
                    oSecureString.AppendChar(pass);
                }
                return oSecureString;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region "Conexão"

        /// <summary>
        /// Each short Conexao overload forwards to the six-argument one. Arguments it does not take
        /// become a null PIN, no prompting, no certificate type and no ready-made certificate.
        /// </summary>
        public void Conexao(HttpWebClientProtocol WebProtocol, string sNomeCertificado)
        {
            try {
                // new TipoCertificado?() is a null nullable, so the lookup below matches by name
                // alone.
                Conexao(WebProtocol, sNomeCertificado, null, false, new TipoCertificado?(), null);
            }
            catch (CryptographicException ex) {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// The certificate is passed in directly and the name is null, so any failure message gets
        /// the prefix "(Certificado: ) ".
        /// </summary>
        public void Conexao(HttpWebClientProtocol WebProtocol, X509Certificate2 xCert)
        {
            try {
                Conexao(WebProtocol, null, null, false, new TipoCertificado?(), xCert);
            }
            catch (CryptographicException ex) {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }

        public void Conexao(HttpWebClientProtocol WebProtocol, string sNomeCertificado, TipoCertificado Tipo)
        {
            try
            {
                Conexao(WebProtocol, sNomeCertificado, null, false, Tipo, null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public void Conexao(HttpWebClientProtocol WebProtocol, string sNomeCertificado, string sPIN, bool bSolicitarPIN)
        {
            try
            {
                Conexao(WebProtocol, sNomeCertificado, sPIN, bSolicitarPIN, new TipoCertificado?(), null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public void Conexao(HttpWebClientProtocol WebProtocol, string sNomeCertificado, string sPIN, bool bSolicitarPIN, TipoCertificado? Tipo)
        {
            try
            {
                Conexao(WebProtocol, sNomeCertificado, sPIN, bSolicitarPIN, Tipo, null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Picks the certificate either from xCert or through a CertificadoDigital lookup by name,
        /// and makes it the proxy's client certificate. It then resets the proxy's timeout, cookies
        /// and connection grouping. When a PIN is given, it signs a throwaway document so the key
        /// is opened with that PIN. The only results are the changes to WebProtocol and, through
        /// the PIN step, to the shared InfoCertificado.
        /// </summary>
        public void Conexao(HttpWebClientProtocol WebProtocol, string sNomeCertificado, string sPIN, bool bSolicitarPIN, TipoCertificado? Tipo, X509Certificate2 xCert)
        {
            InfoCertificado info = new InfoCertificado();
            CertificadoDigital oCertificado = null;

            // With xCert, info holds only the certificate. No CertificadoDigital is created, so
            // oCertificado stays null and the lookup inside the try block is skipped.
            if (xCert != null)
            {
                info.Certificado = xCert;
            } 
            else
            {
                // The lookup uses the shared connection string and system code.
                oCertificado = new CertificadoDigital(StringConexao, CodigoSistema);
            }

            try
            {
                if (xCert == null)
                {
                    // A given Tipo narrows the lookup to that certificate type; without one, only
                    // the name is matched.
                    if (Tipo.HasValue)
                    {
                        oCertificado.SelecionarPorNome(Tipo.Value, sNomeCertificado);
                    }
                    else
                    {
                        oCertificado.SelecionarPorNome(sNomeCertificado);
                    }

                    // The lookup's InfoCertificado replaces the empty one created above, so
                    // info.Certificado now refers to the selected certificate.
                    info = oCertificado.InfoCertificado;
                }

                // The proxy keeps its certificate collection between calls. Example: the
                // collection holds X and Y was selected, so X is removed, the count drops to 0 and
                // the next block adds Y. If Y is already present, nothing changes.
                if (WebProtocol.ClientCertificates.Count > 0 && !WebProtocol.ClientCertificates.Contains(info.Certificado))
                {
                    WebProtocol.ClientCertificates.RemoveAt(0);
                }

                // Capacity is set to 1 before the add, so the collection ends up holding just the
                // selected certificate.
                if (WebProtocol.ClientCertificates.Count == 0)
                {
                    WebProtocol.ClientCertificates.Capacity = 1;
                    WebProtocol.ClientCertificates.Add(info.Certificado);
                }

                // -1 is the infinite timeout value for HttpWebClientProtocol, so calls made
                // through this proxy do not time out on the client side.
                WebProtocol.Timeout = -1;

                // A fresh cookie container drops any cookies the proxy kept from earlier calls.
                WebProtocol.CookieContainer = new CookieContainer();
                // One new GUID serves as both the user agent and the connection group name.
                // HttpWebRequest pools connections per group, so later calls do not reuse a TLS
                // connection opened under an earlier group, possibly with a different client
                // certificate.
                WebProtocol.UserAgent = Guid.NewGuid().ToString();
                WebProtocol.ConnectionGroupName = WebProtocol.UserAgent;

                // A whitespace-only PIN skips this step. The throwaway document holds only a
                // declaration and an empty xmltoken root. XmlDocumento signs it with the SHA-256
                // flag set to true, so for an A3 certificate InformacoesCertificado opens the key
                // through AplicarPIN with this PIN. The signed document is then discarded.
                if (!String.IsNullOrWhiteSpace(sPIN))
                {
                    XmlDocument XmlToken = new XmlDocument();
                    XmlToken.AppendChild(XmlToken.CreateXmlDeclaration("1.0", "UTF-8", null));
                    XmlToken.AppendChild(XmlToken.CreateElement("xmltoken"));

                    if (Tipo.HasValue)
                    {
                        XmlDocumento(XmlToken, sNomeCertificado, sPIN, bSolicitarPIN, true, Tipo.Value);
                    }
                    else
                    {
                        XmlDocumento(XmlToken, sNomeCertificado, sPIN, bSolicitarPIN, true);
                    }
                }
            }
            catch (CryptographicException ex)
            {
                // The prefix is added only when the message does not already carry "(Certificado:
                // " plus this name. Example: name "ABC" and message "x" give "(Certificado: ABC)
                // x", and rethrowing that message adds nothing more.
                string sMensagem = ex.Message;
                if (!sMensagem.Contains("(Certificado: " + sNomeCertificado))
                    sMensagem = "(Certificado: " + sNomeCertificado + ") " + sMensagem;
                throw new CryptographicException(sMensagem);
            }
            catch (Exception ex)
            {
                string sMensagem = ex.Message;
                if (!sMensagem.Contains("(Certificado: " + sNomeCertificado))
                    sMensagem = "(Certificado: " + sNomeCertificado + ") " + sMensagem;
                throw new Exception(sMensagem);
            }
        }

        #endregion

        /// <summary>
        /// Shared by all instances and false by default.
        /// </summary>
        private static bool _Diagnostics = false;

        /// <summary>
        /// Only subclasses can switch this. While it is true, InformacoesCertificado reuses the
        /// shared InfoCertificado instead of looking up a certificate.
        /// </summary>
        protected bool Diagnostics
        {
            get { return _Diagnostics; }
            set { _Diagnostics = value; }
        }
   
        #region "Provider"

        //Atribui Informacoes do Certificado
        private void InformacoesCertificado<T>(InfoAssinatura<T> oInfo, String sNomeCertificado, String sPIN, Boolean bSolicitarPIN, Boolean bSha256, TipoCertificado? Tipo)
        {
            // Fills oInfo.InfoCert with the certificate and the key that Processar will sign with.
            // The SHA-256 flag is stored first because Processar reads it to choose algorithm
            // URIs. Certificate choice comes first, then key choice, which depends on the flag,
            // the certificate type and the PIN.
            oInfo.SHA256 = bSha256;
            CertificadoDigital oCertificado = null;
            try
            {
                // Diagnostics mode ignores sNomeCertificado and Tipo. It sets the type from the
                // subject name: " A1, " gives A1 and anything else gives A3. oInfo.InfoCert is the
                // shared object, so this Tipo also changes what later readers see. If nothing was
                // ever stored there, the next line throws a null reference, which surfaces as a
                // plain Exception with no prefix.
                if (_Diagnostics) {
                    oInfo.InfoCert = InfoCertificado;
                    oInfo.InfoCert.Tipo = (oInfo.InfoCert.Certificado.SubjectName.Name.Contains(" A1, ") ? TipoCertificado.A1 : TipoCertificado.A3);
                }
                else {
                    // A new CertificadoDigital is created on every call, using the shared
                    // connection string, system code and dialog flag.
                    oCertificado = new CertificadoDigital(StringConexao, CodigoSistema, NaoSelecionarDialog);
                    if (Tipo.HasValue)
                    {
                        oCertificado.SelecionarPorNome(Tipo.Value, sNomeCertificado);
                    }
                    else
                    {
                        oCertificado.SelecionarPorNome(sNomeCertificado);
                    }

                    // The selected certificate goes into both oInfo and the shared field, so the
                    // InfoCertificado property and Diagnostics mode now return it.
                    _InfoCertificado = oInfo.InfoCert = oCertificado.InfoCertificado;
                }

                // Example traces. SHA-256 with an A1 certificate takes the A1 branch. SHA-256 with
                // an A3 certificate and PIN "1234" goes to AplicarPIN. SHA-256 with an A3
                // certificate, an empty PIN and bSolicitarPIN true gives !(true && true) = false,
                // so the key is used as returned. With SHA-1 the key is always used as returned. A
                // certificate matching neither A1 nor A3 also falls through to the else branch.
                if (bSha256 && (oInfo.InfoCert.Tipo == TipoCertificado.A1 || oInfo.InfoCert.Certificado.SubjectName.Name.Contains(" A1, ") || ((oInfo.InfoCert.Tipo == TipoCertificado.A3 || oInfo.InfoCert.Certificado.SubjectName.Name.Contains(" A3, ")) && !(String.IsNullOrWhiteSpace(sPIN) && bSolicitarPIN))))
                {
                    if (oInfo.InfoCert.Tipo == TipoCertificado.A1 || oInfo.InfoCert.Certificado.SubjectName.Name.Contains(" A1, "))
                    {
                        // The private key is exported as XML, private parameters included, and
                        // imported into a new provider created with CspParameters(24). The export
                        // needs an exportable key; otherwise a CryptographicException is raised
                        // and handled below.
                        oInfo.InfoCert.Chave = new RSACryptoServiceProvider(new CspParameters(24));
                        oInfo.InfoCert.Chave.FromXmlString(oInfo.InfoCert.Certificado.PrivateKey.ToXmlString(true));
                    }
                    else
                    {
                        // The cast requires PrivateKey to be an RSACryptoServiceProvider. Any
                        // other key type fails here and surfaces as a prefixed plain Exception.
                        oInfo.InfoCert.Chave = AplicarPIN((RSACryptoServiceProvider)oInfo.InfoCert.Certificado.PrivateKey, sPIN);
                    }
                }
                else
                {
                    // This branch covers SHA-1 signing, A3 without a PIN when prompting is
                    // allowed, and certificates matching neither type. Here the certificate's own
                    // key object is used unchanged.
                    oInfo.InfoCert.Chave = oInfo.InfoCert.Certificado.PrivateKey;
                }
            }
            catch (CryptographicException ex)
            {
                string sMensagem = ex.Message;
                // Messages containing "conjunto de chaves", in any letter case, are replaced by a
                // fixed message. The certificate's Nome is added whenever a certificate had
                // already been assigned, even if the failure came later.
                if (sMensagem.ToLower().Contains("conjunto de chaves"))
                {
                    sMensagem = "Chave do certificado digital não existe";
                }
                if (oInfo.InfoCert != null)
                {
                    sMensagem = "(Certificado: " + oInfo.InfoCert.Nome + ") " + sMensagem;
                }
                throw new CryptographicException(sMensagem);
            }
            catch (Exception ex)
            {
                string sMensagem = ex.Message;
                if (oInfo.InfoCert != null)
                {
                    sMensagem = "(Certificado: " + oInfo.InfoCert.Nome + ") " + sMensagem;
                }
                throw new Exception(sMensagem);
            }
        }

        //Aplica Assinatura
        private void AplicaAssinatura<T>(InfoAssinatura<T> oInfo)
        {
            // Used by XmlTag, XmlDocumento and RPS; only XmlConsulta needs the Value argument.
            try
            {
                AplicaAssinatura<T>(oInfo, null);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        //Aplica Assinatura
        private void AplicaAssinatura<T>(InfoAssinatura<T> oInfo, String Value)
        {
            // Dispatches on the runtime type of Docto and on Tipo. A combination that matches no
            // branch returns without signing and without an error, for example an XmlDocument with
            // RpsString or any Docto that is neither XmlDocument nor Byte[].
            try
            {
                if (oInfo.Docto is XmlDocument)
                {
                    if (oInfo.Tipo == TipoAssinatura.XmlTag || oInfo.Tipo == TipoAssinatura.XmlConsulta)
                    {
                        // A null or empty tag array is rejected before any element is touched.
                        if (oInfo.TagAssinar == null || oInfo.TagAssinar.Length == 0)
                        {
                            throw new Exception("A TAG de Assinatura Não Foi Informada");
                        }

                        // Tags are handled in array order and every matching element gets its own
                        // Signature. If a later tag matches nothing, an exception is thrown, but
                        // signatures already appended for earlier tags stay in the document.
                        foreach (String Tag in oInfo.TagAssinar)
                        {
                            (oInfo.Docto as XmlDocument).PreserveWhitespace = false;
                            // GetElementsByTagName matches the qualified element name anywhere in
                            // the document. For tags ["A", "B"], every A element is signed first,
                            // then every B element.
                            XmlNodeList oList = (oInfo.Docto as XmlDocument).GetElementsByTagName(Tag);

                            try
                            {
                                if (oList.Count == 0)
                                {
                                    throw new Exception("A TAG de Assinatura: (" + Tag.Trim() + "), Não Existe");
                                }

                                foreach (XmlElement SignElem in oList)
                                {
                                    Processar<T, XmlElement>(oInfo, SignElem, Value);
                                }
                            }
                            catch (Exception ex)
                            {
                                throw new Exception(ex.Message);
                            }
                        }
                    }
                    else if (oInfo.Tipo == TipoAssinatura.XmlDoc)
                    {
                        // The false argument is only a placeholder for the element parameter;
                        // XmlDoc mode signs the whole document and never reads it.
                        Processar<T, Boolean>(oInfo, false, Value);
                    }
                }
                else if (oInfo.Docto is Byte[])
                {
                    // Byte arrays are routed by type alone; Tipo is not checked here.
                    Processar<T, Boolean>(oInfo, false, Value);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Builds one signature per call. E is XmlElement in the per-tag modes and Boolean
        /// otherwise, and SignElem is read only through casts in XmlTag and XmlConsulta. In XML
        /// modes the document is modified in place and Docto keeps its reference. In byte mode
        /// Docto is replaced by the signature bytes.
        /// </summary>
        private void Processar<T, E>(InfoAssinatura<T> oInfo, E SignElem, String Value)
        {
            SignedXml oSignedXml = null; KeyInfo oKeyInfo = null; XmlElement oSignature = null;
            XmlAttribute oAttachedTo = null; XmlElement oSignedInfo = null;
            XmlElement oKeyInfoElem = null; XmlElement oNew = null; String sSignature = null;
            XmlText oText = null; SHA1CryptoServiceProvider oSHA1 = null;
            Byte[] bHashedData = null; RSACryptoServiceProvider oRSA = null;

            try
            {
                if (oInfo.Docto is XmlDocument)
                {
                    // XmlConsulta builds SignedXml from the element; XmlTag and XmlDoc build it
                    // from the whole document.
                    if (oInfo.Tipo == TipoAssinatura.XmlConsulta)
                    {
                        oSignedXml = new SignedXml(SignElem as XmlElement);
                    }
                    else if (oInfo.Tipo == TipoAssinatura.XmlTag || oInfo.Tipo == TipoAssinatura.XmlDoc)
                    {
                        oSignedXml = new SignedXml(oInfo.Docto as XmlDocument);
                    }

                    oSignedXml.SigningKey = oInfo.InfoCert.Chave;

                    // An empty URI references the whole document that contains the signature. The
                    // enveloped transform leaves the Signature element itself out of the digest,
                    // so appending the signature afterwards does not invalidate it.
                    Reference oReference = new Reference("");
                    oReference.AddTransform(new XmlDsigEnvelopedSignatureTransform());

                    // Only XmlTag adds inclusive C14N and sets the digest URI explicitly; the
                    // other modes keep the Reference's default digest.
                    if (oInfo.Tipo == TipoAssinatura.XmlTag)
                    {
                        oReference.AddTransform(new XmlDsigC14NTransform());
                        if (oInfo.SHA256)
                        {
                            oReference.DigestMethod = "http://www.w3.org/2001/04/xmlenc#sha256";
                        }
                        else
                        {
                            oReference.DigestMethod = "http://www.w3.org/2000/09/xmldsig#sha1";
                        }

                        foreach (XmlAttribute oAttribute in (SignElem as XmlElement).Attributes)
                        {
                            // Attribute names are compared in lower case, so "Id", "ID" and "id"
                            // all match, and when several match the last one wins. Example: with
                            // bRef true and Id="A1", the Uri becomes "#A1" and only that element
                            // is digested. Without bRef, or without such an attribute, the Uri
                            // stays "" and the whole document is digested.
                            if (oAttribute.Name.ToLower() == "id" && oInfo.Ref)
                            {
                                oReference.Uri = "#" + oAttribute.InnerText;
                            }
                        }
                    }
                    else if (oInfo.Tipo == TipoAssinatura.XmlConsulta)
                    {
                        // Adding "#WithComments" to the default canonicalization URI selects C14N
                        // with comments, so XML comments are included in what is signed.
                        oSignedXml.SignedInfo.CanonicalizationMethod += "#WithComments";
                    }

                    oSignedXml.AddReference(oReference);
                    oKeyInfo = new KeyInfo();

                    // KeyInfo carries the signing certificate, so a verifier can take the public
                    // key straight from the signature.
                    oKeyInfo.AddClause(new KeyInfoX509Data(oInfo.InfoCert.Certificado));

                    oSignedXml.KeyInfo = oKeyInfo;
                    // The flag selects the rsa-sha256 or rsa-sha1 signature URI. In XmlTag mode it
                    // has already chosen the matching digest URI above.
                    if (oInfo.SHA256)
                    {
                        oSignedXml.SignedInfo.SignatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
                    }
                    else
                    {
                        oSignedXml.SignedInfo.SignatureMethod = "http://www.w3.org/2000/09/xmldsig#rsa-sha1";
                    }

                    // The signature is computed with the key chosen by InformacoesCertificado. In
                    // XmlTag mode with a "#id" Uri, that id must be resolvable in the document for
                    // the digest to be computed.
                    oSignedXml.ComputeSignature();

                    if (oInfo.Tipo == TipoAssinatura.XmlTag || oInfo.Tipo == TipoAssinatura.XmlDoc)
                    {
                        oSignature = oSignedXml.GetXml();

                        // XmlTag appends the signature as the last child of the signed element's
                        // parent, and XmlDoc appends it to the root. Example: <r><A Id="x"/></r>
                        // becomes <r><A Id="x"/><Signature/></r>.
                        if (oInfo.Tipo == TipoAssinatura.XmlTag)
                        {
                            (SignElem as XmlElement).ParentNode.AppendChild(oSignature);
                        }
                        else if (oInfo.Tipo == TipoAssinatura.XmlDoc)
                        {
                            (oInfo.Docto as XmlDocument).DocumentElement.AppendChild(oSignature);
                        }
                    }
                    else if (oInfo.Tipo == TipoAssinatura.XmlConsulta)
                    {
                        // XmlConsulta assembles the Signature element by hand so it can carry an
                        // Id. Value "12:34" gives Id "Ass_12_34". A null Value fails at Replace.
                        String strCodigoConsulta = Value;

                        oSignature = (oInfo.Docto as XmlDocument).CreateElement("Signature", "http://www.w3.org/2000/09/xmldsig#");
                        oAttachedTo = (oInfo.Docto as XmlDocument).CreateAttribute("Id");
                        oAttachedTo.Value = "Ass_" + strCodigoConsulta.Replace(":", "_");
                        // An element created with a namespace has no separate xmlns attribute
                        // node, so the reference node is null and Id becomes the first attribute.
                        oSignature.Attributes.InsertAfter(oAttachedTo, oSignature.GetAttributeNode("xmlns"));

                        // The children are appended in XMLDSig order: SignedInfo, then
                        // SignatureValue as Base64 of the raw signature bytes, then KeyInfo.
                        // SignedInfo and KeyInfo come from SignedXml's own XML, so deep copies are
                        // imported into this document.
                        oSignedInfo = oSignedXml.SignedInfo.GetXml();
                        oKeyInfoElem = oSignedXml.KeyInfo.GetXml();

                        oNew = (oInfo.Docto as XmlDocument).CreateElement("SignatureValue", oSignature.NamespaceURI);
                        sSignature = Convert.ToBase64String(oSignedXml.Signature.SignatureValue);

                        oText = (oInfo.Docto as XmlDocument).CreateTextNode(sSignature);
                        oNew.AppendChild(oText);

                        oSignature.AppendChild((oInfo.Docto as XmlDocument).ImportNode(oSignedInfo, true));
                        oSignature.AppendChild(oNew);
                        oSignature.AppendChild((oInfo.Docto as XmlDocument).ImportNode(oKeyInfoElem, true));

                        (SignElem as XmlElement).ParentNode.AppendChild(oSignature);
                    }
                }
                else if (oInfo.Docto is Byte[])
                {
                    // Byte mode hashes the input with SHA-1, signs the hash with the certificate
                    // key and replaces the array with the signature.
                    oSHA1 = new SHA1CryptoServiceProvider();
                    bHashedData = oSHA1.ComputeHash((oInfo.Docto) as Byte[]);

                    // PKCS#1 formatter with the SHA1 hash identifier; the hash it receives is the
                    // 20-byte SHA-1 value computed above. oInfo.SHA256 is not consulted in this
                    // branch.
                    RSAPKCS1SignatureFormatter oFormatter = new RSAPKCS1SignatureFormatter(oInfo.InfoCert.Chave);
                    oFormatter.SetHashAlgorithm("SHA1");

                    Byte[] bSignedHashValue = oFormatter.CreateSignature(bHashedData);

                    // The cast goes through object because T is generic. It holds because this
                    // branch runs only when Docto is a Byte[], as in RPS, which uses
                    // InfoAssinatura<Byte[]>.
                    oInfo.Docto = (T)(object)bSignedHashValue;
                }
            }
            catch (Exception ex)
            {
                // Every exception type, CryptographicException included, leaves here as a plain
                // Exception. The certificate's Nome is prefixed whenever a certificate is
                // assigned, without checking for an existing prefix.
                string sMensagem = ex.Message;
                if (oInfo.InfoCert != null)
                {
                    sMensagem = "(Certificado: " + oInfo.InfoCert.Nome + ") " + sMensagem;
                }
                throw new Exception(sMensagem);
            }
            finally {
                // Clears the local references and disposes the SHA-1 hasher if byte mode created
                // one. The signing key is left alone; it stays referenced from the shared
                // InfoCertificado.
                oSignedXml = null;
                oKeyInfo = null;
                oSignature = null;
                oAttachedTo = null; 
                oSignedInfo = null;
                oKeyInfoElem = null; 
                oNew = null; sSignature = null;
                oText = null; 
                if (oSHA1 != null) oSHA1.Dispose();
                bHashedData = null;
                if (oRSA != null) oRSA.Dispose();
            }
        }

        #endregion

        #region "XmlTag"

        /// <summary>
        /// The short XmlTag overloads forward to the eight-argument single-tag overload. Arguments
        /// they do not take become a null name, a null PIN, no prompting, SHA-1 and no certificate
        /// type.
        /// </summary>
        public XmlDocument XmlTag(XmlDocument Doc, String sTagAssinar, Boolean bRef)
        {
            try
            {
                return XmlTag(Doc, sTagAssinar, bRef, null, null, false, false, null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Array variant: every tag in sTagsAssinar is signed in turn with the same certificate.
        /// </summary>
        public XmlDocument XmlTag(XmlDocument Doc, String[] sTagsAssinar, Boolean bRef)
        {
            try {
                return XmlTag(Doc, sTagsAssinar, bRef, null, null, false, false, null);
            }
            catch (CryptographicException ex) {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlTag(XmlDocument Doc, String sTagAssinar, Boolean bRef, TipoCertificado Tipo)
        {
            try
            {
                return XmlTag(Doc, sTagAssinar, bRef, null, null, false, false, Tipo);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlTag(XmlDocument Doc, String sTagAssinar, Boolean bRef, Boolean bSha256)
        {
            try
            {
                return XmlTag(Doc, sTagAssinar, bRef, null, null, false, bSha256, null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlTag(XmlDocument Doc, String sTagAssinar, Boolean bRef, Boolean bSha256, TipoCertificado Tipo)
        {
            try
            {
                return XmlTag(Doc, sTagAssinar, bRef, null, null, false, bSha256, Tipo);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlTag(XmlDocument Doc, String sTagAssinar, Boolean bRef, String sNomeCertificado)
        {
            try
            {
                return XmlTag(Doc, sTagAssinar, bRef, sNomeCertificado, null, false, false, null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlTag(XmlDocument Doc, String sTagAssinar, Boolean bRef, String sNomeCertificado, TipoCertificado Tipo)
        {
            try
            {
                return XmlTag(Doc, sTagAssinar, bRef, sNomeCertificado, null, false, false, Tipo);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlTag(XmlDocument Doc, String sTagAssinar, Boolean bRef, String sNomeCertificado, Boolean bSha256)
        {
            try
            {
                return XmlTag(Doc, sTagAssinar, bRef, sNomeCertificado, null, false, bSha256, null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlTag(XmlDocument Doc, String sTagAssinar, Boolean bRef, String sNomeCertificado, Boolean bSha256, TipoCertificado Tipo)
        {
            try
            {
                return XmlTag(Doc, sTagAssinar, bRef, sNomeCertificado, null, false, bSha256, Tipo);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlTag(XmlDocument Doc, String sTagAssinar, Boolean bRef, String sNomeCertificado, String sPIN, Boolean bSolicitarPIN)
        {
            try
            {
                return XmlTag(Doc, sTagAssinar, bRef, sNomeCertificado, sPIN, bSolicitarPIN, false, null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlTag(XmlDocument Doc, String sTagAssinar, Boolean bRef, String sNomeCertificado, String sPIN, Boolean bSolicitarPIN, TipoCertificado Tipo)
        {
            try
            {
                return XmlTag(Doc, sTagAssinar, bRef, sNomeCertificado, sPIN, bSolicitarPIN, false, Tipo);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlTag(XmlDocument Doc, String sTagAssinar, Boolean bRef, String sNomeCertificado, String sPIN, Boolean bSolicitarPIN, Boolean bSha256, TipoCertificado? Tipo)
        {
            try
            {
                // A single tag is wrapped in a one-element array, so both XmlTag entry points
                // share the array overload.
                return XmlTag(Doc, new String[] { sTagAssinar }, bRef, sNomeCertificado, sPIN, bSolicitarPIN, bSha256, Tipo);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// The certificate is chosen before any document field is set, so a lookup failure leaves
        /// Doc untouched. Signatures are appended to Doc itself, and the value returned is that
        /// same instance.
        /// </summary>
        public XmlDocument XmlTag(XmlDocument Doc, String[] sTagsAssinar, Boolean bRef, String sNomeCertificado, String sPIN, Boolean bSolicitarPIN, Boolean bSha256, TipoCertificado? Tipo)
        {
            try
            {
                InfoAssinatura<XmlDocument> oInfo = new InfoAssinatura<XmlDocument>();

                InformacoesCertificado(oInfo, sNomeCertificado, sPIN, bSolicitarPIN, bSha256, Tipo);

                oInfo.Tipo = TipoAssinatura.XmlTag;
                oInfo.Docto = Doc;
                // bRef is read only in XmlTag mode, where it lets an Id attribute narrow the
                // reference.
                oInfo.Ref = bRef;
                oInfo.TagAssinar = sTagsAssinar;

                AplicaAssinatura<XmlDocument>(oInfo);

                return oInfo.Docto;
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region "XmlDocumento"

        /// <summary>
        /// The short XmlDocumento overloads forward to the six-argument one, with defaults of a
        /// null name, a null PIN, no prompting, SHA-1 and no certificate type.
        /// </summary>
        public XmlDocument XmlDocumento(XmlDocument Doc)
        {
            try
            {
                return XmlDocumento(Doc, null, null, false, false, null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlDocumento(XmlDocument Doc, TipoCertificado Tipo)
        {
            try
            {
                return XmlDocumento(Doc, null, null, false, false, Tipo);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlDocumento(XmlDocument Doc, Boolean bSha256)
        {
            try
            {
                return XmlDocumento(Doc, null, null, false, bSha256, null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlDocumento(XmlDocument Doc, Boolean bSha256, TipoCertificado Tipo)
        {
            try
            {
                return XmlDocumento(Doc, null, null, false, bSha256, Tipo);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlDocumento(XmlDocument Doc, String sNomeCertificado)
        {
            try
            {
                return XmlDocumento(Doc, sNomeCertificado, null, false, false, null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlDocumento(XmlDocument Doc, String sNomeCertificado, TipoCertificado Tipo)
        {
            try
            {
                return XmlDocumento(Doc, sNomeCertificado, null, false, false, Tipo);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlDocumento(XmlDocument Doc, String sNomeCertificado, Boolean bSha256, TipoCertificado Tipo)
        {
            try
            {
                return XmlDocumento(Doc, sNomeCertificado, null, false, bSha256, Tipo);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlDocumento(XmlDocument Doc, String sNomeCertificado, String sPIN, Boolean bSolicitarPIN)
        {
            try
            {
                return XmlDocumento(Doc, sNomeCertificado, sPIN, bSolicitarPIN, false, null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlDocumento(XmlDocument Doc, String sNomeCertificado, String sPIN, Boolean bSolicitarPIN, TipoCertificado Tipo)
        {
            try
            {
                return XmlDocumento(Doc, sNomeCertificado, sPIN, bSolicitarPIN, false, Tipo);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlDocumento(XmlDocument Doc, String sNomeCertificado, String sPIN, Boolean bSolicitarPIN, Boolean bSha256)
        {
            try
            {
                return XmlDocumento(Doc, sNomeCertificado, sPIN, bSolicitarPIN, bSha256, null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Signs the whole document and appends one Signature as the last child of the root
        /// element. Ref and TagAssinar are not set because this mode ignores them, and the instance
        /// returned is Doc itself.
        /// </summary>
        public XmlDocument XmlDocumento(XmlDocument Doc, String sNomeCertificado, String sPIN, Boolean bSolicitarPIN, Boolean bSha256, TipoCertificado? Tipo)
        {
            try
            {
                InfoAssinatura<XmlDocument> oInfo = new InfoAssinatura<XmlDocument>();

                InformacoesCertificado(oInfo, sNomeCertificado, sPIN, bSolicitarPIN, bSha256, Tipo);

                oInfo.Tipo = TipoAssinatura.XmlDoc;
                oInfo.Docto = Doc;

                AplicaAssinatura<XmlDocument>(oInfo);

                return oInfo.Docto;
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region "XmlConsulta"

        /// <summary>
        /// The short XmlConsulta overloads forward to the eight-argument one. sProtocolo becomes
        /// the Value from which the Signature's Id is built.
        /// </summary>
        public XmlDocument XmlConsulta(XmlDocument Doc, String sTagAssinar, String sProtocolo)
        {
            try
            {
                return XmlConsulta(Doc, sTagAssinar, sProtocolo, null, null, false, false, null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlConsulta(XmlDocument Doc, String sTagAssinar, String sProtocolo, TipoCertificado Tipo)
        {
            try
            {
                return XmlConsulta(Doc, sTagAssinar, sProtocolo, null, null, false, false, Tipo);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlConsulta(XmlDocument Doc, String sTagAssinar, String sProtocolo, Boolean bSha256)
        {
            try
            {
                return XmlConsulta(Doc, sTagAssinar, sProtocolo, null, null, false, bSha256, null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlConsulta(XmlDocument Doc, String sTagAssinar, String sProtocolo, Boolean bSha256, TipoCertificado Tipo)
        {
            try
            {
                return XmlConsulta(Doc, sTagAssinar, sProtocolo, null, null, false, bSha256, Tipo);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlConsulta(XmlDocument Doc, String sTagAssinar, String sProtocolo, String sNomeCertificado)
        {
            try
            {
                return XmlConsulta(Doc, sTagAssinar, sProtocolo, sNomeCertificado, null, false, false, null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlConsulta(XmlDocument Doc, String sTagAssinar, String sProtocolo, String sNomeCertificado, TipoCertificado Tipo)
        {
            try
            {
                return XmlConsulta(Doc, sTagAssinar, sProtocolo, sNomeCertificado, null, false, false, Tipo);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlConsulta(XmlDocument Doc, String sTagAssinar, String sProtocolo, String sNomeCertificado, Boolean bSha256)
        {
            try
            {
                return XmlConsulta(Doc, sTagAssinar, sProtocolo, sNomeCertificado, null, false, bSha256, null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlConsulta(XmlDocument Doc, String sTagAssinar, String sProtocolo, String sNomeCertificado, Boolean bSha256, TipoCertificado Tipo)
        {
            try
            {
                return XmlConsulta(Doc, sTagAssinar, sProtocolo, sNomeCertificado, null, false, bSha256, Tipo);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlConsulta(XmlDocument Doc, String sTagAssinar, String sProtocolo, String sNomeCertificado, String sPIN, Boolean bSolicitarPIN)
        {
            try
            {
                return XmlConsulta(Doc, sTagAssinar, sProtocolo, sNomeCertificado, sPIN, bSolicitarPIN, false, null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlConsulta(XmlDocument Doc, String sTagAssinar, String sProtocolo, String sNomeCertificado, String sPIN, Boolean bSolicitarPIN, TipoCertificado Tipo)
        {
            try
            {
                return XmlConsulta(Doc, sTagAssinar, sProtocolo, sNomeCertificado, sPIN, bSolicitarPIN, false, Tipo);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public XmlDocument XmlConsulta(XmlDocument Doc, String sTagAssinar, String sProtocolo, String sNomeCertificado, String sPIN, Boolean bSolicitarPIN, Boolean bSha256)
        {
            try
            {
                return XmlConsulta(Doc, sTagAssinar, sProtocolo, sNomeCertificado, sPIN, bSolicitarPIN, bSha256, null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same order as XmlTag: choose the certificate, then sign each matching element in place
        /// and return Doc itself.
        /// </summary>
        public XmlDocument XmlConsulta(XmlDocument Doc, String sTagAssinar, String sProtocolo, String sNomeCertificado, String sPIN, Boolean bSolicitarPIN, Boolean bSha256, TipoCertificado? Tipo)
        {
            try
            {
                InfoAssinatura<XmlDocument> oInfo = new InfoAssinatura<XmlDocument>();

                InformacoesCertificado(oInfo, sNomeCertificado, sPIN, bSolicitarPIN, bSha256, Tipo);

                oInfo.Tipo = TipoAssinatura.XmlConsulta;
                oInfo.Docto = Doc;
                // Tags are split on '|': "A|B" gives two tags, and every matching element gets a
                // Signature with the same Id, since the Id comes only from sProtocolo. An empty
                // string gives one empty tag, which matches no element and raises the "Não Existe"
                // error. A null sTagAssinar fails here as a plain Exception.
                oInfo.TagAssinar = sTagAssinar.Split(new char[] { '|' });

                AplicaAssinatura<XmlDocument>(oInfo, sProtocolo);

                return oInfo.Docto;
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region "RPS"

        /// <summary>
        /// No RPS overload offers SHA-256; the string is always hashed and signed with SHA-1.
        /// </summary>
        public Byte[] RPS(String sAssinatura, String sNomeCertificado)
        {
            try
            {
                return RPS(sAssinatura, sNomeCertificado, null, false, null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public Byte[] RPS(String sAssinatura, String sNomeCertificado, TipoCertificado Tipo)
        {
            try
            {
                return RPS(sAssinatura, sNomeCertificado, null, false, Tipo);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public Byte[] RPS(String sAssinatura, String sNomeCertificado, String sPIN, Boolean bSolicitarPIN)
        {
            try
            {
                return RPS(sAssinatura, sNomeCertificado, sPIN, bSolicitarPIN, null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the RSA signature bytes rather than the input bytes. Their length equals the key
        /// modulus size, for example 256 bytes for a 2048-bit key.
        /// </summary>
        public Byte[] RPS(String sAssinatura, String sNomeCertificado, String sPIN, Boolean bSolicitarPIN, TipoCertificado? Tipo)
        {
            try
            {
                // ASCIIEncoding replaces characters above 0x7F with '?' before hashing, so "é" and
                // "?" produce the same signature.
                ASCIIEncoding AE = new ASCIIEncoding();
                InfoAssinatura<Byte[]> oInfo = new InfoAssinatura<Byte[]>();

                // With the SHA-256 flag false, the certificate's key is used as returned and any
                // PIN is not applied through AplicarPIN.
                InformacoesCertificado(oInfo, sNomeCertificado, sPIN, bSolicitarPIN, false, Tipo);

                // RpsString is not checked during dispatch; the Byte[] Docto alone sends this call
                // to the byte branch.
                oInfo.Tipo = TipoAssinatura.RpsString;
                oInfo.Docto = AE.GetBytes(sAssinatura);

                AplicaAssinatura<Byte[]>(oInfo);

                return oInfo.Docto;
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region "WebRequest"

        /// <summary>
        /// The short WebRequest overloads forward to the six-argument one, with defaults of a null
        /// PIN, no prompting, no certificate type and no ready-made certificate.
        /// </summary>
        public void WebRequest(ref WebRequestHandler requestHandler, String sNomeCertificado)
        {
            try {
                WebRequest(ref requestHandler, sNomeCertificado, null, false, null, null);
            }
            catch (CryptographicException ex) {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }

        public void WebRequest(ref WebRequestHandler requestHandler, X509Certificate2 xCert)
        {
            try {
                WebRequest(ref requestHandler, null, null, false, null, xCert);
            }
            catch (CryptographicException ex) {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }

        public void WebRequest(ref WebRequestHandler requestHandler, String sNomeCertificado, TipoCertificado Tipo)
        {
            try
            {
                WebRequest(ref requestHandler, sNomeCertificado, null, false, Tipo, null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public void WebRequest(ref WebRequestHandler requestHandler, String sNomeCertificado, String sPIN, Boolean bSolicitarPIN)
        {
            try
            {
                WebRequest(ref requestHandler, sNomeCertificado, sPIN, bSolicitarPIN, null, null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public void WebRequest(ref WebRequestHandler requestHandler, String sNomeCertificado, String sPIN, Boolean bSolicitarPIN, TipoCertificado? Tipo)
        {
            try
            {
                WebRequest(ref requestHandler, sNomeCertificado, sPIN, bSolicitarPIN, Tipo, null);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Attaches the chosen certificate to the handler as a client certificate. Only the
        /// certificate is used; the key InformacoesCertificado prepares is ignored here. The
        /// handler's collection is only ever appended to, so two calls on one handler leave two
        /// certificates in it.
        /// </summary>
        public void WebRequest(ref WebRequestHandler requestHandler, String sNomeCertificado, String sPIN, Boolean bSolicitarPIN, TipoCertificado? Tipo, X509Certificate2 xCert)
        {
            InfoCertificado info = new InfoCertificado();

            try
            {
                if (xCert != null)
                {
                    info.Certificado = xCert;
                }
                else
                {
                    InfoAssinatura<Byte[]> oInfo = new InfoAssinatura<Byte[]>();
                    // Uses the SHA-1 flag, so the key is not reopened with the PIN. This path also
                    // updates the shared InfoCertificado unless Diagnostics mode is on.
                    InformacoesCertificado(oInfo, sNomeCertificado, sPIN, bSolicitarPIN, false, Tipo);
                    info = oInfo.InfoCert;
                }
                // The handler uses its ClientCertificates collection only in Manual mode, so the
                // option is set before the certificate is added.
                requestHandler.ClientCertificateOptions = ClientCertificateOption.Manual;
                requestHandler.ClientCertificates.Add(info.Certificado);
            }
            catch (CryptographicException ex)
            {
                string sMensagem = ex.Message;
                // Same prefix rule as in Conexao: the name is added once unless the message
                // already carries it, and a null name gives "(Certificado: ) ".
                if (!sMensagem.Contains("(Certificado: " + sNomeCertificado))
                    sMensagem = "(Certificado: " + sNomeCertificado + ") " + sMensagem;

                throw new CryptographicException(sMensagem);
            }
            catch (Exception ex)
            {
                string sMensagem = ex.Message;
                if (!sMensagem.Contains("(Certificado: " + sNomeCertificado))
                    sMensagem = "(Certificado: " + sNomeCertificado + ") " + sMensagem;

                throw new Exception(sMensagem);
            }
        }

        #endregion
    }
}
