/*
 * Thin data-access layer over the SQL Server provider obtained from DbProviderFactories. The
 * factory and a single connection are created on first use and then reused. Each Execute method
 * opens that connection, runs the command, disposes the command and closes the connection. The
 * DataReader overload is the exception: it leaves the connection open until FinalizaDataReader is
 * called. Every error is rethrown as a plain Exception carrying only the message.
 */
using System;

using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Collections;

public class csDALTelmerix_Nfe
{
	private DbProviderFactory oFactory;
	private DbConnection _cnn;

	public DbProviderFactory pFactory
	{
		get { return oFactory; }
	}


	private string _sProvider;
	private string _sStringconexao;
	/// <summary>
	/// Tracks the opens and closes done by AbrirConexao and FechaConexao; the public setter can
	/// change it without touching the connection.
	/// </summary>
	private bool _ConexaoAberta;

	public string ConnectionString
	{
		get { return _sStringconexao; }
	}

	public string Provider
	{
		get { return _sProvider; }
	}

	public bool ConexaoAberta
	{
		get { return _ConexaoAberta; }
		set { _ConexaoAberta = value; }
	}

	public csDALTelmerix_Nfe(string StringConexao)
	{
		_sProvider = "System.Data.SqlClient";
		_sStringconexao = StringConexao;
	}

	/// <summary>
	/// Creates the factory and the connection only once per instance; later calls do nothing.
	/// </summary>
	private void Le_Parametros()
	{

		if (oFactory == null)
		{
			try
			{
				oFactory = DbProviderFactories.GetFactory(_sProvider);
				_cnn = oFactory.CreateConnection();
				_cnn.ConnectionString = _sStringconexao;

			}
			catch (Exception e)
			{
				throw new Exception(e.ToString());
			}
		}
	}

	/// <summary>
	/// The open is skipped if the connection is already open, so the session settings below are
	/// applied once per open.
	/// </summary>
	public void AbrirConexao()
	{
		Le_Parametros();
		if (_cnn.State != System.Data.ConnectionState.Open)
		{
			try
			{
				_cnn.Open();
				_ConexaoAberta = true;

				// Each new session is set to Brazilian language and day-month-year order, so a
				// text date such as 05/03 is read as day 5, month 3.
				DbCommand _cmd = Cria_Comando("SET LANGUAGE Brazilian");
				_cmd.Connection = _cnn;
				_cmd.ExecuteNonQuery();
				_cmd.Dispose();

				DbCommand _cmdDatFormat = Cria_Comando("SET DATEFORMAT dmy");
				_cmdDatFormat.Connection = _cnn;
				_cmdDatFormat.ExecuteNonQuery();
				_cmdDatFormat.Dispose();

			}
			catch (Exception Er)
			{
				throw new Exception(Er.Message);
			}
		}
	}

	public void FechaConexao()
	{
		if (_cnn.State == System.Data.ConnectionState.Open)
		{
			_cnn.Close();
			_ConexaoAberta = false;
		}
	}

	/// <summary>
	/// Disposes the command and closes the connection in the finally block, whether the command
	/// succeeded or failed.
	/// </summary>
	public void ExecuteNonQuery(ref DbCommand _cmd)
	{

		this.AbrirConexao();
		_cmd.Connection = _cnn;

		try
		{
			_cmd.ExecuteNonQuery();

		}
		catch (SqlException Er)
		{
			int erNumero = Er.Number;
			throw new Exception(Er.Message.ToString());

		}
		catch (Exception Er)
		{
			throw new Exception(Er.Message.ToString());
		}
		finally
		{
			_cmd.Dispose();
			this.FechaConexao();
		}
	}

	/// <summary>
	/// Collects the first column of every row and ignores the other columns.
	/// </summary>
	public void ExecuteQuery(ref DbCommand _cmd, ref ArrayList returnArrayValue)
	{

		this.AbrirConexao();
		_cmd.Connection = _cnn;

		try
		{

			DbDataReader dr = _cmd.ExecuteReader();
			while (dr.Read())
			{
				returnArrayValue.Add(dr[0]);
			}


			dr.Close();
		}
		catch (SqlException Er)
		{
			int erNumero = Er.Number;
			throw new Exception(Er.Message.ToString());

		}
		catch (Exception Er)
		{
			throw new Exception(Er.Message.ToString());
		}
		finally
		{
			_cmd.Dispose();
			this.FechaConexao();
		}
	}

	/// <summary>
	/// With TodasColunas false, this behaves exactly like the overload above.
	/// </summary>
	public void ExecuteQuery(ref DbCommand _cmd, ref ArrayList returnArrayValue, bool TodasColunas)
	{
		if (!TodasColunas)
		{
			ExecuteQuery(ref _cmd, ref returnArrayValue);
			return;
		}

		this.AbrirConexao();
		_cmd.Connection = _cnn;

		try
		{

			DbDataReader dr = _cmd.ExecuteReader();
			while (dr.Read())
			{
				for (int i = 0; i < dr.FieldCount; i++)
				{
					returnArrayValue.Add(dr[i]);
				}
			}


			dr.Close();
		}
		catch (SqlException Er)
		{
			int erNumero = Er.Number;
			throw new Exception(Er.Message.ToString());

		}
		catch (Exception Er)
		{
			throw new Exception(Er.Message.ToString());
		}
		finally
		{
			_cmd.Dispose();
			this.FechaConexao();
		}
	}

	/// <summary>
	/// Sets returnSingleValue to the first column of the first row; with no rows it keeps the value
	/// it had before the call.
	/// </summary>
	public void ExecuteQuery(ref DbCommand _cmd, ref string returnSingleValue)
	{
		string strRetorno = "";
		this.AbrirConexao();
		_cmd.Connection = _cnn;

		try
		{

			DbDataReader dr = _cmd.ExecuteReader();
			if (dr.HasRows)
			{
				dr.Read();
				strRetorno = dr[0].ToString();
				returnSingleValue = strRetorno;
			}

			dr.Close();
		}
		catch (SqlException Er)
		{
			int erNumero = Er.Number;
			throw new Exception(Er.Message.ToString());

		}
		catch (Exception Er)
		{
			throw new Exception(Er.Message.ToString());
		}
		finally
		{
			_cmd.Dispose();
			this.FechaConexao();
		}
	}

	/// <summary>
	/// The adapter fills the given table over the connection opened above, and the finally block
	/// then closes it.
	/// </summary>
	public void ExecuteQuery(ref DbCommand _cmd, ref DataTable returnDataTable)
	{
		this.AbrirConexao();
		_cmd.Connection = _cnn;

		DbDataAdapter da = oFactory.CreateDataAdapter();
		da.SelectCommand = _cmd;

		try
		{
			da.Fill(returnDataTable);
		}
		catch (SqlException Er)
		{
			int erNumero = Er.Number;
			throw new Exception(Er.Message.ToString());

		}
		catch (Exception Er)
		{
			throw new Exception(Er.Message.ToString());
		}
		finally
		{
			_cmd.Dispose();
			da.Dispose();
			this.FechaConexao();
		}
	}

	/// <summary>
	/// Returns the reader with the connection still open and the command not disposed; the caller
	/// must read it and then call FinalizaDataReader.
	/// </summary>
	public void ExecuteQuery(ref DbCommand _cmd, ref DbDataReader returnDataReader)
	{
		this.AbrirConexao();
		_cmd.Connection = _cnn;

		try
		{
			returnDataReader = _cmd.ExecuteReader();
		}
		catch (SqlException Er)
		{
			int erNumero = Er.Number;
			throw new Exception(Er.Message.ToString());

		}
		catch (Exception Er)
		{
			throw new Exception(Er.Message.ToString());
		}
	}

	/// <summary>
	/// Only closes the shared connection; closing the reader is left to the caller.
	/// </summary>
	public void FinalizaDataReader()
	{
		this.FechaConexao();
	}

	public void ExecuteQuery(ref DbCommand _cmd, ref DataSet returnDataSet, string nameTableDataSet)
	{
		this.AbrirConexao();
		_cmd.Connection = _cnn;

		DbDataAdapter da = oFactory.CreateDataAdapter();
		da.SelectCommand = _cmd;

		try
		{
			da.Fill(returnDataSet, nameTableDataSet);
		}
		catch (SqlException Er)
		{
			int erNumero = Er.Number;
			throw new Exception(Er.Message.ToString());

		}
		catch (Exception Er)
		{
			throw new Exception(Er.Message.ToString());
		}
		finally
		{
			_cmd.Dispose();
			da.Dispose();
			this.FechaConexao();
		}
	}

	/// <summary>
	/// Commands get a 120-second timeout; the connection is attached later by the Execute methods.
	/// </summary>
	public DbCommand Cria_Comando(string sCommand)
	{

		try
		{
			Le_Parametros();
			DbCommand oComm = oFactory.CreateCommand();
			oComm.CommandText = sCommand;
			oComm.CommandTimeout = 120;

			return oComm;
		}
		catch (Exception Er)
		{
			throw new Exception(Er.Message.ToString());
		}
	}


	/// <summary>
	/// A size of 0 keeps the provider's default size, and an empty column name leaves SourceColumn
	/// unset.
	/// </summary>
	public DbParameter Cria_Parametro(string sNomeP, DbType dbTipo, int iTam, string sColuna)
	{
		try
		{
			Le_Parametros();
			DbParameter oParam = oFactory.CreateParameter();

			oParam.ParameterName = sNomeP;
			oParam.DbType = dbTipo;

			if (iTam != 0)
				oParam.Size = iTam;

			if (sColuna != "")
				oParam.SourceColumn = sColuna;


			return oParam;

		}
		catch (Exception er)
		{
			throw new Exception(er.Message.ToString());
		}
	}

	/// <summary>
	/// Sets only the name; the provider infers the type from the value assigned later.
	/// </summary>
	public DbParameter Cria_Parametro(string sNomeP)
	{
		try
		{
			Le_Parametros();
			DbParameter oParam = oFactory.CreateParameter();
			oParam.ParameterName = sNomeP;
			return oParam;
		}
		catch (Exception er)
		{
			throw new Exception(er.Message.ToString());
		}
	}
}
