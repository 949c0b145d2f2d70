using System;
using System.Data;
using System.Xml;

namespace RenriRo.Eventos
{
    /// <summary>
    /// Monta o arquivo de um evento: escolhe a classe Rxxxx da versão do leiaute do processo, gera o evento,
    /// assina a tag do processo e devolve o evento pronto para o lote.
    /// </summary>
    public class Arquivo
    {
        public object Montar(DataSet dsDados, ref string idEvento, ProcessosEntidade processo, PriveLin.InfoCertificado oInfoCertificado, ref bool ErroConjuntoChaves, ref bool InterromperProcesso)
        {
            try
            {
                // Remoção de evento enviado: evento de exclusão (R-9000)
                int evento = (processo.Remover_Evento.HasValue && processo.Remover_Evento.Value > 0) ? 9000 : int.Parse(processo.Evento.ToString().Substring(0, 4));
                string versao = processo.Versao_Reinf == "2.01.02" ? "v2_01_02" : "v" + processo.Versao_Reinf.Replace(".", "");

                Type tipo = Type.GetType("RenriRo.Eventos." + versao + ".R" + evento);
                if (tipo == null)
                {
                    throw new Exception("Evento R-" + evento + " não implementado na versão " + processo.Versao_Reinf + " do EFD-Reinf");
                }

                object[] parametros = new object[] { dsDados, idEvento, processo };
                object oReinf = tipo.GetMethod("Gerar").Invoke(Activator.CreateInstance(tipo), parametros);
                idEvento = (string)parametros[1];

                XmlElement xmlEvento = new ManipulaXml().Evento(oReinf, processo, oInfoCertificado, ref ErroConjuntoChaves, ref InterromperProcesso);

                // Cada evento do lote: <evento Id="..."><Reinf>...</Reinf></evento>
                XmlDocument oXml = new XmlDocument();
                XmlElement xmlLote = oXml.CreateElement("evento");
                xmlLote.SetAttribute(processo.Versao_Reinf == "2.01.02" ? "Id" : "id", idEvento);
                xmlLote.AppendChild(oXml.ImportNode(xmlEvento, true));
                oXml.AppendChild(xmlLote);

                return new XmlElement[] { xmlLote };
            }
            catch (Exception ex)
            {
                throw new Exception("[Arquivo.Montar] " + Global.errorMsg(ex));
            }
        }
    }
}
