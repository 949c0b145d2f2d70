/*
 * Builds the input DataSet of a collection remittance. For each bank code given there is one
 * Headers row and one Recibos row, joined by id and id_Header, and the Mensagens table is present
 * but empty.
 */
using System;
using System.Data;

namespace BancosTelmerix.Tests
{
    /// <summary>The collection remittance's input (Headers, Recibos, Mensagens) for one receipt per header.</summary>
    internal static class Cobranca
    {
        public static DataSet Movimento(params int[] bancos)
        {
            DataSet ds = new DataSet();
            // Adding a row and clearing it leaves Mensagens with its columns but no rows, and with
            // no bank codes it is the only table built.
            ds.Tabela("Mensagens").Linha("recibo", 0, "tipo", "F", "nro_item", 1, "msg", "");
            ds.Tables["Mensagens"].Rows.Clear();
            int id = 0;
            // Ids count from 1, so Movimento(33, 237) gives header 1 for bank 33 with receipt 4521
            // and header 2 for bank 237 with receipt 4522.
            foreach (int banco in bancos)
            {
                id++;
                ds.Tabela("Headers").Linha("id", id, "codigo_banco", banco, "data_gravacao", new DateTime(2026, 12, 10), "tam_linha", 0,
                    "cod_agencia", "030695", "conta_corrente", "0000001234565", "agencia_cedente", "30690012345", "inscricao_cedente", "11222333000181",
                    "tipo_inscricao_cedente", "2", "nome_empresa", "Condominio Exemplo", "numero_arquivo", 7, "carteira", "1", "conta_bancaria", 10,
                    "Ocorrencia_Remessa", "R", "impr_banco", false, "codigo_layout", "");
                // uso_empresa repeats the receipt number padded on the right to 25 characters, as
                // 4521 followed by 21 spaces.
                ds.Tabela("Recibos").Linha("id_Header", id, "isento", 0, "debito_automatico", 0, "recibo", 4520 + id, "vencimento", new DateTime(2026, 12, 20),
                    "Vr_titulo", 150.75m, "nro_bancario", "123456", "nome_Sacado", "Joao da Silva", "endereco_Sacado", "Rua A 10", "bairro_Sacado", "Centro",
                    "cep_sacado", "01310100", "cidade_Sacado", "Sao Paulo", "estado_sacado", "SP", "inscricao_sacado", "12345678909", "tipo_inscricao_sacado", "1",
                    "vr_desconto", 0m, "data_desconto", DBNull.Value, "vr_juros", 0m, "vr_multadiaria", 0m, "perc_juros_mensal", 0m, "vr_Multa", 3.02m,
                    "perc_multa", 2m, "data_multa", new DateTime(2026, 12, 21), "vr_oferta_seguro", DBNull.Value, "data_limite_oferta", DBNull.Value,
                    "limite_pagto", new DateTime(2027, 1, 20), "sistema", 1, "param_enviar_protesto", "3", "param_dias_protesto", "0",
                    "uso_empresa", (4520 + id).ToString().PadRight(25), "cod_devolucao", "2", "prazo_Pagto", 30, "dados_unidade", "Apto 101",
                    "multa_serv", 0m, "email_unidade", "", "Carteira", "1");
            }
            return ds;
        }
    }
}
