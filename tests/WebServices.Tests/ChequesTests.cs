using System;
using System.Data;
using Xunit;

namespace WebServices.Tests
{
    /// <summary>T2: the condominium cheque run through SyraNor.Cheque → wsTalsaRia → Cheques: payables listed, print validated, cheque confirmed.</summary>
    public class ChequesTests
    {
        [Fact]
        public void Emissao_de_cheques_lista_valida_e_confirma()
        {
            using (Servicos ws = new Servicos(s =>
            {
                s.Resposta("CNDSP_EMISSAO_CHEQUES", Servicos.Tabela("Cheques", new[] { "id_cheque", "favorecido", "valor" },
                    new[] { typeof(int), typeof(string), typeof(decimal) }, new object[] { 31, "Elevadores Sul", 1250.40m }));
                s.Resposta("CNDSP_VALIDA_IMPRESSAO_CHEQUES", Servicos.Tabela("Retorno", new[] { "p_ret" }, new[] { typeof(bool) }, new object[] { true }));
                s.Resposta("CNDSP_EMISSAO_CHEQUES_CONFIRMA", Servicos.Tabela("Retorno", new[] { "p_Nro_Copia" }, new[] { typeof(int) }, new object[] { 2 }));
            }))
            {
                SyraNor.Parametros.Path_AdministracaoWeb = ws.Url;
                SyraNor.Parametros.Usuario = "operador";
                SyraNor.Parametros.Senha = "segredo";
                SyraNor.Parametros.ApplicationName = "/";
                SyraNor.Parametros.IdentifCliente = "cliente1";
                SyraNor.Cheque cheque = new SyraNor.Cheque("operador", "/", ws.Url + "wsTelmerixAutentica.asmx");
                DateTime dia = new DateTime(2026, 3, 10);

                DataTable pagar = cheque.ProcessaEmissaoCheque(dia.AddDays(-9), dia, 4, 4, null, 12, "A", null, "", "C", dia);
                Assert.Equal(1, pagar.Rows.Count);
                Assert.Equal("Elevadores Sul", pagar.Rows[0]["favorecido"]);
                Assert.Equal(1250.40m, pagar.Rows[0]["valor"]);

                Assert.True(cheque.ValidaImpressaoCheque(31, dia, 4, "AA", 100201));
                Assert.Equal(2, cheque.Confirma_Emissao_Cheque(31, 4, "AA", 100201, dia));

                string log = ws.Comandos();
                Assert.Contains("EXEC CNDSP_EMISSAO_CHEQUES | @p_DataInicial=2026-03-01 00:00:00", log);
                Assert.Contains("@p_Condominio=12 | @p_Bloco=A", log);
                Assert.Contains("EXEC CNDSP_VALIDA_IMPRESSAO_CHEQUES | @p_id_cheque=31", log);
                Assert.Contains("EXEC CNDSP_EMISSAO_CHEQUES_CONFIRMA | @p_Id_Cheque=31 | @p_ContaBancaria=4 | @p_Serie=AA | @p_Numero=100201", log);
                Assert.Contains("@p_UserName=operador", log);
            }
        }
    }
}
