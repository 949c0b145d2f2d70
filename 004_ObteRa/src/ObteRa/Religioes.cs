/*
 * Lists, inserts, updates and deletes religion records through two stored procedures, using the
 * parameterless DAL constructor. ListarReligioes filters by an optional code range and a name and
 * returns a DataTable; AllReligioes calls it with no filters. Inserir, Alterar and Excluir each
 * pass a one-letter operation code to ReligiaoOperacao. ReligiaoOperacao runs
 * CNDSP_RELIGIOES_OPERACAO and attaches a log entry whose project label depends on the current
 * system code.
 */
namespace ObteRa
{
    using System;
    using System.Data;
    using DALTelmerix;
    using SyvaVia;

    /// <summary>
    /// Classe responsável pelo tratamento de dados entre o Banco de Dados e a Camada Objeto
    /// </summary>
    public class Religioes 
    {

        /// <summary>
        /// Construtor Padrão da Camada Objeto ctw
        /// </summary>
        public Religioes()
        {
            
        }

        /// <summary>
        /// Applies no filter here; what null bounds and an empty name select is decided by the
        /// procedure.
        /// </summary>
        public DataTable AllReligioes()
        {
            return ListarReligioes(null, null, "");
        }

        #region "Métodos de Acesso ao Banco de Dados"

        /// <summary>
        /// Procura registros conforme o campo chave
        /// </summary>
        /// <param name="codigo_inicial">Codigo inicial da Religiao</param>
        /// <param name="codigo_final">Codigo final da Religiao</param>
        /// <param name="nome">Nome da Religiao</param>
        /// <returns>datatable contendo as informações requeridas</returns>
        public DataTable ListarReligioes( int? codigo_inicial, int? codigo_final, string nome)
        {
            //Cria uma nova instância do DALTelmerix
            DALTelmerix.csDALTelmerix oDAL = new DALTelmerix.csDALTelmerix();

            DataTable oDt = new DataTable();
            System.Data.Common.DbCommand oComm;
            oComm = oDAL.Cria_Comando("CNDSP_RELIGIOES_LISTA");
            oComm.CommandType = CommandType.StoredProcedure;
            System.Data.Common.DbParameter[] oParam = new System.Data.Common.DbParameter[3];

            oParam[0] = oDAL.Cria_Parametro("@p_Codigo_Inicial");
            oParam[1] = oDAL.Cria_Parametro("@p_Codigo_Final");
            oParam[2] = oDAL.Cria_Parametro("@p_Nome");
            oParam[0].Value = codigo_inicial;
            oParam[1].Value = codigo_final;
            oParam[2].Value = nome;
            
            oComm.Parameters.AddRange(oParam);

            try
            {
                // Fills a DataTable directly rather than a DataSet.
                oDAL.ExecuteQuery(ref oComm, ref oDt);
                // retorna o DataTable com as informações
                return oDt;
            }
            catch (GoException exG)
            {
                // Each catch throws a new exception of the same type with only the message, so
                // callers can still tell GoException and GoExceptionOperacional apart.
                throw new GoException(exG.Message);
            }
            catch (GoExceptionOperacional exGo)
            {
                throw new GoExceptionOperacional(exGo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Clearing oDt in finally does not reach the caller, because the return value was
                // already taken and the table still gets back.
                oComm = null;
                oDAL = null;
                oDt = null;
            }
        }

        /// <summary>
        /// Insere na tabela de Religiões
        /// </summary>
        public void Inserir(int codigo, string nome)
        {
            try
            {
                // 'I' selects insert in the operation procedure; Alterar sends 'U' and Excluir
                // sends 'D'.
                this.ReligiaoOperacao('I', codigo, nome);
            }
            catch (GoException exG)
            {
                throw new GoException(exG.Message);
            }
            catch (GoExceptionOperacional exGo)
            {
                throw new GoExceptionOperacional(exGo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        

        /// <summary>
        /// Altera na tabela de Religiões
        /// </summary>
        public void Alterar(int codigo, string nome)
        {
            try 
            {
                this.ReligiaoOperacao('U', codigo, nome);
            }
            catch (GoException exG)
            {
                throw new GoException(exG.Message);
            }
            catch (GoExceptionOperacional exGo)
            {
                throw new GoExceptionOperacional(exGo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Remove na tabela de Religiões
        /// </summary>
        public void Excluir(int codigo)
        {
            try
            {
                // Deletion sends an empty name, so only codigo carries data.
                this.ReligiaoOperacao('D', codigo, "");
            }
            catch (GoException exG)
            {
                throw new GoException(exG.Message);
            }
            catch (GoExceptionOperacional exGo)
            {
                throw new GoExceptionOperacional(exGo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public void ReligiaoOperacao(char cTp, int codigo, string nome)
        {

            //Cria uma nova instância do DALTelmerix
            DALTelmerix.csDALTelmerix oDAL = new DALTelmerix.csDALTelmerix();

            System.Data.Common.DbCommand oComm;
            oComm = oDAL.Cria_Comando("CNDSP_RELIGIOES_OPERACAO");
            oComm.CommandType = CommandType.StoredProcedure;
            System.Data.Common.DbParameter[] oParam = new System.Data.Common.DbParameter[3];



            oParam[0] = oDAL.Cria_Parametro("@p_Tp");
            oParam[1] = oDAL.Cria_Parametro("@p_Codigo");
            oParam[2] = oDAL.Cria_Parametro("@p_Nome");
            oParam[0].Value = cTp;
            oParam[1].Value = codigo;
            oParam[2].Value = nome;

            
            oComm.Parameters.AddRange(oParam);

            try
            {
                string projeto = string.Empty;
                // System code 85 gives the log project CND@Religioes and 90 gives IMV@Religioes;
                // any other code leaves it empty.
                if (BaseUtility.GetCodigoSistema() == 85)
                    projeto = "CND@Religioes";
                else if (BaseUtility.GetCodigoSistema() == 90)
                    projeto = "IMV@Religioes";

                
                // The log entry is set on the DAL before ExecuteNonQuery, naming table ilrelig
                // with key pattern codigo = {0} and the operation character.
                oDAL.ParamLog = new ParamLog[] { new ParamLog("ilrelig", "codigo = {0}", "*", projeto, cTp, "1", "1") };
                oDAL.ExecuteNonQuery(ref oComm);
            }
            catch (GoException exG)
            {
                throw new GoException(exG.Message);
            }
            catch (GoExceptionOperacional exGo)
            {
                throw new GoExceptionOperacional(exGo.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                oParam = null;
                oDAL = null;
                oComm = null;
            }
        }
        #endregion
        
    }
}
