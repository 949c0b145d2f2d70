using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Funções de apoio para leitura e gravação dos XML de envio e retorno das prefeituras.
/// </summary>
public static class FuncoesXml
{
    /// <summary>
    /// Retira o prefixo de namespace do nome da tag ("ns2:Numero" retorna "Numero").
    /// </summary>
    public static string LimpaTag(string sTag)
    {
        if (string.IsNullOrEmpty(sTag))
            return string.Empty;

        int iPos = sTag.IndexOf(':');
        return iPos >= 0 ? sTag.Substring(iPos + 1) : sTag;
    }

    /// <summary>
    /// Retorna o primeiro elemento do XML cujo nome (sem prefixo) é o informado, ou null.
    /// </summary>
    private static XmlNode LocalizarNode(string sNode, string sXml)
    {
        if (string.IsNullOrWhiteSpace(sXml))
            return null;

        XmlDocument oXml = new XmlDocument();
        oXml.LoadXml(sXml);

        foreach (XmlNode oNode in oXml.GetElementsByTagName("*"))
        {
            if (LimpaTag(oNode.Name) == sNode)
                return oNode;
        }
        return null;
    }

    /// <summary>
    /// Retorna o texto do primeiro node com o nome informado, ou string vazia quando não existe.
    /// </summary>
    public static string ObterValorNodeDeStringXml(string sNode, string sXml)
    {
        XmlNode oNode = LocalizarNode(sNode, sXml);
        return oNode == null ? string.Empty : oNode.InnerText;
    }

    /// <summary>
    /// Retorna o XML (com a própria tag) do primeiro node com o nome informado, ou string vazia.
    /// </summary>
    public static string ObterNodeDeStringXml(string sNode, string sXml)
    {
        XmlNode oNode = LocalizarNode(sNode, sXml);
        return oNode == null ? string.Empty : oNode.OuterXml;
    }

    /// <summary>
    /// Grava o texto XML, como está, no arquivo informado.
    /// </summary>
    public static void SalvarStringXmlParaArquivoXml(string sXml, string sArquivo)
    {
        File.WriteAllText(sArquivo, sXml, Encoding.UTF8);
    }

    /// <summary>
    /// Serializa o objeto da classe do schema em uma string XML (UTF-8, sem declaração).
    /// </summary>
    public static string ClasseParaXmlString<T>(T oObjeto)
    {
        XmlSerializer oSerializer = new XmlSerializer(typeof(T));
        XmlWriterSettings oSettings = new XmlWriterSettings();
        oSettings.Encoding = new UTF8Encoding(false);
        oSettings.OmitXmlDeclaration = true;

        using (MemoryStream oStream = new MemoryStream())
        {
            using (XmlWriter oWriter = XmlWriter.Create(oStream, oSettings))
            {
                oSerializer.Serialize(oWriter, oObjeto);
            }
            return oSettings.Encoding.GetString(oStream.ToArray());
        }
    }
}
