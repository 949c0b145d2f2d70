/*
 * Drives the cheque work of SyraNor.Cheque against a fake service whose stored procedures answer
 * with canned tables, then checks both the returned values and the parameter text each procedure
 * received. The first test runs listing, print validation and confirmation in that order on the
 * same cheque id. The second writes print-log entries for three modules and checks which procedure
 * each call reaches. Both read the command log once all calls are done, so the assertions match
 * fragments anywhere in it.
 */
using System;
using System.Data;
using Xunit;

namespace WebServices.Tests
{
    /// <summary>The condominium cheque run through SyraNor.Cheque → wsTalsaRia → Cheques: payables listed, print validated, cheque confirmed.</summary>
    public class ChequesTests
    {
        [Fact]
        public void Emissao_de_cheques_lista_valida_e_confirma()
        {
            using (Servicos ws = new Servicos(s =>
            {
                // One payable with id 31; the validation and confirmation calls below reuse that
                // id, so the log shows one cheque going through every step.
                s.Resposta("CNDSP_EMISSAO_CHEQUES", Servicos.Tabela("Cheques", new[] { "id_cheque", "favorecido", "valor" },
                    new[] { typeof(int), typeof(string), typeof(decimal) }, new object[] { 31, "Elevadores Sul", 1250.40m }));
                s.Resposta("CNDSP_VALIDA_IMPRESSAO_CHEQUES", Servicos.Tabela("Retorno", new[] { "p_ret" }, new[] { typeof(bool) }, new object[] { true }));
                s.Resposta("CNDSP_EMISSAO_CHEQUES_CONFIRMA", Servicos.Tabela("Retorno", new[] { "p_Nro_Copia" }, new[] { typeof(int) }, new object[] { 2 }));
            }))
            {
                // SyraNor.Parametros is static, so these values are shared with anything else in
                // the process that reads them; all five are set before the Cheque is built.
                SyraNor.Parametros.Path_AdministracaoWeb = ws.Url;
                SyraNor.Parametros.Usuario = "operador";
                SyraNor.Parametros.Senha = "segredo";
                SyraNor.Parametros.ApplicationName = "/";
                SyraNor.Parametros.IdentifCliente = "cliente1";
                SyraNor.Cheque cheque = new SyraNor.Cheque("operador", "/", ws.Url + "wsTelmerixAutentica.asmx");
                DateTime dia = new DateTime(2026, 3, 10);

                // The start is nine days before the cutoff day, which is why the log must show the
                // first of that month at midnight as @p_DataInicial.
                DataTable pagar = cheque.ProcessaEmissaoCheque(dia.AddDays(-9), dia, 4, 4, null, 12, "A", null, "", "C", dia);
                Assert.Equal(1, pagar.Rows.Count);
                Assert.Equal("Elevadores Sul", pagar.Rows[0]["favorecido"]);
                Assert.Equal(1250.40m, pagar.Rows[0]["valor"]);

                Assert.True(cheque.ValidaImpressaoCheque(31, dia, 4, "AA", 100201));
                // The 2 can only come from the p_Nro_Copia column of the canned confirmation
                // table.
                Assert.Equal(2, cheque.Confirma_Emissao_Cheque(31, 4, "AA", 100201, dia));

                string log = ws.Comandos();
                Assert.Contains("EXEC CNDSP_EMISSAO_CHEQUES | @p_DataInicial=2026-03-01 00:00:00", log);
                Assert.Contains("@p_Condominio=12 | @p_Bloco=A", log);
                Assert.Contains("EXEC CNDSP_VALIDA_IMPRESSAO_CHEQUES | @p_id_cheque=31", log);
                Assert.Contains("EXEC CNDSP_EMISSAO_CHEQUES_CONFIRMA | @p_Id_Cheque=31 | @p_ContaBancaria=4 | @p_Serie=AA | @p_Numero=100201", log);
                Assert.Contains("@p_UserName=operador", log);
            }
        }

        /// <summary>The print log of the three modules: one procedure per module, the values as the screens show them.</summary>
        [Fact]
        public void Log_de_impressao_de_cheque_por_modulo()
        {
            using (Servicos ws = new Servicos())
            {
                ws.Conectar();
                SyraNor.Cheque cheque = new SyraNor.Cheque("operador", "/", ws.Url + "wsTelmerixAutentica.asmx");

                // Values are passed as display strings (grouping dots, comma decimals,
                // day/month/year), and the log assertions expect them unchanged.
                cheque.GravarLogChq("4", "AA", "100201", "Elevadores Sul", "1.250,40", "10/03/2026", "31", false);
                // The overload with two more arguments is logged under IMVSP_LOG_IMPRESSAO_CHEQUE
                // with @p_Avulso=True, while the eight-argument call above goes to
                // CNDSP_LOG_IMPRESSAO_CHEQUE.
                cheque.GravarLogChq("5", "B", "77", "Jardins Ltda", "90,00", "11/03/2026", "", true, true, 90);
                cheque.GravarLogChq_GER("6", "C", "12", "Papelaria", "15,00", "12/03/2026", "2", false);
                // GravarLogChqIMV reaches the same IMVSP procedure as the longer GravarLogChq
                // overload; an empty ficha must be logged as an empty @p_NumeroFicha, not dropped.
                cheque.GravarLogChqIMV("8", "D", "300", "Locador Um", "2.000,00", "13/03/2026", "", true);

                string log = ws.Comandos();
                Assert.Contains("EXEC CNDSP_LOG_IMPRESSAO_CHEQUE | @p_ContaBancaria=4 | @p_Serie=AA | @p_Cheque=100201 | @p_Nominal=Elevadores Sul | @p_Valor=1.250,40 | @p_Data=10/03/2026 | @p_NumeroFicha=31 | @p_Cancelado=False | @p_Avulso=False | @p_UserName=operador", log);
                Assert.Contains("EXEC IMVSP_LOG_IMPRESSAO_CHEQUE | @p_ContaBancaria=5 | @p_Serie=B | @p_Cheque=77", log);
                // Matches the flags of the account 5 entry; it is checked separately from that
                // entry's first fragment above.
                Assert.Contains("@p_Cancelado=True | @p_Avulso=True", log);
                Assert.Contains("EXEC GERSP_LOG_IMPRESSAO_CHEQUE | @p_ContaBancaria=6", log);
                Assert.Contains("EXEC IMVSP_LOG_IMPRESSAO_CHEQUE | @p_ContaBancaria=8 | @p_Serie=D | @p_Cheque=300 | @p_Nominal=Locador Um | @p_Valor=2.000,00 | @p_Data=13/03/2026 | @p_NumeroFicha= | @p_Cancelado=True | @p_Avulso=False", log);
            }
        }
    }
}
