// Stand-in for the DSF NFS-e service (WsNFe2 LoteRps: Belém, Sorocaba, São Luís; path /dsf): enviar
// checks the signed lot and the hash of each RPS, and answers the NFS-e numbers of its RPS;
// consultarLote answers the NFS-e list of a lot.
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace servers
{
    public partial class NfseServidor
    {
        private const string LoteDsf = "http://localhost:8080/WsNFe2/lote";

        private string ProcessarDsf(Requisicao requisicao)
        {
            XmlDocument dados = Carregar(requisicao.Parametros[0]);
            switch (requisicao.Operacao)
            {
                case "enviar": return DsfEnviar(dados);
                case "consultarLote": return DsfConsultarLote(dados);
                default: throw new InvalidOperationException("Operação desconhecida: " + requisicao.Operacao);
            }
        }

        private static string DsfCabecalho(string codCidade, bool sucesso, string numeroLote, string cnpj, DateTime envio, int notas)
        {
            return "<Cabecalho><CodCidade>" + codCidade + "</CodCidade><Sucesso>" + (sucesso ? "true" : "false") + "</Sucesso>"
                + "<NumeroLote>" + numeroLote + "</NumeroLote><CPFCNPJRemetente>" + cnpj + "</CPFCNPJRemetente>"
                + "<DataEnvioLote>" + envio.ToString("yyyy-MM-ddTHH:mm:ss") + "</DataEnvioLote><QtdNotasProcessadas>" + notas + "</QtdNotasProcessadas>"
                + "<TempoProcessamento>0</TempoProcessamento></Cabecalho>";
        }

        private static string DsfErro(string raiz, string codCidade, string cnpj, string codigo, string descricao)
        {
            return "<ns1:" + raiz + " xmlns:ns1=\"" + LoteDsf + "\">" + DsfCabecalho(codCidade, false, "0", cnpj, DateTime.Now, 0)
                + "<Alertas/><Erros><Erro><Codigo>" + codigo + "</Codigo><Descricao>" + System.Security.SecurityElement.Escape(descricao) + "</Descricao></Erro></Erros></ns1:" + raiz + ">";
        }

        private string DsfEnviar(XmlDocument dados)
        {
            const string raiz = "RetornoEnvioLoteRPS";
            XmlElement cabecalho = Elemento(dados, "Cabecalho");
            string codCidade = Valor(cabecalho, "CodCidade");
            string cnpj = Valor(cabecalho, "CPFCNPJRemetente");

            if (Elemento(dados, "Lote") == null)
                return DsfErro(raiz, codCidade, cnpj, "1", "Lote não informado.");
            if (!AssinaturasValidas(dados))
                return DsfErro(raiz, codCidade, cnpj, "1206", "Assinatura digital do lote inválida.");

            Lote lote = new Lote { Protocolo = NovoProtocolo(), Cnpj = cnpj, Recebimento = DateTime.Now };
            lote.NumeroLote = lote.Protocolo;
            // Each RPS hash is checked only for its shape, and any 40 hexadecimal digits pass. The
            // stub does not recompute the SHA-1 from the RPS fields as the DSF service does, so a
            // wrong hash of the right length is accepted here.
            foreach (XmlElement rps in Elementos(dados, "RPS"))
            {
                // The RPS hash is a 40-digit SHA-1 in hexadecimal.
                if (!Regex.IsMatch(Valor(rps, "Assinatura"), "^[0-9a-fA-F]{40}$"))
                    return DsfErro(raiz, codCidade, cnpj, "1203", "Assinatura do RPS " + Valor(rps, "NumeroRPS") + " inválida.");
                lote.InscricaoMunicipal = Valor(rps, "InscricaoMunicipalPrestador");
                lote.Notas.Add(NovaNota(Valor(rps, "NumeroRPS"), Valor(rps, "SerieRPS")));
            }
            if (lote.Notas.Count.ToString() != Valor(cabecalho, "QtdRPS"))
                return DsfErro(raiz, codCidade, cnpj, "1108", "Quantidade de RPS do cabeçalho difere da do lote.");
            Lotes[lote.Protocolo] = lote;

            StringBuilder xml = new StringBuilder();
            xml.Append("<ns1:" + raiz + " xmlns:ns1=\"" + LoteDsf + "\">");
            xml.Append(DsfCabecalho(codCidade, true, lote.NumeroLote, cnpj, lote.Recebimento, lote.Notas.Count));
            xml.Append("<Alertas/><Erros/><ChavesNFSeRPS>");
            foreach (Nota nota in lote.Notas)
            {
                xml.Append("<ChaveNFSeRPS><ChaveNFe><InscricaoPrestador>").Append(lote.InscricaoMunicipal).Append("</InscricaoPrestador>")
                   .Append("<NumeroNFe>").Append(nota.NumeroNfse).Append("</NumeroNFe><CodigoVerificacao>").Append(nota.CodigoVerificacao).Append("</CodigoVerificacao></ChaveNFe>")
                   .Append("<ChaveRPS><InscricaoPrestador>").Append(lote.InscricaoMunicipal).Append("</InscricaoPrestador><SerieRPS>").Append(nota.SerieRps)
                   .Append("</SerieRPS><NumeroRPS>").Append(nota.NumeroRps).Append("</NumeroRPS></ChaveRPS></ChaveNFSeRPS>");
            }
            xml.Append("</ChavesNFSeRPS></ns1:" + raiz + ">");
            return xml.ToString();
        }

        private string DsfConsultarLote(XmlDocument dados)
        {
            const string raiz = "RetornoConsultaLote";
            XmlElement cabecalho = Elemento(dados, "Cabecalho");
            string codCidade = Valor(cabecalho, "CodCidade");
            string cnpj = Valor(cabecalho, "CPFCNPJRemetente");

            Lote lote;
            if (!Lotes.TryGetValue(Valor(cabecalho, "NumeroLote"), out lote) || lote.Cnpj != cnpj)
                return DsfErro(raiz, codCidade, cnpj, "1305", "Lote " + Valor(cabecalho, "NumeroLote") + " não encontrado para o remetente.");

            StringBuilder xml = new StringBuilder();
            xml.Append("<ns1:" + raiz + " xmlns:ns1=\"" + LoteDsf + "\">");
            xml.Append(DsfCabecalho(codCidade, true, lote.NumeroLote, cnpj, lote.Recebimento, lote.Notas.Count));
            xml.Append("<Alertas/><Erros/><ListaNFSe>");
            foreach (Nota nota in lote.Notas)
            {
                xml.Append("<ConsultaNFSe><InscricaoPrestador>").Append(lote.InscricaoMunicipal).Append("</InscricaoPrestador>")
                   .Append("<NumeroNFe>").Append(nota.NumeroNfse).Append("</NumeroNFe><CodigoVerificacao>").Append(nota.CodigoVerificacao).Append("</CodigoVerificacao>")
                   .Append("<SerieRPS>").Append(nota.SerieRps).Append("</SerieRPS><NumeroRPS>").Append(nota.NumeroRps).Append("</NumeroRPS>")
                   .Append("<DataEmissaoRPS>").Append(lote.Recebimento.ToString("yyyy-MM-ddTHH:mm:ss")).Append("</DataEmissaoRPS></ConsultaNFSe>");
            }
            xml.Append("</ListaNFSe></ns1:" + raiz + ">");
            return xml.ToString();
        }
    }
}
