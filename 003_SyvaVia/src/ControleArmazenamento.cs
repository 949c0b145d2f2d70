/*
 * Reads, writes, lists, deletes and links stored document files in a local folder, on an FTP
 * server or in one of four cloud object stores, picked by a provider value. The settings come from
 * one of three places: system parameters read through a connection string, a Storage object, or
 * explicit arguments. In each case only the chosen provider's fields are copied into the protected
 * fields, and ValidarConfiguracoes then checks them. Every public operation runs that validation
 * again, switches on the stored provider and hands off to a private helper. The cloud helpers
 * create a new client inside a using block for each single call. Operations a provider lacks do
 * nothing, return an empty result or throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.IO;

using SyvaVia.Models;

/// <summary>
/// Holds a single provider choice plus the settings of every provider. Only the fields of the
/// chosen provider are ever filled. Fields of another provider can remain from an earlier
/// ConfigurarArmazenamento call, but they are never read because every method switches on
/// _tpArmazenamento.
/// </summary>
public class ControleArmazenamento
{
    /// <summary>
    /// The integer values are what CarregaParametros casts from the ARMAZENA_DOCTOS parameter. A
    /// stored value of 4 becomes Azure. An integer outside 2 to 7 still casts without error. It
    /// then falls into the default branch of every switch, so validation passes and operations do
    /// nothing, return false or return an empty result.
    /// </summary>
    public enum TipoArmazenamento
    {
        Disco = 2,
        Ftp = 3,
        Azure = 4,
        Amazon = 5,
        Google = 6,
        Oracle = 7
    }

    /// <summary>
    /// Null means no provider has been chosen. ValidarConfiguracoes throws "Tipo de armazenamento
    /// não informado" in that state, so every public operation fails until a provider is set.
    /// </summary>
    protected TipoArmazenamento? _tpArmazenamento;

    protected string _caminhoArquivosDisco;
    protected string _enderecoFtp;
    /// <summary>
    /// Nullable so validation can tell a missing port apart. ConfigurarArmazenamento replaces null
    /// with 21 before storing it.
    /// </summary>
    protected int? _portaEnderecoFtp;
    protected string _pathEnderecoFtp;
    protected string _usuarioFtp;
    protected string _senhaFtp;
    protected string _contaAzure;
    protected string _chaveAzure;
    protected string _containerAzure;
    protected string _acessoAmazon;
    protected string _segredoAmazon;
    protected string _bucketAmazon;
    protected string _regiaoAmazon;
    protected string _bucketGoogle;
    protected string _jsonGoogle;
    protected string _chaveAcessoOracle;
    protected string _segredoChaveAcessoOracle;
    protected string _namespaceOracle;
    protected string _regiaoOracle;
    protected string _bucketOracle;

    /// <summary>
    /// Set only by the constructor that loads the system parameters. No other member reads it after
    /// that.
    /// </summary>
    protected string _StringConexao;

    /// <summary>
    /// Leaves _tpArmazenamento null. ConfigurarArmazenamento must be called before any operation,
    /// or the validation at the start of each operation throws.
    /// </summary>
    public ControleArmazenamento() { }

    /// <summary>
    /// Loads the settings in two steps. CarregaParametros first reads and decrypts the system
    /// parameters into a Storage, then LeStorage copies them in and validates. The boolean argument
    /// is not read here.
    /// </summary>
    public ControleArmazenamento(bool LerParametrosArmazenamento, string StringConexao)
    {
        _StringConexao = StringConexao;
        // A null, empty or whitespace string is replaced by the connection string from
        // BaseUtility. CarregaParametros falls back to a parameterless ParamSistema only if that
        // string is blank too.
        if (string.IsNullOrWhiteSpace(_StringConexao)) _StringConexao = BaseUtility.Retorna_StringConexao();

        // A parameter that is missing or empty leaves its Storage property at its default, and the
        // validation inside LeStorage then reports the provider as incomplete.
        Storage storage = this.CarregaParametros(_StringConexao);
        this.LeStorage(storage);
    }

    /// <summary>
    /// Builds a Storage from the ARMAZENA_DOCTOS and provider parameters. Secret-like values (Azure
    /// account and key, Amazon secret, Google JSON, Oracle secret key) go through
    /// GetValueDecrypted. All other values are copied as text. The provider value is cast from its
    /// integer text.
    /// </summary>
    protected Storage CarregaParametros(string _StringConexao)
    {
        try
        {
            Storage storage = new Storage();

            // The parameter shadows the field of the same name. Only the value passed in decides
            // which ParamSistema constructor is used.
            ParamSistema ps = null;
            if (!String.IsNullOrWhiteSpace(_StringConexao))
            {
                ps = new ParamSistema(_StringConexao);
            }
            else
            {
                ps = new ParamSistema();
            }
            // All wanted names are sent as one string of single-quoted, comma-separated names.
            // Each name checked in the loop below must appear in this string to be returned.
            System.Collections.ArrayList alp = ps.ListaParametros(0, "'ARMAZENA_DOCTOS'," + //2
                                                                                        "'CONTA_AZURE_DOCTOS'," + //3
                                                                                        "'CHAVE_AZURE_DOCTOS'," + //4
                                                                                        "'CONTAINER_AZURE_DOCTOS'," + //5
                                                                                        "'ACESSO_AMAZON_DOCTOS'," + //6
                                                                                        "'SEGREDO_AMAZON_DOCTOS'," + //7
                                                                                        "'BUCKET_AMAZON_DOCTOS'," + //8
                                                                                        "'REGIAO_AMAZON_DOCTOS'," + //9
                                                                                        "'BUCKET_GOOGLE_DOCTOS'," + //10
                                                                                        "'JSON_GOOGLE_DOCTOS'," + //11
                                                                                        "'ACCESSKEYID_ORACLE_DOCTOS'," + //12
                                                                                        "'SECRETACCESSKEY_ORACLE_DOCTOS'," + //13
                                                                                        "'NAMESPACE_ORACLE_DOCTOS'," +
                                                                                        "'REGION_ORACLE_DOCTOS'," + 
                                                                                        "'BUCKET_ORACLE_DOCTOS'");
            // Walks the list from index 1 and treats each element as a possible name. When an
            // element matches, the element right after it is read as that name's value. For
            // example, the pair "ARMAZENA_DOCTOS", "5" sets Provedor to Amazon. Elements that
            // match no name are passed over one at a time.
            for (int i = 1; i < alp.Count; i++)
            {
                if (alp[i].ToString() == "ARMAZENA_DOCTOS")
                {
                    // An empty value leaves the provider unset. A non-numeric value makes
                    // Convert.ToInt32 throw FormatException, which the catch below rethrows.
                    if (alp[i + 1].ToString() != "")
                        storage.Provedor = (ControleArmazenamento.TipoArmazenamento)Convert.ToInt32(alp[i + 1].ToString());
                }
                else if (alp[i].ToString() == "CONTA_AZURE_DOCTOS")
                {
                    // Decrypted, unlike the container name.
                    if (alp[i + 1].ToString() != "")
                        storage.ContaAzure = this.GetValueDecrypted(alp[i + 1].ToString());
                }
                else if (alp[i].ToString() == "CHAVE_AZURE_DOCTOS")
                {
                    if (alp[i + 1].ToString() != "")
                        storage.ChaveAzure = this.GetValueDecrypted(alp[i + 1].ToString());
                }
                else if (alp[i].ToString() == "CONTAINER_AZURE_DOCTOS")
                {
                    if (alp[i + 1].ToString() != "")
                        storage.ContainerAzure = alp[i + 1].ToString();
                }
                else if (alp[i].ToString() == "ACESSO_AMAZON_DOCTOS")
                {
                    if (alp[i + 1].ToString() != "")
                        storage.AcessoAmazon = alp[i + 1].ToString();
                }
                else if (alp[i].ToString() == "SEGREDO_AMAZON_DOCTOS")
                {
                    if (alp[i + 1].ToString() != "")
                        storage.SegredoAmazon = this.GetValueDecrypted(alp[i + 1].ToString());
                }
                else if (alp[i].ToString() == "BUCKET_AMAZON_DOCTOS")
                {
                    if (alp[i + 1].ToString() != "")
                        storage.BucketAmazon = alp[i + 1].ToString();
                }
                else if (alp[i].ToString() == "REGIAO_AMAZON_DOCTOS")
                {
                    if (alp[i + 1].ToString() != "")
                        storage.RegiaoAmazon = alp[i + 1].ToString();
                }
                else if (alp[i].ToString() == "BUCKET_GOOGLE_DOCTOS")
                {
                    if (alp[i + 1].ToString() != "")
                        storage.BucketGoogle = alp[i + 1].ToString();
                }
                else if (alp[i].ToString() == "JSON_GOOGLE_DOCTOS")
                {
                    if (alp[i + 1].ToString() != "")
                        storage.JsonGoogle = this.GetValueDecrypted(alp[i + 1].ToString());
                }
                else if (alp[i].ToString() == "ACCESSKEYID_ORACLE_DOCTOS")
                {
                    if (alp[i + 1].ToString() != "")
                        storage.ChaveAcessoOracle = alp[i + 1].ToString();
                }
                else if (alp[i].ToString() == "SECRETACCESSKEY_ORACLE_DOCTOS")
                {
                    if (alp[i + 1].ToString() != "")
                        storage.SegredoChaveAcessoOracle = this.GetValueDecrypted(alp[i + 1].ToString());
                }
                else if (alp[i].ToString() == "NAMESPACE_ORACLE_DOCTOS")
                {
                    if (alp[i + 1].ToString() != "")
                        storage.NamespaceOracle = alp[i + 1].ToString();
                }
                else if (alp[i].ToString() == "REGION_ORACLE_DOCTOS")
                {
                    if (alp[i + 1].ToString() != "")
                        storage.RegiaoOracle = alp[i + 1].ToString();
                }
                else if (alp[i].ToString() == "BUCKET_ORACLE_DOCTOS")
                {
                    if (alp[i + 1].ToString() != "")
                        storage.BucketOracle = alp[i + 1].ToString();
                }

            }
            // Returns the Storage unvalidated. Validation happens only when LeStorage copies it
            // into the instance.
            return storage;
        }//fim try
        catch (System.Exception e)
        {
            throw e;
        }//fim catch
    }

    /// <summary>
    /// Returns null or empty input unchanged. Text that Cryptography.Decrypt cannot handle is also
    /// returned as stored, so a parameter saved as plain text still works.
    /// </summary>
    protected string GetValueDecrypted(string valor)
    {
        if (string.IsNullOrEmpty(valor))
        {
            return valor;
        }
        try
        {
            return Cryptography.Decrypt(valor);
        }
        catch
        {
            // Any exception from decryption is swallowed here, and the original text is used as
            // the value.
            return valor;
        }
    }

    /// <summary>
    /// Takes settings already gathered in a Storage. It throws at once if the provider is missing
    /// or its fields are incomplete.
    /// </summary>
    public ControleArmazenamento(Storage storage)
    {
        this.LeStorage(storage);
    }

    /// <summary>
    /// Copies only the cloud providers' fields. For Disco or Ftp no path, address or user is
    /// copied. Validation then finds those fields empty and throws "Configurações incompletas".
    /// </summary>
    protected void LeStorage(Storage storage)
    {
        this._tpArmazenamento = storage.Provedor;

        switch (_tpArmazenamento)
        {
            case TipoArmazenamento.Azure:
                this._contaAzure = storage.ContaAzure;
                this._chaveAzure = storage.ChaveAzure;
                this._containerAzure = storage.ContainerAzure;
                break;
            case TipoArmazenamento.Amazon:
                this._acessoAmazon = storage.AcessoAmazon;
                this._segredoAmazon = storage.SegredoAmazon;
                this._bucketAmazon = storage.BucketAmazon;
                this._regiaoAmazon = storage.RegiaoAmazon;
                break;
            case TipoArmazenamento.Google:
                this._bucketGoogle = storage.BucketGoogle;
                this._jsonGoogle = storage.JsonGoogle;
                break;
            case TipoArmazenamento.Oracle:
                this._chaveAcessoOracle = storage.ChaveAcessoOracle;
                this._segredoChaveAcessoOracle = storage.SegredoChaveAcessoOracle;
                this._namespaceOracle = storage.NamespaceOracle;
                this._regiaoOracle = storage.RegiaoOracle;
                this._bucketOracle = storage.BucketOracle;
                break;
            default:
                break;
        }//fim switch

        // Runs last so the fields just copied are the ones checked. An exception here leaves the
        // provider and copied fields already stored on the instance.
        this.ValidarConfiguracoes();
    }

    /// <summary>
    /// Builds a ready instance from explicit arguments. Only the arguments that belong to
    /// tipoArmazenamento are used; all others are ignored.
    /// </summary>
    public ControleArmazenamento(TipoArmazenamento tipoArmazenamento,
                                 string caminhoArquivosDisco = null,
                                 string enderecoFtp = null,
                                 int? portaEnderecoFtp = default,
                                 string pathEnderecoFtp = null,
                                 string usuarioFtp = null,
                                 string senhaFtp = null,
                                 string contaAzure = null,
                                 string chaveAzure = null,
                                 string containerAzure = null,
                                 string acessoAmazon = null,
                                 string segredoAmazon = null,
                                 string bucketAmazon = null,
                                 string regiaoAmazon = null,
                                 string bucketGoogle = null,
                                 string jsonGoogle = null,
                                 string chaveAcessoOracle = null,
                                 string segredoChaveAcessoOracle = null,
                                 string namespaceOracle = null,
                                 string regiaoOracle = null,
                                 string bucketOracle = null)
    {
        this.ConfigurarArmazenamento(tipoArmazenamento,
                                     caminhoArquivosDisco,
                                     enderecoFtp,
                                     portaEnderecoFtp,
                                     pathEnderecoFtp,
                                     usuarioFtp,
                                     senhaFtp,
                                     contaAzure,
                                     chaveAzure,
                                     containerAzure,
                                     acessoAmazon,
                                     segredoAmazon,
                                     bucketAmazon,
                                     regiaoAmazon,
                                     bucketGoogle,
                                     jsonGoogle,
                                     chaveAcessoOracle,
                                     segredoChaveAcessoOracle,
                                     namespaceOracle,
                                     regiaoOracle,
                                     bucketOracle);
    }

    /// <summary>
    /// Public, so an instance can be pointed at another provider later. It stores the type first
    /// and then only that provider's fields, which keeps the switch in each operation consistent
    /// with what was filled.
    /// </summary>
    public void ConfigurarArmazenamento(TipoArmazenamento? tipoArmazenamento,
                                 string caminhoArquivosDisco = null,
                                 string enderecoFtp = null,
                                 int? portaEnderecoFtp = default,
                                 string pathEnderecoFtp = null,
                                 string usuarioFtp = null,
                                 string senhaFtp = null,
                                 string contaAzure = null,
                                 string chaveAzure = null,
                                 string containerAzure = null,
                                 string acessoAmazon = null,
                                 string segredoAmazon = null,
                                 string bucketAmazon = null,
                                 string regiaoAmazon = null,
                                 string bucketGoogle = null,
                                 string jsonGoogle = null,
                                 string chaveAcessoOracle = null,
                                 string segredoChaveAcessoOracle = null,
                                 string namespaceOracle = null,
                                 string regiaoOracle = null,
                                 string bucketOracle = null)
    {
        // Stored before validation. If the check below throws, the instance keeps the new type,
        // and every later operation throws the same error until this method is called again with
        // complete settings.
        this._tpArmazenamento = tipoArmazenamento;

        switch (_tpArmazenamento)
        {
            case TipoArmazenamento.Disco:
                this._caminhoArquivosDisco = caminhoArquivosDisco;
                break;
            case TipoArmazenamento.Ftp:
                this._enderecoFtp = enderecoFtp;
                // An omitted FTP port becomes 21, so the port check in ValidarConfiguracoes can
                // only fail for instances filled some other way.
                this._portaEnderecoFtp = portaEnderecoFtp ?? 21;
                this._pathEnderecoFtp = pathEnderecoFtp;
                this._usuarioFtp = usuarioFtp;
                this._senhaFtp = senhaFtp;
                break;
            case TipoArmazenamento.Azure:
                this._contaAzure = contaAzure;
                this._chaveAzure = chaveAzure;
                this._containerAzure = containerAzure;
                break;
            case TipoArmazenamento.Amazon:
                this._acessoAmazon = acessoAmazon;
                this._segredoAmazon = segredoAmazon;
                this._bucketAmazon = bucketAmazon;
                this._regiaoAmazon = regiaoAmazon;
                break;
            case TipoArmazenamento.Google:
                this._bucketGoogle = bucketGoogle;
                this._jsonGoogle = jsonGoogle;
                break;
            case TipoArmazenamento.Oracle:
                this._chaveAcessoOracle = chaveAcessoOracle;
                this._segredoChaveAcessoOracle = segredoChaveAcessoOracle;
                this._namespaceOracle = namespaceOracle;
                this._regiaoOracle = regiaoOracle;
                this._bucketOracle = bucketOracle;
                break;
            default:
                break;
        }//fim switch

        // Throws for a null type or for missing required fields of the chosen provider.
        this.ValidarConfiguracoes();
    }

    /// <summary>
    /// Requires every setting of the chosen provider to be non-blank, except the FTP password,
    /// which may be empty, and the FTP port, which only needs to be non-null. Providers with no
    /// matching case, such as undefined integer values, pass.
    /// </summary>
    private void ValidarConfiguracoes()
    {
        if (this._tpArmazenamento is null)
        {
            throw new Exception("Tipo de armazenamento não informado");
        }
        else
        {
            bool invalido = false;
            switch (this._tpArmazenamento)
            {
                case TipoArmazenamento.Disco:
                    invalido = String.IsNullOrWhiteSpace(this._caminhoArquivosDisco);
                    break;

                case TipoArmazenamento.Ftp:
                    // The FTP directory is required here, even though TemAcessoFtp treats it as
                    // optional.
                    invalido = String.IsNullOrWhiteSpace(this._enderecoFtp) || String.IsNullOrWhiteSpace(this._pathEnderecoFtp) || String.IsNullOrWhiteSpace(this._usuarioFtp) || this._portaEnderecoFtp is null;
                    break;

                case TipoArmazenamento.Azure:
                    invalido = String.IsNullOrWhiteSpace(this._contaAzure) || String.IsNullOrWhiteSpace(this._chaveAzure) || String.IsNullOrWhiteSpace(this._containerAzure);
                    break;

                case TipoArmazenamento.Amazon:
                    invalido = String.IsNullOrWhiteSpace(this._acessoAmazon) || String.IsNullOrWhiteSpace(this._segredoAmazon) ||
                               String.IsNullOrWhiteSpace(this._segredoAmazon) || String.IsNullOrWhiteSpace(this._bucketAmazon) || String.IsNullOrWhiteSpace(this._regiaoAmazon);
                    break;

                case TipoArmazenamento.Google:
                    invalido = String.IsNullOrWhiteSpace(this._bucketGoogle) || String.IsNullOrWhiteSpace(this._jsonGoogle);
                    break;
                case TipoArmazenamento.Oracle:
                    invalido = String.IsNullOrWhiteSpace(this._chaveAcessoOracle) || String.IsNullOrWhiteSpace(this._segredoChaveAcessoOracle) || 
                        String.IsNullOrWhiteSpace(this._namespaceOracle) || String.IsNullOrWhiteSpace(this._regiaoOracle) || String.IsNullOrWhiteSpace(this._bucketOracle);
                    break;

                default:
                    break;
            }

            if (invalido)
            {
                // The message ends with the enum name, so incomplete Azure settings give
                // "Configurações incompletas: Azure".
                throw new Exception("Configurações incompletas: " + this._tpArmazenamento.ToString());
            }
        }
    }

    /// <summary>
    /// Fills the caller's stream with the named file. Disco and FTP receive one combined path,
    /// while the cloud providers get folder and name separately. An undefined provider leaves the
    /// stream untouched.
    /// </summary>
    public void GetArquivo(string caminho, string nomeArquivo, Stream stream)
    {
        this.ValidarConfiguracoes();
        switch (_tpArmazenamento)
        {
            case TipoArmazenamento.Disco:
                // Path.Combine inserts the platform separator, so on Windows "docs" and "a.pdf"
                // become "docs\a.pdf".
                this.GetArquivoDisco(Path.Combine(caminho, nomeArquivo), stream);
                break;
            case TipoArmazenamento.Ftp:
                this.GetArquivoFtp(Path.Combine(caminho, nomeArquivo), stream);
                break;
            case TipoArmazenamento.Azure:
                this.GetArquivoAzure(caminho, nomeArquivo, stream);
                break;
            case TipoArmazenamento.Amazon:
                this.GetArquivoAmazon(caminho, nomeArquivo, stream);
                break;
            case TipoArmazenamento.Google:
                this.GetArquivoGoogle(caminho, nomeArquivo, stream);
                break;
            case TipoArmazenamento.Oracle:
                this.GetArquivoOracle(caminho, nomeArquivo, stream);
                break;
            default:
                break;
        }//fim switch
    }

    /// <summary>
    /// FileMode.Open makes a missing file throw instead of being created.
    /// </summary>
    private void GetArquivoDisco(string caminhoArquivo, Stream stream)
    {
        using (FileStream streamArquivo = System.IO.File.Open(caminhoArquivo, System.IO.FileMode.Open))
        {
            streamArquivo.CopyTo(stream);
            // Rewinds the caller's stream so it can be read from the start after the copy. The
            // destination must therefore be seekable.
            stream.Position = 0;
        }//fim using FileStream
    }

    /// <summary>
    /// Creates a new Ftp client on each call. The port's Value is read directly; validation already
    /// required it to be non-null.
    /// </summary>
    private void GetArquivoFtp(string caminhoArquivo, Stream stream)
    {
        Ftp ftp = new Ftp(this._enderecoFtp, this._usuarioFtp, this._senhaFtp, this._portaEnderecoFtp.Value, false, null);
        // Checks the configured base directory before downloading, so a wrong directory gives this
        // message rather than a download error.
        if (!ftp.DiretorioExiste(this._pathEnderecoFtp))
        {
            throw new Exception($"O diretório {this._pathEnderecoFtp} não existe no FTP específicado.");
        }

        // The remote path joins the base directory and the combined path with backslashes. For
        // example, base "arq" and "docs\a.pdf" give "arq\docs\a.pdf".
        ftp.Download($"{this._pathEnderecoFtp}\\{caminhoArquivo}", stream);
    }

    /// <summary>
    /// The client lives only for this one download and is disposed when the using block ends.
    /// </summary>
    private void GetArquivoAzure(string caminho, string nomeArquivo, Stream stream)
    {
        using (var azureStorage = new AzureStorage(this._contaAzure, this._chaveAzure, this._containerAzure))
        {
            azureStorage.DownloadArquivo(caminho, nomeArquivo, stream);
        }
    }

    private void GetArquivoAmazon(string caminho, string nomeArquivo, Stream stream)
    {
        using (var amazonStorage = new AmazonStorage(this._acessoAmazon, this._segredoAmazon, this._regiaoAmazon, this._bucketAmazon))
        {
            amazonStorage.DownloadArquivo(caminho, nomeArquivo, stream);
        }
    }
    private void GetArquivoGoogle(string caminho, string nomeArquivo, Stream stream)
    {
        using (var googleStorage = new GoogleStorage(this._bucketGoogle, this._jsonGoogle))
        {
            googleStorage.DownloadArquivo(caminho, nomeArquivo, stream);
        }
    }

    private void GetArquivoOracle(string caminho, string nomeArquivo, Stream stream)
    {
        using (var oracleStorage = new OracleStorage(this._chaveAcessoOracle, this._segredoChaveAcessoOracle, this._namespaceOracle, this._regiaoOracle, this._bucketOracle))
        {
            oracleStorage.DownloadArquivo(caminho, nomeArquivo, stream);
        }
    }

    /// <summary>
    /// Downloads every file listed under caminho into its own MemoryStream, keyed by file name.
    /// When excluir is true, it also deletes each file after its download. Only the four cloud
    /// providers take part.
    /// </summary>
    public Dictionary<string, Stream> GetTodosArquivos(string caminho, bool excluir = false)
    {
        this.ValidarConfiguracoes();
        switch (_tpArmazenamento)
        {
            case TipoArmazenamento.Amazon:
                return GetTodosArquivosAmazon(caminho, excluir);

            case TipoArmazenamento.Azure:
                return GetTodosArquivosAzure(caminho, excluir);

            case TipoArmazenamento.Google:
                return GetTodosArquivosGoogle(caminho, excluir);

            case TipoArmazenamento.Oracle:
                return GetTodosArquivosOracle(caminho, excluir);

            // Disco, FTP and undefined providers get an empty dictionary, with nothing listed or
            // deleted.
            default:
                return new Dictionary<string, Stream>();
        }
    }

    /// <summary>
    /// Uses one client for the listing, all downloads and all deletes. It is disposed once, after
    /// the loop.
    /// </summary>
    private Dictionary<string, Stream> GetTodosArquivosGoogle(string caminho, bool excluir = false)
    {
        Dictionary<string, Stream> retorno = new Dictionary<string, Stream>();
        using (var googleStorage = new GoogleStorage(this._bucketGoogle, this._jsonGoogle))
        {
            var lstArquivos = googleStorage.ListarNomesArquivos(caminho);
            foreach (var arquivo in lstArquivos)
            {
                // Each file gets its own stream, which goes to the caller through the dictionary.
                Stream arq = new MemoryStream();
                try
                {
                    googleStorage.DownloadArquivo(caminho, arquivo, arq);
                    // Deletion comes only after a successful download, so a failed download never
                    // removes the file.
                    if (excluir)
                    {
                        googleStorage.ExcluirArquivo(Path.Combine(caminho, arquivo));
                    }
                }
                catch { continue; }
                // Add is outside the try, so a repeated name from the listing throws
                // ArgumentException instead of being skipped.
                retorno.Add(arquivo, arq);
            }
        }
        return retorno;
    }

    /// <summary>
    /// Same steps as the Google version, using the Azure client.
    /// </summary>
    private Dictionary<string, Stream> GetTodosArquivosAzure(string caminho, bool excluir = false)
    {
        Dictionary<string, Stream> retorno = new Dictionary<string, Stream>();
        using (var azureStorage = new AzureStorage(this._contaAzure, this._chaveAzure, this._containerAzure))
        {
            var lstArquivos = azureStorage.ListarNomesArquivos(caminho);
            foreach (var arquivo in lstArquivos)
            {
                Stream arq = new MemoryStream();
                try
                {
                    azureStorage.DownloadArquivo(caminho, arquivo, arq);
                    if (excluir)
                    {
                        azureStorage.ExcluirArquivo(Path.Combine(caminho, arquivo));
                    }
                }
                catch { continue; }
                retorno.Add(arquivo, arq);
            }
        }
        return retorno;
    }

    /// <summary>
    /// Same steps as the Google version, using the Amazon client.
    /// </summary>
    private Dictionary<string, Stream> GetTodosArquivosAmazon(string caminho, bool excluir = false)
    {
        Dictionary<string, Stream> retorno = new Dictionary<string, Stream>();
        using (var amazonStorage = new AmazonStorage(this._acessoAmazon, this._segredoAmazon, this._regiaoAmazon, this._bucketAmazon))
        {
            var lstArquivos = amazonStorage.ListarNomesArquivos(caminho);
            foreach (var arquivo in lstArquivos)
            {
                Stream arq = new MemoryStream();
                try
                {
                    amazonStorage.DownloadArquivo(caminho, arquivo, arq);
                    if (excluir)
                    {
                        amazonStorage.ExcluirArquivo(Path.Combine(caminho, arquivo));
                    }
                }
                catch { continue; }
                retorno.Add(arquivo, arq);
            }
        }
        return retorno;
    }

    /// <summary>
    /// Same steps as the Google version, using the Oracle client.
    /// </summary>
    private Dictionary<string, Stream> GetTodosArquivosOracle(string caminho, bool excluir = false)
    {
        Dictionary<string, Stream> retorno = new Dictionary<string, Stream>();
        using (var oracleStorage = new OracleStorage(this._chaveAcessoOracle, this._segredoChaveAcessoOracle, this._namespaceOracle, this._regiaoOracle, this._bucketOracle))
        {
            var lstArquivos = oracleStorage.ListarNomesArquivos(caminho);
            foreach (var arquivo in lstArquivos)
            {
                Stream arq = new MemoryStream();
                try
                {
                    oracleStorage.DownloadArquivo(caminho, arquivo, arq);
                    if (excluir)
                    {
                        oracleStorage.ExcluirArquivo(Path.Combine(caminho, arquivo));
                    }
                }
                catch { continue; }
                retorno.Add(arquivo, arq);
            }
        }
        return retorno;
    }
    /// <summary>
    /// Writes a byte array to the configured provider. Disco and FTP use the combined path, while
    /// the cloud providers get folder and name separately. An undefined provider writes nothing.
    /// </summary>
    public void EnviarArquivo(byte[] arquivo, string caminho, string nomeArquivo)
    {
        this.ValidarConfiguracoes();
        switch (_tpArmazenamento)
        {
            case TipoArmazenamento.Disco:
                this.EnviarArquivoDisco(arquivo, Path.Combine(caminho, nomeArquivo));
                break;
            case TipoArmazenamento.Ftp:
                this.EnviarArquivoFtp(arquivo, Path.Combine(caminho, nomeArquivo));
                break;
            case TipoArmazenamento.Azure:
                this.EnviarArquivoAzure(arquivo, caminho, nomeArquivo);
                break;
            case TipoArmazenamento.Amazon:
                this.EnviarArquivoAmazon(arquivo, caminho, nomeArquivo);
                break;
            case TipoArmazenamento.Google:
                this.EnviarArquivoGoogle(arquivo, caminho, nomeArquivo);
                break;
            case TipoArmazenamento.Oracle:
                this.EnviarArquivoOracle(arquivo, caminho, nomeArquivo);
                break;
            default:
                break;
        }//fim switch
    }

    /// <summary>
    /// Wraps the bytes in a MemoryStream so the same CopyTo path as the Stream overload is used.
    /// </summary>
    private void EnviarArquivoDisco(byte[] arquivo, string caminhoArquivo)
    {
        using (Stream streamArquivo = new MemoryStream(arquivo))
        {
            // FileMode.Create overwrites an existing file of the same name. The target folder must
            // already exist, or FileStream throws DirectoryNotFoundException.
            using (FileStream fileStream = new FileStream(caminhoArquivo, FileMode.Create))
            {
                streamArquivo.CopyTo(fileStream);
            }//fim using FileStream
        }//fim using Stream
    }

    /// <summary>
    /// Same directory check as GetArquivoFtp before the upload.
    /// </summary>
    private void EnviarArquivoFtp(byte[] arquivo, string caminhoArquivo)
    {
        Ftp ftp = new Ftp(this._enderecoFtp, this._usuarioFtp, this._senhaFtp, this._portaEnderecoFtp.Value, false, null);
        if (!ftp.DiretorioExiste(this._pathEnderecoFtp))
        {
            throw new Exception($"O diretório {this._pathEnderecoFtp} não existe no FTP específicado.");
        }

        // Builds the remote path the same way as GetArquivoFtp, joining the base directory with
        // backslashes.
        ftp.Upload_Ftp(arquivo, $"{this._pathEnderecoFtp}\\{caminhoArquivo}");
    }

    private void EnviarArquivoAzure(byte[] arquivo, string caminho, string nomeArquivo)
    {
        using (var azureStorage = new AzureStorage(this._contaAzure, this._chaveAzure, this._containerAzure))
        {
            azureStorage.UploadArquivoByte(caminho, nomeArquivo, arquivo);
        }
    }

    private void EnviarArquivoAmazon(byte[] arquivo, string caminho, string nomeArquivo)
    {
        using (var amazonStorage = new AmazonStorage(this._acessoAmazon, this._segredoAmazon, this._regiaoAmazon, this._bucketAmazon))
        {
            amazonStorage.UploadArquivo_Byte(caminho, nomeArquivo, arquivo);
        }
    }

    private void EnviarArquivoGoogle(byte[] arquivo, string caminho, string nomeArquivo)
    {
        using (var googleStorage = new GoogleStorage(this._bucketGoogle, this._jsonGoogle))
        {
            googleStorage.UploadArquivo(caminho, nomeArquivo, arquivo);
        }
    }

    private void EnviarArquivoOracle(byte[] arquivo, string caminho, string nomeArquivo)
    {
        using (var oracleStorage = new OracleStorage(this._chaveAcessoOracle, this._segredoChaveAcessoOracle, this._namespaceOracle, this._regiaoOracle, this._bucketOracle))
        {
            oracleStorage.UploadArquivo(caminho, nomeArquivo, arquivo);
        }
    }

    /// <summary>
    /// Stream counterpart of the byte-array overload, with the same dispatch. The stream is read
    /// from its current position and is not rewound first.
    /// </summary>
    public void EnviarArquivo(Stream arquivo, string caminho, string nomeArquivo)
    {
        this.ValidarConfiguracoes();
        switch (_tpArmazenamento)
        {
            case TipoArmazenamento.Disco:
                this.EnviarArquivoDisco(arquivo, Path.Combine(caminho, nomeArquivo));
                break;
            case TipoArmazenamento.Ftp:
                this.EnviarArquivoFtp(arquivo, Path.Combine(caminho, nomeArquivo));
                break;
            case TipoArmazenamento.Azure:
                this.EnviarArquivoAzure(arquivo, caminho, nomeArquivo);
                break;
            case TipoArmazenamento.Amazon:
                this.EnviarArquivoAmazon(arquivo, caminho, nomeArquivo);
                break;
            case TipoArmazenamento.Google:
                this.EnviarArquivoGoogle(arquivo, caminho, nomeArquivo);
                break;
            case TipoArmazenamento.Oracle:
                this.EnviarArquivoOracle(arquivo, caminho, nomeArquivo);
                break;
            default:
                break;
        }//fim switch
    }

    /// <summary>
    /// Copies from the caller's current position. A stream left at its end after being written
    /// produces an empty file. The caller's stream is not disposed here.
    /// </summary>
    private void EnviarArquivoDisco(Stream arquivo, string caminhoArquivo)
    {
        using (FileStream fileStream = new FileStream(caminhoArquivo, FileMode.Create))
        {
            arquivo.CopyTo(fileStream);
        }//fim using FileStream
    }

    /// <summary>
    /// Same as the byte-array FTP upload, passing the stream instead.
    /// </summary>
    private void EnviarArquivoFtp(Stream arquivo, string caminhoArquivo)
    {
        Ftp ftp = new Ftp(this._enderecoFtp, this._usuarioFtp, this._senhaFtp, this._portaEnderecoFtp.Value, false, null);
        if (!ftp.DiretorioExiste(this._pathEnderecoFtp))
        {
            throw new Exception($"O diretório {this._pathEnderecoFtp} não existe no FTP específicado.");
        }

        ftp.Upload_Ftp(arquivo, $"{this._pathEnderecoFtp}\\{caminhoArquivo}");
    }

    private void EnviarArquivoAzure(Stream arquivo, string caminho, string nomeArquivo)
    {
        using (var azureStorage = new AzureStorage(this._contaAzure, this._chaveAzure, this._containerAzure))
        {
            azureStorage.UploadArquivoStream(caminho, nomeArquivo, arquivo);
        }
    }

    private void EnviarArquivoAmazon(Stream arquivo, string caminho, string nomeArquivo)
    {
        using (var amazonStorage = new AmazonStorage(this._acessoAmazon, this._segredoAmazon, this._regiaoAmazon, this._bucketAmazon))
        {
            amazonStorage.UploadArquivo_Stream(caminho, nomeArquivo, arquivo);
        }
    }

    private void EnviarArquivoGoogle(Stream arquivo, string caminho, string nomeArquivo)
    {
        using (var googleStorage = new GoogleStorage(this._bucketGoogle, this._jsonGoogle))
        {
            googleStorage.UploadArquivo(caminho, nomeArquivo, arquivo);
        }
    }

    private void EnviarArquivoOracle(Stream arquivo, string caminho, string nomeArquivo)
    {
        using (var oracleStorage = new OracleStorage(this._chaveAcessoOracle, this._segredoChaveAcessoOracle, this._namespaceOracle, this._regiaoOracle, this._bucketOracle))
        {
            oracleStorage.UploadArquivo(caminho, nomeArquivo, arquivo);
        }
    }

    /// <summary>
    /// Deletes one file from a cloud provider. Disco, FTP and undefined providers fall through
    /// without deleting anything and without an error.
    /// </summary>
    public void ExcluirArquivo(string caminho, string nomeArquivo)
    {
        this.ValidarConfiguracoes();

        // Combined once with the platform separator and passed to the cloud client as a single
        // path. On Windows, "docs" and "a.pdf" become "docs\a.pdf".
        var caminhoArquivo = Path.Combine(caminho, nomeArquivo);

        switch (this._tpArmazenamento)
        {
            case TipoArmazenamento.Azure:
                this.ExcluirArquivoAzure(caminhoArquivo);
                break;
            case TipoArmazenamento.Amazon:
                this.ExcluirArquivoAmazon(caminhoArquivo);
                break;
            case TipoArmazenamento.Google:
                this.ExcluirArquivoGoogle(caminhoArquivo);
                break;
            case TipoArmazenamento.Oracle:
                this.ExcluirArquivoOracle(caminhoArquivo);
                break;
            default:
                break;
        }//fim switch
    }

    private void ExcluirArquivoAzure(string caminhoArquivo)
    {
        using (var azureStorage = new AzureStorage(this._contaAzure, this._chaveAzure, this._containerAzure))
        {
            azureStorage.ExcluirArquivo(caminhoArquivo);
        }
    }

    private void ExcluirArquivoAmazon(string caminhoArquivo)
    {
        using (var amazonStorage = new AmazonStorage(this._acessoAmazon, this._segredoAmazon, this._regiaoAmazon, this._bucketAmazon))
        {
            amazonStorage.ExcluirArquivo(caminhoArquivo);
        }
    }

    private void ExcluirArquivoGoogle(string caminhoArquivo)
    {
        using (var googleStorage = new GoogleStorage(this._bucketGoogle, this._jsonGoogle))
        {
            googleStorage.ExcluirArquivo(caminhoArquivo);
        }
    }

    private void ExcluirArquivoOracle(string caminhoArquivo)
    {
        using (var oracleStorage = new OracleStorage(this._chaveAcessoOracle, this._segredoChaveAcessoOracle, this._namespaceOracle, this._regiaoOracle, this._bucketOracle))
        {
            oracleStorage.ExcluirArquivo(caminhoArquivo);
        }
    }

    /// <summary>
    /// Checks that the configured provider can be reached. Incomplete settings throw in the
    /// validation, not return false. Undefined provider values return false.
    /// </summary>
    public bool TemAcesso()
    {
        this.ValidarConfiguracoes();
        switch (_tpArmazenamento)
        {
            case TipoArmazenamento.Disco:
                return this.TemAcessoDisco();
            case TipoArmazenamento.Ftp:
                return this.TemAcessoFtp();
            case TipoArmazenamento.Azure:
                return this.TemAcessoAzure();
            case TipoArmazenamento.Amazon:
                return this.TemAcessoAmazon();
            case TipoArmazenamento.Google:
                return this.TemAcessoGoogle();
            case TipoArmazenamento.Oracle:
                return this.TemAcessoOracle();
            default:
                return false;
        }

    }

    /// <summary>
    /// Proves write access by saving, checking and deleting a small XML test file in the configured
    /// folder. It returns true only when all three steps succeed, and every failure becomes a
    /// thrown exception.
    /// </summary>
    private bool TemAcessoDisco()
    {
        try
        {
            // The test file name is added with a backslash, so "C:\docs" gives
            // "C:\docs\go_teste_disco.txt".
            string nmArqTst = this._caminhoArquivosDisco + "\\go_teste_disco.txt";

            if (System.IO.Directory.Exists(this._caminhoArquivosDisco) == false)
            {
                throw new GoExceptionOperacional("Caminho dos arquivos em disco não encontrado.");
            }

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

            // nc_doc/Cria a declaração do XML
            System.Xml.XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);

            //nc_doc/Cria o elemento root do xml
            System.Xml.XmlElement root = doc.DocumentElement;
            // DocumentElement is still null here, so the declaration is simply added as the first
            // node. The body element appended next becomes the root.
            doc.InsertBefore(xmldecl, root);

            //nc_doc/Cria os elementos do xml
            System.Xml.XmlElement cn_temp = doc.CreateElement(string.Empty, "body", string.Empty);
            doc.AppendChild(cn_temp);
            // Saving overwrites any earlier test file of the same name.
            doc.Save(nmArqTst);

            if (System.IO.File.Exists(nmArqTst) == false)
            {
                throw new GoExceptionOperacional("Não foi possível gravar arquivos no caminho " + nmArqTst + ".");
            }
            // The file is removed only after the existence check passes. A failure before this
            // line can leave the test file behind.
            System.IO.File.Delete(nmArqTst);
            return true;
        }
        catch (System.Exception ex)
        {
            // Removes the test file name from the message. "...no caminho
            // C:\docs\go_teste_disco.txt." becomes "...no caminho C:\docs\.". The original
            // exception type and stack are replaced by a plain Exception.
            System.Exception e = new System.Exception(ex.Message.Replace("go_teste_disco.txt", ""));
            throw e;
        }
    }

    /// <summary>
    /// Unlike the download and upload helpers, this check gives the Ftp client the address with the
    /// directory already appended.
    /// </summary>
    private bool TemAcessoFtp()
    {
        var path = _enderecoFtp;
        if (!String.IsNullOrEmpty(_pathEnderecoFtp))
        {
            // Adds a slash only when the address lacks one. Both "host/" and "host" with directory
            // "docs" give "host/docs".
            path = _enderecoFtp.EndsWith("/") ? _enderecoFtp + _pathEnderecoFtp : $"{_enderecoFtp}/{_pathEnderecoFtp}";
        }

        Ftp ftp = new Ftp(path, this._usuarioFtp, this._senhaFtp, this._portaEnderecoFtp.Value, false, null);
        return ftp.IsValidConnection();
    }

    /// <summary>
    /// The connection result comes from the Azure client, which is disposed right after. The
    /// Amazon, Google and Oracle checks below work the same way.
    /// </summary>
    private bool TemAcessoAzure()
    {
        using (var azureStorage = new AzureStorage(this._contaAzure, this._chaveAzure, this._containerAzure))
        {
            return azureStorage.IsValidConnection();
        }
    }

    private bool TemAcessoAmazon()
    {
        using (var amazonStorage = new AmazonStorage(this._acessoAmazon, this._segredoAmazon, this._regiaoAmazon, this._bucketAmazon))
        {
            return amazonStorage.IsValidConnection();
        }
    }

    private bool TemAcessoGoogle()
    {
        using (var googleStorage = new GoogleStorage(this._bucketGoogle, this._jsonGoogle))
        {
            return googleStorage.IsValidConnection();
        }
    }

    private bool TemAcessoOracle()
    {
        using (var oracleStorage = new OracleStorage(this._chaveAcessoOracle, this._segredoChaveAcessoOracle, this._namespaceOracle, this._regiaoOracle, this._bucketOracle))
        {
            return oracleStorage.IsValidConnection();
        }
    }

    /// <summary>
    /// Returns a time-limited link to one file from a cloud provider. Disco and FTP throw
    /// NotImplementedException, and an undefined provider returns an empty string.
    /// </summary>
    public string GerarLinkArquivo(string caminhoArquivo, DateTime dataExpira)
    {
        this.ValidarConfiguracoes();
        switch (_tpArmazenamento)
        {
            case TipoArmazenamento.Disco:
                throw new NotImplementedException("Geração de links para arquivos não foi implementada para o armazenamento em disco");
            case TipoArmazenamento.Ftp:
                throw new NotImplementedException("Geração de links para arquivos não foi implementada para o armazenamento FTP");
            case TipoArmazenamento.Azure:
                return this.GerarLinkArquivoAzure(caminhoArquivo, dataExpira);
            case TipoArmazenamento.Amazon:
                return this.GerarLinkArquivoAmazon(caminhoArquivo, dataExpira);
            case TipoArmazenamento.Google:
                return this.GerarLinkArquivoGoogle(caminhoArquivo, dataExpira);
            case TipoArmazenamento.Oracle:
                return this.GerarLinkArquivoOracle(caminhoArquivo, dataExpira);
            default:
                break;
        }//fim switch
        // Reached only for provider values with no case above.
        return String.Empty;
    }

    /// <summary>
    /// Only Azure turns backslashes into forward slashes, so "docs\a.pdf" is sent as "docs/a.pdf".
    /// The other providers receive caminhoArquivo as given.
    /// </summary>
    private string GerarLinkArquivoAzure(string caminhoArquivo, DateTime dataExpira)
    {
        caminhoArquivo = caminhoArquivo.Replace('\\', '/');

        using (var azureStorage = new AzureStorage(this._contaAzure, this._chaveAzure, this._containerAzure))
        {
            return azureStorage.GerarLinkArquivo(caminhoArquivo, dataExpira);
        }
    }

    private string GerarLinkArquivoAmazon(string caminhoArquivo, DateTime dataExpira)
    {
        using (var amazonStorage = new AmazonStorage(this._acessoAmazon, this._segredoAmazon, this._regiaoAmazon, this._bucketAmazon))
        {
            return amazonStorage.GerarLinkArquivo(caminhoArquivo, dataExpira);
        }
    }

    private string GerarLinkArquivoGoogle(string caminhoArquivo, DateTime dataExpira)
    {
        using (var googleStorage = new GoogleStorage(this._bucketGoogle, this._jsonGoogle))
        {
            return googleStorage.GerarLinkArquivo(caminhoArquivo, dataExpira);
        }
    }

    private string GerarLinkArquivoOracle(string caminhoArquivo, DateTime dataExpira)
    {
        using (var oracleStorage = new OracleStorage(this._chaveAcessoOracle, this._segredoChaveAcessoOracle, this._namespaceOracle, this._regiaoOracle, this._bucketOracle))
        {
            return oracleStorage.GerarLinkArquivo(caminhoArquivo, dataExpira);
        }
    }
}
