/*
 * Lists and writes the billing portfolios of bank accounts through two stored procedures. Each
 * call builds its own csDALTelmerix, a command and a positional DbParameter array filled straight
 * from the arguments. The two-argument list overload delegates to the three-argument one with no
 * portfolio filter. Operacao sends an operation code with every field of a portfolio in one call,
 * attaches a ParamLog entry to the DAL object and runs the procedure with ExecuteNonQuery. Every
 * public method catches GoException, GoExceptionOperacional and any other Exception, then throws a
 * new one of the same type carrying only the message.
 */
using System;
using System.Data;
using System.Data.Common;
using DALTelmerix;

/// <summary>
/// Data access for the billing portfolios (carteiras) of bank accounts. Every call builds its own
/// csDALTelmerix and command, so an instance keeps no state between calls.
/// </summary>
public class CadContasBancariasCarteiras
{
	public CadContasBancariasCarteiras()
	{
	}

	/// <summary>
	/// Passes null as the portfolio. Any exception is caught and rebuilt twice, once in the
	/// three-argument overload and again here, and it still carries only the message.
	/// </summary>
	public DataTable ListarContasBancariasCarteiras(int? id, int? contaBancaria)
	{
		try
		{
			return ListarContasBancariasCarteiras(id, contaBancaria, null);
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
	}

	public DataTable ListarContasBancariasCarteiras(int? id, int? contaBancaria, string carteira)
	{
		DataTable Dados = new DataTable();
		csDALTelmerix objDal = new csDALTelmerix();
		DbCommand objCommand = objDal.Cria_Comando("CNDSP_CONTASBANCARIAS_CARTEIRA_LISTA");
		objCommand.CommandType = CommandType.StoredProcedure;
		DbParameter[] objParam = new DbParameter[3];
		objParam[0] = objDal.Cria_Parametro("@P_Id");
		objParam[1] = objDal.Cria_Parametro("@P_ContaBancaria");
		objParam[2] = objDal.Cria_Parametro("@P_Carteira");
		objParam[0].Value = id;
		objParam[1].Value = contaBancaria;
		objParam[2].Value = carteira;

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
			// Anything that is neither Go exception type leaves as a plain Exception with the same
			// message. Callers can then no longer catch the provider's own exception type, and the
			// original stack trace and inner exception are not carried along.
			throw new Exception(error.Message);
		}
		finally
		{
			// These assignments only drop local references; nothing is disposed or closed here.
			objParam = null;
			objDal = null;
			objCommand = null;
		}

	}

	public void Operacao(char operacao,
						int? contaBancaria, 
						string carteira,
						decimal? cedente, 
						string dac_cedente,
						string sigla_cedente, 
						int? codigo_operac, 
						bool? dda, 
						bool? principal,
						bool? impr_banco,
						bool? cart_proc_cobr,
						bool? registro_email,
						int? id,
						int? conta_lider_cobr,
						bool? conf_reg_bancario,
						int? arq_cnab,
						int? cod_bcoCobr,
						string codAgencia_bcoCobr,
						string digAgencia_bcoCobr,
						string ctaCorrente_bcoCobr,
						string nome_agenteFinanc,
						decimal? cnpj_agenteFinanc,
						bool? benef_agenteFinanc,
						string lograd_agenteFinanc,
						string ender_agenteFinanc,
						string nro_end_agenteFinanc,
						string compl_agenteFinanc,
						string bairro_agenteFinanc,
						string cidade_agenteFinanc,
						string estado_agenteFinanc,
						string cep_agenteFinanc,
						int? variacaoCarteira)
	{
		csDALTelmerix objDal = new csDALTelmerix();
		LicencaFuncionalidades f = new LicencaFuncionalidades();

		DbCommand objCommand = objDal.Cria_Comando("CNDSP_CONTASBANCARIAS_CARTEIRA_OPERACAO");
		objCommand.CommandType = CommandType.StoredProcedure;
		// Slots 0 to 31 hold inputs and slot 32 holds the output. The size must grow with any
		// added parameter, or the indexed assignments below throw IndexOutOfRangeException.
		DbParameter[] objParam = new DbParameter[33];
		objParam[0] = objDal.Cria_Parametro("@p_Tp");
		objParam[1] = objDal.Cria_Parametro("@p_ContaBancaria");
		objParam[2] = objDal.Cria_Parametro("@p_Carteira");
		objParam[3] = objDal.Cria_Parametro("@p_Cedente");
		objParam[4] = objDal.Cria_Parametro("@p_Dac_cedente");
		objParam[5] = objDal.Cria_Parametro("@p_Sigla_cedente");
		objParam[6] = objDal.Cria_Parametro("@p_Codigo_operac");
		objParam[7] = objDal.Cria_Parametro("@p_Dda");
		objParam[8] = objDal.Cria_Parametro("@p_Principal");
		objParam[9] = objDal.Cria_Parametro("@p_Impr_banco");
		objParam[10] = objDal.Cria_Parametro("@p_Carteira_processo");
		objParam[11] = objDal.Cria_Parametro("@p_Registro_email");
		objParam[12] = objDal.Cria_Parametro("@p_Conta_Lider_Cobr");
		objParam[13] = objDal.Cria_Parametro("@p_Conf_Reg_Bancario");
		objParam[14] = objDal.Cria_Parametro("@p_Arquivo_Cnab");

		objParam[15] = objDal.Cria_Parametro("@p_cod_bcoCobr");
		objParam[16] = objDal.Cria_Parametro("@p_codAgencia_bcoCobr");
		objParam[17] = objDal.Cria_Parametro("@p_digAgencia_bcoCobr");
		objParam[18] = objDal.Cria_Parametro("@p_CtaCorrente_bcoCobr");
		objParam[19] = objDal.Cria_Parametro("@p_nome_agenteFinanc");
		objParam[20] = objDal.Cria_Parametro("@p_cnpj_agenteFinanc");
		objParam[21] = objDal.Cria_Parametro("@p_benef_BcoCorresp");
		// From here through index 29, the address arguments named for the agenteFinanc are bound
		// to parameters named for the beneficiary.
		objParam[22] = objDal.Cria_Parametro("@p_logradouro_benef");
		objParam[23] = objDal.Cria_Parametro("@p_endereco_benef");
		objParam[24] = objDal.Cria_Parametro("@p_nro_end_benef");
		objParam[25] = objDal.Cria_Parametro("@p_complemento_benef");
		objParam[26] = objDal.Cria_Parametro("@p_bairro_benef");
		objParam[27] = objDal.Cria_Parametro("@p_cidade_benef");
		objParam[28] = objDal.Cria_Parametro("@p_estado_benef");
		objParam[29] = objDal.Cria_Parametro("@p_cep_benef");
		objParam[30] = objDal.Cria_Parametro("@p_Variacao_Carteira");
		objParam[31] = objDal.Cria_Parametro("@p_Id");
		objParam[32] = objDal.Cria_Parametro("@p_Id_Novo"); //Retorna

		// Every parameter is marked nullable, since most arguments are nullable types or strings
		// and may be null.
		for (int i = 0; i < objParam.Length; i++)
			objParam[i].IsNullable = true;

		objParam[0].Value = operacao;
		objParam[1].Value = contaBancaria;
		objParam[2].Value = carteira;
		objParam[3].Value = cedente;
		objParam[4].Value = dac_cedente;
		objParam[5].Value = sigla_cedente;
		objParam[6].Value = codigo_operac;
		objParam[7].Value = dda;
		objParam[8].Value = principal;
		objParam[9].Value = impr_banco;
		objParam[10].Value = cart_proc_cobr;
		objParam[11].Value = registro_email;
		objParam[12].Value = conta_lider_cobr;
		objParam[13].Value = conf_reg_bancario;
		objParam[14].Value = arq_cnab;
		objParam[15].Value = cod_bcoCobr;
		objParam[16].Value = codAgencia_bcoCobr;
		objParam[17].Value = digAgencia_bcoCobr;
		objParam[18].Value = ctaCorrente_bcoCobr;
		objParam[19].Value = nome_agenteFinanc;
		objParam[20].Value = cnpj_agenteFinanc;
		objParam[21].Value = benef_agenteFinanc;
		objParam[22].Value = lograd_agenteFinanc;
		objParam[23].Value = ender_agenteFinanc;
		objParam[24].Value = nro_end_agenteFinanc;
		objParam[25].Value = compl_agenteFinanc;
		objParam[26].Value = bairro_agenteFinanc;
		objParam[27].Value = cidade_agenteFinanc;
		objParam[28].Value = estado_agenteFinanc;
		// The CEP arrives as a string and is sent as a decimal. A non-numeric value throws
		// FormatException here, before the try block, so it does not go through the catches below.
		// A hyphen such as in "01310-100" is dropped and an empty CEP is sent as null. Leading
		// zeros are still lost, since the value is sent as a decimal: "01310100" becomes 1310100.
		objParam[29].Value = cep_agenteFinanc == null || cep_agenteFinanc.Trim().Length == 0 ? (decimal?)null : Convert.ToDecimal(cep_agenteFinanc.Replace("-", "").Trim());
		objParam[30].Value = variacaoCarteira;
		objParam[31].Value = id;
		// @p_Id_Novo is an Int32 output and gets no input value. Operacao returns void and never
		// reads it after ExecuteNonQuery, so whatever the procedure places there does not reach
		// the caller.
		objParam[32].Direction = ParameterDirection.Output;
		objParam[32].DbType = DbType.Int32;

		objCommand.Parameters.AddRange(objParam);
		try
		{
			// The log entry is attached before ExecuteNonQuery, so it is in place when the command
			// runs. Its last two arguments, "31" and "32", are the same numbers as the indices of
			// @p_Id and @p_Id_Novo in objParam.
			ParamLog[] param = new DALTelmerix.ParamLog[1];
			param[0] = new DALTelmerix.ParamLog("Atbconta_Carteiras",
											"id = {0}",
											"*",
											"Cadastro de Carteiras",
											operacao,
											"31",
											"32");
			objDal.ParamLog = param;

			objDal.ExecuteNonQuery(ref objCommand);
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
			objParam = null;
			objDal = null;
			objCommand = null;
		}
	}
}
