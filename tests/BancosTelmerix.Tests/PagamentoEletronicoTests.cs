/*
 * Drives Bancos.Montar_Arquivo_Pagto_Eletronico after setting Codigo_Banco and checks the
 * fixed-width output by 1-based positions. The main theory reads its own remittance back through
 * LerArquivo_Rem_Pagto_Eletronico, then edits the lines into a return file for a fresh Bancos.
 * There ValidaRetornoPagtoEletronico must accept it and fill Codigo_Banco and Data_Arquivo, and
 * LeDetalhes_Arq_Retorno then parses the paid detail. Other tests cover a B segment with an empty
 * key, a remittance offered as a return, and a 1000-column tax layout for code 237 that reads
 * Arquivo, Lotes and Detalhes tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Xunit;

namespace BancosTelmerix.Tests
{
    /// <summary>Electronic-payment remittance (CNAB 240) and its return, through Bancos.</summary>
    public class PagamentoEletronicoTests
    {
        /// <summary>
        /// pt-BR is set before each test because the reader rebuilds dates from day-first text.
        /// </summary>
        public PagamentoEletronicoTests() { Dados.Cultura(); }

        // Tables by index: [0] file header, [1] batch headers, [2] details, [3] batch trailers, [4] file trailer.
        private static DataSet Pagamentos()
        {
            DataSet ds = new DataSet();
            // Dates and times are already strings in ddMMyyyy and HHmmss form, and reading the
            // return rebuilds Data_Arquivo from them.
            ds.Tabela("HeaderArquivo").Linha("nome_empresa", "Condominio Exemplo", "tipo_inscricao", "2", "numero_inscricao", "11222333000181",
                "convenio", "ABC123", "agencia", "3069", "conta_corrente", "12345", "dac_conta", "6", "data_geracao", "18122026",
                "hora_geracao", "101500", "nro_remessa", "42", "layout_arquivo", "082");
            // id 1 is what the detail and trailer rows point to through id_header_lote.
            ds.Tabela("HeaderLote").Linha("id", 1, "codigo_lote", "1", "tipo_pagamento", "20", "forma_pagamento", "01", "layout_lote", "042",
                "tipo_inscricao", "2", "numero_inscricao", "11222333000181", "convenio", "ABC123", "agencia", "3069", "conta_corrente", "12345",
                "dac_conta", "6", "nome_empresa", "Condominio Exemplo", "endereco_conta", "Rua B", "nro_endereco_conta", "20",
                "complemento_conta", "", "cidade_conta", "Porto Alegre", "cep_conta", "90010000", "estado_conta", "RS");
            // valor_pagto is already cents as text, so 15075 means 150.75; seu_numero 00007788 is
            // what the remittance reader gives back.
            ds.Tabela("Detalhes").Linha("id_header_lote", 1, "tipo_pagto_sigadm", "5", "segmento", "A", "codigo_lote", "1", "numero_registro", "1",
                "camara_compensacao", "018", "banco_favorecido", "341", "agencia", "00306", "conta", "98765", "digito_conta", "4",
                "nome_favorecido", "Fornecedor Ltda", "seu_numero", "00007788", "data_pagto", "18122026", "moeda", "BRL",
                "valor_pagto", "15075", "finalidade", "01", "finalidade_ted", "00005", "codigo_registro", "");
            ds.Tabela("TrailerLote").Linha("id_header_lote", 1, "codigo_lote", "1", "qtde_registros", "3", "valor_total", "15075");
            ds.Tabela("TrailerArquivo").Linha("qtde_registros", "1", "qtde_total_registros", "5");
            return ds;
        }

        [Theory]
        [InlineData(748, "SICREDI")]
        [InlineData(136, "UNICRED")]
        public void Remessa_de_pagamento_e_seu_retorno(int banco, string nome)
        {
            Bancos bancos = new Bancos();
            // Codigo_Banco must be set before building, because the header's bank name at 103-132
            // depends on it.
            bancos.Codigo_Banco = banco;
            StringBuilder remessa = bancos.Montar_Arquivo_Pagto_Eletronico(Pagamentos());

            string[] linhas = Dados.Linhas(remessa.ToString());
            // Five records: file header, batch header, one A, batch trailer and file trailer.
            Assert.Equal(5, linhas.Length);
            Assert.All(linhas, l => Assert.Equal(240, l.Length));
            // Only a trimmed, upper-cased prefix is compared, so the padding and case the layout
            // uses don't matter.
            Assert.StartsWith(nome, linhas[0].Campo(103, 132).Trim().ToUpper());
            string a = linhas[2];
            // Position 8 is the record type, 3 for a detail.
            Assert.Equal("3", a.Campo(8, 8));
            Assert.Equal("A", a.Campo(14, 14));
            Assert.Equal("341", a.Campo(21, 23));
            Assert.Equal("Fornecedor Ltda", a.Campo(44, 73).Trim());
            Assert.Equal("00007788", a.Campo(74, 81));
            Assert.Equal("18122026", a.Campo(94, 101));
            Assert.Equal("000000000015075", a.Campo(120, 134));

            // The remittance reader lists the seu_numero of each detail, here the single 00007788.
            Assert.Equal(new List<string> { "00007788" }, bancos.LerArquivo_Rem_Pagto_Eletronico(Dados.Fluxo(remessa.ToString()), 0));

            // The bank's return repeats the records with the file marked as a return (143 = 2),
            // the bank's remittance and document numbers and the occurrence codes.
            linhas[0] = linhas[0].Substring(0, 142) + "2" + linhas[0].Substring(143);
            // Rebuilds the A from the remittance one: 1-81 are kept, 82-87 become 000042 (read as
            // Remessa), 88-134 are kept, 135-154 hold DOC0001 padded to 20, 155-162 a date,
            // 163-230 are kept and 231-240 hold occurrence 00. Each piece keeps its width, so the
            // line stays 240.
            linhas[2] = a.Substring(0, 81) + "000042" + a.Substring(87, 47) + "DOC0001".PadRight(20) + "18122026" + a.Substring(162, 68) + "00".PadRight(10);
            string retorno = Dados.Arquivo(linhas);

            // A fresh instance, so Codigo_Banco and Data_Arquivo can only come from the file.
            Bancos leitura = new Bancos();
            // If validation fails, ErroValidacaoRetorno becomes the assertion message.
            Assert.True(leitura.ValidaRetornoPagtoEletronico(Dados.Fluxo(retorno)), leitura.ErroValidacaoRetorno);
            Assert.Equal(banco, leitura.Codigo_Banco);
            // Data_Arquivo joins the header date with hora_geracao 101500, which gives 10:15:00.
            Assert.Equal(new DateTime(2026, 12, 18, 10, 15, 0), leitura.Data_Arquivo);

            // One paid detail is expected from the single A segment.
            DataRow pago = leitura.LeDetalhes_Arq_Retorno(Dados.Fluxo(retorno), 9).Rows.Cast<DataRow>().Single();
            // Lancto is seu_numero parsed as 7788 and Valor is 15075 cents as 150.75.
            Assert.Equal(7788, pago["Lancto"]);
            Assert.Equal(42, pago["Remessa"]);
            Assert.Equal(150.75m, pago["Valor"]);
            Assert.Equal(new DateTime(2026, 12, 18), pago["Vencto"]);
            Assert.Equal("DOC0001", pago["Nro_Documento"]);
            Assert.Equal("00", pago["Ocorrencia_Banco"]);
            // The description starts with the occurrence code followed by " - ".
            Assert.StartsWith("00 - ", leitura.Descricao_Ocorrencias_Arq_Retorno("00"));
        }

        [Fact]
        public void Pix_Sicredi_por_dados_bancarios_mantem_o_segmento_B_com_240_posicoes()
        {
            DataSet ds = Pagamentos();
            // A B detail right after the A, with key type 05, an empty key and empty ident and
            // ISPB fields.
            ds.Tables["Detalhes"].Linha("id_header_lote", 1, "tipo_pagto_sigadm", "P", "segmento", "B", "codigo_lote", "1", "numero_registro", "2",
                "tipo_chave_pix", "05", "chave_pix", "", "tipo_favorecido", "2", "nro_inscricao", "11222333000181", "ident_transferencia", "",
                "codigo_ispb", "");
            Bancos bancos = new Bancos();
            bancos.Codigo_Banco = 748;

            string[] linhas = Dados.Linhas(bancos.Montar_Arquivo_Pagto_Eletronico(ds).ToString());

            // Index 3 follows the A at index 2.
            Assert.Equal("B", linhas[3].Campo(14, 14));
            // Even with empty fields, the B line must be padded to the full 240 columns.
            Assert.All(linhas, l => Assert.Equal(240, l.Length));
        }

        [Fact]
        public void Remessa_no_lugar_do_retorno_e_recusada()
        {
            Bancos bancos = new Bancos();
            bancos.Codigo_Banco = 748;
            // A genuine remittance, whose header lacks the return marker 2 the first test writes
            // at 143.
            string remessa = bancos.Montar_Arquivo_Pagto_Eletronico(Pagamentos()).ToString();

            Bancos leitura = new Bancos();
            // The validator returns false rather than throwing, and leaves the reason in
            // ErroValidacaoRetorno.
            Assert.False(leitura.ValidaRetornoPagtoEletronico(Dados.Fluxo(remessa)));
            Assert.Equal("Arquivo informado não é de retorno.", leitura.ErroValidacaoRetorno);
        }

        [Fact]
        public void Remessa_de_tributos_Bradesco_1000_posicoes()
        {
            // Layout "AT": batch header, one barcode payment (type E) and the trailer.
            DataSet ds = new DataSet();
            // This layout reads Arquivo, Lotes and Detalhes tables, not the five tables of
            // Pagamentos.
            ds.Tabela("Arquivo").Linha("layout", "AT", "nro_remessa", "42", "convenio", "1234567");
            // numero_inscricao is a long here, so Linha types that column as Int64.
            ds.Tabela("Lotes").Linha("id", 1, "numero_inscricao", 11222333000181L, "tipo_inscricao", "2", "convenio", "1234567",
                "nome_empresa", "Condominio Exemplo", "agencia", "3069", "cod_oper_pe", "0001", "conta_corrente", "12345", "dac_conta", "6");
            // A type E detail with a barcode; valor_pagto 15075 is cents.
            ds.Tabela("Detalhes").Linha("id_header_lote", 1, "tipo_pagto_sigadm", "E", "codigo_barras", "836200000005667800481000180975657313001589636081",
                "data_pagto", "18122026", "vencto_lancto", "20122026", "valor_pagto", "15075", "pagto_autorizado", "0",
                "identificacao", "4521", "seu_numero", "00007788");
            Bancos bancos = new Bancos();
            bancos.Codigo_Banco = 237;

            string[] linhas = Dados.Linhas(bancos.Montar_Arquivo_Pagto_Eletronico(ds).ToString());

            // The first characters of the three lines, joined, must read 019, one each for the
            // batch header, the detail and the trailer.
            Assert.Equal("019", string.Concat(linhas.Select(l => l.Campo(1, 1))));
            Assert.All(linhas, l => Assert.Equal(1000, l.Length));
            // 15075 cents are padded to 15 digits at 120-134.
            Assert.Equal("000000000015075", linhas[1].Campo(120, 134));
            // seu_numero sits at 960-967, near the end of the 1000-column record.
            Assert.Equal("00007788", linhas[1].Campo(960, 967));
        }
    }
}
