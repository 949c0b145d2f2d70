// Stand-in for IIS: starts the ASP.NET application domain for a folder and its listener.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace AspNetHost
{
    /// <summary>
    /// An ASP.NET application served on http://127.0.0.1:&lt;port&gt;/ until disposed, with the SQL
    /// Server stand-in in place of System.Data.SqlClient inside the application domain.
    /// </summary>
    public sealed partial class AspNetServer : IDisposable
    {
        private readonly AspNetListener _listener;

        private AspNetServer(AspNetListener listener, string url)
        {
            _listener = listener;
            Url = url;
        }

        public string Url { get; private set; }

        /// <summary>
        /// Serves the folder at the root virtual path on the given port (0: a free port). This
        /// assembly is copied to the folder's bin, where the application domain loads it from.
        /// </summary>
        public static AspNetServer Start(string pastaAplicacao, int porta)
        {
            string bin = Path.Combine(pastaAplicacao, "bin");
            Directory.CreateDirectory(bin);
            foreach (System.Reflection.Assembly assembly in new[] { typeof(AspNetServer).Assembly, typeof(SqlServer.SqlServerFactory).Assembly })
            {
                string origem = assembly.Location;
                string destino = Path.Combine(bin, Path.GetFileName(origem));
                if (!string.Equals(Path.GetFullPath(origem), Path.GetFullPath(destino), StringComparison.Ordinal))
                    File.Copy(origem, destino, true);
            }

            if (porta == 0)
                porta = PortaLivre();
            string url = "http://127.0.0.1:" + porta + "/";
            var listener = (AspNetListener)ApplicationHost.CreateApplicationHost(typeof(AspNetListener), "/", pastaAplicacao);
            listener.Iniciar(url, "/", pastaAplicacao);
            return new AspNetServer(listener, url);
        }

        private static int PortaLivre()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int porta = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return porta;
        }

        public void Dispose()
        {
            _listener.Parar();
        }
    }

    /// <summary>Runs inside the application domain: accepts requests and hands them to HttpRuntime.</summary>
    public sealed class AspNetListener : MarshalByRefObject
    {
        private HttpListener _http;
        private string _virtual;
        private string _fisico;

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Iniciar(string prefixo, string caminhoVirtual, string caminhoFisico)
        {
            // The application's DAL names the provider System.Data.SqlClient: it gets the SQL
            // Server stand-in (its folder is the connection string's Data Source).
            SqlServer.SqlServerFactory.Registrar();
            _virtual = caminhoVirtual;
            _fisico = caminhoFisico.EndsWith(Path.DirectorySeparatorChar.ToString()) ? caminhoFisico : caminhoFisico + Path.DirectorySeparatorChar;
            _http = new HttpListener();
            _http.Prefixes.Add(prefixo);
            _http.Start();
            var t = new Thread(Aceitar) { IsBackground = true, Name = "AspNetHost" };
            t.Start();
        }

        private void Aceitar()
        {
            while (_http != null && _http.IsListening)
            {
                HttpListenerContext contexto;
                try
                {
                    contexto = _http.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Atender(contexto));
            }
        }

        private void Atender(HttpListenerContext contexto)
        {
            try
            {
                HttpRuntime.ProcessRequest(new ListenerWorkerRequest(contexto, _virtual, _fisico));
            }
            catch (Exception ex)
            {
                try
                {
                    contexto.Response.StatusCode = 500;
                    byte[] b = System.Text.Encoding.UTF8.GetBytes(ex.ToString());
                    contexto.Response.OutputStream.Write(b, 0, b.Length);
                    contexto.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        public void Parar()
        {
            HttpListener http = _http;
            _http = null;
            if (http != null)
            {
                try { http.Stop(); http.Close(); } catch (ObjectDisposedException) { }
            }
        }
    }
}
