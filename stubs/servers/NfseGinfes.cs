// Stand-in for the Ginfes v3 NFS-e service (Ginfes cities and Fortaleza, path /ginfes): receives the
// signed lot, answers its protocol, the lot situation and the NFS-e of the lot's RPS, in the v3
// reply messages.
using System;
using System.Text;
using System.Xml;

namespace servers
{
    public partial class NfseServidor
    {
        private const string TiposGinfes = "http://www.ginfes.com.br/tipos_v03.xsd";

        private string ProcessarGinfes(Requisicao requisicao)
        {
            // Operation (arg0 = cabeçalho, arg1 = dados).
            XmlDocument dados = Carregar(requisicao.Parametros[1]);
            // Only three Ginfes v3 operations are answered here; any other name, such as
            // ConsultarNfsePorRpsV3, ConsultarNfseV3 or CancelarNfse, which the real service
            // offers, ends in an exception and so in a SOAP fault.
            switch (requisicao.Operacao)
            {
                case "RecepcionarLoteRpsV3": return GinfesRecepcionar(dados);
                case "ConsultarSituacaoLoteRpsV3": return GinfesSituacao(dados);
                case "ConsultarLoteRpsV3": return GinfesConsultarLote(dados);
                default: throw new InvalidOperationException("Operação desconhecida: " + requisicao.Operacao);
            }
        }

        private static string GinfesErro(string resposta, string codigo, string mensagem, string correcao)
        {
            return "<ns3:" + resposta + " xmlns:ns3=\"http://www.ginfes.com.br/servico_" + NomeServico(resposta) + "_resposta_v03.xsd\" xmlns:ns4=\"" + TiposGinfes + "\">"
                + "<ns3:ListaMensagemRetorno><ns4:MensagemRetorno><ns4:Codigo>" + codigo + "</ns4:Codigo><ns4:Mensagem>" + mensagem
                + "</ns4:Mensagem><ns4:Correcao>" + correcao + "</ns4:Correcao></ns4:MensagemRetorno></ns3:ListaMensagemRetorno></ns3:" + resposta + ">";
        }

        private static string NomeServico(string resposta)
        {
            switch (resposta)
            {
                case "EnviarLoteRpsResposta": return "enviar_lote_rps";
                case "ConsultarSituacaoLoteRpsResposta": return "consultar_situacao_lote_rps";
                default: return "consultar_lote_rps";
            }
        }

        private string GinfesRecepcionar(XmlDocument dados)
        {
            const string resposta = "EnviarLoteRpsResposta";
            // Any document that has a LoteRps element passes this check, whereas Ginfes validates
            // the whole message against its XML Schema before reporting E160.
            if (Elemento(dados, "LoteRps") == null)
                return GinfesErro(resposta, "E160", "Arquivo em desacordo com o XML Schema.", "Envie um EnviarLoteRpsEnvio.");
            if (!AssinaturasValidas(dados))
                return GinfesErro(resposta, "E515", "Erro ao validar assinatura.", "Assine o lote com o certificado do prestador.");

            XmlElement loteRps = Elemento(dados, "LoteRps");
            Lote lote = new Lote
            {
                Protocolo = NovoProtocolo(),
                NumeroLote = Valor(loteRps, "NumeroLote"),
                Cnpj = Valor(loteRps, "Cnpj"),
                InscricaoMunicipal = Valor(loteRps, "InscricaoMunicipal"),
                Recebimento = DateTime.Now
            };
            foreach (XmlElement rps in Elementos(loteRps, "IdentificacaoRps"))
                lote.Notas.Add(NovaNota(Valor(rps, "Numero"), Valor(rps, "Serie")));

            if (lote.Notas.Count.ToString() != Valor(loteRps, "QuantidadeRps"))
                return GinfesErro(resposta, "E69", "Quantidade de RPS incorreta.", "Informe em QuantidadeRps o número de RPS do lote.");

            Lotes[lote.Protocolo] = lote;
            return "<ns3:" + resposta + " xmlns:ns3=\"http://www.ginfes.com.br/servico_enviar_lote_rps_resposta_v03.xsd\">"
                + "<ns3:NumeroLote>" + lote.NumeroLote + "</ns3:NumeroLote>"
                + "<ns3:DataRecebimento>" + lote.Recebimento.ToString("yyyy-MM-ddTHH:mm:ss") + "</ns3:DataRecebimento>"
                + "<ns3:Protocolo>" + lote.Protocolo + "</ns3:Protocolo></ns3:" + resposta + ">";
        }

        private Lote GinfesLoteDoPrestador(XmlDocument dados)
        {
            Lote lote;
            if (!Lotes.TryGetValue(Valor(dados, "Protocolo"), out lote))
                return null;
            // Only the provider that sent the lot may query it.
            return lote.Cnpj == Valor(Elemento(dados, "Prestador"), "Cnpj") ? lote : null;
        }

        private string GinfesSituacao(XmlDocument dados)
        {
            const string resposta = "ConsultarSituacaoLoteRpsResposta";
            Lote lote = GinfesLoteDoPrestador(dados);
            if (lote == null)
                return GinfesErro(resposta, "E86", "Número do protocolo de recebimento do lote inexistente na base de dados.", "Confira o protocolo e o CNPJ do prestador.");

            // The stand-in processes a lot as soon as it arrives: situation 4, processed.
            return "<ns3:" + resposta + " xmlns:ns3=\"http://www.ginfes.com.br/servico_consultar_situacao_lote_rps_resposta_v03.xsd\">"
                + "<ns3:NumeroLote>" + lote.NumeroLote + "</ns3:NumeroLote><ns3:Situacao>4</ns3:Situacao></ns3:" + resposta + ">";
        }

        private string GinfesConsultarLote(XmlDocument dados)
        {
            const string resposta = "ConsultarLoteRpsResposta";
            Lote lote = GinfesLoteDoPrestador(dados);
            if (lote == null)
                return GinfesErro(resposta, "E86", "Número do protocolo de recebimento do lote inexistente na base de dados.", "Confira o protocolo e o CNPJ do prestador.");

            StringBuilder xml = new StringBuilder();
            xml.Append("<ns3:" + resposta + " xmlns:ns3=\"http://www.ginfes.com.br/servico_consultar_lote_rps_resposta_v03.xsd\" xmlns:ns4=\"" + TiposGinfes + "\"><ns3:ListaNfse>");
            foreach (Nota nota in lote.Notas)
            {
                // Each NFS-e carries only its number, verification code, date, RPS and provider
                // CNPJ. A real Ginfes CompNfse also holds the service values, the taker and more.
                xml.Append("<ns3:CompNfse><ns4:Nfse><ns4:InfNfse>");
                xml.Append("<ns4:Numero>").Append(nota.NumeroNfse).Append("</ns4:Numero>");
                xml.Append("<ns4:CodigoVerificacao>").Append(nota.CodigoVerificacao).Append("</ns4:CodigoVerificacao>");
                xml.Append("<ns4:DataEmissao>").Append(lote.Recebimento.ToString("yyyy-MM-ddTHH:mm:ss")).Append("</ns4:DataEmissao>");
                // The RPS type is always 1 here and the issue date is the lot's receipt time, not
                // the type and date sent in the RPS.
                xml.Append("<ns4:IdentificacaoRps><ns4:Numero>").Append(nota.NumeroRps).Append("</ns4:Numero><ns4:Serie>").Append(nota.SerieRps)
                   .Append("</ns4:Serie><ns4:Tipo>1</ns4:Tipo></ns4:IdentificacaoRps>");
                xml.Append("<ns4:PrestadorServico><ns4:IdentificacaoPrestador><ns4:Cnpj>").Append(lote.Cnpj).Append("</ns4:Cnpj></ns4:IdentificacaoPrestador></ns4:PrestadorServico>");
                xml.Append("</ns4:InfNfse></ns4:Nfse></ns3:CompNfse>");
            }
            xml.Append("</ns3:ListaNfse></ns3:" + resposta + ">");
            return xml.ToString();
        }
    }
}
