// Replacement for Tamir.SharpSsh.SshExec over SSH.NET's SshClient (members 008 Ftp calls).
using Renci.SshNet;
using Renci.SshNet.Common;

namespace Tamir.SharpSsh
{
    public partial class SshExec : SshBase
    {
        public SshExec(string sshHost, string user) : base(sshHost, user)
        {
        }

        protected override BaseClient CriaCliente(ConnectionInfo info)
        {
            return new SshClient(info);
        }

        /// <summary>Runs the command and returns what it wrote to standard output.</summary>
        public string RunCommand(string command)
        {
            var cliente = m_cliente as SshClient;
            if (cliente == null || !cliente.IsConnected)
            {
                throw new SshConnectionException("Client not connected.");
            }
            using (var comando = cliente.RunCommand(command))
            {
                return comando.Result;
            }
        }
    }
}
