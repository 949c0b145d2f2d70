/*
 * Covers two classes. TratamentoImagem draws a watermark configured in CNDSP_PARAMSISTEMA_LISTA
 * onto an image and shrinks an image stream to a byte limit. ControleCache saves, reads, locates
 * and deletes files in a per-client folder under the temp directory of the application base. The
 * cache tests use a new GUID-based client name on each run so they never share a folder, and they
 * remove that folder in finally.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Xunit;

namespace SyvaVia.Tests
{
    // Tratamento de imagens dos documentos (marca d'água dos parâmetros, redução) e cache local.
    public class ImagemCacheTests
    {
        /// <summary>
        /// Builds an all-white PNG, so any pixel that is not white afterwards must have been drawn
        /// by the watermark.
        /// </summary>
        private static byte[] FotoBranca(int largura, int altura)
        {
            using (var bmp = new Bitmap(largura, altura))
            using (var g = Graphics.FromImage(bmp))
            using (var ms = new MemoryStream())
            {
                g.Clear(Color.White);
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        [Fact]
        public void Marca_dagua_de_texto_dos_parametros_e_reducao_da_foto()
        {
            using (var banco = new BancoStandIn())
            {
                Configuracao.Banco(banco, 85);
                // The MARCADAGUA_TIPO and MARCADAGUA_TEXTO rows drive the watermark; the test name
                // calls this the text variant.
                banco.Resposta("CNDSP_PARAMSISTEMA_LISTA", new[] { "codigo", "chave", "valor", "imagem" },
                    new object[] { "0", "MARCADAGUA_TIPO", "1", "" }, new object[] { "0", "MARCADAGUA_TEXTO", "CONFIDENCIAL", "" });
                byte[] foto = FotoBranca(800, 600);
                var tratamento = new TratamentoImagem();

                byte[] marcada = tratamento.Aplicar_MarcaDagua(foto);
                // The limit is half the watermarked size. For example, if the marked PNG is 10,000
                // bytes, the reduced stream must be at most 5,000 bytes.
                Stream reduzida = tratamento.ResizeImage(marcada.Length / 2, new MemoryStream(marcada), "foto.png");

                using (var imagem = new Bitmap(new MemoryStream(marcada)))
                {
                    Assert.Equal(800, imagem.Width);
                    bool alterada = false;
                    // Samples every fourth pixel in both directions and stops at the first
                    // non-white one. That is enough to detect drawn text without reading all
                    // 480,000 pixels of the 800x600 image.
                    for (int x = 0; x < imagem.Width && !alterada; x += 4)
                        for (int y = 0; y < imagem.Height && !alterada; y += 4)
                            alterada = imagem.GetPixel(x, y).ToArgb() != Color.White.ToArgb();
                    Assert.True(alterada, "a marca d'água não foi desenhada");
                }
                Assert.True(reduzida.Length <= marcada.Length / 2, reduzida.Length + " de " + marcada.Length);
            }
        }

        [Fact]
        public void Cache_guarda_e_recupera_o_arquivo_do_cliente()
        {
            string cliente = "cliente_" + Guid.NewGuid().ToString("N");
            var cache = new ControleCache(ControleCache.Funcionalidade.Reinf, cliente);
            try
            {
                byte[] xml = Encoding.UTF8.GetBytes("<evtInfoContri/>");
                // A file is identified by a relative path plus a separate extension, and every
                // later call must repeat both to reach the same file.
                cache.SalvarArquivo(Path.Combine("2026", "r1000"), xml, "xml");

                Assert.Equal(xml, cache.RecuperarArquivo(Path.Combine("2026", "r1000"), "xml"));
                // Only the expected side is lower-cased, so the returned path must itself be lower
                // case for the prefix to match.
                Assert.StartsWith(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "temp").ToLower(), cache.RecuperarCaminhoArquivo(Path.Combine("2026", "r1000"), "xml"));
                cache.ExcluirArquivo(Path.Combine("2026", "r1000"), "xml");
                // After deletion RecuperarArquivo returns null instead of throwing.
                Assert.Null(cache.RecuperarArquivo(Path.Combine("2026", "r1000"), "xml"));
            }
            finally
            {
                try { Directory.Delete(cache.CaminhoCache(), true); } catch (IOException) { }
            }
        }

        [Fact]
        public void Cache_exclui_o_arquivo_gravado_direto_na_pasta_do_cliente()
        {
            string cliente = "cliente_" + Guid.NewGuid().ToString("N");
            var cache = new ControleCache(ControleCache.Funcionalidade.eSocial, cliente);
            try
            {
                byte[] xml = Encoding.UTF8.GetBytes("<evtInfoEmpregador/>");
                // A bare name with no subfolder puts the file directly in the client folder, and
                // deletion must handle that case too.
                cache.SalvarArquivo("s1000", xml, "xml");
                Assert.Equal(xml, cache.RecuperarArquivo("s1000", "xml"));

                cache.ExcluirArquivo("s1000", "xml");
                Assert.Null(cache.RecuperarArquivo("s1000", "xml"));
            }
            finally
            {
                try { Directory.Delete(cache.CaminhoCache(), true); } catch (IOException) { }
            }
        }
    }
}
