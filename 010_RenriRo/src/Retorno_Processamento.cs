/*
 * Checks on the processing of an already accepted EFD-Reinf submission and keeps the outcome on
 * the process entity. Consulta is the entry point. It calls RealizaConsulta to fetch the return
 * XML and hands that XML to AtualizaInformacoesEntidade. A pending-processing response ends the
 * attempt without counting as a communication failure. RealizaConsulta picks the query call by
 * Reinf version and stores the returned XML either through the web service or through
 * ControleArquivos. The entity changes are written to the database in Consulta's finally block,
 * with one retry when a deadlock occurs.
 */
using System;
using System.Xml;
using System.Data.SqlClient;
using System.Threading;
using Microsoft.SqlServer;
using Microsoft.SqlServer.Server;
using System.Linq;
using RenriRo;
using PriveLin;

namespace RenriRo
{
    public partial class Retorno_Processamento : Comunicacao
    {
       /// <summary>
       /// Passes Etapas.Consulta to the base class, so this instance runs as the query stage with
       /// the given environment and certificate.
       /// </summary>
       public Retorno_Processamento(Ambiente Ambiente, InfoCertificado oInfoCertificado)
            : base(Etapas.Consulta, Ambiente, oInfoCertificado, false)
        { }

        #region "Métodos"
        /// <summary>
        /// The three ref flags are shared with the caller. houveFalha is read on entry and
        /// recomputed before leaving. ErroConjuntoChaves and InterromperProcesso are passed through
        /// to the query calls.
        /// </summary>
        public void Consulta(ProcessosEntidade processo, ref bool houveFalha, ref bool ErroConjuntoChaves, ref bool InterromperProcesso)
        {
            ManipulaXml oManipulaXml = null;
            // Set only when a pending-processing response ends the loop, so that case does not
            // raise houveFalha.
            bool primeiraConsulta = false;
            try
            {
                oManipulaXml = new ManipulaXml();

                // A failure already reported on entry skips the query and marks the process as
                // failed. Because Tem_Falha is then true, the finally block also skips the
                // database update.
                if (houveFalha)
                {
                    Global.GravarLog("Processo ID: " + processo.Id + " - Consulta interrompida por falha de comunicação junto aos webServices");
                    processo.Tem_Falha = true;
                }
                else if (processo.Retorno_Envio_Aceito != null)
                {
                    // Retorno_Envio_Aceito is a nullable flag. When it is null or false, nothing
                    // is queried and only houveFalha is recomputed.
                    if (processo.Retorno_Envio_Aceito == true)
                    {
                        Global.GravarLog("Processo ID: " + processo.Id + " - Tentativa de consulta de processamento pelo EFD-Reinf");

                        // antes de tentar a consulta, aguarda 2 segundos para evitar erro de timeout 
                        // quando ocorrer a consulta diretamente nesta rotina
                        if (processo.Somente_Consulta == false)
                        {
                            System.Threading.Thread.Sleep(2000);
                        }

                        // reseta o indicador da consulta (caso tenha vindo diretamente do 
                        // processo redespacho consulta)
                        processo.Somente_Consulta = false;

                        XmlNode resultado = null;
                        resultado = RealizaConsulta(processo, ref ErroConjuntoChaves, ref InterromperProcesso);

                        int tentativa = 3;
                        // The loop ends only when one of these three dates is set, when a break
                        // runs, or when an exception escapes. RealizaConsulta sets
                        // Processamento_Data_Falha or Erro_Certificado_Data on its own failure
                        // paths.
                        while ((processo.Processamento_Data == null) &&
                               (processo.Processamento_Data_Falha == null) &&
                               (processo.Erro_Certificado_Data == null))
                        {
                            try
                            {
                                // resultado is passed by ref, so a new query result assigned below
                                // is what the next pass parses.
                                AtualizaInformacoesEntidade(oManipulaXml, processo, ref resultado);
                            }
                            catch (Exception ex)
                            {
                                if (ex.Message.ToLower().Contains("aguardando.processamento"))
                                {
                                    // tentativa starts at 3, so the first
                                    // "aguardando.processamento" message already meets this limit.
                                    // The process is then flagged Tem_Falha with primeiraConsulta
                                    // set, and the loop stops.
                                    if (tentativa >= 3)
                                    {
                                        Global.GravarLog("Processo ID: " + processo.Id + " - Processamento pendente no EFD-Reinf");
                                        processo.Tem_Falha = true;
                                        primeiraConsulta = true;
                                        break;  
                                    }
                                    Global.GravarLog("Processo ID: " + processo.Id + " - Processamento pendente no EFD-Reinf.  Aguardando para realizar nova consulta");
                                    tentativa = tentativa + 1;
                                    System.Threading.Thread.Sleep(8000);
                                    Global.GravarLog("Processo ID: " + processo.Id + " - Nova tentativa de consulta de processamento pelo EFD-Reinf");
                                    // An exception thrown by this query leaves the catch block and
                                    // reaches the outer catch of Consulta.
                                    resultado = RealizaConsulta(processo, ref ErroConjuntoChaves, ref InterromperProcesso);
                                }
                                else
                                {
                                    // repassa a exceção para a rotina superior
                                    throw new Exception(Global.errorMsg(ex));
                                }
                            }
                        }
                    }
                }

                // For example, a pending response gives Tem_Falha true and primeiraConsulta true,
                // so houveFalha stays false unless Erro_WebService is set. A communication failure
                // from RealizaConsulta gives Tem_Falha true and primeiraConsulta false, so
                // houveFalha becomes true.
                houveFalha = ((processo.Tem_Falha == true) && (primeiraConsulta == false))
                             ||
                             processo.Erro_WebService;
            }
            catch (Exception ex)
            {
                // A certificate error is already recorded by its own flags, so the generic
                // exception fields are left untouched.
                if (processo.Erro_Certificado == false)
                {
                    processo.Exception = true;
                    processo.Exception_Data = DateTime.Now;
                    // Keeps only the text after the last "]", which drops the bracketed layer
                    // tags. For "[A] [B] texto" this stores " texto".
                    processo.Exception_Msg = (((ex.Message.Contains("]")) ? ex.Message.Substring(ex.Message.LastIndexOf("]") + 1) : ex.Message));
                }

                // Unlike the line above, this also checks that text follows the last "]". If the
                // message ends in "]", the whole message is logged.
                string log = "Processo ID: " + processo.Id + " - " + (((ex.Message.Contains("]")) && (ex.Message.Length > ex.Message.LastIndexOf("]") + 1)) ? ex.Message.Substring(ex.Message.LastIndexOf("]") + 1) : ex.Message);
                // The removed bracket prefix is appended to this method's own tag. For "[A] [B]
                // texto" the layer becomes "[Retorno_Processamento.Consulta] [A] [B]".
                string camada = ((ex.Message.Contains("]")) && (ex.Message.Length > ex.Message.LastIndexOf("]") + 1)) ? "[Retorno_Processamento.Consulta] " + ex.Message.Substring(0, ex.Message.LastIndexOf("]") + 1) : "[Retorno_Processamento.Consulta]";
                Global.GravarLog(log, camada);
            }
            finally
            {
                // This block runs after the catch as well, so a process flagged by an exception is
                // still saved as long as Tem_Falha is false.
                oManipulaXml = null;

                // salva alterações em banco de dados
                if (processo.Tem_Falha == false)
                {
                    if (processo.Retorno_Envio_Aceito != null)
                    {
                        if (processo.Retorno_Envio_Aceito == true)
                        {
                            // Allows at most two update attempts. The second is made only when the
                            // first fails with a deadlock message.
                            int tentativa = 1;
                            while (tentativa > 0)
                            {
                                try
                                {
                                    Global.GravarLog("Processo ID: " + processo.Id + " - Atualizando informações do retorno de processamento no banco de dados");
                                    // A new Processos instance is created on each attempt, and the
                                    // loop breaks as soon as Atualizacao returns.
                                    Processos processos = new Processos(Global.CodSistema);
                                    processos.Atualizacao(processo);
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    // antes de setar a mensagem de Exception, verifica se é um erro de deadlock
                                    // pois isto deve gerar apenas nova tentativa (realiza 2 vezes; 
                                    // persistindo o erro, registra a falha)
                                    string log = "Processo ID: " + processo.Id + " - " + (((ex.Message.Contains("]")) && (ex.Message.Length > ex.Message.LastIndexOf("]") + 1)) ? ex.Message.Substring(ex.Message.LastIndexOf("]") + 1) : ex.Message);
                                    string camada = ((ex.Message.Contains("]")) && (ex.Message.Length > ex.Message.LastIndexOf("]") + 1)) ? "[Retorno_Processamento.Consulta.Finally] " + ex.Message.Substring(0, ex.Message.LastIndexOf("]") + 1) : "[Retorno_Processamento.Consulta.Finally]";
                                    // Only the first failure may retry. A deadlock on the second
                                    // attempt falls to the else branch.
                                    if(tentativa == 1 && ex.Message.ToLower().Contains("deadlock"))
                                    {
                                        Global.GravarLog(log + " Será realizada uma nova tentativa de atualização no banco", camada);
                                        tentativa++;
                                        System.Threading.Thread.Sleep(500);
                                    }
                                    else
                                    {
                                        Global.GravarLog(log, camada);
                                        if (ex.Message.ToLower().Contains("deadlock"))
                                        {
                                            // A persistent deadlock sets Somente_Consulta, so a
                                            // later run can repeat just the query. The exception
                                            // fields are filled as for any other failure.
                                            processo.Somente_Consulta = true;
                                        }
                                        processo.Exception = true;
                                        processo.Exception_Data = DateTime.Now;
                                        // Stores the log text without the "Processo ID" prefix, so
                                        // the saved message holds only the error text.
                                        processo.Exception_Msg = log.Replace("Processo ID: " + processo.Id + " - ", "");
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the return-processing XML, or null when the loop ends because a failure or
        /// certificate date was set. Once an XML is obtained, it is stored before being returned.
        /// </summary>
        public XmlNode RealizaConsulta(ProcessosEntidade processo, ref bool ErroConjuntoChaves, ref bool InterromperProcesso)
        {
            // Starting at 3 means the first communication failure without a key error already
            // reaches the limit check below. The 20-second wait branch runs only when tentativa is
            // below 3.
            int tentativa = 3;
            XmlNode resultado = null;
            try
            {
                // Loops until a result arrives or one of the failure paths below sets
                // Processamento_Data_Falha or Erro_Certificado_Data.
                while ((resultado == null) &&
                       (processo.Processamento_Data_Falha == null) &&
                       (processo.Erro_Certificado_Data == null))
                {
                    try
                    {
                        Global.GravarLog("Processo ID: " + processo.Id + " - " + tentativa + "ª Tentativa de consulta ao EFD-Reinf");
                        // versao anterior
                        if (processo.Versao_Reinf == "2.01.02")
                        {
                            // Processes on Reinf version "2.01.02" use the asynchronous event
                            // query. Every other version uses ConsultarFechamento.
                            resultado = ConsultarEventoAssincrono(processo, ref ErroConjuntoChaves, ref InterromperProcesso);
                        }
                        else
                        {
                            resultado = ConsultarFechamento(processo, ref ErroConjuntoChaves, ref InterromperProcesso);
                        }
                        Global.GravarLog("Processo ID: " + processo.Id + " - Consultado junto ao EFD-Reinf");
                    }
                    catch (Exception exWebService)
                    {
                        // se houver msg "[Comunicacao.", era uma falha de webService;
                        // se ainda dentro do número de tentativas, tenta consultar novamente
                        // daqui alguns segundos
                        if (exWebService.Message.Contains("[Comunicacao."))
                        {
                            // ErroConjuntoChaves is set by the query call through its ref
                            // argument. Recording Erro_Certificado_Data ends the loop with a null
                            // result.
                            if (ErroConjuntoChaves)
                            {
                                Global.GravarLog("Processo ID: " + processo.Id + " - Chave do certificado digital não existe");
                                processo.Erro_Certificado = true;
                                processo.Erro_Certificado_Data = DateTime.Now;
                            }
                            else if ((tentativa >= 3) ||
                                (exWebService.Message.Contains(" fora do ar ") == true) ||
                                (exWebService.Message.Contains("content type of  text/html;") == true) ||
                                (exWebService.Message.Contains("period of time,") == true) ||
                                (exWebService.Message.Contains("SSL/TLS") == true))
                            {
                                // When the limit alone caused the stop, a generic message is
                                // logged. When one of the known messages matched, the raw
                                // exception text is logged.
                                if (tentativa >= 3 &&
                                    (exWebService.Message.Contains(" fora do ar ") == false) &&
                                    (exWebService.Message.Contains("content type of  text/html;") == false) &&
                                    (exWebService.Message.Contains("period of time,") == false) &&
                                    (exWebService.Message.Contains("SSL/TLS") == false))
                                {
                                    Global.GravarLog("Processo ID: " + processo.Id + " - Falha de comunicação na consulta do processo no EFD-Reinf");
                                }
                                else
                                {
                                    Global.GravarLog(exWebService.Message);
                                }
                                // Sets Processamento_Data_Falha, which ends the loop.
                                // Somente_Consulta marks the process for a later query-only run.
                                processo.Somente_Consulta = true;
                                processo.Tem_Falha = true;
                                processo.Processamento_Data_Falha = DateTime.Now;
                                processo.Data_Limite = DateTime.Now;// garante que terá condição de consultar
                            }
                            else
                            {
                                tentativa++;
                                System.Threading.Thread.Sleep(20000);
                            }
                        }
                        else
                        {
                            // repassa a exceção para a rotina superior
                            throw new Exception("[Retorno_Processamento.Comunicacao] " + Global.errorMsg(exWebService));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Adds this method's tag in front of the message, building the bracketed prefix
                // that Consulta later splits at the last "]".
                throw new Exception("[Retorno_Processamento.RealizaConsulta] " + Global.errorMsg(ex));
            }

            if (resultado != null)
            {
                try
                {
                    // grava o Xml em disco
                    // ou atualiza em banco o xml em arrray de bytes
                    Global.GravarLog("Processo ID: " + processo.Id + " - Gravando arquivo Xml de retorno de processamento em disco");

                    // The storage mode decides whether the XML goes to the web service or to
                    // ControleArquivos. Both receive the same key values: environment,
                    // inscription, the current year, the stage name from ToString("F"), "R" plus
                    // the event code (for example "R2010"), the operation and the submission id.
                    if (Global.ControleArquivos.Armazenamento == ControleArquivos.WebService)
                    {
                        _wsReinf.Grava_Arquivo((int)processo.Ambiente_Reinf,
                                            processo.Contribuinte_Nro_Insc_Arquivo,
                                            DateTime.Now.Year,
                                            Etapas.Retorno_Processamento.ToString("F"),
                                            "R" + processo.Evento,
                                            processo.Operacao.Value,
                                            processo.Id_Envio,
                                            resultado, null, null);
                    }
                    else
                    {
                        Global.ControleArquivos.GravarArquivo((int)processo.Ambiente_Reinf,
                                processo.Contribuinte_Nro_Insc_Arquivo,
                                DateTime.Now.Year,
                                Etapas.Retorno_Processamento.ToString("F"),
                                "R" + processo.Evento,
                                processo.Operacao.Value,
                                processo.Id_Envio,
                                resultado);
                    }
                }
                catch (Exception ex)
                {
                    // Erro_WebService is set only when every key value used to name the file is
                    // present. A save failure with complete data is then treated as a web service
                    // problem rather than a process error.
                    if ((processo.Ambiente_Reinf != null) && !string.IsNullOrWhiteSpace(processo.Contribuinte_Nro_Insc_Arquivo))
                    {
                        // como a gravação de arquivo é externa à consulta, marca a falha
                        // como erro de webService para não gerar falso erro para o processo.
                        if ((processo.Operacao != null) && !string.IsNullOrWhiteSpace(processo.Id_Envio) && (resultado != null))
                        {
                            processo.Erro_WebService = true;
                            processo.Erro_WebService_Data = DateTime.Now;
                        }
                    }

                    // With a known operation, the process is kept for a later query-only run.
                    // Without one, the file can never be named, so an exception is recorded on the
                    // process instead.
                    if (processo.Operacao != null)
                    {
                        processo.Somente_Consulta = true;
                    }
                    else
                    {
                        processo.Exception = true;
                        processo.Exception_Data = DateTime.Now;
                        processo.Exception_Msg = "Não foi possível determinar a operação do processo";
                    }
                    // The rethrow means Consulta never parses an XML that could not be stored.
                    throw new Exception("[Retorno_Processamento.RealizaConsulta.GravarArquivoEmDisco] " + Global.errorMsg(ex));
                }
            }
            // Reached with null when the loop ended on a failure or certificate date. In that case
            // no file is written.
            return resultado;
        }
        #endregion
    }

}
