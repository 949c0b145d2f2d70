/*
 * Wraps stored procedures that list, insert, update and delete proceeding records, their
 * suspension entries and their linked suppliers, and looks up a supplier name with one inline
 * query. Each list method fills named parameters by array index, runs ExecuteQuery and returns the
 * filled DataSet or DataTable. Writes go through public Inserir/Alterar/Excluir wrappers that pass
 * the operation code 'I', 'U' or 'D' to one private helper per entity, which runs a single
 * procedure with ExecuteNonQuery. Suspension and supplier operations take the proceeding id as
 * Idproc, and only the proceeding insert hands back a generated id.
 */
using DALTelmerix;

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using SyvaVia;


/// <summary>
/// Data access for the tax-proceedings registry; every method builds a fresh csDALTelmerix and
/// command per call, so an instance keeps no state and can be shared.
/// </summary>
public class ProcessosAdmJudReinf
    {
        /// <summary>
        /// Empty constructor; every method creates its own DAL object and command, so nothing needs
        /// to be set up before the methods are called.
        /// </summary>
        public ProcessosAdmJudReinf()
        {
            
        }

        /// <summary>
        /// Search by proceeding number, proceeding type and supplier only; the id, rubrica and
        /// incidência filters are left null.
        /// </summary>
        public DataSet listaProcessosAdmJud(string nroProc, int? tipoProc, string fornecedor)
        {
            try
            {
                // Forwards to the six-argument overload, so both overloads run the same procedure
                // with the same parameter order.
                return this.listaProcessosAdmJud(null, nroProc, tipoProc, null, null, fornecedor);
            }
            catch (GoException ex)
            {
                // Each catch creates a new exception of the caught type from its message alone;
                // the inner exception is not attached. GoException and GoExceptionOperacional must
                // be caught before Exception, because C# rejects a catch clause that follows a
                // catch for one of its base types.
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns a DataSet from the proceedings list procedure; every filter is nullable, and a
        /// null filter is sent to the procedure as a null value.
        /// </summary>
        public DataSet listaProcessosAdmJud(int? id, string nroProc, int? tipoProc, int? codRubrica, int? codIncidencia, string fornecedor)
        {
            csDALTelmerix objDAL = new csDALTelmerix();
            DataSet objDataSet = new DataSet();
            // Cria_Comando receives the procedure name, and CommandType is then set to
            // StoredProcedure so the text is run as a procedure call.
            DbCommand objDbC = objDAL.Cria_Comando("GLBSP_CADASTRO_PROCESSOS_ADMJUD_LISTA");
            objDbC.CommandType = CommandType.StoredProcedure;
            // Parameters are created by name but filled by index below, so the order of this array
            // and the indices 0 to 6 must stay in step; inserting a name in the middle shifts
            // every later index.
            DbParameter[] objPm = new DbParameter[] { objDAL.Cria_Parametro("@p_Id"),
                                                      objDAL.Cria_Parametro("@p_NroProc"),
                                                      objDAL.Cria_Parametro("@p_Tpproc"),
                                                      objDAL.Cria_Parametro("@p_CodRubrica"),
                                                      objDAL.Cria_Parametro("@p_CodIncidencia"),
                                                      objDAL.Cria_Parametro("@p_CodFornecedor"),
                                                      objDAL.Cria_Parametro("@p_Sistema")};

            // Marks every parameter nullable, because any of the filters may arrive as null.
            foreach (DbParameter parametro in objPm) { parametro.IsNullable = true; }

            // Nullable ints and the string are assigned directly; for example,
            // listaProcessosAdmJud("123", null, null) leaves indices 0, 2, 3, 4 and 5 null and
            // sets only index 1.
            objPm[0].Value = id;
            objPm[1].Value = nroProc;
            objPm[2].Value = tipoProc;
            objPm[3].Value = codRubrica;
            objPm[4].Value = codIncidencia;
            objPm[5].Value = fornecedor;

            // @p_Sistema is not a caller argument; it always takes the value returned by
            // BaseUtility.GetCodigoSistema at the time of the call.
            objPm[6].Value = BaseUtility.GetCodigoSistema();

            objDbC.Parameters.AddRange(objPm);

            try
            {
                // The DAL fills objDataSet through the ref argument, and the string "Table" is
                // passed along with it.
                objDAL.ExecuteQuery(ref objDbC, ref objDataSet, "Table");
                return objDataSet;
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
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs after the return value has already been evaluated, so setting these locals
                // to null does not affect the DataSet handed to the caller.
                objPm = null;
                objDAL = null;
                objDbC = null;
            }
        }

        /// <summary>
        /// Lists suspension entries, filtered by entry id, proceeding id, proceeding number or
        /// suspension code; codSusp is a decimal rather than an int.
        /// </summary>
        public DataTable listaSuspensao(int? id, int? idProc, string nrProc, decimal? codSusp)
        {
            csDALTelmerix objDAL = new csDALTelmerix();
            DataTable objDataTable = new DataTable();
            DbCommand objDbC = objDAL.Cria_Comando("GLBSP_CADASTRO_PROCESSOS_ADMJUD_SUSPENSAO_LISTA");
            objDbC.CommandType = CommandType.StoredProcedure;
            // Four parameters filled by index 0 to 3. This method does not set IsNullable the way
            // the proceedings methods do.
            DbParameter[] objPm = new DbParameter[] { objDAL.Cria_Parametro("@p_Id"),
                                                      objDAL.Cria_Parametro("@p_Idproc"),
                                                      objDAL.Cria_Parametro("@p_NrProc"),
                                                      objDAL.Cria_Parametro("@p_CodSusp")};

            objPm[0].Value = id;
            objPm[1].Value = idProc;
            objPm[2].Value = nrProc;
            objPm[3].Value = codSusp;

            objDbC.Parameters.AddRange(objPm);

            try
            {
                // This ExecuteQuery overload takes a DataTable by ref and has no table name
                // argument.
                objDAL.ExecuteQuery(ref objDbC, ref objDataTable);
                return objDataTable;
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
                throw new Exception(ex.Message);
            }
            finally
            {
                // The returned reference was captured before this block runs, so nulling
                // objDataTable here still leaves the caller with the filled table.
                objDAL = null;
                objDataTable = null;
                objDbC = null;
            }
        }

        /// <summary>
        /// Lists the suppliers linked to proceedings, filtered by link id and/or proceeding id.
        /// </summary>
        public DataTable listaProcFornecedor(int? id, int? idProc)
        {
            csDALTelmerix objDAL = new csDALTelmerix();
            DataTable objDataTable = new DataTable();
            DbCommand objDbC = objDAL.Cria_Comando("GLBSP_CADASTRO_PROCESSOS_ADMJUD_FORNECEDORES_LISTA");
            objDbC.CommandType = CommandType.StoredProcedure;
            // Only two parameters, @p_Id and @p_IdProc; their values are set by index directly
            // below.
            DbParameter[] objPm = new DbParameter[] { objDAL.Cria_Parametro("@p_Id"),
                                                      objDAL.Cria_Parametro("@p_IdProc")};

            objPm[0].Value = id;
            objPm[1].Value = idProc;

            objDbC.Parameters.AddRange(objPm);

            try
            {
                objDAL.ExecuteQuery(ref objDbC, ref objDataTable);
                return objDataTable;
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
                throw new Exception(ex.Message);
            }
            finally
            {
                objDAL = null;
                objDataTable = null;
                objDbC = null;
            }
        }

        /// <summary>
        /// Lists records for one proceeding, sending the system code and the given user name along
        /// with the proceeding id.
        /// </summary>
        public DataTable listaProcessosAdmJudConds(int? idProc, string usuario)
        {
            csDALTelmerix objDAL = new DALTelmerix.csDALTelmerix();
            DataTable objDataTable = new System.Data.DataTable();
            DbCommand objDbC = objDAL.Cria_Comando("GLBSP_CADASTRO_PROCESSOS_ADMJUD_CONDS_LOCS_LISTA");
            objDbC.CommandType = System.Data.CommandType.StoredProcedure;
            // The trailing comma after the last element is valid C# and does not add a fourth
            // parameter; the array has exactly three entries.
            DbParameter[] objPm = new System.Data.Common.DbParameter[] { objDAL.Cria_Parametro("@p_IdProc"),
                                                                         objDAL.Cria_Parametro("@p_Sistema"),
                                                                         objDAL.Cria_Parametro("@p_username"), };

            // All three parameters accept null, so idProc or usuario may be null.
            foreach (DbParameter parametro in objPm) { parametro.IsNullable = true; }

            objPm[0].Value = idProc;
            // The system code sits at index 1 and the user name at index 2, an order that differs
            // from the list method above, where @p_Sistema comes last.
            objPm[1].Value = BaseUtility.GetCodigoSistema();
            objPm[2].Value = usuario;

            objDbC.Parameters.AddRange(objPm);

            try
            {
                objDAL.ExecuteQuery(ref objDbC, ref objDataTable);
                return objDataTable;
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
                throw new Exception(ex.Message);
            }
            finally
            {
                objDAL = null;
                objDataTable = null;
                objDbC = null;
            }
        }

        private int operacaoProcessosAdmJud(char tipo, string nroproc, int? tpproc, int? codMunic, string idVara, int? indAutoria, string observacao, int? idProcesso, DateTime? dataProcIni, DateTime? dataProcFin, int? tipo_tributo, string responsavel, decimal? reduc_aliquota, string fornecedor, string nome, int? tipo_reducao, bool? processar_todos, int? chave)
        {
            csDALTelmerix objDAL = new csDALTelmerix();
            DbCommand objDbC = objDAL.Cria_Comando("GLBSP_CADASTRO_PROCESSOS_ADMJUD_OPERACAO");
            objDbC.CommandType = CommandType.StoredProcedure;
            // Twenty parameters, indices 0 to 19. Index 7 is the output @p_idOut, so the
            // caller-supplied idProcesso goes to index 8; changing this list means checking every
            // index assignment below.
            DbParameter[] objPm = new DbParameter[] { objDAL.Cria_Parametro("@p_Tp"),
                                                      objDAL.Cria_Parametro("@p_Nroproc"),
                                                      objDAL.Cria_Parametro("@p_Tpproc"),
                                                      objDAL.Cria_Parametro("@p_codMunic"),
                                                      objDAL.Cria_Parametro("@p_idVara"),
                                                      objDAL.Cria_Parametro("@p_indAutoria"),
                                                      objDAL.Cria_Parametro("@p_observacao"),
                                                      objDAL.Cria_Parametro("@p_idOut"),
                                                      objDAL.Cria_Parametro("@p_idProc"),
                                                      objDAL.Cria_Parametro("@p_DataProc_Ini"),
                                                      objDAL.Cria_Parametro("@p_DataProc_Fin"),
                                                      objDAL.Cria_Parametro("@p_tipoTributo"),
                                                      objDAL.Cria_Parametro("@p_Cod_Responsavel"),
                                                      objDAL.Cria_Parametro("@p_Reduc_Aliquota"),
                                                      objDAL.Cria_Parametro("@p_Fornecedor"),
                                                      objDAL.Cria_Parametro("@p_Nome"),
                                                      objDAL.Cria_Parametro("@p_tipoReducao"),
                                                      objDAL.Cria_Parametro("@p_Processar_todos"),
                                                      objDAL.Cria_Parametro("@p_chave"),
                                                      objDAL.Cria_Parametro("@p_Sistema")};

            // Every parameter is nullable because the delete path sends null for almost all of
            // them.
            foreach (DbParameter parametro in objPm) { parametro.IsNullable = true; }

            // The char code ('I', 'U' or 'D') is set as the value of @p_Tp.
            objPm[0].Value = tipo;
            objPm[1].Value = nroproc;
            objPm[2].Value = tpproc;
            objPm[3].Value = codMunic;
            objPm[4].Value = idVara;
            objPm[5].Value = indAutoria;
            objPm[6].Value = observacao;
            // @p_idOut gets no input value; it is switched to Output with type Int32 so the
            // procedure can return an integer id.
            objPm[7].Direction = ParameterDirection.Output;
            objPm[7].DbType = DbType.Int32;
            // idProcesso is null on insert and carries the target record on update and delete.
            objPm[8].Value = idProcesso;
            objPm[9].Value = dataProcIni;
            objPm[10].Value = dataProcFin;
            objPm[11].Value = tipo_tributo;
            objPm[12].Value = responsavel;
            objPm[13].Value = reduc_aliquota;
            objPm[14].Value = fornecedor;
            objPm[15].Value = nome;
            objPm[16].Value = tipo_reducao;
            // The insert and update wrappers take a plain bool and int for processar_todos and
            // tipo_tributo; these convert implicitly to bool? and int? when passed here.
            objPm[17].Value = processar_todos;
            objPm[18].Value = chave;

            objPm[19].Value = BaseUtility.GetCodigoSistema();

            objDbC.Parameters.AddRange(objPm);

            try
            {
                // The log descriptor is built per call and receives the same operation code as
                // @p_Tp, so the logged action matches the operation that was executed.
                DALTelmerix.ParamLog[] paramLog = { new DALTelmerix.ParamLog("cnd_reinf_processo_admjud", "Idproc = {0}", "*", "Cadastro de Processos Administrativos e Judiciais", tipo, "8", "7") };
                objDAL.ParamLog = paramLog;
                // ParamLog is assigned to this DAL instance before execution; because the instance
                // is new on each call, no log setting carries over from an earlier operation.
                objDAL.ExecuteNonQuery(ref objDbC);

                int idOut = 0;

                // A DBNull output is mapped to 0, so a caller cannot tell a null output from an id
                // of 0. For example, a DBNull output returns 0, while an output of 42 returns 42.
                if (!Convert.IsDBNull(objPm[7].Value))
                {
                    idOut = Convert.ToInt32(objPm[7].Value);
                }

                return idOut;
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
                throw new Exception(ex.Message);
            }
        }

        public int inserirProcessosAdmJud(string nroproc, int? tpproc, int? codMunic, string idVara, int? indAutoria, string observacao, DateTime? dataProcIni, DateTime? dataProcFin, int tipo_tributo, string responsavel, decimal? reduc_aliquota, string fornecedor, string nome, int? tipo_reducao, bool processar_todos, int? chave)
        {
            try
            {
                // idProcesso is passed as null because the record does not exist yet; the
                // fornecedor argument is forwarded.
                return operacaoProcessosAdmJud('I', nroproc, tpproc, codMunic, idVara, indAutoria, observacao, null, dataProcIni, dataProcFin, tipo_tributo, responsavel, reduc_aliquota, fornecedor, nome, tipo_reducao, processar_todos, chave);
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
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Updates the proceeding identified by idProcesso; it has no fornecedor argument and does
        /// not return the output id.
        /// </summary>
        public void alterarProcessosAdmJud(string nroproc, int? tpproc, int? codMunic, string idVara, int? indAutoria, string observacao, int? idProcesso, DateTime? dataProcIni, DateTime? dataProcFin, int tipo_tributo, string responsavel, decimal? reduc_aliquota, string nome, int? tipo_reducao, bool processar_todos, int? chave)
        {
            try
            {
                // fornecedor is sent as null on update, and the int returned by the helper is
                // discarded.
                operacaoProcessosAdmJud('U', nroproc, tpproc, codMunic, idVara, indAutoria, observacao, idProcesso, dataProcIni, dataProcFin, tipo_tributo, responsavel, reduc_aliquota, null, nome, tipo_reducao, processar_todos, chave);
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
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Deletes a proceeding by id alone; every other operation argument is null.
        /// </summary>
        public void excluirProcessosAdmJud(int idProcesso)
        {
            try
            {
                // Only tipo 'D' and idProcesso carry values. The 'D' code also reaches ParamLog,
                // so the delete is logged with the same descriptor as inserts and updates.
                operacaoProcessosAdmJud('D', null, null, null, null, null, null, idProcesso, null, null, null, null, null, null, null, null, null, null);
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
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Shared write path for suspension entries. Idproc is a non-nullable int, so every
        /// operation, delete included, must supply a proceeding id.
        /// </summary>
        private void OperacaoSuspensao(char tipo, int? id, int Idproc, decimal? codSusp, string indsusp, DateTime? dtdecisao, bool? inddeposito)
        {
            csDALTelmerix objDAL = new csDALTelmerix();
            DbCommand objDbC = objDAL.Cria_Comando("GLBSP_CADASTRO_PROCESSOS_ADMJUD_SUSPENSAO_OPERACAO");
            objDbC.CommandType = CommandType.StoredProcedure;
            DbParameter[] objPm = new DbParameter[] {   objDAL.Cria_Parametro("@p_Tp"),
                                                        objDAL.Cria_Parametro("@p_Id"),
                                                        objDAL.Cria_Parametro("@p_Idproc"),
                                                        objDAL.Cria_Parametro("@p_Codsusp"),
                                                        objDAL.Cria_Parametro("@p_Indsusp"),
                                                        objDAL.Cria_Parametro("@p_Dtdecisao"),
                                                        objDAL.Cria_Parametro("@p_Inddeposito"),
                                                        objDAL.Cria_Parametro("@p_IdOut")};

            foreach (DbParameter parametro in objPm) { parametro.IsNullable = true; }

            // Eight parameters filled by index 0 to 7; the output @p_IdOut is last, at index 7.
            objPm[0].Value = tipo;
            objPm[1].Value = id;
            objPm[2].Value = Idproc;
            objPm[3].Value = codSusp;
            objPm[4].Value = indsusp;
            objPm[5].Value = dtdecisao;
            objPm[6].Value = inddeposito;
            // The output is declared as Int32 with no input value; this method returns void and
            // does not read it back.
            objPm[7].Direction = ParameterDirection.Output;
            objPm[7].DbType = DbType.Int32;

            objDbC.Parameters.AddRange(objPm);

            try
            {
                // Logged under the suspension descriptor with the filter "Id = {0}", while the
                // proceedings helper uses "Idproc = {0}".
                DALTelmerix.ParamLog[] paramLog = { new DALTelmerix.ParamLog("cnd_reinf_processo_admjud_indsusp", "Id = {0}", "*", "Cadastro de Processos Administrativos/Judiciais - Suspensão", tipo, "1", "7") };
                objDAL.ParamLog = paramLog;
                objDAL.ExecuteNonQuery(ref objDbC);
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
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Inserts a suspension entry for the given proceeding; id is null because the entry does
        /// not exist yet.
        /// </summary>
        public void InserirSuspensao(int Idproc, decimal codSusp, string indsusp, DateTime? dtdecisao, bool inddeposito)
        {
            try
            {
                // codSusp and inddeposito are non-nullable here and widen to decimal? and bool?
                // for the helper.
                OperacaoSuspensao('I', null, Idproc, codSusp, indsusp, dtdecisao, inddeposito);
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
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Updates the suspension entry identified by id and sends Idproc with it.
        /// </summary>
        public void AlterarSuspensao(int id, int Idproc, decimal codSusp, string indsusp, DateTime? dtdecisao, bool inddeposito)
        {
            try
            {
                OperacaoSuspensao('U', id, Idproc, codSusp, indsusp, dtdecisao, inddeposito);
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
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Delete still requires idProc because the helper's Idproc parameter is not nullable.
        /// </summary>
        public void ExcluirSuspensao(int id, int idProc)
        {
            try
            {
                // Only the code, id and idProc carry values; the remaining suspension fields are
                // null.
                OperacaoSuspensao('D', id, idProc, null, null, null, null);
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
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Shared write path for proceeding/supplier links; unlike the other two helpers, Idproc
        /// here is nullable.
        /// </summary>
        private void OperacaoProcFornecedores(char tipo, int? id, int? Idproc, string fornecedor)
        {
            csDALTelmerix objDAL = new csDALTelmerix();
            DbCommand objDbC = objDAL.Cria_Comando("GLBSP_CADASTRO_PROCESSOS_ADMJUD_FORNECEDORES_OPERACAO");
            objDbC.CommandType = CommandType.StoredProcedure;
            DbParameter[] objPm = new DbParameter[] {   objDAL.Cria_Parametro("@p_Tp"),
                                                        objDAL.Cria_Parametro("@p_Id"),
                                                        objDAL.Cria_Parametro("@p_Idproc"),
                                                        objDAL.Cria_Parametro("@p_Cod_Fornecedor"),
                                                        objDAL.Cria_Parametro("@p_IdOut")};

            foreach (DbParameter parametro in objPm) { parametro.IsNullable = true; }

            objPm[0].Value = tipo;
            objPm[1].Value = id;
            objPm[2].Value = Idproc;
            objPm[3].Value = fornecedor;
            // The output @p_IdOut is at index 4 and is typed Int32; the helper returns void.
            objPm[4].Direction = ParameterDirection.Output;
            objPm[4].DbType = DbType.Int32;

            objDbC.Parameters.AddRange(objPm);

            try
            {
                // No ParamLog is assigned here, unlike the proceedings and suspension helpers.
                objDAL.ExecuteNonQuery(ref objDbC);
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
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Links a supplier code to a proceeding; id is null on insert.
        /// </summary>
        public void InserirProcFornecedores(int Idproc, string fornecedor)
        {
            try
            {
                OperacaoProcFornecedores('I', null, Idproc, fornecedor);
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
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Changes the proceeding and/or supplier of the existing link identified by id.
        /// </summary>
        public void AlterarProcFornecedores(int id, int Idproc, string fornecedor)
        {
            try
            {
                OperacaoProcFornecedores('U', id, Idproc, fornecedor);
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
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Deletes a link by its id alone; unlike ExcluirSuspensao, no proceeding id is needed.
        /// </summary>
        public void ExcluirProcFornecedores(int id)
        {
            try
            {
                // Both Idproc and fornecedor are null, which the helper accepts because those
                // parameters are nullable.
                OperacaoProcFornecedores('D', id, null, null);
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
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Looks up a supplier name by code with an inline SELECT on cpcredor instead of a stored
        /// procedure.
        /// </summary>
        public string RetornaNomeFornec(string fornecedor)
        {
            string nomeFornecedor = string.Empty;

            var objDAL = new csDALTelmerix();
            // The supplier code is bound as @p_fornecedor rather than concatenated into the SQL
            // text, and CommandType is set to Text below.
            DbCommand objDbC = objDAL.Cria_Comando(@"select nome from cpcredor where usualcred = @p_fornecedor");

            objDbC.CommandType = System.Data.CommandType.Text;

            // This line runs outside the try block, so a null fornecedor throws
            // NullReferenceException from ToString before any query runs, and the catches below do
            // not handle it.
            DbParameter[] objPm = new DbParameter[] { objDAL.Cria_Parametro("@p_fornecedor", fornecedor.ToString()) };
            objPm[0].IsNullable = true;
            objDbC.Parameters.AddRange(objPm);

            try
            {
                // This ExecuteQuery overload writes its result into nomeFornecedor through the ref
                // argument; the method returns whatever string the DAL leaves there.
                objDAL.ExecuteQuery(ref objDbC, ref nomeFornecedor);
                return nomeFornecedor;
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
                throw new Exception(ex.Message);
            }

        }
    }
