/*
 * Maintains the administrative bank statement used for reconciliation. Listar runs the list
 * procedure with five optional filters. Operacao sends one maintenance request, identified by an
 * operation character, together with an audit-log entry. gravarSaldoPartida_Adm writes the
 * administrative opening balance directly into atbconta. Nullable arguments are mapped to
 * DBNull.Value, the ADO.NET marker for a database NULL, before they are sent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

    [Serializable]   
    public class Conciliacao_ManutExtratoAdmin : Processo
    {
        public Conciliacao_ManutExtratoAdmin()
        {
        }

        public DataTable Listar(int? contabancaria, bool? mostrar_lancto, int? dfrecnum, DateTime? dataPeriodoIni, DateTime? dataPeriodoFin)
        {
            DataTable dt = new DataTable();

            DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix();

            DbCommand cmd = null;            
            cmd = dal.Cria_Comando("GLBSP_CONCILIACAO_MANUT_EXTRATO_ADM_LISTA");
            
            cmd.CommandType = CommandType.StoredProcedure;

            DbParameter[] oParam = new DbParameter[5];
            oParam[0] = dal.Cria_Parametro("@p_ContaBancaria");
            oParam[1] = dal.Cria_Parametro("@p_LanctosConciliados");
            oParam[2] = dal.Cria_Parametro("@p_Dfrecnum");
            oParam[3] = dal.Cria_Parametro("@P_PeriodoInicial");
            oParam[4] = dal.Cria_Parametro("@P_PeriodoFinal");

            for (int i = 0; i < oParam.Length; i++)
                oParam[i].IsNullable = true;

            oParam[0].Value = (object)contabancaria ?? DBNull.Value;
            oParam[1].Value = (object)mostrar_lancto ?? DBNull.Value;
            oParam[2].Value = (object)dfrecnum ?? DBNull.Value;
            oParam[3].Value = (object)dataPeriodoIni ?? DBNull.Value;
            oParam[4].Value = (object)dataPeriodoFin ?? DBNull.Value;

            cmd.Parameters.AddRange(oParam);
            
            try
            {
                dal.ExecuteQuery(ref cmd, ref dt);

                return dt;
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception ex)
            {
                // Unlike Operacao, other exceptions leave Listar as plain Exception carrying only
                // the message.
                throw new Exception(ex.Message);
            }
        }        

        /// <summary>
        /// Only operacao is required. Every other argument may be null and is then sent as
        /// DBNull.Value.
        /// </summary>
        public void Operacao(char operacao, int? dfrecnum, int? contabancaria, DateTime? data_lancto, int? categoria, string historico, int? documento, decimal? valor)
        {
            DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix();

            DbCommand cmd = dal.Cria_Comando("GLBSP_CONCILIACAO_MANUT_EXTR_ADM_OPERACAO");

            cmd.CommandType = CommandType.StoredProcedure;

            DbParameter[] oParam = new DbParameter[9];
            oParam[0] = dal.Cria_Parametro("@p_Operacao");
            oParam[1] = dal.Cria_Parametro("@p_Dfrecnum");
            oParam[2] = dal.Cria_Parametro("@p_ContaBancaria");
            oParam[3] = dal.Cria_Parametro("@p_DataLancto");
            oParam[4] = dal.Cria_Parametro("@p_Categoria");
            oParam[5] = dal.Cria_Parametro("@p_Historico");
            oParam[6] = dal.Cria_Parametro("@p_Documento");
            oParam[7] = dal.Cria_Parametro("@p_Valor");
            oParam[8] = dal.Cria_Parametro("@p_Dfrecnum_Novo");

            for (int i = 0; i < oParam.Length; i++)
                oParam[i].IsNullable = true;

            oParam[0].Value = operacao;
            oParam[1].Value = (object)dfrecnum ?? DBNull.Value;
            oParam[2].Value = (object)contabancaria ?? DBNull.Value;
            oParam[3].Value = (object)data_lancto ?? DBNull.Value;
            oParam[4].Value = (object)categoria ?? DBNull.Value;
            oParam[5].Value = (object)historico ?? DBNull.Value;
            oParam[6].Value = (object)documento ?? DBNull.Value;
            oParam[7].Value = (object)valor ?? DBNull.Value;
            // @p_Dfrecnum_Novo is the only output parameter; it is typed Int32 and left without an
            // input value.
            oParam[8].Direction = ParameterDirection.Output;
            oParam[8].DbType = DbType.Int32;

            cmd.Parameters.AddRange(oParam);

            try
            {
                #region log de auditoria
                // The audit entry names table cbextadm, the key pattern "dfrecnum = {0}" and the
                // columns to record. The date column is converted with SQL Server style 103. The
                // entry is set on this dal before ExecuteNonQuery runs.
                dal.ParamLog = new DALTelmerix.ParamLog[1] { new DALTelmerix.ParamLog("cbextadm", "dfrecnum = {0}", "conta_bancaria, convert(varchar(10), data, 103) as data, categoria, historico, documento, valor, dfrecnum", "Manutenção do Extrato Administrativo", operacao, "1", "8", 0, null, null, null) };
                #endregion

                dal.ExecuteNonQuery(ref cmd);
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            finally
            {
                oParam = null;
                dal = null; 
                cmd = null;
            }
        }

        /// <summary>
        /// A null saldoPartida writes NULL into saldo_partadm, and contaBancaria selects the row by
        /// atbconta.codigo. The method does not check how many rows were updated.
        /// </summary>
        public void gravarSaldoPartida_Adm(int contaBancaria, decimal? saldoPartida)
        {
            DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix();

            DbCommand cmd = dal.Cria_Comando("Update atbconta " +
                                            "Set saldo_partadm = @p_SaldoPartida " +
                                            "Where codigo = @p_ContaBancaria");

            cmd.CommandType = CommandType.Text;

            DbParameter[] oParam = new DbParameter[2];
            oParam[0] = dal.Cria_Parametro("@p_SaldoPartida");
            oParam[1] = dal.Cria_Parametro("@p_ContaBancaria");

            // Only the balance parameter is marked nullable; the account code is a plain int and
            // is always set.
            oParam[0].IsNullable = true;
            oParam[0].Value = (object)saldoPartida ?? DBNull.Value;
            oParam[1].Value = contaBancaria;

            cmd.Parameters.AddRange(oParam);

            try
            {
                dal.ExecuteNonQuery(ref cmd);
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception ex)
            {
                // As in Listar, a plain Exception is rethrown as Exception rather than
                // GoExceptionOperacional.
                throw new Exception(ex.Message);
            }
        }
    }
