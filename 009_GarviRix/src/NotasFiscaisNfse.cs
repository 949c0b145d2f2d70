/*
 * Reads and updates NFS-e data for one company through stored procedures and SQL text, creating a
 * new csDALTelmerix_Nfe for each call. For the company lookup only, it uses the wsTalsaRia web
 * service instead when a service URL was given. Constructors only store the filters (company, RPS
 * range, date range, municipality, user) and, in the URL overloads, an authenticated service
 * client; the methods then read these fields. EmpresaNfse_Lista also writes back: it sets _Munic
 * and pushes the IBGE code, CNPJ and CCM into the GerarNfse held in _ObjAux, so calling it before
 * NotasFiscais_Lista fills the municipality filter. The update methods tie RPS numbers to a lot
 * id, clear that link, and record the issued NFS-e data.
 */
using System;
using System.Data;
using System.Web.Services;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Data.Common;
using System.Windows.Forms;
using SyvaVia;

public class NotasFiscaisNfse
{

	protected internal int _Empresa;
	protected internal DateTime? _dtIni;
	protected internal DateTime? _dtFin;
	protected internal int? _RpsIni;
	protected internal int? _RpsFin;
	protected internal int? _Munic;
	protected internal string _StringConexao;
	protected internal string _Usuario;
	/// <summary>
	/// Used only as a GerarNfse, which receives the company's IBGE code, CNPJ and CCM from
	/// EmpresaNfse_Lista; when it is null that step is skipped.
	/// </summary>
	protected internal object _ObjAux;
	/// <summary>
	/// Service client, set only by the constructors that take a URL; EmpresaNfse_Lista uses it only
	/// when _UrlWebService is not blank.
	/// </summary>
	private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;
	private string _UrlWebService;
	protected internal string _IdentifCliente;

	public NotasFiscaisNfse(string StringConexao)
	{
		this._StringConexao = StringConexao;
	}

	public NotasFiscaisNfse(int Empresa, string Usuario, string StringConexao, System.Object objAux)
	{
		this._Empresa = Empresa;
		this._Usuario = Usuario;
		this._StringConexao = StringConexao;
		this._ObjAux = objAux;
	}

	/// <summary>
	/// The service address is the base URL with wsTalsaRia.asmx appended, so UrlWebService must
	/// already end with a path separator. This overload leaves _IdentifCliente null, and
	/// EmpresaNfse_Lista passes it to the service as is.
	/// </summary>
	public NotasFiscaisNfse(int Empresa, string Usuario, string StringConexao, System.Object objAux, string UrlWebService, string Senha, string Controle, string ApplicationName, string UsuarioX)
	{

		SyraNor.wsTalsaRia.AutenticaWs Aut = new SyraNor.wsTalsaRia.AutenticaWs();
		Aut.Usuario = UsuarioX;
		Aut.Senha = Senha;
		Aut.Controle = Controle;
		Aut.ApplicationName = ApplicationName;

		this._Empresa = Empresa;
		this._Usuario = Usuario;
		this._StringConexao = StringConexao;
		this._ObjAux = objAux;
		this._UrlWebService = UrlWebService;

		this.oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia();
		this.oComplementos.Url = UrlWebService + "wsTalsaRia.asmx";
		this.oComplementos.AutenticaWsValue = Aut;
	}

	/// <summary>
	/// Nullable filters are stored as given, and NotasFiscais_Lista copies them into its procedure
	/// parameters unchanged.
	/// </summary>
	public NotasFiscaisNfse(int Empresa, DateTime? DtIni, DateTime? DtFin, int? RpsIni, int? RpsFin, int? MunicipioIbge, string Usuario, string StringConexao, System.Object objAux)
	{
		this._Empresa = Empresa;
		this._dtIni = DtIni;
		this._dtFin = DtFin;
		this._RpsIni = RpsIni;
		this._RpsFin = RpsFin;
		this._Munic = MunicipioIbge;
		this._Usuario = Usuario;
		this._StringConexao = StringConexao;
		this._ObjAux = objAux;
	}

	public NotasFiscaisNfse(int Empresa, DateTime? DtIni, DateTime? DtFin, int? RpsIni, int? RpsFin, int? MunicipioIbge, string Usuario, string StringConexao, System.Object objAux, string UrlWebService, string Senha, string Controle, string ApplicationName, string UsuarioX, string IdentifCliente)
	{
		SyraNor.wsTalsaRia.AutenticaWs Aut = new SyraNor.wsTalsaRia.AutenticaWs();
		Aut.Usuario = UsuarioX;
		Aut.Senha = Senha;
		Aut.Controle = Controle;
		Aut.ApplicationName = ApplicationName;

		this._Empresa = Empresa;
		this._dtIni = DtIni;
		this._dtFin = DtFin;
		this._RpsIni = RpsIni;
		this._RpsFin = RpsFin;
		this._Munic = MunicipioIbge;
		this._Usuario = Usuario;
		this._StringConexao = StringConexao;
		this._ObjAux = objAux;
		this._IdentifCliente = IdentifCliente;
		this._UrlWebService = UrlWebService;		

		this.oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia();
		this.oComplementos.Url = UrlWebService + "wsTalsaRia.asmx";
		this.oComplementos.AutenticaWsValue = Aut;
	}

	/// <summary>
	/// Runs NFSSP_EXPORTACAO_DADOS_LISTA with the stored filters and returns its rows in a DataSet
	/// table named "table".
	/// </summary>
	public DataSet NotasFiscais_Lista()
	{
		DataSet Ds = new DataSet();

		csDALTelmerix_Nfe oDados = new csDALTelmerix_Nfe(_StringConexao);
		DbCommand _cmd = null;
		DbParameter[] DbParam = new DbParameter[7];
		_cmd = oDados.Cria_Comando("NFSSP_EXPORTACAO_DADOS_LISTA");
		_cmd.CommandType = System.Data.CommandType.StoredProcedure;

		DbParam[0] = oDados.Cria_Parametro("@p_EMPRESA");
		DbParam[1] = oDados.Cria_Parametro("@p_NOTA_INI");
		DbParam[2] = oDados.Cria_Parametro("@p_NOTA_FIN");

		DbParam[3] = oDados.Cria_Parametro("@p_DATA_INI");
		DbParam[4] = oDados.Cria_Parametro("@p_DATA_FIN");
		DbParam[5] = oDados.Cria_Parametro("@p_MUNIC");
		DbParam[6] = oDados.Cria_Parametro("@p_USERNAME");

		// The loop starts at 1, so every parameter except @p_EMPRESA is marked nullable: company
		// always has a value, while the others may be null.
		for (int i = 1; i < DbParam.Length; i++)
			DbParam[i].IsNullable = true;

		DbParam[0].Value = _Empresa;
		DbParam[1].Value = _RpsIni;
		DbParam[2].Value = _RpsFin;

		DbParam[3].Value = _dtIni;
		DbParam[4].Value = _dtFin;
		DbParam[5].Value = _Munic;


		// The user name is sent only when GetUsuarioAdministrador(_Usuario, 89) returns false;
		// otherwise @p_USERNAME keeps no value.
		if ((BaseUtility.GetUsuarioAdministrador(_Usuario, 89) == false))
			DbParam[6].Value = _Usuario;

		_cmd.Parameters.AddRange(DbParam);
		try
		{

			oDados.ExecuteQuery(ref _cmd, ref Ds, "table");
			return Ds;

		}
		catch (Exception erro)
		{
			// Any failure is rethrown as a plain Exception that carries only the original message.
			throw new Exception(erro.Message);
		}
		finally
		{
			// Clearing Ds here does not affect the caller, because the return value was already
			// taken.
			_cmd = null;
			oDados = null;
			Ds = null;
		}
	}

	/// <summary>
	/// Loads the company named by _Empresa and checks that it can be used for NFS-e. Throws if no
	/// row comes back or if the first row has no IBGE code.
	/// </summary>
	public DataTable EmpresaNfse_Lista()
	{
		DataTable Dt = new DataTable();
		try
		{

			// Without a service URL the row comes from NFSSP_EMPRESASDADOS_LISTA, with _Empresa as
			// both bounds of the range, so only that company is requested.
			if (string.IsNullOrWhiteSpace(this._UrlWebService))
			{
				csDALTelmerix_Nfe oDados = new csDALTelmerix_Nfe(_StringConexao);
				DbCommand _cmd = null;
				DbParameter[] DbParam = new DbParameter[3];
				_cmd = oDados.Cria_Comando("NFSSP_EMPRESASDADOS_LISTA");
				_cmd.CommandType = System.Data.CommandType.StoredProcedure;

				DbParam[0] = oDados.Cria_Parametro("@p_EMPRESA_INI");
				DbParam[1] = oDados.Cria_Parametro("@p_EMPRESA_FIN");
				DbParam[2] = oDados.Cria_Parametro("@p_USERNAME");

				for (int i = 1; i < DbParam.Length; i++)
					DbParam[i].IsNullable = true;

				DbParam[0].Value = _Empresa;
				DbParam[1].Value = _Empresa;

				if ((BaseUtility.GetUsuarioAdministrador(_Usuario, 89) == false))
					DbParam[2].Value = _Usuario;

				_cmd.Parameters.AddRange(DbParam);

				oDados.ExecuteQuery(ref _cmd, ref Dt);
				_cmd = null;
				oDados = null;
			}
			else
			{
				// On the service path the same table is requested with company, client identifier
				// and user.
				Dt = this.oComplementos.EmpresaNfse_Lista(_Empresa, this._IdentifCliente, this._Usuario);
			}

			// An empty result covers both an unknown company and one the user cannot reach, so
			// both get a single message.
			if (Dt.Rows.Count == 0)
			{
				throw new Exception("Empresa informada não existe ou usuário não possui acesso.");
			}

			// Only the first row is read, and an empty cod_ibge stops here, before the
			// Convert.ToInt32 calls below run.
			if (Dt.Rows[0]["cod_ibge"].ToString() == string.Empty)
			{
				throw new Exception("Código IBGE do município da empresa não informado.");
			}

			// Example: cod_ibge "1234567" gives CodIbge 1234567, and the cnpj text is parsed as a
			// decimal.
			if (this._ObjAux != null)
			{
				(this._ObjAux as GerarNfse).CodIbge = Convert.ToInt32(Dt.Rows[0]["cod_ibge"].ToString());
				(this._ObjAux as GerarNfse)._Cnpj = Convert.ToDecimal(Dt.Rows[0]["cnpj"].ToString());
				(this._ObjAux as GerarNfse)._Ccm = Dt.Rows[0]["ccm"].ToString();
			}
			// Overwrites any municipality passed to the constructor, so later listings filter by
			// the company's own municipality.
			_Munic = Convert.ToInt32(Dt.Rows[0]["cod_ibge"].ToString());

			return Dt;

		}
		catch (Exception erro)
		{
			throw new Exception(erro.Message);
		}
		finally
		{
			Dt = null;
		}
	}

	/// <summary>
	/// Links each RPS number in the comma-separated Rps_ids to LoteRpsId, for this company only.
	/// </summary>
	public void GravarProtocoloRps(string Rps_ids, string LoteRpsId)
	{

		csDALTelmerix_Nfe oDados = new csDALTelmerix_Nfe(_StringConexao);
		DbCommand _cmd = null;
		_cmd = oDados.Cria_Comando(string.Empty);
		// The list parameters are created before CommandText because their generated names are
		// spliced into the IN clause. For example, "10, '11'" adds @p_RPS0 = "10" and @p_RPS1 =
		// "11" and returns "@p_RPS0, @p_RPS1".
		string listaRps = this.AdicionarParametrosLista(oDados, _cmd, "@p_RPS", Rps_ids);
		_cmd.CommandText = "Update nfiscal Set LoteRpsId = @p_LOTERPSID Where empresa = @p_EMPRESA and numero in (" + listaRps + ")";
		_cmd.CommandType = System.Data.CommandType.Text;
		this.AdicionarParametro(oDados, _cmd, "@p_LOTERPSID", LoteRpsId);
		this.AdicionarParametro(oDados, _cmd, "@p_EMPRESA", _Empresa.ToString());

		try
		{
			oDados.ExecuteNonQuery(ref _cmd);
		}
		catch (Exception erro)
		{
			throw new Exception(erro.Message);
		}
		finally
		{
			_cmd = null;
			oDados = null;
		}

	}

	/// <summary>
	/// Detaches every note carrying this lot id by setting LoteRpsId back to null; there is no
	/// company filter.
	/// </summary>
	public void RetirarProtocoloRps(string Rps_id)
	{

		csDALTelmerix_Nfe oDados = new csDALTelmerix_Nfe(_StringConexao);
		DbCommand _cmd = null;
		_cmd = oDados.Cria_Comando("Update nfiscal Set LoteRpsId = null Where LoteRpsId = @p_LOTERPSID");
		_cmd.CommandType = System.Data.CommandType.Text;
		this.AdicionarParametro(oDados, _cmd, "@p_LOTERPSID", Rps_id);

		try
		{
			oDados.ExecuteNonQuery(ref _cmd);
		}
		catch (Exception erro)
		{
			throw new Exception(erro.Message);
		}
		finally
		{
			_cmd = null;
			oDados = null;
		}

	}

	/// <summary>
	/// Detaches only the listed RPS numbers from the lot, and other notes in the lot keep their
	/// LoteRpsId.
	/// </summary>
	public void RetirarProtocoloRps(string LoteRpsId, string Rps_Ids)
	{

		csDALTelmerix_Nfe oDados = new csDALTelmerix_Nfe(_StringConexao);
		DbCommand _cmd = null;
		_cmd = oDados.Cria_Comando(string.Empty);
		string listaRps = this.AdicionarParametrosLista(oDados, _cmd, "@p_RPS", Rps_Ids);
		_cmd.CommandText = "Update nfiscal Set LoteRpsId = null Where LoteRpsId = @p_LOTERPSID and numero in (" + listaRps + ")";
		_cmd.CommandType = System.Data.CommandType.Text;
		this.AdicionarParametro(oDados, _cmd, "@p_LOTERPSID", LoteRpsId);

		try
		{
			oDados.ExecuteNonQuery(ref _cmd);
		}
		catch (Exception erro)
		{
			throw new Exception(erro.Message);
		}
		finally
		{
			_cmd = null;
			oDados = null;
		}

	}

	/// <summary>
	/// With no authorization protocol, the protocol column is left untouched.
	/// </summary>
	public string GravarInfoNfse(string empresa, string rps, string nfse, string cod_verificacao, string data_emissao)
	{
		return this.GravarInfoNfse(empresa, rps, nfse, cod_verificacao, data_emissao, string.Empty);
	}

	/// <summary>
	/// Writes the NFS-e number, issue date and verification code onto the note whose numero is rps,
	/// and returns the SQL text it ran.
	/// </summary>
	public string GravarInfoNfse(string empresa, string rps, string nfse, string cod_verificacao, string data_emissao, string protocolo_autorizacao)
	{
		csDALTelmerix_Nfe oDados = new csDALTelmerix_Nfe(_StringConexao);
		string strsql = "update nfiscal set nro_rps = @p_NFSE ,data_hora_rps = @p_DATA_EMISSAO ,cod_rps = @p_COD_VERIFICACAO";
		// The protocol column and its parameter are each added only for a non-blank value, which
		// keeps the SQL text and the parameter list in step.
		if (!string.IsNullOrWhiteSpace(protocolo_autorizacao))
		{
			strsql = strsql + " ,protocolo_autorizacao = @p_PROTOCOLO_AUTORIZACAO";
		}
		strsql = strsql + " where empresa = @p_EMPRESA and numero = @p_RPS";

		DbCommand _cmd = null;
		_cmd = oDados.Cria_Comando(strsql);
		_cmd.CommandType = System.Data.CommandType.Text;
		this.AdicionarParametro(oDados, _cmd, "@p_NFSE", nfse);
		this.AdicionarParametro(oDados, _cmd, "@p_DATA_EMISSAO", data_emissao);
		this.AdicionarParametro(oDados, _cmd, "@p_COD_VERIFICACAO", cod_verificacao);
		if (!string.IsNullOrWhiteSpace(protocolo_autorizacao))
		{
			this.AdicionarParametro(oDados, _cmd, "@p_PROTOCOLO_AUTORIZACAO", protocolo_autorizacao);
		}
		this.AdicionarParametro(oDados, _cmd, "@p_EMPRESA", empresa);
		this.AdicionarParametro(oDados, _cmd, "@p_RPS", rps);

		try
		{
			oDados.ExecuteNonQuery(ref _cmd);
			return strsql;

		}
		catch (Exception erro)
		{
			throw new Exception(erro.Message);
		}
		finally
		{
			// Runs after the update whether the update succeeded or threw, flagging the note if it
			// is already cancelled.
			this.AtualizaNotaCancelada(empresa, rps);
			_cmd = null;
			oDados = null;
		}
	}

	/// <summary>
	/// Sets retorno_cancelamento to 1 only when situacao is 'C' and nro_rps is nonzero; isnull
	/// turns a missing number into 0, so notes without an NFS-e number stay unflagged. Returns the
	/// SQL text.
	/// </summary>
	public string AtualizaNotaCancelada(string empresa, string rps)
    {
		csDALTelmerix_Nfe oDados = new csDALTelmerix_Nfe(_StringConexao);
		string strsql = "update nfiscal set retorno_cancelamento = 1 where empresa = @p_EMPRESA and numero = @p_RPS and situacao = 'C' and isnull(nro_rps,0) <> 0";

		DbCommand _cmd = null;
		_cmd = oDados.Cria_Comando(strsql);
		_cmd.CommandType = System.Data.CommandType.Text;
		this.AdicionarParametro(oDados, _cmd, "@p_EMPRESA", empresa);
		this.AdicionarParametro(oDados, _cmd, "@p_RPS", rps);

		try
		{
			oDados.ExecuteNonQuery(ref _cmd);
			return strsql;
		}
		catch (Exception erro)
		{
			throw new Exception(erro.Message);
		}
		finally
		{
			_cmd = null;
			oDados = null;
		}
	}

	/// <summary>
	/// Every value is sent as a string, and null becomes an empty string, so no parameter built
	/// here carries a database null.
	/// </summary>
	private void AdicionarParametro(csDALTelmerix_Nfe oDados, DbCommand _cmd, string nome, string valor)
	{
		DbParameter param = oDados.Cria_Parametro(nome);
		param.Value = valor ?? string.Empty;
		_cmd.Parameters.Add(param);
	}

	/// <summary>
	/// Splits valores on commas and makes one parameter per item, named prefixo plus the item's
	/// index, with surrounding spaces and single quotes stripped. Null or empty input still yields
	/// one parameter, prefixo0, holding an empty string.
	/// </summary>
	private string AdicionarParametrosLista(csDALTelmerix_Nfe oDados, DbCommand _cmd, string prefixo, string valores)
	{
		string[] itens = (valores ?? string.Empty).Split(',');
		string[] nomes = new string[itens.Length];
		for (int i = 0; i < itens.Length; i++)
		{
			nomes[i] = prefixo + i.ToString();
			this.AdicionarParametro(oDados, _cmd, nomes[i], itens[i].Trim().Trim('\'').Trim());
		}
		return string.Join(", ", nomes);
	}
}
