/*
 * Exposes the selected license's data as static read-only properties, each resolved by name
 * through GetPropriedade. GetPropriedade finds the selected license number, looks up a GoLicenca
 * in the shared GoLicencaColecao.Licencas dictionary and reads the same-named property by
 * reflection. If "Licenca" or "StringConexao" fails outside the process manager, it asks
 * GoLicencaColecaoFallBack to recover that license and retries once. If the retry also fails,
 * RedirecionarDesconectado ends the HTTP response and sends the client to CloudConexao.aspx,
 * storing the exception in the application cache under a random token.
 */
using SaasAPI;
using System;
using System.Web;

public static class DadosLicenca {
	public static int Licenca { get { return GetPropriedade<int>("Licenca"); } }
	public static string IdentifCliente { get { return GetPropriedade<string>("IdentifCliente"); } }
	public static int Cliente { get { return GetPropriedade<int>("Cliente"); } }
	public static string Nome { get { return GetPropriedade<string>("Nome"); } }
	public static string StringConexao { get { return GetPropriedade<string>("StringConexao"); } }
	public static string Versao { get { return GetPropriedade<string>("Versao"); } }
	public static string LicenciadoPara { get { return GetPropriedade<string>("LicenciadoPara"); } }
	public static int Carteira { get { return GetPropriedade<int>("Carteira"); } }
	public static int CarteiraUnidade { get { return GetPropriedade<int>("CarteiraUnidade"); } }
	public static decimal CnpjCpf { get { return GetPropriedade<decimal>("CnpjCpf"); } }
	public static bool TemAtualizacao { get { return GetPropriedade<bool>("TemAtualizacao"); } }
	public static string NovaVersao { get { return GetPropriedade<string>("NovaVersao"); } }
	public static DateTime? DataAtualizacao { get { return GetPropriedade<DateTime?>("DataAtualizacao"); } }
	public static DateTime? DataCacheControleDoctos { get { return GetPropriedade<DateTime?>("DataCacheControleDoctos"); } }
	public static DateTime? DataCacheeSocial { get { return GetPropriedade<DateTime?>("DataCacheeSocial"); } }
	public static DateTime? DataCacheReinf { get { return GetPropriedade<DateTime?>("DataCacheReinf"); } }
	public static int LicencaAplicacao { get { return GetPropriedade<int>("LicencaAplicacao"); } }
	public static bool TemCondo { get { return GetPropriedade<bool>("TemCondo"); } }
	public static bool TemFolha { get { return GetPropriedade<bool>("TemFolha"); } }
	public static bool TemGerencial { get { return GetPropriedade<bool>("TemGerencial"); } }
	public static bool TemImoveis { get { return GetPropriedade<bool>("TemImoveis"); } }
	public static bool TemNotas { get { return GetPropriedade<bool>("TemNotas"); } }

	/// <summary>
	/// Maps the running system code to its module flag. Grupo_Empresarial is always true, and any
	/// unlisted system is false.
	/// </summary>
	public static bool TemAplicacao {
		get {
			switch (BaseUtility.GetCodigoSistema()) {
				case BaseUtility.Sistema.Grupo_Empresarial									: return true;
				case BaseUtility.Sistema.Sistema_de_Gestao_Administrativa_Financeiro		: return TemCondo;
				case BaseUtility.Sistema.Folha_de_Pagamento									: return TemFolha;
				case BaseUtility.Sistema.Gestao_Unidade_Menor_Valor							: return TemGerencial;
				case BaseUtility.Sistema.Sistema_Imobiliario								: return TemImoveis;
				case BaseUtility.Sistema.Escrita_Fiscal										: return TemNotas;
				default																		: return false;
			}
		}
	}

	/// <summary>
	/// chamadaRecursiva marks the single retry, so a second failure is rethrown instead of
	/// recovering again.
	/// </summary>
	static T GetPropriedade<T>(string nomePropriedade, bool chamadaRecursiva = false) {
		T valor = default(T);
		int licencaSelecionada = 0;
		try {
			licencaSelecionada = SaasUtility.LicencaSelecionada();
			// A license code from LicencaFuncionalidades is used only outside the process manager,
			// outside the cloud, when nothing is selected, and never for the connection string.
			if (!GoLicencaColecao.GerenciadorProcessos && !BaseUtility.AplicacaoNuvem() && licencaSelecionada == 0 && nomePropriedade != "StringConexao") {
				licencaSelecionada = new LicencaFuncionalidades().Retorna_CodigoLicenca();
			}
			if (nomePropriedade == "Licenca") {
				// Returned before the dictionary lookup, so the number can be nonzero even when no
				// GoLicenca entry exists for it.
				return (T)((object)licencaSelecionada);
			}
			// A missing key leaves valor at default(T), such as 0, false or null.
			if (GoLicencaColecao.Licencas.ContainsKey(licencaSelecionada)) {
				GoLicenca licenca = GoLicencaColecao.Licencas[licencaSelecionada];
				// The name must match a GoLicenca property exactly, and T must match that
				// property's type. Otherwise this line throws and the catch below handles it.
				valor = (T)typeof(GoLicenca).GetProperty(nomePropriedade).GetValue(licenca);
			}
			// An empty connection string counts as a failure so that it takes the recovery path.
			if (nomePropriedade == "StringConexao" && String.IsNullOrWhiteSpace(valor as string)) {
				throw new Exception("String de conexão não identificada");
			}
		} catch (Exception ex) {
			// Failures for any other property are swallowed, and the caller gets default(T).
			if (!GoLicencaColecao.GerenciadorProcessos) {
				if (nomePropriedade == "Licenca" || nomePropriedade == "StringConexao") {
					if (chamadaRecursiva == true) {
						// The retry's error reaches the outer call's catch, which then redirects
						// using the first exception.
						throw ex;
					}
					try {
						new GoLicencaColecaoFallBack().Recuperar(licencaSelecionada);
						valor = GetPropriedade<T>(nomePropriedade, true);
					} catch {
						RedirecionarDesconectado(ex, nomePropriedade);
					}
				}
			}
		}
		return valor;
	}

	static void RedirecionarDesconectado(Exception ex, string nomePropriedade) {
		HttpContext httpContext = HttpContext.Current;
		HttpResponse httpResponse = httpContext.Response;
		HttpRequest httpRequest = httpContext.Request;
		// Redirects only when the URL does not contain /CloudConexao.aspx; on that page nothing
		// happens here and the caller gets default(T).
		bool emAplicacao = httpRequest.Url.AbsoluteUri == null || !httpRequest.Url.AbsoluteUri.Contains("/CloudConexao.aspx");
		if (emAplicacao) {
			string tokenDeErro = Guid.NewGuid().ToString();

			// GET receives a 302 so the browser follows Location. Other methods get a 500 with the
			// same header.
			if (httpRequest.HttpMethod == "GET") {
				httpResponse.StatusCode = 302;
			} else {
				httpResponse.StatusCode = 500;
			}

			// The connection page can read the exception through the token passed as tkn.
			httpContext.Cache["EXCEPTION_" + tokenDeErro] = ex;
			httpContext.ClearError();

			httpResponse.Headers["Location"] = httpRequest.ApplicationPath.TrimEnd('/') + "/CloudConexao.aspx?prop=" + nomePropriedade + "&tkn=" + httpContext.Server.UrlEncode(tokenDeErro);
			// Ends the response so the rest of the page does not run.
			httpResponse.End();
		}
	}
}
