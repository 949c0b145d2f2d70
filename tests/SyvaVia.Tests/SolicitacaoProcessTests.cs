/*
 * Drives the request queue end to end. Each test serializes a Processo and stores it through
 * Solicitacao_Operacao with type "I". It then recovers the stored bytes from the logged command
 * and returns them as the queue's answer. SolicitacaoProcess reads the queue with LeSolicitacoes,
 * runs each entry with ProcessaLista and compresses the PDFs into ArquivoZipGerado under the temp
 * folder. The first test runs two profile reports and expects each queue entry to be deleted. The
 * second produces two PDFs from one request and checks that another user's file in the same folder
 * is neither zipped nor removed.
 */
using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Xunit;

namespace SyvaVia.Tests
{
    // Fila de solicitações e o seu executor: um Processo (Perfil) gravado na fila e executado
    // pelo SolicitacaoProcess (PerfilProcess), que gera o PDF compactado.
    public class SolicitacaoProcessTests
    {
        [Fact]
        public void Perfil_na_fila_e_executado_pelo_SolicitacaoProcess_e_gera_o_pdf_compactado()
        {
            using (var banco = new BancoStandIn())
            {
                Configuracao.Banco(banco, 85);
                Configuracao.Definir("Url", "http://127.0.0.1/");
                // The executa column marks whether a function is enabled and nivel gives its
                // level. "Bloqueada", with executa 0, must stay out of the PDF, while the other
                // two appear with their level markers.
                var funcoes = new DataTable("table");
                funcoes.Columns.Add("executa", typeof(int));
                funcoes.Columns.Add("nivel", typeof(int));
                funcoes.Columns.Add("titulo", typeof(string));
                funcoes.Rows.Add(1, 0, "Cadastros");
                funcoes.Rows.Add(1, 1, "Condominios");
                funcoes.Rows.Add(0, 1, "Bloqueada");
                // The second result table lists the profile's users.
                var usuarios = new DataTable("table1");
                usuarios.Columns.Add("login", typeof(string));
                usuarios.Rows.Add("maria");
                banco.Resposta("FOLSP_FUNCOESPERFIL_LISTA", funcoes, usuarios);

                // Grava as solicitações como a página de relatório faz: o objeto serializado.
                // Com mais de uma solicitação cada relatório vai para um PDF, e os PDFs para um zip.
                var fila = new DataTable("table");
                fila.Columns.Add("objeto", typeof(byte[]));
                fila.Columns.Add("id", typeof(int));
                fila.Columns.Add("GOMINIO", typeof(bool));
                // Two profiles give two PDFs, so the zip must hold more than one entry.
                foreach (int idPerfil in new[] { 7, 8 })
                {
                    var perfil = new Perfil(idPerfil, 85, "Sindicos");
                    new Solicitacao().Solicitacao_Operacao("I", null, "maria", "PerfilProcess", Serializa.SerializaObjeto(perfil), false, "");

                    // A fila do stand-in devolve o objeto gravado (lido do commands.log).
                    string insercao = banco.Comandos().Last(c => c.StartsWith("EXEC FOLSP_solicitacao_Operacao | @p_Tp=I"));
                    // The logged parameter holds the bytes as "0x" followed by hex digits. After
                    // the prefix is cut off, each pair of digits becomes one byte, so "0A1F" gives
                    // 10 and 31.
                    string hex = insercao.Split('|').Select(p => p.Trim()).Single(p => p.StartsWith("@p_OBJETO=0x")).Substring("@p_OBJETO=0x".Length);
                    byte[] objeto = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
                    // Queue ids 47 and 48 are the ids whose deletion is asserted at the end.
                    fila.Rows.Add(objeto, 40 + idPerfil, false);
                }
                banco.Resposta("FOLSP_SolicitacaoObj_lista", fila);

                // The output goes into the temp subfolder of the given base path, so that folder
                // is created first.
                Directory.CreateDirectory(Path.Combine(banco.Pasta, "temp"));
                var processo = new SolicitacaoProcess("maria", "PerfilProcess", banco.Pasta + "/");
                processo.NaoGerarLOG = true; // o log de execução lê o usuário logado (Membership)
                processo.LeSolicitacoes();
                processo.ProcessaLista();

                string zip = Path.Combine(banco.Pasta, "temp", processo.ArquivoZipGerado);
                using (ZipArchive arquivo = ZipFile.OpenRead(zip))
                {
                    Assert.NotEmpty(arquivo.Entries);
                    foreach (ZipArchiveEntry pdf in arquivo.Entries)
                    {
                        Assert.StartsWith("Perfil-", pdf.Name);
                        string conteudo;
                        using (var leitor = new StreamReader(pdf.Open(), Encoding.GetEncoding(1252)))
                            conteudo = leitor.ReadToEnd();
                        Assert.StartsWith("%PDF", conteudo);
                        // The two enabled functions come out as PDF text operators with different
                        // prefixes for levels 0 and 1.
                        Assert.Contains("( +  Cadastros) Tj", conteudo);
                        Assert.Contains(" -  Condominios) Tj", conteudo);
                        Assert.DoesNotContain("Bloqueada", conteudo);
                    }
                }
                string[] comandos = banco.Comandos();
                Assert.Contains("EXEC FOLSP_FUNCOESPERFIL_LISTA | @P_SISTEMA=85 | @P_PERFILID=7", comandos);
                Assert.Contains("EXEC FOLSP_FUNCOESPERFIL_LISTA | @P_SISTEMA=85 | @P_PERFILID=8", comandos);
                // After processing, each entry is removed from the queue with type "D" and its own
                // id.
                Assert.Contains(comandos, c => c.StartsWith("EXEC FOLSP_solicitacao_Operacao | @p_Tp=D | @p_ID=47"));
                Assert.Contains(comandos, c => c.StartsWith("EXEC FOLSP_solicitacao_Operacao | @p_Tp=D | @p_ID=48"));
            }
        }

        [Fact]
        public void Uma_solicitacao_de_multiplos_relatorios_compacta_so_os_seus_pdfs()
        {
            using (var banco = new BancoStandIn())
            {
                Configuracao.Banco(banco, 85);
                Configuracao.Definir("Url", "http://127.0.0.1/");
                new Solicitacao().Solicitacao_Operacao("I", null, "maria", "RelatoriosProcess", Serializa.SerializaObjeto(new Relatorios()), false, "");
                string insercao = banco.Comandos().Last(c => c.StartsWith("EXEC FOLSP_solicitacao_Operacao | @p_Tp=I"));
                string hex = insercao.Split('|').Select(p => p.Trim()).Single(p => p.StartsWith("@p_OBJETO=0x")).Substring("@p_OBJETO=0x".Length);
                var fila = new DataTable("table");
                fila.Columns.Add("objeto", typeof(byte[]));
                fila.Columns.Add("id", typeof(int));
                fila.Columns.Add("GOMINIO", typeof(bool));
                fila.Rows.Add(Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray(), 51, false);
                banco.Resposta("FOLSP_SolicitacaoObj_lista", fila);

                // Arquivo de outro usuário na pasta temporária comum.
                string temp = Path.Combine(banco.Pasta, "temp");
                Directory.CreateDirectory(temp);
                // This file must not be picked up by the zip and must still exist afterwards.
                File.WriteAllText(Path.Combine(temp, "joao_relatorio.pdf"), "%PDF de outro usuário");

                var processo = new SolicitacaoProcess("maria", "RelatoriosProcess", banco.Pasta + "/");
                processo.NaoGerarLOG = true;
                processo.LeSolicitacoes();
                processo.ProcessaLista();

                using (ZipArchive arquivo = ZipFile.OpenRead(Path.Combine(temp, processo.ArquivoZipGerado)))
                    Assert.Equal(new[] { "RelA.pdf", "RelB.pdf" }, arquivo.Entries.Select(e => e.Name).OrderBy(n => n).ToArray());
                Assert.True(File.Exists(Path.Combine(temp, "joao_relatorio.pdf")));
            }
        }

        /// <summary>Solicitação de múltiplos relatórios: a classe do processo grava um PDF por relatório.</summary>
        [Serializable]
        public class Relatorios : Processo
        {
            /// <summary>
            /// Points the request at RelatoriosProcess by its assembly-qualified name and marks it
            /// as a multiple-report request.
            /// </summary>
            public Relatorios()
            {
                NomeClasse = typeof(RelatoriosProcess).AssemblyQualifiedName;
                ProcessoTipo = ProcessoTipo.MultiplosRelatorios;
            }
        }

        /// <summary>
        /// Receives the deserialized Processo and writes two PDFs into that request's
        /// DiretorioGerado. Imprimir lists the same two names, while ArquivoGerado names only the
        /// first, so the zip holding both shows that every generated file is collected.
        /// </summary>
        public class RelatoriosProcess : IMultiplosRelatoriosProcess
        {
            private readonly Processo _processo;
            public RelatoriosProcess(object processo) { _processo = (Processo)processo; }
            public System.Collections.ArrayList Imprimir() { return new System.Collections.ArrayList { new SyvaVia.TipoArquivo(1, "RelA", null), new SyvaVia.TipoArquivo(1, "RelB", null) }; }
            public void GerarPdf()
            {
                File.WriteAllText(_processo.DiretorioGerado + @"\RelA.pdf", "%PDF A");
                File.WriteAllText(_processo.DiretorioGerado + @"\RelB.pdf", "%PDF B");
                ArquivoGerado = "RelA.pdf";
            }
            public string ArquivoGerado { get; private set; }
            public int IdSolicitacao { get; set; }
            /// <summary>
            /// Fixed at 1, the same value as the first argument of both TipoArquivo entries
            /// Imprimir returns.
            /// </summary>
            public int TipoArquivo { get { return 1; } }
        }
    }
}
