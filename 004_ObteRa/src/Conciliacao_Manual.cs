/*
 * Drives manual bank reconciliation for a single bank account. ValidaContaBancaria classifies the
 * account with one SQL CASE expression. LimpaTemporarios deletes the account's rows from three
 * working tables. ListarMovimento returns a DataSet for an account and movement date, and
 * ProcessarMovimento runs the processing procedure with a key. Because LimpaTemporarios deletes
 * the account's cbconcil rows, an existing account that returned 2 from ValidaContaBancaria
 * returns 0 afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

    [Serializable]    
    public class Conciliacao_Manual : Processo
    {        
        public Conciliacao_Manual()
        {
        }

        /// <summary>
        /// Both parameters are non-nullable, so the account and date are always sent. Results come
        /// back as a DataSet rather than a single table, with "tables" passed as the extra argument
        /// to ExecuteQuery.
        /// </summary>
        public DataSet ListarMovimento(int conta_bancaria,DateTime dtMovimento)
        {
            DataSet ds = new DataSet();

            DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix();
            
            DbCommand cmd = dal.Cria_Comando("GLBSP_CONCILIACAO_MANUAL_LISTA");
            cmd.CommandType = CommandType.StoredProcedure;
            
            DbParameter[] oParam = new DbParameter[2];
            oParam[0] = dal.Cria_Parametro("@p_ContaBancaria");
            oParam[1] = dal.Cria_Parametro("@p_DataMovimento");
            
            for (int i = 0; i < oParam.Length; i++)
                oParam[i].IsNullable = true;
            
            oParam[0].Value = conta_bancaria;
            oParam[1].Value = dtMovimento;
            
            cmd.Parameters.AddRange(oParam);
            
            try
            {
                dal.ExecuteQuery(ref cmd, ref ds,"tables");
                
                return ds;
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
        }

        /// <summary>
        /// Returns 1 when no atbconta row has this code, 2 when the account exists and cbconcil
        /// already holds rows for it, and 0 otherwise. The first test wins, so an unknown account
        /// yields 1 even if cbconcil has rows for it.
        /// </summary>
        public int ValidaContaBancaria(int conta_bancaria)
        {
            string chave = string.Empty;

            DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix();

            DbCommand cmd = dal.Cria_Comando("Select " +
                                            "Case When ( ( Select COUNT(1) From atbconta Where codigo = @p_ContaBancaria ) = 0 ) Then 1 " +
                                            "When ( ( Select COUNT(1) From cbconcil Where conta_bancaria = @p_ContaBancaria ) > 0 ) Then 2 " +
                                            "Else 0 End");

            cmd.CommandType = CommandType.Text;

            DbParameter[] oParam = new DbParameter[1];
            oParam[0] = dal.Cria_Parametro("@p_ContaBancaria");

            oParam[0].Value = conta_bancaria;

            cmd.Parameters.AddRange(oParam);

            try
            {
                dal.ExecuteQuery(ref cmd, ref chave);

                // The scalar comes back as a string. int.Parse throws on a non-numeric value, and
                // the last catch rethrows that exception as GoExceptionOperacional.
                return int.Parse(chave);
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
        }

        public void LimpaTemporarios(int conta_bancaria)
        {
            string cmdsql = string.Empty;

            // The three DELETE statements run as one batch. Each piece begins with a space so the
            // joined text stays separated, as in "...= @p_ContaBancaria Delete cblcadm ...". A
            // single parameter serves all three statements.
            cmdsql = " Delete cblcbco  Where conta_bancaria = @p_ContaBancaria";
            cmdsql = cmdsql + " Delete cblcadm  Where conta_bancaria = @p_ContaBancaria";
            cmdsql = cmdsql + " Delete cbconcil Where conta_bancaria = @p_ContaBancaria";

            DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix();

            DbCommand cmd = dal.Cria_Comando(cmdsql);
            cmd.CommandType = CommandType.Text;

            DbParameter[] oParam = new DbParameter[1];
            oParam[0] = dal.Cria_Parametro("@p_ContaBancaria");

            oParam[0].Value = conta_bancaria;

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
                throw new GoExceptionOperacional(ex.Message);
            }
        }

        public void ProcessarMovimento(int conta_bancaria,DateTime dtMovimento,int chave)
        {
            DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix();

            DbCommand cmd = dal.Cria_Comando("GLBSP_CONCILIACAO_MANUAL_PROCESSA");

            cmd.CommandType = CommandType.StoredProcedure;

            DbParameter[] oParam = new DbParameter[3];
            oParam[0] = dal.Cria_Parametro("@p_ContaBancaria");
            oParam[1] = dal.Cria_Parametro("@p_DataMovimento");
            oParam[2] = dal.Cria_Parametro("@p_Chave");

            for (int i = 0; i < oParam.Length; i++)
                oParam[i].IsNullable = true;

            oParam[0].Value = conta_bancaria;
            oParam[1].Value = dtMovimento;
            oParam[2].Value = chave;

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
                throw new GoExceptionOperacional(ex.Message);
            }
        }        
    }
