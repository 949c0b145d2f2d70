// Stand-in for SEFAZ's national NF-e distribution service (NFeDistribuicaoDFe, path /sefazan):
// nfeDistDFeInteresse answers a consChNFe by access key: a key that fails its check digit is refused
// (cStat 236); a valid one comes back as the NF-e summary (resNFe) built from the key's fields.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;

namespace servers
{
    public partial class NfseServidor
    {
        private const string PortalFiscal = "http://www.portalfiscal.inf.br/nfe";
        private int _proximoNSU = 1;

        private string ProcessarSefazAN(Requisicao requisicao)
        {
            XmlDocument dados = Carregar(requisicao.Parametros[0]);
            string chave = Valor(dados, "chNFe");
            StringBuilder xml = new StringBuilder();
            xml.Append("<retDistDFeInt versao=\"1.01\" xmlns=\"" + PortalFiscal + "\"><tpAmb>" + Valor(dados, "tpAmb") + "</tpAmb><verAplic>1.0</verAplic>");

            if (chave.Length != 44 || !ChaveValida(chave))
            {
                xml.Append("<cStat>236</cStat><xMotivo>Rejeicao: Chave de Acesso invalida (digito verificador)</xMotivo>");
                xml.Append("<dhResp>" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz") + "</dhResp></retDistDFeInt>");
                return xml.ToString();
            }

            string nsu = (_proximoNSU++).ToString("D15");
            // The issuer name, IE and value are fixed, and dhEmi is the first day of the key's
            // month. SEFAZ instead returns the data of the NF-e that was actually issued.
            string resumo = "<resNFe versao=\"1.01\" xmlns=\"" + PortalFiscal + "\"><chNFe>" + chave + "</chNFe><CNPJ>" + chave.Substring(6, 14)
                + "</CNPJ><xNome>EMITENTE " + chave.Substring(6, 14) + "</xNome><IE>ISENTO</IE><dhEmi>20" + chave.Substring(2, 2) + "-" + chave.Substring(4, 2)
                + "-01T00:00:00-03:00</dhEmi><tpNF>1</tpNF><vNF>0.00</vNF><cSitNFe>1</cSitNFe></resNFe>";
            xml.Append("<cStat>138</cStat><xMotivo>Documento localizado</xMotivo>");
            xml.Append("<dhResp>" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz") + "</dhResp><ultNSU>" + nsu + "</ultNSU><maxNSU>" + nsu + "</maxNSU>");
            xml.Append("<loteDistDFeInt><docZip NSU=\"" + nsu + "\" schema=\"resNFe_v1.01.xsd\">" + Compactar(resumo) + "</docZip></loteDistDFeInt></retDistDFeInt>");
            return xml.ToString();
        }

        /// <summary>Check digit of the 44-digit access key (modulus 11, weights 2 to 9).</summary>
        private static bool ChaveValida(string chave)
        {
            int soma = 0, peso = 2;
            for (int i = 42; i >= 0; i--)
            {
                if (!char.IsDigit(chave[i]))
                    return false;
                soma += (chave[i] - '0') * peso;
                peso = peso == 9 ? 2 : peso + 1;
            }
            int resto = soma % 11;
            return chave[43] - '0' == (resto < 2 ? 0 : 11 - resto);
        }

        private static string Compactar(string texto)
        {
            using (MemoryStream saida = new MemoryStream())
            {
                using (GZipStream gzip = new GZipStream(saida, CompressionMode.Compress))
                {
                    byte[] dados = Encoding.UTF8.GetBytes(texto);
                    gzip.Write(dados, 0, dados.Length);
                }
                return Convert.ToBase64String(saida.ToArray());
            }
        }
    }
}
