/*
 * Registers a boleto with Santander in two web-service calls that share a client certificate.
 * Registra_Boleto first calls Solicita_Ticket, which sends the boleto data as 24 key/value entries
 * built by DadosBoleto and gets back a ticket. It then calls Registrar_Cobranca, which sends that
 * ticket with a date, station and NSU derived from the recibo. The account row passed to the
 * constructor supplies the service URLs, certificate name, station, convenio, environment flag,
 * and the issue and discount dates. The status and error text of the registration are kept in
 * Cod_Erro and Desc_Erro, and failures are rethrown as plain exceptions carrying only the message.
 */
using System;
using System.Data;
using BancosTelmerix.Santander_DBL_Ticket;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using BancosTelmerix.Santander_YMB_Cobranca;
using PriveLin;

namespace CobrancaOnline.Santander
{
    public class RegistroTitulosSantander
    {
        /// <summary>
        /// Set by Solicita_Ticket and reused by Registrar_Cobranca, so the ticket call must come
        /// first; Registra_Boleto keeps that order.
        /// </summary>
        private X509Certificate2 cert;

        private string UrlRequisicao { get; set; }

        private string UrlRegistro { get; set; }

        private string Requerente_Cert { get; set; }

        private string Estacao { get; set; }

        /// <summary>
        /// Left-padded to 9 digits in the constructor; a longer value keeps its full length.
        /// </summary>
        private string Convenio;

        /// <summary>
        /// Kept for data_agendamento and data_desconto, which are read from the account row at
        /// request time rather than from the boleto.
        /// </summary>
        private DataRow _cta;

        private bool _ambiente_producao;
                        
        private string _cod_Erro;

        /// <summary>
        /// Holds the situacao from the last registration response. It is null before any, and keeps
        /// its old value if a later call throws before the response arrives.
        /// </summary>
        public string Cod_Erro
        {
            get { return _cod_Erro; }
        }

        private string _descr_Erro;

        public string Desc_Erro
        {
            get { return _descr_Erro; }
        }

        /// <summary>
        /// Only copies and converts account columns; no service is contacted here. A missing
        /// column, or a value that Convert.ToBoolean cannot read, makes construction fail.
        /// </summary>
        public RegistroTitulosSantander(DataRow cta)
        {
            try
            {
                _cta = cta;
                UrlRequisicao = cta["url_servico"].ToString();
                Requerente_Cert = cta["certificado"].ToString();
                UrlRegistro = cta["url_registro"].ToString();
                Estacao = cta["cod_estacao"].ToString();
                Convenio = cta["convenio"].ToString().PadLeft(9, '0');
                _ambiente_producao = Convert.ToBoolean(cta["ambiente_producao"]);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// The NSU is the recibo padded to 8 digits, so "123" becomes "00000123". If the ticket
        /// request throws, registration is never attempted.
        /// </summary>
        public void Registra_Boleto(DataRow boleto)
        {
            try
            {
                ticketResponse response = Solicita_Ticket(boleto);

                string nsu = boleto["recibo"].ToString().PadLeft(8, '0');

                Registrar_Cobranca(response, nsu);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// The certificate is looked up by name on each call and attached before the request. The
        /// proxy is disposed in finally even when create throws.
        /// </summary>
        private ticketResponse Solicita_Ticket(DataRow boleto)
        {
            TicketEndpointService ticket = new TicketEndpointService();

            try
            {
                ticket.Url = UrlRequisicao;
                ticket.Timeout = 10000;

                CertificadoDigital c = new CertificadoDigital(true);
                cert = c.SelecionarPorNome(Requerente_Cert);
                ticket.ClientCertificates.Add(cert);

                ticketRequest Request = new ticketRequest();
                // expiracao and sistema are fixed values sent with every ticket.
                Request.expiracao = 100;
                Request.sistema = "YMB";
                Request.dados = DadosBoleto(boleto);
                return ticket.create(Request);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ticket.Dispose();
            }
        }

        /// <summary>
        /// Needs the response from Solicita_Ticket and the cert field that method set.
        /// </summary>
        private void Registrar_Cobranca(ticketResponse response, string nsu)
        {
            CobrancaV2EndpointService cobranca = new CobrancaV2EndpointService();

            try
            {
                // The NSU date is the account's data_agendamento as ddMMyyyy, the same value
                // DadosBoleto sends as the issue date.
                string data_agendamento = Convert.ToDateTime(_cta["data_agendamento"]).ToString("ddMMyyyy");
                cobranca.Url = UrlRegistro;
                cobranca.ClientCertificates.Add(cert);
                cobranca.Timeout = 10000;

                tituloGenericRequest Request = new tituloGenericRequest();

                Request.dtNsu = data_agendamento;
                Request.estacao = Estacao;

                Request.ticket = response.ticket;

                // In test mode the NSU is prefixed, so "00000123" is sent as "TST00000123" with
                // tpAmbiente "T".
                if (_ambiente_producao)
                {
                    Request.nsu = nsu;
                    Request.tpAmbiente = "P";
                }
                else
                {
                    Request.nsu = "TST" + nsu;
                    Request.tpAmbiente = "T";
                }

                tituloGenericResponse GenericResponse = cobranca.registraTitulo(Request);

                // Only these two response fields are kept. The method returns normally whatever
                // situacao the service reports, so the caller must read Cod_Erro to learn the
                // outcome.
                _cod_Erro = GenericResponse.situacao;
                _descr_Erro = GenericResponse.descricaoErro;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                cobranca.Dispose();
            }
        }        

        /// <summary>
        /// Builds a fixed array of 24 entries filled by index, so adding a key needs a larger array
        /// and a new index. Numeric fields are left-padded with zeros but not cut, so a value
        /// longer than its width is sent at full length.
        /// </summary>
        private ticketRequestEntry[] DadosBoleto(DataRow boleto)
        {
            try
            {
                ticketRequestEntry[] entry_santander = new ticketRequestEntry[24];

                // The document type is padded to 2 digits and the number to 15; for example, type
                // "1" becomes "01".
                string tipo_inscricao_pagador = boleto["tipo_inscricao_pagador"].ToString().PadLeft(2, '0');

                string inscricao_pagador = boleto["inscricao_pagador"].ToString().PadLeft(15, '0');

                // The name is trimmed but not cut. The address is cut to 40 characters and the
                // city to 20, while bairro and estado are sent untrimmed.
                string nome_pagador = boleto["nome_pagador"].ToString().Trim();

                string endereco_pagador = boleto["endereco_pagador"].ToString().Trim();

                if (endereco_pagador.Length > 40)
                {
                    endereco_pagador = endereco_pagador.Substring(0, 40);
                }

                string bairro_pagador = boleto["bairro_pagador"].ToString();

                string cidade_pagador = boleto["cidade_pagador"].ToString().Trim();

                if (cidade_pagador.Length > 20)
                {
                    cidade_pagador = cidade_pagador.Substring(0, 20);
                }

                string estado_pagador = boleto["estado_pagador"].ToString();

                string cep_pagador = boleto["cep_pagador"].ToString().PadLeft(8, '0');

                string nro_bancario = boleto["nro_bancario"].ToString().PadLeft(13, '0');

                string recibo = boleto["recibo"].ToString();

                string vencimento = Convert.ToDateTime(boleto["vencimento"]).ToString("ddMMyyyy");

                string data_agendamento = Convert.ToDateTime(_cta["data_agendamento"]).ToString("ddMMyyyy");

                // Commas are removed from the value's text before padding, so "150,75" becomes
                // "15075" and then "0000000015075". The result therefore relies on the text using
                // a comma as decimal separator.
                string valor_titulo = boleto["valor_titulo"].ToString().Replace(",", "").PadLeft(13, '0');

                string dias_baixa = boleto["dias_baixa"].ToString().PadLeft(2, '0');

                string dias_multa = string.Empty;

                string perc_multa = string.Empty;

                // A nonzero percentage is sent without its comma and padded to 4, so "2,00"
                // becomes "0200". Zero sends "0000" with "00" days, and Convert.ToDecimal throws
                // on DBNull.
                if (Convert.ToDecimal(boleto["perc_multa"]) != 0)
                {
                    perc_multa = boleto["perc_multa"].ToString().Replace(",", "").PadLeft(4, '0');
                    dias_multa = boleto["dias_multa"].ToString().PadLeft(2, '0');
                }
                else
                {
                    dias_multa = "00";
                    perc_multa = "0000";
                }

                string tipo_desconto = string.Empty;
                string vr_desconto = string.Empty;
                string data_desconto = string.Empty;

                // A nonzero discount is sent as type "1" with a 13-digit value, and its limit date
                // comes from the account row's data_desconto. No discount sends type "0", thirteen
                // zeros and "00000000".
                if (Convert.ToDecimal(boleto["vr_desconto"]) != 0)
                {
                    tipo_desconto = "1";
                    vr_desconto = boleto["vr_desconto"].ToString().Replace(",", "").PadLeft(13, '0');
                    data_desconto = Convert.ToDateTime(_cta["data_desconto"]).ToString("ddMMyyyy");
                }
                else
                {
                    tipo_desconto = "0";
                    vr_desconto = "0".PadLeft(13, '0');
                    data_desconto = "00000000";
                }

                //CONVENIO
                entry_santander[0] = new ticketRequestEntry { key = "CONVENIO.COD-BANCO", value = "0033" };
                entry_santander[1] = new ticketRequestEntry { key = "CONVENIO.COD-CONVENIO", value = Convenio };

                //PAGADOR
                entry_santander[2] = new ticketRequestEntry { key = "PAGADOR.TP-DOC", value = tipo_inscricao_pagador };
                entry_santander[3] = new ticketRequestEntry { key = "PAGADOR.NUM-DOC", value = inscricao_pagador };
                entry_santander[4] = new ticketRequestEntry { key = "PAGADOR.NOME", value = nome_pagador };
                entry_santander[5] = new ticketRequestEntry { key = "PAGADOR.ENDER", value = endereco_pagador };
                entry_santander[6] = new ticketRequestEntry { key = "PAGADOR.BAIRRO", value = bairro_pagador };
                entry_santander[7] = new ticketRequestEntry { key = "PAGADOR.CIDADE", value = cidade_pagador };
                entry_santander[8] = new ticketRequestEntry { key = "PAGADOR.UF", value = estado_pagador };
                entry_santander[9] = new ticketRequestEntry { key = "PAGADOR.CEP", value = cep_pagador };

                //TITULO
                entry_santander[10] = new ticketRequestEntry { key = "TITULO.NOSSO-NUMERO", value = nro_bancario };
                // SEU-NUMERO is the recibo as stored, without padding, while the NSU uses the
                // padded form.
                entry_santander[11] = new ticketRequestEntry { key = "TITULO.SEU-NUMERO", value = recibo };
                entry_santander[12] = new ticketRequestEntry { key = "TITULO.DT-VENCTO", value = vencimento };
                entry_santander[13] = new ticketRequestEntry { key = "TITULO.DT-EMISSAO", value = data_agendamento };
                entry_santander[14] = new ticketRequestEntry { key = "TITULO.ESPECIE", value = "17" };
                entry_santander[15] = new ticketRequestEntry { key = "TITULO.VL-NOMINAL", value = valor_titulo };

                //MORA
                entry_santander[16] = new ticketRequestEntry { key = "TITULO.PC-MULTA", value = perc_multa };
                entry_santander[17] = new ticketRequestEntry { key = "TITULO.QT-DIAS-MULTA", value = dias_multa };

                //DESCONTO
                entry_santander[18] = new ticketRequestEntry { key = "TITULO.TP-DESC", value = tipo_desconto };
                entry_santander[19] = new ticketRequestEntry { key = "TITULO.VL-DESC", value = vr_desconto };
                entry_santander[20] = new ticketRequestEntry { key = "TITULO.DT-LIMI-DESC", value = data_desconto };

                //PROTESTO E BAIXA
                entry_santander[21] = new ticketRequestEntry { key = "TITULO.TP-PROTESTO", value = "3" };
                entry_santander[22] = new ticketRequestEntry { key = "TITULO.QT-DIAS-PROTESTO", value = "00" };
                // Protest type and days are fixed; only the dias_baixa column, padded to 2 digits,
                // varies here.
                entry_santander[23] = new ticketRequestEntry { key = "TITULO.QT-DIAS-BAIXA", value = dias_baixa };

                return entry_santander;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
