using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Security;

/// <summary>
/// Insere no processamento statico das licenças na colecao para ter-se um controle de usuários logados.
/// </summary>
public static class GoLicencaColecao
{
    /// <summary>
    /// Indicação que o gerenciador de licenças é da aplicação.
    /// </summary>
    public static bool GerenciadorProcessos { get; private set; }
    /// <summary>
    /// Data da última manutenção.
    /// </summary>
    static DateTime? ManutencaoData { get; set; }
    /// <summary>
    /// Data da última manutenção forçada.
    /// </summary>
    static DateTime? ManutencaoForcar { get; set; }

    /// <summary>
    /// Licencas cadastradas no Static do processamento.
    /// </summary>
    public static ConcurrentDictionary<int, GoLicenca> Licencas = new ConcurrentDictionary<int, GoLicenca>();

    /// <summary>
    /// Inclui uma nova licença quando o StaticDataUtility não encontrar um cliente.
    /// Atualizar alguns dados da licenca existente.
    /// </summary>
    /// <param name="guid">Guid para conexão</param>
    /// <param name="hostWebApi">Host da webapi</param>
    public static AcessoCliente Add(Guid guid, Uri hostWebApi) => Add(hostWebApi, guid);

    /// <summary>
    /// Inclui uma nova licença quando o StaticDataUtility não encontrar um cliente.
    /// Atualizar alguns dados da licenca existente.
    /// </summary>
    /// <param name="identifClient">Identificador da licença</param>
    /// <param name="hostWebApi">Host da webapi</param>
    /// <param name="usuario">Usuário atualizando dos dados</param>
    public static AcessoCliente Add(string identifClient, Uri hostWebApi, string usuario = null) => Add(hostWebApi, null, identifClient, usuario);

    /// <summary>
    /// Inclui uma nova licença quando a aplicação é do tipo gerenciador de grupo,
    /// por não ter/estar licenciado para SAAS.
    /// </summary>
    /// <param name="identifClient">Identificador da licença</param>
    /// <param name="stringConexao">Conexão externa</param>
    public static AcessoCliente Add(string identifClient, string stringConexao)
    {
        // This flag is static and process-wide. Once set, every later Add accepts identified
        // clients outside the cloud, and the backup file is placed under the executable's startup
        // folder instead of the web application root.
        GerenciadorProcessos = true;
        return Add(null, null, identifClient, null, stringConexao);
    }

    internal static AcessoCliente Add(Uri hostWebApi, Guid? guid = null, string identifCliente = null, string usuario = null, string stringConexao = null)
    {
        var wsSAAS = false;
        try
        {
            var acessoCliente = new AcessoCliente();
            wsSAAS = !string.IsNullOrEmpty(identifCliente);
            var valida = BaseUtility.AplicacaoNuvem();
            // Outside the cloud, only the group manager process may register, and only when a
            // client identifier is given.
            if (!valida && GerenciadorProcessos)
            {
                valida = wsSAAS;
            }
            if (valida)
            {
                // wsSAAS is false when no client identifier is given, so the lookup then finds
                // nothing and Codigo stays 0, which always sends the call down the
                // fetch-and-register branch.
                acessoCliente.Codigo = Licencas.Where(l => wsSAAS && l.Value.IdentifCliente == identifCliente).Select(l => l.Key).FirstOrDefault();
                if (acessoCliente.Codigo != 0)
                {
                    var codLicenca = acessoCliente.Codigo;
                    SaasUtility.SetarLicencaNuvem(codLicenca.ToString());
                }
                else
                {
                    // With no web API host, the entry is built from the given identifier and
                    // connection string. Its Codigo stays 0, so it is stored under key 0.
                    if (hostWebApi != null)
                    {
                        acessoCliente = SaasUtility.GetAcessoCliente(guid, hostWebApi, identifCliente);
                    }
                    else
                    {
                        acessoCliente.IdentifCliente = identifCliente;
                        acessoCliente.StringConexao = stringConexao;
                    }
                    // GetAcessoCliente can return null. In that case nothing is registered, and
                    // the user update below still runs with Codigo read from a null object.
                    if (acessoCliente != null)
                    {
                        GoLicenca goLicenca = null;
                        if (Licencas.Count > 0)
                        {
                            Licencas.TryGetValue(acessoCliente.Codigo, out goLicenca);
                        }
                        if (goLicenca == null)
                        {
                            goLicenca = new GoLicenca();
                        }
                        goLicenca.IdentifCliente = acessoCliente.IdentifCliente;
                        goLicenca.Nome = acessoCliente.Nome;
                        // An empty connection string never overwrites the one already stored for
                        // this licence.
                        if (!string.IsNullOrWhiteSpace(acessoCliente.StringConexao))
                        {
                            goLicenca.StringConexao = acessoCliente.StringConexao;
                        }
                        // The indexer adds or replaces the entry, so repeated registrations of the
                        // same code keep one entry.
                        Licencas[acessoCliente.Codigo] = goLicenca;
                        if (!string.IsNullOrWhiteSpace(acessoCliente.JsonAcesso)
                           && !string.IsNullOrWhiteSpace(acessoCliente.JsonKey))
                        {
                            try
                            {
                                // When the access data decrypts, its User replaces the usuario
                                // argument. If decryption or parsing fails, the argument passed in
                                // is kept.
                                usuario = Newtonsoft.Json.JsonConvert.DeserializeObject<GoPageBase.ObjLogin>(Cryptography.Decrypt(acessoCliente.JsonAcesso, acessoCliente.JsonKey)).User;
                            }
                            catch { }
                        }
                    }
                }
                //atualiza o último usuário para informações adicionais
                AtualizarUsuario(out bool? efetivado, usuario, true, wsSAAS, licencaADM: acessoCliente.Codigo);
            }
            else if (wsSAAS)
            {
                // Identified clients are rejected when the application is neither cloud nor group
                // manager. Anonymous calls just return an empty AcessoCliente.
                throw new UnauthorizedAccessException("Aplicação não é do tipo SAAS");
            }

            return acessoCliente;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            //Armazena a colecao no arquivo de backup
            new GoLicencaColecaoFallBack().Armazenar();
        }
    }

    /// <summary>
    /// Atualizo os usuários adicionando a quantidade de rotinas que foram executadas no login do usuário.
    /// </summary>
    /// <param name="efetivado">True para efetivada com sucesso</param>
    /// <param name="usuario">Logon do usuário solicitando login</param>
    /// <param name="login">Verificar se for logout (false incrementa a quantidade de chamadas a rotina)</param>
    /// <param name="ws">Veirifica se foi com WebServices</param>
    /// <param name="desconectar">Desconectar usuário</param>
    /// <param name="licencaADM">Licença em específico</param>
    public static IEnumerable<KeyValuePair<int, string>> AtualizarUsuario(out bool? efetivado, string usuario, bool login = false, bool ws = false, bool desconectar = false, int? licencaADM = null)
    {
        IEnumerable<KeyValuePair<int, string>> manutencao = null;
        efetivado = false;
        try
        {
            if (!string.IsNullOrWhiteSpace(usuario))
            {
                var codLicenca = licencaADM ?? SaasUtility.LicencaSelecionada();
                if (codLicenca > 0 && Licencas.Count > 0)
                {
                    Licencas.TryGetValue(codLicenca, out GoLicenca licenca);
                    if (licenca != null)
                    {
                        licenca.Usuarios.TryGetValue(usuario, out GoLicencaUsuario objUsuario);
                        if (objUsuario == null)
                        {
                            objUsuario = new GoLicencaUsuario();
                        }
                        // Login is stamped on an explicit login, or the first time the user is
                        // seen, so a user first seen through activity still gets a login time.
                        if (login || default(DateTime) == objUsuario.Login)
                        {
                            objUsuario.Login = DateTime.Now;
                        }
                        if (!desconectar)
                        {
                            // A disconnect does not refresh Operacao. The 20-minute idle clock
                            // keeps counting from the user's last real operation.
                            objUsuario.Operacao = DateTime.Now;
                        }
                        if (ws)
                        {
                            // This counts web service calls per user. The count accumulates for
                            // the lifetime of the entry and is never reset here.
                            objUsuario.Ws++;
                        }
                        // Desconectar is sticky. Once set, only a later login clears it; ordinary
                        // activity without login leaves it true.
                        if (login)
                        {
                            //Marca o usuário como não desconectado quando o usuário faz login
                            objUsuario.Desconectar = false;
                        }
                        else if (!objUsuario.Desconectar)
                        {
                            objUsuario.Desconectar = desconectar;
                        }
                        // The updated object is written back by key, which also adds a user seen
                        // for the first time.
                        Licencas[codLicenca].Usuarios[usuario] = objUsuario;
                        efetivado = true;
                    }
                }
            }
            // Maintenance runs on every call, even when no user is given or the licence was not
            // found.
            manutencao = Manutencao();
        }
        catch (Exception ex)
        {
            // Outside debugging, errors are swallowed, and the result is null or whatever
            // maintenance returned before the failure.
            if (HttpContext.Current.IsDebuggingEnabled)
            {
                throw ex;
            }
        }
        return manutencao;
    }

    /// <summary>
    /// Manutenção da coleção de licenças e no Backup da coleção
    /// </summary>
    internal static IEnumerable<KeyValuePair<int, string>> Manutencao()
    {
        IEnumerable<KeyValuePair<int, string>> usuarios = null;
        bool bkp = false;
        try
        {
            // This holds (licence key, user) pairs for disconnected or idle users, taken from a
            // snapshot copy of the register.
            usuarios = RecuperarUsuariosLicenca(desconectados: true).SelectMany(m => m.Value.Usuarios.Select(s => new KeyValuePair<int, string>(m.Key, s.Key)));
            int.TryParse(DateTime.Now.ToString("HH", CultureInfo.InvariantCulture), out int horaManutencao);
            // This runs at most once per calendar day, between 02:00 and 04:59 ("HH" is 00-23 and
            // the check is 2..4 inclusive). It only starts when no forced run is pending. For
            // example, a call at 03:10 after a run the previous day schedules today's run.
            if ((ManutencaoForcar == null && horaManutencao >= 2 && horaManutencao <= 4) && (ManutencaoData == null || ManutencaoData.Value.Date != DateTime.Now.Date))
            {
                ManutencaoForcar = DateTime.Now;
            }
            // ForcarManutencao sets this, so the next call runs the cleanup regardless of hour or
            // whether it already ran today.
            if (ManutencaoForcar != null)
            {
                bkp = true;
                ManutencaoForcar = null;
                // The run date is recorded before the cleanup, so a failure partway through still
                // counts as today's run and is not retried until tomorrow unless forced.
                ManutencaoData = DateTime.Now;

                //Remove os usuários desconectados que não existem mais na aplicação
                foreach (var item in Licencas.Join(usuarios, l => l.Key, u => u.Key, (l, u) => new { Licenca = l.Value, Usuario = u.Value }).ToArray())
                {
                    // A user is removed only if they are idle or disconnected and their membership
                    // account no longer exists. Active users are kept even if deleted from
                    // membership.
                    if (Membership.GetUser(item.Usuario) == null)
                    {
                        item.Licenca.Usuarios.TryRemove(item.Usuario, out GoLicencaUsuario _);
                    }
                }

                //Removo as licenças sem usuários
                foreach (var item in Licencas.Where(l => l.Value.Usuarios.IsEmpty).ToArray())
                {
                    // Cached files are cleared only in the cloud application. Elsewhere the empty
                    // licence is just dropped from memory.
                    if (BaseUtility.AplicacaoNuvem())
                    {
                        //Remove os arquivos do cliente que não está mais em uso.
                        ControleCache cache = new ControleCache(null, item.Value.IdentifCliente);
                        cache.LimparArquivos(stringConexao: item.Value.StringConexao);
                        cache.LimparArquivosExpirados();
                    }
                    // Licences with no users at all are removed, including ones just emptied by
                    // the loop above.
                    Licencas.TryRemove(item.Key, out GoLicenca _);
                }
                Throttle.ClearSubjects();
            }
        }
        catch (Exception ex)
        {
            if (HttpContext.Current.IsDebuggingEnabled)
            {
                throw ex;
            }
        }
        finally
        {
            //Armazena a colecao no arquivo de backup
            if (bkp)
            {
                var fallback = new GoLicencaColecaoFallBack();
                // Armazenar first merges the file back into memory through Recuperar. Deleting the
                // file beforehand keeps the users and licences just removed above from being
                // restored by that merge.
                fallback.Excluir();
                fallback.Armazenar();
            }
        }
        return usuarios;
    }

    /// <summary>
    /// Informações do ambiente.
    /// </summary>
    /// <param name="licencaADM">Código da licença ADM</param>
    public static string RecuperarInformacoesAmbiente(int? licencaADM = null)
    {
        try
        {
            var versao = ConfigurationManager.AppSettings["versao"];
            int codigoSistema = BaseUtility.GetCodigoSistema();
            var objInformacoesAmbiente = new GoInformacoesAmbiente
            {
                Manutencao = ManutencaoData,
                CodigoSistema = codigoSistema,
                Versao = versao,
                TipoAplicacao = BaseUtility.AplicacaoNuvem() ? 1 : 0, //apenas para informação do tipo da aplicação 0 AD - 1 SAAS
                HostWebApi = BaseUtility.GetHostWebApiSAAS(),
                Licencas = new List<GoInformacoesAmbienteLicenca>()
            };
            // Only users active in the last 20 minutes and not disconnected are reported.
            var dados = RecuperarUsuariosLicenca(licencaADM: licencaADM);
            if (dados.Count > 0)
            {
                foreach (var item in dados)
                {
                    // This copies into a plain Dictionary for the output type, so serialization
                    // does not read the live collection.
                    var usuarios = item.Value.Usuarios.ToDictionary(d => d.Key, d => d.Value);
                    //add licença apenas se tiver usuários (não passar nada na coleção)
                    if (usuarios.Count() > 0)
                    {
                        objInformacoesAmbiente.Licencas.Add(new GoInformacoesAmbienteLicenca
                        {
                            LicencaAdm = item.Key,
                            LicencaAplicacao = item.Value.LicencaAplicacao,
                            Carteira = item.Value.Carteira,
                            CarteiraUnidade = item.Value.CarteiraUnidade,
                            TemCondo = item.Value.TemCondo,
                            TemFolha = item.Value.TemFolha,
                            TemGerencial = item.Value.TemGerencial,
                            TemImoveis = item.Value.TemImoveis,
                            TemNotas = item.Value.TemNotas,
                            Usuarios = usuarios,
                            CnpjCpf = item.Value.CnpjCpf
                        });
                    }
                }
            }
            var settings = new Newtonsoft.Json.JsonSerializerSettings()
            {
                NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore
            };
            return Newtonsoft.Json.JsonConvert.SerializeObject(objInformacoesAmbiente, settings);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Retorna os usuários na coleção de licenças de uma determinada licença ou todos
    /// </summary>
    /// <param name="desconectados">Recuperar usuários desconectados</param>
    /// <param name="licencaADM">Identificação da licença</param>
    private static Dictionary<int, GoLicenca> RecuperarUsuariosLicenca(bool desconectados = false, int? licencaADM = null)
    {
        Dictionary<int, GoLicenca> licencaUsuariosAtivos = new Dictionary<int, GoLicenca>();
        DateTime dataAtual = DateTime.Now;
        //Verificar se remove ou apenas apresenta os usuários.
        Func<KeyValuePair<int, GoLicenca>, IEnumerable<KeyValuePair<string, GoLicencaUsuario>>> queryUsuarios;
        if (desconectados)
        {
            // This selects users who were marked as disconnected, or whose last operation was more
            // than 20 minutes ago. For example, Operacao 10:00 and now 10:21 counts as idle.
            queryUsuarios = l => l.Value.Usuarios.Where(u => u.Value.Desconectar //foram desconectados
                                                                || u.Value.Operacao.AddMinutes(20) < dataAtual); //a mais de 20 minutos sem operação
        }
        else
        {
            // The cutoff moves back 20 minutes, so a user is active only if their last operation
            // is strictly after it. A user exactly 20 minutes idle falls in neither this set nor
            // the disconnected set.
            dataAtual = dataAtual.AddMinutes(-20);
            queryUsuarios = l => l.Value.Usuarios.Where(u => u.Value.Desconectar == false //não desconectado
                                                             && dataAtual < u.Value.Operacao); //esteve nessa última inatividade
        }
        // Licences without any users are skipped before the filter is applied. A licencaADM of
        // null means all licences.
        foreach (KeyValuePair<int, GoLicenca> item in Licencas.Where(w => (!licencaADM.HasValue || licencaADM.Value == w.Key) && w.Value.Usuarios.Any()))
        {
            var usuarios = queryUsuarios(item);
            if (usuarios.Any())
            {
                // The copy carries only the fields listed. IdentifCliente, Nome and StringConexao
                // are left out, so the JSON built from it never includes the connection string.
                GoLicenca goLicenca = new GoLicenca()
                {
                    LicenciadoPara = item.Value.LicenciadoPara,
                    LicencaAplicacao = item.Value.LicencaAplicacao,
                    Carteira = item.Value.Carteira,
                    CarteiraUnidade = item.Value.CarteiraUnidade,
                    TemCondo = item.Value.TemCondo,
                    TemFolha = item.Value.TemFolha,
                    TemGerencial = item.Value.TemGerencial,
                    TemImoveis = item.Value.TemImoveis,
                    TemNotas = item.Value.TemNotas,
                    Usuarios = new ConcurrentDictionary<string, GoLicencaUsuario>(usuarios),
                    CnpjCpf = item.Value.CnpjCpf
                };
                licencaUsuariosAtivos[item.Key] = goLicenca;
            }
        }
        return licencaUsuariosAtivos;
    }

    /// <summary>
    /// Força a manutenção na nova inicialização
    /// </summary>
    public static DateTime ForcarManutencao()
    {
        // An already pending forced run keeps its original time. Repeated calls return that same
        // time.
        if (!ManutencaoForcar.HasValue)
        {
            ManutencaoForcar = DateTime.Now;
        }
        return ManutencaoForcar.Value;
    }

    /// <summary>
    /// Recupera os usuários da licenca da coleção
    /// </summary>
    /// <param name="licencaADM">Código da licença</param>
    public static string RecuperarUsuariosConectados(int? licencaADM = null)
    {
        try
        {
            // The result has the same shape as the per-licence copies above, so it holds only
            // active users and no connection strings.
            var licencas = RecuperarUsuariosLicenca(licencaADM: licencaADM).ToDictionary(p => p.Key, p => p.Value);
            var settings = new Newtonsoft.Json.JsonSerializerSettings()
            {
                NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore
            };
            return Newtonsoft.Json.JsonConvert.SerializeObject(licencas, settings);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Marca um determinado usuário como desconectado da aplicação ou remove da coleção
    /// </summary>
    /// <param name="licencaADM">Codigo licenca ADM</param>
    /// <param name="usuario">Usuário da licença</param>
    /// <param name="remover">Marca como desconectado ou remove da coleção</param>
    public static bool DesconectarUsuario(int licencaADM, string usuario, bool remover = false)
    {
        bool? desconectado = false;
        try
        {
            if (!remover)
            {
                // This only marks the user. Removal happens later in the nightly cleanup, and only
                // if their account no longer exists.
                AtualizarUsuario(out desconectado, usuario, desconectar: true, licencaADM: licencaADM);
            }
            else
            {
                Licencas.TryGetValue(licencaADM, out GoLicenca licencaRemover);
                // An unknown licence gives null here, which is returned as false.
                desconectado = licencaRemover?.Usuarios.TryRemove(usuario, out GoLicencaUsuario _);
            }
        }
        finally
        {
            //Armazena a colecao no arquivo de backup
            new GoLicencaColecaoFallBack().Armazenar();
        }
        // A null result from an unknown licence or a failed update becomes false.
        return desconectado.GetValueOrDefault();
    }
}

/// <summary>
/// Extrutura para os dados do ambiente
/// </summary>
public class GoInformacoesAmbiente
{
    /// <summary>
    /// Data da última manutenção realizada na aplicação
    /// </summary>
    public DateTime? Manutencao { get; set; }
    /// <summary>
    /// Banco de dados ADM
    /// </summary>
    public int CodigoSistema { get; set; }
    /// <summary>
    /// Versão do aplicativo
    /// </summary>
    public string Versao { get; set; }
    /// <summary>
    ///  0 - Aplicação Desktop | 1 Aplicação SAAS
    /// </summary>
    public int TipoAplicacao { get; set; }
    /// <summary>
    /// Host da webapi SAAS nos ambientes
    /// </summary>
    public string HostWebApi { get; set; }
    /// <summary>
    /// Lista de licenças vigentes na coleção
    /// </summary>
    public List<GoInformacoesAmbienteLicenca> Licencas { get; set; }
}

public class GoInformacoesAmbienteLicenca
{
    /// <summary>
    /// Identificação do cliente do ADM
    /// </summary>
    public int LicencaAdm { get; set; }
    /// <summary>
    /// Identificação do cliente da aplicação
    /// </summary>
    public int LicencaAplicacao { get; set; }
    /// <summary>
    /// Carteira utilizadada pelo cliente
    /// </summary>
    public int Carteira { get; set; }
    /// <summary>
    /// Capturar o tipo de gestão da carteira.
    /// </summary>
    public int CarteiraUnidade { get; set; }
    /// <summary>
    /// Config gerais Aluguel indica que utiliza o módulo condominio
    /// </summary>
    public bool TemCondo { get; set; }
    /// <summary>
    /// Config gerais Aluguel indica que utiliza o módulo folha de pagamento
    /// </summary>
    public bool TemFolha { get; set; }
    /// <summary>
    /// Config gerais Gerencial indica que utiliza o módulo gerencial
    /// </summary>
    public bool TemGerencial { get; set; }
    /// <summary>
    /// Config gerais Imoveis indica que utiliza o módulo de imoveis prediais e comerciais
    /// </summary>
    public bool TemImoveis { get; set; }
    /// <summary>
    /// Config gerais Notas Fiscais indica que utiliza o módulo notas fiscais
    /// </summary>
    public bool TemNotas { get; set; }
    /// <summary>
    /// Usuários e suas atividades (valores na coleção)
    /// </summary>
    public Dictionary<string, GoLicencaUsuario> Usuarios { get; set; }
    /// <summary>
    /// Apenas para informação
    /// </summary>
    public decimal CnpjCpf { get; set; }
}
/// <summary>
/// Classe para armazenar a licença
/// </summary>
public class GoLicenca
{
    /// <summary>
    /// Identificador do cliente na aplicação
    /// </summary>
    public string IdentifCliente { get; set; }
    /// <summary>
    /// Código do cliente os clientes
    /// </summary>
    public int Cliente { get; set; }
    /// <summary>
    /// Nome do cliente
    /// </summary>
    public string Nome { get; set; }
    /// <summary>
    /// String de conexão do banco do cliente
    /// </summary>
    public string StringConexao { get; set; }
    /// <summary>
    /// Versão do cliente no cadastro da licença
    /// </summary>
    public string Versao { get; set; }
    /// <summary>
    /// Para quem está licenciado no cadastro da licença
    /// </summary>
    public string LicenciadoPara { get; set; }
    /// <summary>
    /// Carteira utilizadada pelo cliente
    /// </summary>
    public int Carteira { get; set; }
    /// <summary>
    /// Capturar o tipo de gestão da carteira.
    /// 1- Diferença/Local | 2- Empresa | 3- Todas
    /// </summary>
    public int CarteiraUnidade { get; set; }
    /// <summary>
    /// A aplicação tem uma nova versão disponível para atualização
    /// </summary>
    public bool TemAtualizacao { get; set; }
    /// <summary>
    /// Nova versão do aplicativo, carregada através de uma rotina no banco do cliente
    /// </summary>
    public string NovaVersao { get; set; }
    /// <summary>
    /// Última atualização da licença através do arquivo executável
    /// </summary>
    public DateTime? DataAtualizacao { get; set; }
    /// <summary>
    /// Data do último cache dos documentos do controle de documentos
    /// </summary>
    public DateTime? DataCacheControleDoctos { get; set; }
    /// <summary>
    /// Data do último cache dos dados do E-Social
    /// </summary>
    public DateTime? DataCacheeSocial { get; set; }
    /// <summary>
    /// Data da última consulta do Reinf
    /// </summary>
    public DateTime? DataCacheReinf { get; set; }
    /// <summary>
    /// Licença na aplicação.
    /// </summary>
    public int LicencaAplicacao { get; set; }
    /// <summary>
    /// Config gerais Aluguel indica que utiliza o módulo condominio
    /// </summary>
    public bool TemCondo { get; set; }
    /// <summary>
    /// Config gerais Aluguel indica que utiliza o módulo folha de pagamento
    /// </summary>
    public bool TemFolha { get; set; }
    /// <summary>
    /// Config gerais Gerencial indica que utiliza o módulo gerencial
    /// </summary>
    public bool TemGerencial { get; set; }
    /// <summary>
    /// Config gerais Imoveis indica que utiliza o módulo de imoveis prediais e comerciais
    /// </summary>
    public bool TemImoveis { get; set; }
    /// <summary>
    /// Config gerais Notas Fiscais indica que utiliza o módulo notas fiscais
    /// </summary>
    public bool TemNotas { get; set; }
    /// <summary>
    /// Carregar o cnpj/cpf do cliente
    /// </summary>
    public decimal CnpjCpf { get; set; }
    /// <summary>
    /// Usuários da licença dessa aplicação.
    /// </summary>
    public ConcurrentDictionary<string, GoLicencaUsuario> Usuarios { get; set; } = new ConcurrentDictionary<string, GoLicencaUsuario>();
}
/// <summary>
/// Classe para armazenar o último movimento do usuário
/// </summary>
public class GoLicencaUsuario
{
    /// <summary>
    /// Data do login do usuário 
    /// </summary>
    public DateTime Login { get; set; }
    /// <summary>
    /// Data da última operação passada na aplicação
    /// </summary>
    public DateTime Operacao { get; set; }
    /// <summary>
    /// Quantidade de chamadas aos WebServices
    /// </summary>
    public int Ws { get; set; }
    /// <summary>
    /// Flag indicando que o usuário foi desconectado
    /// </summary>
    public bool Desconectar { get; set; }
}
/// <summary>
/// Classe que realiza o armazenamento físico da coleção de licenças no sistema de arquivos, para que
/// se houver falhas no aplicativo os dados principais não sejam perdidos.
/// </summary>
public class GoLicencaColecaoFallBack
{
    /// <summary>
    /// Caminho da pasta Temp
    /// </summary>
    private string _PATH_TEMP
    {
        get
        {
            string caminho = string.Empty;
            if (GoLicencaColecao.GerenciadorProcessos)
            {
                caminho = System.Windows.Forms.Application.StartupPath;
            }
            else
            {
                caminho = HttpContext.Current.Request.PhysicalApplicationPath;
            }
            // A trailing backslash is trimmed first, so the result always ends in a single
            // "\temp\".
            return caminho.TrimEnd(new char[] { '\\' }) + @"\temp\";
        }
    }

    /// <summary>
    /// Informa o caminho do arquivo físico da coleção de licenças
    /// </summary>
    private string _PATH_LICENSES_COLLECTION => _PATH_TEMP + "GoLicencaColecao";
    /// <summary>
    /// Tipo de processamento físico.
    /// </summary>
    enum RetryType { Write, Read, Delete };

    /// <summary>
    /// Armazena os dados no sistema de arquivos
    /// </summary>
    public void Armazenar()
    {
        try
        {
            // An empty register is never written, so the file keeps its previous content until
            // Excluir removes it.
            if (GoLicencaColecao.Licencas == null || GoLicencaColecao.Licencas.IsEmpty) { return; }
            // Entries from the file that are missing in memory are merged in first, so writing the
            // file does not drop licences that exist only on disk.
            Recuperar();
            var jsonLicencas = Newtonsoft.Json.JsonConvert.SerializeObject(
                GoLicencaColecao.Licencas.Where(l => !string.IsNullOrWhiteSpace(l.Value.StringConexao)).ToDictionary(d => d.Key, d => d.Value));
            // The file holds Base64 text of the encrypted JSON, which is the form Recuperar
            // expects to read back.
            jsonLicencas = Convert.ToBase64String(Cryptography.Encrypt(jsonLicencas));
            RetryIO(RetryType.Write, jsonLicencas);
        }
        catch (Exception ex)
        {
            try
            {
                // Failures are logged to a file named after the operation in the temp folder. Any
                // error while writing that log is ignored.
                System.IO.File.WriteAllLines(_PATH_TEMP + "Armazenar", new string[] { ex.Message, ex.StackTrace });
            }
            catch { }
        }
    }

    /// <summary>
    /// Exclui a coleção de licenças do sistema de arquivos
    /// </summary>
    public void Excluir()
    {
        try
        {
            RetryIO(RetryType.Delete);
        }
        catch (Exception ex)
        {
            try
            {
                System.IO.File.WriteAllLines(_PATH_TEMP + "Excluir", new string[] { ex.Message, ex.StackTrace });
            }
            catch { }
        }
    }

    /// <summary>
    /// Recupera a coleção de licenças do sistema de arquivo para a memória quando necessário
    /// </summary>
    public void Recuperar(int codLicenca = 0)
    {
        try
        {
            var json = RetryIO(RetryType.Read);
            // A missing, empty or undecryptable file leaves memory unchanged.
            if (string.IsNullOrWhiteSpace(json)) { return; }
            var licencas = Newtonsoft.Json.JsonConvert.DeserializeObject<ConcurrentDictionary<int, GoLicenca>>(json);
            foreach (var licenca in licencas)
            {
                // A codLicenca of 0 restores every licence in the file. Otherwise only that one is
                // restored.
                if (codLicenca == 0 || codLicenca == licenca.Key)
                {
                    // An in-memory entry wins over the file, unless the in-memory entry has no
                    // connection string and the file's entry replaces it.
                    if (!GoLicencaColecao.Licencas.ContainsKey(licenca.Key) || string.IsNullOrWhiteSpace(GoLicencaColecao.Licencas[licenca.Key].StringConexao))
                    {
                        GoLicencaColecao.Licencas[licenca.Key] = licenca.Value;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            try
            {
                System.IO.File.WriteAllLines(_PATH_TEMP + "Recuperar", new string[] { ex.Message, ex.StackTrace });
            }
            catch { }
        }
    }

    /// <summary>
    /// Realiza a escrita da arquivo físico do sistema de arquivos da coleção de licenças
    /// Para evitar a concorrência de processos
    /// </summary>
    /// <param name="type">Tipo de processamento para o arquivo físico</param>
    /// <param name="jsonLicencas">Licenças da coleção serializados se acaso</param>
    private string RetryIO(RetryType type, string jsonLicencas = null)
    {
        // This makes up to 3 attempts, 1 second apart, and retries only on IOException. After the
        // third IOException it waits once more, leaves the loop and returns null. Other exceptions
        // go to the caller.
        int maxRetries = 3, delayOnRetry = 1000;
        string result = null;
        for (int i = 1; i <= maxRetries; i++)
        {
            try
            {
                if (type.Equals(RetryType.Write))
                {
                    // FileMode.Create truncates any existing file, so each write replaces the
                    // whole collection.
                    using (var fs = System.IO.File.Open(_PATH_LICENSES_COLLECTION, System.IO.FileMode.Create))
                    {
                        byte[] licenses = new System.Text.UTF8Encoding(true).GetBytes(jsonLicencas);
                        fs.Write(licenses, 0, licenses.Length);
                    }
                }
                else if (!System.IO.File.Exists(_PATH_LICENSES_COLLECTION))
                {
                    // When the file is missing, a read returns null and a delete does nothing.
                    break;
                }
                else if (type.Equals(RetryType.Read))
                {
                    using (var fs = System.IO.File.Open(_PATH_LICENSES_COLLECTION, System.IO.FileMode.Open))
                    {
                        using (var sr = new System.IO.StreamReader(fs))
                        {
                            jsonLicencas = sr.ReadToEnd();
                        }
                    }
                    // An empty file counts as no data and is not deleted.
                    if (string.IsNullOrWhiteSpace(jsonLicencas)) { break; }
                    try
                    {
                        result = Cryptography.Decrypt(Convert.FromBase64String(jsonLicencas));
                    }
                    catch
                    {
                        // A file that cannot be decoded or decrypted is deleted, and the read
                        // returns null as if no file existed.
                        RetryIO(RetryType.Delete);
                    }
                }
                else if (type.Equals(RetryType.Delete))
                {
                    System.IO.File.Delete(_PATH_LICENSES_COLLECTION);
                }
            }
            catch (System.IO.IOException)
            {
                if (i > maxRetries)
                {
                    break;
                }
                else
                {
                    System.Threading.Thread.Sleep(delayOnRetry);
                    continue;
                }
            }
            // Any attempt that does not throw IOException ends the loop. Retries happen only
            // through the continue above.
            break;
        }
        return result;
    }
}
