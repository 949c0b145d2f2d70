/*
 * Builds, stores and transmits the XML batch for one process record, then records the reply and
 * saves the record to the database. Processamento takes one of two paths: it reloads the stored
 * envelope for a resend, or it runs apuração, builds an ID, assembles the event and wraps it with
 * GeraArquivo. It then saves the envelope with GravarArquivoEmDisco and sends it through Enviar or
 * Reenviar into Processar, which retries the transport call. All outcomes are carried in the
 * ProcessosEntidade flags (Tem_Falha, Exception, Erro_Certificado, Erro_WebService, Reenviar) and
 * in ref booleans shared with the caller. Database updates retry once when the error message
 * mentions a deadlock.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml;

namespace RenriRo
{
    /// <summary>
    /// Sending stage of the Comunicacao pipeline; the base constructor receives Etapas.Envio along
    /// with the environment and certificate info.
    /// </summary>
    public class Envio : Comunicacao
    {
        public Envio(Ambiente Ambiente, PriveLin.InfoCertificado oInfoCertificado) : base(Etapas.Envio, Ambiente, oInfoCertificado, false) { }

        /// <summary>
        /// houveFalha is both input and output: when it is already true on entry, no work is done,
        /// and on exit it becomes Tem_Falha || Erro_WebService, so a calling loop can stop after a
        /// communication failure. ErroConjuntoChaves and InterromperProcesso are passed by ref into
        /// event assembly and the send calls.
        /// </summary>
        public void Processamento(ProcessosEntidade processo, ref bool houveFalha, ref bool ErroConjuntoChaves, ref bool InterromperProcesso)
        {
            // Stays true unless the whole try block completes; the finally block saves the record
            // only in that case, because on success the save already happened in
            // GravarArquivoEmDisco's finally.
            bool exceptionPosterior = true;

            // A failure reported by an earlier process in the same run short-circuits this one;
            // the record is only marked, and no database update happens here.
            if (houveFalha)
            {
                Global.GravarLog("Processo ID: " + processo.Id + " - Envio interrompido por falha de comunicação junto aos webServices");
                processo.Tem_Falha = true;

                processo.Apuracao_Data = null;
                // Tem_Falha was just set, so this call leaves Id_Envio and Versao_Reinf untouched.
                AtualizaInformacoesEntidade(processo, null);
                return;
            }
            else
            {
                XmlElement xmlEnvio = null;
                XmlNode xmlRetorno = null;
                string Id = null;
                // Created up front so the finally block can dispose it even on the resend path,
                // which never fills it.
                DataSet dsArquivo = new DataSet();
                object oEvento = null;

                try
                {
                    // A resend needs both Reenviar == true (the nullable must hold true, not just
                    // be non-null) and an existing Id_Envio, the key the envelope was stored
                    // under.
                    if (processo.Reenviar == true && !string.IsNullOrWhiteSpace(processo.Id_Envio))
                    {
                        Global.GravarLog("Processo ID: " + processo.Id + " - Recuperando informações para reenvio");
                        XmlNode xmlReenvio = null;
                        if (Global.ControleArquivos.Armazenamento == ControleArquivos.WebService)
                        {
                            // The storage key is environment, inscription, Envio_Data year, stage
                            // name, "R" plus the first four characters of Evento parsed as int
                            // (leading zeros drop, so "0100…" gives "R100"), operation and
                            // Id_Envio. A null Envio_Data throws here and lands in the catch
                            // below.
                            xmlReenvio = _wsReinf.Retorna_Arquivo((int)processo.Ambiente_Reinf, processo.Contribuinte_Nro_Insc_Arquivo, processo.Envio_Data.Value.Year, Etapas.Envio.ToString("F"), "R" + int.Parse(processo.Evento.ToString().Substring(0, 4)), processo.Operacao.Value, processo.Id_Envio, null, null);
                        }
                        else
                        {
                            xmlReenvio = Global.ControleArquivos.RetornarArquivo((int)processo.Ambiente_Reinf, processo.Contribuinte_Nro_Insc_Arquivo, processo.Envio_Data.Value.Year, Etapas.Envio.ToString("F"), "R" + int.Parse(processo.Evento.ToString().Substring(0, 4)), processo.Operacao.Value, processo.Id_Envio).DocumentElement;
                        }

                        // Importing into a fresh document makes the element the root of its own
                        // XmlDocument, which is the type Processar needs.
                        XmlDocument xmlReenvioAux = new XmlDocument();
                        xmlReenvioAux.AppendChild(xmlReenvioAux.ImportNode(xmlReenvio, true));

                        Id = processo.Id_Envio;

                        Reenviar(xmlReenvioAux, processo, ref xmlRetorno, ref ErroConjuntoChaves, ref InterromperProcesso);

                        // Reenviar is cleared only when the resend raised no failure, certificate
                        // or web-service flag, so a failed resend is retried on the next run.
                        if (!processo.Tem_Falha && !processo.Erro_Certificado && !processo.Erro_WebService)
                        {
                            processo.Reenviar = false;
                        }
                    }
                    else
                    {
                        // The version picked here later decides both the envelope shape in
                        // GeraArquivo and the send method in Processar.
                        processo.Apuracao_Data = DateTime.Now;
                        processo.Versao_Reinf = processo.Ambiente_Reinf == Ambiente.Testes ? Global.verReinfTestes : Global.verReinfProducao;

                        Global.GravarLog("Processo ID: " + processo.Id + " - Apurando informações");
                        dsArquivo = new Processos(Global.CodSistema).Apuracao(processo);
                        // The first table's first row carries the metadata: a non-blank "operacao"
                        // column is required, and char.Parse throws if it holds more than one
                        // character.
                        if (dsArquivo.Tables.Count > 0 && dsArquivo.Tables[0].Rows.Count > 0 && !string.IsNullOrWhiteSpace(dsArquivo.Tables[0].Rows[0]["operacao"].ToString()))
                        {
                            processo.Operacao = char.Parse(dsArquivo.Tables[0].Rows[0]["operacao"].ToString());
                            // A removal request (Remover_Evento > 0) needs the receipt of the
                            // event being removed, read from the same row.
                            if (processo.Remover_Evento.HasValue && processo.Remover_Evento.Value > 0)
                            {
                                if (!string.IsNullOrWhiteSpace(dsArquivo.Tables[0].Rows[0]["remover_evento_recibo"].ToString()))
                                {
                                    processo.Remover_Evento_Recibo = dsArquivo.Tables[0].Rows[0]["remover_evento_recibo"].ToString();
                                }
                                else { throw new Exception("Não foi possível determinar o recibo do evento para exclusão"); }
                            }

                            // The metadata table is dropped so that only the event data tables
                            // reach Montar.
                            dsArquivo.Tables.RemoveAt(0);
                        }
                        else { throw new Exception("Não foi possível determinar a operação do processo"); }

                        DateTime dtAux = DateTime.Now;
                        // Layout: "ID", Tp_Insc, Nro_Insc right-padded with '0' to 14 characters
                        // (PadRight never truncates longer values), a 14-digit yyyyMMddHHmmss
                        // stamp and a 5-digit random number. Example: "12345678" becomes
                        // "12345678000000", and random 42 becomes "00042". With a one-character
                        // Tp_Insc the ID is 36 characters.
                        Id = "ID"
                            + processo.Contribuinte_Tp_Insc
                            + processo.Contribuinte_Nro_Insc.PadRight(14, '0')
                            + dtAux.Year
                            + dtAux.Month.ToString().PadLeft(2, '0')
                            + dtAux.Day.ToString().PadLeft(2, '0')
                            + dtAux.Hour.ToString().PadLeft(2, '0')
                            + dtAux.Minute.ToString().PadLeft(2, '0')
                            + dtAux.Second.ToString().PadLeft(2, '0')
                            + (BaseUtility.NumeroRandom(5)).ToString().PadLeft(5, '0');

                        Global.GravarLog("Processo ID: " + processo.Id + " - Montagem do arquivo do evento");
                        // Id is passed by ref and may be changed by Montar; the value that comes
                        // back is the one used as the storage key and as Id_Envio.
                        oEvento = new Eventos.Arquivo().Montar(dsArquivo, ref Id, processo, _InfoCertificado, ref ErroConjuntoChaves, ref InterromperProcesso);

                        xmlEnvio = GeraArquivo(oEvento, processo);
                        // The envelope is stored before it is transmitted, so a later resend can
                        // reload it by Id_Envio even if the send fails.
                        GravarArquivoEmDisco(processo, xmlEnvio, Etapas.Envio, Id);

                        Enviar(processo, xmlEnvio, ref xmlRetorno, ref ErroConjuntoChaves, ref InterromperProcesso);
                    }

                    // When Processar gave up (Tem_Falha), there is no reply to handle; otherwise a
                    // missing reply is an error.
                    if (!processo.Tem_Falha)
                    {
                        if (xmlRetorno == null)
                        {
                            throw new Exception("Arquivo de retorno do envio não encontrado");
                        }
                        else
                        {
                            // Retorno_Envio reads the reply into the record; the reply is then
                            // stored under the Retorno_Envio stage with the same Id as the
                            // envelope.
                            new Retorno_Envio().AtualizaInformacoesEntidade(processo, xmlRetorno);
                            GravarArquivoEmDisco(processo, xmlRetorno, Etapas.Retorno_Envio, Id);
                        }
                    }

                    exceptionPosterior = false;
                }
                catch (Exception ex)
                {
                    // After a certificate error the Exception fields are left alone, so the
                    // certificate flags stay the recorded cause; the error is still logged.
                    if (!processo.Erro_Certificado)
                    {
                        processo.Exception = true;
                        processo.Exception_Data = DateTime.Now;
                        // Only the text after the last "]" is kept, which strips the bracketed
                        // method prefixes added by each wrapping throw.
                        processo.Exception_Msg = (ex.Message.Contains("]") ? ex.Message.Substring(ex.Message.LastIndexOf("]") + 1) : ex.Message);
                    }

                    string message = "Processo ID: " + processo.Id + " - " + (ex.Message.Contains("]") ? ex.Message.Substring(ex.Message.LastIndexOf("]") + 1) : ex.Message);
                    // Example: "[Envio.Enviar] [Envio.Processar] falha" logs message " falha" with
                    // source "[Envio.Processamento] [Envio.Enviar] [Envio.Processar]".
                    string source = (ex.Message.Contains("]") ? "[Envio.Processamento] " + ex.Message.Substring(0, ex.Message.LastIndexOf("]") + 1) : "[Envio.Processamento]");
                    Global.GravarLog(message, source);
                }
                finally
                {
                    // Only the exception path without Tem_Falha saves here; a communication
                    // failure ends without this save.
                    if (!processo.Tem_Falha && exceptionPosterior)
                    {
                        AtualizaInformacoesEntidade(processo, Id);
                        // Allows at most two attempts: the first deadlock raises the counter to 2
                        // and retries after 500 ms; any later error, or a non-deadlock error, ends
                        // the loop.
                        int qtdTentativa = 1;

                        while (qtdTentativa > 0)
                        {
                            try
                            {
                                Global.GravarLog("Processo ID: " + processo.Id + " - Atualizando informações do processo no banco de dados");
                                new Processos(Global.CodSistema).Atualizacao(processo);
                                break; //Sai do while
                            }
                            catch (Exception ex)
                            {
                                // The extra Length check keeps the full message when "]" is its
                                // last character, so the logged text is never empty.
                                string message = "Processo ID: " + processo.Id + " - " + (ex.Message.Contains("]") && ex.Message.Length > ex.Message.LastIndexOf("]") + 1 ? ex.Message.Substring(ex.Message.LastIndexOf("]") + 1) : ex.Message);
                                string source = (ex.Message.Contains("]") && ex.Message.Length > ex.Message.LastIndexOf("]") + 1 ? "[Envio.Processamento.Finally] " + ex.Message.Substring(0, ex.Message.LastIndexOf("]") + 1) : "[Envio.Processamento.Finally]");
                                //"deadlock" 
                                if (qtdTentativa == 1 && ex.Message.ToLower().Contains("deadlock"))
                                {
                                    Global.GravarLog(message + " Será realizada uma nova tentativa de atualização no banco", source);
                                    qtdTentativa++; System.Threading.Thread.Sleep(500); //Aguarda 0,5 segundos e realiza nova tentativa
                                }
                                else
                                {
                                    Global.GravarLog(message, source);
                                    if (ex.Message.ToLower().Contains("deadlock"))
                                    { processo.Reenviar = true; } //Mensagem sobre deadlock, portanto marcar para reenvio                                

                                    processo.Exception = true;
                                    processo.Exception_Data = DateTime.Now;
                                    // The log prefix is removed, so only the error text is stored
                                    // on the record.
                                    processo.Exception_Msg = message.Replace("Processo ID: " + processo.Id + " - ", "");
                                    break; //Sai do while
                                }
                            }
                        }
                    }

                    dsArquivo.Dispose();
                }
            }

            // Web-service errors count as a run-level failure too, so they also stop later
            // processes.
            houveFalha = processo.Tem_Falha || processo.Erro_WebService;
        }

        /// <summary>
        /// Stores the XML for one stage through the web service or through the local file control,
        /// keyed by the Data_Geracao year. Whether the store succeeds or fails, the finally block
        /// fills the record and saves it to the database. A failure then rethrows with a prefix.
        /// </summary>
        private void GravarArquivoEmDisco(ProcessosEntidade processo, XmlNode oXml, Etapas etapa, string idEnvio)
        {
            try
            {
                Global.GravarLog("Processo ID: " + processo.Id + " - Gravando arquivo Xml de " + (etapa == Etapas.Envio ? "envio" : "retorno do envio") + " em disco");

                if (Global.ControleArquivos.Armazenamento == ControleArquivos.WebService)
                {
                    _wsReinf.Grava_Arquivo((int)processo.Ambiente_Reinf, processo.Contribuinte_Nro_Insc_Arquivo, processo.Data_Geracao.Year, etapa.ToString("F"), "R" + int.Parse(processo.Evento.ToString().Substring(0, 4)), processo.Operacao.Value, idEnvio, oXml, null, null);
                }
                else
                {
                    Global.ControleArquivos.GravarArquivo((int)processo.Ambiente_Reinf, processo.Contribuinte_Nro_Insc_Arquivo, processo.Data_Geracao.Year, etapa.ToString("F"), "R" + int.Parse(processo.Evento.ToString().Substring(0, 4)), processo.Operacao.Value, idEnvio, oXml);
                }
            }
            catch (Exception ex)
            {
                // When every key value was present, the failure is charged to storage or the web
                // service; otherwise the missing input is recorded as an exception.
                if (processo.Ambiente_Reinf.HasValue && !string.IsNullOrWhiteSpace(processo.Contribuinte_Nro_Insc_Arquivo) && processo.Operacao.HasValue && !string.IsNullOrWhiteSpace(idEnvio) && oXml != null)
                {
                    processo.Erro_WebService = true;
                    processo.Erro_WebService_Data = DateTime.Now;
                }
                else
                {
                    processo.Exception = true;
                    processo.Exception_Data = DateTime.Now;
                    processo.Exception_Msg = ex.Message;
                }

                processo.Reenviar = true;
                // For the envelope stage the send identity is cleared, so Processamento's resend
                // test fails next time and the event is rebuilt from apuração instead of reloading
                // a file that was never stored.
                if (etapa == Etapas.Envio)
                {
                    processo.Id_Envio = null;
                    processo.Envio_Data = null;
                    processo.Operacao = null;
                    processo.Certificado_Id = null;
                }

                // The rethrow reaches Processamento's catch, which strips this prefix for the
                // stored message.
                throw new Exception("[Envio.GravarArquivoEmDisco] " + Global.errorMsg(ex));
            }
            finally
            {
                // Copies the fresh Id into a blank Id_Envio before the save, but only when no
                // failure flag is set.
                AtualizaInformacoesEntidade(processo, idEnvio);

                // Same single deadlock retry as in Processamento's finally block, with its own log
                // source.
                int qtdTentativa = 1;

                while (qtdTentativa > 0)
                {
                    try
                    {
                        Global.GravarLog("Processo ID: " + processo.Id + " - Atualizando informações do " + (etapa == Etapas.Envio ? "envio" : "retorno do envio") + " no banco de dados");
                        new Processos(Global.CodSistema).Atualizacao(processo);
                        break; //Sai do while
                    }
                    catch (Exception ex)
                    {
                        string message = "Processo ID: " + processo.Id + " - " + (ex.Message.Contains("]") && ex.Message.Length > ex.Message.LastIndexOf("]") + 1 ? ex.Message.Substring(ex.Message.LastIndexOf("]") + 1) : ex.Message);
                        string source = (ex.Message.Contains("]") && ex.Message.Length > ex.Message.LastIndexOf("]") + 1 ? "[Envio.GravarArquivoEmDisco.Finally] " + ex.Message.Substring(0, ex.Message.LastIndexOf("]") + 1) : "[Envio.GravarArquivoEmDisco.Finally]");

                        //"deadlock"
                        if (qtdTentativa == 1 && ex.Message.ToLower().Contains("deadlock"))
                        {
                            Global.GravarLog(message + " Será realizada uma nova tentativa de atualização no banco", source);
                            qtdTentativa++;
                            System.Threading.Thread.Sleep(500); //Aguarda 0,5 segundos e realiza nova tentativa
                        }
                        else
                        {
                            Global.GravarLog(message, source);
                            if (ex.Message.ToLower().Contains("deadlock"))
                            {
                                processo.Reenviar = true;
                            } //Mensagem sobre deadlock, portanto marcar para reenvio                              

                            processo.Exception = true;
                            processo.Exception_Data = DateTime.Now;
                            processo.Exception_Msg = message.Replace("Processo ID: " + processo.Id + " - ", "");
                            break; //Sai do while
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills only blank fields and only when no failure, exception, certificate or web-service
        /// flag is set, so an existing Id_Envio is never overwritten.
        /// </summary>
        private void AtualizaInformacoesEntidade(ProcessosEntidade processo, string idEnvio)
        {
            try
            {
                //Se não houverem falhas e nem execeções,
                if (!processo.Tem_Falha && !processo.Exception && !processo.Erro_Certificado && !processo.Erro_WebService)
                {
                    if (string.IsNullOrWhiteSpace(processo.Id_Envio))
                    {
                        processo.Id_Envio = idEnvio;
                    }
                    if (string.IsNullOrWhiteSpace(processo.Versao_Reinf))
                    {
                        processo.Versao_Reinf = processo.Ambiente_Reinf == Ambiente.Testes ? Global.verReinfTestes : Global.verReinfProducao;
                    }
                }
            }
            catch (Exception ex) { throw new Exception("[Envio.AtualizaInformacoesEntidade] " + Global.errorMsg(ex)); }
        }

        /// <summary>
        /// Sends an already-built envelope document through the same retry logic as a new send,
        /// adding its own error prefix.
        /// </summary>
        private void Reenviar(XmlDocument xmlReenvio, ProcessosEntidade processo, ref XmlNode xmlRetorno, ref bool ErroConjuntoChaves, ref bool InterromperProcesso)
        {
            try
            {
                Global.GravarLog("Processo ID: " + processo.Id + " - Processando reenvio do arquivo xml");
                Processar(xmlReenvio, processo, ref xmlRetorno, ref ErroConjuntoChaves, ref InterromperProcesso);
            }
            catch (Exception ex) { throw new Exception("[Envio.Reenviar] " + Global.errorMsg(ex)); }
        }

        /// <summary>
        /// Builds the envelope by reflection from the version string, so the class set must exist
        /// in the namespace that the version maps to. Type.GetType with no assembly name searches
        /// only the calling assembly and mscorlib; a null type makes Activator throw, and that
        /// error is wrapped below.
        /// </summary>
        private XmlElement GeraArquivo(dynamic oEvento, ProcessosEntidade processo)
        {
            try
            {
                Global.GravarLog("Processo ID: " + processo.Id + " - Gerando arquivo xml");

                XmlDocument xmlRetorno = null;
                // For "2.01.02" the dots become underscores, giving namespace
                // envioLoteEventos.v2_01_02, whose tree is Reinf → envioLoteEventos →
                // ideContribuinte plus eventos.evento.
                if (processo.Versao_Reinf == "2.01.02")
                {
                    //Cria lote dos eventos
                    dynamic loteEventos = Activator.CreateInstance(Type.GetType("envioLoteEventos.v" + processo.Versao_Reinf.Replace(".", "_") + ".ReinfEnvioLoteEventos"));

                    //Prenche informações do transmissor do lote
                    dynamic ideContribuinte = Activator.CreateInstance(Type.GetType("envioLoteEventos.v" + processo.Versao_Reinf.Replace(".", "_") + ".TIdeContribuinte"));
                    // tpInsc is declared as byte in the v2_01_02 classes, so the runtime binder
                    // must find a conversion from Contribuinte_Tp_Insc's type.
                    ideContribuinte.tpInsc = processo.Contribuinte_Tp_Insc;
                    ideContribuinte.nrInsc = processo.Contribuinte_Nro_Insc;
                    loteEventos.ideContribuinte = ideContribuinte;

                    //Prenche os eventos do lote
                    dynamic eventos = Activator.CreateInstance(Type.GetType("envioLoteEventos.v" + processo.Versao_Reinf.Replace(".", "_") + ".ReinfEnvioLoteEventosEventos"));
                    // In v2_01_02, evento is an XmlElement[], so the object from Montar must be
                    // that array for this dynamic assignment to bind.
                    eventos.evento = oEvento;

                    //Cria a estrutura do arquivo
                    dynamic eventoReinf = Activator.CreateInstance(Type.GetType("envioLoteEventos.v" + processo.Versao_Reinf.Replace(".", "_") + ".Reinf"));
                    loteEventos.eventos = eventos;
                    eventoReinf.envioLoteEventos = loteEventos;

                    xmlRetorno = new ManipulaXml().Envio(eventoReinf);
                }
                else
                {
                    //Crio o lote do evento
                    dynamic loteEventos = Activator.CreateInstance(Type.GetType("envioLoteEventos.v" + processo.Versao_Reinf.Replace(".", "") + ".ReinfLoteEventos"));
                    loteEventos.evento = oEvento;

                    //Crio a estrutura do arquivo
                    dynamic eventoReinf = Activator.CreateInstance(Type.GetType("envioLoteEventos.v" + processo.Versao_Reinf.Replace(".", "") + ".Reinf"));
                    eventoReinf.loteEventos = loteEventos;

                    xmlRetorno = new ManipulaXml().Envio(eventoReinf);
                }

                // The root element is returned; Enviar recovers the whole document through
                // OwnerDocument.
                return xmlRetorno.DocumentElement;
            }
            catch (Exception ex) { throw new Exception("[Envio.GeraArquivo] " + Global.errorMsg(ex)); }
        }

        private void Enviar(ProcessosEntidade processo, XmlElement xmlEnvio, ref XmlNode xmlRetorno, ref bool ErroConjuntoChaves, ref bool InterromperProcesso)
        {
            try
            {
                Global.GravarLog("Processo ID: " + processo.Id + " - Processando envio do arquivo xml");
                // Processar needs the XmlDocument, so the element's OwnerDocument is passed rather
                // than the element itself.
                Processar(xmlEnvio.OwnerDocument, processo, ref xmlRetorno, ref ErroConjuntoChaves, ref InterromperProcesso);
            }
            catch (Exception ex) { throw new Exception("[Envio.Enviar] " + Global.errorMsg(ex)); }
        }

        /// <summary>
        /// Loops until one of three dates is set: Envio_Data (sent), Envio_Data_Falha (gave up) or
        /// Erro_Certificado_Data (certificate key missing). If Erro_Certificado_Data is already set
        /// on entry, no attempt is made and xmlRetorno stays as passed.
        /// </summary>
        private void Processar(XmlDocument xmlArquivo, ProcessosEntidade processo, ref XmlNode xmlRetorno, ref bool ErroConjuntoChaves, ref bool InterromperProcesso)
        {
            try
            {
                #region Processar

                int QtdTentativas = 1;

                DateTime? dtAuxEnvioData = null;
                DateTime? dtAuxEnvioDataFalha = null;

                #region Zerar envio, para iniciar envio zerado, caso tenha ocorrido envio anterior, ultrapassando o limite de tentativas

                // Earlier send dates would satisfy the loop condition at once, so they are set
                // aside for this run and restored afterwards if the run sets none of its own.
                if (processo.Envio_Data.HasValue)
                {
                    dtAuxEnvioData = processo.Envio_Data;
                    processo.Envio_Data = null;
                }

                if (processo.Envio_Data_Falha.HasValue)
                {
                    dtAuxEnvioDataFalha = processo.Envio_Data_Falha;
                    processo.Envio_Data_Falha = null;
                }

                #endregion

                while (!processo.Envio_Data.HasValue && !processo.Envio_Data_Falha.HasValue && !processo.Erro_Certificado_Data.HasValue) //Não deu certo nenhuma vez, deverá fazer tentativas de reenvio
                {
                    try
                    {
                        Global.GravarLog("Processo ID: " + processo.Id + " - " + QtdTentativas + "ª Tentativa de envio ao EFD-Reinf");
                        // The version decides between the asynchronous and the synchronous batch
                        // call of the base class.
                        if (processo.Versao_Reinf == "2.01.02")
                        {
                            xmlRetorno = EnviarLoteAssincrono(processo, xmlArquivo, ref ErroConjuntoChaves, ref InterromperProcesso);
                        }
                        else
                        {
                            xmlRetorno = EnviarLote(processo, xmlArquivo, ref ErroConjuntoChaves, ref InterromperProcesso);
                        }
                        Global.GravarLog("Processo ID: " + processo.Id + " - Enviado ao EFD-Reinf");
                        processo.Envio_Data = DateTime.Now;
                    }
                    catch (Exception ex)
                    {
                        // Only errors whose text carries the "[Comunicacao." prefix count as
                        // transport problems worth retrying; any other error aborts the loop by
                        // rethrowing.
                        if (ex.Message.Contains("[Comunicacao."))
                        {
                            // The send call sets ErroConjuntoChaves when the certificate key is
                            // missing; setting Erro_Certificado_Data then ends the loop.
                            if (ErroConjuntoChaves)
                            {
                                Global.GravarLog("Processo ID: " + processo.Id + " - Chave do certificado digital não existe");
                                processo.Erro_Certificado = true;
                                processo.Erro_Certificado_Data = DateTime.Now;
                            }
                            else if (QtdTentativas >= 3 || ex.Message.Contains(" fora do ar ") || ex.Message.Contains("content type of  text/html;") || ex.Message.Contains("period of time,") || ex.Message.Contains("SSL/TLS") || ex.Message.Contains("Não foi possível enviar o processo para o ambiente de produção do EFD-Reinf."))
                            {
                                if (QtdTentativas >= 3)
                                {
                                    Global.GravarLog("Processo ID: " + processo.Id + " - Falha de comunicação no envio ao EFD-Reinf");
                                }
                                // During a resend the stored envelope's identity is kept so a
                                // later run can retry it; a fresh send forgets it.
                                if (!processo.Reenviar.HasValue || !processo.Reenviar.Value)
                                {
                                    processo.Id_Envio = null;
                                    processo.Envio_Data = null;
                                }
                                processo.Tem_Falha = true;
                                // Setting Envio_Data_Falha is what ends the loop in this branch;
                                // Data_Limite gets the same moment.
                                processo.Envio_Data_Falha = DateTime.Now;
                                processo.Data_Limite = DateTime.Now;
                            }
                            else
                            {
                                Global.GravarLog("Processo ID: " + processo.Id + " - Falha de comunicação no envio ao EFD-Reinf.  Aguardando para realizar nova envio");
                                QtdTentativas++;

                                System.Threading.Thread.Sleep(10000);//10 segundos
                            }
                        }
                        else
                        {
                            if (!processo.Reenviar.HasValue || !processo.Reenviar.Value)
                            {
                                processo.Id_Envio = null;
                                processo.Envio_Data = null;
                            }
                            // Clearing the identity before rethrowing makes the next run rebuild
                            // the event instead of resending it.
                            throw new Exception("[Envio.Comunicacao] " + Global.errorMsg(ex));
                        }
                    }
                }

                #region Caso a comunicação tenha obtido êxito, retomar os dados anteriores, para evitar gerar dados para o próximo envio, considerando um envio que não obteve sucesso devido o limite de tentativas.

                // A successful run keeps its new Envio_Data; a run that failed gets back the
                // Envio_Data and Envio_Data_Falha it started with.
                if (!processo.Envio_Data.HasValue)
                {
                    processo.Envio_Data = dtAuxEnvioData;
                }
                if (!processo.Envio_Data_Falha.HasValue)
                {
                    processo.Envio_Data_Falha = dtAuxEnvioDataFalha;
                }

                #endregion
                #endregion
            }
            catch (Exception ex) { throw new Exception("[Envio.Processar] " + Global.errorMsg(ex)); }
        }
    }
}
