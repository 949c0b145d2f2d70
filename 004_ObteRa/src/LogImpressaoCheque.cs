/*
 * Records one cheque-printing event by calling a stored procedure whose name is the module prefix
 * followed by SP_LOG_IMPRESSAO_CHEQUE. The account, series, cheque, payee, value, date and sheet
 * number are passed on as the strings received. The cancel and single-cheque flags follow, with
 * the user given to the constructor as the last parameter. Errors are rethrown as new exceptions
 * of the same three kinds, carrying only the message. The command is disposed whether or not the
 * call succeeds.
 */
using System;
using System.Data;
using System.Data.Common;
using DALTelmerix;
using SyvaVia;

/// <summary>
/// Log da impressão de cheques dos complementos (emissão e cheque avulso, impressão e cancelamento)
/// nos módulos Condomínio (CND), Gerencial (GER) e Imóveis (IMV): uma procedure por módulo,
/// &lt;sigla&gt;SP_LOG_IMPRESSAO_CHEQUE. Os valores chegam como o programa os mostrou (texto).
/// </summary>
public class LogImpressaoCheque
{
    string _Usuario = string.Empty;

    public LogImpressaoCheque(string Usuario)
    {
        this._Usuario = Usuario;
    }

    /// <summary>sigla: CND, GER ou IMV (BaseUtility.GetSiglaSistema do sistema).</summary>
    public void Gravar(string sigla, string ContaBancaria, string Serie, string Cheque, string Nominal, string Valor, string Data, string NumeroFicha, bool Cancel, bool ChequeAvulso)
    {
        csDALTelmerix objBanco = new csDALTelmerix();
        // The prefix is concatenated without any check. For example, "CND" produces
        // CNDSP_LOG_IMPRESSAO_CHEQUE.
        DbCommand objCmd = objBanco.Cria_Comando(sigla + "SP_LOG_IMPRESSAO_CHEQUE");
        objCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] parametros = new DbParameter[] { objBanco.Cria_Parametro("@p_ContaBancaria"),
                                                       objBanco.Cria_Parametro("@p_Serie"),
                                                       objBanco.Cria_Parametro("@p_Cheque"),
                                                       objBanco.Cria_Parametro("@p_Nominal"),
                                                       objBanco.Cria_Parametro("@p_Valor"),
                                                       objBanco.Cria_Parametro("@p_Data"),
                                                       objBanco.Cria_Parametro("@p_NumeroFicha"),
                                                       objBanco.Cria_Parametro("@p_Cancelado"),
                                                       objBanco.Cria_Parametro("@p_Avulso"),
                                                       objBanco.Cria_Parametro("@p_UserName")};
        // Each value's position must match the parameter name at the same index in the array
        // above. The text values are sent unconverted.
        parametros[0].Value = ContaBancaria;
        parametros[1].Value = Serie;
        parametros[2].Value = Cheque;
        parametros[3].Value = Nominal;
        parametros[4].Value = Valor;
        parametros[5].Value = Data;
        parametros[6].Value = NumeroFicha;
        parametros[7].Value = Cancel;
        parametros[8].Value = ChequeAvulso;
        parametros[9].Value = _Usuario;

        objCmd.Parameters.AddRange(parametros);

        try
        {
            objBanco.ExecuteNonQuery(ref objCmd);
        }
        catch (GoException Ex)
        {
            throw new GoException(Ex.Message);
        }
        catch (GoExceptionOperacional Ex)
        {
            throw new GoExceptionOperacional(Ex.Message);
        }
        catch (Exception Ex)
        {
            throw new Exception(Ex.Message);
        }
        finally
        {
            objBanco = null;
            parametros = null;

            // The command is disposed here because it holds the parameters, while the data-access
            // object is only dropped.
            if (objCmd != null)
                objCmd.Dispose();
        }
    }
}
