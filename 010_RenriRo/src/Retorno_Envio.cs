using System;
using System.Linq;
using System.Xml;

namespace RenriRo
{
    public class Retorno_Envio
    {
        /// <summary>
        /// Reads the send reply by plain text search on InnerXml rather than XML parsing. The tags
        /// must appear without namespace prefixes or attributes, and any exception sets
        /// processo.Exception before rethrowing.
        /// </summary>
        public void AtualizaInformacoesEntidade(ProcessosEntidade processo, XmlNode xmlRetorno)
        {
            try
            {
                if (processo.Versao_Reinf == "2.01.02")
                {
                    #region Layout 2.01.02
                    processo.Retorno_Envio_Data = DateTime.Now;
                    // In layout 2.01.02, cdResposta 1 alone means accepted; the protocol is kept
                    // for the later status query.
                    processo.Retorno_Envio_Aceito = xmlRetorno.InnerXml.Contains("<cdResposta>1</cdResposta>");
                    if (processo.Retorno_Envio_Aceito.Value == true)
                    {
                        if (xmlRetorno.InnerXml.Contains("<protocoloEnvio>"))
                        {
                            processo.Protocolo = "";
                            // 16 is the length of "<protocoloEnvio>". For
                            // "<protocoloEnvio>ABC</protocoloEnvio>" the start is 16 and the
                            // length is 3. A missing closing tag gives a negative length, which
                            // throws.
                            int iniproto = xmlRetorno.InnerXml.IndexOf("<protocoloEnvio>") + 16;
                            int lenproto = xmlRetorno.InnerXml.IndexOf("</protocoloEnvio>") - iniproto;
                            processo.Protocolo = xmlRetorno.InnerXml.Substring(iniproto, lenproto);
                        }
                    }
                    #endregion
                }
                else
                {
                    #region Layout Anterior ao 2.01.02
                    processo.Retorno_Envio_Data = DateTime.Now;
                    // Older layouts accept cdRetorno 0 or 2.
                    processo.Retorno_Envio_Aceito = xmlRetorno.InnerXml.Contains("<cdRetorno>0</cdRetorno>") || xmlRetorno.InnerXml.Contains("<cdRetorno>2</cdRetorno>");
                    if (processo.Retorno_Envio_Aceito.Value == true)
                    {
                        // For a test-base contributor removal, acceptance alone completes the
                        // processing.
                        if (processo.Remover_Contribuinte_Base_Teste.HasValue && processo.Remover_Contribuinte_Base_Teste.Value == true)
                        {
                            processo.Processamento_Sincronizado = true;
                            processo.Processamento_Data = DateTime.Now;
                        }
                        //Nos casos de alterações e exclusões de eventos não periódicos (2060,2098 e 2099), o retorno "recebe número de protocolo de entrega" será disponibilizado,
                        //para consulta posterior, apenas nesse caso específico. A consulta será realizada nos casos em que o retorno da transmissão seja "2.221 - Base de dados não recebida".
                        //O objetivo da consulta é aguardar se o Governo terminará o processamento, servindo o número de protocolo informado nos eventos como identificador único do pedido/processamento da consulta.
                        if (xmlRetorno.InnerXml.Contains("<nrProtEntr>"))
                        {
                            processo.Protocolo = "";
                            // 12 is the length of "<nrProtEntr>"; a protocol takes precedence over
                            // a receipt, which is then ignored.
                            int iniproto = xmlRetorno.InnerXml.IndexOf("<nrProtEntr>") + 12;
                            int lenproto = xmlRetorno.InnerXml.IndexOf("</nrProtEntr>") - iniproto;
                            processo.Protocolo = xmlRetorno.InnerXml.Substring(iniproto, lenproto);
                        }
                        else if (xmlRetorno.InnerXml.Contains("<nrRecArqBase>"))
                        {
                            processo.Recibo = "";
                            // 14 is the length of "<nrRecArqBase>"; a receipt means processing is
                            // complete, so the process is marked synchronised.
                            int inirecibo = xmlRetorno.InnerXml.IndexOf("<nrRecArqBase>") + 14;
                            int lenrecibo = xmlRetorno.InnerXml.IndexOf("</nrRecArqBase>") - inirecibo;
                            processo.Recibo = xmlRetorno.InnerXml.Substring(inirecibo, lenrecibo);
                            processo.Processamento_Sincronizado = true;
                            processo.Processamento_Data = DateTime.Now;
                        }
                    }
                    #endregion
                }
            }
            catch (Exception e)
            {
                processo.Exception = true;

                throw new Exception("[Retorno_Envio.AtualizaInformacoesEntidade] " + Global.errorMsg(e));
            }
        }
    }
}
