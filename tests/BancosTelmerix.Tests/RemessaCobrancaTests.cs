/*
 * Builds collection remittances with Bancos.Montar_Arquivo_Cobranca from the Headers and Recibos
 * tables that Cobranca.Movimento prepares for the given bank codes, one file per header row, and
 * checks fields by 1-based position. Several tests then give a produced or hand-made file to
 * Recibos_Remetidos, which picks a reader from the code at the start of the first line. It returns
 * a List<string[]> of listed receipts or, when the only receipts carry parcel code 0000, a plain
 * List<string>. The last two tests cover a code-85 file with a fine segment and a flash layout
 * whose breakdown text is cut to its width.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Xunit;

namespace BancosTelmerix.Tests
{
    /// <summary>Collection remittance and the receipts inside one, through Bancos.</summary>
    public class RemessaCobrancaTests
    {
        /// <summary>
        /// pt-BR is set before each test because a new instance is created per test.
        /// </summary>
        public RemessaCobrancaTests() { Dados.Cultura(); }

        /// <summary>
        /// Rows follow the order of the codes given: Headers and Recibos row 0 belong to 756, row 1
        /// to 33 and row 2 to 422.
        /// </summary>
        private static DataSet Movimento()
        {
            // Sicoob and Santander (CNAB 240), Safra (CNAB 400, two-digit inscription types).
            DataSet ds = Cobranca.Movimento(756, 33, 422);
            // A bank number for the receipt of code 33, which must appear unchanged at 38-50 of
            // its P.
            ds.Tables["Recibos"].Rows[1]["nro_bancario"] = "0000000123456";
            // The 400 layout of 422 gets a two-digit inscription type and a five-digit agency.
            ds.Tables["Headers"].Rows[2]["tipo_inscricao_cedente"] = "02";
            ds.Tables["Headers"].Rows[2]["cod_agencia"] = "03069";
            ds.Tables["Recibos"].Rows[2]["tipo_inscricao_sacado"] = "01";
            return ds;
        }

        [Fact]
        public void Remessa_de_cobranca_um_arquivo_por_header_no_layout_do_banco()
        {
            DataSet ds = Movimento();

            List<StringBuilder> arquivos = new Bancos().Montar_Arquivo_Cobranca(ds);

            // One StringBuilder per header row, in header order.
            Assert.Equal(3, arquivos.Count);
            string[] sicoob = Dados.Linhas(arquivos[0].ToString());
            string[] santander = Dados.Linhas(arquivos[1].ToString());
            string[] safra = Dados.Linhas(arquivos[2].ToString());

            // File header, batch header, P, Q, R, batch trailer, file trailer.
            Assert.Equal(7, sicoob.Length);
            Assert.All(sicoob.Concat(santander), l => Assert.Equal(240, l.Length));
            Assert.All(safra, l => Assert.Equal(400, l.Length));
            // Building writes each header's line width back into tam_linha: 240, 240 and 400.
            Assert.Equal(new object[] { 240, 240, 400 }, ds.Tables["Headers"].Rows.Cast<DataRow>().Select(r => r["tam_linha"]).ToArray());

            // Segment P: nosso número, document number, due date and amount (FEBRABAN positions).
            string p = sicoob[2];
            Assert.Equal("756", p.Campo(1, 3));
            Assert.Equal("P", p.Campo(14, 14));
            // With no nro_bancario on this receipt the builder composes the number at 38-57, and
            // only its first ten characters are pinned.
            Assert.StartsWith("0000123456", p.Campo(38, 57));
            // The receipt 4521 is padded to 15 digits as the document number; 4522 and 4523 appear
            // in the other two files.
            Assert.Equal("000000000004521", p.Campo(63, 77));
            Assert.Equal("20122026", p.Campo(78, 85));
            Assert.Equal("000000000015075", p.Campo(86, 100));
            // The next record is the Q, with the payer name at 34-73 and the postal code at
            // 129-136.
            Assert.Equal("Joao da Silva", sicoob[3].Campo(34, 73).Trim());
            Assert.Equal("01310100", sicoob[3].Campo(129, 136));

            Assert.Equal("033", santander[2].Campo(1, 3));
            // For 33, the nro_bancario set in Movimento appears verbatim at 38-50.
            Assert.Equal("0000000123456", santander[2].Campo(38, 50));
            Assert.Equal("000000000004522", santander[2].Campo(63, 77));
            Assert.Equal("000000000015075", santander[2].Campo(86, 100));

            // In the 400 layout receipt 4523 is padded to ten digits at 111-120, the due date
            // takes six digits in ddMMyy form, and the amount is 13-digit cents.
            Assert.Equal("0000004523", safra[1].Campo(111, 120));
            Assert.Equal("201226", safra[1].Campo(121, 126));
            Assert.Equal("0000000015075", safra[1].Campo(127, 139));
            // This layout writes the payer name in upper case.
            Assert.Equal("JOAO DA SILVA", safra[1].Campo(235, 274).Trim());
        }

        [Fact]
        public void Recibos_remetidos_le_de_volta_o_que_a_remessa_gravou()
        {
            // The company's field carries wallet, occurrence, a parcel code and the receipt, which
            // the reader takes back from the file (240: positions 196-220; 400: 38-62).
            DataSet ds = Cobranca.Movimento(756, 422);
            // With only two codes, row 1 belongs to 422 here.
            ds.Tables["Headers"].Rows[1]["tipo_inscricao_cedente"] = "02";
            ds.Tables["Headers"].Rows[1]["cod_agencia"] = "03069";
            ds.Tables["Recibos"].Rows[1]["tipo_inscricao_sacado"] = "01";
            // 000101, a space, 01, four spaces, parcel code 0201 and receipt 00004521 make 25
            // characters, exactly the width of 196-220 and of 38-62.
            ds.Tables["Recibos"].Rows[0]["uso_empresa"] = "000101" + " " + "01" + "    " + "0201" + "00004521";
            ds.Tables["Recibos"].Rows[1]["uso_empresa"] = "000101" + " " + "01" + "    " + "0201" + "00004522";
            List<StringBuilder> arquivos = new Bancos().Montar_Arquivo_Cobranca(ds);

            // Each file goes to a fresh Bancos, since the reader is chosen from the file's own
            // first line.
            List<string[]> sicoob = Assert.IsType<List<string[]>>(new Bancos().Recibos_Remetidos(arquivos[0].ToString()));
            List<string[]> safra = Assert.IsType<List<string[]>>(new Bancos().Recibos_Remetidos(arquivos[1].ToString()));

            Assert.Single(sicoob);
            // Index 0 holds the parcel code and index 1 the receipt, both from the tail of that
            // field; index 5 holds the Q name and index 8 the leading 000101.
            Assert.Equal(new[] { "0201", "00004521" }, sicoob[0].Take(2).ToArray());
            Assert.Equal("Joao da Silva", sicoob[0][5].Trim());
            Assert.Equal("000101", sicoob[0][8]);

            Assert.Single(safra);
            // The 400 reader adds the bank number at index 2, the 13-digit amount at index 3 and
            // the due date in dd/MM/yyyy form at index 7.
            Assert.Equal(new[] { "0201", "00004522", "000123456" }, safra[0].Take(3).ToArray());
            Assert.Equal("0000000015075", safra[0][3]);
            Assert.Equal("20/12/2026", safra[0][7]);
        }

        [Fact]
        public void Recibos_remetidos_Unicred_Cooperativa_le_o_nosso_numero_gravado()
        {
            DataSet ds = Cobranca.Movimento(136);
            // This layout takes agency, account and wallet from the receipt row.
            DataRow recibo = ds.Tables["Recibos"].Rows[0];
            // The wallet and the added columns sit on the receipt row; Columns.Add(name) makes
            // string columns, so impr_banco holds the text False.
            recibo["Carteira"] = "001";
            foreach (string[] c in new[] { new[] { "impr_banco", "False" }, new[] { "cad_Multa", "2" }, new[] { "cod_agencia", "03069" },
                new[] { "conta_corrente", "00001234565" } })
            {
                recibo.Table.Columns.Add(c[0]);
                recibo[c[0]] = c[1];
            }
            string arquivo = new Bancos().Montar_Arquivo_Cobranca(ds)[0].ToString();

            List<string[]> recibos = Assert.IsType<List<string[]>>(new Bancos().Recibos_Remetidos(arquivo));

            // The reader returns the eleven-digit number written in the file at index 2, and the
            // amount in 13-digit cents at index 3.
            Assert.Equal("00000123456", recibos.Single()[2]);
            Assert.Equal("0000000015075", recibos[0][3]);
        }

        [Fact]
        public void Recibos_remetidos_Santander_depois_de_uma_parcela_zerada()
        {
            // A P with code "0000" and its Q, then an ordinary P/Q pair: the ordinary one is listed.
            string arquivo = Dados.Arquivo(
                Dados.Registro(240, 1, "03300000"),
                Dados.Registro(240, 1, "0330001300001P", 209, "0000", 213, "00004521"),
                Dados.Registro(240, 1, "0330001300002Q", 34, "Joao da Silva"),
                Dados.Registro(240, 1, "0330001300003P", 209, "0201", 213, "00004522"),
                Dados.Registro(240, 1, "0330001300004Q", 34, "Maria Souza"));

            // Hand-made file: each P holds the parcel code at 209-212 and the receipt at 213-220,
            // and each Q holds the name at 34.
            List<string[]> recibos = Assert.IsType<List<string[]>>(new Bancos().Recibos_Remetidos(arquivo));

            // The 0000 receipt is left out, and the listed one keeps the name of its own Q rather
            // than the one before it.
            Assert.Single(recibos);
            Assert.Equal("00004522", recibos[0][1]);
            Assert.Equal("Maria Souza", recibos[0][5].Trim());
        }

        [Fact]
        public void Remessa_so_com_parcelas_zeradas_devolve_a_lista_de_recibos()
        {
            // Code "0000" marks a receipt the list keeps apart: with no other, the result is the
            // plain list of those receipts.
            DataSet ds = Cobranca.Movimento(756);
            // The only receipt gets parcel code 0000 in the same 25-character form as above.
            ds.Tables["Recibos"].Rows[0]["uso_empresa"] = "000101" + " " + "01" + "    " + "0000" + "00004521";
            string arquivo = new Bancos().Montar_Arquivo_Cobranca(ds)[0].ToString();

            object recibos = new Bancos().Recibos_Remetidos(arquivo);

            // With no ordinary receipt the result is a List<string> of the 0000 receipts' numbers.
            Assert.Equal("00004521", Assert.IsType<List<string>>(recibos)[0]);
        }

        [Fact]
        public void Parcela_zerada_nao_manda_os_recibos_seguintes_para_a_lista_de_recusados()
        {
            // Caixa: the first receipt has parcel code 0000, the second a normal one (0201).
            string arquivo = Dados.Arquivo(
                Dados.Registro(240, 1, "10400000"),
                Dados.Registro(240, 1, "1040001300001P 01", 209, "000000004520"),
                Dados.Registro(240, 1, "1040001300002Q 01", 34, "Joao da Silva"),
                Dados.Registro(240, 1, "1040001300003P 01", 209, "020100004521"),
                Dados.Registro(240, 1, "1040001300004Q 01", 34, "Maria Souza"),
                Dados.Registro(240, 1, "10499999"));

            // With code 104, 209-220 hold the parcel code and then the receipt: 0000 with
            // 00004520, then 0201 with 00004521.
            List<string[]> recibos = Assert.IsType<List<string[]>>(new Bancos().Recibos_Remetidos(arquivo));

            // Only the 0201 receipt is listed, paired with the name from its own Q.
            Assert.Equal(new[] { "0201", "00004521" }, recibos.Single().Take(2).ToArray());
            Assert.Equal("Maria Souza", recibos[0][5].Trim());
        }

        [Fact]
        public void Remessa_Ixbevik_carteira_18_com_multa_usa_o_mesmo_codigo_de_banco_em_todos_os_registros()
        {
            DataSet ds = Cobranca.Movimento(85);
            // Carteira 18 with the fine that Movimento supplies gives an R segment after the Q.
            ds.Tables["Headers"].Rows[0]["carteira"] = "18";

            string[] linhas = Dados.Linhas(new Bancos().Montar_Arquivo_Cobranca(ds)[0].ToString());

            // File header, batch header, P, Q, R (the fine), batch trailer, file trailer.
            Assert.Equal("R", linhas[4].Campo(14, 14));
            // Every record, headers and trailers included, starts with 001, not 085.
            Assert.All(linhas, l => Assert.Equal("001", l.Campo(1, 3)));
        }

        [Fact]
        public void Remessa_Itau_flash_corta_a_descricao_de_verba_mais_longa_que_a_largura()
        {
            // Carteira 112 with flash layout "XX1": the item breakdown starts on front line 2,
            // column 55, 20 wide, on 80-column lines; no other field is placed.
            DataSet ds = Cobranca.Movimento(341);
            DataRow h = ds.Tables["Headers"].Rows[0];
            // Carteira 112 goes on both the header and the receipt row, and layout code XX1 on the
            // header.
            h["carteira"] = "112";
            h["codigo_layout"] = "XX1";
            DataRow r = ds.Tables["Recibos"].Rows[0];
            r["Carteira"] = "112";
            // String columns the flash builder reads from the receipt row; all of them stay
            // without values except conta_bancaria_condo and origem.
            foreach (string c in new[] { "conta_bancaria_condo", "origem", "param_especie", "instrucao_1", "instrucao_2", "codigo_layout",
                "endereco_sacado_2", "aos_cuidados", "leg_condomino", "nome_benef", "endereco_benef", "cod_locatario", "nome_locatario", "cod_imovel",
                "endereco_imovel", "mes_compet", "ano_compet" })
                r.Table.Columns.Add(c);
            // conta_bancaria_condo 10 matches conta_bancaria 10 of the Lotes row.
            r["conta_bancaria_condo"] = "10";
            r["origem"] = "1";
            ds.Tabela("Lotes").Linha("conta_bancaria", 10, "carteira", "112", "conta_bancaria_condo", 10, "cod_agencia_condo", "3069",
                "cc_cad_condo", "12345", "agencia_cedente_condo", "3069", "conta_corrente_condo", "12345", "inscricao_cedente_condo", "11222333000181",
                "Tipo_Insc_cedente_Condo", "02");
            // One MsgFlash row of tipo F with empty text.
            ds.Tabela("MsgFlash").Linha("tipo", "F", "mensagem", "");
            // Item 1 of receipt 4521, whose description has 38 characters, more than the 20 the
            // layout allows.
            ds.Tables["Mensagens"].Linha("recibo", 4521, "tipo", "0", "nro_item", 1, "msg", "TAXA CONDOMINIAL ORDINARIA DE DEZEMBRO");
            DataTable layout = ds.Tabela("Layout");
            layout.Columns.Add("codigo_flash");
            // Upper-case names each become an int pair LINHA_name and POSICAO_name, and lower-case
            // names one int column; codigo_flash stays a string.
            foreach (string c in new[] { "qtde_linhas_frente", "tam_linhas_frente", "linha_inicial_verbas", "posicao_verbas", "tam_descr_verbas",
                "titulo_verbas", "totalizar_verbas", "tam_ender_benef", "linha_inicial_mensagens", "linhas_msg_verso", "DADOS_LOCATARIO",
                "DADOS_IMOVEL", "AOS_CUIDADOS", "ENDER_SACADO_2", "NOME_CONDOMINO", "RECIBO", "VENCIMENTO", "DATA_EMISSAO", "AGENCIA_CONTA",
                "PAGADOR", "VALOR", "BENEF", "INSCR_BENEF", "ENDER_BENEF", "ENDER_SACADO", "CARTEIRA", "ESPECIE", "NRO_DOC", "ESPECIE_DOC",
                "NOSSO_NUMERO", "ACEITE" })
                foreach (string n in c == c.ToUpper() ? new[] { "LINHA_" + c, "POSICAO_" + c } : new[] { c })
                    layout.Columns.Add(n, typeof(int));
            // Every layout column starts at 0, so only the values set below place anything.
            DataRow l = layout.NewRow();
            foreach (DataColumn c in layout.Columns)
                l[c] = 0;
            l["codigo_flash"] = "XX1";
            l["qtde_linhas_frente"] = 4;
            l["tam_linhas_frente"] = 80;
            l["linha_inicial_verbas"] = 2;
            l["posicao_verbas"] = 55;
            l["tam_descr_verbas"] = 20;
            layout.Rows.Add(l);

            string[] linhas = Dados.Linhas(new Bancos().Montar_Arquivo_Cobranca(ds)[0].ToString());

            // The front record carries line 2 ("02") with the description cut to its 20 columns.
            string frente = linhas.Single(x => x.StartsWith("7XX1"));
            // After the 7XX1 prefix: line number 02, then 54 blanks for columns 1-54, then the
            // first 20 characters of the description at column 55.
            Assert.Equal("02" + new string(' ', 54) + "TAXA CONDOMINIAL ORD", frente.Substring(4, 130).TrimEnd());
        }
    }
}
