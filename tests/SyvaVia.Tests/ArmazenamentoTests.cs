using System;
using System.IO;
using System.Text;
using FtpTestes;
using Xunit;

namespace SyvaVia.Tests
{
    // F10: ControleArmazenamento guardando e lendo um documento em disco e num servidor FTP local (vsftpd).
    public class ArmazenamentoTests
    {
        [Fact]
        public void Disco_guarda_e_le_o_documento()
        {
            string pasta = Path.Combine(Path.GetTempPath(), "armazenamento_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(pasta, "condo12"));
            try
            {
                var armazenamento = new ControleArmazenamento(ControleArmazenamento.TipoArmazenamento.Disco, caminhoArquivosDisco: pasta);
                byte[] ata = Encoding.UTF8.GetBytes("Ata da assembleia de 10/12/2026");

                armazenamento.EnviarArquivo(ata, Path.Combine(pasta, "condo12"), "ata.txt");
                var lido = new MemoryStream();
                armazenamento.GetArquivo(Path.Combine(pasta, "condo12"), "ata.txt", lido);

                Assert.Equal(ata, lido.ToArray());
                Assert.Equal(ata, File.ReadAllBytes(Path.Combine(pasta, "condo12", "ata.txt")));
            }
            finally
            {
                Directory.Delete(pasta, true);
            }
        }

        [Fact]
        public void Ftp_guarda_e_le_o_documento_sob_a_pasta_configurada()
        {
            using (var servidores = new ServidoresLocais())
            {
                servidores.CriaPasta("documentos");
                servidores.CriaPasta(Path.Combine("documentos", "condo12"));
                var armazenamento = new ControleArmazenamento(ControleArmazenamento.TipoArmazenamento.Ftp, enderecoFtp: "127.0.0.1",
                    portaEnderecoFtp: servidores.PortaFtp, pathEnderecoFtp: "documentos", usuarioFtp: ServidoresLocais.Usuario, senhaFtp: ServidoresLocais.Senha);
                byte[] boleto = Encoding.UTF8.GetBytes("%PDF-1.4 boleto 12/2026");

                armazenamento.EnviarArquivo(boleto, "condo12", "boleto.pdf");
                var lido = new MemoryStream();
                armazenamento.GetArquivo("condo12", "boleto.pdf", lido);

                Assert.Equal(boleto, File.ReadAllBytes(Path.Combine(servidores.Raiz, "documentos", "condo12", "boleto.pdf")));
                Assert.Equal(boleto, lido.ToArray());
            }
        }
    }
}
