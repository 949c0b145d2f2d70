/*
 * Lists SMS messages through GLBSP_SMS_LISTA with the given filters, then deletes the returned ids
 * in one update and records one occurrence per message in a single multi-row insert. The ids read
 * from the list feed the deletion directly, so both steps act on the same two rows, 5 and 7.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SyvaVia.Tests
{
    // Dados de SMS: lista filtrada e exclusão com ocorrência por mensagem.
    public class SmsTests
    {
        [Fact]
        public void Lista_e_exclusao_de_SMS_passam_os_filtros_e_gravam_uma_ocorrencia_por_mensagem()
        {
            using (var banco = new BancoStandIn())
            {
                banco.Resposta("GLBSP_SMS_LISTA", new[] { "id", "celular", "mensagem" },
                    new object[] { "5", "11988887777", "Boleto disponível" }, new object[] { "7", "11988887777", "Assembleia dia 20" });
                var sms = new SMS();

                // Null arguments appear as empty parameters in the logged command, as @p_Id= and
                // @p_Funcao= show.
                DataTable lista = sms.ListarSMS(null, 85, null, "11988887777", new DateTime(2026, 12, 1), null, true, false, false, false, true);
                sms.AlterarListaSMS(string.Join(",", lista.Rows.Cast<DataRow>().Select(r => r["id"])));

                string[] comandos = banco.Comandos();
                Assert.Contains(comandos, c => c.StartsWith("EXEC GLBSP_SMS_LISTA | @p_Id= | @p_Sistema=85 | @p_Funcao= | @p_Celular=11988887777") && c.Contains("@p_Enviados=True | @p_Excluidos=False"));
                Assert.Contains(comandos, c => c.Contains("update glbsms set excluido = 1") && c.EndsWith("@p_listaExcluirSMS=5,7"));
                string insercao = comandos.Single(c => c.Contains("Insert into glbsms_ocorrencia"));
                // Each row's parameters carry its index as a suffix, so two messages give a _0
                // group and a _1 group in one VALUES list.
                Assert.Contains("(@p_id_sms_0,@p_data_0,@p_ocorrencia_0,@p_descr_ocorrencia_0,@p_tipo_0),(@p_id_sms_1,", insercao);
                Assert.Contains("@p_id_sms_1=7", insercao);
                Assert.Contains("@p_descr_ocorrencia_1=SMS excluído", insercao);
            }
        }
    }
}
