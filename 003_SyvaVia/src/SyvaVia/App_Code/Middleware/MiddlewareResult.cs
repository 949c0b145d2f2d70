using System;
using Newtonsoft.Json;

namespace SyvaVia.App_Code.Middleware
{
    /// <summary>Resposta do middleware: corpo (JSON/XML do serviço consumido) ou mensagem de erro.</summary>
    public class MiddlewareResult
    {
        [JsonProperty("body")]
        public string Body { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }

    /// <summary>Resposta de um método com pdf=true: o documento (Base64 quando pedido).</summary>
    public class MiddlewareResultPdf
    {
        [JsonProperty("pdf")]
        public string Pdf { get; set; }
    }

    /// <summary>Resposta de auth/token.</summary>
    public class MiddlewareAuthResult
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }
    }

    /// <summary>Consulta de repasse (InadimplenciaZero) sem resultado: o middleware responde 300.</summary>
    public class ConsultaRepasseNotFoundException : Exception
    {
        public ConsultaRepasseNotFoundException() : base("Repasse não encontrado.")
        {
        }
    }
}
