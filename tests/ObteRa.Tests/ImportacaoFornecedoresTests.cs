using System.Data;
using System.Linq;
using Xunit;

namespace ObteRa.Tests
{
    // Importação da planilha de fornecedores (xlsx) com a validação das linhas.
    public class ImportacaoFornecedoresTests
    {
        /// <summary>
        /// Returns a row of empty strings with the given 0-based columns filled in.
        /// </summary>
        private static string[] Linha(int colunas, params (int col, string valor)[] valores)
        {
            string[] l = Enumerable.Repeat("", colunas).ToArray();
            foreach (var v in valores)
                l[v.col] = v.valor;
            return l;
        }

        /// <summary>
        /// Headings read "Coluna 1", "Coluna 2" and so on, up to the sheet's width.
        /// </summary>
        private static string[] Titulo(int colunas)
        {
            return Enumerable.Range(1, colunas).Select(i => "Coluna " + i).ToArray();
        }

        [Fact]
        public void Planilha_lida_e_cnpj_invalido_apontado_na_sua_linha()
        {
            using (var amb = new Ambiente())
            {
                // The sheets are 37, 15, 11 and 4 columns wide; the supplier rows put the CNPJ in
                // column 14 and "J" in column 27.
                var planilha = Planilha.Xlsx(
                    ("Fornecedores", new[] { Titulo(37),
                        Linha(37, (0, "501"), (1, "Limpeza Boa Ltda"), (13, "1"), (14, "11222333000181"), (27, "J")),
                        Linha(37, (0, "502"), (1, "Portaria Certa Ltda"), (13, "1"), (14, "11222333000100"), (27, "J")) }),
                    ("Favorecidos", new[] { Titulo(15) }),
                    ("Atividades", new[] { Titulo(11) }),
                    ("Servicos", new[] { Titulo(4) }));

                DataSet ocorrencias = new ImportacaoCadastroFornecedores_Xls(amb.StringConexao).Valida_Arquivo(planilha);

                var cnpj = ocorrencias.Tables["Ocorrencias"].Rows.Cast<DataRow>().Where(r => (string)r["Ocorrencia"] == "Número do Cnpj não é válido").ToList();
                Assert.Single(cnpj);
                Assert.Equal("Fornecedores", cnpj[0]["planilha"]);
                Assert.Equal(3, cnpj[0]["linha"]);
                Assert.DoesNotContain(amb.Comandos(), c => c.StartsWith("SQL Set dateformat dmy"));
            }
        }
    }
}
