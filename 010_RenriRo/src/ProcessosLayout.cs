/*
 * Builds an in-memory DataTable with 57 typed columns and fills it with one row per
 * ProcessosEntidade, copying each entity property into the column of the matching snake_case name.
 * CriaTabela defines the schema. The list overload of AlimentaTabela creates a fresh table through
 * it and passes it to the ref overload, which appends the rows. DbNullValor turns null values into
 * DBNull so the typed columns accept them. Every method catches GoException,
 * GoExceptionOperacional and any other Exception, in that order, and rethrows a new exception of
 * the same kind whose message comes from Global.errorMsg.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace RenriRo
{
    /// <summary>
    /// Stateless helpers: each call works only on the table and list passed in, so no data is
    /// shared between calls.
    /// </summary>
    public static class ProcessosLayout
    {
        /// <summary>
        /// Returns a new empty table whose column names and types are the schema that
        /// AlimentaTabela writes into; any row value must be convertible to its column's type or
        /// the row assignment fails.
        /// </summary>
        public static DataTable CriaTabela()
        {
            // The table is created outside the try so it can be returned after the try block
            // completes.
            DataTable oDt = new DataTable();
            try
            {
                // Type.GetType with these System type names yields the built-in types, for example
                // decimal for id and DateTime for the date columns.
                oDt.Columns.Add("id", Type.GetType("System.Decimal"));
                oDt.Columns.Add("id_envio", Type.GetType("System.String"));
                oDt.Columns.Add("funcao", Type.GetType("System.String"));
                oDt.Columns.Add("grupo", Type.GetType("System.Int32"));
                oDt.Columns.Add("evento", Type.GetType("System.Int32"));
                oDt.Columns.Add("condominio", Type.GetType("System.Int32"));
                oDt.Columns.Add("codigo", Type.GetType("System.String"));
                oDt.Columns.Add("data_inicial", Type.GetType("System.DateTime"));
                oDt.Columns.Add("data_final", Type.GetType("System.DateTime"));
                oDt.Columns.Add("mes", Type.GetType("System.Int32"));
                oDt.Columns.Add("ano", Type.GetType("System.Int32"));
                oDt.Columns.Add("data_limite", Type.GetType("System.DateTime"));
                oDt.Columns.Add("autorizado", Type.GetType("System.Int32"));
                oDt.Columns.Add("autorizado_data", Type.GetType("System.DateTime"));
                oDt.Columns.Add("autorizado_usuario", Type.GetType("System.String"));
                oDt.Columns.Add("removida_autorizacao", Type.GetType("System.Boolean"));
                oDt.Columns.Add("removida_autorizacao_data", Type.GetType("System.DateTime"));
                oDt.Columns.Add("removida_autorizacao_usuario", Type.GetType("System.String"));
                oDt.Columns.Add("cancelado_data", Type.GetType("System.DateTime"));
                oDt.Columns.Add("cancelado_usuario", Type.GetType("System.String"));
                oDt.Columns.Add("apuracao_data", Type.GetType("System.DateTime"));
                oDt.Columns.Add("envio_data", Type.GetType("System.DateTime"));
                oDt.Columns.Add("envio_data_falha", Type.GetType("System.DateTime"));
                oDt.Columns.Add("retorno_envio_data", Type.GetType("System.DateTime"));
                oDt.Columns.Add("retorno_envio_aceito", Type.GetType("System.Boolean"));
                oDt.Columns.Add("processamento_data", Type.GetType("System.DateTime"));
                oDt.Columns.Add("processamento_data_falha", Type.GetType("System.DateTime"));
                oDt.Columns.Add("processamento_sincronizado", Type.GetType("System.Boolean"));
                oDt.Columns.Add("protocolo", Type.GetType("System.String"));
                oDt.Columns.Add("recibo", Type.GetType("System.String"));
                oDt.Columns.Add("versao_reinf", Type.GetType("System.String"));
                oDt.Columns.Add("ambiente_reinf", Type.GetType("System.Int32"));
                oDt.Columns.Add("certificado_id", Type.GetType("System.Int32"));
                oDt.Columns.Add("id_log", Type.GetType("System.Int32"));
                // operacao holds a single char, so the entity's Operacao value has to fit a char
                // column when the row is filled.
                oDt.Columns.Add("operacao", Type.GetType("System.Char"));
                oDt.Columns.Add("tem_falha", Type.GetType("System.Boolean"));
                oDt.Columns.Add("somente_consulta", Type.GetType("System.Boolean"));
                oDt.Columns.Add("usuario", Type.GetType("System.String"));
                oDt.Columns.Add("chave_gui", Type.GetType("System.String"));
                oDt.Columns.Add("exception", Type.GetType("System.Boolean"));
                oDt.Columns.Add("exception_data", Type.GetType("System.DateTime"));
                oDt.Columns.Add("exception_msg", Type.GetType("System.String"));
                oDt.Columns.Add("erro_certificado", Type.GetType("System.Boolean"));
                oDt.Columns.Add("erro_certificado_data", Type.GetType("System.DateTime"));
                oDt.Columns.Add("remover_contribuinte_base_teste", Type.GetType("System.Boolean"));
                oDt.Columns.Add("reenviar", Type.GetType("System.Boolean"));
                oDt.Columns.Add("remover_evento", Type.GetType("System.Int32"));
                oDt.Columns.Add("remover_evento_recibo", Type.GetType("System.String"));
                oDt.Columns.Add("nro_inscricao", Type.GetType("System.String"));
                oDt.Columns.Add("erro_webservice", Type.GetType("System.Boolean"));
                oDt.Columns.Add("erro_webservice_data", Type.GetType("System.DateTime"));
                oDt.Columns.Add("evento_filho", Type.GetType("System.Int32"));
                oDt.Columns.Add("id_controle", Type.GetType("System.Int32"));
                oDt.Columns.Add("tipo_envio", Type.GetType("System.Int16"));
                oDt.Columns.Add("cod_filial", Type.GetType("System.Int32"));
                oDt.Columns.Add("evento_exclusao", Type.GetType("System.Int32"));
                oDt.Columns.Add("reabertura", Type.GetType("System.Boolean"));
            }
            catch (GoException ex)
            {
                // Only the message text from Global.errorMsg is carried into the rethrown
                // exception; the caught exception is not attached as its inner exception, so its
                // stack trace is not kept.
                throw new GoException(Global.errorMsg(ex));
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(Global.errorMsg(ex));
            }
            catch (Exception ex)
            {
                throw new Exception(Global.errorMsg(ex));
            }
            // Reached only when every column was added; otherwise one of the catch blocks has
            // already rethrown.
            return oDt;
        }

        /// <summary>
        /// Convenience entry point: always starts from a new schema table, so the result holds
        /// exactly one row per list item, or no rows when the list is null or empty.
        /// </summary>
        public static DataTable AlimentaTabela(List<ProcessosEntidade> processosEntidades)
        {
            try
            {
                // The table is passed by ref because the other overload may replace a null table;
                // here it is never null.
                DataTable oDt = CriaTabela();
                AlimentaTabela(ref oDt, processosEntidades);
                return oDt;
            }
            catch (GoException ex)
            {
                throw new GoException(Global.errorMsg(ex));
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(Global.errorMsg(ex));
            }
            catch (Exception ex)
            {
                throw new Exception(Global.errorMsg(ex));
            }
        }

        /// <summary>
        /// Appends rows to the caller's table without clearing it, so rows already in the table
        /// stay and calling it twice adds the items twice. The table must carry the CriaTabela
        /// columns, since each assignment below looks a column up by name.
        /// </summary>
        public static void AlimentaTabela(ref DataTable oDt, List<ProcessosEntidade> processosEntidades)
        {
            try
            {
                // A null table is replaced with a new schema table, and the ref parameter hands
                // that new table back to the caller.
                if (oDt == null)
                {
                    oDt = CriaTabela();
                }

                // A null list is not an error: the table is returned unchanged, and when it was
                // just created it stays empty.
                if (processosEntidades != null)
                {
                    foreach (ProcessosEntidade item in processosEntidades)
                    {
                        // NewRow gives a detached row with the table's columns, all starting as
                        // DBNull. So columns not assigned below, such as exception_msg,
                        // nro_inscricao, erro_webservice, erro_webservice_data, evento_filho and
                        // cod_filial, stay DBNull.
                        DataRow newRow = oDt.NewRow();

                        // Each property goes through DbNullValor, so a null reference or a
                        // nullable with no value, which boxes to null, is stored as DBNull instead
                        // of null.
                        newRow["id"] = DbNullValor(item.Id);
                        newRow["id_envio"] = DbNullValor(item.Id_Envio);
                        newRow["funcao"] = DbNullValor(item.Funcao);
                        newRow["grupo"] = DbNullValor(item.Grupo);
                        newRow["evento"] = DbNullValor(item.Evento);
                        newRow["condominio"] = DbNullValor(item.Condominio);
                        newRow["codigo"] = DbNullValor(item.Codigo);
                        newRow["data_inicial"] = DbNullValor(item.Data_Inicial);
                        newRow["data_final"] = DbNullValor(item.Data_Final);
                        newRow["mes"] = DbNullValor(item.Mes);
                        newRow["ano"] = DbNullValor(item.Ano);
                        newRow["data_limite"] = DbNullValor(item.Data_Limite);
                        newRow["autorizado"] = DbNullValor(item.Autorizado);
                        newRow["autorizado_data"] = DbNullValor(item.Autorizado_Data);
                        newRow["autorizado_usuario"] = DbNullValor(item.Autorizado_Usuario);
                        newRow["removida_autorizacao"] = DbNullValor(item.Removida_Autorizacao);
                        newRow["removida_autorizacao_data"] = DbNullValor(item.Removida_Autorizacao_Data);
                        newRow["removida_autorizacao_usuario"] = DbNullValor(item.Removida_Autorizacao_Usuario);
                        newRow["cancelado_data"] = DbNullValor(item.Cancelado_Data);
                        newRow["cancelado_usuario"] = DbNullValor(item.Cancelado_Usuario);
                        newRow["apuracao_data"] = DbNullValor(item.Apuracao_Data);
                        newRow["envio_data"] = DbNullValor(item.Envio_Data);
                        newRow["envio_data_falha"] = DbNullValor(item.Envio_Data_Falha);
                        newRow["retorno_envio_data"] = DbNullValor(item.Retorno_Envio_Data);
                        newRow["retorno_envio_aceito"] = DbNullValor(item.Retorno_Envio_Aceito);
                        newRow["processamento_data"] = DbNullValor(item.Processamento_Data);
                        newRow["processamento_data_falha"] = DbNullValor(item.Processamento_Data_Falha);
                        newRow["processamento_sincronizado"] = DbNullValor(item.Processamento_Sincronizado);
                        newRow["protocolo"] = DbNullValor(item.Protocolo);
                        newRow["recibo"] = DbNullValor(item.Recibo);
                        newRow["versao_reinf"] = DbNullValor(item.Versao_Reinf);
                        // Unlike the other columns, a missing Ambiente_Reinf is stored as 0 rather
                        // than DBNull, and the value is cast to int. Column lookup by name falls
                        // back to a case-insensitive match, so this writes the ambiente_reinf
                        // column.
                        newRow["Ambiente_reinf"] = (item.Ambiente_Reinf.HasValue) ? (int)item.Ambiente_Reinf : 0;
                        newRow["certificado_id"] = DbNullValor(item.Certificado_Id);
                        newRow["id_log"] = DbNullValor(item.Id_Log);
                        newRow["operacao"] = DbNullValor(item.Operacao);
                        newRow["tem_falha"] = DbNullValor(item.Tem_Falha);
                        newRow["somente_consulta"] = DbNullValor(item.Somente_Consulta);
                        newRow["usuario"] = DbNullValor(item.Usuario);
                        newRow["chave_gui"] = DbNullValor(item.Chave_Gui);
                        newRow["exception"] = DbNullValor(item.Exception);
                        newRow["exception_data"] = DbNullValor(item.Exception_Data);
                        newRow["erro_certificado"] = DbNullValor(item.Erro_Certificado);
                        newRow["erro_certificado_data"] = DbNullValor(item.Erro_Certificado_Data);
                        newRow["remover_contribuinte_base_teste"] = DbNullValor(item.Remover_Contribuinte_Base_Teste);
                        newRow["reenviar"] = DbNullValor(item.Reenviar);
                        newRow["remover_evento"] = DbNullValor(item.Remover_Evento);
                        newRow["remover_evento_recibo"] = DbNullValor(item.Remover_Evento_Recibo);
                        newRow["id_controle"] = DbNullValor(item.Id_Controle);
                        newRow["tipo_envio"] = DbNullValor(item.Tipo_Envio);
                        newRow["evento_exclusao"] = DbNullValor(item.Evento_Exclusao);
                        newRow["reabertura"] = DbNullValor(item.Reabertura);

                        // The row joins the table only here. If a value assignment above throws,
                        // the detached row is dropped, and rows added for earlier items stay in
                        // the table.
                        oDt.Rows.Add(newRow);
                    }
                }
            }
            catch (GoException ex)
            {
                throw new GoException(Global.errorMsg(ex));
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(Global.errorMsg(ex));
            }
            catch (Exception ex)
            {
                throw new Exception(Global.errorMsg(ex));
            }
        }

        /// <summary>
        /// Maps null to DBNull.Value and returns any other value unchanged, for example a null
        /// Autorizado_Data becomes DBNull while 5 stays 5. DataRow rejects a plain null for typed
        /// columns, so every nullable value passes through here first.
        /// </summary>
        static private Object DbNullValor(Object Valor)
        {
            // Desc.: Preenche com DBNull, caso não haja valor
            try
            {
                // A boxed nullable with no value arrives here as null and so takes this branch.
                if (Valor == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return Valor;
                }
            }
            catch (GoException ex)
            {
                throw new GoException(Global.errorMsg(ex));
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(Global.errorMsg(ex));
            }
            catch (Exception ex)
            {
                // The try around this null check mirrors the other methods' wrapping; any
                // exception that escapes it is rethrown with its message built by Global.errorMsg.
                throw new Exception(Global.errorMsg(ex));
            }
        }
    }
}
