/*
 * Finds which receipt codes in the cndrecib table carry a reservation id, by building one
 * parameterized IN query over the given list and returning a map from receipt code to reservation
 * id. Receipts that are not found or have no reservation are absent from the map. Errors are
 * rethrown with the method name prefixed to the message.
 */
using GoPJBank.Enums;
using GoPJBank.Models.Requests;
using GoPJBank.Models.Responses;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;
using System.Windows.Forms;

public partial class PJBank_Cobranca : IDisposable {

    ///<summary>
    /// Verifica quais recibos foram gerados por reserva e retorna o id_reserva correspondente
    /// </summary>
    /// <param name="recibos">Lista de códigos de recibos para verificar</param>
    /// <returns>Dicionário com chave = código do recibo e valor = id_reserva</returns>
    Dictionary<int, string> VerificaBoletoReservas(List<int> recibos) {
        Dictionary<int, string> recibosReservas = new Dictionary<int, string>();

        // A null or empty list returns an empty map before any command is built, which also keeps
        // the SQL from ending in an empty "IN ()".
        if (recibos == null || recibos.Count == 0) {
            return recibosReservas;
        }

        DALTelmerix.csDALTelmerix dalBanco = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        StringBuilder sql = new StringBuilder("Select recibo, ISNULL(id_reserva_jaldatix,'') as id_reserva From cndrecib (nolock) Where recibo IN (");

        DbParameter[] parametros = new DbParameter[recibos.Count];

        // Each code gets its own numbered parameter, so three codes give "IN
        // (@p_Recibo0,@p_Recibo1,@p_Recibo2)".
        for (int i = 0; i < recibos.Count; i++) {
            if (i > 0)
                sql.Append(",");

            string paramName = "@p_Recibo" + i.ToString();
            sql.Append(paramName);

            parametros[i] = dalBanco.Cria_Parametro(paramName);
            parametros[i].Value = recibos[i];
        }

        sql.Append(")");

        DbCommand dbCmd = dalBanco.Cria_Comando(sql.ToString());
        dbCmd.CommandType = System.Data.CommandType.Text;
        dbCmd.Parameters.AddRange(parametros);

        System.Data.DataTable dtbRecibosReservas = new System.Data.DataTable();

        try {
            dalBanco.ExecuteQuery(ref dbCmd, ref dtbRecibosReservas);

            foreach (System.Data.DataRow row in dtbRecibosReservas.Rows) {
                int codRecibo = Convert.ToInt32(row["recibo"]);
                string idReserva = row["id_reserva"].ToString();

                // ISNULL turns a missing id into an empty string, so receipts without a
                // reservation are skipped here; a repeated code only overwrites its own key.
                if (!String.IsNullOrEmpty(idReserva)) {
                    recibosReservas[codRecibo] = idReserva;
                }
            }

            return recibosReservas;
        } catch (GoException e) {
            // Each catch rethrows the same exception type it caught, with only the message carried
            // over and the method name prefixed.
            throw new GoException("[VerificaBoletoReservas]" + e.Message);
        } catch (GoExceptionOperacional e) {
            throw new GoExceptionOperacional("[VerificaBoletoReservas]" + e.Message);
        } catch (Exception e) {
            throw new Exception("[VerificaBoletoReservas]" + e.Message);
        } finally {
            // Runs on success and on failure; the returned map keeps its extracted values after
            // the table is disposed.
            dbCmd.Dispose();
            if (dtbRecibosReservas != null) dtbRecibosReservas.Dispose();
        }
    }
}
