/*
 * Sets up throwaway FTP and SFTP servers for the Ftp tests: a temp folder Pasta for configs and
 * host key, a subfolder Raiz that is both the FTP root and the test user's home, and vsftpd and
 * sshd running in the foreground on free loopback ports. The constructor's order matters, since
 * the user and its password exist before either daemon starts, and it returns only once both ports
 * accept connections. Dispose kills both processes, deletes the user only if this run created it,
 * and removes the temp folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace FtpTestes
{
    /// <summary>
    /// vsftpd and sshd from Debian, started on 127.0.0.1 (ports of their own) with their config and
    /// host keys in a temp folder; a local user with a password is set up for both and removed at the end.
    /// Needs root (CI runs as root).
    /// </summary>
    public sealed class ServidoresLocais : IDisposable
    {
        public const string Usuario = "ftpteste";
        public const string Senha = "Ftp#Teste2026";

        public string Pasta { get; }
        public string Raiz { get; }
        public int PortaFtp { get; }
        public int PortaSsh { get; }

        readonly Process _vsftpd, _sshd;
        readonly bool _criouUsuario;

        public ServidoresLocais()
        {
            Pasta = Path.Combine(Path.GetTempPath(), "ftptestes_" + Guid.NewGuid().ToString("N"));
            Raiz = Path.Combine(Pasta, "raiz");
            Directory.CreateDirectory(Raiz);
            Directory.CreateDirectory(Path.Combine(Pasta, "vazio"));

            // id exits nonzero when the user is missing; only then is it created, and only then
            // deleted in Dispose, while an existing user just gets its home moved to Raiz.
            _criouUsuario = Executa("id", "-u " + Usuario) != 0;
            if (_criouUsuario)
            {
                Exige(Executa("useradd", "-M -s /bin/sh -d " + Raiz + " " + Usuario), "useradd");
            }
            else
            {
                Exige(Executa("usermod", "-d " + Raiz + " " + Usuario), "usermod");
            }
            // Goes through sh because chpasswd reads user:password lines from standard input, and
            // the pipe needs a shell.
            Exige(Executa("sh", "-c \"echo '" + Usuario + ":" + Senha + "' | chpasswd\""), "chpasswd");
            // Raiz was created by this process, so it is handed to the user to make uploads
            // writable.
            Exige(Executa("chown", Usuario + " " + Raiz), "chown");

            PortaFtp = PortaLivre();
            // background=NO keeps vsftpd as the started process, so Kill in Dispose stops it;
            // chroot_local_user with allow_writeable_chroot confines the user to a Raiz it can
            // write to.
            File.WriteAllText(Path.Combine(Pasta, "vsftpd.conf"),
                "listen=YES\nlisten_ipv6=NO\nlisten_address=127.0.0.1\nlisten_port=" + PortaFtp + "\nbackground=NO\n" +
                "anonymous_enable=NO\nlocal_enable=YES\nchroot_local_user=YES\nallow_writeable_chroot=YES\nwrite_enable=YES\nlocal_umask=022\nlocal_root=" + Raiz + "\n" +
                "secure_chroot_dir=" + Path.Combine(Pasta, "vazio") + "\npam_service_name=vsftpd\nseccomp_sandbox=NO\n" +
                "pasv_enable=YES\npasv_address=127.0.0.1\nxferlog_enable=NO\n");
            _vsftpd = Inicia("/usr/sbin/vsftpd", Path.Combine(Pasta, "vsftpd.conf"));

            PortaSsh = PortaLivre();
            string chave = Path.Combine(Pasta, "ssh_host_ed25519_key");
            // A fresh ed25519 host key for each run, with an empty passphrase so sshd can load it
            // without a prompt.
            Exige(Executa("ssh-keygen", "-q -t ed25519 -N \"\" -f " + chave), "ssh-keygen");
            File.WriteAllText(Path.Combine(Pasta, "sshd_config"),
                "ListenAddress 127.0.0.1\nPort " + PortaSsh + "\nHostKey " + chave + "\nPidFile " + Path.Combine(Pasta, "sshd.pid") + "\n" +
                "UsePAM no\nPasswordAuthentication yes\nKbdInteractiveAuthentication no\nPubkeyAuthentication no\n" +
                "PermitRootLogin no\nStrictModes no\nAllowUsers " + Usuario + "\nSubsystem sftp internal-sftp\n");
            // sshd needs this privilege separation directory to exist before it starts.
            Directory.CreateDirectory("/run/sshd");
            // -D keeps sshd in the foreground so the Process handle stays the daemon, and -e sends
            // its log to standard error, which Inicia drains.
            _sshd = Inicia("/usr/sbin/sshd", "-D -e -f " + Path.Combine(Pasta, "sshd_config"));

            // Neither daemon listens the moment it starts; without this wait the first test could
            // connect too early.
            AguardaPorta(PortaFtp);
            AguardaPorta(PortaSsh);
        }

        /// <summary>A folder under the FTP root, owned by the test user.</summary>
        public string CriaPasta(string nome)
        {
            string pasta = Path.Combine(Raiz, nome);
            Directory.CreateDirectory(pasta);
            Exige(Executa("chown", Usuario + " " + pasta), "chown");
            return pasta;
        }

        public void Dispose()
        {
            foreach (var p in new[] { _vsftpd, _sshd })
            {
                // Errors are swallowed so a process already gone cannot stop the user and folder
                // cleanup below; each process gets up to five seconds to exit.
                try { if (p != null && !p.HasExited) { p.Kill(); p.WaitForExit(5000); } } catch { }
            }
            if (_criouUsuario)
            {
                Executa("userdel", Usuario);
            }
            try { Directory.Delete(Pasta, true); } catch { }
        }

        internal static int PortaLivre()
        {
            // Binding port 0 lets the system pick a free port, read back from LocalEndpoint; the
            // listener is stopped so the server can bind that port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int porta = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return porta;
        }

        /// <summary>Waits until something listens on the port (<paramref name="tentativas"/> tries 100 ms apart); a given server process that ends meanwhile fails at once.</summary>
        internal static void AguardaPorta(int porta, Process processo = null, int tentativas = 100)
        {
            // With the default 100 tries and a 100 ms sleep after each refused connection, the
            // wait gives up after about ten seconds; a successful connect returns at once.
            for (int i = 0; i < tentativas; i++)
            {
                if (processo != null && processo.HasExited)
                    throw new InvalidOperationException("o servidor terminou ao iniciar (código " + processo.ExitCode + ")");
                try
                {
                    using (var c = new TcpClient())
                    {
                        c.Connect(IPAddress.Loopback, porta);
                        return;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("servidor não abriu a porta " + porta);
        }

        static Process Inicia(string programa, string argumentos)
        {
            var psi = new ProcessStartInfo(programa, argumentos) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
            var p = Process.Start(psi);
            // The empty handlers with asynchronous reads drain the redirected pipes, so a verbose
            // daemon cannot block on a full output buffer.
            p.ErrorDataReceived += (s, e) => { };
            p.OutputDataReceived += (s, e) => { };
            p.BeginErrorReadLine();
            p.BeginOutputReadLine();
            return p;
        }

        static int Executa(string programa, string argumentos)
        {
            var psi = new ProcessStartInfo(programa, argumentos) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            {
                p.StandardOutput.ReadToEnd();
                p.StandardError.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        static void Exige(int codigo, string oque)
        {
            if (codigo != 0) throw new InvalidOperationException(oque + " falhou (" + codigo + ")");
        }
    }
}
