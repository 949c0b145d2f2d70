/*
 * Checks an XML file on disk against one XSD. The file is read fully into a string, and a
 * schema-validating XmlReader is run over every node. Two methods differ only in the target
 * namespace they register for the schema. Both return true or throw, never false.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.IO;

namespace GarviRix.BLL_Sec
{
    internal class ValidarXML
    {
        /// <summary>
        /// Schema is the location of the XSD to load. A missing or unreadable file throws from the
        /// StreamReader, outside the try, so it is not rewrapped.
        /// </summary>
        public bool ValidarXML_Ginfes(string fileName, string Schema)
        {
            string xmlString = String.Empty;
            StreamReader ArqXmlAssinado = new StreamReader(fileName);
            xmlString = ArqXmlAssinado.ReadToEnd();
            ArqXmlAssinado.Close();
            try
            {
                XmlSchemaSet schemaSet = new XmlSchemaSet();

                XmlReaderSettings settings = new XmlReaderSettings();
                string schemaPath = "http://www.ginfes.com.br/servico_enviar_lote_rps_envio_v03.xsd";
                // Registers the XSD under the given target namespace. A malformed schema throws
                // XmlSchemaException here.
                schemaSet.Add(schemaPath, Schema);

                settings.Schemas = schemaSet;
                settings.ValidationType = ValidationType.Schema;

                // With no ValidationEventHandler set, the first validation error throws while the
                // empty loop reads each node. This makes reaching the end the only success path.
                XmlReader reader = XmlReader.Create(new System.IO.StringReader(xmlString), settings);

                while (reader.Read()) ;
                reader.Close();
                return true;
            }
            catch (XmlException e)
            {
                // Rethrows with the file name added. Only the message survives, not the original
                // exception as inner.
                throw new System.Xml.XmlException("Formado do XML [" + fileName + "] Incorreto!" + System.Environment.NewLine + e.Message);
            }
            catch (XmlSchemaException e)
            {
                // Schema validation failures derive from XmlSchemaException and land here.
                throw new System.Xml.Schema.XmlSchemaException("Formado do XML [" + fileName + "] Incorreto!" + System.Environment.NewLine + e.Message);
            }
            catch (Exception e)
            {
                // Any other error is flattened into a plain Exception whose message is the full
                // text of the original.
                throw new Exception(e.ToString());
            }
        }


        /// <summary>
        /// Same steps as ValidarXML_Ginfes. Only the namespace under which the schema is registered
        /// differs.
        /// </summary>
        public bool ValidarXML_Abrasf(string fileName, string Schema)
        {
            string xmlString = String.Empty;
            StreamReader ArqXmlAssinado = new StreamReader(fileName);
            xmlString = ArqXmlAssinado.ReadToEnd();
            ArqXmlAssinado.Close();
            try
            {
                XmlSchemaSet schemaSet = new XmlSchemaSet();

                XmlReaderSettings settings = new XmlReaderSettings();
                string schemaPath = "http://www.abrasf.org.br/nfse.xsd";
                schemaSet.Add(schemaPath, Schema);

                settings.Schemas = schemaSet;
                settings.ValidationType = ValidationType.Schema;

                XmlReader reader = XmlReader.Create(new System.IO.StringReader(xmlString), settings);

                while (reader.Read()) ;
                reader.Close();
                return true;
            }
            catch (XmlException e)
            {
                throw new System.Xml.XmlException("Formado do XML [" + fileName + "] Incorreto!" + System.Environment.NewLine + e.Message);
            }
            catch (XmlSchemaException e)
            {
                throw new System.Xml.Schema.XmlSchemaException("Formado do XML [" + fileName + "] Incorreto!" + System.Environment.NewLine + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.ToString());
            }
        }
    }
}
