/*
 * Checks that the cheque printer screen saves its choices in the configuration file in GoCheque's
 * Config folder and shows them again when reopened. The constructor keeps any existing file's text
 * and deletes the file, so each test starts without one; Dispose restores that text or deletes the
 * file the test created. The two Texto helpers set and read a named control's text on the form's
 * thread. Saving is done with btnGravar, and the result is read back with
 * Config.LeConfig_Impressora.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GoCheque;
using TalsaRia.Condominio.Global;
using Xunit;

namespace TalsaRia.Tests
{
    /// <summary>The cheque printer chosen on frmLConfigurarImpressora is saved in GoCheque's configuration file and read back.</summary>
    public class ImpressoraTests : IDisposable
    {
        private readonly string arquivo = Path.Combine(new Config().Pasta, "ConfigImpressora.txt");
        /// <summary>
        /// This is null when no configuration file existed before the test.
        /// </summary>
        private readonly string copia;

        public ImpressoraTests()
        {
            copia = File.Exists(arquivo) ? File.ReadAllText(arquivo) : null;
            // Removes the file so the screen opens without a saved printer.
            if (copia != null) File.Delete(arquivo);
        }

        public void Dispose()
        {
            // The user's file is put back, or the one the test wrote is removed.
            if (copia != null) File.WriteAllText(arquivo, copia);
            else if (File.Exists(arquivo)) File.Delete(arquivo);
        }

        private static void Texto(Form f, string nome, string valor)
        {
            // Find searches nested controls too, and Single fails if the name is missing or
            // appears twice.
            TelaUi.Em(f, () => f.Controls.Find(nome, true).Single().Text = valor);
        }

        private static string Texto(Form f, string nome)
        {
            return TelaUi.Le(f, () => f.Controls.Find(nome, true).Single().Text);
        }

        [Fact]
        public void Impressora_serial_gravada_e_lida_de_novo()
        {
            frmLConfigurarImpressora tela = TelaUi.Abre(() => new frmLConfigurarImpressora());
            TelaUi.Em(tela, () =>
            {
                ComboBox cb = (ComboBox)tela.Controls.Find("cbImpressora", true).Single();
                // Picks the combo item whose Nome is the serial Epson model.
                cb.SelectedItem = cb.Items.Cast<Impressora>().Single(i => i.Nome == Impressoras.EpsonTMU950D);
            });
            Texto(tela, "txtPortaImpressora", "COM7");
            Texto(tela, "txtParidade", "N");
            Texto(tela, "txtStopBits", "1");
            Texto(tela, "txtBitsDados", "8");
            Texto(tela, "txtVelocidade", "9600");
            TelaUi.Em(tela, () => ((Button)tela.Controls.Find("btnGravar", true).Single()).PerformClick());
            Assert.Equal(Impressoras.EpsonTMU950D.ToString(), tela.pDescricao_Retorno);
            Assert.False(tela.pSemImpressaoCheque);

            string[] gravada = new Config().LeConfig_Impressora();
            // Seven entries are saved: the printer, port, parity, stop bits, data bits, speed and
            // an empty last one.
            Assert.Equal(new[] { Impressoras.EpsonTMU950D.ToString(), "COM7", "N", "1", "8", "9600", "" }, gravada);

            frmLConfigurarImpressora outra = TelaUi.Abre(() => new frmLConfigurarImpressora());
            // A new screen loads the saved values into its fields.
            Assert.Equal(Impressoras.EpsonTMU950D.ToString(), Texto(outra, "cbImpressora"));
            Assert.Equal("COM7", Texto(outra, "txtPortaImpressora"));
            Assert.Equal("9600", Texto(outra, "txtVelocidade"));
            Assert.Equal("8", Texto(outra, "txtBitsDados"));
            // Ticking ckNaoImprimir and saving again leaves a single entry in the file.
            TelaUi.Em(outra, () => ((CheckBox)outra.Controls.Find("ckNaoImprimir", true).Single()).Checked = true);
            TelaUi.Em(outra, () => ((Button)outra.Controls.Find("btnGravar", true).Single()).PerformClick());
            Assert.True(outra.pSemImpressaoCheque);
            Assert.Single(new Config().LeConfig_Impressora());
        }

        [Fact]
        public void Impressora_do_windows_guarda_o_formulario_continuo()
        {
            frmLConfigurarImpressora tela = TelaUi.Abre(() => new frmLConfigurarImpressora());
            TelaUi.Em(tela, () =>
            {
                ComboBox cb = (ComboBox)tela.Controls.Find("cbImpressora", true).Single();
                cb.SelectedItem = cb.Items.Cast<Impressora>().Single(i => i.Nome == Impressoras.Windows);
                ((CheckBox)tela.Controls.Find("ckImprimirFormContinuo", true).Single()).Checked = true;
                ((Button)tela.Controls.Find("btnGravar", true).Single()).PerformClick();
            });
            // A Windows printer saves only two entries: its name, then "1" because the
            // continuous-form box is ticked.
            Assert.Equal(new[] { Impressoras.Windows.ToString(), "1" }, new Config().LeConfig_Impressora());
            Assert.True(tela.pFormularioContinuo);
            Assert.EndsWith(" - Formulário Contínuo", tela.pDescricao_Retorno);
        }
    }
}
