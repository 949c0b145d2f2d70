// Replacement for Tamir.SharpSsh (not served by any registry): the members 008 Ftp calls,
// doing the work over the NuGet package SSH.NET (Renci.SshNet).
// The host may be written "host:port"; Connect() without a port then uses that port (else 22).
using System;
using Renci.SshNet;

namespace Tamir.SharpSsh
{
    public abstract partial class SshBase
    {
        protected string m_host;
        protected int m_porta = 22;
        protected string m_user;
        protected string m_pass;
        protected BaseClient m_cliente;

        protected SshBase(string sftpHost, string user, string password)
        {
            m_host = sftpHost;
            int separador = sftpHost.LastIndexOf(':');
            int porta;
            if (separador > 0 && int.TryParse(sftpHost.Substring(separador + 1), out porta))
            {
                m_host = sftpHost.Substring(0, separador);
                m_porta = porta;
            }
            m_user = user;
            m_pass = password;
        }

        protected SshBase(string sftpHost, string user) : this(sftpHost, user, null)
        {
        }

        public string Password
        {
            set { m_pass = value; }
        }

        protected abstract BaseClient CriaCliente(ConnectionInfo info);

        public void Connect()
        {
            Connect(m_porta);
        }

        public void Connect(int tcpPort)
        {
            var info = new ConnectionInfo(m_host, tcpPort, m_user, new PasswordAuthenticationMethod(m_user, m_pass ?? string.Empty));
            m_cliente = CriaCliente(info);
            m_cliente.Connect();
        }

        public void Close()
        {
            if (m_cliente != null)
            {
                if (m_cliente.IsConnected)
                {
                    m_cliente.Disconnect();
                }
                m_cliente.Dispose();
                m_cliente = null;
            }
        }
    }
}
