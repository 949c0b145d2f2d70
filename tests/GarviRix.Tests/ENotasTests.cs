/*
 * Takes the service client through a full round against a local NfseServidor: register a company
 * and read it back, request a note and find it authorized with its value, external id and number
 * 1, cancel it and see the new status, then use another API key and expect the server's error list
 * to surface as GoExceptionOperacional.
 */
using System;
using GarviRix.eNotas;
using GarviRix.eNotas.DTO;
using Xunit;

namespace GarviRix.Tests
{
    public class ENotasTests
    {
        [Fact]
        public void ENotas_CadastraEmpresaEmiteEConsultaNota()
        {
            using (servers.NfseServidor servidor = new servers.NfseServidor())
            {
                ENotasService enotas = new ENotasService(servidor.Url + "enotas/", servidor.ChaveENotas);

                string empresaId = enotas.CadastrarEmpresa(new EmpresaDTO { Cnpj = "11444777000161", RazaoSocial = "PRESTADORA LTDA", InscricaoMunicipal = "1234567", OptanteSimplesNacional = true });
                Assert.Equal("PRESTADORA LTDA", enotas.ConsultarEmpresa(empresaId).RazaoSocial);

                string nfeId = enotas.SolicitarEmissao(empresaId, new NFeDTO { IdExterno = "RPS-101", ValorTotal = 150.00m, Cliente = new ClienteDTO { Nome = "CLIENTE UM LTDA", CpfCnpj = "22333444000155" } });
                NFeDTO nota = enotas.ConsultarNotaFiscalAsync(empresaId, nfeId).GetAwaiter().GetResult();
                Assert.Equal("Autorizada", nota.Status);
                Assert.Equal(150.00m, nota.ValorTotal);
                Assert.Equal("RPS-101", nota.IdExterno);
                Assert.Equal(1, nota.Numero);

                enotas.SolicitarCancelamento(empresaId, nfeId);
                Assert.Equal("Cancelada", enotas.ConsultarNotaFiscalAsync(empresaId, nfeId).GetAwaiter().GetResult().Status);

                // Another API key: the gateway's error list becomes GoExceptionOperacional.
                ENotasService outraChave = new ENotasService(servidor.Url + "enotas", "chave-errada");
                // The client built just above omits the trailing slash used earlier, and the call
                // still reaches the endpoint that reports the key error.
                GoExceptionOperacional erro = Assert.Throws<GoExceptionOperacional>(() => outraChave.ConsultarEmpresa(empresaId));
                Assert.Contains("Chave de API inválida.", erro.Message);
            }
        }
    }
}
