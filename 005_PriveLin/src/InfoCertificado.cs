using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace PriveLin
{
    /// <summary>
    /// Informações do certificado digital selecionado: cadastro na aplicação web (Id, Nome, PIN,
    /// Tipo), o certificado e a chave usada na assinatura.
    /// </summary>
    public class InfoCertificado
    {
        /// <summary>
        /// Id do cadastro do certificado (tb_Certificados_Digitais); nulo quando não cadastrado
        /// </summary>
        public Int32? Id { get; set; }

        /// <summary>
        /// Nome do certificado (nome simples do titular)
        /// </summary>
        public String Nome { get; set; }

        /// <summary>
        /// PIN do certificado A3, criptografado (SolvaDex.CryptorEngine)
        /// </summary>
        public String PIN { get; set; }

        /// <summary>
        /// Indica se o PIN deverá ser solicitado ao usuário
        /// </summary>
        public Boolean Solicitar_PIN { get; set; }

        /// <summary>
        /// Tipo do certificado (A1, A3 ...)
        /// </summary>
        public TipoCertificado? Tipo { get; set; }

        /// <summary>
        /// Indica se o certificado está cadastrado na aplicação web
        /// </summary>
        public Boolean CadastradoAplicacaoWeb { get; set; }

        /// <summary>
        /// Certificado digital
        /// </summary>
        public X509Certificate2 Certificado { get; set; }

        /// <summary>
        /// Chave privada usada na assinatura
        /// </summary>
        public AsymmetricAlgorithm Chave { get; set; }
    }
}
