/*
 * Checks the internal ValidarXML class against a tiny generated schema, once for each of the
 * Ginfes and ABRASF namespaces. Each call writes an XSD and a matching lot XML into a fresh temp
 * folder and creates the class through reflection. It then invokes the named method with the XML
 * path followed by the XSD path and deletes the folder afterwards. A numeric lot number passes,
 * and a word fails with an XmlSchemaException whose message contains "Incorreto!".
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Schema;
using Xunit;

namespace GarviRix.Tests
{
    public class ValidarXmlTests
    {
        private const string Ginfes = "http://www.ginfes.com.br/servico_enviar_lote_rps_envio_v03.xsd";
        private const string Abrasf = "http://www.abrasf.org.br/nfse.xsd";

        /// <summary>
        /// elementFormDefault="qualified" puts the child elements in the target namespace too,
        /// which the unprefixed XML written in Validar relies on. NumeroLote must be a positive
        /// integer.
        /// </summary>
        private static string Esquema(string ns)
        {
            return "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" targetNamespace=\"" + ns + "\" xmlns=\"" + ns + "\" elementFormDefault=\"qualified\">"
                + "<xs:element name=\"EnviarLoteRpsEnvio\"><xs:complexType><xs:sequence><xs:element name=\"LoteRps\"><xs:complexType><xs:sequence>"
                + "<xs:element name=\"NumeroLote\" type=\"xs:positiveInteger\"/><xs:element name=\"QuantidadeRps\" type=\"xs:int\"/>"
                + "</xs:sequence></xs:complexType></xs:element></xs:sequence></xs:complexType></xs:element></xs:schema>";
        }

        private static bool Validar(string metodo, string ns, string numeroLote)
        {
            // A GUID in "N" form gives every call its own folder, so the files of separate calls
            // never collide.
            string pasta = Path.Combine(Path.GetTempPath(), "garvirix_xsd_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            try
            {
                string xsd = Path.Combine(pasta, "lote.xsd");
                string xml = Path.Combine(pasta, "lote.xml");
                File.WriteAllText(xsd, Esquema(ns));
                // Only the lot number varies, and it is inserted unescaped; QuantidadeRps is
                // always 2.
                File.WriteAllText(xml, "<EnviarLoteRpsEnvio xmlns=\"" + ns + "\"><LoteRps><NumeroLote>" + numeroLote + "</NumeroLote><QuantidadeRps>2</QuantidadeRps></LoteRps></EnviarLoteRpsEnvio>");

                // ValidarXML is internal to GarviRix.
                Type tipo = typeof(GerarNfse).Assembly.GetType("GarviRix.BLL_Sec.ValidarXML");
                // Passing true allows the non-public parameterless constructor.
                object validador = Activator.CreateInstance(tipo, true);
                try
                {
                    return (bool)tipo.GetMethod(metodo).Invoke(validador, new object[] { xml, xsd });
                }
                catch (TargetInvocationException e)
                {
                    // Reflection wraps the method's exception, so rethrowing the inner one lets
                    // Assert.Throws see the XmlSchemaException itself.
                    throw e.InnerException;
                }
            }
            finally
            {
                // The folder is removed in finally even when validation throws.
                Directory.Delete(pasta, true);
            }
        }

        [Fact]
        public void ValidarXML_ContraOEsquema()
        {
            Assert.True(Validar("ValidarXML_Ginfes", Ginfes, "15"));
            Assert.True(Validar("ValidarXML_Abrasf", Abrasf, "15"));

            // "quinze" is not an xs:positiveInteger, so the Ginfes validator rejects it.
            XmlSchemaException erro = Assert.Throws<XmlSchemaException>(() => Validar("ValidarXML_Ginfes", Ginfes, "quinze"));
            Assert.Contains("Incorreto!", erro.Message);
        }
    }
}
