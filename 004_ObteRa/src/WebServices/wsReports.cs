/*
 * Exposes report templates and their variables over SOAP, passing each call straight to
 * SyvaVia.Reports or ReportsDataBase. Every method binds the AutenticaWs header to
 * AutenticaWsValue. The identifCliente argument is accepted but never passed on. Returned
 * DataTables pass through WsUtility.Nomear so they serialize with a name.
 */
using System.ComponentModel;
using System.Data;
using System.Web.Services;
using System.Web.Services.Protocols;

/// <summary>
/// Serviço dos modelos de relatório (Stimulsoft) e suas variáveis; o trabalho é de SyvaVia.Reports.
/// </summary>
[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(Name = "wsReportsSoap", ConformsTo = WsiProfiles.BasicProfile1_1)]
[ToolboxItem(false)]
public class wsReports : System.Web.Services.WebService
{
    /// <summary>
    /// Filled from the incoming SOAP header; AutenticaWsExtensao checks it after deserialization,
    /// before the method body runs.
    /// </summary>
    public AutenticaWs AutenticaWsValue;

    #region Modelos

    [WebMethod]
    [SoapHeader("AutenticaWsValue")]
    public DataTable Reports_Sel(int? id, int? sistema, string classe, string chave, bool SoDescricao, string titulo, string titulo_like, string identifCliente)
    {
        // A result table with no name is renamed "Table" so it can be serialized.
        return WsUtility.Nomear(new SyvaVia.Reports().Reports_Sel(id, sistema, classe, chave, SoDescricao, titulo, titulo_like));
    }

    [WebMethod]
    [SoapHeader("AutenticaWsValue")]
    public int Reports_Operacao(char tp, int? id, int? sistema, string classe, string titulo, string chave, byte[] Valor, bool? padrao, int? versao, string identifCliente)
    {
        return new SyvaVia.Reports().Reports_Operacao(tp, id, sistema, classe, titulo, chave, Valor, padrao, versao);
    }


    [WebMethod]
    [SoapHeader("AutenticaWsValue")]
    public DataSet RetornaDataSetModelo(string classe, string identifCliente)
    {
        // Returns one table per "SP" row of the class, named Table1, Table2 and so on in row
        // order, inside the "Telmerix" DataSet.
        return new ReportsDataBase().RetornaDataSetModelo(classe);
    }

    #endregion

    #region Variáveis

    [WebMethod]
    [SoapHeader("AutenticaWsValue")]
    public DataTable Reports_Variaveis_Sel(int idReport, string identifCliente)
    {
        return WsUtility.Nomear(new SyvaVia.Reports().Reports_Variaveis_Sel(idReport));
    }

    [WebMethod]
    [SoapHeader("AutenticaWsValue")]
    public int Reports_Variaveis_Operacao(char tp, int? id, int? idReport, string nome, string valorPadrao, string descricao, string tipo, bool? obrigatorio, byte[] report, string tituloReport, string versaoReport, string identifCliente)
    {
        return new SyvaVia.Reports().Reports_Variaveis_Operacao(tp, id, idReport, nome, valorPadrao, descricao, tipo, obrigatorio, report, tituloReport, versaoReport);
    }

    [WebMethod]
    [SoapHeader("AutenticaWsValue")]
    public void CopiarVariaveis(int idModeloBase, int idNovoModelo, string identifCliente)
    {
        // Nothing is returned, so failures surface only as SOAP faults.
        new SyvaVia.Reports().CopiarVariaveis(idModeloBase, idNovoModelo);
    }

    #endregion
}
