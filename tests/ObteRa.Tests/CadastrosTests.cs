using System.Data;
using System.Linq;
using Xunit;

namespace ObteRa.Tests
{
    // O1: cadastros e listas (grupos A a G do inventário) pelo stand-in do SQL Server.
    public class CadastrosTests
    {
        [Fact]
        public void Tipos_de_conta_bancaria_lista_e_alteracao_com_log()
        {
            using (var amb = new Ambiente())
            {
                amb.Resposta("CNDSP_TIPOS_CONTAS_BANCARIAS_LISTA", Ambiente.Tabela("t", new[] { "codigo", "descricao" }, new object[] { "1", "Conta corrente" }, new object[] { "2", "Poupança" }));

                DataTable dt = new TiposContasBancarias().Lista(null, null, "");
                Assert.Equal(new[] { "Conta corrente", "Poupança" }, dt.Rows.Cast<DataRow>().Select(r => r["descricao"].ToString()));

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

                var taloes = new TaloesCheque("maria");
                Assert.Equal("120", taloes.ListarTaloes(7, null, null).Rows[0]["ult_cheque"]);

                taloes.TaloesOperacao('I', 7, "A", 121, 140, new System.DateTime(2026, 12, 1), "Joao", null);
                Assert.Contains(amb.Comandos(), c => c.StartsWith("EXEC CNDSP_TALOESCHEQUES_OPERACAO | @p_Tp=I | @p_Conta_Bancaria=7 | @p_Serie=A | @p_Prim_Cheque=121 | @p_Ult_Cheque=140") && c.Contains("@p_UserName=maria"));
            }
        }
    }
}
