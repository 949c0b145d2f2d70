/*
 * Builds before-and-after HTML snippets of a changed record, marking values that differ, and
 * writes them with system code, user, function and operation to a log through GoLOG on a given
 * connection string. PrepararLog (from a DataTable) or the seven-argument Gravar (from two texts)
 * fills the shared _Antes and _Depois fields. Gravar(Funcao, Operacao) reads those fields, so on
 * one instance it must follow PrepararLog. Every Gravar overload ends in the six-value one, which
 * opens a new GoLOG per call.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web.Security;

public class LOG
{
	/// <summary>
	/// Before-text of the last preparation; null until one runs or when it yields nothing.
	/// </summary>
	private object _Antes;

	private object _Depois;
	private string _StringConexao = string.Empty;

	public LOG()
	{
		// Without an argument, the log connection comes from BaseUtility.
		_StringConexao = BaseUtility.Retorna_StringConexao_Log();
	}

	public LOG(string StringConexao)
	{
		_StringConexao = StringConexao;
	}

	public void Gravar(string Funcao, char Operacao)
	{
		// Membership.GetUser() needs an authenticated user; logs whatever the last PrepararLog
		// left in the fields.
		Gravar(BaseUtility.GetCodigoSistema(), Membership.GetUser().UserName, Funcao, Operacao, _Antes, _Depois);
	}

	public void Gravar(string Funcao, char Operacao, string Valor_anterior, string Valor_atual)
	{
		Gravar(BaseUtility.GetCodigoSistema(), Membership.GetUser().UserName, Funcao, Operacao, Valor_anterior, Valor_atual);
	}

	public void Gravar(int Sistema, string Usuario, string Funcao, char Operacao, object Valor_anterior, object Valor_atual, bool PrepararAntesDepois)
	{

		// Both values must be non-null, since ToString is called on them before they are rewritten
		// as marked text.
		if (PrepararAntesDepois)
		{
			PrepararLogComString(Valor_anterior.ToString(), Valor_atual.ToString());
			Valor_anterior = _Antes.ToString();
			Valor_atual = _Depois.ToString();
		}

		Gravar(Sistema, Usuario, Funcao, Operacao, Valor_anterior, Valor_atual);
	}

	public void Gravar(int Sistema, string Usuario, string Funcao, char Operacao, object Valor_anterior, object Valor_atual)
	{
		// Each failure is rethrown as a new exception of the same kind, carrying only the message.
		try
		{
			var objGoLOG = new GoLOG(_StringConexao);
			objGoLOG.Gravar(Sistema, Usuario, Funcao, Operacao, Valor_anterior, Valor_atual, 0, null, null, string.Empty, string.Empty, string.Empty, string.Empty, null, null, string.Empty);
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

	public void PrepararLog(DataTable table)
	{
		_Antes = null;
		_Depois = null;

		// Null or empty input clears state and returns before the try, so only a table with rows
		// is disposed.
		if (table == null || table.Rows.Count == 0)
		{
			return;
		}

		int Compara = 0;
		string valor = string.Empty;
		DataRow R1 = null;
		DataRow R2 = null;
		var SB_Antes = new StringBuilder();
		var SB_Depois = new StringBuilder();
		string strFormatAntes = "<b>{0}</b>: {1}";
		string strFormatDepois = "<b class='alt'>{0}</b>: {1}";

		try
		{
			if (table.Rows.Count > 0)
			{
				// Row 0 is the before state and row 1, if present, the after state; further rows
				// are ignored.
				R1 = table.Rows[0];
			}
			if (table.Rows.Count > 1)
			{
				R2 = table.Rows[1];
			}

			foreach (DataColumn dtLinha in R1.Table.Columns)
			{
				valor = string.Empty;
				// Pega o Valor da coluna
				if ((dtLinha.DataType.ToString() == "System.Byte[]"))
				{
					valor = "<objeto>";
				}
				else
				{
					valor = string.Empty;
				}

				if (R2 == null)
				{
					Compara = 0;
				}
				else
				{
					// Values are compared as strings; with a single row nothing is marked.
					Compara = R1[dtLinha.ColumnName].ToString().CompareTo(R2[dtLinha.ColumnName].ToString());
				}

				// Example: column Valor holding 10 then 12 differs, so Antes gets "<b
				// class='alt'>Valor</b>: 10<br>" and Depois the same with 12.
				SB_Antes.AppendFormat(Compara != 0 ? strFormatDepois : strFormatAntes, dtLinha.ColumnName, valor == string.Empty ? R1[dtLinha.ColumnName].ToString() : valor);
				SB_Antes.AppendFormat("<br>");

				if (R2 != null)
				{
					SB_Depois.AppendFormat(Compara != 0 ? strFormatDepois : strFormatAntes, dtLinha.ColumnName, valor == string.Empty ? R2[dtLinha.ColumnName].ToString() : valor);
					SB_Depois.AppendFormat("<br>");
				}
			}

			if (SB_Antes.ToString() != string.Empty)
			{
				_Antes = SB_Antes.ToString();
			}

			if (SB_Depois.ToString() != string.Empty)
			{
				_Depois = SB_Depois.ToString();
			}
			return;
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
			SB_Antes = null;
			SB_Depois = null;
			R1 = null;
			R2 = null;
			if (table != null)
			{
				// The caller's table is disposed here and must not be used after this call.
				table.Dispose();
			}
		}
	}

	private void PrepararLogComString(string pAntes, string pDepois)
	{
		_Antes = null;
		_Depois = null;

		// If either side is blank, both are stored as given, unmarked.
		if (string.IsNullOrWhiteSpace(pAntes) || string.IsNullOrWhiteSpace(pDepois))
		{
			_Antes = pAntes;
			_Depois = pDepois;
			return;
		}

		int Compara = 0;
		string valorA = string.Empty;
		string valorD = string.Empty;
		StringBuilder SB_Antes = null;
		StringBuilder SB_Depois = null;
		StringReader stringA = null;
		StringReader stringD = null;

		try
		{
			SB_Antes = new StringBuilder();
			SB_Depois = new StringBuilder();
			stringA = new StringReader(pAntes);
			stringD = new StringReader(pDepois);

			while (true)
			{
				valorA = stringA.ReadLine();
				valorD = stringD.ReadLine();

				// Lines pair by position; when one text is shorter, its missing lines read as null
				// and add an empty line.
				if ((valorA == null) && (valorD == null))
				{
					break;
				}

				if (!string.IsNullOrWhiteSpace(valorA) && !string.IsNullOrWhiteSpace(valorD))
				{
					Compara = valorA.CompareTo(valorD);
				}
				else
				{
					Compara = 0;
				}

				// Both lines of a differing pair get their <b> and <strong> tags switched to the
				// alt class, matching PrepararLog's marking.
				SB_Antes.AppendLine(Compara != 0 ? valorA.Replace("<b>", "<b class='alt'>").Replace("<strong>", "<strong class='alt'>") : valorA);
				SB_Depois.AppendLine(Compara != 0 ? valorD.Replace("<b>", "<b class='alt'>").Replace("<strong>", "<strong class='alt'>") : valorD);
			}

			if (SB_Antes.ToString() != string.Empty)
			{
				_Antes = SB_Antes.ToString();
			}

			if (SB_Depois.ToString() != string.Empty)
			{
				_Depois = SB_Depois.ToString();
			}

			return;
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
			SB_Antes = null;
			SB_Depois = null;

			if (stringA != null)
			{
				stringA.Close();
				stringA.Dispose();
			}
			if (stringD != null)
			{
				stringD.Close();
				stringD.Dispose();
			}
		}
	}
}
