/*
 * Reads and maintains reconciliation categories through two stored procedures, creating a new
 * data-access object on each call. ListarCategoria runs the list procedure with optional code and
 * description filters and returns the resulting table. Inclusion, change and deletion all go
 * through OperacaoCategoria with the operation letter 'I', 'U' or 'D'. OperacaoCategoria also
 * attaches an audit-log entry before it executes. The three wrappers rethrow any plain Exception
 * as GoExceptionOperacional, so their callers only ever see the two application exception types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using SyvaVia;

    [Serializable]    
    public class CategoriaConciliacao : Processo
    {
        public CategoriaConciliacao()
        {
        }

        /// <summary>
        /// Either filter may be null. Both parameters are marked nullable, and a null argument is
        /// assigned to Value unchanged.
        /// </summary>
        public DataTable ListarCategoria(int? codigo, string descricao)                
        {
            DataTable dt = new DataTable();

            DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix();

            DbCommand cmd = null;            
            cmd = dal.Cria_Comando("GLBSP_CATEGORIACONCILIACAO_LISTA");

            cmd.CommandType = CommandType.StoredProcedure;

            DbParameter[] oParam = new DbParameter[2];
            oParam[0] = dal.Cria_Parametro("@p_codigo");
            oParam[1] = dal.Cria_Parametro("@p_descricao");

            for (int i = 0; i < 2; i++)
                oParam[i].IsNullable = true;
            
            oParam[0].Value = codigo;
            oParam[1].Value = descricao;

            cmd.Parameters.AddRange(oParam);

            try
            {
                dal.ExecuteQuery(ref cmd, ref dt);

                return dt;
            }
            catch (GoException ex)
            {
                // Each catch rebuilds the exception from its message alone, so the caller gets the
                // same exception type but not the original stack trace. Any other exception type
                // becomes GoExceptionOperacional.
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

        public void OperacaoCategoria(char Tipo_operacao, int codigo, string descricao, string sinal)
        {
            DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix();

            DbCommand cmd = dal.Cria_Comando("GLBSP_CATEGORIACONCILICACAO_OPERACAO");

            cmd.CommandType = CommandType.StoredProcedure;

            DbParameter[] oParam = new DbParameter[4];
            oParam[0] = dal.Cria_Parametro("@p_tp");
            oParam[1] = dal.Cria_Parametro("@p_codigo");
            oParam[2] = dal.Cria_Parametro("@p_descricao");
            oParam[3] = dal.Cria_Parametro("@p_sinal");

            for (int i = 0; i < oParam.Length; i++)
                oParam[i].IsNullable = true;
            
            oParam[0].Value = Tipo_operacao;
            oParam[1].Value = codigo;
            oParam[2].Value = descricao;
            oParam[3].Value = sinal;

            cmd.Parameters.AddRange(oParam);

            try
            {
                #region log de auditoria
                string descricaoTela = string.Empty;

                // The audit screen descriptor depends on the running system code. Codes 85, 88 and
                // 90 each map to their own prefix, and any other code leaves the descriptor as the
                // empty string.
                if (BaseUtility.GetCodigoSistema() == 85)
                    descricaoTela = "CND@CadCategoria_Conciliacao";
                else if (BaseUtility.GetCodigoSistema() == 88)
                    descricaoTela = "GER@CadCategoria_Conciliacao";
                else if (BaseUtility.GetCodigoSistema() == 90)
                    descricaoTela = "IMV@CadCategoria_Conciliacao";

                // A single audit entry for table cbcatego, keyed by the pattern "codigo = {0}", is
                // set on this dal before the command runs.
                dal.ParamLog = new DALTelmerix.ParamLog[1] { new DALTelmerix.ParamLog("cbcatego", "codigo = {0}", "*", descricaoTela, Tipo_operacao, "1", "1", 0, "", "", "") };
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
            catch (System.Exception ex)
            {
                // Unlike ListarCategoria, other exceptions leave this method as plain Exception.
                // The Incluir, Alterar and Excluir wrappers then turn them into
                // GoExceptionOperacional.
                throw new System.Exception(ex.Message);
            }
            finally
            {
                // This block runs whether or not execution failed, so the command is disposed on
                // both paths.
                dal = null;
                cmd.Dispose();
                oParam = null;
            }
        }        

        public void IncluirCategoria(int codigo, string descricao, string sinal)
        {
            try
            {
                OperacaoCategoria('I', codigo, descricao, sinal);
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

        public void AlterarCategoria(int codigo, string descricao, string sinal)
        {
            try
            {
                OperacaoCategoria('U', codigo, descricao, sinal);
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

        public void ExcluirCategoria(int codigo, string descricao, string sinal)
        {
            try
            {
                // Deletion needs only the code: descricao and sinal are accepted as arguments, but
                // null is sent for both.
                OperacaoCategoria('D',codigo,null,null);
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
