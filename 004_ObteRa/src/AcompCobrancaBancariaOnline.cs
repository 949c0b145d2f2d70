/*
 * Runs the stored procedures behind the online bank collection follow-up: ListarAcompanhamento and
 * ListarRecibos read remittances and their receipts into DataTables, while Reenviar and
 * CancelarRemessa run the resend and cancel procedures for a remittance or a single receipt. Each
 * method builds its own csDALTelmerix and stored-procedure command, sends DBNull for omitted
 * optional values and lets ExecuteQuery fill a DataTable. Once their command is built, the resend
 * and cancel paths keep any error message, rethrow it, and in a finally block hand the returned
 * rows to LOG_Processamento. That method turns the rows into an HTML summary and writes it through
 * GoLOG with the start time and the message.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using SyvaVia;

/// <summary>
/// Summary description for AcompCobrancaBancariaOnline
/// </summary>
public class AcompCobrancaBancariaOnline
{
    /// <summary>
    /// The class keeps no fields, so each call stands alone and instances can be created freely.
    /// </summary>
    public AcompCobrancaBancariaOnline()
	{
	}

	/// <summary>
	/// Lista os recibos presentes no acompanhamento
	/// </summary>
    /// <param name="data_inicial">Data de início da consulta</param>        
    /// <param name="data_final">Data final da consulta</param>        
    /// <param name="conta_bancaria">Conta bancária</param>        
    /// <param name="usuario">Usuário</param>        
    /// <param name="id_remessa">ID da remessa</param>
    /// <param name="cod_banco">Banco que a remessa irá</param>
    /// <param name="com_rejeicoes">Remessas realizadas com recibos rejeitados</param>
    /// <param name="recibo">Número do recibo</param>
    /// <param name="nro_bancario">Número bancário</param>
    /// <returns>DataTable com os resultados buscados</returns>
    public DataTable ListarAcompanhamento(DateTime? data_inicial, DateTime? data_final, int? conta_bancaria, string usuario, int? id_remessa, int? cod_banco, Boolean? com_rejeicoes, int? recibo, string nro_bancario)
    {
        // A new data-access object is made per call, so no connection or command is shared between
        // methods.
        DALTelmerix.csDALTelmerix database = new DALTelmerix.csDALTelmerix();
        DataTable dtDados = new DataTable();

        DbCommand cmd = database.Cria_Comando("GSG_ACOMP_COBRANCA_BANCARIA_ONLINE");

        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] parameters = new DbParameter[10];

        parameters[0] = database.Cria_Parametro("@p_sistema");
        parameters[1] = database.Cria_Parametro("@p_Data_Inicial");
        parameters[2] = database.Cria_Parametro("@P_Data_Final");
        parameters[3] = database.Cria_Parametro("@p_Conta_Bancaria");
        parameters[4] = database.Cria_Parametro("@p_Usuario");
        parameters[5] = database.Cria_Parametro("@p_idRemessa");
        parameters[6] = database.Cria_Parametro("@p_Cod_Banco");
        parameters[7] = database.Cria_Parametro("@p_Com_Rejeicoes");
        parameters[8] = database.Cria_Parametro("@p_Recibo");
        parameters[9] = database.Cria_Parametro("@p_nro_bancario");

        // Every parameter is marked nullable so omitted filters can be sent as DBNull instead of
        // being rejected.
        for (int i = 0; i < parameters.Length; i++)
        {
            parameters[i].IsNullable = true;
        }

        // The system code is always sent and never null, so results are scoped to the current
        // system whatever filters are given.
        parameters[0].Value = BaseUtility.GetCodigoSistema();
        // The cast to object lets ?? pick between the boxed value and DBNull; a null DateTime?
        // boxes to null, so data_inicial null becomes DBNull, while conta_bancaria 5 is sent as 5.
        parameters[1].Value = (object)data_inicial ?? DBNull.Value;
        parameters[2].Value = (object)data_final ?? DBNull.Value;
        parameters[3].Value = (object)conta_bancaria ?? DBNull.Value;
        parameters[4].Value = (object)usuario ?? DBNull.Value;
        parameters[5].Value = (object)id_remessa ?? DBNull.Value;
        parameters[6].Value = (object)cod_banco ?? DBNull.Value;
        parameters[7].Value = (object)com_rejeicoes ?? DBNull.Value;
        parameters[8].Value = (object)recibo ?? DBNull.Value;
        // Only null maps to DBNull here, so an empty nro_bancario string is sent as an empty
        // string, not as an omitted filter.
        parameters[9].Value = (object)nro_bancario ?? DBNull.Value;

        cmd.Parameters.AddRange(parameters);

        try
        {
            // ExecuteQuery fills dtDados through the ref argument; the method returns that same
            // table.
            database.ExecuteQuery(ref cmd, ref dtDados);
            return dtDados;
        }
        catch (GoException err)
        {
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional errOp)
        {
            throw new GoExceptionOperacional(errOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
	/// Lista os recibos presentes no acompanhamento
	/// </summary>
    /// <param name="id_remessa">ID da remessa</param>    
    /// <returns>DataTable com os resultados buscados</returns>
    public DataTable ListarRecibos(int id_remessa)
    {
        DALTelmerix.csDALTelmerix database = new DALTelmerix.csDALTelmerix();
        DataTable dtDados = new DataTable();

        // Unlike the listing query, the remittance id here is a plain int and always has a value,
        // so no parameter is marked nullable.
        DbCommand cmd = database.Cria_Comando("GSG_ACOMP_COBR_BANCARIA_ONLINE_RECIBOS");

        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] parameters = new DbParameter[2];

        parameters[0] = database.Cria_Parametro("@p_IdRemessa");
        parameters[1] = database.Cria_Parametro("@p_Sistema");

        parameters[0].Value = id_remessa;
        parameters[1].Value = BaseUtility.GetCodigoSistema();

        cmd.Parameters.AddRange(parameters);

        try
        {
            database.ExecuteQuery(ref cmd, ref dtDados);
            return dtDados;
        }
        catch (GoException err)
        {
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional errOp)
        {
            throw new GoExceptionOperacional(errOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Reenvia os recibos pendentes da remessa
    /// </summary>
    /// <param name="sClasse">Classe que foi chamada para realizar o reenvio</param>
    /// <param name="idRemessa">ID da remessa</param>
    /// <param name="sRecibo">Número do recibo para reenvio</param>
    /// <param name="auxRemessa">Variável auxiliar contendo o id remessa, caso a variável do recibo esteja nula</param>
    public void Reenviar(string sClasse, string idRemessa, string sRecibo, string auxRemessa)
    {
        // The start time is taken before any parsing or database work, so the logged interval
        // covers the whole resend.
        DateTime dtInicio = DateTime.Now;
        // Stays empty on success, so a successful run is logged with an empty occurrence.
        string ocorrencia = string.Empty;
        DataTable dtRecibo = new DataTable();

        int? int_remessa = null;

        if (!string.IsNullOrEmpty(idRemessa))
        {
            // Convert.ToInt32 throws on non-numeric text such as "12a"; this happens before the
            // try block, so no log entry is written in that case. An empty string leaves the value
            // null, which is later sent as DBNull.
            int_remessa = Convert.ToInt32(idRemessa);
        };
        int? recibo = null;

        if (!string.IsNullOrEmpty(sRecibo))
        {
            recibo = Convert.ToInt32(sRecibo);
        };

        DALTelmerix.csDALTelmerix database = new DALTelmerix.csDALTelmerix();

        DbCommand cmd = database.Cria_Comando("GSG_ACOMP_COBRANCA_BANCARIA_ONLINE_REENVIO");

        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] parameters = new DbParameter[3];

        parameters[0] = database.Cria_Parametro("@p_idRemessa");
        parameters[1] = database.Cria_Parametro("@p_Recibo");
        parameters[2] = database.Cria_Parametro("@p_Usuario");

        for (int i = 0; i < parameters.Length; i++)
        {
            parameters[i].IsNullable = true;
        }

        parameters[0].Value = (object)int_remessa ?? DBNull.Value;
        parameters[1].Value = (object)recibo ?? DBNull.Value;
        // The acting user is read from the ASP.NET membership provider's current user, not taken
        // from an argument.
        parameters[2].Value = System.Web.Security.Membership.GetUser().UserName;

        cmd.Parameters.AddRange(parameters);

        try
        {
            // The rows returned by the procedure are what the log lists; LOG_Processamento reads
            // their "recibo" column.
            database.ExecuteQuery(ref cmd, ref dtRecibo);
        }
        catch (GoException err)
        {
            ocorrencia = err.Message;
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional errOp)
        {
            ocorrencia = errOp.Message;
            throw new GoExceptionOperacional(errOp.Message);
        }
        catch (Exception ex)
        {
            ocorrencia = ex.Message;
            throw new Exception(ex.Message);
        }
        finally
        {
            // Runs on success and on failure. The log key is idRemessa, falling back to auxRemessa
            // when idRemessa is empty: resending one receipt with idRemessa "" and auxRemessa "37"
            // logs 37. If logging itself throws here, that exception replaces any error already
            // leaving the try block.
            LOG_Processamento($"{sClasse} - Reenvio", (!string.IsNullOrEmpty(idRemessa) ? idRemessa : auxRemessa), dtRecibo, dtInicio, ocorrencia);

            parameters = null;
            database = null;
            cmd = null;
        }
    }

    /// <summary>
    /// Grava o log do processamento
    /// </summary>
    /// <param name="sClasse">Classe que foi chamado o log</param>
    /// <param name="idRemessa">ID da remessa</param>
    /// <param name="oRecibo">Recibo</param>
    /// <param name="dtInicio">Data de início do processamento</param>
    /// <param name="ocorrencia">Alguma ocorrência que tenha registrado para o reenvio</param>
    private void LOG_Processamento(string sClasse, string idRemessa, DataTable oRecibo, DateTime dtInicio, string ocorrencia)
    {
        GoLOG log = null;
        StringBuilder sbMensagem = null;

        string auxRecibos = string.Empty;

        try
        {
            log = new GoLOG();
            sbMensagem = new StringBuilder();

            if (!string.IsNullOrEmpty(idRemessa))
            {

                // The follow-up number line is written only when an id is known; otherwise the
                // message starts with the receipt line.
                sbMensagem.AppendFormat("<strong>Nº do acompanhamento:</strong> {0}", idRemessa);

                sbMensagem.Append("<br />");
            }

            if (oRecibo != null)
            {
                // Joins the "recibo" column of every row with ", ": rows 101, 102 and 103 give
                // "101, 102, 103". A table without that column makes the indexer throw, which the
                // catches below rewrap.
                foreach (DataRow dr in oRecibo.Rows)
                {
                    if (auxRecibos.ToString() == "")
                    {
                        auxRecibos = dr["recibo"].ToString();
                    }
                    else
                    {
                        auxRecibos = auxRecibos + ", " + dr["recibo"].ToString();
                    }
                }

                // More than one row uses the plural label; one or zero rows use the singular, zero
                // giving an empty list. Both callers pass a table created before the query, so an
                // empty result arrives as zero rows, not null.
                if (oRecibo.Rows.Count > 1)
                {
                    sbMensagem.AppendFormat("<strong>Recibos:</strong> {0}", auxRecibos);
                }
                else
                {
                    sbMensagem.AppendFormat("<strong>Recibo:</strong> {0}", auxRecibos);
                }
            }
            else
            {
                sbMensagem.AppendFormat("<strong>Recibo:</strong> ");
            }

            sbMensagem.Append("<br />");

            // The summary goes in as the previous value with a null current value. The end time is
            // taken now, so data_ini to data_fin spans the whole operation.
            log.Gravar(Funcao: sClasse,
                        Operacao: 'P',
                        Valor_anterior: sbMensagem.ToString(),
                        Valor_atual: null,
                        origem: 0,
                        codigo1: null,
                        codigo2: null,
                        codigo3: null,
                        codigo4: null,
                        codigo5: null,
                        codigo6: null,
                        data_ini: dtInicio,
                        data_fin: DateTime.Now,
                        ocorrencia: ocorrencia);
        }
        catch (GoException err)
        {
            // Because this runs inside the caller's finally, any error raised while logging is
            // rethrown to that caller.
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional errOp)
        {
            throw new GoExceptionOperacional(errOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            log = null;
            sbMensagem = null;
        }
    }

    /// <summary>
    /// Realiza o cancelamento da remessa
    /// </summary>
    /// <param name="sClasse">Classe que foi chamada para realizar o reenvio</param>
    /// <param name="idRemessa">ID da remessa</param>
    /// <param name="sRecibo">Número do recibo para reenvio</param>
    /// <param name="auxRemessa">Variável auxiliar contendo o id remessa, caso a variável do recibo esteja nula</param>
    public void CancelarRemessa(string sClasse, string idRemessa, string sRecibo, string auxRemessa)
    {
        try
        {
            // Forwards with no list id, which the five-argument overload sends as DBNull.
            CancelarRemessa(sClasse, idRemessa, sRecibo, auxRemessa, null);
        }
        catch (GoException err)
        {
            // The inner overload already rewrapped the error, so rewrapping again keeps the same
            // message.
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional errOp)
        {
            throw new GoExceptionOperacional(errOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Realiza o cancelamento da remessa
    /// </summary>
    /// <param name="sClasse">Classe que foi chamada para realizar o reenvio</param>
    /// <param name="idRemessa">ID da remessa</param>
    /// <param name="sRecibo">Número do recibo para reenvio</param>
    /// <param name="auxRemessa">Variável auxiliar contendo o id remessa, caso a variável do recibo esteja nula</param>
    /// <param name="id_lista">Lista</param>
    public void CancelarRemessa(string sClasse, string idRemessa, string sRecibo, string auxRemessa, int? id_lista)
    {
        // Same flow as Reenviar: parse the ids, run the procedure, then log in finally, with an
        // extra optional list id.
        DateTime dtInicio = DateTime.Now;
        string ocorrencia = string.Empty;
        DataTable dtRecibo = new DataTable();

        int? int_remessa = null;

        if (!string.IsNullOrEmpty(idRemessa))
        {
            int_remessa = Convert.ToInt32(idRemessa);
        };
        int? recibo = null;

        if (!string.IsNullOrEmpty(sRecibo))
        {
            // A non-numeric sRecibo throws here, before the try block, so no cancellation is
            // logged.
            recibo = Convert.ToInt32(sRecibo);
        };

        DALTelmerix.csDALTelmerix database = new DALTelmerix.csDALTelmerix();

        DbCommand cmd = database.Cria_Comando("GSG_ACOMP_COBRANCA_BANCARIA_ONLINE_CANCELAMENTO");

        cmd.CommandType = CommandType.StoredProcedure;

        // Four parameters here; the list id is the only one Reenviar does not send.
        DbParameter[] parameters = new DbParameter[4];

        parameters[0] = database.Cria_Parametro("@p_idRemessa");
        parameters[1] = database.Cria_Parametro("@p_Recibo");
        parameters[2] = database.Cria_Parametro("@p_Usuario");
        parameters[3] = database.Cria_Parametro("@p_ID_Lista");

        for (int i = 0; i < parameters.Length; i++)
        {
            parameters[i].IsNullable = true;
        }

        parameters[0].Value = (object)int_remessa ?? DBNull.Value;
        parameters[1].Value = (object)recibo ?? DBNull.Value;
        parameters[2].Value = System.Web.Security.Membership.GetUser().UserName;
        // A null id_lista becomes DBNull, which is what the four-argument overload always
        // produces.
        parameters[3].Value = (object)id_lista ?? DBNull.Value; 
        cmd.Parameters.AddRange(parameters);

        try
        {
            database.ExecuteQuery(ref cmd, ref dtRecibo);
        }
        catch (GoException err)
        {
            ocorrencia = err.Message;
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional errOp)
        {
            ocorrencia = errOp.Message;
            throw new GoExceptionOperacional(errOp.Message);
        }
        catch (Exception ex)
        {
            ocorrencia = ex.Message;
            throw new Exception(ex.Message);
        }
        finally
        {
            // Logged under "sClasse - Cancelamento de Remessa", with the same fallback from an
            // empty idRemessa to auxRemessa as the resend log.
            LOG_Processamento($"{sClasse} - Cancelamento de Remessa", (!string.IsNullOrEmpty(idRemessa) ? idRemessa : auxRemessa), dtRecibo, dtInicio, ocorrencia);

            parameters = null;
            database = null;
            cmd = null;
        }
    }
}
