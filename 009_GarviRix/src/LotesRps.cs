/*
 * Stores NFS-e lot records and updates the nfiscal and nfempres rows they refer to. Lot inserts,
 * updates and deletes all go through LotesRps_Operacao, whose one-letter code picks the action,
 * and lot queries go through the full LotesRps_Lista. The invoice methods (GravarInfoNfse,
 * AtualizaNotaCancelada, GravarProtocoloRps, AtualizarUltLote, RetirarProtocoloRps) always use
 * _StringConexao and never take the web path. Invoice numbers placed into SQL text pass through
 * ListaNumeros, and other values go in as parameters through CriaParametro. Each database call
 * creates its own csDALTelmerix_Nfe.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;

/// <summary>
/// Each operation either runs stored procedures or SQL through the connection string, or calls
/// wsTalsaRia. The web service path is taken whenever _UrlWebService is not blank.
/// </summary>
public class LotesRps
{
    #region "PROPRIEDADES/VARIAVEIS"
    /// <summary>
    /// Only the first constructor sets this field; an instance built for the web service leaves it
    /// null.
    /// </summary>
    protected internal string _StringConexao;
    protected internal string _Usuario;
    /// <summary>
    /// Sent with every web service call, together with _Usuario.
    /// </summary>
    protected internal String _IdentifCliente;
    #endregion
    /// <summary>
    /// Created only by the web constructor; the local constructor leaves it null.
    /// </summary>
    private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;
    private String _UrlWebService;

    public LotesRps(string StringConexao)
    {
        _StringConexao = StringConexao;
    }

    /// <summary>
    /// The service URL is the base URL with "wsTalsaRia.asmx" added directly, so the base URL
    /// must end with a slash.
    /// </summary>
    public LotesRps(String UrlWebService, String Usuario, String Senha, String Controle, String ApplicationName, String IdentifCliente)
    {
        // The credentials go into an AutenticaWs object attached to the proxy, so every later call
        // through oComplementos carries them.
        var wsautentica = new SyraNor.wsTalsaRia.AutenticaWs();
        wsautentica.Usuario = Usuario;
        wsautentica.Senha = Senha;
        wsautentica.Controle = Controle;
        wsautentica.ApplicationName = ApplicationName;
        _IdentifCliente = IdentifCliente;

        _UrlWebService = UrlWebService;
        oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia();
        oComplementos.Url = UrlWebService + "wsTalsaRia.asmx";
        oComplementos.AutenticaWsValue = wsautentica;
    }

    /// <summary>
    /// Chama a procedure que realiza a pesquisa dos lotes de RPS.
    /// </summary>
    /// <returns>Retorna uma DataTable com a lista de lotes de RPS.</returns>
    public System.Data.DataTable LotesRps_Lista(int? id, int? empresa, string protocolo, int? lote, DateTime? periodo_ini, DateTime? periodo_fin, int? situacao, bool? pendentes)
    {
        // This overload always queries the database directly, whatever _UrlWebService holds. The
        // public shortcuts below choose between it and the web service.
        DataTable dt = new DataTable();
        csDALTelmerix_Nfe sqldb = new csDALTelmerix_Nfe(_StringConexao);
        System.Data.Common.DbCommand cmd = sqldb.Cria_Comando("NFSSP_LOTESRPS_LISTA");
        cmd.CommandType = System.Data.CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] pars = new System.Data.Common.DbParameter[9];
        pars[0] = sqldb.Cria_Parametro("@p_ID");
        pars[1] = sqldb.Cria_Parametro("@p_EMPRESA");
        pars[2] = sqldb.Cria_Parametro("@p_PROTOCOLO");
        pars[3] = sqldb.Cria_Parametro("@p_LOTE");
        pars[4] = sqldb.Cria_Parametro("@p_PERIODO_INI");
        pars[5] = sqldb.Cria_Parametro("@p_PERIODO_FIN");
        pars[6] = sqldb.Cria_Parametro("@p_SITUACAO");
        pars[7] = sqldb.Cria_Parametro("@p_PENDENTES");
        pars[8] = sqldb.Cria_Parametro("@p_USERNAME");

        // Every parameter except @p_ID is flagged nullable.
        for (int i = 1; i < pars.Length; i++) pars[i].IsNullable = true;

        pars[0].Value = id;
        pars[1].Value = empresa;
        pars[2].Value = protocolo;
        pars[3].Value = lote;
        pars[4].Value = periodo_ini;
        pars[5].Value = periodo_fin;
        pars[6].Value = situacao;
        pars[7].Value = pendentes;
        // @p_USERNAME gets a value only when _Usuario differs from the empty string.
        if (_Usuario != string.Empty) pars[8].Value = _Usuario;

        cmd.Parameters.AddRange(pars);

        try
        {
            sqldb.ExecuteQuery(ref cmd, ref dt);

            return dt;
        }
        catch (Exception ex)
        { throw new Exception(ex.Message); }
        finally { cmd = null; sqldb = null; dt = null; }
    }

    public System.Data.DataTable LotesRps_Lista(int id)
    {
        try
        {
            // Looks up a single lot by id, with every other filter null.
            if (String.IsNullOrWhiteSpace(_UrlWebService)) return LotesRps_Lista(id, null, null, null, null, null, null, null);
            else return oComplementos.LotesRps_Lista(id, null, null, null, null, null, null, null, _IdentifCliente, _Usuario);
        }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    public System.Data.DataTable LotesRps_ListaPendentes(int empresa)
    {
        try
        {
            // Lists the company's lots with only the pendentes filter set to true.
            if (String.IsNullOrWhiteSpace(_UrlWebService)) return LotesRps_Lista(null, empresa, null, null, null, null, null, true);
            else return oComplementos.LotesRps_Lista(null, empresa, null, null, null, null, null, true, _IdentifCliente, _Usuario);
        }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    public int LotesRps_Operacao(string tp, int? id, int? empresa, string protocolo, int? lote, int? situacao, string descricao, byte[] ArqXML, string Lista_Rps)
    {
        DataTable dt = new DataTable();
        csDALTelmerix_Nfe sqldb = new csDALTelmerix_Nfe(_StringConexao);
        System.Data.Common.DbCommand cmd = sqldb.Cria_Comando("NFSSP_LOTESRPS_OPERACAO");
        cmd.CommandType = System.Data.CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] pars = new System.Data.Common.DbParameter[10];
        pars[0] = sqldb.Cria_Parametro("@p_TP");
        pars[1] = sqldb.Cria_Parametro("@p_ID");
        pars[2] = sqldb.Cria_Parametro("@p_EMPRESA");
        pars[3] = sqldb.Cria_Parametro("@p_PROTOCOLO");
        pars[4] = sqldb.Cria_Parametro("@p_LOTE");
        pars[5] = sqldb.Cria_Parametro("@p_SITUACAO");
        pars[6] = sqldb.Cria_Parametro("@p_DESC_RETORNO");
        pars[7] = sqldb.Cria_Parametro("@p_ARQ_XML");
        pars[8] = sqldb.Cria_Parametro("@p_LISTA_RPS");
        pars[9] = sqldb.Cria_Parametro("@p_OUT");

        for (int i = 1; i < pars.Length; i++) pars[i].IsNullable = true;

        pars[0].Value = tp;
        pars[1].Value = id;
        pars[2].Value = empresa;
        pars[3].Value = protocolo;
        pars[4].Value = lote;
        pars[5].Value = situacao;
        pars[6].Value = descricao;
        pars[7].Value = ArqXML;
        pars[8].Value = Lista_Rps;
        // @p_OUT is the only output parameter and is typed Int32 so it can be converted below.
        pars[9].Direction = ParameterDirection.Output;
        pars[9].DbType = DbType.Int32;

        cmd.Parameters.AddRange(pars);

        try
        {
            sqldb.ExecuteNonQuery(ref cmd);

            // A null output value becomes 0.
            if (pars[9].Value != null)
                return Convert.ToInt32(pars[9].Value);
            else
                return 0;
        }
        catch (Exception ex)
        { throw new Exception(ex.Message); }
        finally { cmd = null; sqldb = null; }
    }

    public int LotesRps_Inserir(int empresa, string protocolo, int lote, string lista_rps)
    {
        try
        {
            // An insert sends no id, no status and no XML, with an empty description.
            if (String.IsNullOrWhiteSpace(_UrlWebService)) return LotesRps_Operacao("I", null, empresa, protocolo, lote, null, "", null, lista_rps);
            else return oComplementos.LotesRps_Operacao("I", null, empresa, protocolo, lote, null, "", null, lista_rps, _IdentifCliente, _Usuario);
        }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// Chama o método para alteração do lote de RPS
    /// </summary>
    public void LotesRps_Alterar(int id, int situacao, string descricao, byte[] ArqXML)
    {
        try
        {
            // This overload sends a null RPS list.
            if (String.IsNullOrWhiteSpace(_UrlWebService)) LotesRps_Operacao("U", id, null, null, null, situacao, descricao, ArqXML, null);
            else oComplementos.LotesRps_Operacao("U", id, null, null, null, situacao, descricao, ArqXML, null, _IdentifCliente, _Usuario);
        }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// Chama o método para alteração do lote de RPS
    /// </summary>
    public void LotesRps_Alterar(int id, int situacao, string descricao, byte[] ArqXML, string lista_rps)
    {
        try
        {
            // Same update as the overload above, but with the RPS list passed through.
            if (String.IsNullOrWhiteSpace(_UrlWebService)) LotesRps_Operacao("U", id, null, null, null, situacao, descricao, ArqXML, lista_rps);
            else oComplementos.LotesRps_Operacao("U", id, null, null, null, situacao, descricao, ArqXML, lista_rps, _IdentifCliente, _Usuario);
        }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// Chama o método para exclusão do lote de RPS
    /// </summary>
    public void LotesRps_Excluir(int id)
    {
        try
        {
            // A delete sends only the lot id.
            if (String.IsNullOrWhiteSpace(_UrlWebService)) LotesRps_Operacao("D", id, null, null, null, null, null, null, null);
            else oComplementos.LotesRps_Operacao("D", id, null, null, null, null, null, null, null, _IdentifCliente, _Usuario);
        }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    public string GravarInfoNfse(string empresa, string rps, string nfse, string cod_verificacao, string data_emissao)
    {
        // An empty protocol leaves the protocolo_autorizacao column unchanged in the update.
        return GravarInfoNfse(empresa, rps, nfse, cod_verificacao, data_emissao, string.Empty);
    }

    public string GravarInfoNfse(string empresa, string rps, string nfse, string cod_verificacao, string data_emissao, string protocolo_autorizacao)
    {
        csDALTelmerix_Nfe sqldb = new csDALTelmerix_Nfe(_StringConexao);
        // The protocol column and its parameter are added under the same test, so the placeholders
        // always match the parameters. On success the SQL text itself is returned.
        string sqlUpd = "update nfiscal set nro_rps = @nro_rps ,data_hora_rps = @data_hora_rps ,cod_rps = @cod_rps";
        if (!string.IsNullOrWhiteSpace(protocolo_autorizacao)) sqlUpd = sqlUpd + " ,protocolo_autorizacao = @protocolo_autorizacao";
        sqlUpd = sqlUpd + " where empresa = @empresa and numero = @numero";

        System.Data.Common.DbCommand cmd = sqldb.Cria_Comando(sqlUpd);
        cmd.CommandType = System.Data.CommandType.Text;
        cmd.Parameters.Add(CriaParametro(sqldb, "@nro_rps", nfse));
        cmd.Parameters.Add(CriaParametro(sqldb, "@data_hora_rps", data_emissao));
        cmd.Parameters.Add(CriaParametro(sqldb, "@cod_rps", cod_verificacao));
        if (!string.IsNullOrWhiteSpace(protocolo_autorizacao)) cmd.Parameters.Add(CriaParametro(sqldb, "@protocolo_autorizacao", protocolo_autorizacao));
        cmd.Parameters.Add(CriaParametro(sqldb, "@empresa", empresa));
        cmd.Parameters.Add(CriaParametro(sqldb, "@numero", rps));

        try
        {
            sqldb.ExecuteNonQuery(ref cmd);
            return sqlUpd;
        }
        catch (Exception ex)
        { throw new Exception(ex.Message); }
        finally { AtualizaNotaCancelada(empresa, rps); cmd = null; sqldb = null; }
    }

    public string AtualizaNotaCancelada(string empresa, string rps)
    {
        csDALTelmerix_Nfe sqldb = new csDALTelmerix_Nfe(_StringConexao);
        // Only rows with situacao 'C' and a non-zero nro_rps are flagged. Run right after
        // GravarInfoNfse, this marks a cancelled note once its NFS-e number is recorded.
        string sqlUpd = "update nfiscal set retorno_cancelamento = 1 where empresa = @empresa and numero = @numero"
                        + " and situacao = 'C' and isnull(nro_rps,0) <> 0";

        System.Data.Common.DbCommand cmd = sqldb.Cria_Comando(sqlUpd);
        cmd.CommandType = System.Data.CommandType.Text;
        cmd.Parameters.Add(CriaParametro(sqldb, "@empresa", empresa));
        cmd.Parameters.Add(CriaParametro(sqldb, "@numero", rps));

        try
        {
            sqldb.ExecuteNonQuery(ref cmd);
            return sqlUpd;
        }
        catch (Exception ex)
        { throw new Exception(ex.Message); }
        finally { cmd = null; sqldb = null; }
    }

    public void GravarProtocoloRps(string Rps_ids, string LoteRpsId)
    {
        csDALTelmerix_Nfe sqldb = new csDALTelmerix_Nfe(_StringConexao);

        // The numbers are placed directly into the IN list after ListaNumeros filters them. The
        // filter is on numero only, not on empresa.
        System.Data.Common.DbCommand cmd = sqldb.Cria_Comando("Update nfiscal Set LoteRpsId = @LoteRpsId Where numero in (" + ListaNumeros(Rps_ids) + ")");
        cmd.CommandType = System.Data.CommandType.Text;
        cmd.Parameters.Add(CriaParametro(sqldb, "@LoteRpsId", LoteRpsId));

        try
        {
            sqldb.ExecuteNonQuery(ref cmd);
        }
        catch (Exception ex)
        { throw new Exception(ex.Message); }
        finally { cmd = null; sqldb = null; }
    }

    public void AtualizarUltLote(int Empresa, int Lote)
    {
        csDALTelmerix_Nfe sqldb = new csDALTelmerix_Nfe(_StringConexao);
        // Both values are ints, so they are concatenated into the SQL without parameters.
        System.Data.Common.DbCommand cmd = sqldb.Cria_Comando("Update nfempres set ult_lote = " + Lote.ToString() + " where codigo = " + Empresa.ToString());
        cmd.CommandType = System.Data.CommandType.Text;

        try
        { sqldb.ExecuteNonQuery(ref cmd); }
        catch (Exception ex)
        { throw new Exception(ex.Message); }
        finally { cmd = null; sqldb = null; }
    }

    public void RetirarProtocoloRps(string LoteRpsId)
    {
        csDALTelmerix_Nfe sqldb = new csDALTelmerix_Nfe(_StringConexao);

        // Unlinks every note that carries this lot id.
        System.Data.Common.DbCommand cmd = sqldb.Cria_Comando("Update nfiscal Set LoteRpsId = null Where LoteRpsId = @LoteRpsId");
        cmd.CommandType = System.Data.CommandType.Text;
        cmd.Parameters.Add(CriaParametro(sqldb, "@LoteRpsId", LoteRpsId));

        try
        {
            sqldb.ExecuteNonQuery(ref cmd);
        }
        catch (Exception ex)
        { throw new Exception(ex.Message); }
        finally { cmd = null; sqldb = null; }

    }

    public void RetirarProtocoloRps(string LoteRpsId, string Rps_Ids)
    {
        csDALTelmerix_Nfe sqldb = new csDALTelmerix_Nfe(_StringConexao);

        // Unlinks only the listed numbers, and only if they still carry this lot id.
        System.Data.Common.DbCommand cmd = sqldb.Cria_Comando("Update nfiscal Set LoteRpsId = null Where LoteRpsId = @LoteRpsId and numero in (" + ListaNumeros(Rps_Ids) + ")");
        cmd.CommandType = System.Data.CommandType.Text;
        cmd.Parameters.Add(CriaParametro(sqldb, "@LoteRpsId", LoteRpsId));

        try
        {
            sqldb.ExecuteNonQuery(ref cmd);
        }
        catch (Exception ex)
        { throw new Exception(ex.Message); }
        finally { cmd = null; sqldb = null; }

    }

    private static System.Data.Common.DbParameter CriaParametro(csDALTelmerix_Nfe sqldb, string nome, string valor)
    {
        System.Data.Common.DbParameter par = sqldb.Cria_Parametro(nome);
        // A null value is stored as an empty string, never as a database null.
        par.Value = valor ?? string.Empty;
        return par;
    }

    /// <summary>
    /// Keeps only the comma-separated items that parse as long, normalized. For example, "12,
    /// abc,0034" becomes "12,34". Null or empty input gives an empty string.
    /// </summary>
    private static string ListaNumeros(string ids)
    {
        List<string> numeros = new List<string>();
        foreach (string item in (ids ?? string.Empty).Split(','))
        {
            long numero;
            if (long.TryParse(item.Trim(), out numero)) numeros.Add(numero.ToString());
        }
        return string.Join(",", numeros);
    }
}
