/*
 * Exercises ControleArmazenamento with its disk and FTP backends, then Catalogo_Documentos and
 * AcompanhamentoControleBackup. Each test round-trips bytes through the code under test and checks
 * both the bytes read back and what landed on the backing store. The disk and FTP tests compare
 * the written file directly on the file system. The catalogue and backup tests instead preload
 * BancoStandIn response files and inspect its commands.log. Every test owns its temporary folders
 * or servers and releases them in finally or using blocks.
 */
using System;
using System.IO;
using System.Text;
using FtpTestes;
using Xunit;

namespace SyvaVia.Tests
{
    // ControleArmazenamento guardando e lendo um documento em disco e num servidor FTP local (vsftpd).
    public class ArmazenamentoTests
    {
        [Fact]
        public void Disco_guarda_e_le_o_documento()
        {
            // A fresh GUID-named folder keeps runs apart, and the condo12 subfolder is created
            // before any call so the target folder already exists when EnviarArquivo writes.
            string pasta = Path.Combine(Path.GetTempPath(), "armazenamento_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(pasta, "condo12"));
            try
            {
                var armazenamento = new ControleArmazenamento(ControleArmazenamento.TipoArmazenamento.Disco, caminhoArquivosDisco: pasta);
                byte[] ata = Encoding.UTF8.GetBytes("Ata da assembleia de 10/12/2026");

                // For the disk backend the folder argument is a full path under pasta, and the
                // second assertion reads the file straight from that spot.
                armazenamento.EnviarArquivo(ata, Path.Combine(pasta, "condo12"), "ata.txt");
                var lido = new MemoryStream();
                armazenamento.GetArquivo(Path.Combine(pasta, "condo12"), "ata.txt", lido);

                Assert.Equal(ata, lido.ToArray());
                Assert.Equal(ata, File.ReadAllBytes(Path.Combine(pasta, "condo12", "ata.txt")));
            }
            finally
            {
                // The recursive delete runs even when an assertion fails, removing the file
                // written above together with its folders.
                Directory.Delete(pasta, true);
            }
        }

        [Fact]
        public void Ftp_guarda_e_le_o_documento_sob_a_pasta_configurada()
        {
            using (var servidores = new ServidoresLocais())
            {
                // The configured root is created on the server side before condo12, because the
                // inner folder sits inside the outer one.
                servidores.CriaPasta("documentos");
                servidores.CriaPasta(Path.Combine("documentos", "condo12"));
                var armazenamento = new ControleArmazenamento(ControleArmazenamento.TipoArmazenamento.Ftp, enderecoFtp: "127.0.0.1",
                    portaEnderecoFtp: servidores.PortaFtp, pathEnderecoFtp: "documentos", usuarioFtp: ServidoresLocais.Usuario, senhaFtp: ServidoresLocais.Senha);
                byte[] boleto = Encoding.UTF8.GetBytes("%PDF-1.4 boleto 12/2026");

                // Here the folder is relative, yet the assertion below finds the file under
                // Raiz/documentos/condo12, which shows that pathEnderecoFtp is prefixed to it on
                // both write and read.
                armazenamento.EnviarArquivo(boleto, "condo12", "boleto.pdf");
                var lido = new MemoryStream();
                armazenamento.GetArquivo("condo12", "boleto.pdf", lido);

                Assert.Equal(boleto, File.ReadAllBytes(Path.Combine(servidores.Raiz, "documentos", "condo12", "boleto.pdf")));
                Assert.Equal(boleto, lido.ToArray());
            }
        }

        [Fact]
        public void Catalogo_grava_o_documento_no_servico_de_documentos_e_le_de_volta()
        {
            using (var banco = new BancoStandIn())
            using (var documentos = new servers.DocumentosServidor())
            {
                // Sets the CodigoSistema app setting; the parameter list below supplies
                // ARMAZENA_DOCTOS and the document service's publication and web-service URLs.
                Configuracao.Banco(banco, 85);
                banco.Resposta("GLBSP_PARAMSISTEMA_VALOR_LISTA", new[] { "chave", "valor" },
                    new object[] { "ARMAZENA_DOCTOS", "2" }, new object[] { "URL_DOCTOS", documentos.Url + "publicacao/" },
                    new object[] { "WEBSERVICE_DOCTOS", documentos.Url + "WsControleDocumentos.asmx" });
                // The id returned by the operation procedure, 501, names the stored file: the
                // service key expects 501.pdf under catalogue 7, and Obj_ListarID reads it back by
                // that id.
                banco.Resposta("GLBSP_ARQUIVO_DOCUMENTOS_OPERACAO", new[] { "p_ID_OUT" }, new object[] { "501" });
                byte[] ata = Encoding.UTF8.GetBytes("%PDF-1.4 ata da assembleia");
                var catalogo = new Catalogo_Documentos(banco.StringConexao, "maria", 85);

                catalogo.Inserir_Documento_Catalogo(7, "ata", ata, ".pdf", 1);
                byte[] lido = catalogo.Obj_ListarID("501", "7", ".pdf");

                Assert.Equal(ata, documentos.Arquivos[servers.DocumentosServidor.Chave(null, "7", "501.pdf")]);
                Assert.Equal(ata, lido);
                Assert.Contains(banco.Comandos(), c => c.StartsWith("EXEC GLBSP_ARQUIVO_DOCUMENTOS_OPERACAO | @p_OPERACAO=I") && c.Contains("@p_ID_CATALOGO=7 | @p_NOMEARQ=ata | @p_EXT=.pdf"));
            }
        }

        [Fact]
        public void Acompanhamento_de_backup_e_ocorrencia_ficam_no_banco_de_log()
        {
            using (var banco = new BancoStandIn())
            using (var log = new BancoStandIn())
            {
                log.Resposta("GLBSP_ACOMPANHA_BACKUP_OPERACAO", new[] { "P_CODIGOOUT" }, new object[] { "77" });
                // Two connection strings are given, and the assertions show that every command
                // goes to the second one and none to the first.
                var acompanhamento = new AcompanhamentoControleBackup(banco.StringConexao, log.StringConexao);

                // The returned id comes from the P_CODIGOOUT value preloaded above, so it must be
                // 77.
                int id = acompanhamento.InsereAcompanhamento(new DateTime(2026, 12, 13, 2, 0, 0), "condo_20261213.bak", "condo", true, false, false, true, false,
                    "1024", true, null, false, 1, false, false);
                acompanhamento.OperacaoOcorrenciaAcompanhamento(id, "Falha no envio ao FTP", new DateTime(2026, 12, 13, 2, 5, 0));
                // Both later calls reuse that id, so the occurrence insert and the update that
                // sets ocorrencia to 1 each name 77.
                acompanhamento.SetaOcorrenciaAcompanhamento(1, id);

                Assert.Equal(77, id);
                Assert.Empty(banco.Comandos());
                string[] comandos = log.Comandos();
                Assert.Contains(comandos, c => c.StartsWith("EXEC GLBSP_ACOMPANHA_BACKUP_OPERACAO") && c.Contains("condo_20261213.bak"));
                Assert.Contains(comandos, c => c.StartsWith("EXEC GLBSP_OCORRENCIAS_BACKUP_OPERACAO | @p_id_acompanha=77 | @p_descricao=Falha no envio ao FTP"));
                Assert.Contains("SQL Update glbAcompanhaBackup set ocorrencia = 1 where id = 77", comandos);
            }
        }
    }
}
