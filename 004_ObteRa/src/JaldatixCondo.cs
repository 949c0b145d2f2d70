using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Net.Http;
using System.Text;
using DALTelmerix;
using Newtonsoft.Json;
using ObteRa.JALDATIX_MODEL;
using SyvaVia;

/// <summary>
/// Integração do condomínio com o portal Jaldatix.
/// As alterações de unidades, contatos e membros ficam na fila das tabelas Jaldatix_* ("Aguardando envio"),
/// enviada pelo processo de integração (GRV); as reservas são atualizadas direto no portal.
/// O endereço do portal e a chave de acesso são os parâmetros [JDX]URL e [JDX]CHAVE do condomínio.
/// </summary>
public class JaldatixCondo
{
    #region Fila de integração
    /// <summary>
    /// Solicita o envio dos dados da unidade (cliente) ao portal.
    /// </summary>
    public void Atualiza_Unidade(char operacao, int codigo, string usuario, int id_log)
    {
        Solicita_Envio("Jaldatix_Unidades", operacao, codigo, null, usuario, id_log, null);
    }

    /// <summary>
    /// Solicita o envio dos contatos do cliente (tipo 0: contatos, 1: documento, 2: ambos).
    /// </summary>
    public void Atualiza_Contato_Cliente(char operacao, int codigo, int tipo, string usuario, int id_log, string email)
    {
        Solicita_Envio("Jaldatix_Contatos", operacao, codigo, tipo, usuario, id_log, email);
    }

    /// <summary>
    /// Solicita o envio dos contatos dos membros (conselho) vinculados ao cliente.
    /// </summary>
    public void Atualiza_Contatos_Membros(char operacao, int tipo, int codigo, string usuario, int id_log)
    {
        Solicita_Envio("Jaldatix_Membros", operacao, codigo, tipo, usuario, id_log, null);
    }

    /// <summary>
    /// Solicita o envio dos membros (conselho) vinculados ao cliente.
    /// </summary>
    public void Atualiza_Membros(char operacao, int codigo, string usuario, int id_log)
    {
        Solicita_Envio("Jaldatix_Membros", operacao, codigo, null, usuario, id_log, null);
    }

    private void Solicita_Envio(string tabela, char operacao, int codigo, int? tipo, string usuario, int id_log, string email)
    {
        csDALTelmerix cDados = new csDALTelmerix();
        string cTextSql = "Update " + tabela + " "
                        + "   Set data_solicit = getdate(), usuario_solicit = @p_Usuario, operacao = Case When ( isnull(id_jaldatix,'') = '' and @p_Operacao <> 'D' ) Then 'I' Else @p_Operacao End, id_log = @p_Id_Log, "
                        + "       data_proc = null, tipo = isnull(@p_Tipo, tipo), email = isnull(@p_email, email), enviado = 0, reenviar = 0, ocorrencia = 0, msg_ocorrencia = 'Aguardando envio' "
                        + " Where codigo = @p_Codigo";

        DbCommand cCmd = cDados.Cria_Comando(cTextSql);
        cCmd.CommandType = CommandType.Text;

        DbParameter[] cPrm = new DbParameter[6];
        cPrm[0] = cDados.Cria_Parametro("@p_Operacao");
        cPrm[1] = cDados.Cria_Parametro("@p_Codigo");
        cPrm[2] = cDados.Cria_Parametro("@p_Usuario");
        cPrm[3] = cDados.Cria_Parametro("@p_Id_Log");
        cPrm[4] = cDados.Cria_Parametro("@p_Tipo");
        cPrm[5] = cDados.Cria_Parametro("@p_email");

        for (int i = 1; i < cPrm.Length; i++) { cPrm[i].IsNullable = true; }

        cPrm[0].Value = operacao.ToString();
        cPrm[1].Value = codigo;
        cPrm[2].Value = usuario;
        cPrm[3].Value = id_log;
        cPrm[4].Value = tipo.HasValue ? (object)tipo.Value : DBNull.Value;
        cPrm[5].Value = string.IsNullOrEmpty(email) ? (object)DBNull.Value : email;

        cCmd.Parameters.AddRange(cPrm);

        try
        {
            cDados.ExecuteNonQuery(ref cCmd);
        }
        catch (Exception ex) { throw new Exception(ex.Message.ToString()); }
        finally
        {
            cCmd = null;
            cDados = null;
        }
    }
    #endregion

    #region Reservas
    /// <summary>
    /// Informa ao portal a situação da cobrança de uma reserva (metodo: invoiced, uninvoiced, paid).
    /// </summary>
    public void Requisicao_ReservaJaldatixPost(string json, string idReserva, string metodo, int codigoCliente)
    {
        string url;
        using (HttpClient client = Cliente(codigoCliente, out url))
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url + "reservations/" + idReserva + "/" + metodo)
            {
                Content = new StringContent(json, Encoding.UTF8, "application/json")
            };
            HttpResponseMessage response = client.SendAsync(request).Result;

            if (!response.IsSuccessStatusCode)
                throw new GoExceptionOperacional("[Jaldatix] " + response.Content.ReadAsStringAsync().Result);
        }
    }

    /// <summary>
    /// Cancela a reserva no portal, com o motivo informado.
    /// </summary>
    public CancelamentoReservaRetorno Requisicao_ReservaJaldatixDelete(string motivo, string idReserva, int codigoCliente)
    {
        string url;
        using (HttpClient client = Cliente(codigoCliente, out url))
        {
            string json = JsonConvert.SerializeObject(new BoletoErro { reason = motivo });
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Delete, url + "reservations/" + idReserva)
            {
                Content = new StringContent(json, Encoding.UTF8, "application/json")
            };
            HttpResponseMessage response = client.SendAsync(request).Result;
            string retorno = response.Content.ReadAsStringAsync().Result;

            if (!response.IsSuccessStatusCode)
                throw new GoExceptionOperacional("[Jaldatix] " + retorno);

            return JsonConvert.DeserializeObject<CancelamentoReservaRetorno>(retorno);
        }
    }

    /// <summary>
    /// Endereço do portal e chave de acesso (parâmetros [JDX]URL e [JDX]CHAVE do condomínio).
    /// </summary>
    private static void Parametros(out string url, out string chave)
    {
        url = null;
        chave = null;
        System.Collections.ArrayList lstParam = new ParamSistema().ListaParametrosValor(0, "'[JDX]URL','[JDX]CHAVE'", 85);
        // A lista vem como nome, valor, nome, valor.
        for (int i = 0; i + 1 < lstParam.Count; i += 2)
        {
            if (lstParam[i].ToString() == "[JDX]URL" && !Convert.IsDBNull(lstParam[i + 1]))
                url = lstParam[i + 1].ToString();
            if (lstParam[i].ToString() == "[JDX]CHAVE" && !Convert.IsDBNull(lstParam[i + 1]))
                chave = lstParam[i + 1].ToString();
        }
        if (string.IsNullOrWhiteSpace(url))
            throw new GoExceptionOperacional("Endereço do Jaldatix ([JDX]URL) não configurado.");
        if (!url.EndsWith("/"))
            url += "/";
    }

    /// <summary>
    /// Cliente HTTP com o token de acesso do cliente (licença); devolve também o endereço do portal.
    /// </summary>
    private static HttpClient Cliente(int codigoCliente, out string url)
    {
        string chave;
        Parametros(out url, out chave);

        HttpClient client = new HttpClient();
        FormUrlEncodedContent credenciais = new FormUrlEncodedContent(new Dictionary<string, string>
        {
            { "grant_type", "client_credentials" },
            { "client_id", codigoCliente.ToString() },
            { "client_secret", chave ?? string.Empty }
        });
        HttpResponseMessage response = client.PostAsync(url + "auth/token", credenciais).Result;
        string retorno = response.Content.ReadAsStringAsync().Result;
        if (!response.IsSuccessStatusCode)
        {
            client.Dispose();
            throw new GoExceptionOperacional("[Jaldatix] " + retorno);
        }

        Token token = JsonConvert.DeserializeObject<Token>(retorno);
        client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue(token.token_type ?? "Bearer", token.access_token);
        return client;
    }
    #endregion
}
