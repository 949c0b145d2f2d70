using System;
using System.Data;
using System.Data.Common;
using System.Web.Security;
using DALTelmerix;

/// <summary>
/// Data access for access groups and their links to users and companies. Every method builds a
/// stored-procedure command through csDALTelmerix and rethrows failures as a new exception of the
/// same kind, carrying only the message.
/// </summary>
public class GruposAcessos
{

	//*******************************
	//ROTINAS DA TABELA GRUPOS_ACESSO
	//*******************************
	/// <summary>
	/// Atualização do GRUPO_ACESSO
	/// </summary>
	/// <param name="stipo"></param>
	/// <param name="grupo_id"></param>
	/// <param name="sistema"></param>
	/// <param name="titulo"></param>
	/// <param name="descricao"></param>
	/// <remarks></remarks>
	protected void GruposAcessos_Operacao(string stipo, int? grupo_id, int? sistema, string titulo, string descricao)
	{
		csDALTelmerix objDAL = new csDALTelmerix();
		// One procedure serves insert, update and delete. The single-letter code in @p_Tp ("I",
		// "U" or "D") picks the action, so the public wrappers below must pass exactly these
		// letters.
		DbCommand objCommand = objDAL.Cria_Comando("GLBSP_GRUPOS_ACESSO_OPERACAO");
		objCommand.CommandType = CommandType.StoredProcedure;

		DbParameter[] objParametro = new DbParameter[5];
		objParametro[0] = objDAL.Cria_Parametro("@p_Tp");
		objParametro[1] = objDAL.Cria_Parametro("@p_GRUPO_ID");
		objParametro[2] = objDAL.Cria_Parametro("@p_SISTEMA");
		objParametro[3] = objDAL.Cria_Parametro("@p_TITULO");
		objParametro[4] = objDAL.Cria_Parametro("@p_DESCRICAO");

		// The loop starts at 1, so @p_Tp keeps its default nullability. Only the id, system, title
		// and description are marked nullable, because callers pass null for them on insert.
		for (int i = 1; i < objParametro.Length; i++)
		{
			objParametro[i].IsNullable = true;
		}

		objParametro[0].Value = stipo;
		objParametro[1].Value = grupo_id;
		objParametro[2].Value = sistema;
		// An empty title or description is never assigned, so the parameter keeps no value instead
		// of an empty string. Delete depends on this when it passes "" for both. A null title is
		// not equal to "" and is still assigned.
		if (titulo != "") { objParametro[3].Value = titulo; }
		if (descricao != "") { objParametro[4].Value = descricao; }

		objCommand.Parameters.AddRange(objParametro);

		try
		{
			objDAL.ExecuteNonQuery(ref objCommand);
			return;
		}
		catch (GoException ex)
		{
			throw new GoException(ex.Message.ToString());
		}
		catch (GoExceptionOperacional ex)
		{
			throw new GoExceptionOperacional(ex.Message.ToString());
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message.ToString());
		}
		finally
		{
			objCommand = null;
			objParametro = null;
			objDAL = null;
		}
	}

	/// <summary>
	///  Inserir GRUPO_ACESSO
	/// </summary>
	/// <param name="sistema"></param>
	/// <param name="titulo"></param>
	/// <param name="descricao"></param>
	/// <remarks></remarks>
	public void GruposAcessos_Inserir(int sistema, string titulo, string descricao)
	{
		try
		{
			// The group id is null on insert because the procedure assigns it.
			GruposAcessos_Operacao("I", null, sistema, titulo, descricao);
		}
		catch (GoException ex)
		{
			throw new GoException(ex.Message.ToString());
		}
		catch (GoExceptionOperacional ex)
		{
			throw new GoExceptionOperacional(ex.Message.ToString());
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message.ToString());
		}
	}

	/// <summary>
	///  Alterar o GRUPO_ACESSO
	/// </summary>
	/// <param name="grupo_id"></param>
	/// <param name="sistema"></param>
	/// <param name="titulo"></param>
	/// <param name="descricao"></param>
	/// <remarks></remarks>
	public void GruposAcessos_Alterar(int grupo_id, int sistema, string titulo, string descricao)
	{
		try
		{
			GruposAcessos_Operacao("U", grupo_id, sistema, titulo, descricao);
		}
		catch (GoException ex)
		{
			throw new GoException(ex.Message.ToString());
		}
		catch (GoExceptionOperacional ex)
		{
			throw new GoExceptionOperacional(ex.Message.ToString());
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message.ToString());
		}
	}


	/// <summary>
	/// Excluir o GRUPO_ACESSO
	/// </summary>
	/// <param name="grupo_id"></param>
	/// <param name="sistema"></param>
	/// <remarks></remarks>
	public void GruposAcessos_Excluir(int grupo_id, int sistema)
	{
		try
		{
			// Delete sends "" for title and description, so both parameters stay unset through the
			// empty-string checks in GruposAcessos_Operacao.
			GruposAcessos_Operacao("D", grupo_id, sistema, "", "");
		}
		catch (GoException ex)
		{
			throw new GoException(ex.Message.ToString());
		}
		catch (GoExceptionOperacional ex)
		{
			throw new GoExceptionOperacional(ex.Message.ToString());
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message.ToString());
		}
	}

	/// <summary>
	/// Lista os GRUPO_ACESSO
	/// </summary>
	/// <param name="grupo_id"  default:( null)></param>
	/// <param name="sistema"  default:( null)></param>
	/// <param name="titulo"  default:( null)></param>
	/// <remarks></remarks>
	public DataTable GruposAcessos_Lista(int? grupo_id, int? sistema, string titulo)
	{
		csDALTelmerix objDAL = new csDALTelmerix();
		DbCommand objCommand = objDAL.Cria_Comando("GLBSP_GRUPOS_ACESSO_LISTA");
		objCommand.CommandType = CommandType.StoredProcedure;
		var objTable = new DataTable();
		DbParameter[] objParametro = new DbParameter[3];
		objParametro[0] = objDAL.Cria_Parametro("@p_GRUPO_ID");
		objParametro[1] = objDAL.Cria_Parametro("@p_SISTEMA");
		objParametro[2] = objDAL.Cria_Parametro("@p_TITULO");

		// As in the operation routine, the loop starts at 1, so only @p_SISTEMA and @p_TITULO are
		// marked nullable. @p_GRUPO_ID is left at its default.
		for (int i = 1; i < objParametro.Length; i++)
		{
			objParametro[i].IsNullable = true;
		}

		objParametro[0].Value = grupo_id;
		objParametro[1].Value = sistema;
		// Passing "" for the title leaves the filter unset. Any other string, including null, is
		// assigned as given.
		if (titulo != "") { objParametro[2].Value = titulo; }

		objCommand.Parameters.AddRange(objParametro);

		try
		{
			objDAL.ExecuteQuery(ref objCommand, ref objTable);
			return objTable;
		}
		catch (GoException ex)
		{
			throw new GoException(ex.Message.ToString());
		}
		catch (GoExceptionOperacional ex)
		{
			throw new GoExceptionOperacional(ex.Message.ToString());
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message.ToString());
		}
		finally
		{
			objCommand = null;
			objDAL = null;
			objTable = null;
		}
	}


	//*******************************
	//ROTINAS DA TABELA GRUPOS_ACESSO_USR
	//*******************************
	/// <summary>
	/// ROTINA DE OPERAÇÃO DA TABELA DE VINCULO DO GRUPO_ACESSO_USR
	/// </summary>
	/// <param name="stipo"></param>
	/// <param name="grupo_id"></param>
	/// <param name="username"></param>
	/// <remarks></remarks>
	protected void GruposAcessosUsr_Operacao(string stipo, int grupo_id, string username)
	{
		// Links or unlinks one user to a group through a single procedure. The action comes from
		// the "I" or "D" code in @p_Tp.
		csDALTelmerix objDAL = new csDALTelmerix();
		DbCommand objCommand = objDAL.Cria_Comando("GLBSP_GRUPOS_ACESSO_USR_OPERACAO");
		objCommand.CommandType = CommandType.StoredProcedure;

		DbParameter[] objParametro = new DbParameter[3];
		objParametro[0] = objDAL.Cria_Parametro("@p_Tp");
		objParametro[1] = objDAL.Cria_Parametro("@p_GRUPO_ID");
		objParametro[2] = objDAL.Cria_Parametro("@p_USERNAME");

		for (int i = 1; i < objParametro.Length; i++)
		{
			objParametro[i].IsNullable = true;
		}

		objParametro[0].Value = stipo;
		objParametro[1].Value = grupo_id;
		objParametro[2].Value = username;

		objCommand.Parameters.AddRange(objParametro);

		try
		{
			objDAL.ExecuteNonQuery(ref objCommand);
			return;
		}
		catch (GoException ex)
		{
			throw new GoException(ex.Message.ToString());
		}
		catch (GoExceptionOperacional ex)
		{
			throw new GoExceptionOperacional(ex.Message.ToString());
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message.ToString());
		}
		finally
		{
			objCommand = null;
			objParametro = null;
			objDAL = null;
		}
	}

	/// <summary>
	///  Vincular o Usr ao GRUPO_ACESSO
	/// </summary>
	/// <param name="grupo_id"></param>
	/// <param name="username"></param>
	/// <remarks></remarks>
	public void GruposAcessosUsr_Inserir(int grupo_id, string username)
	{
		try
		{
			GruposAcessosUsr_Operacao("I", grupo_id, username);
		}
		catch (GoException ex)
		{
			throw new GoException(ex.Message.ToString());
		}
		catch (GoExceptionOperacional ex)
		{
			throw new GoExceptionOperacional(ex.Message.ToString());
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message.ToString());
		}
	}

	/// <summary>
	///  desVincular o Usr do  GRUPO_ACESSO
	/// </summary>
	/// <param name="grupo_id"></param>
	/// <param name="username"></param>
	/// <remarks></remarks>
	public void GruposAcessosUsr_Excluir(int grupo_id, string username)
	{
		try
		{
			GruposAcessosUsr_Operacao("D", grupo_id, username);
		}
		catch (GoException ex)
		{
			throw new GoException(ex.Message.ToString());
		}
		catch (GoExceptionOperacional ex)
		{
			throw new GoExceptionOperacional(ex.Message.ToString());
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message.ToString());
		}
	}

	/// <summary>
	/// Lista os GRUPO_ACESSO_USR
	/// </summary>
	/// <param name="grupo_id"  default:( null)></param>
	/// <param name="username"  default:( null)></param>
	/// <remarks></remarks>
	public DataTable GruposAcessosUsr_Lista(int? grupo_id, string username)
	{
		csDALTelmerix objDAL = new csDALTelmerix();
		DbCommand objCommand = objDAL.Cria_Comando("GLBSP_GRUPOS_ACESSO_USR_LISTA");
		objCommand.CommandType = CommandType.StoredProcedure;
		var objTable = new DataTable();
		DbParameter[] objParametro = new DbParameter[2];
		objParametro[0] = objDAL.Cria_Parametro("@p_GRUPO_ID");
		objParametro[1] = objDAL.Cria_Parametro("@p_USERNAME");

		objParametro[0].Value = grupo_id;
		// Passing "" for the username leaves the filter unset. GruposAcessosUsrNAO_Lista relies on
		// this to fetch every user already linked to the group.
		if (username != "") { objParametro[1].Value = username; }

		objCommand.Parameters.AddRange(objParametro);

		try
		{
			objDAL.ExecuteQuery(ref objCommand, ref objTable);
			return objTable;
		}
		catch (GoException ex)
		{
			throw new GoException(ex.Message.ToString());
		}
		catch (GoExceptionOperacional ex)
		{
			throw new GoExceptionOperacional(ex.Message.ToString());
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message.ToString());
		}
		finally
		{
			objCommand = null;
			objDAL = null;
			objTable = null;
		}
	}

	/// <summary>
	/// Lista os GRUPO_ACESSO que o usr pertence
	/// </summary>
	/// <param name="sistema"></param>
	/// <param name="username"></param>
	/// <remarks></remarks>
	public DataTable GruposDoUsr_Lista(int sistema, string username)
	{
		csDALTelmerix objDAL = new csDALTelmerix();
		DbCommand objCommand = objDAL.Cria_Comando("GLBSP_GRUPOS_DE_USR_LISTA");
		objCommand.CommandType = CommandType.StoredProcedure;
		var objTable = new DataTable();
		DbParameter[] objParametro = new DbParameter[2];
		objParametro[0] = objDAL.Cria_Parametro("@p_sistema");
		objParametro[1] = objDAL.Cria_Parametro("@p_USERNAME");

		objParametro[0].Value = sistema;
		objParametro[1].Value = username;

		objCommand.Parameters.AddRange(objParametro);

		try
		{
			objDAL.ExecuteQuery(ref objCommand, ref objTable);
			return objTable;
		}
		catch (GoException ex)
		{
			throw new GoException(ex.Message.ToString());
		}
		catch (GoExceptionOperacional ex)
		{
			throw new GoExceptionOperacional(ex.Message.ToString());
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message.ToString());
		}
		finally
		{
			objCommand = null;
			objDAL = null;
			objTable = null;
		}
	}


	/// <summary>
	/// Lista os Usrs que não estão no Grupo
	/// </summary>
	/// <param name="grupo_id"></param>
	/// <param name="sistema"></param>
	/// <remarks></remarks>
	public DataTable GruposAcessosUsrNAO_Lista(int grupo_id, int sistema)
	{
		try
		{
			string strRoleAdmNotIN = string.Empty;
			string strRoleAdm = string.Empty;

			// Each system code maps to a fixed pair of .NET roles. For a code not listed here,
			// both role names stay string.Empty.
			if (sistema == 82)
			{
				strRoleAdmNotIN = "Cadastro_Folha"; // -- ROLES FIXAS DO .NET
				strRoleAdm = "Administrador";
			}
			else if (sistema == 85)
			{
				strRoleAdmNotIN = "Cadastro_Condo"; // -- ROLES FIXAS DO .NET
				strRoleAdm = "Administrador_Condo";
			}
			else if (sistema == 88)
			{
				strRoleAdmNotIN = "Cadastro_Contabil"; // -- ROLES FIXAS DO .NET
				strRoleAdm = "Administrador_Contabil";
			}
			else if (sistema == 89)
			{
				strRoleAdmNotIN = "Cadastro_Notas"; // -- ROLES FIXAS DO .NET
				strRoleAdm = "Administrador_Notas";
			}
			else if (sistema == 90)
			{
				strRoleAdmNotIN = "Cadastro_Imoveis"; // -- ROLES FIXAS DO .NET
				strRoleAdm = "Administrador_Imoveis";
			}

			// Pega os Usrs Vinculado ao Grupo
			DataTable Tb1 = GruposAcessosUsr_Lista(grupo_id, "");

			// Pega os Usrs que são membros da role de cadastro e que não são administradores
			var Tb2 = new DataTable();
			Tb2.Columns.Add("UserName");

			// Membership.GetAllUsers and the two role checks per user run against the whole user
			// store on every call. The cost grows with the total number of users, not with the
			// size of the group.
			foreach (MembershipUser mbs in Membership.GetAllUsers())
			{
				if (Roles.IsUserInRole(mbs.UserName, strRoleAdmNotIN) && !Roles.IsUserInRole(mbs.UserName, strRoleAdm))
				{
					Tb2.Rows.Add(mbs.UserName);
				}
			}

			// Percorre os Usrs Vinculado ao Grupo
			foreach (DataRow R1 in Tb1.Rows)
			{

				// Procura os usrs vinculado ao Grupo??? no Datatable que estão dentro da role que foi peguntada
				// e remove do Datatable de pergunta pois o usr ja pertence ao grupo
				DataRow[] R2;
				// Single quotes in the username are doubled so the DataTable.Select filter
				// expression stays valid. For example, O'Neil becomes UserName='O''Neil'.
				R2 = Tb2.Select("UserName='" + R1["UserName"].ToString().Replace("'", "''") + "'");

				if (!(R2 == null))
				{
					// Select returns an array of row references. Removing those rows from Tb2 does
					// not disturb the array being iterated, so every matching row is removed,
					// including duplicates.
					foreach (DataRow R3 in R2)
					{
						Tb2.Rows.Remove(R3);
					}
				}
			}

			return Tb2;
		}
		catch (GoException ex)
		{
			throw new GoException(ex.Message.ToString());
		}
		catch (GoExceptionOperacional ex)
		{
			throw new GoExceptionOperacional(ex.Message.ToString());
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message.ToString());
		}
	}


	//***********************************
	//ROTINAS DA TABELA GRUPOS_ACESSO_EMP
	//***********************************
	/// <summary>
	/// ROTINA DE OPERAÇÃO DA TABELA DE VINCULO DO EMP COM GRUPO_ACESSO_EMP
	/// </summary>
	/// <param name="stipo"></param>
	/// <param name="grupo_id"></param>
	/// <param name="empresa"></param>
	/// <remarks></remarks>
	protected void GruposAcessosEmp_Operacao(string stipo, int grupo_id, int empresa)
	{
		// Links or unlinks one company to a group. Unlike the other operation routines, no
		// parameter here is marked nullable, since all three values are always given.
		csDALTelmerix objDAL = new csDALTelmerix();
		DbCommand objCommand = objDAL.Cria_Comando("GLBSP_GRUPOS_ACESSO_EMP_OPERACAO");
		objCommand.CommandType = CommandType.StoredProcedure;

		DbParameter[] objParametro = new DbParameter[3];
		objParametro[0] = objDAL.Cria_Parametro("@p_Tp");
		objParametro[1] = objDAL.Cria_Parametro("@p_GRUPO_ID");
		objParametro[2] = objDAL.Cria_Parametro("@p_EMPRESA");

		objParametro[0].Value = stipo;
		objParametro[1].Value = grupo_id;
		objParametro[2].Value = empresa;


		objCommand.Parameters.AddRange(objParametro);

		try
		{
			objDAL.ExecuteNonQuery(ref objCommand);
			return;
		}
		catch (GoException ex)
		{
			throw new GoException(ex.Message.ToString());
		}
		catch (GoExceptionOperacional ex)
		{
			throw new GoExceptionOperacional(ex.Message.ToString());
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message.ToString());
		}
		finally
		{
			objCommand = null;
			objParametro = null;
			objDAL = null;
		}
	}

	/// <summary>
	///  Vincular o Emp ao GRUPO_ACESSO
	/// </summary>
	/// <param name="grupo_id"></param>
	/// <param name="empresa"></param>
	/// <remarks></remarks>
	public void GruposAcessosEmp_Inserir(int grupo_id, int empresa)
	{
		try
		{
			GruposAcessosEmp_Operacao("I", grupo_id, empresa);
		}
		catch (GoException ex)
		{
			throw new GoException(ex.Message.ToString());
		}
		catch (GoExceptionOperacional ex)
		{
			throw new GoExceptionOperacional(ex.Message.ToString());
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message.ToString());
		}
	}

	/// <summary>
	///  desVincular o Emp do  GRUPO_ACESSO
	/// </summary>
	/// <param name="grupo_id"></param>
	/// <param name="empresa"></param>
	/// <remarks></remarks>
	public void GruposAcessosEmp_Excluir(int grupo_id, int empresa)
	{
		try
		{
			GruposAcessosEmp_Operacao("D", grupo_id, empresa);
		}
		catch (GoException ex)
		{
			throw new GoException(ex.Message.ToString());
		}
		catch (GoExceptionOperacional ex)
		{
			throw new GoExceptionOperacional(ex.Message.ToString());
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message.ToString());
		}
	}

	/// <summary>
	/// Lista os GRUPO_ACESSO_EMP
	/// </summary>
	/// <param name="grupo_id"></param>
	/// <param name="empresa_ini"  default:( null)></param>
	/// <param name="empresa_fin"  default:( null)></param>
	/// <remarks></remarks>
	public DataTable GruposAcessosEmp_Lista(int grupo_id, int? empresa_ini, int? empresa_fin)
	{
		csDALTelmerix objDAL = new csDALTelmerix();
		DbCommand objCommand = objDAL.Cria_Comando("GLBSP_GRUPOS_ACESSO_EMP_LISTA");
		objCommand.CommandType = CommandType.StoredProcedure;
		var objTable = new DataTable();
		DbParameter[] objParametro = new DbParameter[3];
		objParametro[0] = objDAL.Cria_Parametro("@p_GRUPO_ID");
		objParametro[1] = objDAL.Cria_Parametro("@p_EMPRESA_INI");
		objParametro[2] = objDAL.Cria_Parametro("@p_EMPRESA_FIN");

		// The group id is required. Only the company range bounds are nullable, so a null bound
		// can leave that end of the range open, as far as the procedure allows.
		for (int i = 1; i < objParametro.Length; i++)
		{
			objParametro[i].IsNullable = true;
		}

		objParametro[0].Value = grupo_id;
		objParametro[1].Value = empresa_ini;
		objParametro[2].Value = empresa_fin;

		objCommand.Parameters.AddRange(objParametro);

		try
		{
			objDAL.ExecuteQuery(ref objCommand, ref objTable);
			return objTable;
		}
		catch (GoException ex)
		{
			throw new GoException(ex.Message.ToString());
		}
		catch (GoExceptionOperacional ex)
		{
			throw new GoExceptionOperacional(ex.Message.ToString());
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message.ToString());
		}
		finally
		{
			objCommand = null;
			objDAL = null;
			objTable = null;
		}
	}

	/// <summary>
	/// Lista os EMP que não estão no Grupo
	/// </summary>
	/// <param name="grupo_id"></param>
	/// <param name="empresa_ini"></param>
	/// <param name="empresa_fin"></param>
	/// <remarks></remarks>
	public DataTable GruposAcessosEmpNAO_Lista(int grupo_id, int? empresa_ini, int? empresa_fin)
	{
		csDALTelmerix objDAL = new csDALTelmerix();
		DbCommand objCommand = objDAL.Cria_Comando("GLBSP_GRUPOS_ACESSO_EMP_NAO_LISTA");
		objCommand.CommandType = CommandType.StoredProcedure;
		var objTable = new DataTable();
		DbParameter[] objParametro = new DbParameter[3];
		objParametro[0] = objDAL.Cria_Parametro("@p_GRUPO_ID");
		objParametro[1] = objDAL.Cria_Parametro("@p_EMPRESA_INI");
		objParametro[2] = objDAL.Cria_Parametro("@p_EMPRESA_FIN");

		for (int i = 1; i < objParametro.Length; i++)
		{
			objParametro[i].IsNullable = true;
		}

		objParametro[0].Value = grupo_id;
		objParametro[1].Value = empresa_ini;
		objParametro[2].Value = empresa_fin;

		objCommand.Parameters.AddRange(objParametro);

		try
		{
			objDAL.ExecuteQuery(ref objCommand, ref objTable);
			return objTable;
		}
		catch (GoException ex)
		{
			throw new GoException(ex.Message.ToString());
		}
		catch (GoExceptionOperacional ex)
		{
			throw new GoExceptionOperacional(ex.Message.ToString());
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message.ToString());
		}
		finally
		{
			objCommand = null;
			objDAL = null;
			objTable = null;
		}
	}
}
