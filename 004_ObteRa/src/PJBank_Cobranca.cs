/*
 * Fills PJBank charge-slip requests from SQL Server rows, records what each request produced, and
 * polls PJBank for the details that arrive after a slip is created. Rows are fetched with stored
 * procedures or inline SQL. Each row is mapped into a PJ_Boleto by Dados_Boleto, and bank details
 * come from Info_Banco. Results and errors go back through GravarBoleto and GravarLogEnvio. The
 * polling passes (QR code, info link, digitable line) each list pending slips, call the API per
 * row with decrypted credentials, and write the answer back; the per-slip attempt counters in the
 * database cap how often each slip is retried. The methods share instance state: _param,
 * _stringConexao, the _oDs result set, and the _boletoIZLinhaDigitavel and
 * _cod_ocorrencia/_msg_ocorrencia fields set by API calls.
 */
using DALTelmerix;
using GoPJBank;
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Data.Common;
using System.Net.Http;
using SyvaVia;

public partial class PJBank_Cobranca : IDisposable
{
    #region Auxiliares

    /// <summary>
    /// Returns its results through the three ref strings, so the caller's variables are always
    /// overwritten, even for banks not listed. For some banks protesto switches the document kind;
    /// for bank 399 it depends on carteira. Banks not listed fall to the default, which zero-pads
    /// the number to three digits and adds "-0"; for example banco 5 gives "005-0" with aceite "N"
    /// and kind "RC".
    /// </summary>
    private void Info_Banco(int banco, string carteira, bool protesto, ref string codigo_banco, ref string aceite, ref string especie_doc)
    {
        try
        {
            switch (banco)
            {
                case 1:   //BB
                    codigo_banco = "001-9"; aceite = "N"; especie_doc = "RC"; break;
                case 21:   //Estado do Espirito Santo
                    codigo_banco = "021-3"; aceite = "N"; especie_doc = "RC"; break;
                case 33:   //Santander(Banespa) 
                    codigo_banco = "033-7"; aceite = "N"; especie_doc = protesto ? "DM" : "RC"; break;
                case 41:   //Banrisul
                    codigo_banco = "041-8"; aceite = "N"; especie_doc = "RC"; break;
                case 47:   //Banese
                    codigo_banco = "047-7"; aceite = "N"; especie_doc = "RC"; break;
                case 69:   //BPN Brasil
                    codigo_banco = "069-8"; aceite = "N"; especie_doc = "RC"; break;
                case 70:   //BRB
                    codigo_banco = "070-1"; aceite = "N"; especie_doc = "RC"; break;
                case 85:   //Cecrés
                    codigo_banco = "085-1"; aceite = "N"; especie_doc = "RC"; break;
                case 87:
                    codigo_banco = "237-2"; aceite = "N"; especie_doc = "RC"; break;
                case 136:   //Unicred
                    codigo_banco = "136-8"; aceite = "N"; especie_doc = "RC"; break;
                case 104:  //Caixa
                    codigo_banco = "104-0"; aceite = "N"; especie_doc = protesto ? "DSI" : "OU"; break;
                case 237:  //Bradesco
                    codigo_banco = "237-2"; aceite = "N"; especie_doc = "RC"; break;
                case 301:  //BRB
                    codigo_banco = "301-8"; aceite = "N"; especie_doc = "DS"; break;
                case 341:  //Itaú
                    codigo_banco = "341-7"; aceite = ""; especie_doc = ""; break;
                case 389:   //Mercantil do Brasil
                    codigo_banco = "389-1"; aceite = "N"; especie_doc = "RC"; break;
                case 399:   //HSBC
                    codigo_banco = "399-9"; ; aceite = "NÃO"; especie_doc = carteira == "CSB" ? "PD" : ""; break;   //Sem carteira não conseguimos emitir o boleto
                case 422:   //Patagônia (Safra)
                    codigo_banco = "422-7"; aceite = "N"; especie_doc = "RC"; break;
                case 481:   //Banco 48
                    codigo_banco = "481-2"; aceite = "N"; especie_doc = "DS"; break;
                case 57:   //Safra
                    codigo_banco = "237-2"; aceite = "N"; especie_doc = "RC"; break;
                case 748:   //Sicredi
                    codigo_banco = "748-X"; aceite = "N"; especie_doc = protesto ? "DM" : "RC"; break;
                case 755:   // Bank of America
                    codigo_banco = "755-2"; aceite = "NÃO"; especie_doc = "RC"; break;
                case 756:   //Sicoob
                    codigo_banco = "756-0"; aceite = "N"; especie_doc = "RC"; break;
                case 218:   //Bônus S.A => 218 - 0
                    codigo_banco = "218-0"; aceite = ""; especie_doc = ""; break;
                default:
                    codigo_banco = banco.ToString().PadLeft(3, '0') + "-0"; aceite = "N"; especie_doc = "RC"; break;
            }
        }
        catch (Exception ex)
        {
            // Any failure is rethrown as a plain Exception whose message is prefixed with the
            // method name, so the original type and stack trace are not kept.
            throw new Exception("[Info_Banco]" + ex.Message);
        }
    }

    /// <summary>
    /// Copies one slip row into the request object. The row must hold every column read here,
    /// including data_limite_pjbank, sistema, garantido and info_prop; a missing column or a DBNull
    /// in a converted field throws. Most monetary values are sent as text with a dot separator, so
    /// "150,75" becomes "150.75".
    /// </summary>
    private void Dados_Boleto(DataRow obol, ref PJ_Boleto objBoleto, DataRow cta)
    {
        // The date is sent month first; a due date of 5 March 2024 is sent as "03/05/2024".
        objBoleto.vencimento = Convert.ToDateTime(obol["vencimento"]).ToString("MM/dd/yyyy");
        objBoleto.valor = obol["valor_titulo"].ToString().Replace(",", ".");
        objBoleto.juros = obol["vr_juros"].ToString().Replace(",", ".");
        objBoleto.juros_fixo = "0";
        objBoleto.dias_juros = obol["dias_multa"].ToString();
        objBoleto.multa = obol["vr_multa"].ToString().Replace(",", ".");
        objBoleto.multa_fixo = "1";   //Por enquanto, tem como padrão, multa fixa
        objBoleto.dias_multa = obol["dias_multa"].ToString();
        objBoleto.desconto = obol["vr_desconto"].ToString().Replace(",", ".");
        objBoleto.diasdesconto1 = obol["dias_desconto"].ToString();
        objBoleto.desconto2 = obol["vr_desconto2"].ToString().Replace(",", ".");
        objBoleto.diasdesconto2 = obol["dias_desconto2"].ToString();
        objBoleto.desconto3 = "0";
        objBoleto.diasdesconto3 = "0";
        objBoleto.nunca_atualizar_boleto = "0";
        objBoleto.nome_cliente = TrataString(obol["nome_pagador"].ToString());
        objBoleto.email_cliente = obol["email_pagador"].ToString();
        // The landline is used when present; otherwise the mobile number is sent in the same
        // field.
        objBoleto.telefone_cliente = obol["telefone_pagador"].ToString() != "" ? TrataString(obol["telefone_pagador"].ToString()) : TrataString(obol["celular_pagador"].ToString());
        objBoleto.cpf_cliente = obol["cnpjcpf_pagador"].ToString();
        // Street and complement are joined with no separator before special characters are
        // stripped.
        objBoleto.endereco_cliente = TrataString(obol["endereco_pagador"].ToString() + obol["complemento_pagador"].ToString());
        objBoleto.numero_cliente = TrataString(obol["numero_pagador"].ToString());
        objBoleto.bairro_cliente = TrataString(obol["bairro_pagador"].ToString());
        objBoleto.cidade_cliente = TrataString(obol["cidade_pagador"].ToString());
        objBoleto.estado_cliente = TrataString(obol["estado_pagador"].ToString());
        objBoleto.cep_cliente = BaseUtility.SoNumeros(obol["cep_pagador"].ToString());
        objBoleto.pedido_numero = obol["recibo"].ToString();


        // Caso seja informado uma data limite, passa o parametro de dias_indiponibilizar, dessa forma, encerra os dados
        // do cliente no pjbank caso não seja recebido respectivo boleto e/ou transferencia bancaria dentro do prazo
        if (Convert.ToBoolean(obol["data_limite_pjbank"]))
        {
            // A blank or non-positive dias_limite falls to the else branch; a non-numeric value
            // makes int.Parse throw.
            if (!string.IsNullOrWhiteSpace(obol["dias_limite"].ToString()) && int.Parse(obol["dias_limite"].ToString()) > 0)
            {
                objBoleto.dias_indisponibilizar = obol["dias_limite"].ToString();
            }
            else
            {
                objBoleto.baixa_apos_vencimento = "1"; // caso nao tenha limite, baixa apos o vencimento
            }
        }

        objBoleto.pix = "pix-e-boleto";
        objBoleto.info_completa = "1";
        // The callback URL carries the licence code, the receipt number and a token built from
        // both, so each slip gets its own webhook address.
        objBoleto.webhook = _param.urlMiddleware + "/integracoes/cd?idLicense=" + _param.codigoLicencaCondo + "&idBoleto=" + obol["recibo"].ToString() + "&token=" + Cryptography.GenerateToken(_param.codigoLicencaCondo, Convert.ToInt32(obol["recibo"]));

        //Se for Superlogica => Acrescenta informações ao objeto
        if (int.Parse(obol["sistema"].ToString()) == 85)
        {
            // The extra identifiers and contact list below are filled only when sistema is 85.
            objBoleto.identificador_cliente = obol["dfrecnum_unidade"].ToString();
            objBoleto.identificador_contrato_cliente = obol["identificador_contrato"].ToString();
            if (!string.IsNullOrWhiteSpace(obol["identif_superlogica"].ToString()))
            {
                objBoleto.identificador_unidade = obol["identif_superlogica"].ToString();
            }
            else
            {
                // When the row has no stored unit identifier, one is computed from the unit record
                // number through Condominio, which opens its own database access.
                objBoleto.identificador_unidade = new Condominio(_stringConexao).GetHashUnidade(int.Parse(obol["dfrecnum_unidade"].ToString()));
            }

            if (Convert.ToBoolean(obol["garantido"]))   //Gera Antecipado
            {
                objBoleto.antecipar = 1;   //Antecipa com 3 (três) dias úteis => false - Não antecipa, true - Antecipa com 3 (três) dias úteis
            }

            //Acrescentando os dados do contatos do inquilino e do proprietario
            string cargo = Convert.ToBoolean(obol["info_prop"]) ? "inquilino" : "proprietario";
            // The payer is always the first contact. Their role is "inquilino" when info_prop is
            // set and "proprietario" otherwise, so a lone payer is treated as the owner.
            objBoleto.dados_contatos = new System.Collections.Generic.List<PJ_Boleto_DadosContato>()
            {
                new PJ_Boleto_DadosContato
                {
                    cargo = cargo,
                    nome = TrataString(obol["nome_pagador"].ToString()),
                    documento = obol["cnpjcpf_pagador"].ToString(),
                    telefone = TrataString(obol["telefone_pagador"].ToString()),
                    celular = TrataString(obol["celular_pagador"].ToString()),
                    email = obol["email_pagador"].ToString(),
                    endereco = new DadosContatoEndereco
                    {
                        logradouro = TrataString(obol["endereco_pagador"].ToString()),
                        numero = TrataString(obol["numero_pagador"].ToString()),
                        complemento = TrataString(obol["complemento_pagador"].ToString()),
                        bairro = TrataString(obol["bairro_pagador"].ToString()),
                        cidade = TrataString(obol["cidade_pagador"].ToString()),
                        uf = TrataString(obol["estado_pagador"].ToString()),
                        cep = BaseUtility.SoNumeros(obol["cep_pagador"].ToString())
                    }
                }
            };

            // Only when info_prop is set is a second contact added, built from the _prop columns
            // and always with the owner role.
            if (Convert.ToBoolean(obol["info_prop"]))
            {
                objBoleto.dados_contatos.Add(new PJ_Boleto_DadosContato
                {
                    cargo = "proprietario",
                    nome = TrataString(obol["nome_prop"].ToString()),
                    documento = obol["cnpjcpf_prop"].ToString(),
                    telefone = TrataString(obol["telefone_prop"].ToString()),
                    celular = TrataString(obol["celular_prop"].ToString()),
                    email = obol["email_prop"].ToString(),
                    endereco = new DadosContatoEndereco
                    {
                        logradouro = TrataString(obol["endereco_prop"].ToString()),
                        numero = TrataString(obol["numero_prop"].ToString()),
                        complemento = TrataString(obol["complemento_prop"].ToString()),
                        bairro = TrataString(obol["bairro_prop"].ToString()),
                        cidade = TrataString(obol["cidade_prop"].ToString()),
                        uf = TrataString(obol["estado_prop"].ToString()),
                        cep = BaseUtility.SoNumeros(obol["cep_prop"].ToString())
                    }
                });
            }
        }
    }

    /// <summary>
    /// Strips special characters and then trims, so text that is only spaces or symbols ends up
    /// empty.
    /// </summary>
    private string TrataString(string texto)
    {
        return BaseUtility.RetiraTodosCaracteresEspeciais(texto).Trim();
    }
    #endregion

    #region Boletos_Registrar

    /// <summary>
    /// Loads the slips to register into _oDs and replaces any earlier set. With _ID_lista set, the
    /// second-copy parameters are sent; otherwise only the licence flag is sent. The procedure must
    /// return at least three result sets in a fixed order: remittances, accounts and receipts. They
    /// are renamed so they can be looked up by name.
    /// </summary>
    private void PesquisarBoletosRegistrar()
    {
        DALTelmerix.csDALTelmerix objBase = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        _oDs = new DataSet();
        DbCommand oComando = objBase.Cria_Comando("GLBSP_PJBANK_BOLETOS_REGISTRAR_LISTA");
        oComando.CommandType = CommandType.StoredProcedure;
        oComando.CommandTimeout = 360;   //Como estamos processando alguns registros, esperar um pouco mais de tempo
        DbParameter[] oParams;
        if (_ID_lista != null)
        {
            oParams = new DbParameter[]
            {
                objBase.Cria_Parametro("@p_ID_Lista"),
                objBase.Cria_Parametro("@p_Vencto_2_Via"),
                objBase.Cria_Parametro("@p_Multa_2_Via"),
                objBase.Cria_Parametro("@p_Data_Desconto_2_Via"),
                objBase.Cria_Parametro("@p_Data_Limite_Multas_2_Via"),
                objBase.Cria_Parametro("@p_Data_Limite_2_Via"),
                objBase.Cria_Parametro("@p_Licenca_IZ")
            };

            foreach (DbParameter param in oParams)
            {
                // Every parameter is marked nullable, so null second-copy fields can be passed.
                param.IsNullable = true;
            }

            oParams[0].Value = _ID_lista;
            oParams[1].Value = _Vencto_2_Via;
            oParams[2].Value = _Multa_2_Via;
            oParams[3].Value = _Data_Desconto_2_Via;
            oParams[4].Value = _Data_Limite_Multas_2_Via;
            oParams[5].Value = _Data_Limite_2_Via;
            oParams[6].Value = _tem_inadimp_zero;
        }
        else
        {
            oParams = new DbParameter[] { objBase.Cria_Parametro("@p_Licenca_IZ") }; //Condomínios sem boletos gerados ainda
            oParams[0].Value = _tem_inadimp_zero;
        }

        oComando.Parameters.AddRange(oParams);

        objBase.ExecuteQuery(ref oComando, ref _oDs, "table");   //Recuperando Remessas e Recibos

        _oDs.Tables[0].TableName = "Remessas";
        _oDs.Tables[1].TableName = "ContaCorrente";
        _oDs.Tables[2].TableName = "Recibos";
    }

    /// <summary>
    /// Shortcut for recording a failed attempt: only the receipt, remittance, error code and
    /// message are filled, and every other column is sent as null.
    /// </summary>
    private int GravarBoleto(int recibo, int id_remessa, int cod_erro, string msg_ocorrencia)
    {
        return GravarBoleto(null, recibo, id_remessa, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, cod_erro, msg_ocorrencia, null, null, null, null, null);
    }
    /// <summary>
    /// Writes one slip result through a stored procedure and returns the id the procedure reports
    /// in its final output parameter. It returns 0 when that output comes back as DBNull.
    /// </summary>
    private int GravarBoleto(int? id_unico, int recibo, int idRemessa, string nossonumero, int? banco, string codigo_banco, string token_facilitador, string linkBoleto, string linkGrupo, string linhaDigitavel, int? pedido_numero, string nossonumero_formatado, string conta_beneficiario, string agencia_beneficiario, int? cod_cedente, string especie_documento, string carteira, string cod_empresa, string codigo_de_barras, string aceite, string nome_cedente, decimal? cnpj_cedente, int? cod_erro, string descr_erro, string boleto_json, string link_qr_code, int? id_credencial, decimal? tarifa_cliente, DateTime? data_vencimento)
    {
        DALTelmerix.csDALTelmerix objBase = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand oComando = objBase.Cria_Comando("GLBSP_PJBANK_BOLETOS_ENVIADOS");
        oComando.CommandType = CommandType.StoredProcedure;
        DbParameter[] oParams =
        {
            objBase.Cria_Parametro("@p_id_unico", id_unico),
            objBase.Cria_Parametro("@p_recibo", recibo),
            objBase.Cria_Parametro("@p_idRemessa", idRemessa),
            objBase.Cria_Parametro("@p_nossonumero", nossonumero),
            objBase.Cria_Parametro("@p_banco", banco),
            objBase.Cria_Parametro("@p_codigo_banco", codigo_banco),
            objBase.Cria_Parametro("@p_token_facilitador", token_facilitador),
            objBase.Cria_Parametro("@p_linkBoleto", linkBoleto),
            objBase.Cria_Parametro("@p_linkGrupo", linkGrupo),
            objBase.Cria_Parametro("@p_linhaDigitavel", linhaDigitavel),
            objBase.Cria_Parametro("@p_pedido_numero", pedido_numero),
            objBase.Cria_Parametro("@p_nossonumero_formatado", nossonumero_formatado),
            objBase.Cria_Parametro("@p_conta_beneficiario", conta_beneficiario),
            objBase.Cria_Parametro("@p_agencia_beneficiario", agencia_beneficiario),
            objBase.Cria_Parametro("@p_cod_cedente", cod_cedente),
            objBase.Cria_Parametro("@p_especie_documento", especie_documento),
            objBase.Cria_Parametro("@p_carteira", carteira),
            objBase.Cria_Parametro("@p_cod_empresa", cod_empresa),
            objBase.Cria_Parametro("@p_codigo_de_barras", codigo_de_barras),
            objBase.Cria_Parametro("@p_aceite", aceite),
            objBase.Cria_Parametro("@p_nome_cedente", nome_cedente),
            objBase.Cria_Parametro("@p_cnpj_cedente", cnpj_cedente),
            objBase.Cria_Parametro("@p_cod_erro", cod_erro),
            objBase.Cria_Parametro("@p_descr_erro", descr_erro),
            objBase.Cria_Parametro("@p_boleto_json", boleto_json),
            objBase.Cria_Parametro("@p_link_qr_code", link_qr_code),
            objBase.Cria_Parametro("@p_id_credencial", id_credencial),
            objBase.Cria_Parametro("@p_Tarifa_Cliente", tarifa_cliente),
            objBase.Cria_Parametro("@p_Data_Vencimento", data_vencimento),
            objBase.Cria_Parametro("@p_ID_Inserido"),
        };
        // The output parameter must stay last in the array, because its index is taken as Length -
        // 1 both here and when the result is read.
        oParams[oParams.Length - 1].Direction = ParameterDirection.Output;
        oParams[oParams.Length - 1].DbType = DbType.Int32;

        foreach (DbParameter param in oParams)
        {
            if (param != oParams[0])
            {
                param.IsNullable = true;
            }
        }

        oComando.Parameters.AddRange(oParams);

        objBase.ExecuteNonQuery(ref oComando);

        if (oParams[oParams.Length - 1].Value == DBNull.Value)
        {
            return 0;
        }
        else
        {
            // The output value is parsed from its text form, so a non-integer value would throw.
            return Int32.Parse(oParams[oParams.Length - 1].Value.ToString());
        }
    }

    /// <summary>
    /// Inserts a row into the log table through the log database's connection string, which is
    /// derived from the main one. The server clock stamps the row.
    /// </summary>
    private void GravarLogEnvio(int id, int recibo, int flag, string arquivo)
    {

        DALTelmerix.csDALTelmerix objBase = new DALTelmerix.csDALTelmerix(BaseUtility.Recupera_StringConexao_Log(_stringConexao), "System.Data.SqlClient", false);

        DbCommand oComando = objBase.Cria_Comando("Insert Into sgboletos_pjbank_Log (id_acomp, recibo, data, flag, arquivo) Select @p_Id_Acomp, @p_Recibo, GetDate(), @p_Flag, @p_Arquivo");
        oComando.CommandType = CommandType.Text;

        DbParameter[] oParams =
        {
            objBase.Cria_Parametro("@p_Id_Acomp"),
            objBase.Cria_Parametro("@p_Recibo"),
            objBase.Cria_Parametro("@p_Flag"),
            objBase.Cria_Parametro("@p_Arquivo")
        };

        foreach (DbParameter param in oParams)
        {
            if (param != oParams[0])
            {
                param.IsNullable = true;
            }
        }

        oParams[0].Value = id;
        oParams[1].Value = recibo;
        oParams[2].Value = flag;
        // The file content is stored as bytes, converted from the string by the shared utility.
        oParams[3].Value = BaseUtility.StringParaByteArray(arquivo);

        oComando.Parameters.AddRange(oParams);

        try
        {
            objBase.ExecuteNonQuery(ref oComando);
        }
        catch (GoException goexc)
        {
            // Each exception type is rethrown as the same type with a method prefix, so callers
            // that catch GoException or GoExceptionOperacional separately keep working.
            throw new GoException("[GravarLogEnvio]" + goexc.Message);
        }
        catch (GoExceptionOperacional goexcOp)
        {
            throw new GoExceptionOperacional("[GravarLogEnvio]" + goexcOp.Message);
        }
        catch (Exception exc)
        {
            throw new Exception("[GravarLogEnvio]" + exc.Message);
        }
        finally
        {
            oComando.Dispose();
        }
    }

    #endregion

    #region Consultar_QRCode

    /// <summary>
    /// Runs the QR-code pass. With jaldatix set it makes one pass over reservation-linked slips
    /// only. Otherwise it runs up to three passes, 30 seconds apart, repeating while the previous
    /// pass reported at least one slip without a QR code. Errors are logged and not rethrown.
    /// </summary>
    private void Consulta_Links_QRCode(bool jaldatix)
    {
        _ = new Boletos_PJBank(_param.urlServ, _param.authPass, _param.ambienteProducao);
        DataTable oDt = null;
        try
        {
            if (jaldatix)
            {
                Processa_Consulta_Links_QRCode(jaldatix);
            }
            else
            {
                for (int tries = 0; tries < 3; tries++)
                {
                    // The returned flag is true when a slip had no QR code, so a false value ends
                    // the loop early. Three failing passes take two sleeps, about a minute.
                    bool sucesso = Processa_Consulta_Links_QRCode(jaldatix);
                    if (!sucesso)
                        break; // se tudo ocorreu bem    

                    // retry
                    if (tries < 2) // não dormir na última tentativa
                        System.Threading.Thread.Sleep(30000);
                }
            }
        }
        catch (Exception exc)
        {
            var (errMsgBase, errMsgDetail) = ExtrairInfoExcecao(exc, "[PJBank_Cobranca.Consulta_Links_QRCode]");

            GravarLog(errMsgBase, errMsgDetail);
        }
        finally
        {
            if (oDt != null)
            {
                oDt.Dispose();
            }
        }
    }
    /// <summary>
    /// Makes one pass over the pending list and returns true when any slip came back without a QR
    /// code. Each slip's result is written even when empty, so the database sees every attempt.
    /// </summary>
    private bool Processa_Consulta_Links_QRCode(bool jaldatix)
    {
        Boletos_PJBank objPJSdk = new Boletos_PJBank(_param.urlServ, _param.authPass, _param.ambienteProducao);
        DataTable oDt = null;
        bool ocorreu_erro_qr_code = false;
        try
        {
            oDt = Consulta_QRCode_Lista(jaldatix);
            if (oDt.Rows.Count == 0)
            {
                return ocorreu_erro_qr_code;
            }

            int id;
            int recibo;
            string link_qr_code;
            foreach (DataRow rowr in oDt.Rows)
            {
                id = Convert.ToInt32(rowr["id"]);
                recibo = Convert.ToInt32(rowr["recibo"]);
                link_qr_code = string.Empty;
                // The stored credential and key are decrypted per row before the details call. The
                // SDK keeps the last answer in boletoDetalhes, which is read right after.
                bool sucesso = objPJSdk.Consulta_Detalhes_Boleto(Int32.Parse(rowr["id_unico"].ToString()), Decrypt(rowr["credencial_codif"].ToString()), Decrypt(rowr["chave_codif"].ToString()));
                if (sucesso && objPJSdk.boletoDetalhes != null && !string.IsNullOrWhiteSpace(objPJSdk.boletoDetalhes.qrcode))
                {
                    link_qr_code = objPJSdk.boletoDetalhes.qrcode;
                }
                else
                {
                    ocorreu_erro_qr_code = true;
                }

                // Called for both success and failure; on failure the empty link is written.
                Consulta_QRCode_Operacao(id, recibo, link_qr_code);

                // Jaldatix
                if (rowr["id_reserva_jaldatix"].ToString() != "" && rowr["id_reserva_jaldatix"].ToString() != "0")
                {
                    // This reads as (success and a link) or the stored count being 119.
                    // Reservation slips are listed only while the count is below 120, so 119 marks
                    // the last listed attempt, and the reservation is notified even without a QR
                    // code.
                    if (sucesso && !string.IsNullOrEmpty(link_qr_code) || Int32.Parse(rowr["tentativas"].ToString()) == 119)
                    {
                        EnviaJaldatix(Convert.ToInt32(rowr["recibo"].ToString()), "invoiced", rowr["id_reserva_jaldatix"].ToString());
                    }
                }
            }
        }
        catch (Exception)
        {
            // Rethrows unchanged so the caller's catch logs the error; the finally block still
            // disposes the table.
            throw;
        }
        finally
        {
            if (oDt != null)
            {
                oDt.Dispose();
            }
        }
        return ocorreu_erro_qr_code;
    }
    /// <summary>
    /// Picks slips still without a QR code; reservation-linked slips get up to 120 attempts, others
    /// up to 20. With jaldatix set, only reservation-linked slips are listed.
    /// </summary>
    private DataTable Consulta_QRCode_Lista(bool jaldatix)
    {
        // Every query starts from slips without a QR link whose attempt count is under the limit
        // for their kind; the jaldatix filter is only appended to that text.
        DALTelmerix.csDALTelmerix objBase = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DataTable oDt = new DataTable();
        DbCommand oComando = objBase.Cria_Comando(" Select pj.id, pj.recibo, pj.id_unico, cr.credencial_codif, cr.chave_codif, ISNULL(r.id_reserva_jaldatix,0) as id_reserva_jaldatix, isnull(pj.tentativas_qr_code, 0) as tentativas From sgboletos_pjbank(nolock) as pj Inner Join credenciais_pjbank as cr on cr.id = pj.id_credencial Left Join cndrecib as r on r.recibo = pj.recibo Where isnull(pj.link_pix_qrcode, '') = '' and ((isnull(r.id_reserva_jaldatix,'') <> '' and isnull(pj.tentativas_qr_code, 0) < 120) or (isnull(r.id_reserva_jaldatix,'') = '' and isnull(pj.tentativas_qr_code, 0) < 20))");
        if (jaldatix) { oComando.CommandText += " and isnull(r.id_reserva_jaldatix,'') <>  ''  "; }
        oComando.CommandType = CommandType.Text;

        try
        {
            // The filled table is returned to the caller. The finally block then calls Dispose on
            // it, and the caller also disposes it after use.
            objBase.ExecuteQuery(ref oComando, ref oDt);
            return oDt;
        }
        catch
        {
            throw;
        }
        finally
        {
            oComando.Dispose();
            if (oDt != null)
            {
                oDt.Dispose();
            }
        }
    }
    /// <summary>
    /// Sends one slip's QR result to a stored procedure. An empty link_qr_code is passed through as
    /// an empty string, not as null.
    /// </summary>
    private void Consulta_QRCode_Operacao(int id, int recibo, string link_qr_code)
    {
        DALTelmerix.csDALTelmerix objBase = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        DbCommand oComando = objBase.Cria_Comando("GLBSP_PJBANK_BOLETOS_QRCODE");
        oComando.CommandType = CommandType.StoredProcedure;
        oComando.CommandTimeout = 360;   //Como estamos processando alguns registros, esperar um pouco mais de tempo

        DbParameter[] oParams =
        {
            objBase.Cria_Parametro("@p_id"),
            objBase.Cria_Parametro("@p_recibo"),
            objBase.Cria_Parametro("@p_link_qr_code")
        };

        foreach (DbParameter param in oParams)
        {
            if (param != oParams[0])
            {
                param.IsNullable = true;
            }
        }

        oParams[0].Value = id;
        oParams[1].Value = recibo;
        oParams[2].Value = link_qr_code;

        oComando.Parameters.AddRange(oParams);

        try
        {
            objBase.ExecuteNonQuery(ref oComando);
        }
        catch
        {
            throw;
        }
        finally
        {
            oComando.Dispose();
        }
    }
    #endregion

    #region Consultar_Link_Detalhe

    /// <summary>
    /// Fills the info link for slips that lack it. It makes one pass with no retries, and errors
    /// are logged. Every listed slip is written even when the API returns nothing, so its attempt
    /// count still grows.
    /// </summary>
    private void Consulta_Links_Detalhes()
    {
        Boletos_PJBank objPJSdk = new Boletos_PJBank(_param.urlServ, _param.authPass, _param.ambienteProducao);
        DataTable oDt = null;

        try
        {
            oDt = Consulta_Links_Detalhes_Lista();
            if (oDt.Rows.Count == 0)
            {
                return;
            }

            int id;
            string link_qr_code;
            foreach (DataRow rowr in oDt.Rows)
            {
                id = Convert.ToInt32(rowr["id"]);
                link_qr_code = string.Empty;
                // The call, the null check and the blank check short-circuit in order. A failed
                // call leaves the link empty instead of reading stale details.
                if (objPJSdk.Consulta_Detalhes_Boleto(Int32.Parse(rowr["id_unico"].ToString()), Decrypt(rowr["credencial_codif"].ToString()), Decrypt(rowr["chave_codif"].ToString())) && objPJSdk.boletoDetalhes != null && !string.IsNullOrWhiteSpace(objPJSdk.boletoDetalhes.link_info))
                {
                    link_qr_code = objPJSdk.boletoDetalhes.link_info;
                }

                Consulta_Links_Detalhes_Operacao(id, link_qr_code);
            }
            return;
        }
        catch (Exception exc)
        {
            var (errMsgBase, errMsgDetail) = ExtrairInfoExcecao(exc, "[PJBank_Cobranca.Consulta_Links_Detalhes]");

            GravarLog(errMsgBase, errMsgDetail);
        }
        finally
        {
            if (oDt != null)
            {
                oDt.Dispose();
            }
        }
    }
    /// <summary>
    /// Lists slips with no info link and fewer than 5 attempts. Each slip drops out once the update
    /// below has raised tentativas_link_info to 5.
    /// </summary>
    private DataTable Consulta_Links_Detalhes_Lista()
    {
        DALTelmerix.csDALTelmerix objBase = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DataTable oDt = new DataTable();
        DbCommand oComando = objBase.Cria_Comando(" Select pj.id, pj.id_unico, cr.credencial_codif, cr.chave_codif From sgboletos_pjbank(nolock) as pj Inner Join credenciais_pjbank as cr on cr.id = pj.id_credencial Where isnull(pj.linkInfoBoleto, '') = '' and isnull(pj.tentativas_link_info, 0) < 5");
        oComando.CommandType = CommandType.Text;
        try
        {
            objBase.ExecuteQuery(ref oComando, ref oDt);
            return oDt;
        }
        catch (GoException goexc)
        {
            // Rethrows the same exception type carrying only the message; the inner exception and
            // stack trace are dropped.
            throw new GoException(goexc.Message);
        }
        catch (GoExceptionOperacional goexcOp)
        {
            throw new GoExceptionOperacional(goexcOp.Message);
        }
        catch (Exception exc)
        {
            throw new Exception(exc.Message);
        }
        finally
        {
            oComando.Dispose();
            if (oDt != null)
            {
                oDt.Dispose();
            }
        }
    }
    /// <summary>
    /// Stores the link and adds one to the attempt count in one statement. A null count is taken as
    /// 0, so a slip goes 0, 1, 2, 3, 4, 5 and then leaves the list.
    /// </summary>
    private void Consulta_Links_Detalhes_Operacao(int id, string link_qr_code)
    {
        DALTelmerix.csDALTelmerix objBase = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        DbCommand oComando = objBase.Cria_Comando("Update sgboletos_pjbank Set linkInfoBoleto = @p_link_info, tentativas_link_info = isnull(tentativas_link_info,0) + 1 Where id = @p_id");
        oComando.CommandType = CommandType.Text;

        DbParameter[] oParams =
        {
            objBase.Cria_Parametro("@p_id"),
            objBase.Cria_Parametro("@p_link_info")
        };

        foreach (DbParameter param in oParams)
        {
            if (param != oParams[0])
            {
                param.IsNullable = true;
            }
        }

        oParams[0].Value = id;
        oParams[1].Value = link_qr_code;

        oComando.Parameters.AddRange(oParams);

        try
        {
            objBase.ExecuteNonQuery(ref oComando);
        }
        catch (GoException goexc)
        {
            throw new GoException(goexc.Message);
        }
        catch (GoExceptionOperacional goexcOp)
        {
            throw new GoExceptionOperacional(goexcOp.Message);
        }
        catch (Exception exc)
        {
            throw new Exception(exc.Message);
        }
        finally
        {
            oComando.Dispose();
        }
    }
    #endregion

    #region Consulta_IZ_Link_Detalhe

    /// <summary>
    /// Fills the digitable line for slips under inactive credentials that have an info link but no
    /// remittance. It reads the public slip endpoint with a hash cut from the stored link, and
    /// errors are logged.
    /// </summary>
    private void Consulta_Boletos_IZ_Detalhes()
    {
        Boletos_PJBank objPJSdk = new Boletos_PJBank(_param.urlServ, _param.authPass, _param.ambienteProducao);
        DataTable oDt = null;

        try
        {
            oDt = Consulta_Boletos_IZ_Detalhes_Lista();
            if (oDt.Rows.Count == 0)
            {
                return;
            }

            int id;
            string link_qr_code;
            foreach (DataRow rowr in oDt.Rows)
            {
                id = Convert.ToInt32(rowr["id"]);
                link_qr_code = string.Empty;

                string link = rowr["linkInfoBoleto"].ToString();
                string hash = "";

                // The hash is the text between the last slash and the first question mark. For
                // ".../boleto/abc123?x=1" the slash is at position p and the '?' at q, so
                // Substring(p+1, q-p-1) gives "abc123". With no '?', everything after the last
                // slash is taken.
                int lastSlash = link.LastIndexOf('/') + 1;
                int questionMark = link.IndexOf('?');

                if (!string.IsNullOrEmpty(link))
                {
                    if (questionMark >= 0)
                        hash = link.Substring(lastSlash, questionMark - lastSlash);
                    else
                        hash = link.Substring(lastSlash);
                }
                // The digitable line comes back through the _boletoIZLinhaDigitavel field, not a
                // return value. When the call returns false, this row leaves the field untouched
                // and ignores it.
                if (Consulta_Detalhes_IZ_Boleto(hash) && !string.IsNullOrWhiteSpace(_boletoIZLinhaDigitavel))
                {
                    link_qr_code = _boletoIZLinhaDigitavel;
                }

                // Written even when empty, as the other passes do, so the row still counts an
                // attempt.
                Consulta_Boletos_IZ_Detalhes_Operacao(id, link_qr_code);
            }
            return;
        }
        catch (Exception exc)
        {
            var (errMsgBase, errMsgDetail) = ExtrairInfoExcecao(exc, "[PJBank_Cobranca.Consulta_Boletos_IZ_Detalhes]");

            GravarLog(errMsgBase, errMsgDetail);
        }
        finally
        {
            if (oDt != null)
            {
                oDt.Dispose();
            }
        }
    }

    /// <summary>
    /// Sends a GET-style request to the public slip endpoint; the base address comes from the
    /// PJBank_UrlBoletoPublico app setting when present. The call returns true only when the status
    /// is below 300 and the JSON body parses. In that case linhaDigitavel is stored in
    /// _boletoIZLinhaDigitavel, and it may be null if the key is absent.
    /// </summary>
    public bool Consulta_Detalhes_IZ_Boleto(string hash)
    {
        HttpResponseMessage req = null;

        try
        {
            // A new Utils instance replaces _oUtil on every call, so error handling always uses
            // the current settings.
            _oUtil = new Utils(_param.urlServ, _param.authPass, _param.ambienteProducao);
            req = _oUtil.Requisicao_Links((System.Configuration.ConfigurationManager.AppSettings["PJBank_UrlBoletoPublico"] ?? "https://pjbank.com.br/subadquirente/api/publico/boleto") + $"?i={hash}&info=1&formato=json&info_completa=1", "", "");

            if ((int)req.StatusCode < 300)
            {
                try
                {
                    // Blocks on the response body with .Result, which makes the method
                    // synchronous.
                    var responseBody = JObject.Parse(req.Content.ReadAsStringAsync().Result);
                    _boletoIZLinhaDigitavel = (string)responseBody["linhaDigitavel"];
                    return true;
                }
                catch (Exception)
                {
                    // A body that is not valid JSON is handled like an HTTP error: TrataErro fills
                    // _cod_ocorrencia and _msg_ocorrencia, and the method returns false.
                    _oUtil.TrataErro(req, ref _cod_ocorrencia, ref _msg_ocorrencia);
                }

            }
            else
            {
                _oUtil.TrataErro(req, ref _cod_ocorrencia, ref _msg_ocorrencia);
            }

            return false;
        }
        catch (Exception excSDK)
        {
            // Network or SDK failures surface as a plain Exception holding only the message.
            throw new Exception(excSDK.Message);
        }
        finally
        {
            if (req != null)
            {
                // The response is disposed on every path, including the early return of true.
                req.Dispose();
            }
        }
    }
    /// <summary>
    /// Lists slips under credentials flagged inactive that have no remittance and no digitable line
    /// but do have an info link. Each slip is listed only while tentativas_detalhes_info is below
    /// 5, so the hash extraction always gets a non-empty link.
    /// </summary>
    private DataTable Consulta_Boletos_IZ_Detalhes_Lista()
    {
        DALTelmerix.csDALTelmerix objBase = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DataTable oDt = new DataTable();
        DbCommand oComando = objBase.Cria_Comando(" Select b.id, id_unico, linkInfoBoleto From sgboletos_pjbank (nolock) as b Inner Join credenciais_pjbank (nolock) as c on c.id = b.id_credencial Where ISNULL(c.inativa,0) = 1 and isnull(idRemessa,0) = 0 and isnull(linhaDigitavel, '') = '' and isnull(linkInfoBoleto,'') <> ''  and isnull(tentativas_detalhes_info, 0) < 5");
        oComando.CommandType = CommandType.Text;
        try
        {
            // As in the other list methods, the returned table is also disposed in finally, and
            // the caller disposes it again when done.
            objBase.ExecuteQuery(ref oComando, ref oDt);
            return oDt;
        }
        catch (GoException goexc)
        {
            throw new GoException(goexc.Message);
        }
        catch (GoExceptionOperacional goexcOp)
        {
            throw new GoExceptionOperacional(goexcOp.Message);
        }
        catch (Exception exc)
        {
            throw new Exception(exc.Message);
        }
        finally
        {
            oComando.Dispose();
            if (oDt != null)
            {
                oDt.Dispose();
            }
        }
    }
    #endregion
}
