/*
 * Converts between objects and XML with XmlSerializer. Three public readers pass a returned
 * XmlNode to a private deserializer, and Envio serializes an object into an XmlDocument. Evento
 * serializes an event object, strips the framework namespace declarations from the root and has
 * the result signed. The protected Diagnostics flag chooses the signing path: when set, the
 * protected Cert and TagAssinar values are used; otherwise tag, certificate and password come from
 * a ProcessosEntidade. Most methods rethrow failures as a new Exception whose message gains a
 * bracketed method name, so nested calls build a chain of prefixes.
 */
using PriveLin;
using System;
using System.Linq;
using System.Xml;

namespace RenriRo {
    public class ManipulaXml {
        /// <summary>
        /// Read only by Evento to pick the signing path. Cert and TagAssinar are used only when
        /// this is true.
        /// </summary>
        private bool _Diagnostics;
        private System.Security.Cryptography.X509Certificates.X509Certificate2 _Cert;
        private string _TagAssinar;

        protected bool Diagnostics {
            get {
                return _Diagnostics;
            }
            set {
                _Diagnostics = value;
            }
        }

        protected System.Security.Cryptography.X509Certificates.X509Certificate2 Cert {
            get {
                return _Cert;
            }
            set {
                _Cert = value;
            }
        }

        protected string TagAssinar {
            get {
                return _TagAssinar;
            }
            set {
                _TagAssinar = value;
            }
        }

        /// <summary>
        /// The value of Tipo only lets the compiler infer T. LeXml never reads its own copy of that
        /// argument.
        /// </summary>
        public T LeEnvioLoteEventos<T>(T Tipo, XmlNode oXml) {
            try {
                return this.LeXml<T>(Tipo, oXml);
            } catch (Exception ex) {
                throw new Exception("[ManipulaXml.LeRetornoEnvioLoteEventos] " + Global.errorMsg(ex));
            }
        }

        public T LeRetornoTotalizadorContribuinte<T>(T Tipo, XmlNode oXml) {
            try {
                return this.LeXml<T>(Tipo, oXml);
            } catch (Exception ex) {
                throw new Exception("[ManipulaXml.LeRetornoTotalizadorContribuinte] " + Global.errorMsg(ex));
            }
        }

        public T LeRetornoLoteEventos<T>(T Tipo, XmlNode oXml) {
            try {
                return this.LeXml<T>(Tipo, oXml);
            } catch (Exception ex) {
                throw new Exception("[ManipulaXml.LeRetornoLoteEventos] " + Global.errorMsg(ex));
            }
        }

        /// <summary>
        /// Faz a leitura do Xml que veio como resposta do Ws
        /// </summary>
        /// <param name="Serializer"></param>
        /// <param name="xmlRetorno"></param>
        /// <returns></returns>
        private T LeXml<T>(T Serializer, XmlNode xmlRetorno) {
            System.Xml.Serialization.XmlSerializer serializer = null;
            System.IO.StringReader str = null;

            try {
                // The serializer is built for the static T. If the root element of OuterXml does
                // not match T's mapping, Deserialize throws, and the catch adds the method prefix.
                serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
                using (str = new System.IO.StringReader(xmlRetorno.OuterXml)) {
                    return (T)serializer.Deserialize(str);
                }
            } catch (Exception ex) {
                throw new Exception("[ManipulaXml.LeXml] " + Global.errorMsg(ex));
            }
        }

        /// <summary>
        /// Cria o nó evento e assina com o certificado digital
        /// </summary>
        /// <param name="oReinf"></param>
        /// <param name="TagAssinar"></param>
        /// <param name="CertificadoNome"></param>
        /// <param name="oInfoCertificado"></param>
        /// <param name="ErroConjuntoChaves"></param>
        /// <param name="InterromperProcesso"></param>
        /// <returns></returns>
        public XmlElement Evento(object oReinf, string TagAssinar, string CertificadoNome, InfoCertificado oInfoCertificado, ref bool ErroConjuntoChaves, ref bool InterromperProcesso) {
            try {
                ProcessosEntidade processo = new ProcessosEntidade {
                    Tag_Assinar = TagAssinar,
                    Certificado_Nome = CertificadoNome
                };
                return this.Evento(oReinf, processo, oInfoCertificado, ref ErroConjuntoChaves, ref InterromperProcesso);
            } catch (Exception ex) {
                throw new Exception(Global.errorMsg(ex));
            }
        }
        /// <summary>
        /// Cria o nó evento e assina com o certificado digital
        /// </summary>
        /// <param name="oReinf"></param>
        /// <param name="processo"></param>
        /// <param name="oInfoCertificado"></param>
        /// <param name="ErroConjuntoChaves"></param>
        /// <param name="InterromperProcesso"></param>
        /// <returns></returns>
        public XmlElement Evento(object oReinf, ProcessosEntidade processo, InfoCertificado oInfoCertificado, ref bool ErroConjuntoChaves, ref bool InterromperProcesso) {
            System.Xml.Serialization.XmlSerializer serializer = null;
            System.IO.MemoryStream stream = null;
            System.IO.TextWriter str = null;
            XmlDocument oXml = null;

            try {
                // Uses the runtime type of oReinf, so a derived object serializes with its own
                // mapping. A null oReinf fails here and is wrapped like any other error.
                serializer = new System.Xml.Serialization.XmlSerializer(oReinf.GetType());
                using (stream = new System.IO.MemoryStream()) {
                    str = new System.IO.StreamWriter(stream);
                    using (str) {
                        serializer.Serialize(str, oReinf);
                        // Rewinds the buffer so Load parses from the first byte. Without this,
                        // Load would start at the end of the stream and find no root element.
                        stream.Position = 0;
                        oXml = new XmlDocument();
                        oXml.Load(stream);
                        str.Close();
                    }
                }

                if (oXml != null) {
                    //Removendo os namaspace gerados pelo framework
                    oXml.DocumentElement.RemoveAttribute("xmlns:xsi");
                    oXml.DocumentElement.RemoveAttribute("xmlns:xsd");

                    try {
                        if (this.Diagnostics) {
                            AssinarDiagnostics oAssinar = new AssinarDiagnostics();
                            oXml = oAssinar.XmlTag(oXml, new string[] { this.TagAssinar }, false, true, this.Cert);
                        } else {
                            // Password choice. When a PIN is requested and oInfoCertificado holds
                            // a non-blank one, the decrypted PIN is used. When no PIN is requested
                            // and a stored password exists, that is decrypted instead. Otherwise
                            // an empty string is passed on.
                            string senha = string.Empty;

                            if (processo.Certificado_Solicitar_Senha && oInfoCertificado != null && !string.IsNullOrWhiteSpace(oInfoCertificado.PIN)) {
                                senha = SolvaDex.CryptorEngine.Decrypt(oInfoCertificado.PIN, true);
                            } else if (!processo.Certificado_Solicitar_Senha && !string.IsNullOrWhiteSpace(processo.Certificado_Senha)) {
                                senha = SolvaDex.CryptorEngine.Decrypt(processo.Certificado_Senha, true);
                            }

                            Assinar oAssinar = new Assinar(Global.StringConexao, Global.CodSistema);
                            oXml = oAssinar.XmlTag(oXml, processo.Tag_Assinar, true, processo.Certificado_Nome, senha,
                                processo.Certificado_Solicitar_Senha, true, processo.Certificado_Tipo);
                        }
                    } catch (System.Security.Cryptography.CryptographicException ex) {
                        //Caso sejá diagnostico não deve atualizar
                        if (!this.Diagnostics) {
                            processo.Erro_Certificado = true;
                            processo.Erro_Certificado_Data = DateTime.Now;

                            // The lowercased message is matched against two fragments. A match
                            // sets both ref flags to true. Nothing in this method sets them back
                            // to false, so the caller decides their starting values.
                            if (Global.errorMsg(ex).ToLower().Contains("chave do certificado digital não existe")
                                || (Global.errorMsg(ex).ToLower().Contains("incorreto"))) {
                                ErroConjuntoChaves = true;
                                InterromperProcesso = true;
                            }
                        }
                        // Only the message text moves on to the outer catch, which adds the Evento
                        // prefix.
                        throw new Exception(Global.errorMsg(ex));
                    } catch (Exception ex) {
                        throw new Exception(Global.errorMsg(ex));
                    }

                    // The finally clears only the local reference. The returned element stays
                    // alive through its owner document.
                    return oXml.DocumentElement;
                }

                // Reached only when Load left oXml null, since any failure before that point
                // throws instead.
                throw new Exception("Não foi possível gerar o XML do evento");
            } catch (Exception ex) {
                throw new Exception("[ManipulaXml.Evento] " + Global.errorMsg(ex));
            } finally {
                serializer = null;
                if (stream != null) { stream.Dispose(); }
                if (str != null) { str.Dispose(); }
                oXml = null;
            }
        }

        /// <summary>
        /// Faz a serialização da classe classe criada
        /// </summary>
        /// <param name="oEvento"></param>
        /// <returns></returns>
        public XmlDocument Envio<T>(T oEvento) {
            try {
                return this.SerializaXml<T>(oEvento);
            } catch (Exception ex) {
                throw new Exception("[ManipulaXml.Envio] " + Global.errorMsg(ex));
            }
        }

        /// <summary>
        /// Writes schema validation messages to the console with a WARNING or ERROR prefix chosen
        /// by severity. Other severities print nothing.
        /// </summary>
        static void booksSettingsValidationEventHandler(object sender, System.Xml.Schema.ValidationEventArgs e) {
            if (e.Severity == System.Xml.Schema.XmlSeverityType.Warning) {
                Console.Write("WARNING: "); Console.WriteLine(e.Message);
            } else if (e.Severity == System.Xml.Schema.XmlSeverityType.Error) {
                Console.Write("ERROR: "); Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Faz a serialização do Xml baseado na classe criada
        /// </summary>
        /// <param name="Objeto"></param>
        /// <returns></returns>
        private XmlDocument SerializaXml<T>(T Objeto) {
            System.Xml.Serialization.XmlSerializer serializer = null;
            System.IO.MemoryStream stream = null;
            System.Xml.XmlWriter xwrit = null;
            XmlDocument oXml = null;

            try {
                // The runtime type of Objeto drives the mapping. A null Objeto throws here and the
                // catch wraps it.
                serializer = new System.Xml.Serialization.XmlSerializer(Objeto.GetType());
                using (stream = new System.IO.MemoryStream()) {
                    oXml = new XmlDocument();
                    // Closing the XmlWriter at the end of this block flushes its buffered output
                    // into the stream. Only after that is the stream rewound and loaded.
                    using (xwrit = XmlWriter.Create(stream)) {
                        serializer.Serialize(xwrit, Objeto);
                    }

                    // Faz a leitura
                    stream.Position = 0;
                    oXml.Load(stream);
                }

                return oXml;
            } catch (Exception ex) {
                throw new Exception("[ManipulaXml.SerializaXml] " + Global.errorMsg(ex));
            } finally {
                serializer = null;
                if (stream != null) { stream.Dispose(); }
                if (xwrit != null) { xwrit.Dispose(); }
                oXml = null;
            }
        }

        /// <summary>
        /// Walks down from the root through first children until it reaches a node whose local name
        /// starts with "evt" or runs out of nodes. For example, a root named Reinf whose first
        /// child is evtInfoContri stops after one step. A document with no such node descends to a
        /// null child and stops without error.
        /// </summary>
        public void IdentificaEvento(XmlDocument oXml) {
            bool encontrou = false;
            try {
                // Desce pelo primeiro filho até o nó do evento (evt...) ou até o fim do documento.
                XmlNode no = oXml.DocumentElement;
                do {
                    // A null node also ends the loop, so the walk cannot dereference past the
                    // deepest first child. A null oXml fails earlier, when DocumentElement is
                    // read, and is wrapped by the catch.
                    encontrou = no == null || no.LocalName.StartsWith("evt");
                    if (!encontrou) no = no.FirstChild;
                } while (!encontrou);
            } catch (Exception ex) {
                throw new Exception("[ManipulaXml.IdentificaEvento] " + Global.errorMsg(ex));
            }
        }
    }
}
