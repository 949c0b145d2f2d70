/*
 * Two lookups, each building a csDALTelmerix, a stored-procedure command and positional
 * parameters, then running ExecuteQuery and returning the filled DataTable. Both send the same
 * code range and operation flag, and the second also sends a receipt date. Exceptions are rethrown
 * as new objects of the same type carrying only the message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DALTelmerix;
using System.Data.Common;

[Serializable]
public class CaixaSel
{
	#region Lookups
	/// <summary>
	/// codigo_ini and codigo_fin are nullable and passed as given, while cx_operacao is a plain
	/// bool, so a value for that flag is always sent.
	/// </summary>
	public DataTable CaixaLoockup(
		int? codigo_ini,
		int? codigo_fin,
		bool cx_operacao) //se true traz somente as caixas em opera??o
	{
		csDALTelmerix objDal = new csDALTelmerix();
		DataTable Dados = new DataTable();
		System.Data.Common.DbCommand objCommand = objDal.Cria_Comando("GLBSP_TERMINAL_LISTA");
		objCommand.CommandType = CommandType.StoredProcedure;

		DbParameter[] objParam = new DbParameter[3];
		objParam[0] = objDal.Cria_Parametro("@p_COD_INI");
		objParam[1] = objDal.Cria_Parametro("@p_COD_FIN");
		objParam[2] = objDal.Cria_Parametro("@p_EM_PERACAO");
		objParam[0].Value = codigo_ini;
		objParam[1].Value = codigo_fin;
		objParam[2].Value = cx_operacao;
		objCommand.Parameters.AddRange(objParam);
		try
		{
			objDal.ExecuteQuery(ref objCommand, ref Dados);
			return Dados;
		}
		catch (GoException error)
		{
			throw new GoException(error.Message);
		}
		catch (GoExceptionOperacional error)
		{
			throw new GoExceptionOperacional(error.Message);
		}
		catch (Exception error)
		{
			throw new Exception(error.Message);
		}
		finally
		{
			objCommand = null;
			objDal = null;
			// This runs after the return value was taken, so the caller still receives the filled
			// table; only the local reference is cleared.
			Dados = null;
		}
	}
	//Traz caixa a partir do terminal
	public DataTable CaixaIdentificaTerminal(
		int? codigo_ini,
		int? codigo_fin,
		bool cx_operacao,
		DateTime? DataRecebimento) //se true traz somente as caixas em opera??o
	{
		csDALTelmerix objDal = new csDALTelmerix();
		DataTable Dados = new DataTable();
		System.Data.Common.DbCommand objCommand = objDal.Cria_Comando("GLBSP_IDENTIFICA_TERMINAL");
		objCommand.CommandType = CommandType.StoredProcedure;

		DbParameter[] objParam = new DbParameter[4];
		objParam[0] = objDal.Cria_Parametro("@p_COD_INI");
		objParam[1] = objDal.Cria_Parametro("@p_COD_FIN");
		objParam[2] = objDal.Cria_Parametro("@p_EM_PERACAO");
		// This is the one parameter this method adds over CaixaLoockup, and a null DataRecebimento
		// is passed as given.
		objParam[3] = objDal.Cria_Parametro("@p_DATA_RECEB");
		objParam[0].Value = codigo_ini;
		objParam[1].Value = codigo_fin;
		objParam[2].Value = cx_operacao;
		objParam[3].Value = DataRecebimento;
		objCommand.Parameters.AddRange(objParam);
		try
		{
			objDal.ExecuteQuery(ref objCommand, ref Dados);
			return Dados;
		}
		catch (GoException error)
		{
			throw new GoException(error.Message);
		}
		catch (GoExceptionOperacional error)
		{
			throw new GoExceptionOperacional(error.Message);
		}
		catch (Exception error)
		{
			throw new Exception(error.Message);
		}
		finally
		{
			objCommand = null;
			objDal = null;
			Dados = null;
		}
	}
	#endregion
}
