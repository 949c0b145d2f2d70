/*
 * Builds a scanned-looking PDF in a temporary folder, primes the fake wsTalsaRia service with the
 * answers frmCatalogar asks for, drives the screen through its buttons, and then checks the calls
 * the service recorded, the stored document and where the scanned file ended up. Digitaliza draws
 * a QR code and an ITF barcode on one bitmap and wraps it as a PDF with Pdf. Leitura, Catalogacao
 * and ServicoDocumentos only register answers, so they must run before the screen is opened,
 * because the screen asks for them while it starts and processes. They are internal so that the
 * Imóveis test reuses the same page and answers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using TalsaRia.Condominio.ControleDocumentos;
using Xunit;

namespace TalsaRia.Tests
{
    /// <summary>
    /// A scanned PDF whose page carries the catalogue ID (QR code) and a boleto barcode is read by frmCatalogar
    /// (Condomínio), uploaded to its catalogue entry through wsTalsaRia with the boleto's details, and moved to
    /// "processados".
    /// </summary>
    public class CatalogarTests : IDisposable
    {
        // Itaú boleto, R$ 123,45, due 10/03/2026 (factor 1381 of the cycle that began on 22/02/2025).
        internal const string Boleto = "34198138100000123451234567890123456789012345";
        /// <summary>
        /// A new GUID for each test instance gives each test its own scan folder, so parallel or
        /// repeated runs never see each other's PDFs.
        /// </summary>
        private readonly string pasta = Path.Combine(Path.GetTempPath(), "catalogar_" + Guid.NewGuid().ToString("N"));

        public CatalogarTests()
        {
            Directory.CreateDirectory(pasta);
        }

        public void Dispose()
        {
            // Only IOException is swallowed, so a file still held open does not turn a finished
            // test into a failure during cleanup.
            try { Directory.Delete(pasta, true); } catch (IOException) { }
        }

        /// <summary>A one-page PDF holding the given image (a 300 dpi scan) as a JPEG over a letter page.</summary>
        private static byte[] Pdf(Bitmap pagina)
        {
            byte[] jpeg;
            using (MemoryStream m = new MemoryStream()) { pagina.Save(m, ImageFormat.Jpeg); jpeg = m.ToArray(); }
            // The cm matrix scales the unit-square image to the whole 612×792 point page before Do
            // draws Im0; 2550×3300 pixels over 8.5×11 inches gives the 300 dpi of the scan.
            string conteudo = "q 612 0 0 792 0 0 cm /Im0 Do Q";
            MemoryStream pdf = new MemoryStream();
            // Holds the byte offset where each object 1 to 5 starts, in that order; each Add runs
            // before its object is written so the xref table points at the "N 0 obj" text.
            List<long> posicoes = new List<long>();
            Action<string> escreve = t => { byte[] b = Encoding.ASCII.GetBytes(t); pdf.Write(b, 0, b.Length); };
            escreve("%PDF-1.4\n");
            posicoes.Add(pdf.Position); escreve("1 0 obj << /Type /Catalog /Pages 2 0 R >> endobj\n");
            posicoes.Add(pdf.Position); escreve("2 0 obj << /Type /Pages /Kids [3 0 R] /Count 1 >> endobj\n");
            posicoes.Add(pdf.Position); escreve("3 0 obj << /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /XObject << /Im0 4 0 R >> >> /Contents 5 0 R >> endobj\n");
            // The JPEG bytes go into the stream unchanged under DCTDecode, so /Length is the
            // JPEG's byte count and the width and height are the bitmap's pixels.
            posicoes.Add(pdf.Position); escreve("4 0 obj << /Type /XObject /Subtype /Image /Width " + pagina.Width + " /Height " + pagina.Height
                + " /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode /Length " + jpeg.Length + " >> stream\n");
            pdf.Write(jpeg, 0, jpeg.Length);
            escreve("\nendstream endobj\n");
            // The content is ASCII, so its character count equals its byte count for /Length.
            posicoes.Add(pdf.Position); escreve("5 0 obj << /Length " + conteudo.Length + " >> stream\n" + conteudo + "\nendstream endobj\n");
            long xref = pdf.Position;
            // Each xref entry is 20 bytes: a 10-digit offset, a 5-digit generation, the n or f
            // flag and a line end; entry 0 is the free head, and "0 6" covers objects 0 to 5.
            escreve("xref\n0 6\n0000000000 65535 f \n" + string.Concat(posicoes.Select(p => p.ToString("0000000000") + " 00000 n \n")));
            // startxref gives the offset of the "xref" keyword taken just before it was written,
            // which is where a reader starts.
            escreve("trailer << /Size 6 /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return pdf.ToArray();
        }

        private static Bitmap Codigo(ZXing.BarcodeFormat formato, string texto, int largura, int altura)
        {
            // Margin is the quiet zone left blank around the symbol so that a reader finds its
            // edges.
            return new ZXing.BarcodeWriter { Format = formato, Options = new ZXing.Common.EncodingOptions { Width = largura, Height = altura, Margin = 10 } }.Write(texto);
        }

        /// <summary>A scanned page carrying the catalogue ID (QR code, 12 digits) and the boleto's barcode, as a PDF file.</summary>
        internal static void Digitaliza(string arquivo, string id)
        {
            // 2550×3300 pixels is a letter page at 300 dpi.
            using (Bitmap pagina = new Bitmap(2550, 3300))
            {
                using (Graphics g = Graphics.FromImage(pagina))
                using (Bitmap qr = Codigo(ZXing.BarcodeFormat.QR_CODE, id.PadLeft(12, '0'), 600, 600))
                using (Bitmap barra = Codigo(ZXing.BarcodeFormat.ITF, Boleto, 2000, 300))
                {
                    g.Clear(Color.White);
                    // The QR code goes at the top left and the barcode lower on the page, each at
                    // its own size, so neither covers the other.
                    g.DrawImage(qr, 200, 200, qr.Width, qr.Height);
                    g.DrawImage(barra, 200, 2400, barra.Width, barra.Height);
                }
                File.WriteAllBytes(arquivo, Pdf(pagina));
            }
        }

        /// <summary>What frmCatalogar reads before it catalogues: its settings (scan folder <paramref name="pasta"/>, file type, OCR), the one file type, and catalogue entry <paramref name="id"/>, which exists without a document.</summary>
        internal static void Leitura(ServicoFalso servico, string pasta, int tipo, string descricao, string id)
        {
            // The settings come back as alternating names and values; the documents path is the
            // test's temporary folder, so the screen scans exactly the PDF written there.
            servico.Responde("ListaParametrosValor", new object[] {
                "CONTROLEDOCTO_PATH_DOCUMENTOS", pasta, "CONTROLEDOCTO_TIPO_ARQUIVO", tipo.ToString(), "CONTROLEDOCTO_TIPO_VERIFICACAO", "0",
                "CONTROLEDOCTO_OCR", "1", "CONTROLEDOCTO_TODOS_DOCUMENTOS_ETIQUETA", "1" });
            servico.Responde("Lista_Tipo_Arquivo", ServicoFalso.Tabela("tipos", "id:i,descricao", new object[] { tipo, descricao }));
            servico.Aceita("Catalogo_Mapa");
            // Only the expected ID exists, so a misread ID finds no catalogue entry and nothing is
            // uploaded.
            servico.Responde("Catalogo_Existe", c => ServicoFalso.Parametro(c, "id") == id);
            servico.Responde("Catalogo_Tem_Documento", false);
        }

        /// <summary>The calls that catalogue a document in its entry.</summary>
        internal static void Catalogacao(ServicoFalso servico)
        {
            servico.Aceita("Inserir_Documento_Catalogo");
            servico.Aceita("AlterarCatalogo_Documentos");
            servico.Aceita("Catalogo_Informacoes_Inserir");
        }

        /// <summary>wsTalsaRia stores the document through the document service that its settings name; the stored file gets id <paramref name="idArquivo"/>.</summary>
        internal static void ServicoDocumentos(ServicoFalso servico, servers.DocumentosServidor documentos, string idArquivo)
        {
            // The settings point the document service at the local DocumentosServidor, so the
            // stored bytes can be read back from documentos.Arquivos.
            servico.Resposta("GLBSP_PARAMSISTEMA_VALOR_LISTA", ServicoFalso.Tabela("Parametros", "chave,valor",
                new object[] { "ARMAZENA_DOCTOS", "2" }, new object[] { "URL_DOCTOS", documentos.Url + "publicacao/" },
                new object[] { "WEBSERVICE_DOCTOS", documentos.Url + "WsControleDocumentos.asmx" }));
            // p_ID_OUT names the stored file: "601" becomes "601.PDF" in the Imóveis test.
            servico.Resposta("GLBSP_ARQUIVO_DOCUMENTOS_OPERACAO", ServicoFalso.Tabela("Retorno", "p_ID_OUT", new object[] { idArquivo }));
        }

        [Fact]
        public void Pdf_digitalizado_e_lido_e_catalogado()
        {
            Digitaliza(Path.Combine(pasta, "digitalizado.pdf"), "12345");

            using (ServicoFalso servico = new ServicoFalso())
            {
                servico.Login();
                Leitura(servico, pasta, 7, "Boleto", "12345");
                Catalogacao(servico);

                frmCatalogar tela = TelaUi.Abre(() => new frmCatalogar());
                // The screen reports with the framework's MessageBox: it is answered and its text kept.
                TelaUi.Respostas respostas = new TelaUi.Respostas(tela, t => DialogResult.OK);

                TelaUi.Ativa(tela);
                // Once the file types have been asked for, the screen has finished loading, so
                // Filtrar can be clicked.
                TelaUi.Espera(() => servico.ChamadasDe("Lista_Tipo_Arquivo").FirstOrDefault());
                Button processar = (Button)TelaUi.Controle(tela, "btnProcessar");
                TelaUi.Clica(tela, "btnFiltrar");
                // Processar becomes enabled only after filtering has read the folder; the longer
                // limit leaves time for barcode reading.
                TelaUi.Espera(() => TelaUi.Le(tela, () => processar.Enabled) ? processar : null, 60);
                TelaUi.Clica(tela, "btnProcessar");
                // Messages arrive from another thread, so the list is read under its lock.
                TelaUi.Espera(() => { lock (respostas.Textos) return respostas.Textos.FirstOrDefault(m => m.Contains("Processamento concluído")); }, 60);
                respostas.Dispose();
                TelaUi.Fecha(tela);

                XElement envio = servico.ChamadasDe("Inserir_Documento_Catalogo").Single();
                Assert.Equal("12345", ServicoFalso.Parametro(envio, "id_catalogo"));
                Assert.Equal("85", ServicoFalso.Parametro(envio, "sistema"));
                Assert.Equal(".PDF", ServicoFalso.Parametro(envio, "Extensao"));
                // The document travels as Base64, so decoding it must give back the PDF header.
                Assert.StartsWith("%PDF", Encoding.ASCII.GetString(Convert.FromBase64String(ServicoFalso.Parametro(envio, "documento"))));
                Assert.Equal("7", ServicoFalso.Parametro(servico.ChamadasDe("AlterarCatalogo_Documentos").Single(), "tipo_arquivo"));
                Assert.Equal("%PDF", Encoding.ASCII.GetString(servico.Documentos.Arquivos[servers.DocumentosServidor.Chave("cliente1", "12345", "1.PDF")], 0, 4));

                Dictionary<string, string> info = servico.ChamadasDe("Catalogo_Informacoes_Inserir")
                    .ToDictionary(c => ServicoFalso.Parametro(c, "chave"), c => ServicoFalso.Parametro(c, "valor"));
                Assert.Equal(Boleto, info["CODBARRA"]);
                Assert.Equal("34191234546789012345767890123457813810000012345", info["LINHADIG"]);
                // The value is written with the Brazilian decimal comma, so it is parsed with that
                // culture.
                Assert.Equal(123.45m, decimal.Parse(info["VALOR"], TelaUi.PtBr));
                Assert.Equal(new DateTime(2026, 3, 10), DateTime.Parse(info["VENCTO"], TelaUi.PtBr).Date);

                // The file has left the scan folder's top level, and exactly one copy whose name
                // ends with the original name sits in a subfolder.
                Assert.False(File.Exists(Path.Combine(pasta, "digitalizado.pdf")));
                Assert.Single(Directory.GetFiles(pasta, "*digitalizado.pdf", SearchOption.AllDirectories));
            }
        }
    }
}
