using System;
using System.Data;
using System.Data.Common;
using DALTelmerix;

/// <summary>
/// Cobrança registrada: confirmação, pelo arquivo retorno do banco, do registro dos boletos.
/// </summary>
public class CobrancaRegistrada
{
    #region Métodos
    /// <summary>
    /// Grava a confirmação de registro de cada título da tabela "Titulos" do retorno
    /// (colunas Recibo e, quando houver, Titulo e Tipo_Ficha).
    /// </summary>
    public void Confirmacao_Registro(DataTable odtTitulos)
    {
        csDALTelmerix oDAL = new csDALTelmerix();
        DbCommand oCmd = null;
        try
        {
            foreach (DataRow dr in odtTitulos.Rows)
            {
                oCmd = oDAL.Cria_Comando("CNDSP_COBRANCA_REGISTRADA_CONFIRMACAO");
                oCmd.CommandType = CommandType.StoredProcedure;

                DbParameter[] oParam = new DbParameter[3];
                oParam[0] = oDAL.Cria_Parametro("@p_RECIBO");
                oParam[1] = oDAL.Cria_Parametro("@p_TITULO");
                oParam[2] = oDAL.Cria_Parametro("@p_TIPO_FICHA");
                for (int i = 0; i < oParam.Length; i++)
                    oParam[i].IsNullable = true;

                // O retorno de débito automático traz só o recibo.
                oParam[0].Value = dr["Recibo"];
                oParam[1].Value = odtTitulos.Columns.Contains("Titulo") ? dr["Titulo"] : DBNull.Value;
                oParam[2].Value = odtTitulos.Columns.Contains("Tipo_Ficha") ? dr["Tipo_Ficha"] : DBNull.Value;
                oCmd.Parameters.AddRange(oParam);

                oDAL.ExecuteNonQuery(ref oCmd);
            }
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {
            oCmd = null;
            oDAL = null;
        }
    }
    #endregion
}
