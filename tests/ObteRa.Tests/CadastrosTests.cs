/*
 * Tests ObteRa data-access classes against canned answers written by Ambiente. Each test writes
 * XML for a procedure or table name and calls one list or operation method. It then checks the
 * returned rows and the line the call left in the command log. Procedure calls log as "EXEC name"
 * followed by " | @param=value" pairs, and queries as "SQL" and their text; a null argument logs
 * as nothing after "=". Tests needing roles call PapeisTeste.Ativar before creating Ambiente,
 * whose constructor restores the process configuration.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace ObteRa.Tests
{
    // Cadastros e listas pelo stand-in do SQL Server.
    public class CadastrosTests
    {
        [Fact]
        public void Tipos_de_conta_bancaria_lista_e_alteracao_com_log()
        {
            using (var amb = new Ambiente())
            {
                amb.Resposta("CNDSP_TIPOS_CONTAS_BANCARIAS_LISTA", Ambiente.Tabela("t", new[] { "codigo", "descricao" }, new object[] { "1", "Conta corrente" }, new object[] { "2", "Poupança" }));

                // Null bounds and an empty filter still return both written rows, in the order
                // written.
                DataTable dt = new TiposContasBancarias().Lista(null, null, "");
                Assert.Equal(new[] { "Conta corrente", "Poupança" }, dt.Rows.Cast<DataRow>().Select(r => r["descricao"].ToString()));

                // The update logs the code and the new description as parameters.
                new TiposContasBancarias().Operacao('U', 2, "Poupança conjunta");
                Assert.Contains("EXEC CNDSP_TIPOS_CONTAS_BANCARIAS_OPERACAO | @p_Tp=U | @p_CODIGO=2 | @p_DESCRICAO=Poupança conjunta", amb.Comandos());
            }
        }

        [Fact]
        public void Municipios_lista_e_cidade_de_um_codigo()
        {
            using (var amb = new Ambiente())
            {
                amb.Resposta("CNDSP_MUNICIPIOS_LISTA", Ambiente.Tabela("t", new[] { "codigo", "cidade", "estado" }, new object[] { "3550308", "São Paulo", "SP" }));
                // Answers the query on ilmunic. The code the query asked for is checked through
                // its log line.
                amb.Resposta("ilmunic", Ambiente.Tabela("t", new[] { "cidade" }, new object[] { "Campinas" }));

                Assert.Equal("SP", new Municipios().ListarMunicipios(null, null, "São", null, null, null).Rows[0]["estado"]);
                Assert.Equal("Campinas", new Municipios().ListarCidade(3509502));
                Assert.Contains("SQL Select cidade from ilmunic where codigo = @p_Codigo | @p_Codigo=3509502", amb.Comandos());
            }
        }
        [Fact]
        public void Taloes_de_cheque_lista_e_inclusao()
        {
            // Papéis (administrador) antes do Ambiente: o System.Web troca a configuração ao iniciar.
            PapeisTeste.Ativar();
            using (var amb = new Ambiente())
            {
                amb.Resposta("CNDSP_TALOESCHEQUES_LISTA", Ambiente.Tabela("t", new[] { "nro_talao", "prim_cheque", "ult_cheque" }, new object[] { "3", "101", "120" }));

                // The constructor's user name reaches the operation as @p_UserName.
                var taloes = new TaloesCheque("maria");
                Assert.Equal("120", taloes.ListarTaloes(7, null, null).Rows[0]["ult_cheque"]);

                taloes.TaloesOperacao('I', 7, "A", 121, 140, new System.DateTime(2026, 12, 1), "Joao", null);
                // Only the leading parameters and the user are checked, not how the date is
                // logged.
                Assert.Contains(amb.Comandos(), c => c.StartsWith("EXEC CNDSP_TALOESCHEQUES_OPERACAO | @p_Tp=I | @p_Conta_Bancaria=7 | @p_Serie=A | @p_Prim_Cheque=121 | @p_Ult_Cheque=140") && c.Contains("@p_UserName=maria"));
            }
        }

        [Fact]
        public void Inclusao_curta_de_conta_bancaria_manda_o_pagamento_eletronico_e_nao_o_tipo_de_conta()
        {
            PapeisTeste.Ativar();
            using (var amb = new Ambiente())
            {
                // The short overload sends an empty account type and electronic payment set to 1,
                // as asserted below.
                new ContasBancarias("maria").Inserir(31, 341, "1234", "Centro", "12345", 7, "Cond. Aurora", null);

                // Assert.Single returns the one matching line and fails on none or several.
                string cmd = Assert.Single(amb.Comandos(), c => c.StartsWith("EXEC CNDSP_CONTASBANCARIAS_OPERACAO"));
                Assert.Contains("| @p_tipo_cta= | @p_pg_elet_desaut=1 |", cmd);
            }
        }

        [Fact]
        public void Clientes_lista_e_exclusao()
        {
            using (var amb = new Ambiente())
            {
                amb.Resposta("CNDSP_CLIENTES_SEL", Ambiente.Tabela("t", new[] { "codigo", "nome" }, new object[] { "310", "Ana Souza" }));

                // 'F' and true log as @p_Tp_pessoa=F and @p_Condomino=True.
                Assert.Equal("Ana Souza", new Clientes().Listar(null, null, "Ana", 'F', null, true, null, null, null, null).Rows[0]["nome"]);

                new Clientes().Excluir(310);
                Assert.Contains(amb.Comandos(), c => c.StartsWith("EXEC CNDSP_CLIENTES_SEL | @p_Cod_ini= | @p_Cod_fin= | @p_Nome=Ana | @p_Tp_pessoa=F | @p_Cpf_Cnpj= | @p_Condomino=True"));
                // The delete sends only the code; the other fields go empty.
                Assert.Contains(amb.Comandos(), c => c.StartsWith("EXEC CNDSP_CAD_CLIENTES_OPERACAO | @P_Tp=D | @P_codigo=310 | @P_nome= |"));
            }
        }

        [Fact]
        public void Empresas_da_contabilidade_de_quem_nao_e_administrador_vem_filtradas_pelo_usuario()
        {
            PapeisTeste.Ativar();
            // Makes the given user the current member, not an administrator; the finally undoes it
            // for later tests.
            MembrosTeste.Ativar("maria");
            try
            {
                using (var amb = new Ambiente())
                {
                    new Empresa_Contabilidade().ListaEmpresas();
                    // For a non-administrator, the list is filtered through @p_USERNAME.
                    Assert.Contains("EXEC CNDSP_EMPRESAS_CONTABILIDADE_LISTA | @p_CODIGO= | @p_NOME= | @p_CNPJ= | @p_USERNAME=maria", amb.Comandos());
                }
            }
            finally
            {
                MembrosTeste.Desativar();
            }
        }

        [Fact]
        public void Parametros_da_remessa_de_cobranca_gravam_o_cedente_e_a_gravacao_do_protesto()
        {
            using (var amb = new Ambiente())
            {
                // An answer with a codigo column and no rows.
                amb.Resposta("CNDSP_GERACAO_REMESSA_COBRANCA_PARAMETROS", Ambiente.Tabela("t", new[] { "codigo" }));

                new ParamGeracaoArquivoRemessaCobranca().OperacaoParamGeracaoArqRemessaCobranca('U', 341, 15, 123456m, "S");
                // The null protest, protest-days and type values log empty, and 123456m logs
                // without decimals.
                Assert.Contains("EXEC CNDSP_GERACAO_REMESSA_COBRANCA_PARAMETROS | @p_Operacao=U | @p_Codigo=341 | @p_Remessa=15 | @p_Protesto= | @p_DiasProtesto= | @p_Nro_Cedente=123456 | @p_GravarProtesto=S | @p_Especie=", amb.Comandos());
            }
        }

        [Fact]
        public void Empresa_gerencial_nome_e_municipio()
        {
            using (var amb = new Ambiente())
            {
                amb.Resposta("ger_Empresas", Ambiente.Tabela("t", new[] { "nome", "cnpj", "cod_dimob" }, new object[] { "Aurora Adm", "12345678000190", "3550308" }));

                DataRow empresa = new EmpresaGerencial().Nome_Empresa(5).Rows[0];

                Assert.Equal(new[] { "Aurora Adm", "3550308" }, new[] { empresa["nome"], empresa["cod_dimob"] });
                // The code 5 appears inside the query text as a literal, not as a parameter.
                Assert.Contains(amb.Comandos(), c => c.StartsWith("SQL select E.nome, E.cnpj, M.cod_dimob from ger_Empresas as E Left Join ilmunic as M on M.codigo = E.municipio_ibge where E.codigo = 5"));
            }
        }
    }
}
