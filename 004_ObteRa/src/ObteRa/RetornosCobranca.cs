/*
 * Runs a single stored procedure that lists processed bank return records between two dates and
 * returns the result as a DataTable.
 */
using System; 
using System.Data;
using System.Data.Common;
using System.Web;

namespace ObteRa
{
    public class RetornosCobranca
    {
        #region "Construtores"
        public RetornosCobranca() { } 
        #endregion

        #region "Metodos"
        /// <summary>
        /// Both parameters are marked nullable but are always set from DateTime arguments, which
        /// cannot be null. The data layer fills dt through ExecuteQuery, and any exception is
        /// rethrown as the same type family with its message only.
        /// </summary>
        public DataTable RetornosProcessados(DateTime Inicio, DateTime Final)
        {
            DALTelmerix.csDALTelmerix oDados = new DALTelmerix.csDALTelmerix();
            DataTable dt = new DataTable(); 
            
            DbCommand oCmd = oDados.Cria_Comando("GSG_ACOMP_INTEGR_BANCARIA_BAIXA_RECIBOS");
            oCmd.CommandType = CommandType.StoredProcedure; 
            DbParameter[] oArr = new DbParameter[2];
            oArr[0] = oDados.Cria_Parametro("@p_DATA_INICIAL");
            oArr[1] = oDados.Cria_Parametro("@p_DATA_FINAL"); 
            for (int i = 0; i < oArr.Length; i++)
            {
                oArr[i].IsNullable = true;
            }
            oArr[0].Value = Inicio;
            oArr[1].Value = Final;  
            oCmd.Parameters.AddRange(oArr); 
            try
            {
                oDados.ExecuteQuery(ref oCmd, ref dt);
                return dt;
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional goex)
            {
                throw new GoExceptionOperacional(goex.Message); 
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            } 
        }
        #endregion
    }
}
