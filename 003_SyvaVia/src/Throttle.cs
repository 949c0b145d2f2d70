/*
 * Rate-limits incoming web requests in memory, per client IP and per application license, against
 * rules loaded from a remote update service. Validate is the entry point. On its first call it
 * fetches the rules through ThrottleRules.FetchRules, which skips the service when a parameter
 * table shows a recent fetch. It then counts the request in the shared Subjects map (IP, then
 * license, then timestamp counters) and checks the hourly, per-minute and per-second windows. A
 * refusal is signalled by throwing UnauthorizedAccessException, and repeated refusals escalate to
 * a timed block and then to a lasting in-process blacklist flag. Each Validate call ends by
 * sweeping stale counters; ForcarManutencao runs the same sweep on demand and RecuperarInformacoes
 * dumps the state as JSON.
 */
using DALTelmerix;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Web;

public static class Throttle
{
    /// <summary>
    /// Built-in rules used until a fetch replaces them: 10 requests in a 1-second window, a timed
    /// block of 5 minutes after more than 3 refusals, and the blacklist flag after more than 10
    /// distinct refusal timestamps. ThrottlingIp and ThrottlingLicenca start false, so Validate
    /// counts nothing until fetched rules turn one of them on.
    /// </summary>
    public static ThrottleRules Rules { get; private set; } = new ThrottleRules()
    {
        // Regras Default.
        Default = true,
        ThrottlingIp = false,
        LimitePorSegundo = 1,
        RequestsPorSegundo = 10,
        LimiteRejeicoes = 3,
        MinutosBloqueado = 5,
        LimiteRejeicoesParaBlackList = 10
    };

    /// <summary>
    /// Process-wide request state keyed by client IP, where each value maps a license number to its
    /// counters and refusal state. Validate writes it and ClearSubjects prunes it, possibly from
    /// concurrent requests.
    /// </summary>
    public static ConcurrentDictionary<string, ThrottleSubjects> Subjects = new ConcurrentDictionary<string, ThrottleSubjects>();

    /// <summary>
    /// Delegates to the instance method on the current Rules, which overwrites its properties in
    /// place instead of replacing the object.
    /// </summary>
    public static void FetchRules(LicencaFuncionalidades oFun, SyvaVia.pribelia.WsAtualizacao oAtu, int codigoSistema, string nomeTabela, string sigla)
    {
        Rules.FetchRules(oFun, oAtu, codigoSistema, nomeTabela, sigla);
    }

    /// <summary>
    /// Counts the current request and throws UnauthorizedAccessException when it must be refused;
    /// returning normally lets the request proceed. Any other exception is swallowed unless the
    /// HTTP context has debugging enabled, so outside debugging a failure inside throttling lets
    /// the request through.
    /// </summary>
    public static void Validate()
    {
        try
        {
            // Se a regra estiver setada com Default, buscar ao chamar o Validate
            if (Rules == null || Rules.Default)
            {
                // The system code, table name and acronym feed both the license lookup and the
                // table row that records when rules were last fetched.
                int codigoSistema = BaseUtility.GetCodigoSistema();
                string tabela = BaseUtility.PegaTabelaParamSistema(codigoSistema);
                string Sigla = BaseUtility.GetSiglaSistema(codigoSistema);

                LicencaFuncionalidades oFun = new LicencaFuncionalidades(codigoSistema);
                var oAtu = new SyvaVia.pribelia.WsAtualizacao();

                // When this app setting is present, it overrides the service URL used by the
                // proxy.
                if (ConfigurationManager.AppSettings["wsgosoft.wsatualizacao"] != null)
                    oAtu.Url = ConfigurationManager.AppSettings["wsgosoft.wsatualizacao"].ToString();

                FetchRules(oFun, oAtu, codigoSistema, tabela, Sigla);

                // Set even when FetchRules skipped the service because of a recent fetch, so later
                // calls do not retry and keep whatever rules are in place.
                Rules.Default = false;
            }

            string message = string.Empty;
            DateTime? dataAtual = DateTime.Now;
            // The blacklist checks below run first and short-circuit: a match on IP (when
            // ThrottlingIp is on) or on the application's license (when ThrottlingLicenca is on)
            // sets a message without recording the request in Subjects.
            string ip = BaseUtility.GetIpAddress();

            // Verificar se o IP ou a licença estão na BlackList.
            if (Rules.BlackList.Count(c => Rules.ThrottlingIp && c.Ip == ip) > 0)
            {
                message = "Acesso rejeitado pelo IP.";
            }
            else if (Rules.BlackList.Count(c => Rules.ThrottlingLicenca && c.Licenca == DadosLicenca.LicencaAplicacao) > 0)
            {
                message = "Acesso rejeitado pela Licenca.";
            }
            // Verifica quando os IPs ou licenças precisam de throttling.
            else if (Rules.ThrottlingIp || Rules.ThrottlingLicenca)
            {
                // Adicionado no WhiteList com sucesso, validação não faz sentido.
                if (Rules.WhiteList.Count(c => (Rules.ThrottlingIp && c.Ip == ip) || (Rules.ThrottlingLicenca && c.Licenca == DadosLicenca.LicencaAplicacao)) > 0)
                    return;

                // Existing entries come back by reference, so the edits below change the shared
                // objects directly; new objects created here only become visible once stored back
                // at the end of the block.
                ThrottleSubjects has_user = null;
                if (Subjects != null && Subjects.Count > 0)
                    Subjects.TryGetValue(ip, out has_user);

                if (has_user == null)
                    has_user = new ThrottleSubjects();

                ThrottleSubjectsInfo has_info = null;
                if (has_user.Licenca != null && has_user.Licenca.Count > 0)
                    has_user.Licenca.TryGetValue(DadosLicenca.LicencaAplicacao, out has_info);

                if (has_info == null)
                    has_info = new ThrottleSubjectsInfo();

                // Requests that map to the same timestamp share one counter entry.
                long unixTimestamp = BaseUtility.ToUnixTimestamp(dataAtual.Value);

                // Verificar se o acesso já foi rejeitado indeterminadamente.
                if (has_info.AddToBlackList)
                {
                    // A blacklisted pair is refused on every request; only its refusal time is
                    // refreshed.
                    has_info.Rejected = unixTimestamp;
                    message = "Acesso rejeitado pelo excesso de requisições.";
                }
                else
                {
                    // Mantém o bloqueio enquanto o tempo de bloqueio não tiver passado, senão zera as rejeições.
                    long? rejeitadoAnterior = has_info.Rejected;
                    // Cleared first so that a pair still under the repetition limit is judged
                    // afresh by the window checks.
                    has_info.Rejected = null;

                    // The timed block applies only once TimesRejected exceeds LimiteRejeicoes.
                    // With the defaults, 4 refusals with the last one 2 minutes ago gives 2 < 5,
                    // so Rejected is restored and the request is refused; if it was 6 minutes ago,
                    // the count resets to 0 and the request is judged normally. A null
                    // MinutosBloqueado makes the comparison false, so the count resets.
                    if (rejeitadoAnterior.HasValue && Rules.LimiteRejeicoes.HasValue && has_info.TimesRejected > Rules.LimiteRejeicoes)
                    {
                        if ((dataAtual.Value - BaseUtility.ParseUnixTimestamp(rejeitadoAnterior.Value)).TotalMinutes < Rules.MinutosBloqueado)
                            has_info.Rejected = rejeitadoAnterior;
                        else
                            has_info.TimesRejected = 0;
                    }
                }

                int current = 0;
                if (has_info.UnixTimestamp != null && has_info.UnixTimestamp.Count > 0)
                    has_info.UnixTimestamp.TryGetValue(unixTimestamp, out current);

                // The request is counted before the checks and even while blocked, so the sums
                // below include it and blocked traffic keeps filling the windows.
                has_info.UnixTimestamp[unixTimestamp] = current + 1;

                // Checks run from the widest window to the narrowest and stop at the first that
                // refuses, which decides the message. Each sums the counters younger than
                // LimitePorX units (1 when unset) and refuses when the sum reaches RequestsPorX; a
                // null or zero RequestsPorX turns that window off. With RequestsPorSegundo 10, the
                // tenth request counted inside the window is refused.
                if (!has_info.Rejected.HasValue)
                {
                    // Requisições por hora.
                    if (Rules.RequestsPorHora.HasValue && Rules.RequestsPorHora.Value > 0 &&
                        has_info.UnixTimestamp.Where(c => (dataAtual.Value - BaseUtility.ParseUnixTimestamp(c.Key)).TotalHours < (Rules.LimitePorHora ?? 1)).Select(s => s.Value).Sum() >= Rules.RequestsPorHora)
                    {
                        has_info.Rejected = unixTimestamp;
                        message = "Acesso rejeitado. Limite de acessos por hora excedido.";
                    }
                }

                if (!has_info.Rejected.HasValue)
                {
                    // Requisições por minuto.
                    if (Rules.RequestsPorMinuto.HasValue && Rules.RequestsPorMinuto.Value > 0 &&
                        has_info.UnixTimestamp.Where(c => (dataAtual.Value - BaseUtility.ParseUnixTimestamp(c.Key)).TotalMinutes < (Rules.LimitePorMinuto ?? 1)).Select(s => s.Value).Sum() >= Rules.RequestsPorMinuto)
                    {
                        has_info.Rejected = unixTimestamp;
                        message = "Acesso rejeitado. Limite de acessos por minuto excedido.";
                    }
                }

                if (!has_info.Rejected.HasValue)
                {
                    // Requisições por segundo.
                    if (Rules.RequestsPorSegundo.HasValue && Rules.RequestsPorSegundo.Value > 0 &&
                        has_info.UnixTimestamp.Where(c => (dataAtual.Value - BaseUtility.ParseUnixTimestamp(c.Key)).TotalSeconds < (Rules.LimitePorSegundo ?? 1)).Select(s => s.Value).Sum() >= Rules.RequestsPorSegundo)
                    {
                        has_info.Rejected = unixTimestamp;
                        message = "Acesso rejeitado. Limite de acessos por segundo excedido.";
                    }
                }

                if (has_info.Rejected.HasValue)
                {
                    // Reached when a timed block was carried over, because that path sets no
                    // message of its own.
                    if (string.IsNullOrWhiteSpace(message))
                    {
                        message = "Acesso rejeitado pela aplicação.";
                    }

                    // Grows with every refused request, blocked ones included.
                    has_info.TimesRejected++;

                    // Each refusal timestamp is stored only once, so a burst within one timestamp
                    // adds a single entry. Blacklisting needs more distinct entries than
                    // LimiteRejeicoesParaBlackList: with the default 10 the eleventh distinct
                    // timestamp sets the flag, and a null limit never sets it.
                    if (!has_info.RejectedHistory.Contains(unixTimestamp))
                    {
                        has_info.RejectedHistory.Add(unixTimestamp);

                        // Validações para caso a empresa realmente excedeu as vezes possíveis de acesso.
                        if (!has_info.AddToBlackList && has_info.RejectedHistory.Count > Rules.LimiteRejeicoesParaBlackList)
                        {
                            // Nothing in this class sets the flag back to false, and ClearSubjects
                            // keeps flagged entries, so the pair stays refused.
                            has_info.AddToBlackList = true;
                        }
                    }

                    if (!has_info.AddToBlackList && Rules.LimiteRejeicoes.HasValue && has_info.TimesRejected > Rules.LimiteRejeicoes)
                    {
                        // Replaces the window message with the timed-block notice; the minutes
                        // hint is added only when MinutosBloqueado is positive.
                        message = "Acesso rejeitado devida quantidade de tentativas excedidas." + (Rules.MinutosBloqueado.HasValue && Rules.MinutosBloqueado > 0 ? " Tente novamente em " + Rules.MinutosBloqueado + " minuto(s)." : "");
                    }
                }

                // Storing back is needed for newly created objects; for existing ones it writes
                // the same references again.
                has_user.Licenca[DadosLicenca.LicencaAplicacao] = has_info;
                Subjects[ip] = has_user;
            }

            // Sweeps every subject on each call, whether or not throttling is enabled.
            ClearSubjects(dataAtual);

            if (!string.IsNullOrWhiteSpace(message))
            {
                // Envia uma mensagem desta forma para que possa ser reconhecido na classe.
                throw new UnauthorizedAccessException(message);
            }
        }
        catch (UnauthorizedAccessException)
        {
            // Rethrown unchanged so that the general handler below cannot swallow a refusal.
            throw;
        }
        catch (Exception ex)
        {
            if (HttpContext.Current.IsDebuggingEnabled)
            {
                throw ex;
            }
        }
    }

    /// <summary>
    /// Prunes counters older than the widest active window, then drops license entries left empty
    /// and not blacklisted, then drops IPs left with no licenses. Dropping an entry also discards
    /// its Rejected, TimesRejected and RejectedHistory, so a later request from that pair starts
    /// from a fresh object.
    /// </summary>
    public static void ClearSubjects(DateTime? dataAtual = null)
    {
        // Validate passes its own time so pruning and counting agree; other callers get the
        // current time.
        if (!dataAtual.HasValue)
            dataAtual = DateTime.Now;

        ConcurrentDictionary<string, bool> cleanupSubjects = null;
        ConcurrentDictionary<int, bool> cleanupInfo = null;

        foreach (var subject in Subjects)
        {
            if (subject.Value != null)
            {
                ThrottleSubjects user = subject.Value;

                foreach (var info in user.Licenca)
                {
                    if (info.Value != null)
                    {
                        ThrottleSubjectsInfo info_ = info.Value;
                        IEnumerable<KeyValuePair<long, int>> listUnixes = null;

                        // Only one rule sets the cutoff: hourly when set, else per-minute, else
                        // per-second. This keeps counters alive for the widest window Validate
                        // checks. An entry is pruned only when strictly older than the window;
                        // with only the default per-second rule, a counter 2 seconds old is
                        // removed.
                        try
                        {
                            // Limpa pela requisições por hora.
                            if (Rules.RequestsPorHora.HasValue && Rules.RequestsPorHora.Value > 0)
                            {
                                listUnixes = info_.UnixTimestamp.Where(c => (dataAtual.Value - BaseUtility.ParseUnixTimestamp(c.Key)).TotalHours > (Rules.LimitePorHora ?? 1));
                            }

                            // Limpa pela requisições por minuto.
                            if (Rules.RequestsPorMinuto.HasValue && Rules.RequestsPorMinuto.Value > 0 && (Rules.RequestsPorHora == null || Rules.RequestsPorHora.Value == 0))
                            {
                                listUnixes = info_.UnixTimestamp.Where(c => (dataAtual.Value - BaseUtility.ParseUnixTimestamp(c.Key)).TotalMinutes > (Rules.LimitePorMinuto ?? 1));
                            }

                            // Limpa pela requisições por segundo, somente quando não há regra por hora ou por minuto.
                            if (Rules.RequestsPorSegundo.HasValue && Rules.RequestsPorSegundo.Value > 0 &&
                                (Rules.RequestsPorHora == null || Rules.RequestsPorHora.Value == 0) && (Rules.RequestsPorMinuto == null || Rules.RequestsPorMinuto.Value == 0))
                            {
                                listUnixes = info_.UnixTimestamp.Where(c => (dataAtual.Value - BaseUtility.ParseUnixTimestamp(c.Key)).TotalSeconds > (Rules.LimitePorSegundo ?? 1));
                            }

                            // Removendos todos os timestamps antigos.
                            if (listUnixes != null)
                            {
                                // listUnixes is a lazy query, so each Count re-evaluates it
                                // against the live dictionary; removing one key per pass ends the
                                // loop once no stale key remains.
                                while (listUnixes.Count() > 0)
                                {
                                    info_.UnixTimestamp.TryRemove(listUnixes.Select(s => s.Key).LastOrDefault(), out _);
                                }
                            }
                        }
                        catch
                        {
                            // MulitThread, elementos podem ser removidos por outras threads.
                        }

                        // Remove da lista do usuário caso não adicionado a BlackList
                        // E não tenha entradas.
                        if (!info_.AddToBlackList && info_.UnixTimestamp.Count() == 0)
                        {
                            // Removals are collected and applied after the loop over user.Licenca
                            // ends, one set per user.
                            if (cleanupInfo == null)
                                cleanupInfo = new ConcurrentDictionary<int, bool>();

                            cleanupInfo[info.Key] = true;
                        }
                    }
                }

                // Remove infos de usuários completamente normalizados.
                if (cleanupInfo != null)
                {
                    foreach (var cleanup in cleanupInfo)
                    {
                        user.Licenca.TryRemove(cleanup.Key, out _);
                    }

                    // Reset so that the next user's removals start from an empty set.
                    cleanupInfo = null;
                }

                // Se depois de limpos ainda estiver Count == 0, então já pode remover o IP da lista de sujeitos.
                if (subject.Value.Licenca.Count == 0)
                {
                    // Checked after this user's removals, so an IP whose licenses were all just
                    // dropped is removed as well.
                    if (cleanupSubjects == null)
                        cleanupSubjects = new ConcurrentDictionary<string, bool>();

                    cleanupSubjects[subject.Key] = true;
                }
            }
        }

        // Remove subjects normalizados, em um segundo laço para reduzir múltiplos locks.
        if (cleanupSubjects != null)
        {
            foreach (var cleanup in cleanupSubjects)
            {
                Subjects.TryRemove(cleanup.Key, out _);
            }

            cleanupSubjects = null;
        }
    }

    /// <summary>
    /// Serializes the tracked state as JSON with nulls left out; JsonIgnore keeps the timestamp
    /// counters out. Without a license filter, Json.NET writes the dictionary as an object keyed by
    /// IP. With a filter, the filtered sequence becomes an array of Key/Value objects holding only
    /// IPs that track that license, each still listing all of its licenses.
    /// </summary>
    public static string RecuperarInformacoes(int? licenca = null)
    {
        try
        {
            IEnumerable<KeyValuePair<string, ThrottleSubjects>> items = Subjects;

            if (licenca.HasValue)
            {
                items = items.Where(w => w.Value.Licenca.ContainsKey(licenca.Value));
            }

            var config = new Newtonsoft.Json.JsonSerializerSettings
            {
                NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore
            };

            return Newtonsoft.Json.JsonConvert.SerializeObject(items, config);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Forces a sweep outside Validate and returns the local time read after it finished.
    /// </summary>
    public static DateTime ForcarManutencao()
    {
        ClearSubjects();

        return DateTime.Now;
    }
}

/// <summary>
/// Per-IP state, with one info object for each license seen from that IP.
/// </summary>
public class ThrottleSubjects
{
    public ConcurrentDictionary<int, ThrottleSubjectsInfo> Licenca { get; set; } = new ConcurrentDictionary<int, ThrottleSubjectsInfo>();
}

public class ThrottleSubjectsInfo
{
    /// <summary>
    /// Request counts keyed by timestamp; Validate sums them per window and ClearSubjects prunes
    /// them.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public ConcurrentDictionary<long, int> UnixTimestamp { get; set; } = new ConcurrentDictionary<long, int>();
    /// <summary>
    /// Time of the latest refusal while the pair is refused, otherwise null; Validate recomputes it
    /// on each request.
    /// </summary>
    public long? Rejected { get; set; }
    /// <summary>
    /// Refusals since the last reset; once it is above LimiteRejeicoes, the timed block starts.
    /// </summary>
    public int TimesRejected { get; set; }
    public bool AddToBlackList { get; set; } = false;
    public List<long> RejectedHistory { get; set; } = new List<long>();
}

/// <summary>
/// White- or blacklist entry; Validate compares Ip only when ThrottlingIp is on and Licenca only
/// when ThrottlingLicenca is on.
/// </summary>
public class ThrottleRulesList
{
    public string Ip { get; set; }
    public int? Licenca { get; set; }
}

public class ThrottleRules
{
    /// <summary>
    /// JsonIgnore keeps the service payload from setting it, so a deserialized object carries its
    /// initial true; FetchRules resets it after copying.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public bool Default { get; set; } = true;
    public bool ThrottlingIp { get; set; } = false;
    public bool ThrottlingLicenca { get; set; }
    /// <summary>
    /// The LimitePorX values are window lengths in seconds, minutes or hours (1 when null), and
    /// RequestsPorX are the counts within them that cause a refusal.
    /// </summary>
    public int? LimitePorSegundo { get; set; }
    public int? RequestsPorSegundo { get; set; }
    public int? LimitePorMinuto { get; set; }
    public int? RequestsPorMinuto { get; set; }
    public int? LimitePorHora { get; set; }
    public int? RequestsPorHora { get; set; }
    public int? LimiteRejeicoes { get; set; }
    public int? MinutosBloqueado { get; set; }
    public int? LimiteRejeicoesParaBlackList { get; set; }

    public List<ThrottleRulesList> WhiteList { get; set; } = new List<ThrottleRulesList>();
    public List<ThrottleRulesList> BlackList { get; set; } = new List<ThrottleRulesList>();

    /// <summary>
    /// Loads rules from the update service unless the parameter table shows a recent timestamp,
    /// then copies every public property of the received object onto this instance. Whenever no
    /// exception occurs, it then writes the current time to the table, even when the service was
    /// skipped.
    /// </summary>
    public void FetchRules(LicencaFuncionalidades oFun, SyvaVia.pribelia.WsAtualizacao oAtu, int codigoSistema, string nomeTabela, string sigla)
    {
        try
        {
            DateTime? dataUltimoThrottle = RecuperarDataUltimoThrottle(nomeTabela, sigla);

            // An empty stored value yields null; the placeholder date then passes the sentinel
            // check and forces a fetch.
            if (dataUltimoThrottle == null)
                dataUltimoThrottle = Convert.ToDateTime("01/01/1950");

            // The read query returns 1900-01-01 when the stored time falls within the configured
            // hours, which means skip the service.
            if (dataUltimoThrottle != null && dataUltimoThrottle != new DateTime(1900, 01, 01))
            {
                // Cloud deployments read CodigoAmbiente from configuration; all others use 0.
                int codAmbiente = BaseUtility.AplicacaoNuvem() ? int.Parse(ConfigurationManager.AppSettings["CodigoAmbiente"].ToString()) : 0;

                string chave = oFun.Retorna_Chave();
                // The access id joins the client code and the system code, each left-padded to
                // four digits: client 12 and system 7 give 00120007.
                string acesso = oAtu.Get_Acesso(chave, oFun.Retorna_CodigoCliente().ToString().PadLeft(4, '0') + codigoSistema.ToString().PadLeft(4, '0'));
                var regras = oAtu.RecuperarThrottling(codAmbiente, codigoSistema, acesso);

                if (!string.IsNullOrWhiteSpace(regras))
                {
                    ThrottleRules objRegras = Newtonsoft.Json.JsonConvert.DeserializeObject<ThrottleRules>(regras, BaseUtility.jsonSettings);

                    // Reflection copies every public property, including Default and any null
                    // lists; a property that fails to copy is skipped unless debugging is enabled.
                    foreach (PropertyInfo prop in objRegras.GetType().GetProperties())
                    {
                        try
                        {
                            object value = prop.GetValue(objRegras);

                            prop.SetValue(this, value);
                        }
                        catch (Exception ex)
                        {
                            if (HttpContext.Current.IsDebuggingEnabled)
                            {
                                throw ex;
                            }
                        }
                    }

                    // Needed because Default was just copied from the deserialized object, where
                    // it is still true.
                    Default = false;

                    // Null lists from the payload would otherwise make the Count calls in Validate
                    // fail.
                    if (WhiteList == null)
                        WhiteList = new List<ThrottleRulesList>();
                    if (BlackList == null)
                        BlackList = new List<ThrottleRulesList>();
                }
            }

            GravarDataUltimoThrottle(nomeTabela, sigla);
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Brackets a table name for SQL Server: trims it, strips one outer pair of brackets, then
    /// doubles inner closing brackets. " [Param] " gives [Param], a]b gives [a]]b], and null gives
    /// [].
    /// </summary>
    private static string NomeTabelaSeguro(string nomeTabela)
    {
        string nome = (nomeTabela ?? string.Empty).Trim();

        if (nome.Length > 1 && nome.StartsWith("[") && nome.EndsWith("]"))
            nome = nome.Substring(1, nome.Length - 2);

        return "[" + nome.Replace("]", "]]") + "]";
    }

    private DateTime? RecuperarDataUltimoThrottle(string nomeTabela, string sigla)
    {
        DateTime? data = null;
        string tabela = NomeTabelaSeguro(nomeTabela);
        string cSql = " DECLARE @data NVARCHAR(4000) SELECT @data = valor FROM dbo." + tabela + " WHERE codigo = 0 AND chave = @p_chave IF ( ISNULL(@data,'') = '' OR CAST(@data AS DATETIME) < DATEADD(hh, -" + BaseUtility.GetHorasPesquisaAvisos() + ", GETDATE())) SELECT @data";
        cSql += " ELSE SELECT CAST('01/01/1900' AS DATETIME) ";

        csDALTelmerix DAL = new csDALTelmerix();

        System.Data.Common.DbCommand Comando = DAL.Cria_Comando(cSql);
        Comando.CommandType = System.Data.CommandType.Text;

        System.Data.Common.DbParameter[] Parametros = new System.Data.Common.DbParameter[]
        {
            DAL.Cria_Parametro("@p_chave", sigla + "@PEGATHROTTLE")
        };
        Comando.Parameters.AddRange(Parametros);

        try
        {
            string str_return = string.Empty;

            DAL.ExecuteQuery(ref Comando, ref str_return);

            // An empty result, such as a missing row or a blank value, leaves data null.
            if (str_return != string.Empty)
            {
                data = Convert.ToDateTime(str_return);
            }
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            Comando = null;
            DAL = null;
        }

        return data;
    }

    /// <summary>
    /// Upserts the same row with the server's current time as dd/mm/yyyy hh:mi:ss text (CONVERT
    /// styles 103 and 8), which the read query later casts back to a date.
    /// </summary>
    private void GravarDataUltimoThrottle(string nomeTabela, string sigla)
    {
        string tabela = NomeTabelaSeguro(nomeTabela);
        string cSql = "IF NOT EXISTS ( SELECT valor FROM dbo." + tabela + " WHERE codigo = 0 AND chave = @p_chave ) INSERT INTO dbo." + tabela + " ( codigo, chave, valor ) SELECT 0, @p_chave, CONVERT(VARCHAR,GETDATE(), 103) + ' ' + CONVERT(VARCHAR,GETDATE(), 8) ";
        cSql += "ELSE UPDATE dbo." + tabela + " SET valor = CONVERT(VARCHAR,GETDATE(), 103) + ' ' + CONVERT(VARCHAR,GETDATE(), 8) WHERE codigo = 0 AND chave = @p_chave ";

        csDALTelmerix DAL = new csDALTelmerix();

        System.Data.Common.DbCommand Comando = DAL.Cria_Comando(cSql);
        Comando.CommandType = System.Data.CommandType.Text;

        System.Data.Common.DbParameter[] Parametros = new System.Data.Common.DbParameter[]
        {
            DAL.Cria_Parametro("@p_chave", sigla + "@PEGATHROTTLE")
        };
        Comando.Parameters.AddRange(Parametros);

        try
        {
            DAL.ExecuteNonQuery(ref Comando);
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            Comando = null;
            DAL = null;
        }
    }
}
