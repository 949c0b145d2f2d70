/*
 * Registers a boleto online through Bancos.CobrancaOnline against local Santander and Bradesco
 * servers. Each test checks the fields the server recorded for an accepted slip, then the error
 * code and text Bancos reports for a rejected one. The class fixture makes xUnit create one
 * CertificadoCliente for both tests and dispose of it after them. The certificate named in the
 * Santander account is therefore in the store while the tests run.
 */
using System;
using System.Data;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace BancosTelmerix.Tests
{
    /// <summary>
    /// Online boleto registration through Bancos.CobrancaOnline, against the stand-ins of
    /// stubs/servers on 127.0.0.1 (Santander: SOAP ticket then registration; Bradesco: JSON).
    /// </summary>
    public class CobrancaOnlineTests : IClassFixture<CertificadoCliente>
    {
        public CobrancaOnlineTests() { Dados.Cultura(); }

        /// <summary>
        /// Binding port 0 lets the system pick a free loopback port, which is read and released for
        /// the server to take.
        /// </summary>
        private static int PortaLivre()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int porta = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return porta;
        }

        private static DataRow Boleto(decimal valor)
        {
            return new DataTable().Linha("tipo_inscricao_pagador", "1", "inscricao_pagador", "12345678909", "nome_pagador", "Joao da Silva",
                "endereco_pagador", "Rua A", "NroEnd_Pagador", "10", "complemento_pagador", "Apto 101", "bairro_pagador", "Centro",
                "cidade_pagador", "Sao Paulo", "estado_pagador", "SP", "cep_pagador", "1310100", "nro_bancario", "123456", "recibo", 4521,
                "vencimento", new DateTime(2026, 12, 20), "valor_titulo", valor, "dias_baixa", 30, "perc_multa", 2.00m, "dias_multa", 1,
                "vr_desconto", 0m, "vr_desconto2", 0m, "vr_juros", 0m, "vr_multa", 3.02m, "carteira", "09", "uso_empresa", "4521",
                "data_desconto", DBNull.Value, "data_desconto2", DBNull.Value);
        }

        [Fact]
        public void Registro_online_Santander()
        {
            using (SantanderCobrancaServer servidor = new SantanderCobrancaServer(PortaLivre()).Start())
            {
                DataRow conta = new DataTable().Linha("banco", 33, "url_servico", servidor.UrlTicket, "url_registro", servidor.UrlRegistro,
                    "certificado", CertificadoCliente.Nome, "cod_estacao", "AB12", "convenio", "12345", "ambiente_producao", false,
                    "data_agendamento", new DateTime(2026, 12, 10), "data_desconto", DBNull.Value);
                Bancos bancos = new Bancos();

                bancos.CobrancaOnline(conta, Boleto(150.75m));

                Assert.Equal("00", bancos.CO_Cod_Erro());
                // Outside production the NSU carries the "TST" prefix; the ticket carried the slip.
                var dados = servidor.Registrados["TST00004521"];
                Assert.Equal("000012345", dados["CONVENIO.COD-CONVENIO"]);
                // 150.75 goes out in cents, 15075, left-padded with zeros to 13 digits, and the
                // convenio 12345 above is padded the same way to 9.
                Assert.Equal("0000000015075", dados["TITULO.VL-NOMINAL"]);
                Assert.Equal("20122026", dados["TITULO.DT-VENCTO"]);
                Assert.Equal("0000000123456", dados["TITULO.NOSSO-NUMERO"]);

                bancos.CobrancaOnline(conta, Boleto(0m));

                // CO_Cod_Erro and CO_Descr_Erro describe the last call only, here the slip with
                // value 0.
                Assert.Equal("20", bancos.CO_Cod_Erro());
                Assert.Equal("VALOR NOMINAL INVALIDO", bancos.CO_Descr_Erro());
            }
        }

        [Fact]
        public void Registro_online_Bradesco()
        {
            using (BradescoCobrancaServer servidor = new BradescoCobrancaServer(PortaLivre()).Start())
            {
                DataRow conta = new DataTable().Linha("banco", 237, "url_registro", servidor.Url, "tipo_inscricao_cedente", "2",
                    "inscricao_cedente", "11222333000181", "cod_agencia", "3069", "conta_corrente", "12345", "data_agendamento", new DateTime(2026, 12, 10));
                Bancos bancos = new Bancos();

                bancos.CobrancaOnline(conta, Boleto(150.75m));

                Assert.Equal("0", bancos.CO_Cod_Erro());
                var pedido = servidor.Registrados["4521"];
                // The company's CNPJ 11222333000181 is sent split, with the first 8 digits as
                // nuCPFCNPJ and the next 4 as filialCPFCNPJ.
                Assert.Equal("11222333", pedido["nuCPFCNPJ"]);
                Assert.Equal("0001", pedido["filialCPFCNPJ"]);
                Assert.Equal("30690000000" + "12345", pedido["nuNegociacao"]);
                Assert.Equal("15075", pedido["vlNominalTitulo"]);
                Assert.Equal("20.12.2026", pedido["dtVencimentoTitulo"]);
                // The seven-digit cep_pagador 1310100 comes out as 01310 and 100, the same as
                // padding it to 8 digits and splitting it 5 + 3.
                Assert.Equal("01310", pedido["cepPagador"]);
                Assert.Equal("100", pedido["complementoCepPagador"]);

                DataRow vencido = Boleto(150.75m);
                vencido["vencimento"] = new DateTime(2026, 12, 1);
                // Only the due date differs from the accepted slip, and it now falls nine days
                // before the account's data_agendamento.
                bancos.CobrancaOnline(conta, vencido);

                Assert.Equal("1", bancos.CO_Cod_Erro());
                Assert.Equal("dtVencimentoTitulo anterior a dtEmissaoTitulo", bancos.CO_Descr_Erro());
            }
        }
    }
}
