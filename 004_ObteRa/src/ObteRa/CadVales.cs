/*
 * Wraps two stored procedures over the cxvales table as a Processo subclass. Listar runs the
 * listing procedure and hands back its rows, and Gravar runs the procedure that inserts, updates
 * or deletes and returns the number it reports back. Each call creates its own csDALTelmerix and
 * command, fills a fixed array of named parameters that are all marked nullable, adds them with
 * one AddRange and executes inside a try whose catch blocks rebuild the error from its message.
 * Nothing is kept between calls, so the two methods can be used in any order.
 */
using System;
using System.Data;
using System.Data.Common;
using DALTelmerix;

namespace ObteRa
{
    /// <summary>
    /// Classe para Cadastro de Vales
    /// </summary>
    [Serializable]
    public class CadVales : Processo
    {

        #region Metodos Públicos

        /// <summary>
        /// Listar dados
        /// </summary>
        /// <remarks>
        /// Método público que faz a consulta a tabela cxvales
        /// para listar os registros pelo tipo de pesquisa passado como parametro
        /// </remarks>
        public DataTable Listar(Char Tipo, Int32? Numero_Ini, Int32? Numero_Fin, DateTime? Data_Ini, DateTime? Data_Fin, Boolean? Visualizar)
        {
            // ExecuteQuery receives this table by ref, and the method returns whatever the
            // variable holds after that call.
            DataTable oDataTable = new DataTable();

            // Each call gets a fresh data-access object from the parameterless constructor, unlike
            // the report classes, which pass an explicit connection string.
            csDALTelmerix oDAL = new csDALTelmerix();
            DbCommand oCmd = null;

            #region Montar objeto de comando

            // Definindo objeto de comando 
            oCmd = oDAL.Cria_Comando("GLBSP_CAD_VALES_LISTA");
            // Without StoredProcedure the provider would send the command text as plain SQL rather
            // than as a procedure name.
            oCmd.CommandType = CommandType.StoredProcedure;

            //Criando os parametros
            DbParameter[] vtDbParameter = new DbParameter[6];
            // The array position matters only for the indexed assignments below; for a stored
            // procedure, SqlClient matches parameters by their @-names.
            vtDbParameter[0] = oDAL.Cria_Parametro("@p_Tipo_Pesq");
            vtDbParameter[1] = oDAL.Cria_Parametro("@p_Numero_Ini");
            vtDbParameter[2] = oDAL.Cria_Parametro("@p_Numero_Fin");
            vtDbParameter[3] = oDAL.Cria_Parametro("@p_Data_Ini");
            vtDbParameter[4] = oDAL.Cria_Parametro("@p_Data_Fin");
            vtDbParameter[5] = oDAL.Cria_Parametro("@p_Visualizar");


            // Every filter except Tipo is a nullable argument, so any of them may be missing. For
            // example, Numero_Ini = null leaves @p_Numero_Ini with a null Value.
            for (Int32 i = 0; i < vtDbParameter.Length; i++) vtDbParameter[i].IsNullable = true;

            // The Char is boxed as it is; the procedure decides what each search type means.
            vtDbParameter[0].Value = Tipo;
            vtDbParameter[1].Value = Numero_Ini;
            vtDbParameter[2].Value = Numero_Fin;
            vtDbParameter[3].Value = Data_Ini;
            vtDbParameter[4].Value = Data_Fin;
            vtDbParameter[5].Value = Visualizar;


            oCmd.Parameters.AddRange(vtDbParameter);

            #endregion Montar objeto de comando

            try
            {
                // executa
                oDAL.ExecuteQuery(ref oCmd, ref oDataTable);

                return oDataTable;
            }
            catch (GoException e1)
            {
                // The two Go exception types keep their type but are rebuilt from the message
                // alone, so the original stack trace and inner exception are not carried over.
                throw new GoException(e1.Message);
            }
            catch (GoExceptionOperacional e2)
            {
                throw new GoExceptionOperacional(e2.Message);
            }
            catch (Exception e)
            {
                // Any other exception leaves here as GoExceptionOperacional, while Gravar turns
                // the same case into a plain Exception.
                throw new GoExceptionOperacional(e.Message);
            }
            finally
            {
                // liberos objetos
                oDataTable.Dispose();
                oDAL = null;
                oCmd.Dispose();
                vtDbParameter = null;
            }
        }

        /// <summary>
        /// Gravar dados
        /// </summary>
        /// <remarks>
        /// Método para incluir, alterar e excluir os registros da tabela cxvales
        /// </remarks>
        public Nullable<Int32> Gravar(Char Operacao,
                                      Nullable<Int32> Numero,
                                      Nullable<DateTime> Data_Emissao,
                                      Nullable<Decimal> Valor,
                                      String Requerente,
                                      String Descricao, 
                                      String Autorizado)
        {
            // One call performs the single operation chosen by Operacao. All seven inputs are sent
            // whatever the operation, and each may be null.
            csDALTelmerix oDAL = new csDALTelmerix();
            DbCommand oCmd = oDAL.Cria_Comando("GLBSP_CAD_VALES_OPERACAO");
            oCmd.CommandType = CommandType.StoredProcedure;

            DbParameter[] vtDbParameter = new DbParameter[8];
            vtDbParameter[0] = oDAL.Cria_Parametro("@p_Operacao");
            vtDbParameter[1] = oDAL.Cria_Parametro("@p_Numero");
            vtDbParameter[2] = oDAL.Cria_Parametro("@p_Data_Emissao");
            vtDbParameter[3] = oDAL.Cria_Parametro("@p_Valor");
            vtDbParameter[4] = oDAL.Cria_Parametro("@p_Requerente");
            vtDbParameter[5] = oDAL.Cria_Parametro("@p_Descricao");
            vtDbParameter[6] = oDAL.Cria_Parametro("@p_Autorizado");
            // The eighth parameter is not an input; it carries back the number that the procedure
            // sets.
            vtDbParameter[7] = oDAL.Cria_Parametro("@p_Numero_Novo");

            for (Int32 i = 0; i < vtDbParameter.Length; i++) vtDbParameter[i].IsNullable = true;

            vtDbParameter[0].Value = Operacao;
            vtDbParameter[1].Value = Numero;
            vtDbParameter[2].Value = Data_Emissao;
            vtDbParameter[3].Value = Valor;
            vtDbParameter[4].Value = Requerente;
            vtDbParameter[5].Value = Descricao;
            vtDbParameter[6].Value = Autorizado;
            // An output parameter gets no Value here, so its DbType is set explicitly to Int32 for
            // the provider to read it.
            vtDbParameter[7].DbType = DbType.Int32;
            vtDbParameter[7].Direction = ParameterDirection.Output;

            oCmd.Parameters.AddRange(vtDbParameter);

            // The log settings are built inside the try, so a failure while creating them goes
            // through the same error translation as the execution. They are assigned to this same
            // oDAL instance ahead of ExecuteNonQuery.
            try
            {
                // definindo os logs
                DALTelmerix.ParamLog[] oParamLog = new DALTelmerix.ParamLog[1];

                // adicionando as propriedades
                oParamLog[0] = new DALTelmerix.ParamLog
                                        ("cxvales", //banco1.nometabela
                                        "numero = {0}", //banco1.nomecampopk
                                        "*", //banco1.camposupdate
                                        "Vales", // classe
                                        Operacao, //tipo operacao
                                        "1", //tipo log (INFO)
                                        "7", //codigo do modulo
                                        0, // sp_operacoes
                                        "", // empresa
                                        "", // condomino
                                        ""); // unidade

                // adicionando a instancia de DALTelmerix
                oDAL.ParamLog = oParamLog;

                // executa
                oDAL.ExecuteNonQuery(ref oCmd);

                // The output is read back from the same parameter object after execution. A NULL
                // from the procedure arrives as DBNull and becomes a null return; an output of 42
                // returns 42.
                if (!Convert.IsDBNull(vtDbParameter[7].Value))
                {
                    return Convert.ToInt32(vtDbParameter[7].Value);
                }
                return null;

            }
            catch (GoException e1)
            {
                throw new GoException(e1.Message);
            }
            catch (GoExceptionOperacional e2)
            {
                throw new GoExceptionOperacional(e2.Message);
            }
            catch (Exception e)
            {
                // Unlike Listar, an unexpected error leaves here as a plain Exception carrying
                // only the message.
                throw new Exception(e.Message);
            }
            finally
            {
                // liberos as variáveis
                oDAL = null;
                oCmd = null;
                vtDbParameter = null;
            }
        }

        #endregion

    }
}
