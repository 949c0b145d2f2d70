// Stand-in for an SMTP server (003's e-mail: SmtpClientEx, ErrorProcess, ContaEmail_SigadmProcessos),
// for tests and runs on 127.0.0.1 at a free port: it speaks plain SMTP (EHLO/HELO, AUTH PLAIN and
// LOGIN, MAIL FROM, RCPT TO, DATA, RSET, NOOP, QUIT) and stores each message it receives, with its
// envelope and the user that authenticated, so that a test reads what was sent. Nothing is relayed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace servers
{
    public partial class SmtpServidor : IDisposable
    {
        /// <summary>A message received: envelope, authenticated user and the message as sent (RFC 5322).</summary>
        public partial class Mensagem
        {
            public string Remetente;
            public List<string> Destinatarios = new List<string>();
            public string Usuario;
            public string Senha;
            public string Conteudo;
        }

        private readonly TcpListener _listener;
        public readonly List<Mensagem> Mensagens = new List<Mensagem>();

        public int Porta { get; private set; }

        public SmtpServidor()
        {
            _listener = new TcpListener(IPAddress.Loopback, 0);
            _listener.Start();
            Porta = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(Aceitar) { IsBackground = true }.Start();
        }

        private void Aceitar()
        {
            while (true)
            {
                TcpClient cliente;
                try { cliente = _listener.AcceptTcpClient(); } catch { return; }
                new Thread(() => Atender(cliente)) { IsBackground = true }.Start();
            }
        }

        private void Atender(TcpClient cliente)
        {
            using (cliente)
            using (NetworkStream rede = cliente.GetStream())
            {
                StreamReader leitor = new StreamReader(rede, new UTF8Encoding(false));
                StreamWriter escritor = new StreamWriter(rede, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
                Mensagem atual = new Mensagem();
                string usuario = null, senha = null;
                escritor.WriteLine("220 127.0.0.1 ESMTP stand-in");
                try
                {
                    string linha;
                    while ((linha = leitor.ReadLine()) != null)
                    {
                        string comando = linha.Length >= 4 ? linha.Substring(0, 4).ToUpperInvariant() : linha.ToUpperInvariant();
                        if (comando == "EHLO")
                        {
                            escritor.WriteLine("250-127.0.0.1");
                            escritor.WriteLine("250-AUTH PLAIN LOGIN");
                            escritor.WriteLine("250-8BITMIME");
                            escritor.WriteLine("250 SMTPUTF8");
                        }
                        else if (comando == "HELO")
                            escritor.WriteLine("250 127.0.0.1");
                        else if (comando == "AUTH")
                        {
                            string[] partes = linha.Split(' ');
                            if (partes[1].ToUpperInvariant() == "PLAIN")
                            {
                                string dados = partes.Length > 2 ? partes[2] : Pedir(escritor, leitor, "334 ");
                                string[] campos = Encoding.UTF8.GetString(Convert.FromBase64String(dados)).Split('\0');
                                usuario = campos[1];
                                senha = campos[2];
                            }
                            else
                            {
                                usuario = Encoding.UTF8.GetString(Convert.FromBase64String(partes.Length > 2 ? partes[2] : Pedir(escritor, leitor, "334 VXNlcm5hbWU6")));
                                senha = Encoding.UTF8.GetString(Convert.FromBase64String(Pedir(escritor, leitor, "334 UGFzc3dvcmQ6")));
                            }
                            // Any user name and password is accepted and kept for the next MAIL,
                            // whereas a real SMTP server answers 535 to credentials it does not
                            // know.
                            escritor.WriteLine("235 2.7.0 Authentication successful");
                        }
                        else if (comando == "MAIL")
                        {
                            atual = new Mensagem { Remetente = Endereco(linha), Usuario = usuario, Senha = senha };
                            escritor.WriteLine("250 2.1.0 Ok");
                        }
                        else if (comando == "RCPT")
                        {
                            atual.Destinatarios.Add(Endereco(linha));
                            escritor.WriteLine("250 2.1.5 Ok");
                        }
                        else if (comando == "DATA")
                        {
                            escritor.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                            StringBuilder conteudo = new StringBuilder();
                            while ((linha = leitor.ReadLine()) != null && linha != ".")
                                conteudo.Append(linha.StartsWith("..") ? linha.Substring(1) : linha).Append("\r\n");
                            atual.Conteudo = conteudo.ToString();
                            lock (Mensagens)
                                Mensagens.Add(atual);
                            atual = new Mensagem();
                            escritor.WriteLine("250 2.0.0 Ok: queued as " + Mensagens.Count);
                        }
                        else if (comando == "RSET")
                        {
                            atual = new Mensagem();
                            escritor.WriteLine("250 2.0.0 Ok");
                        }
                        else if (comando == "NOOP")
                            escritor.WriteLine("250 2.0.0 Ok");
                        else if (comando == "QUIT")
                        {
                            escritor.WriteLine("221 2.0.0 Bye");
                            return;
                        }
                        else
                            escritor.WriteLine("502 5.5.2 Command not recognized");
                    }
                }
                catch (IOException) { }
            }
        }

        private static string Pedir(StreamWriter escritor, StreamReader leitor, string pergunta)
        {
            escritor.WriteLine(pergunta);
            return leitor.ReadLine();
        }

        private static string Endereco(string linha)
        {
            int inicio = linha.IndexOf('<'), fim = linha.IndexOf('>');
            return inicio >= 0 && fim > inicio ? linha.Substring(inicio + 1, fim - inicio - 1) : linha.Substring(linha.IndexOf(':') + 1).Trim();
        }

        public void Dispose()
        {
            try { _listener.Stop(); } catch (Exception) { }
        }
    }
}
