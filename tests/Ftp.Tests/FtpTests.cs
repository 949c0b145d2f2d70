/*
 * Runs the product's Ftp class against the FTP and SFTP servers that ServidoresLocais starts once
 * for the whole class, checking each operation on the server's real disk under Raiz. Local writes
 * source files into the fixture's temp folder, outside Raiz, so uploads really travel over the
 * protocol.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace FtpTestes
{
    // File transfer through 008's Ftp against local vsftpd (FTP) and sshd (SFTP).
    public class FtpTests : IClassFixture<ServidoresLocais>
    {
        readonly ServidoresLocais _s;

        public FtpTests(ServidoresLocais s)
        {
            _s = s;
        }

        string Local(string nome, string conteudo)
        {
            string arq = Path.Combine(_s.Pasta, nome);
            File.WriteAllText(arq, conteudo);
            return arq;
        }

        [Fact]
        public void Ftp_EnviaBaixaListaRenomeiaMoveExclui()
        {
            _s.CriaPasta("docs");
            // The path after the host is the remote folder; vsftpd roots the user at Raiz, so docs
            // is the folder CriaPasta just made there, and false here against true in the SFTP
            // test tells the two protocols apart.
            using (var ftp = new global::Ftp("127.0.0.1/docs", ServidoresLocais.Usuario, ServidoresLocais.Senha, _s.PortaFtp, false))
            {
                Assert.True(ftp.IsValidConnection());

                ftp.Upload(Local("a.txt", "conteudo A"), "a.txt");
                // The folder sub does not exist before this call; the later listing of sub shows
                // that Upload_Ftp created it.
                ftp.Upload_Ftp(Encoding.UTF8.GetBytes("conteudo B"), "sub/b.txt");
                Assert.Equal("conteudo A", File.ReadAllText(Path.Combine(_s.Raiz, "docs", "a.txt")));
                Assert.Equal("conteudo B", Encoding.UTF8.GetString(ftp.Download("sub/b.txt")));
                Assert.Equal(new[] { "b.txt" }, ftp.ListaNomeArquivos("sub"));

                ftp.Renomear_Arq("a.txt", "c.txt");
                Assert.True(ftp.ItemExiste("", "c.txt"));
                Assert.False(ftp.ItemExiste("", "a.txt"));

                ftp.Upload_Ftp(Encoding.UTF8.GetBytes("M"), "orig/m.txt");
                // Per the asserts, MoveFile places the file under excluidos followed by the given
                // folder inside the connection's folder, and the original is gone.
                ftp.MoveFile("orig/m.txt", "orig");
                Assert.True(File.Exists(Path.Combine(_s.Raiz, "docs", "excluidos", "orig", "m.txt")));
                Assert.False(File.Exists(Path.Combine(_s.Raiz, "docs", "orig", "m.txt")));

                ftp.Cria_Diretorio("x/y");
                Assert.True(Directory.Exists(Path.Combine(_s.Raiz, "docs", "x", "y")));
                Assert.True(ftp.DiretorioExiste("x/y/"));

                // Deleting the last file of a folder also removes the folder left empty
                ftp.Delete("sub/b.txt");
                Assert.False(File.Exists(Path.Combine(_s.Raiz, "docs", "sub", "b.txt")));
                Assert.False(ftp.DiretorioExiste("sub/"));

                Assert.True(ftp.Excluir_Diretorio("x/y", true));
                Assert.False(Directory.Exists(Path.Combine(_s.Raiz, "docs", "x", "y")));
            }
        }

        [Fact]
        public void Ftp_PastaInexistenteRecusaConexao()
        {
            // A missing remote folder makes the constructor itself throw a plain Exception, before
            // any transfer.
            var ex = Assert.Throws<Exception>(() => new global::Ftp("127.0.0.1/naoexiste", ServidoresLocais.Usuario, ServidoresLocais.Senha, _s.PortaFtp, false));
            Assert.Contains("não encontrado", ex.Message);
        }

        [Fact]
        public void Sftp_EnviaCriaPastasExclui()
        {
            // For SFTP the port also appears in the host string, and the path counts from the
            // user's home, which ServidoresLocais sets to Raiz.
            string servidor = "127.0.0.1:" + _s.PortaSsh + "/envio/lote";
            using (var ftp = new global::Ftp(servidor, ServidoresLocais.Usuario, ServidoresLocais.Senha, _s.PortaSsh, true))
            {
                // Upload creates envio/lote under the user's home, then puts the file there
                ftp.Upload(Local("s.txt", "via sftp"), "s.txt");
                string enviado = Path.Combine(_s.Raiz, "envio", "lote", "s.txt");
                Assert.Equal("via sftp", File.ReadAllText(enviado));

                // The new folders land directly under the home, not under envio/lote, as the
                // assertion shows.
                ftp.Cria_Diretorio_sFtp("outra/pasta");
                Assert.True(Directory.Exists(Path.Combine(_s.Raiz, "outra", "pasta")));

                ftp.Delete("s.txt");
                Assert.False(File.Exists(enviado));
            }
        }
    }
}
