using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using Tamir.SharpSsh;
using System.Threading.Tasks;

public class Ftp : IDisposable
{
    /// <summary>
    /// Set by Dispose(bool) so that a repeated dispose skips the cleanup; it is public so callers
    /// can check it.
    /// </summary>
    public bool disposed { get; private set; }
    /// <summary>
    /// The instance holds only strings, numbers and flags, not an open connection, so disposing
    /// just clears the stored server, credentials and paths.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.Collect();
    }
    /// <summary>
    /// Guarded by disposed, so repeated calls do nothing. With disposing false only the flag is
    /// set. Configuracao_inicial also calls this when setup fails.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!this.disposed)
        {
            if (disposing)
            {
                _servidor = null;
                _usuario = null;
                _senha = null;
                _EnderecoHttp = null;
                _porta = 0;
                _sFtp = false;
                _Caminho = null;
                _servidor_relative = null;
            }

            disposed = true;
        }
    }

    string _servidor = string.Empty, _usuario = string.Empty, _senha = string.Empty, _EnderecoHttp = string.Empty, _Caminho = string.Empty;
    int _porta;
    bool _sFtp;
    string _servidor_relative = string.Empty;

    /// <summary>
    /// Holds the slash-normalised destination name of the last Upload_Ftp_Relativ call, before any
    /// server prefix is added.
    /// </summary>
    string _ArquivoDestino = string.Empty;

    /// <summary>
    /// Highest upload progress percentage reported by WebClient so far.
    /// </summary>
    int _Percentual = 0;


    #region Metódos publicos

    public Ftp(string servidor, string usuario, string senha, int porta, bool sFtp)
    {
        _servidor = servidor.Trim();
        _usuario = usuario;
        _senha = senha;
        _porta = porta;
        _sFtp = sFtp;
        _EnderecoHttp = string.Empty;
        Configuracao_inicial();
    }

    /// <summary>
    /// Same as above plus an HTTP base address; when that address is not blank, Download(string)
    /// fetches files from it instead of the FTP server.
    /// </summary>
    public Ftp(string servidor, string usuario, string senha, int porta, bool sFtp, string EnderecoHttp)
    {
        _servidor = servidor.Trim();
        _usuario = usuario;
        _senha = senha;
        _porta = porta;
        _sFtp = sFtp;
        _EnderecoHttp = EnderecoHttp;
        Configuracao_inicial();
    }

    /// <summary>
    /// Port 0 means no ":port" is inserted into the URI, and _servidor_relative keeps its empty
    /// initial value.
    /// </summary>
    public Ftp(string servidor, string usuario, string senha, bool sFtp)
    {
        _servidor = servidor.Trim();
        _usuario = usuario;
        _senha = senha;
        _sFtp = sFtp;
        _porta = 0;
        _EnderecoHttp = string.Empty;
        Configuracao_inicial();
    }

    /// <summary>
    /// Normalises the connection settings in place and, for FTP, proves the folder can be listed.
    /// Any failure disposes the instance and rethrows, so the constructor throws and the caller
    /// never receives a half-set object.
    /// </summary>
    void Configuracao_inicial()
    {
        try
        {
            // porta is reused below as an index into the host string, not as a port number.
            int porta = 0;
            string porta_txt = string.Empty;

            // sFTP não utilizará a variável _servidor_relative somente os FTP
            if (_sFtp == false)
            {
                //Validando o prefixo do servidor
                if (_servidor.Substring(0, 6).ToLower() != "ftp://")
                {
                    _servidor = "ftp://" + _servidor;
                }

                //Pegando a porta para ser utilizada em outras propriedades
                if (_porta != 0)
                {
                    porta_txt = _servidor.Substring(6, _servidor.Length - 6);
                    porta = porta_txt.IndexOf('/');
                    if (porta <= 0)
                    {
                        _servidor = "ftp://" + porta_txt + ":" + _porta.ToString() + "/";
                        _servidor_relative = _servidor;
                    }
                    else
                    {
                        _servidor = "ftp://" + porta_txt.Substring(0, porta) + ":" + _porta.ToString() + porta_txt.Substring(porta, porta_txt.Length - porta);
                        _servidor_relative = "ftp://" + porta_txt.Substring(0, porta) + ":" + _porta.ToString() + "/";
                    }
                }

                if (_servidor.Substring(_servidor.Length - 1, 1) != "/")
                {
                    _servidor += "/";
                }
            }
            else
            {
                _servidor = _servidor.Replace("ftp://", "");


                if (_servidor.Substring(_servidor.Length - 1, 1) == "/")
                {
                    _servidor = _servidor.Substring(0, _servidor.Length - 1);
                }

                // Example: "host.com/a/b/" loses its last slash and has its first slash at index
                // 8. _Caminho becomes "/a/b" and _servidor "host.com", and the steps below then
                // turn _Caminho into "a/b/".
                porta = _servidor.IndexOf('/');
                if (porta > 0)
                {
                    _Caminho = _servidor.Substring(porta).Trim();
                    _servidor = _servidor.Replace(_Caminho, "");
                    _Caminho = _Caminho + "/";

                    // Retirando a barra inicial que parece forçar a busca pela raiz
                    if (_Caminho.Substring(0, 1) == "/")
                    {
                        // The relative form, such as "a/b/", is what Upload_sFtp prefixes to file
                        // names and what Cria_Diretorio_sFtp creates level by level.
                        _Caminho = _Caminho.Substring(1);
                    }
                }
                else
                {
                    // No path after the host, so remote names are used as given, with no folder
                    // prefix.
                    this._Caminho = string.Empty;
                }
            }

            if (!string.IsNullOrWhiteSpace(_EnderecoHttp))
            {
                // The trailing slash is removed so the HTTP download can add exactly one "/"
                // before the file name.
                if (_EnderecoHttp.Substring(_EnderecoHttp.Length - 1, 1) == "/")
                {
                    _EnderecoHttp = _EnderecoHttp.Substring(0, _EnderecoHttp.Length - 1);
                }
            }

            // Backslashes become forward slashes for both protocols; in _Caminho, doubled slashes
            // are also collapsed.
            _servidor = _servidor.Replace(@"\", "/");

            _Caminho = _Caminho.Replace(@"\", "/").Replace("//", "/");

            // Conferindo a validade dos parametros informados e validade do diretório
            // (a verificação usa FtpWebRequest: só vale para FTP; o sFTP não tem URI ftp://)
            if (!_sFtp && !DiretorioExiste(null))
            {
                // Raised when listing _servidor fails for any reason, including bad credentials,
                // because DiretorioExiste turns every error into false.
                throw new Exception("Caminho do diretório FTP não encontrado");
            }

        }
        catch (Exception ex)
        {
            // Clears the stored settings, including the password, before the exception leaves the
            // constructor.
            Dispose(true);

            throw ex;
        }
    }


    /// <summary>
    /// Moves the file into an "excluidos" subtree. Every failure is rethrown as a plain Exception
    /// carrying only the message.
    /// </summary>
    public void MoveFile(string ArquivoOrigem, string PastaOrigem)
    {
        try
        {
            if (this._sFtp == true)
            {
                MoveFile_Ftp(ArquivoOrigem, PastaOrigem);
            }
            else
            {
                MoveFile_Ftp(ArquivoOrigem, PastaOrigem);
            }

        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Renames ArquivoOrigem into "excluidos/" + PastaOrigem under _servidor, creating that folder
    /// chain first.
    /// </summary>
    void MoveFile_Ftp(string ArquivoOrigem, string PastaOrigem)
    {
        string uri = _servidor + ArquivoOrigem;

        try
        {
            // Created first because the rename below needs the target folder to exist; MKD errors
            // for folders that already exist are swallowed by Cria_Diretorio_Em_Pasta.
            Cria_Diretorio("excluidos/" + PastaOrigem);

            uri = "/" + uri.Replace(_servidor_relative, "").Replace(PastaOrigem, "excluidos/" + PastaOrigem);

            FtpWebRequest request = (FtpWebRequest)FtpWebRequest.Create(_servidor + ArquivoOrigem);
            request.Method = WebRequestMethods.Ftp.Rename;
            request.Credentials = new NetworkCredential(_usuario, _senha);
            request.RenameTo = uri;
            FtpWebResponse response = (FtpWebResponse)request.GetResponse();
            response.Close();
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
        }
    }

    /// <summary>
    /// Empties a folder by moving every listed entry into "excluidos/&lt;folder&gt;", then removes
    /// the folder itself. PastaOrigem must be non-empty, because the slash check below reads its
    /// last character outside the try.
    /// </summary>
    public void MoveFilesExcluidos(string PastaOrigem)
    {
        string uri = _servidor;

        if (uri.Substring(uri.Length - 1, 1) != "/")
        {
            uri += "/";
        }

        if (PastaOrigem.Substring(PastaOrigem.Length - 1, 1) != "/")
        {
            PastaOrigem += "/";
        }

        try
        {
            // NLST listing; the loop stops at the first empty line or at the end of the stream.
            FtpWebRequest request = (FtpWebRequest)FtpWebRequest.Create(uri + PastaOrigem);
            request.Credentials = new NetworkCredential(_usuario, _senha);
            request.UseBinary = true;
            request.Method = WebRequestMethods.Ftp.ListDirectory;
            FtpWebResponse response = (FtpWebResponse)request.GetResponse();
            StreamReader reader = new StreamReader(response.GetResponseStream());
            string line = reader.ReadLine();
            while (!string.IsNullOrEmpty(line))
            {
                // PastaOrigem now ends in "/", so the name passed on is e.g. "entrada/f.txt" and
                // the folder text replaced inside MoveFile_Ftp is "entrada/".
                MoveFile(PastaOrigem + line, PastaOrigem);
                line = reader.ReadLine();
            }
            response.Close();
            reader.Close();

            // RMD succeeds only on an empty folder, so it must run after every move; a failure
            // here is rethrown like the others.
            FtpWebRequest request_dir_vazio = (FtpWebRequest)FtpWebRequest.Create(uri + PastaOrigem);
            request_dir_vazio.Credentials = new NetworkCredential(_usuario, _senha);
            request_dir_vazio.UseBinary = true;
            request_dir_vazio.Method = WebRequestMethods.Ftp.RemoveDirectory;
            FtpWebResponse response_dir_vazio = (FtpWebResponse)request_dir_vazio.GetResponse();
            response_dir_vazio.Close();
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Moves a file one level down, from PastaOrigem into its subfolder PastaDestino, creating that
    /// subfolder when it is missing.
    /// </summary>
    public void MoveFile(string NomeArquivo, string PastaOrigem, string PastaDestino)
    {
        try
        {
            if (this._sFtp == true)
            {
                MoveFile_Ftp(NomeArquivo, PastaOrigem, PastaDestino);
            }
            else
            {
                MoveFile_Ftp(NomeArquivo, PastaOrigem, PastaDestino);
            }

        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    void MoveFile_Ftp(string NomeArquivo, string PastaOrigem, string PastaDestino)
    {
        string uri = string.Empty;

        try
        {
            // PastaOrigem is treated as one folder name: all backslashes and slashes are dropped,
            // so "entrada/" becomes "entrada" and "a/b" would become "ab". With PastaDestino "ok"
            // this gives "entrada/ok" for the existence check.
            uri = PastaOrigem.Replace(@"\", "").Replace("//", "").Replace("/", "") + "/" + PastaDestino;
            uri = uri.Replace("\\", "/").Replace("//", "/");

            // Conferindo se o diretório de destino existe
            if (DiretorioExiste(uri) == false)
            {
                // Criando diretório
                Cria_Diretorio_Em_Pasta(PastaDestino, PastaOrigem);
            }

            // Montando o caminho de destino a partir do arquivo de origem
            uri = _servidor + PastaOrigem + "/" + NomeArquivo;

            uri = "/" + uri.Replace(_servidor_relative, "").Replace(PastaOrigem, PastaOrigem + "/" + PastaDestino);
            uri = uri.Replace("\\", "/").Replace("//", "/");

            // The source URI uses the same slash-free folder name as the existence check above.
            FtpWebRequest request = (FtpWebRequest)FtpWebRequest.Create(_servidor + PastaOrigem.Replace("/", "") + "/" + NomeArquivo);
            request.Method = WebRequestMethods.Ftp.Rename;
            request.Credentials = new NetworkCredential(_usuario, _senha);
            request.RenameTo = uri;
            FtpWebResponse response = (FtpWebResponse)request.GetResponse();
            response.Close();
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
        }
    }

    /// <summary>
    /// Dispatches on the protocol chosen at construction; FTP uploads go through Upload_Ftp_Relativ
    /// with no extra folder.
    /// </summary>
    public void Upload(string path_arquivo_origem, string nome_arquivo_destino)
    {
        try
        {
            if (_sFtp == true)
            {
                Upload_sFtp(path_arquivo_origem, nome_arquivo_destino);
            }
            else
            {
                Upload_Ftp(path_arquivo_origem, nome_arquivo_destino);
            }
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    void Upload_sFtp(string path_arquivo_origem, string nome_arquivo_destino)
    {
        try
        {
            // Sftp receives the bare host that Configuracao_inicial left in _servidor.
            Sftp sFtp = new Sftp(this._servidor, this._usuario, this._senha);

            if (_porta != 0)
            {
                sFtp.Connect(_porta);
            }

            // Certificando que o diretório existe
            this.Cria_Diretorio_sFtp(_Caminho);

            // The target is the constructor's folder plus the given name, e.g. "a/b/" + "x.txt".
            sFtp.Put(path_arquivo_origem, _Caminho + nome_arquivo_destino);
            sFtp.Close();
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Uploads a local file with WebClient's asynchronous call but blocks until it ends, so the
    /// method returns only after the transfer has finished or failed.
    /// </summary>
    public void Upload_Ftp_Relativ(string path_arquivo_origem, string nome_arquivo_destino, string nome_pasta)
    {
        try
        {
            nome_arquivo_destino = nome_arquivo_destino.Replace(@"\", "/");
            _ArquivoDestino = nome_arquivo_destino;
            if (nome_arquivo_destino.Contains("/"))
            {
                // Example: "a\b\c.txt" becomes "a/b/c.txt", and the folders "a" and then "a/b" are
                // created under _servidor, not under nome_pasta.
                string diretorio = nome_arquivo_destino.Substring(0, nome_arquivo_destino.LastIndexOf("/"));
                //Cria o diretório, caso não exista
                Cria_Diretorio(diretorio);
            }

            var request = new WebClient
            {
                Credentials = new NetworkCredential(_usuario, _senha)
            };

            // A name that already contains the server and folder prefix is used unchanged;
            // otherwise it becomes _servidor + nome_pasta + name.
            if (!nome_arquivo_destino.Contains(_servidor + nome_pasta))
            {
                nome_arquivo_destino = _servidor + nome_pasta + nome_arquivo_destino;
            }

            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

            request.UploadProgressChanged += new UploadProgressChangedEventHandler(UploadProgressChangedHandler);


            // The lambda captures tcs so the completion event can release the Wait below.
            request.UploadFileCompleted += (sender, args) => UploadCompletedHandler(path_arquivo_origem, tcs, args);

            request.UploadFileAsync(new Uri(nome_arquivo_destino), path_arquivo_origem);

            // Wait throws AggregateException when the task faulted or was cancelled; the catch
            // keeps only its message.
            tcs.Task.Wait();
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Maps the upload's outcome onto the task: cancelled, failed with the WebClient error, or
    /// succeeded. Cancellation is checked first and returns early.
    /// </summary>
    private void UploadCompletedHandler(string fileName, TaskCompletionSource<bool> tcs, UploadFileCompletedEventArgs e)
    {
        if (e.Cancelled)
        {
            tcs.TrySetCanceled();
            return;
        }
        if (e.Error != null)
        {
            tcs.TrySetException(e.Error);
        }
        else
        {
            tcs.TrySetResult(true);
        }
    }

    /// <summary>
    /// Keeps the highest percentage seen, so progress events arriving out of order never move
    /// _Percentual back.
    /// </summary>
    private void UploadProgressChangedHandler(object sender, UploadProgressChangedEventArgs e)
    {
        if (_Percentual < e.ProgressPercentage)
        {
            _Percentual = e.ProgressPercentage;
        }
    }

    /// <summary>
    /// An empty nome_pasta means the name is placed directly under _servidor.
    /// </summary>
    void Upload_Ftp(string path_arquivo_origem, string nome_arquivo_destino)
    {
        Upload_Ftp_Relativ(path_arquivo_origem, nome_arquivo_destino, string.Empty);
    }

    /// <summary>
    /// In-memory, synchronous variant: creates the folders named in the path, prefixes _servidor
    /// unless it is already present, and sends the bytes with UploadData.
    /// </summary>
    public void Upload_Ftp(byte[] arquivo_origem, string nome_arquivo_destino)
    {
        try
        {
            nome_arquivo_destino = nome_arquivo_destino.Replace(@"\", "/");

            if (nome_arquivo_destino.Contains("/"))
            {
                string diretorio = nome_arquivo_destino.Substring(0, nome_arquivo_destino.LastIndexOf("/"));
                //Cria o diretório, caso não exista
                Cria_Diretorio(diretorio);
            }

            var request = new WebClient
            {
                Credentials = new NetworkCredential(_usuario, _senha)
            };

            // Contains, not StartsWith, decides whether the name is already a full URI.
            if (!nome_arquivo_destino.Contains(_servidor))
            {
                nome_arquivo_destino = _servidor + nome_arquivo_destino;
            }

            request.UploadData(nome_arquivo_destino, arquivo_origem);

            request.Dispose();
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Streams the source into an upload opened with OpenWrite. No folders are created, so the
    /// target folder must already exist.
    /// </summary>
    public void Upload_Ftp(Stream streamOrigem, string nomeArquivo)
    {
        using (WebClient client = new WebClient())
        {
            client.Credentials = new NetworkCredential(_usuario, _senha);

            var final_server = nomeArquivo;
            if (!final_server.Contains(_servidor))
            {
                final_server = _servidor + final_server;
            }

            // The transfer is finished when destinationStream is disposed at the end of this using
            // block.
            using (Stream destinationStream = client.OpenWrite(final_server))
            {
                // The source is rewound first, so it must be seekable; copying starts from byte 0
                // whatever the caller had already read.
                streamOrigem.Position = 0;
                streamOrigem.CopyTo(destinationStream);
            }
        }
    }

    /// <summary>
    /// Dispatches by protocol; both helpers ignore a blank name.
    /// </summary>
    public void Delete(string arquivo_exclusao)
    {
        try
        {
            if (this._sFtp == true)
            {
                Delete_sFtp(arquivo_exclusao);
            }
            else
            {
                Delete_Ftp(arquivo_exclusao);
            }
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Deletes one file, then walks up its folders, removing each one that is now empty.
    /// </summary>
    void Delete_Ftp(string arquivo_exclusao)
    {
        if (string.IsNullOrWhiteSpace(arquivo_exclusao))
        {
            return;
        }

        try
        {
            var final_server = arquivo_exclusao;

            final_server = final_server.Replace(@"\", "/").Replace("//", "/");
            if (!final_server.Contains(_servidor))
            {
                final_server = _servidor + final_server;
            }


            FtpWebRequest request = (FtpWebRequest)FtpWebRequest.Create(final_server);
            request.Credentials = new NetworkCredential(_usuario, _senha);
            request.Method = WebRequestMethods.Ftp.DeleteFile;
            FtpWebResponse response = (FtpWebResponse)request.GetResponse();
            response.Close();

            if (final_server != _servidor)
            {
                // Excluindo os diretórios que ficaram vazios
                List<string> verificados = new List<string>();
                string item = final_server.Replace(_servidor, "");
                int ultima_barra = item.LastIndexOf('/');
                item = ultima_barra >= 0 ? item.Substring(0, ultima_barra) : string.Empty;

                string[] pastas = item.Split('/').Where(w => !string.IsNullOrWhiteSpace(w)).ToArray();
                for (int i = 0; i < pastas.Length; i++)
                {
                    if (!verificados.Contains(item) && item != _servidor)
                    {
                        verificados.Add(item);

                        // The walk stops at the first folder that is not removed (not empty, or an
                        // error occurred), or once item has no parent left to try.
                        if (this.Excluir_Diretorio(item, true) == false || !item.Contains("/") || item.LastIndexOf('/') <= 0)
                        {
                            break;
                        }

                        item = item.Substring(0, item.LastIndexOf('/'));
                    }
                }
            }
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Deletes one file over SSH with a shell rm in the constructor's folder. A blank name and the
    /// literal "*" are both ignored.
    /// </summary>
    void Delete_sFtp(string arquivo_exclusao)
    {
        if (string.IsNullOrWhiteSpace(arquivo_exclusao))
        {
            return;
        }

        if (arquivo_exclusao == "*")
        {
            return;
        }

        try
        {
            // SshExec gets the host and user; the password is set only when one is stored, and no
            // port is passed.
            SshExec sFtp = new SshExec(this._servidor, this._usuario);

            if (_senha != null)
            {
                sFtp.Password = this._senha;
            }

            sFtp.Connect();

            // "--" ends rm's option parsing, so a name starting with "-" is taken as a file, and
            // Aspas_Shell keeps the whole path as one shell word.
            sFtp.RunCommand("rm -- " + Aspas_Shell(this._Caminho + arquivo_exclusao));
            sFtp.Close();
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Wraps the value in single quotes for a POSIX shell, turning each ' into '\'' (close, escaped
    /// quote, reopen). Example: o'k becomes 'o'\''k'; null gives ''.
    /// </summary>
    static string Aspas_Shell(string valor)
    {
        return "'" + (valor ?? string.Empty).Replace("'", "'\\''") + "'";
    }

    /// <summary>
    /// Uses the HTTP address when one was set at construction, otherwise FTP. The suffix added to
    /// the message tells which path failed.
    /// </summary>
    public byte[] Download(string nome_arquivo)
    {
        try
        {

            if (!string.IsNullOrWhiteSpace(_EnderecoHttp))
            {
                return Download_Http(nome_arquivo);
            }
            else
            {
                return Download_Ftp(nome_arquivo);
            }

        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message + "(WebClient)");
        }
    }

    protected byte[] Download_Ftp(string nome_arquivo)
    {
        byte[] envio;
        try
        {
            WebClient request = new WebClient();
            NetworkCredential credentials = new NetworkCredential(_usuario, _senha);
            request.Credentials = credentials;

            var final_server = (_servidor.LastIndexOf("/") == (_servidor.Length - 1)) ? (_servidor + nome_arquivo.Trim()) : (_servidor + "/" + nome_arquivo.Trim());
            final_server = final_server.Replace(@"\", "/");

            envio = request.DownloadData(new Uri(final_server));

            return envio;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message + "(WebClient - FTP)");
        }
        finally
        {
        }
    }

    /// <summary>
    /// Downloads the whole file into memory, copies it into the caller's stream and rewinds that
    /// stream to 0, so the stream must be writable and seekable. It is not closed here.
    /// </summary>
    public void Download(string nome_arquivo, Stream stream)
    {

        using (WebClient request = new WebClient()
        {
            Credentials = new NetworkCredential(_usuario, _senha)
        })
        {
            var final_server = (_servidor.LastIndexOf("/") == (_servidor.Length - 1)) ? (_servidor + nome_arquivo.Trim()) : (_servidor + "/" + nome_arquivo.Trim());
            final_server = final_server.Replace(@"\", "/");

            using (var receiveStream = new MemoryStream(request.DownloadData(final_server)))
            {
                receiveStream.Position = 0;
                receiveStream.CopyTo(stream);
                stream.Position = 0;
            }
        }
    }

    protected byte[] Download_Http(string nome_arquivo)
    {
        WebClient requisicao = null;
        string EnderecoFinal = string.Empty;

        try
        {
            requisicao = new WebClient();

            EnderecoFinal = (_EnderecoHttp.LastIndexOf("/") == (_EnderecoHttp.Length - 1)) ? (_EnderecoHttp + nome_arquivo.Trim()) : (_EnderecoHttp + "/" + nome_arquivo.Trim());
            EnderecoFinal = EnderecoFinal.Replace(@"\", "/");

            return requisicao.DownloadData(new Uri(EnderecoFinal));
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message + "(WebClient - HTTP)");
        }
        finally
        {
            // The WebClient is disposed on both success and failure.
            if (requisicao != null)
            {
                requisicao.Dispose();
            }
            requisicao = null;
        }
    }

    /// <summary>
    /// Builds the URI the same way as Download_Ftp and sends a binary RETR request.
    /// </summary>
    public Stream Download(string nome_arquivo, string passivo)
    {
        string uri = string.Empty;
        try
        {
            FtpWebRequest request = (FtpWebRequest)FtpWebRequest.Create(new Uri((_servidor.LastIndexOf("/") == (_servidor.Length - 1)) ? (_servidor + nome_arquivo.Trim()) : (_servidor + "/" + nome_arquivo.Trim())));




            // "0" selects active mode; any other value, including null, selects passive mode.
            if (passivo == "0")
            {
                request.UsePassive = false;
            }
            else
            {
                request.UsePassive = true;
            }
            request.Credentials = new NetworkCredential(_usuario, _senha);
            request.KeepAlive = true;
            request.UseBinary = true;
            request.Method = WebRequestMethods.Ftp.DownloadFile;
            FtpWebResponse response = (FtpWebResponse)request.GetResponse();
            StreamReader StreamReader = new StreamReader(response.GetResponseStream());
            response.Close();

            return StreamReader.BaseStream;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Renames one file with RNFR/RNTO; a blank path or blank new name does nothing. The path gets
    /// the same normalisation and _servidor prefix as in Delete_Ftp, while novoNome is sent as
    /// given.
    /// </summary>
    public void Renomear_Arq(string caminho, string novoNome)
    {
        if (string.IsNullOrWhiteSpace(caminho))
        {
            return;
        }

        if (string.IsNullOrWhiteSpace(novoNome))
        {
            return;
        }

        try
        {
            var final_server = caminho;

            final_server = final_server.Replace(@"\", "/").Replace("//", "/");
            if (!final_server.Contains(_servidor))
            {
                final_server = _servidor + final_server;
            }


            FtpWebRequest request = (FtpWebRequest)FtpWebRequest.Create(final_server);
            request.Credentials = new NetworkCredential(_usuario, _senha);
            request.Method = WebRequestMethods.Ftp.Rename;
            request.RenameTo = novoNome;
            FtpWebResponse response = (FtpWebResponse)request.GetResponse();
            response.Close();
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Creates every level of a relative path directly under _servidor.
    /// </summary>
    public void Cria_Diretorio(string nome_pasta)
    {
        //Caso não exista, cria o diretório
        Cria_Diretorio_Em_Pasta(nome_pasta, string.Empty);
    }

    public void Cria_Diretorio_Em_Pasta(string nome_pasta, string pasta_filha)
    {
        string uri = _servidor + pasta_filha;

        if (uri.Substring(uri.Length - 1, 1) != "/")
        {
            uri += "/";
        }

        foreach (string pasta in nome_pasta.Split('/'))
        {
            if (!uri.EndsWith("/"))
            {
                uri += "/";
            }

            uri += pasta;

            try
            {
                if (!string.IsNullOrWhiteSpace(pasta))
                {
                    FtpWebRequest request = (FtpWebRequest)FtpWebRequest.Create(uri);
                    request.Credentials = new NetworkCredential(_usuario, _senha);
                    request.UseBinary = true;
                    request.Method = WebRequestMethods.Ftp.MakeDirectory;
                    FtpWebResponse response = (FtpWebResponse)request.GetResponse();
                    response.GetResponseStream().Close();
                    response.Close();
                }
            }
            catch (Exception)
            {
                //Considerando que mesmo ocorrendo o erro o diretório foi criado, ou ocorreu algum erro ao relizar a criação
            }
        }
    }

    /// <summary>
    /// Creates each level of a remote path over SSH with mkdir, opening one connection per level.
    /// Example: "a/b/" runs mkdir on 'a/' and then 'a/b/'; the empty piece after the last slash is
    /// skipped, and errors such as an existing folder are ignored.
    /// </summary>
    public void Cria_Diretorio_sFtp(string nome_pasta)
    {
        string caminho_acumulado = string.Empty;

        foreach (string pasta in nome_pasta.Split('/'))
        {
            caminho_acumulado = caminho_acumulado + pasta + "/";

            try
            {
                if (!string.IsNullOrWhiteSpace(pasta))
                {
                    SshExec exec = new SshExec(this._servidor, this._usuario);

                    if (_senha != null)
                    {
                        exec.Password = this._senha;
                    }

                    exec.Connect();

                    string resultTry = exec.RunCommand("mkdir -- " + Aspas_Shell(caminho_acumulado));
                    exec.Close();
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Deletes the folder's files and then the folder, dropping the bool result. Only argument
    /// errors thrown before the inner method's try reach this catch.
    /// </summary>
    public void Excluir_Diretorio(string nome_pasta)
    {
        try
        {
            this.Excluir_Diretorio(nome_pasta, false);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Returns true only when RMD answers FileActionOK. With somenteVazio, the first listed entry
    /// marks the folder as non-empty and nothing is deleted; otherwise every listed entry is
    /// deleted as a file first. Network errors, including an entry that cannot be deleted as a
    /// file, end in false.
    /// </summary>
    public bool Excluir_Diretorio(string nome_pasta, bool somenteVazio)
    {
        string uri = _servidor;

        bool diretorioVazio = true, result = false;

        if (uri.Substring(uri.Length - 1, 1) != "/")
        {
            uri += "/";
        }

        if (nome_pasta.Substring(nome_pasta.Length - 1, 1) != "/")
        {
            nome_pasta += "/";
        }

        if (string.IsNullOrWhiteSpace(nome_pasta))
        {
            return result;
        }

        try
        {
            //Lista os arquivos do diretório
            FtpWebRequest listar_diretorio_request = (FtpWebRequest)FtpWebRequest.Create(uri + nome_pasta);
            listar_diretorio_request.Credentials = new NetworkCredential(_usuario, _senha);
            listar_diretorio_request.UseBinary = true;
            listar_diretorio_request.Method = WebRequestMethods.Ftp.ListDirectory;
            FtpWebResponse listar_diretorio_response = (FtpWebResponse)listar_diretorio_request.GetResponse();
            StreamReader listar_diretorio_reader = new StreamReader(listar_diretorio_response.GetResponseStream());
            string arquivo_nome = string.Empty;

            while (!string.IsNullOrEmpty(arquivo_nome = listar_diretorio_reader.ReadLine()))
            {
                // Any entry counts, so with somenteVazio a folder that holds only subfolders is
                // also kept.
                diretorioVazio = false;

                if (somenteVazio == true)
                {
                    break;
                }

                //Exclui os arquivos encontrados
                FtpWebRequest delete_request = (FtpWebRequest)FtpWebRequest.Create(uri + nome_pasta + arquivo_nome);
                delete_request.Credentials = new NetworkCredential(_usuario, _senha);
                delete_request.Method = WebRequestMethods.Ftp.DeleteFile;
                FtpWebResponse delete_response = (FtpWebResponse)delete_request.GetResponse();
                delete_response.Close();
            }

            listar_diretorio_response.Close();
            listar_diretorio_reader.Close();

            // Excluíndo Diretório
            if (diretorioVazio == true)
            {
                FtpWebRequest request = (FtpWebRequest)FtpWebRequest.Create(uri + nome_pasta);
                request.Credentials = new NetworkCredential(_usuario, _senha);
                request.UseBinary = true;
                request.Method = WebRequestMethods.Ftp.RemoveDirectory;
                FtpWebResponse response = (FtpWebResponse)request.GetResponse();
                response.Close();

                result = (response.StatusCode == FtpStatusCode.FileActionOK);
            }
        }
        catch (Exception)
        {
        }

        return result;
    }

    /// <summary>
    /// Writes a short test file to the root of _servidor, then checks that it appears in the
    /// listing of url, a path under _servidor. stateInfo changes after the upload so the error
    /// message says which step failed.
    /// </summary>
    public bool TestarConexaoFtp(string url)
    {
        string stateInfo = "Falha na conexão com o servidor FTP: ";

        FtpWebRequest request;

        try
        {
            request = (FtpWebRequest)FtpWebRequest.Create(new Uri(string.Concat(this._servidor, "arquivo_teste_telmerix.txt")));
            request.Credentials = new NetworkCredential(this._usuario, this._senha);
            request.KeepAlive = false;
            request.Method = WebRequestMethods.Ftp.UploadFile;
            request.UseBinary = true;
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes("Arquivo criado para teste de conexção com o servidor ftp");
            request.ContentLength = (long)bytes.Length;
            // The text is shorter than 2048 bytes, so the loop below writes it in a single chunk.
            int length = 2048;
            byte[] buffer = new byte[length];
            Stream stream = new MemoryStream(bytes);

            Stream requestStream = request.GetRequestStream();
            int resultTry = stream.Read(buffer, 0, length);

            while (resultTry != 0)
            {
                requestStream.Write(buffer, 0, resultTry);
                resultTry = stream.Read(buffer, 0, length);
            }

            requestStream.Close();
            stream.Close();

            stateInfo = "Falha na conexão com a URL: ";
            // Exceptions from ItemExiste land in the catch too, prefixed with the URL message.
            return ItemExiste(url, "arquivo_teste_telmerix.txt");
        }
        catch (Exception ex)
        {
            throw new Exception(stateInfo + ex.Message);
        }
        finally
        {
            request = null;
        }
    }

    /// <summary>
    /// True when _servidor can be listed; any exception, including bad credentials, gives false.
    /// </summary>
    public bool IsValidConnection()
    {
        try
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(this._servidor);
            request.Credentials = new NetworkCredential(this._usuario, this._senha);
            request.Method = WebRequestMethods.Ftp.ListDirectory;

            FtpWebResponse response = (FtpWebResponse)request.GetResponse();

            response.Close();

            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Looks up an entry in a DOS-style detail listing of caminho, where folders are marked
    /// "&lt;DIR&gt;". It returns null when no line mentions pasta_arquivo, the raw line for a
    /// folder, or otherwise the entry's date and time compacted into a string. Along the way it may
    /// delete the oldest "_BKPINCRE_Old_" backup.
    /// </summary>
    public string Exist_Directory_File(string caminho, string pasta_arquivo, int qtdArquivos)
    {
        try
        {
            var uri = caminho ?? "";
            uri = uri.Replace(@"\", "/").Replace("//", "/");
            if (!uri.Contains(_servidor))
            {
                uri = _servidor + uri;
            }

            var request = (FtpWebRequest)WebRequest.Create(uri);
            request.Credentials = new NetworkCredential(_usuario, _senha);
            request.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
            var response = (FtpWebResponse)request.GetResponse();

            var responseStream = response.GetResponseStream();
            
            var result = new StreamReader(responseStream).ReadToEnd();

            response.Close();
            responseStream.Close();

            // Takes the first line containing the name anywhere, so "rel" also matches
            // "rel_BKPINCRE_Old_..."; lines are split on CRLF only.
            var res1 = result.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Where(i => i.ToString().Contains(pasta_arquivo)).FirstOrDefault();

            if (string.IsNullOrEmpty(res1))
            {
                return null;
            }
            else if (res1.Contains("<DIR>"))
            {
                return res1;
            }

            if (pasta_arquivo.LastIndexOf(".") != -1)
            {
                pasta_arquivo = pasta_arquivo.Substring(0, pasta_arquivo.LastIndexOf("."));
            }
            // For a line like "03-15-24  10:30AM  123 rel.txt", the first 15 characters "03-15-24
            // 10:30" become "03152410.30" and then "0315202410.30"; the inserted "20" widens the
            // two-digit year.
            if (res1.Length != pasta_arquivo.Length)
            {
                res1 = res1.Substring(0, 15).Replace("-", "").Replace(":", ".").Replace(" ", "");
                res1 = res1.Insert(4, "20");
            }

            // Backup copies are lines containing the base name plus "_BKPINCRE_Old_"; one is
            // removed only when their count equals qtdArquivos exactly.
            var resultOld = result.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Where(a => a.Contains(pasta_arquivo + "_BKPINCRE_Old_"));
            if (resultOld.Count() == qtdArquivos)
            {
                // The oldest is the line whose leading 15 date characters sort first as text. Its
                // file name is taken from where pasta_arquivo starts in that line and joined to
                // caminho.
                string arqExcluir = resultOld.OrderBy(i => i.Substring(0, 15).Replace("-", "/")).First();
                string nomeArquivoAntigo = System.IO.Path.Combine(caminho, arqExcluir.Substring(arqExcluir.IndexOf(pasta_arquivo)));
                // Delete_Ftp may also remove folders that this deletion leaves empty.
                Delete_Ftp(nomeArquivoAntigo);
            }            

            return res1;
        }
        catch (WebException ex)
        {
            // Only WebException is rewrapped; other exceptions, such as Substring on a short
            // listing line, propagate unchanged.
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Before a new copy is written, renames an existing PastaOrigem/nome_arquivo to a versioned
    /// name built from insereMeioNome and the file's server timestamp, and trims older versions
    /// down to manterArquivosQtde. It walks the folder path through detail listings and collects an
    /// MDTM timestamp for every file there.
    /// </summary>
    public bool VerificaExisteRenomeia(string PastaOrigem, string nome_arquivo, string insereMeioNome, int manterArquivosQtde)
    {
        FtpWebResponse response = null;
        Stream responseStream = null;
        
        try
        {
            var request = (FtpWebRequest)WebRequest.Create(_servidor);
            request.Credentials = new NetworkCredential(_usuario, _senha);
            request.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
            response = (FtpWebResponse)request.GetResponse();

            responseStream = response.GetResponseStream();

            var result = new StreamReader(responseStream).ReadToEnd();

            // Returns false with no changes when the root listing is blank or insereMeioNome is
            // empty.
            if (response != null && !string.IsNullOrWhiteSpace(result) && !string.IsNullOrEmpty(insereMeioNome))
            {
                // Lógica usada para verificar se o ultimo diretorio existe
                if (!string.IsNullOrWhiteSpace(PastaOrigem))
                {
                    var arrayDir = PastaOrigem.Replace("\\", "/").Split('/');
                    var hasError = false;
                    var dirAtual = string.Empty;
                    foreach (var item in arrayDir)
                    {
                        // Each segment must appear on a "<DIR>" line of the current listing. That
                        // folder is then listed and its text replaces result, so after the loop
                        // result describes PastaOrigem.
                        var itens = result.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Where(i => i.ToString().Contains(item) && i.ToString().Contains("<DIR>"));
                        if (itens.Count() > 0)
                        {
                            if (string.IsNullOrWhiteSpace(dirAtual))
                            {
                                dirAtual = item;
                            }
                            else
                            {
                                dirAtual = dirAtual + "/" + item;
                            }

                            try
                            {
                                var finalServer = _servidor + (_servidor.EndsWith("/") ? "" : "/") + dirAtual;
                                var request2 = (FtpWebRequest)WebRequest.Create(finalServer);
                                request2.Credentials = new NetworkCredential(_usuario, _senha);
                                request2.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
                                response = (FtpWebResponse)request2.GetResponse();

                                responseStream = response.GetResponseStream();
                                result = new StreamReader(responseStream).ReadToEnd();
                            }
                            catch
                            {
                                hasError = true;
                                break;
                            }
                        }
                        else
                        {
                            hasError = true;
                            break;
                        }
                    }

                    if (hasError)
                    {
                        // A missing or unreadable folder ends the call with true and no rename.
                        return true;
                    }
                }

                Dictionary<string, DateTime> nomeArqVersao = new Dictionary<string, DateTime>();
                foreach (var item in result.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (!item.Contains("<DIR>"))
                    {
                        // Takes the last space-separated field as the name: spaces become "|", the
                        // text is reversed, cut at the first "|" and reversed back. Example:
                        // "03-15-24  10:30AM  123 rel.txt" gives "rel.txt".
                        var strData = item.Replace(" ", "|");
                        if (strData.Length > 0)
                            strData = new string(strData.Reverse().ToArray());
                        if (strData.Contains("|"))
                            strData = strData.Substring(0, strData.IndexOf("|"));
                        if (strData.Length > 0)
                            strData = new string(strData.Reverse().ToArray());
                        strData = strData.Replace("|", "");
                        var finalServer = _servidor + PastaOrigem.Replace("\\", "/");
                        finalServer = finalServer + (!string.IsNullOrWhiteSpace(finalServer) && finalServer.Replace("\\", "/").EndsWith("/") == true ? "" : "/") + strData;
                        var request1 = (FtpWebRequest)WebRequest.Create(finalServer);
                        request1.Credentials = new NetworkCredential(_usuario, _senha);
                        // Sends one MDTM request per file; the server's LastModified becomes that
                        // file's version stamp.
                        request1.Method = WebRequestMethods.Ftp.GetDateTimestamp;

                        response = (FtpWebResponse)request1.GetResponse();
                        var dataArquivo = response.LastModified;

                        // Keys are "PastaOrigem/name", or just the name when PastaOrigem is blank,
                        // matching caminhoArquivo below.
                        var dirArquivo = (!string.IsNullOrWhiteSpace(PastaOrigem) ? PastaOrigem + "/" : "") + strData;
                        nomeArqVersao.Add(dirArquivo, dataArquivo);
                    }
                }

                //Lógica para versionar arquivo que não faz parte de query inicial
                var caminhoArquivo = (!string.IsNullOrWhiteSpace(PastaOrigem) ? PastaOrigem + "/" : "") + nome_arquivo;
                // Only an existing file is versioned; otherwise the method returns true with
                // nothing changed.
                if (nomeArqVersao.ContainsKey(caminhoArquivo))
                {
                    string sExt = nome_arquivo.Contains(".") ? nome_arquivo.Substring(nome_arquivo.LastIndexOf(".")) : string.Empty;
                    string newNomeArq = nome_arquivo.Substring(0, nome_arquivo.Length - sExt.Length);
                    // The stamp is LastModified in the current culture's default format, with
                    // spaces and "/" removed and ":" turned into ".". Example with a day-first
                    // culture: "15/03/2024 10:30:00" becomes "1503202410.30.00", so "rel.txt" with
                    // "_v" becomes "rel_v1503202410.30.00.txt".
                    string novaVersao = (nomeArqVersao.Count(w => w.Key == caminhoArquivo) > 0 ? nomeArqVersao.Where(w => w.Key == caminhoArquivo).Select(s => s.Value).FirstOrDefault().ToString().Replace(" ", "").Replace("/", "").Replace(":", ".") : "");

                    newNomeArq = newNomeArq + insereMeioNome + novaVersao + sExt;
                    // A negative count skips the cleanup of old versions.
                    if (manterArquivosQtde >= 0)
                    {
                        // Exclui os arquivos versionados mais antigos, mantendo somente a quantidade informada
                        var arqVersaoAntiga = nomeArqVersao.Where(w => w.Key.Contains(nome_arquivo.Substring(0, nome_arquivo.Length - sExt.Length) + insereMeioNome));
                        if (arqVersaoAntiga != null && arqVersaoAntiga.Count() >= manterArquivosQtde)
                        {
                            // The loop below deletes while the counter is not negative, i.e. count
                            // minus keep plus one files, leaving room for the version about to be
                            // created. Example: three versions with keep 2 give 1, so two are
                            // deleted, and after the rename two remain.
                            int qtdAntigos = (arqVersaoAntiga.Count() - manterArquivosQtde);
                            if (qtdAntigos >= 0)
                            {
                                foreach (var arq in arqVersaoAntiga.OrderBy(o => o.Key))
                                {
                                    if (qtdAntigos < 0)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        // Delete receives the dictionary key, a path relative to
                                        // _servidor, and dispatches by protocol.
                                        Delete(arq.Key);
                                        qtdAntigos--;
                                    }
                                }
                            }
                        }
                    }

                    //Renomeia o arquivo que estava no FTP para uma versão
                    Renomear_Arq(System.IO.Path.Combine(PastaOrigem, nome_arquivo), newNomeArq);
                }

                // True also covers "nothing to version", so this value does not tell the caller
                // whether a rename happened.
                return true;
            }
            return false;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            if (response != null)
                response.Close();
            if (responseStream != null)
                responseStream.Close();
            response = null;
            responseStream = null;

        }
    }

    /// <summary>
    /// Case-insensitive exact match of nomeItem against every name line in the listing of _servidor
    /// + caminhoItem. Unlike DiretorioExiste, network errors propagate to the caller.
    /// </summary>
    public bool ItemExiste(string caminhoItem, string nomeItem)
    {
        var request = (FtpWebRequest)WebRequest.Create(_servidor + caminhoItem);
        request.Credentials = new NetworkCredential(_usuario, _senha);
        request.Method = WebRequestMethods.Ftp.ListDirectory;
        FtpWebResponse response = (FtpWebResponse)request.GetResponse();
        bool exist = false;

        using (StreamReader sr = new StreamReader(response.GetResponseStream()))
        {
            while (!sr.EndOfStream)
            {
                if (sr.ReadLine().ToLower() == nomeItem.ToLower())
                {
                    exist = true;
                }
            }
        }
        response.Close();
        return exist;
    }

    /// <summary>
    /// Any failure, whether a missing folder, bad credentials or no connection, becomes false. A
    /// null or empty argument checks _servidor itself, as the constructor does.
    /// </summary>
    public bool DiretorioExiste(string diretorio)
    {
        try
        {
            var uri = diretorio ?? "";
            // Slashes are cleaned before the prefix test, so a relative "entrada//ok" becomes
            // "entrada/ok".
            uri = uri.Replace("\\", "/").Replace("//", "/");
            if (!uri.Contains(_servidor))
            {
                uri = _servidor + uri;
            }

            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri);
            request.Credentials = new NetworkCredential(_usuario, _senha);
            request.Method = WebRequestMethods.Ftp.ListDirectory;
            FtpWebResponse response = (FtpWebResponse)request.GetResponse();
            response.Close();

            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Returns the names of files, taken as lines without "&lt;DIR&gt;" that contain a dot, from a
    /// detail listing, or null on any error.
    /// </summary>
    public string[] ListaNomeArquivos(string nome_pasta)
    {
        List<string> diretorio = new List<string>();

        string uri = _servidor;

        if (uri.Substring(uri.Length - 1, 1) != "/")
        {
            uri += "/";
        }

        if (nome_pasta.Substring(nome_pasta.Length - 1, 1) != "/")
        {
            nome_pasta += "/";
        }

        if (string.IsNullOrWhiteSpace(nome_pasta))
        {
            return null;
        }

        try
        {
            //Lista os arquivos do diretório
            FtpWebRequest listar_diretorio_request = (FtpWebRequest)FtpWebRequest.Create(uri + nome_pasta);
            listar_diretorio_request.Credentials = new NetworkCredential(_usuario, _senha);
            listar_diretorio_request.UseBinary = true;
            listar_diretorio_request.UsePassive = true;
            listar_diretorio_request.KeepAlive = true;
            listar_diretorio_request.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
            FtpWebResponse listar_diretorio_response = (FtpWebResponse)listar_diretorio_request.GetResponse();

            using (StreamReader listar_diretorio_reader = new StreamReader(listar_diretorio_response.GetResponseStream()))
            {
                string arquivo_nome = listar_diretorio_reader.ReadLine();
                while (!string.IsNullOrEmpty(arquivo_nome))
                {
                    if (!arquivo_nome.Contains("<DIR>") && arquivo_nome.Contains("."))
                    {
                        // Splitting into at most nine fields keeps any spaces inside the ninth
                        // field, the name in a Unix ls -l style line. A line with fewer fields
                        // throws, and the method then returns null.
                        diretorio.Add(arquivo_nome.Split(new[] { " " }, 9, StringSplitOptions.RemoveEmptyEntries)[8]);
                    }
                    arquivo_nome = listar_diretorio_reader.ReadLine();
                }
            }

            listar_diretorio_response.Close();

            // Because of the round trip through a comma join, an empty list comes back as one
            // empty string rather than an empty array.
            return string.Join(",", diretorio.ToArray()).Split(',');
        }
        catch (Exception)
        {
            return null;
        }
    }
    #endregion
}
