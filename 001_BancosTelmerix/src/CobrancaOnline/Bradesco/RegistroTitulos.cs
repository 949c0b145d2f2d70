/*
 * Sends one slip registration to the address in the account row and keeps the reply's error
 * fields. The constructor reads url_registro once. Each RegistraBoleto call pairs that account row
 * with a slip row, posts and waits for the reply, then overwrites Cod_Erro and Descr_Erro, so they
 * describe only the latest call.
 */
using System;
using System.Data;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CobrancaOnline.Bradesco
{
    /// <summary>
    /// Registers one slip with Bradesco: the JSON request built by Helpers is posted to the
    /// account's url_registro, and the answer's cdErro and msgErro become Cod_Erro and Descr_Erro.
    /// </summary>
    public class RegistroTitulos
    {
        private DataRow _cta;

        private string UrlRegistro { get; set; }

        private string _cod_Erro;

        public string Cod_Erro
        {
            get { return _cod_Erro; }
        }

        private string _descr_Erro;

        public string Descr_Erro
        {
            get { return _descr_Erro; }
        }

        public RegistroTitulos(DataRow cta)
        {
            try
            {
                _cta = cta;
                UrlRegistro = cta["url_registro"].ToString();
            }
            catch (Exception ex)
            {
                // Rethrows with the message only, so callers get a plain Exception without the
                // original type or stack.
                throw new Exception(ex.Message);
            }
        }

        public void RegistraBoleto(DataRow boleto)
        {
            try
            {
                RegistroRequisicao requisicao = new Helpers().GeraRequisicaoBoleto(boleto, _cta);

                using (HttpClient client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(10);

                    StringContent conteudo = new StringContent(JsonConvert.SerializeObject(requisicao), Encoding.UTF8, "application/json");
                    // Result blocks until the reply arrives; the body is parsed whatever the HTTP
                    // status is.
                    HttpResponseMessage resposta = client.PostAsync(UrlRegistro, conteudo).Result;
                    string retorno = resposta.Content.ReadAsStringAsync().Result;

                    JObject oRetorno = JObject.Parse(retorno);
                    // A missing key leaves the matching error field null rather than failing.
                    _cod_Erro = (string)oRetorno["cdErro"];
                    _descr_Erro = (string)oRetorno["msgErro"];
                }
            }
            catch (Exception ex)
            {
                // Failures surfacing through Result arrive wrapped in an AggregateException, so
                // the inner message is reported when there is one.
                throw new Exception("(RegistraBoleto) - " + (ex.InnerException ?? ex).Message);
            }
        }
    }
}
