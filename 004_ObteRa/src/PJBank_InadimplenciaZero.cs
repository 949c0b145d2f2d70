/*
 * Handles PJBank guarantor notifications for a condominium by reading the JSON field tipo, then
 * activating or deactivating the guarantor through a stored procedure. Activation parses the unit
 * list into a table, saves it through ListaSelecao to get a key, parses two optional dates and
 * passes everything to AtivaIZ. Deactivation passes only the credential and operation to
 * DesativaIZ. Every path ends in RetornaXML, which wraps a status code, an operation code and a
 * JSON message in an IZ element.
 */
using DALTelmerix;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Web.Services;
using System.Xml;

public class PJBank_InadimplenciaZero
    {
    public PJBank_InadimplenciaZero()
        {
            
        }
        //Métodos
        public XmlDocument WS_InadimpenciaZero(string json, int condominio, ref string metodo)
        {
           
                // Parsing happens outside any try, so malformed JSON propagates to the caller
                // instead of becoming a status 300 response.
                dynamic breeds = Newtonsoft.Json.Linq.JObject.Parse(json);
                // The plain and the _bpo variants take the same path, and the raw tipo is later
                // passed to the procedure as @p_Operacao.
                if ((breeds.tipo == "ativacao_garantidora_bpo") ||
                (breeds.tipo == "ativacao_garantidora"))
            {
                    metodo = "Ativação Inadimplência Zero";
                    return Ativacao_Garantidora(json, condominio);
                }
                else if ((breeds.tipo == "desativacao_garantidora_bpo") ||
                    (breeds.tipo == "desativacao_garantidora"))
            {
                    metodo = "Desativação Inadimplencia Zero";
                    return Desativacao_Garantidora(json, condominio);
                }
            else { 
                    metodo = "Método não encontrado";
                    return RetornaXML("300","0", "Método não encontrado!"); 
            }
        }


        /// <summary>
        /// 2. Cadastro de Unidades Ativas da Garantidora PJBank
        /// </summary>
        private XmlDocument Ativacao_Garantidora(string json, int condominio)
        {
            try
            {
                // The whole JSON is deserialized again, this time into the typed activation model.
                ObteRa.InadimplenciaZero_MODEL.InadimplenciaZero_MODEL.Ativacao_Garantidora kk = Newtonsoft.Json.JsonConvert.DeserializeObject<ObteRa.InadimplenciaZero_MODEL.InadimplenciaZero_MODEL.Ativacao_Garantidora>(json);

                // Column order must match the argument order in Rows.Add below.
                DataTable Dt_Lista = new DataTable();
                Dt_Lista.Columns.Add("condominio", typeof(int));
                Dt_Lista.Columns.Add("bloco", typeof(string));
                Dt_Lista.Columns.Add("unidade", typeof(string));

                // A null insolventes list or a null bloco or unidade throws here and becomes a
                // status 300 response. An empty list still saves a table with no rows.
                foreach (ObteRa.InadimplenciaZero_MODEL.InadimplenciaZero_MODEL.Insolventes keyValuePair in kk.insolventes)
                {
                    Dt_Lista.Rows.Add(condominio, keyValuePair.bloco.Trim(), keyValuePair.unidade.Trim());
                }

                ListaSelecao ltw = new ListaSelecao();
                // The int returned by Gravar is what the procedure receives as @p_Chave to find
                // these rows.
                int chave = ltw.Gravar(Dt_Lista);
                string operacao = kk.tipo;
                string credencial = kk.credencial;
                decimal tarifaGarantidora = kk.tarifa_garantidora;
                DateTime? dataAtivacao = null;
                DateTime? dataVencimentoPrimeiraOP = null;

                // Null or empty dates stay null and are passed to the procedure as such.
                if (kk.data_ativacao != "" && kk.data_ativacao != null)
                {
                    // The month comes first, so a day-first value with a day above 12 fails with a
                    // FormatException and is returned as status 300.
                    dataAtivacao = DateTime.ParseExact(kk.data_ativacao, @"MM/dd/yyyy", CultureInfo.InvariantCulture);
                }

                if (kk.data_vencimento_primeira_operacao != "" && kk.data_vencimento_primeira_operacao != null)
                {
                    dataVencimentoPrimeiraOP = DateTime.ParseExact(kk.data_vencimento_primeira_operacao, @"MM/dd/yyyy", CultureInfo.InvariantCulture);
                }


                AtivaIZ(condominio, chave, operacao, credencial, tarifaGarantidora, dataAtivacao, dataVencimentoPrimeiraOP);
                return RetornaXML("200","1" ,"Conta ativada com sucesso!");
            }
            catch (Exception ex)
            {
                // Messages from AtivaIZ arrive prefixed with [AtivaIZ], so the response shows
                // which step failed.
                return RetornaXML("300", "1", ex.Message); ;
            }
        }

        /// <summary>
        /// 3. Descadastro de Unidades Ativas da Garantidora PJBank
        /// </summary>
        private XmlDocument Desativacao_Garantidora(string json, int condominio)
        {
            string credencial = "";
            string operacao = "";

            try
            {

                // Only credencial and tipo are read from the deactivation payload. The condominium
                // comes from the caller.
                ObteRa.InadimplenciaZero_MODEL.InadimplenciaZero_MODEL.Desativacao_Garantidora kk = Newtonsoft.Json.JsonConvert.DeserializeObject<ObteRa.InadimplenciaZero_MODEL.InadimplenciaZero_MODEL.Desativacao_Garantidora>(json);

                credencial = kk.credencial;
                operacao = kk.tipo;

                DesativaIZ(condominio, credencial, operacao);
                return RetornaXML("200","2","Conta desativada com sucesso!");
            }
            catch (Exception ex2)
            {
                // Failures use operation code 2, so the caller can tell them apart from activation
                // errors.
                return RetornaXML("300", "2", ex2.Message);
            }
        }

        /// <summary>
        /// Retorno do Post das Operações PJBank
        /// </summary>
        private XmlDocument RetornaXML(string status, string tipo_operacao, string msg)
        {

            // The msg element holds this indented JSON rather than plain text. Null fields are
            // omitted, so a null msg serializes with only status.
            string jsone = Newtonsoft.Json.JsonConvert.SerializeObject(new ObteRa.InadimplenciaZero_MODEL.InadimplenciaZero_MODEL.Msg_Retorno()
            {
                status = status,
                msg = msg
            }, Newtonsoft.Json.Formatting.Indented, new Newtonsoft.Json.JsonSerializerSettings
            {
                NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore
            });

            // For example, RetornaXML("200","2","Conta desativada com sucesso!") yields an IZ
            // element with status 200, tipo_operacao 2 and msg holding JSON with both status and
            // text.
            XmlDocument Doc_XML = new XmlDocument();
            //Escrevendo no XML
            XmlElement xmlel = Doc_XML.CreateElement("IZ");
            Doc_XML.AppendChild(xmlel);

            //<status>
            XmlElement status1 = Doc_XML.CreateElement("status");
            status1.InnerText = status;
            xmlel.AppendChild(status1);

            //<tipo_operacao>
            XmlElement topico1 = Doc_XML.CreateElement("tipo_operacao");
            topico1.InnerText = tipo_operacao;
            xmlel.AppendChild(topico1);

            XmlElement msg2 = Doc_XML.CreateElement("msg");
            // InnerText escapes any markup characters in the JSON, so the message cannot break the
            // XML structure.
            msg2.InnerText = jsone;
            xmlel.AppendChild(msg2);

            return Doc_XML;
        }

        /// <summary>
        /// Ativa a garantidora para as unidades gravadas na lista
        /// </summary>
        private void AtivaIZ(int condominio, int chave, string operacao, string credencial, decimal tarifaGarantidora, DateTime? dataAtivacao, DateTime? dataVencimentoPrimeiraOP)
        {
            csDALTelmerix dal = new csDALTelmerix();
            // Activation and deactivation share this procedure. They differ in @p_Operacao and in
            // which parameters are sent.
            DbCommand cmd = dal.Cria_Comando("CNDSP_INADIMPLENCIAZERO_GARANTIDORA_WS");

            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            // The value is in seconds, allowing a long run over many units.
            cmd.CommandTimeout = 360;

            DbParameter[] pars = new DbParameter[7];

            pars[0] = dal.Cria_Parametro("@p_Condominio");
            pars[1] = dal.Cria_Parametro("@p_Chave");
            pars[2] = dal.Cria_Parametro("@p_Operacao");
            pars[3] = dal.Cria_Parametro("@p_Credencial");
            pars[4] = dal.Cria_Parametro("@p_TarifaGarantidora");
            pars[5] = dal.Cria_Parametro("@p_DataAtivacao");
            pars[6] = dal.Cria_Parametro("@p_DataVencimentoPrimeiraOP");
            // All seven parameters are marked nullable because both dates may be null.
            for (int i = 0; i < pars.Length; i++)
                pars[i].IsNullable = true;

            pars[0].Value = condominio;
            pars[1].Value = chave;
            pars[2].Value = operacao;
            pars[3].Value = credencial;
            pars[4].Value = tarifaGarantidora;
            pars[5].Value = dataAtivacao;
            pars[6].Value = dataVencimentoPrimeiraOP;

            cmd.Parameters.AddRange(pars);

            try
            {
                // cmd is passed by ref, and the finally block disposes whatever cmd refers to
                // afterwards.
                dal.ExecuteNonQuery(ref cmd);
            }
            catch (GoException ex)
            {
                throw new GoException("[AtivaIZ]" + ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional("[AtivaIZ]" + ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception("[AtivaIZ]" + ex.Message);
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>
        /// Desativa a garantidora do condomínio
        /// </summary>
        private void DesativaIZ(int condominio, string credencial, string operacao)
        {
            csDALTelmerix dal = new csDALTelmerix();
            DbCommand cmd = dal.Cria_Comando("CNDSP_INADIMPLENCIAZERO_GARANTIDORA_WS");

            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.CommandTimeout = 360;

            // Only three parameters are sent, so the procedure receives no key, tariff or dates
            // for a deactivation.
            DbParameter[] pars = new DbParameter[3];

            pars[0] = dal.Cria_Parametro("@p_Condominio");
            pars[1] = dal.Cria_Parametro("@p_Credencial");
            pars[2] = dal.Cria_Parametro("@p_Operacao");
            for (int i = 0; i < pars.Length; i++)
                pars[i].IsNullable = true;

            pars[0].Value = condominio;
            pars[1].Value = credencial;
            pars[2].Value = operacao;

            cmd.Parameters.AddRange(pars);

            try
            {
                dal.ExecuteNonQuery(ref cmd);
            }
            catch (GoException ex)
            {
                // The [DesativaIZ] prefix ends up in the XML msg returned by
                // Desativacao_Garantidora.
                throw new GoException("[DesativaIZ]" + ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional("[DesativaIZ]" + ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception("[DesativaIZ]" + ex.Message);
            }
            finally
            {
                // The command is disposed whether the call succeeds or throws.
                cmd.Dispose();
            }
        }
    }
