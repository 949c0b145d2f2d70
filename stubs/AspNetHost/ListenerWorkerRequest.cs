// Stand-in for IIS: an HttpWorkerRequest over an HttpListenerContext.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace AspNetHost
{
    /// <summary>
    /// Adapts one HttpListener request and response to the HttpWorkerRequest calls HttpRuntime
    /// makes. Request data is read directly from the listener request. The status is set at once,
    /// but headers and body are collected in memory and written only at the final flush or
    /// EndOfRequest, with Content-Length taken from the buffered size. Unlike IIS, which sends
    /// output to the client on every flush, nothing reaches the client before then.
    /// </summary>
    internal sealed class ListenerWorkerRequest : HttpWorkerRequest
    {
        private readonly HttpListenerContext _contexto;
        private readonly string _appVirtual;
        private readonly string _appFisico;
        private readonly HttpListenerRequest _pedido;
        private readonly HttpListenerResponse _resposta;
        private readonly List<KeyValuePair<string, string>> _cabecalhos = new List<KeyValuePair<string, string>>();
        private readonly MemoryStream _corpo = new MemoryStream();
        private bool _cabecalhosEnviados;

        public ListenerWorkerRequest(HttpListenerContext contexto, string appVirtual, string appFisico)
        {
            _contexto = contexto;
            _pedido = contexto.Request;
            _resposta = contexto.Response;
            _appVirtual = appVirtual;
            _appFisico = appFisico;
        }

        public override string GetUriPath() { return _pedido.Url.AbsolutePath; }
        public override string GetQueryString() { string q = _pedido.Url.Query; return q.Length > 0 ? q.Substring(1) : string.Empty; }
        public override byte[] GetQueryStringRawBytes() { return Encoding.UTF8.GetBytes(GetQueryString()); }
        public override string GetRawUrl() { return _pedido.RawUrl; }
        public override string GetHttpVerbName() { return _pedido.HttpMethod; }
        public override string GetHttpVersion() { return "HTTP/" + _pedido.ProtocolVersion.Major + "." + _pedido.ProtocolVersion.Minor; }
        public override string GetRemoteAddress() { return _pedido.RemoteEndPoint.Address.ToString(); }
        public override int GetRemotePort() { return _pedido.RemoteEndPoint.Port; }
        public override string GetLocalAddress() { return _pedido.LocalEndPoint.Address.ToString(); }
        public override int GetLocalPort() { return _pedido.LocalEndPoint.Port; }
        public override string GetServerName() { return _pedido.Url.Host; }
        public override string GetProtocol() { return _pedido.IsSecureConnection ? "https" : "http"; }
        public override bool IsSecure() { return _pedido.IsSecureConnection; }
        public override string GetAppPath() { return _appVirtual; }
        public override string GetAppPathTranslated() { return _appFisico; }
        public override string GetFilePath() { return _pedido.Url.AbsolutePath; }
        public override string GetFilePathTranslated() { return MapPath(GetFilePath()); }
        /// <summary>
        /// Always empty, so a URL such as /page.aspx/extra is mapped whole as the file path, unlike
        /// IIS, which splits off the trailing part as path info.
        /// </summary>
        public override string GetPathInfo() { return string.Empty; }

        public override string MapPath(string virtualPath)
        {
            string relativo = virtualPath ?? string.Empty;
            if (relativo.StartsWith(_appVirtual, StringComparison.OrdinalIgnoreCase))
                relativo = relativo.Substring(_appVirtual.Length);
            return Path.Combine(_appFisico, relativo.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
        }

        public override string GetKnownRequestHeader(int index)
        {
            return _pedido.Headers[GetKnownRequestHeaderName(index)];
        }

        public override string GetUnknownRequestHeader(string name)
        {
            return _pedido.Headers[name];
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            var lista = new List<string[]>();
            foreach (string nome in _pedido.Headers.AllKeys)
            {
                if (GetKnownRequestHeaderIndex(nome) < 0)
                    lista.Add(new[] { nome, _pedido.Headers[nome] });
            }
            return lista.ToArray();
        }

        public override string GetServerVariable(string name)
        {
            switch (name)
            {
                case "HTTPS": return _pedido.IsSecureConnection ? "on" : "off";
                case "HTTP_USER_AGENT": return _pedido.UserAgent;
                case "SERVER_PROTOCOL": return GetHttpVersion();
                // Every other server variable gives null, unlike IIS, which supplies the full set.
                default: return null;
            }
        }

        public override byte[] GetPreloadedEntityBody() { return null; }
        public override bool IsEntireEntityBodyIsPreloaded() { return false; }

        public override int ReadEntityBody(byte[] buffer, int size)
        {
            return _pedido.InputStream.Read(buffer, 0, size);
        }

        public override int ReadEntityBody(byte[] buffer, int offset, int size)
        {
            return _pedido.InputStream.Read(buffer, offset, size);
        }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            _resposta.StatusCode = statusCode;
            _resposta.StatusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            _cabecalhos.Add(new KeyValuePair<string, string>(GetKnownResponseHeaderName(index), value));
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            _cabecalhos.Add(new KeyValuePair<string, string>(name, value));
        }

        public override void SendCalculatedContentLength(int contentLength)
        {
        }

        public override bool HeadersSent() { return _cabecalhosEnviados; }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            _corpo.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var fs = File.OpenRead(filename))
            {
                fs.Seek(offset, SeekOrigin.Begin);
                CopiarParte(fs, length);
            }
        }

        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            throw new NotSupportedException();
        }

        private void CopiarParte(Stream origem, long tamanho)
        {
            var buffer = new byte[8192];
            while (tamanho > 0)
            {
                int lidos = origem.Read(buffer, 0, (int)Math.Min(buffer.Length, tamanho));
                if (lidos <= 0)
                    break;
                _corpo.Write(buffer, 0, lidos);
                tamanho -= lidos;
            }
        }

        private bool _finalizado;

        public override void FlushResponse(bool finalFlush)
        {
            if (finalFlush)
                Finalizar();
        }

        /// <summary>Sends the headers and the buffered body once.</summary>
        private void Finalizar()
        {
            if (_finalizado)
                return;
            _finalizado = true;
            EnviarCabecalhos();
            _corpo.Position = 0;
            _corpo.CopyTo(_resposta.OutputStream);
        }

        private void EnviarCabecalhos()
        {
            if (_cabecalhosEnviados)
                return;
            _cabecalhosEnviados = true;
            foreach (KeyValuePair<string, string> c in _cabecalhos)
            {
                if (string.Equals(c.Key, "Content-Length", StringComparison.OrdinalIgnoreCase))
                    continue;
                if (string.Equals(c.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                    _resposta.ContentType = c.Value;
                else if (string.Equals(c.Key, "Location", StringComparison.OrdinalIgnoreCase))
                    _resposta.RedirectLocation = c.Value;
                else
                    _resposta.AppendHeader(c.Key, c.Value);
            }
            _resposta.ContentLength64 = _corpo.Length;
        }

        public override void EndOfRequest()
        {
            try
            {
                Finalizar();
                _resposta.OutputStream.Close();
                _resposta.Close();
            }
            catch (HttpListenerException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public override void CloseConnection()
        {
        }

        /// <summary>
        /// Always true, unlike IIS, which reports a client that has disconnected.
        /// </summary>
        public override bool IsClientConnected() { return true; }
    }
}
