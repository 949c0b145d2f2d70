/*
 * Checks Caixa's NIS registration both ways. One responsible party, one company and one worker
 * become a fixed-width file that is checked by position. Two of its records are then rewritten as
 * the bank's answer, and LerArquivoNIS must read back the company, the worker with its NIS and one
 * occurrence. The second test expects a file of another kind to be refused.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using Xunit;

namespace BancosTelmerix.Tests
{
    /// <summary>Caixa NIS registration file (280 positions) and its return.</summary>
    public class CadastroNisTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so Dados.Cultura runs before every test here.
        /// </summary>
        public CadastroNisTests() { Dados.Cultura(); }

        private static DataSet Cadastro()
        {
            DataSet ds = new DataSet();
            ds.Tabela("Responsavel").Linha("cnpj", "11222333000181", "nome", "Administradora Exemplo");
            ds.Tabela("Empresas").Linha("codigo", 12, "tipo_identif", "1", "cnpj", "11222333000181", "nome", "Condominio Exemplo");
            ds.Tabela("Funcionarios").Linha("empresa", "12", "funcionario", 77, "cpf_atendente", "", "nome", "Maria Souza",
                "dtnascimento", new DateTime(1990, 5, 17), "nomemae", "Ana Souza", "nomepai", DBNull.Value, "natural_cod_ibge", "3550308",
                "sexo", "2", "nacionalidade", "10", "detalhe_nacionalidade", "", "cpf", "12345678909", "titulo_eleitor", "",
                "zona_eleitoral", "", "secao_eleitoral", "", "cart_profiss", "1234567", "serie_profiss", "123", "uf_profiss", "SP",
                "emissao_profiss", DBNull.Value, "numero_passaporte", "", "uf_passaporte", "", "data_emissao_pass", DBNull.Value,
                "pais_emissao_pass", "", "data_validade_pass", DBNull.Value, "cod_pais_emissao_pass", "", "data_chegada", DBNull.Value,
                "portaria_naturalizacao", DBNull.Value, "data_naturalizacao", DBNull.Value, "ddd_fixo", DBNull.Value, "telefone_fixo", "",
                "ddd_celular", "11", "telefone_celular", "987654321", "email", DBNull.Value, "cep", "01310100", "endereco", "Rua A",
                "numero_ender", "10", "complemento", DBNull.Value, "bairro", "Centro", "cod_ibge_ender", "3550308", "caixa_postal", DBNull.Value,
                "cep_caixa_postal", "", "data_admissao", new DateTime(2020, 3, 2));
            return ds;
        }

        [Fact]
        public void Cadastro_NIS_Caixa_e_seu_retorno()
        {
            Caixa caixa = new Caixa();

            StringBuilder arquivo = caixa.Montar_Arquivo_CadNIS(Cadastro(), false, 1);

            string[] linhas = Dados.Linhas(arquivo.ToString());
            // Every line of the file, the first included, must be exactly 280 characters long.
            Assert.All(linhas, l => Assert.Equal(280, l.Length));
            Assert.Equal("00000000001000000000000000001", linhas[0].Campo(1, 29));
            Assert.Equal("C", linhas[0].Campo(54, 54));
            // Single fails unless exactly one line is a 02 record of type 0195, and that line
            // holds the worker's name in capitals.
            string nome = linhas.Single(l => l.Campo(41, 42) == "02" && l.Campo(46, 49) == "0195");
            Assert.Equal("MARIA SOUZA", nome.Campo(54, 233).Trim());
            Assert.StartsWith("CADASTRONIS.D", linhas.Single(l => l.Campo(46, 49) == "0908").Campo(54, 233));

            // The bank answers in the same records: the worker's NIS after the id line and an
            // occurrence code (here 1021) on the birth date.
            string[] retorno = linhas.Select(l =>
                l.Campo(41, 42) == "02" && l.Campo(46, 49) == "0422" ? l.Substring(0, 265) + "12065432109" + l.Substring(276)
                : l.Campo(41, 42) == "02" && l.Campo(46, 49) == "0197" ? l.Substring(0, 276) + "1021" : l).ToArray();

            // retorno keeps every line at 280 characters. The 0422 line is its first 265
            // characters, the 11-digit NIS and its last 4 (265 + 11 + 4). The 0197 line is its
            // first 276 characters and the 4-digit code 1021.
            DataSet lido = caixa.LerArquivoNIS(Dados.Fluxo(Dados.Arquivo(retorno)));

            // Assert.Equal compares as object, so the column must hold a decimal, and 12 and 77
            // below an int, to count as equal.
            Assert.Equal(11222333000181m, lido.Tables["Empresa"].Rows[0]["CNPJ"]);
            DataRow funcionario = lido.Tables["Funcionario"].Rows.Cast<DataRow>().Single();
            Assert.Equal(12, funcionario["CodEmpresa"]);
            Assert.Equal(77, funcionario["CodFuncionario"]);
            Assert.Equal(12345678909m, funcionario["CPF"]);
            Assert.Equal(new DateTime(1990, 5, 17), funcionario["DataNascto"]);
            Assert.Equal(12065432109m, funcionario["NIS"]);
            DataRow ocorrencia = lido.Tables["OcorrenciaFuncionario"].Rows.Cast<DataRow>().Single();
            // The occurrence is tied to worker 77 in its second column, and the code 1021 written
            // on the 0197 record comes back as the text in its fourth.
            Assert.Equal(77, ocorrencia[1]);
            Assert.Equal("Código origem inválido", ocorrencia[3]);
        }

        [Fact]
        public void Retorno_que_nao_e_NIS_e_recusado()
        {
            string outro = Dados.Arquivo(Dados.Registro(240, 1, "10400000"));

            GoExceptionOperacional erro = Assert.Throws<GoExceptionOperacional>(() => new Caixa().LerArquivoNIS(Dados.Fluxo(outro)));
            Assert.Equal("Arquivo selecionado não é válido.", erro.Message);
        }
    }
}
