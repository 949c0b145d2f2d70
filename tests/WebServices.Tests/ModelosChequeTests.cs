/*
 * Reads, saves and deletes cheque templates through SyraNor.Cheque and checks which parameter key
 * each call uses. The key is chosen by account or bank, and the boolean argument adds the
 * MATRICIAL suffix when true, as the logged keys show. Deleting is logged as an update of the
 * account key with an empty image, not as a separate delete.
 */
using System.Text;
using Xunit;

namespace WebServices.Tests
{
    /// <summary>
    /// Cheque templates through SyraNor.Cheque → wsTalsaRia → ModelosCheque → ParamSistema
    /// (paramsistema_adm, keys MODELOCHEQUE_CONTA / _BANCO [+ _MATRICIAL], column imagem).
    /// </summary>
    public class ModelosChequeTests
    {
        [Fact]
        public void Modelo_de_cheque_e_lido_gravado_e_excluido()
        {
            byte[] mrt = Encoding.UTF8.GetBytes("<StiSerializer><ReportName>Cheque</ReportName></StiSerializer>");
            using (Servicos ws = new Servicos())
            {
                ws.Conectar();
                SyraNor.Cheque cheque = new SyraNor.Cheque("operador", "/", ws.Url + "wsTelmerixAutentica.asmx");

                // Nothing stored: no template (null), so the bank's or the default one is used.
                Assert.Null(cheque.Modelo_Cheque_ContaBancaria(7, true));

                // Primed after the first read, so only the bank lookup gets this row; its imagem
                // column holds the bytes the method returns.
                ws.Resposta("GLBSP_PARAMSISTEMA_VALOR_LISTA", Servicos.Tabela("Parametros", new[] { "codigo", "chave", "valor", "imagem" },
                    new[] { typeof(int), typeof(string), typeof(string), typeof(byte[]) }, new object[] { 341, "MODELOCHEQUE_BANCO", null, mrt }));
                Assert.Equal(mrt, cheque.Modelo_Cheque_Banco(341, false));

                // The overload with an account number writes the account key; the one without
                // writes the bank key, so bank 341 with false gives MODELOCHEQUE_BANCO.
                cheque.Grava_Modelo_Cheque(341, 7, true, new byte[] { 0xAB, 0xCD });
                cheque.Grava_Modelo_Cheque(341, false, new byte[] { 0x01 });
                // Account 7 with false gives the plain MODELOCHEQUE_CONTA key, written with an
                // empty @p_IMAGEM.
                cheque.ExcluiModeloCheque(7, false);

                string log = ws.Comandos();
                Assert.Contains("EXEC GLBSP_PARAMSISTEMA_VALOR_LISTA | @p_CODIGO=7 | @p_CHAVE=MODELOCHEQUE_CONTA_MATRICIAL", log);
                Assert.Contains("EXEC GLBSP_PARAMSISTEMA_VALOR_LISTA | @p_CODIGO=341 | @p_CHAVE=MODELOCHEQUE_BANCO", log);
                Assert.Contains("EXEC GLBSP_PARAMSISTEMA_OPERACAO | @p_Tp=U | @p_CODIGO=7 | @p_CHAVE=MODELOCHEQUE_CONTA_MATRICIAL | @p_VALOR= | @p_IMAGEM=0xABCD", log);
                Assert.Contains("EXEC GLBSP_PARAMSISTEMA_OPERACAO | @p_Tp=U | @p_CODIGO=341 | @p_CHAVE=MODELOCHEQUE_BANCO | @p_VALOR= | @p_IMAGEM=0x01", log);
                Assert.Contains("EXEC GLBSP_PARAMSISTEMA_OPERACAO | @p_Tp=U | @p_CODIGO=7 | @p_CHAVE=MODELOCHEQUE_CONTA | @p_VALOR= | @p_IMAGEM=", log);
            }
        }
    }
}
