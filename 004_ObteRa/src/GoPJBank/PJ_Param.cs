using System;

namespace GoPJBank
{
    /// <summary>
    /// Parâmetros da integração com o PJBank (middleware), montados por PJBank.LeituraParametros a
    /// partir da licença e dos parâmetros do sistema ([PJB]...).
    /// </summary>
    public class PJ_Param
    {
        public string urlServ { get; set; }
        public string authPass { get; set; }
        public bool ambienteProducao { get; set; }
        public Uri urlMiddleware { get; set; }
        public int codigoLicencaCondo { get; set; }
        public DateTime? dt_ult_consulta { get; set; }
        public DateTime? dt_ult_consulta_extrato { get; set; }
        public DateTime? dt_ult_consulta_pagtos { get; set; }
        public decimal tarifa_padrao { get; set; }
        public decimal? tarifa_pjbank { get; set; }
        public string agencia_pjbank { get; set; }
        public bool agencia_padrao { get; set; }
        public bool param_agencia_carregado { get; set; }
        public string ddd { get; set; }
        public string telefone { get; set; }
        public string email { get; set; }
    }
}
