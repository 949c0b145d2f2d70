/*
 * Checks that inserting a document catalogue through the wsTalsaRia proxy returns the id the
 * stored procedure reports, and that the operation, file type, system and user reach that
 * procedure. The fake service is given its one-row answer before the proxy is built, and its
 * command log is read only after the call.
 */
using Xunit;

namespace WebServices.Tests
{
    /// <summary>A catalogue inserted as frmCatalogar asks for it (wsTalsaRia.Inserir_DocumentoCatalogo → Catalogo_Documentos).</summary>
    public class CatalogoTests
    {
        [Fact]
        public void Catalogo_inserido_devolve_o_id_novo()
        {
            // The single row's p_ID_OUT is the only source of the 5004 asserted below.
            using (Servicos ws = new Servicos(s => s.Resposta("GLBSP_CATALOGO_DOCUMENTOS_OPERACAO",
                Servicos.Tabela("Retorno", new[] { "p_ID_OUT" }, new[] { typeof(decimal) }, new object[] { 5004m }))))
            {
                SyraNor.wsTalsaRia.wsTalsaRia servico = new SyraNor.wsTalsaRia.wsTalsaRia
                {
                    Url = ws.Url + "wsTalsaRia.asmx",
                    AutenticaWsValue = new SyraNor.wsTalsaRia.AutenticaWs { Usuario = "operador", Senha = SolvaDex.CryptorEngine.Encrypt("segredo", true), ApplicationName = "/" }
                };

                // The arguments 3, 85 and the user name reappear as @p_TP_ARQUIVO, @p_SISTEMA and
                // @p_USUARIO in the log.
                decimal id = servico.Inserir_DocumentoCatalogo(3, null, "operador", 85, "cliente1");

                Assert.Equal(5004m, id);
                string log = ws.Comandos();
                Assert.Contains("EXEC GLBSP_CATALOGO_DOCUMENTOS_OPERACAO | @p_OPERACAO=I", log);
                Assert.Contains("@p_TP_ARQUIVO=3", log);
                Assert.Contains("@p_SISTEMA=85", log);
                Assert.Contains("@p_USUARIO=operador", log);
            }
        }
    }
}
