using System;

namespace SaasAPI
{
    /// <summary>Dados de acesso de um cliente da nuvem (resposta de /cliente/connectioninfo).</summary>
    [Serializable]
    public class AcessoCliente
    {
        public int Codigo { get; set; }
        public string IdentifCliente { get; set; }
        public int Cliente { get; set; }
        public string Nome { get; set; }
        public string StringConexao { get; set; }
        public int CodigoCliente { get; set; }
        public string JsonAcesso { get; set; }
        public string JsonKey { get; set; }
    }

    /// <summary>Servidor e aliases das aplicações de um ambiente da nuvem (tabela cinLicenca).</summary>
    public class InfoAmbiente
    {
        public string Servidor { get; set; }
        public string AliasAdm { get; set; }
        public string AliasCondo { get; set; }
        public string AliasFolha { get; set; }
        public string AliasGerencial { get; set; }
        public string AliasImoveis { get; set; }
        public string AliasNotas { get; set; }
    }
}
