/*
 * Stores and answers PJBank digital account webhooks. Grava_Hook_Disco keeps the raw JSON as a
 * file, Processa_Webhook_Conta and Processa_Webhook_Documentos send an operation and its documents
 * to stored procedures, Grava_Error_Webhook clears the account's webhook_ok flag, and RetornaXML
 * builds the status reply. The two procedure methods share one pattern: pick the data access
 * object by whether _stringConexao has text, create the parameters, mark them all nullable, fill
 * them by array position, attach them and execute, disposing the command in a finally block.
 * Nothing here calls these private methods in a fixed order.
 */
using System;
using System.Collections.Generic;

    public partial class PJBank_ContaDigital : IDisposable
    {
        /// <summary>
        /// Gravar Hook em arquivo na pasta WebHooks do diretório atual
        /// </summary>
        /// <param name="conteudo_json"></param>
        private void Grava_Hook_Disco(string conteudo_json)
        {
            //****************************
            //Pasta de hooks
            //****************************
            string pastaHooks = AppDomain.CurrentDomain.BaseDirectory + "WebHooks";
            // The folder is created on first use, so a new install needs no setup step before the
            // first webhook arrives.
            if (!System.IO.Directory.Exists(pastaHooks))
            {
                System.IO.Directory.CreateDirectory(pastaHooks);
            }

            //****************************
            //Nome do arquivo de hooks
            //****************************
            string nomeArquivo = $"Webhook_{DateTime.Now:yyyyMMdd_HHmmss}.json";
            // The name has one-second resolution, so two webhooks written in the same second get
            // the same path and WriteAllText replaces the earlier file's content.
            System.IO.File.WriteAllText(System.IO.Path.Combine(pastaHooks, nomeArquivo), conteudo_json);
        }

        /// <summary>
        /// Processar Webhook - Operação
        /// </summary>
        /// <param name="id_cta_digital"></param>
        /// <param name="credencial"></param>
        /// <param name="id_operacao"></param>
        /// <param name="forma_pagamento"></param>
        /// <param name="tipo_transacao"></param>
        /// <param name="valor"></param>
        /// <param name="data_pagamento"></param>
        /// <param name="data_credito"></param>
        /// <param name="historico"></param>
        /// <param name="descricao_item"></param>
        /// <param name="status_pagamento"></param>
        /// <param name="tarifa"></param>
        /// <param name="item_repasse"></param>
        /// <param name="cnpj_favorecido"></param>
        /// <param name="nome_favorecido"></param>
        private void Processa_Webhook_Conta(int id_cta_digital, string credencial, decimal? id_operacao, decimal? id_operacao_estorno, string forma_pagamento,
            string tipo_transacao, decimal? valor, DateTime? data_pagamento, DateTime? data_credito, string historico,
            string descricao_item, string status_pagamento, Boolean tarifa, Boolean item_repasse, decimal? cnpj_favorecido, string nome_favorecido,
            string natureza_operacao, string codigo_consumidor)
        {

            //Verifica o tipo de Objeto de Banco de Dados
            DALTelmerix.csDALTelmerix objDal = null;

            // With a connection string set, the DAL is bound to SQL Server through that string; a
            // null, empty or whitespace-only value falls back to the DAL's parameterless
            // constructor.
            if (!string.IsNullOrWhiteSpace(_stringConexao))
            {
                objDal = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
            }
            else
            {
                objDal = new DALTelmerix.csDALTelmerix();
            }

            //Cria Comando
            var objCommand = objDal.Cria_Comando("GLBSP_CONTAS_DIGITAIS_WEBHOOK_OPERACAO");
            // The name passed to Cria_Comando is run as a stored procedure rather than as SQL
            // text.
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;
            // CommandTimeout is in seconds, so the procedure may run up to six minutes before the
            // provider aborts it.
            objCommand.CommandTimeout = 360;

            //Lista de Parâmetros
            System.Data.Common.DbParameter[] objParametros =
            {
                objDal.Cria_Parametro("@p_Id_Cta_Digital"),
                objDal.Cria_Parametro("@p_Credencial"),
                objDal.Cria_Parametro("@p_Id_Operacao"),
                objDal.Cria_Parametro("@p_Id_Operacao_Estorno"),
                objDal.Cria_Parametro("@p_Forma_Pagamento"),
                objDal.Cria_Parametro("@p_Tipo_Transacao"),
                objDal.Cria_Parametro("@p_Valor"),
                objDal.Cria_Parametro("@p_Data_Pagamento"),
                objDal.Cria_Parametro("@p_Data_Credito"),
                objDal.Cria_Parametro("@p_Historico"),
                objDal.Cria_Parametro("@p_Desc_Item"),
                objDal.Cria_Parametro("@p_Status_Pagto"),
                objDal.Cria_Parametro("@p_Tarifa"),
                objDal.Cria_Parametro("@p_Item_Repasse"),
                objDal.Cria_Parametro("@p_CNPJ_Favorecido"),
                objDal.Cria_Parametro("@p_Nome_Favorecido"),
                objDal.Cria_Parametro("@p_TemConciliacao"),
                objDal.Cria_Parametro("@p_Natureza_Operacao"),
                objDal.Cria_Parametro("@p_Codigo_Consumidor")

            };

            //Seta Parâmetros
            foreach (var objParametro in objParametros)
            {
                // Every parameter is marked nullable because most inputs are nullable types or
                // strings that a webhook may leave out.
                objParametro.IsNullable = true; //Seta Parâmetro como Permite utilizar NULL
            }

            // Values are assigned by array index, so each index must match the order of the
            // parameter list above; inserting a parameter means shifting every index after it.
            objParametros[0].Value = id_cta_digital;
            objParametros[1].Value = credencial;
            objParametros[2].Value = id_operacao;
            objParametros[3].Value = id_operacao_estorno;
            objParametros[4].Value = forma_pagamento;
            objParametros[5].Value = tipo_transacao;
            objParametros[6].Value = valor;
            objParametros[7].Value = data_pagamento;
            objParametros[8].Value = data_credito;
            objParametros[9].Value = historico;
            objParametros[10].Value = descricao_item;
            objParametros[11].Value = status_pagamento;
            // The two booleans are passed as they are, so @p_Tarifa and @p_Item_Repasse are never
            // null.
            objParametros[12].Value = tarifa;
            objParametros[13].Value = item_repasse;
            objParametros[14].Value = cnpj_favorecido;
            objParametros[15].Value = nome_favorecido;

            //Verifica se o cliente tem o módulo de conciliação ativo
            LicencaFuncionalidades objFuncionalidade = null;

            //Se Objeto instanciado atraves da connectionString
            if (!String.IsNullOrEmpty(_stringConexao))
            {
                // A whitespace-only _stringConexao reaches this branch, because this check uses
                // IsNullOrEmpty while the DAL choice above uses IsNullOrWhiteSpace.
                objFuncionalidade = new LicencaFuncionalidades(50, _stringConexao);
            }
            else
            {
                objFuncionalidade = new LicencaFuncionalidades();
            }
            // The licence lookup runs on every call, and its result fills @p_TemConciliacao, slot
            // 16, which sits between the favoured party fields and the last two inputs.
            objParametros[16].Value = objFuncionalidade.Tem_Sistema(94);

            objParametros[17].Value = natureza_operacao;
            objParametros[18].Value = codigo_consumidor;

            // Parameters are attached only after all values are set, including the licence result,
            // so the command goes out complete.
            objCommand.Parameters.AddRange(objParametros);

            try
            {
                // The command is passed by ref, so the DAL may replace it, and the finally block
                // disposes whichever command the variable holds afterwards.
                objDal.ExecuteNonQuery(ref objCommand);
            }
            finally
            {
                // Disposal runs even when the procedure throws, and the exception still reaches
                // the caller.
                objCommand.Dispose();
            }
        }

        /// <summary>
        /// Processar Webhook - Documentos Operações
        /// </summary>
        /// <param name="id_cta_digital"></param>
        /// <param name="id_operacao"></param>
        /// <param name="tipo"></param>
        /// <param name="nome"></param>
        /// <param name="url"></param>
        /// <param name="formato"></param>
        /// <param name="id_documento"></param>
        private void Processa_Webhook_Documentos(int id_cta_digital, decimal? id_operacao, string tipo, string nome,
            string url, string formato, string id_documento)
        {
            //Verifica o tipo de Objeto de Banco de Dados
            DALTelmerix.csDALTelmerix objDal = null;

            // Same DAL choice as the operation method: the configured connection string if it has
            // text, otherwise the default constructor.
            if (!string.IsNullOrWhiteSpace(_stringConexao))
            {
                objDal = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
            }
            else
            {
                objDal = new DALTelmerix.csDALTelmerix();
            }

            //Cria Comando
            System.Data.Common.DbCommand objCommand = objDal.Cria_Comando("GLBSP_CONTAS_DIGITAIS_WEBHOOK_DOCUMENTOS_OPERACAO");
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;
            // Document records get a three-minute timeout, half that of the operation procedure.
            objCommand.CommandTimeout = 180;

            //Lista de Parâmetros
            System.Data.Common.DbParameter[] objParametros =
            {
                objDal.Cria_Parametro("@p_Id_Cta_Digital"),
                objDal.Cria_Parametro("@p_Id_Operacao"),
                objDal.Cria_Parametro("@p_Tipo"),
                objDal.Cria_Parametro("@p_Nome_Arquivo"),
                objDal.Cria_Parametro("@p_Url"),
                objDal.Cria_Parametro("@p_Formato"),
                objDal.Cria_Parametro("@p_Id_Documento")
            };

            //Seta Parâmetros
            foreach (var objParametro in objParametros)
            {
                objParametro.IsNullable = true; //Seta Parâmetro como Permite utilizar NULL
            }

            // Index mapping follows the parameter array order; nome goes to @p_Nome_Arquivo and
            // id_documento is sent as a string.
            objParametros[0].Value = id_cta_digital;
            objParametros[1].Value = id_operacao;
            objParametros[2].Value = tipo;
            objParametros[3].Value = nome;
            objParametros[4].Value = url;
            objParametros[5].Value = formato;
            objParametros[6].Value = id_documento;

            objCommand.Parameters.AddRange(objParametros);

            try
            {
                // As in the operation method, the command is disposed in finally whether or not
                // execution succeeds.
                objDal.ExecuteNonQuery(ref objCommand);
            }
            finally
            {
                objCommand.Dispose();
            }
        }

        /// <summary>
        /// Grava erro se houve algum erro em algum Webhook
        /// </summary>
        /// <param name="id_cta_digital"></param>
        private void Grava_Error_Webhook(int id_cta_digital)
        {
            //Objeto de Banco de Dados
            var objDal = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

            //Comando a Ser Executado
            string comando = string.Empty;
            // The update is parameterised and sets webhook_ok to 0 on the atbconta_pjbank row
            // whose id equals id_cta_digital; if no row matches, nothing changes and no error is
            // raised here.
            comando = "Update atbconta_pjbank SET webhook_ok = 0 Where id = @p_id";

            //Cria Comando
            System.Data.Common.DbCommand objCommand = objDal.Cria_Comando(comando);
            // Unlike the two procedure methods, this runs inline SQL text, with no explicit
            // timeout and no nullable marking.
            objCommand.CommandType = System.Data.CommandType.Text;

            System.Data.Common.DbParameter[] objParametros =
            {
                objDal.Cria_Parametro("@p_id")
            };

            //Seta Valores de Parâmetros
            objParametros[0].Value = id_cta_digital;

            objCommand.Parameters.AddRange(objParametros);

            // This DAL is always built from _stringConexao, with no fallback to the parameterless
            // constructor.
            objDal.ExecuteNonQuery(ref objCommand);
        }

        /// <summary>
        /// Retornar conteudo JSON do XML
        /// </summary>
        /// <param name="status"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        private System.Xml.XmlDocument RetornaXML(string status, string msg)
        {
            // The status and message are first serialised as indented JSON, so the msg element
            // carries a JSON text rather than the bare message.
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(new Newtonsoft.Json.Linq.JObject
            {
                ["status"] = status,
                ["msg"] = msg,
            },
            Newtonsoft.Json.Formatting.Indented,
            new Newtonsoft.Json.JsonSerializerSettings()
            {
                NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore
            });

            //Conversão entre os formatos
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // CD is the document's single root, holding a status element and a msg element.
            System.Xml.XmlElement item = doc.CreateElement("CD");
            doc.AppendChild(item);

            System.Xml.XmlElement codigo = doc.CreateElement("status");
            // status appears twice in the result: as plain text here and again inside the JSON
            // placed in msg.
            codigo.InnerText = status;
            item.AppendChild(codigo);

            System.Xml.XmlElement retorno = doc.CreateElement("msg");
            // InnerText escapes the JSON when the XML is written. For status "OK" and msg "x", the
            // result is CD holding status "OK" and msg holding the indented JSON object with both
            // fields.
            retorno.InnerText = json;
            item.AppendChild(retorno);

            return doc;
        }

        /// <summary>
        /// Destructor Imput
        /// </summary>
        public void Dispose()
        {
            // Only finalization is suppressed; nothing shown here holds resources that need
            // releasing, and each method disposes its own command.
            GC.SuppressFinalize(this);
        }
    }
