/*
 * Exercises the lookup classes used by the screens against a fake service primed with one-row
 * tables, then checks what came back and the parameter text of each procedure call. Some lookups
 * are only called to leave a trace in the command log, and nothing is asserted on their results.
 * The two-argument plan-of-accounts overloads reach separate analysis procedures that have no
 * canned answer, so they return empty tables.
 */
using System;
using System.Data;
using Xunit;

namespace WebServices.Tests
{
    /// <summary>
    /// The look-ups of the 006 screens (TalsaRia.App_Code / NotasFiscais classes → 007 proxy →
    /// wsTalsaRia → 004): clients, NF companies, the two charts of accounts, managers, landlords, property
    /// types and the municipalities already integrated in the NFS-e export.
    /// </summary>
    public class ConsultasTests
    {
        [Fact]
        public void Consultas_de_clientes_empresas_planos_e_municipios()
        {
            using (Servicos ws = new Servicos(s =>
            {
                s.Resposta("CNDSP_CLIENTES_SEL", Servicos.Tabela("Clientes", new[] { "codigo", "nome" }, new[] { typeof(int), typeof(string) }, new object[] { 15, "ANA SOUZA" }));
                s.Resposta("NFSSP_EMPRESAS_LISTA", Servicos.Tabela("Empresas", new[] { "codigo", "nome" }, new[] { typeof(int), typeof(string) }, new object[] { 3, "TELMA SERVICOS" }));
                s.Resposta("CNDSP_PLADO_DE_CONTAS_LISTA", Servicos.Tabela("Plano", new[] { "cod_reduzido", "nome" }, new[] { typeof(int), typeof(string) }, new object[] { 101, "AGUA" }));
                s.Resposta("IMVSP_PLANO_DE_CONTAS_LISTA", Servicos.Tabela("Plano", new[] { "cod_reduzido", "nome" }, new[] { typeof(int), typeof(string) }, new object[] { 201, "ALUGUEL" }));
                // Two rows, so that the proxy's comma-joined string can be checked for both values
                // and their order.
                s.Resposta("NFSSP_MUNICIPIOS_INTEGRACAO_LISTA", Servicos.Tabela("Municipios", new[] { "cod_ibge" }, new[] { typeof(int) }, new object[] { 3525904 }, new object[] { 3513009 }));
            }))
            {
                // Runs before any lookup class is created; none of them is given an address by the
                // test.
                ws.Conectar();

                DataTable clientes = new TalsaRia.App_Code.Clientes().ListarClientes_Loockup(10, 20, "ANA", 'F', null, null, null, true, null, null);
                Assert.Equal("ANA SOUZA", clientes.Rows[0]["nome"]);
                Assert.Equal("TELMA SERVICOS", new TalsaRia.NotasFiscais.Global.EmpresaNf().ListaEmpresas(null, "TELMA", null, true).Rows[0]["nome"]);
                // The cast selects the one-argument overload, which the log shows reaching
                // CNDSP_PLADO_DE_CONTAS_LISTA and returning the primed row.
                Assert.Equal(101, new TalsaRia.App_Code.PlanoDeContas().ListarPlanoDeContas((int?)2).Rows[0]["cod_reduzido"]);
                // The two-argument form goes to CNDSP_PLANO_CONTAS_ANALISE_LISTA, which has no
                // canned answer, so zero rows is the expected result here.
                Assert.Equal(0, new TalsaRia.App_Code.PlanoDeContas().ListarPlanoDeContas(2, 101).Rows.Count);
                Assert.Equal(201, new TalsaRia.App_Code.PlanoDeContasIMV().ListarPlanoDeContas((int?)4).Rows[0]["cod_reduzido"]);
                Assert.Equal(0, new TalsaRia.App_Code.PlanoDeContasIMV().ListarPlanoDeContas(4, 201).Rows.Count);
                // The results of these three lookups are ignored; only their log lines are checked
                // below.
                new TalsaRia.App_Code.Gerentes().ListarGerentes(1, 9, "");
                new TalsaRia.App_Code.Locadores().ListarLocadores_Loockup(null, null, "JOSE", 'F', null, true);
                new TalsaRia.App_Code.Imoveis().ListarTiposLK(null, null, "CASA");
                // The two primed municipality codes come back joined by a comma, in row order, as
                // a single string.
                Assert.Equal("3525904,3513009", NovoProxy().ListarMunicipiosIntegracaoNotasFiscais("cliente1"));

                string log = ws.Comandos();
                Assert.Contains("EXEC CNDSP_CLIENTES_SEL | @p_Cod_ini=10 | @p_Cod_fin=20 | @p_Nome=ANA", log);
                // Null arguments appear as nothing after the equals sign, as with @p_CODIGO and
                // @p_CNPJ here.
                Assert.Contains("EXEC NFSSP_EMPRESAS_LISTA | @p_CODIGO= | @p_NOME=TELMA | @p_CNPJ= | @p_INTEGRA_GERENCIAL=True", log);
                Assert.Contains("EXEC CNDSP_PLADO_DE_CONTAS_LISTA", log);
                Assert.Contains("EXEC CNDSP_PLANO_CONTAS_ANALISE_LISTA", log);
                Assert.Contains("@p_COD_PLANO=2 | @p_COD_REDUZIDO=101", log);
                Assert.Contains("EXEC IMVSP_PLANO_DE_CONTAS_LISTA | @p_Cod_Plano=4", log);
                Assert.Contains("EXEC CNDSP_GERENTES_LISTA", log);
                Assert.Contains("EXEC IMVSP_LOCADORES_LISTA_LOOKUP | @P_CODIGO_INICIAL= | @P_CODIGO_FINAL= | @P_NOME=JOSE", log);
                // For the property-type lookup only the name filter is looked for in the log, not
                // a procedure name.
                Assert.Contains("CASA", log);
                Assert.Contains("EXEC IMVSP_PLANO_CONTAS_ANALISE_LISTA | @p_COD_PLANO=4 | @p_COD_REDUZIDO=201", log);
            }
        }

        /// <summary>
        /// Builds a wsTalsaRia proxy from the current static parameters, encrypting the password
        /// for the AutenticaWs header as the other tests do by hand.
        /// </summary>
        private static SyraNor.wsTalsaRia.wsTalsaRia NovoProxy()
        {
            return new SyraNor.wsTalsaRia.wsTalsaRia
            {
                Url = SyraNor.Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx",
                AutenticaWsValue = new SyraNor.wsTalsaRia.AutenticaWs { Usuario = SyraNor.Parametros.Usuario, Senha = SolvaDex.CryptorEngine.Encrypt(SyraNor.Parametros.Senha, true), ApplicationName = SyraNor.Parametros.ApplicationName }
            };
        }
    }
}
