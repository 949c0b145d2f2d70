/*
 * Reads system parameters through a stored procedure whose name is SiglaSistema followed by
 * SP_PARAMSISTEMA_LISTA. It returns every column of every result row, flattened into one
 * ArrayList.
 */
using System;
using System.Data;
using System.Web.Services;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections;
using System.Xml.Xsl;
using System.Data.Common;
using System.Windows.Forms;


public class ParamSistemaNfse
{
	public ArrayList ListaParametros_Sistema(int Codigo, string Chave, string SiglaSistema, string StringConexao)
	{

		csDALTelmerix_Nfe oDados = new csDALTelmerix_Nfe(StringConexao);
		DbCommand _cmd = null;
		_cmd = oDados.Cria_Comando(SiglaSistema + "SP_PARAMSISTEMA_LISTA");
		_cmd.CommandType = System.Data.CommandType.StoredProcedure;
		ArrayList list = new ArrayList();

		DbParameter[] DbParam = new DbParameter[2];

		DbParam[0] = oDados.Cria_Parametro("@p_CODIGO");
		DbParam[0].Value = Codigo;

		DbParam[1] = oDados.Cria_Parametro("@p_CHAVE");
		DbParam[1].IsNullable = true;
		// An empty Chave leaves @p_CHAVE without a value.
		if (Chave != "")
			DbParam[1].Value = Chave;

		_cmd.Parameters.AddRange(DbParam);
		try
		{
			// Rows are flattened in order, so for example 2 rows of 3 columns give 6 items.
			oDados.ExecuteQuery(ref _cmd, ref list, true);
			return list;
		}
		catch (Exception erro)
		{
			throw new Exception(erro.Message.ToString());
		}
		finally
		{
			_cmd = null;
			oDados = null;
			// Clearing list does not affect the returned reference.
			list = null;
		}



	}

}
