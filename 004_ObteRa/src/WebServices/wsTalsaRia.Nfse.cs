/*
 * Exposes the NFS-e operations as SOAP methods on the same service class. Note and NFS-e company
 * listings go through NotasFiscaisNfse. Work on RPS batches goes through LotesRps: listing them,
 * running an operation, recording note data and setting or clearing protocols. Each operation
 * builds a fresh worker from the connection string in BaseUtility and forwards its arguments, so
 * nothing is kept between calls and this code imposes no call order. DataTable results pass
 * through T from the other partial file, while the DataSet from NotasFiscais_Lista is returned as
 * built.
 */
using System;
using System.Data;
using System.Web.Services;
using System.Web.Services.Protocols;
using SyvaVia;

/// <summary>Operações de NFS-e do serviço dos complementos: lotes de RPS e notas (GarviRix).</summary>
public partial class wsTalsaRia
{
    #region NFS-e

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataSet NotasFiscais_Lista(int empresa, int? rpsini, int? rpsfin, DateTime? dtini, DateTime? dtfin, int? cod_ibge, string usuario, string identifCliente)
    {
        // The constructor takes the dates before the RPS range, the reverse of this method's
        // parameter order, and gets a literal null as its last argument. Keep the two orders
        // matched when either signature changes.
        return new NotasFiscaisNfse(empresa, dtini, dtfin, rpsini, rpsfin, cod_ibge, usuario, BaseUtility.Retorna_StringConexao(), null).NotasFiscais_Lista();
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable EmpresaNfse_Lista(int codigo, string identifCliente, string usuario)
    {
        // This constructor overload takes only the company code and user, not the period and RPS
        // filters used by NotasFiscais_Lista.
        return T(new NotasFiscaisNfse(codigo, usuario, BaseUtility.Retorna_StringConexao(), null).EmpresaNfse_Lista());
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable LotesRps_Lista(int? id, int? empresa, string protocolo, int? lote, DateTime? periodo_ini, DateTime? periodo_fin, int? situacao, bool? pendentes, string identifCliente, string usuario)
    {
        return T(Lotes().LotesRps_Lista(id, empresa, protocolo, lote, periodo_ini, periodo_fin, situacao, pendentes));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public int LotesRps_Operacao(string tp, int? id, int? empresa, string protocolo, int? lote, int? situacao, string descricao, byte[] ArqXML, string Lista_Rps, string identifCliente, string usuario)
    {
        return Lotes().LotesRps_Operacao(tp, id, empresa, protocolo, lote, situacao, descricao, ArqXML, Lista_Rps);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public string GravarInfoNfse(string empresa, string rps, string nfse, string cod_verificacao, string data_emissao, string protocolo_autorizacao, string identifCliente, string usuario)
    {
        return Lotes().GravarInfoNfse(empresa, rps, nfse, cod_verificacao, data_emissao, protocolo_autorizacao);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public void GravarProtocoloRps(string Rps_ids, string LoteRpsId, string identifCliente, string usuario)
    {
        // The RPS id list comes first here, but RetirarProtocoloRps takes the lot id first. Each
        // operation forwards in its own order, so swapping them silently mixes up the ids.
        Lotes().GravarProtocoloRps(Rps_ids, LoteRpsId);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public void RetirarProtocoloRps(string LoteRpsId, string Rps_Ids, string identifCliente, string usuario)
    {
        Lotes().RetirarProtocoloRps(LoteRpsId, Rps_Ids);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public void AtualizarUltLote(int empresa, int lote, string identifCliente, string usuario)
    {
        Lotes().AtualizarUltLote(empresa, lote);
    }

    private static LotesRps Lotes()
    {
        // Every LotesRps operation gets its own instance bound only to the connection string. The
        // caller's user is not part of it.
        return new LotesRps(BaseUtility.Retorna_StringConexao());
    }

    #endregion
}
