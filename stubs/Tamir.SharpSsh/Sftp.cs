// Replacement for Tamir.SharpSsh.Sftp over SSH.NET's SftpClient (members 008 Ftp calls).
using System.IO;
using Renci.SshNet;
using Renci.SshNet.Common;

namespace Tamir.SharpSsh
{
    public partial class Sftp : SshBase
    {
        public Sftp(string sftpHost, string user, string password) : base(sftpHost, user, password)
        {
        }

        protected override BaseClient CriaCliente(ConnectionInfo info)
        {
            return new SftpClient(info);
        }

        public void Put(string fromFilePath, string toFilePath)
        {
            var cliente = m_cliente as SftpClient;
            if (cliente == null || !cliente.IsConnected)
            {
                throw new SshConnectionException("Client not connected.");
            }
            using (var origem = File.OpenRead(fromFilePath))
            {
                cliente.UploadFile(origem, toFilePath, true);
            }
        }
    }
}
