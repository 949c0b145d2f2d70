/*
 * Lists and maintains the classification of reconciliation history entries, and looks up movement
 * descriptions. Both Listar overloads run one list procedure with five nullable filters; the
 * shorter overload sends no category. Operacao sends an operation letter, bank, movement code,
 * description, category and record number to the maintenance procedure, and also registers a new
 * record number as an output. ListaDescricaoClassificacao queries cbgrade directly with inline
 * SQL, filters by bank only when one is given, and returns the description as a string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

   [Serializable]    
    public class ClassificacaoHistorico_Conciliacao : Processo
    {
        public ClassificacaoHistorico_Conciliacao()
        {
        }

        /// <summary>
        /// Behaves like the five-argument overload with codCat set to null.
        /// </summary>
        public DataTable Listar(string modo, int? codBanco, int? Dfrecnum, string descricao)
        {
            return Listar(modo, codBanco, Dfrecnum, descricao, null);
        }
        
        public DataTable Listar(string modo, int? codBanco, int? Dfrecnum, string descricao,int? codCat)
        {
            DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix();
            DataTable dt = new DataTable();

            DbCommand cmd = dal.Cria_Comando("GLBSP_CONCILIACAO_CLASSIF_HISTORICO_LISTA");

            cmd.CommandType = CommandType.StoredProcedure;

            DbParameter[] oParam = new DbParameter[5];
            oParam[0] = dal.Cria_Parametro("@p_Operacao");
            oParam[1] = dal.Cria_Parametro("@p_CodBanco");
            oParam[2] = dal.Cria_Parametro("@p_Descricao");            
            oParam[3] = dal.Cria_Parametro("@p_Dfrecnum");
            oParam[4] = dal.Cria_Parametro("@p_CodCat");

            for (int i = 0; i < oParam.Length; i++)
                oParam[i].IsNullable = true;
            
            // modo is sent as @p_Operacao. The nullable ints are assigned unchanged, so a null
            // argument sets Value to null.
            oParam[0].Value = modo;
            oParam[1].Value = codBanco;
            oParam[2].Value = descricao;
            oParam[3].Value = Dfrecnum;
            oParam[4].Value = codCat;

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
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
            finally
            {
                // Clearing dt here does not affect the caller. The return expression was already
                // evaluated, so the caller still receives the table reference.
                dt = null;
                dal = null;
            }
        }

        /// <summary>
        /// categoria may be null. codBanco and dfrecnum are non-nullable ints, so they are always
        /// sent with a value.
        /// </summary>
        public void Operacao(char TipoOperacao,int codBanco,string descricao,string cod_movto,int? categoria, int dfrecnum)
        {
            DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix();

            DbCommand cmd = dal.Cria_Comando("GLBSP_CONCILIACAO_CLASSIF_HISTORICO_OPERACAO");

            cmd.CommandType = CommandType.StoredProcedure;

            DbParameter[] oParam = new DbParameter[7];
            oParam[0] = dal.Cria_Parametro("@p_Operacao");            
            oParam[1] = dal.Cria_Parametro("@p_CodBanco");
            oParam[2] = dal.Cria_Parametro("@p_Codigo_Movto");
            oParam[3] = dal.Cria_Parametro("@p_Descricao");
            oParam[4] = dal.Cria_Parametro("@p_Categoria");
            oParam[5] = dal.Cria_Parametro("@p_Dfrecnum");
            oParam[6] = dal.Cria_Parametro("@p_Novo_Dfrecnum");

            for (int i = 0; i < oParam.Length; i++)
                oParam[i].IsNullable = true;
            
            oParam[0].Value = TipoOperacao;
            oParam[1].Value = codBanco;
            oParam[2].Value = cod_movto;
            oParam[3].Value = descricao;
            oParam[4].Value = categoria;
            oParam[5].Value = dfrecnum;

            // @p_Novo_Dfrecnum is declared as an Int32 output and given no input value. It is the
            // only parameter here with a non-default direction.
            oParam[6].Direction = ParameterDirection.Output;
            oParam[6].DbType = DbType.Int32;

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
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
            finally
            {
                dal = null;
                cmd.Dispose();
                oParam = null;
            }
        }

        /// <summary>
        /// Looks up the description across all banks by calling the two-argument overload with a
        /// null bank.
        /// </summary>
        public string ListaDescricaoClassificacao(string codigo_movto)
        {
            try
            {
                return ListaDescricaoClassificacao(null, codigo_movto);            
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
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// With cod_banco set, the query filters by both bank and movement code, for example banco
        /// = 3 and codigo_movto = "X". With null, it filters by movement code alone, so a row from
        /// any bank may match.
        /// </summary>
        public string ListaDescricaoClassificacao(int? cod_banco, string codigo_movto)
        {
            DbCommand cmd = null;

            string result = string.Empty;

            DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix();

            if (cod_banco != null)
            {
                cmd = dal.Cria_Comando("Select descricao from cbgrade where banco = @p_Banco and codigo_movto = @p_Codigo_Movto");

                DbParameter pBanco = dal.Cria_Parametro("@p_Banco");
                pBanco.Value = cod_banco.Value;
                cmd.Parameters.Add(pBanco);
            }
            else
            {
                cmd = dal.Cria_Comando("Select descricao from cbgrade where codigo_movto = @p_Codigo_Movto");
            }

            DbParameter pMovto = dal.Cria_Parametro("@p_Codigo_Movto");
            // A null movement code is sent as the empty string rather than NULL. The comparison
            // therefore matches rows whose code is '', instead of matching nothing as an SQL NULL
            // comparison would.
            pMovto.Value = codigo_movto ?? string.Empty;
            cmd.Parameters.Add(pMovto);

            try
            {
                // result starts as the empty string and is passed by ref to receive the
                // description.
                dal.ExecuteQuery(ref cmd, ref result);

                return result;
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
                throw new System.Exception(ex.Message);
            }
            finally
            {
                // The command is disposed even when the query throws.
                dal = null;
                cmd.Dispose();
            }
        }
    }
