/*
 * Opens the municipality list while the service reports two codes as already integrated, then
 * reads the codes and names from the grid, skipping the new-row placeholder. It checks that no
 * code repeats, that both reported codes are absent and that other entries remain. Dispose closes
 * every open form, newest first, and disposes the fake service.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TalsaRia.NotasFiscais.Global;
using Xunit;

namespace TalsaRia.Tests
{
    /// <summary>
    /// The list of municipalities of the NFS-e export (frmListaMunicipios, opened by frmExportacaoDados'
    /// button) leaves out the municipalities wsTalsaRia reports as already integrated (the send and the lot list:
    /// ExportacaoDadosTests).
    /// </summary>
    public class ExportacaoNfseTests : IDisposable
    {
        private readonly ServicoFalso servico = new ServicoFalso();

        public ExportacaoNfseTests()
        {
            servico.Login("89");
        }

        public void Dispose()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToArray()) TelaUi.Fecha(f);
            servico.Dispose();
        }

        [Fact]
        public void Municipios_ja_integrados_ficam_fora_da_lista()
        {
            // The service's answer is a single comma-separated string of codes.
            servico.Responde("ListarMunicipiosIntegracaoNotasFiscais", "3525904,3513009");

            frmListaMunicipios lista = TelaUi.Abre(() => new frmListaMunicipios());
            DataGridView grade = (DataGridView)TelaUi.Controle(lista, "rgvLista");
            // The placeholder new row has no municipality, so it is left out of both arrays.
            string[] codigos = TelaUi.Le(lista, () => grade.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                .Select(r => Convert.ToString(r.Cells["CodIBGE"].Value)).ToArray());
            string[] nomes = TelaUi.Le(lista, () => grade.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                .Select(r => Convert.ToString(r.Cells["Municipio"].Value)).ToArray());

            // If the count of distinct codes equals the count of all codes, no municipality is
            // listed twice.
            Assert.Equal(codigos.Distinct().Count(), codigos.Length);
            Assert.DoesNotContain("3525904", codigos);
            Assert.DoesNotContain("3513009", codigos);
            Assert.Contains("3548708", codigos);
            Assert.Contains("Santos / SP", nomes);
            // The call must carry the client identification "cliente1".
            Assert.Equal("cliente1", ServicoFalso.Parametro(servico.ChamadasDe("ListarMunicipiosIntegracaoNotasFiscais").Single(), "identifCliente"));
            TelaUi.Fecha(lista);
        }
    }
}
