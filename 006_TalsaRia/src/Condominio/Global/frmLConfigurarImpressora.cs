/*
 * Lets the user choose how cheques are printed and saves that choice through GoCheque's Config.
 * The choices are no printing, a Windows or "Diversos" printer with an optional continuous-form
 * flag, or a serial printer with port parameters. The constructor binds the printer list and then
 * loads the saved settings into the controls. Gravar saves and closes the form. On close, the form
 * rereads the saved settings before deriving the read-only properties, so callers see the stored
 * choice.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using GoCheque;

namespace TalsaRia.Condominio.Global
{
    public partial class frmLConfigurarImpressora : RadForm
    {
        private string _Descricao_Retorno = string.Empty;
        private string _Path = string.Empty;
        /// <summary>
        /// LeConfig only checks that this file exists; the actual reading is done by
        /// Config.LeConfig_Impressora.
        /// </summary>
        private string _FileName = string.Empty;
        /// <summary>
        /// This and _FormularioContinuo are set only in the FormClosed handler, so the properties
        /// are meaningful after the form closes.
        /// </summary>
        private bool _SemImpressaoCheque;
        private bool _FormularioContinuo;

        public frmLConfigurarImpressora()
        {
            InitializeComponent();
            // Substring(0, 2) keeps only the drive of the temp path, e.g.
            // "C:\Users\x\AppData\Local\Temp\" gives "C:\TalsaRia".
            _Path = Path.GetTempPath().Substring(0, 2) + "\\TalsaRia";
            _FileName = _Path + "\\ConfigImpressora.txt";
            // The list must be bound before LeConfig assigns cbImpressora.Text, so that the saved
            // printer can match an entry.
            MontaListaImpressora();
            LeConfig();
        }

        public string pDescricao_Retorno
        {
            get { return _Descricao_Retorno; }
        }

        public bool pSemImpressaoCheque
        {
            get { return _SemImpressaoCheque; }
        }

        public bool pFormularioContinuo
        {
            get { return _FormularioContinuo; }
        }

        private void btnGravar_Click(object sender, EventArgs e)
        {
            GravarConfig();
            Close();
        }

        private void LeConfig()
        {
            if (!File.Exists(_FileName)) return;

            Config _ArqConfig = new Config();
            string[] strConfig;
            string _NomeImpressora = string.Empty;

            strConfig = _ArqConfig.LeConfig_Impressora();
            // The entry count selects the mode. One entry means no printing. Two entries are a
            // printer name and a continuous-form flag. More entries are serial settings at indexes
            // 0 to 5, with an optional printer name at index 6.
            if (strConfig == null || strConfig.Length <= 0) return;
            //Quando foi escolhido processar cheques sem imprimir
            if (strConfig.Length == 1)
            {
                gConfigura.Enabled = false;
                ckNaoImprimir.Checked = true;
            }
            //Quando foi escolhido impressão na porta windows
            else if (strConfig.Length == 2)
            {
                gConfigura.Enabled = true;
                ckNaoImprimir.Checked = false;
                gImpSerial.Enabled = false;
                gImpWindows.Enabled = false;
                // _NomeImpressora is still empty on this path, so the lookup depends only on
                // strConfig[0].
                cbImpressora.Text = new ListaImpressora().GetImpressora(strConfig[0], _NomeImpressora).Display;

                if(strConfig[0] == Impressoras.Windows.ToString())
                {
                    gImpWindows.Enabled = true;
                    // Only the value "1" checks continuous form; any other stored value leaves it
                    // unchecked.
                    if (strConfig[1] == "1")
                    {
                        ckImprimirFormContinuo.Checked = true;
                    }
                    else
                    {
                        ckImprimirFormContinuo.Checked = false;
                    }
                    
                }
                else
                {
                    ckImprimirFormContinuo.Checked = false;
                }
                
            }

            //Quando é impressora serial
            else
            {
                gConfigura.Enabled = true;
                ckNaoImprimir.Checked = false;
                gImpSerial.Enabled = true;
                gImpWindows.Enabled = false;
                ckImprimirFormContinuo.Checked = false;
                // A seventh entry carries a printer name for GetImpressora; shorter lines pass an
                // empty name.
                if (strConfig.Length > 6)
                {
                    _NomeImpressora = strConfig[6];
                }

                cbImpressora.Text = new ListaImpressora().GetImpressora(strConfig[0], _NomeImpressora).Display;
                txtPortaImpressora.Text = strConfig[1];
                txtParidade.Text = strConfig[2];
                txtStopBits.Text = strConfig[3];
                txtBitsDados.Text = strConfig[4];
                txtVelocidade.Text = strConfig[5];
            }
        }

        private void GravarConfig()
        {
            Config _ArqConfig = new Config();

            if (ckNaoImprimir.Checked)
            {
                // The no-printing choice overrides the selected printer, which is not saved in
                // this case.
                _ArqConfig.GravarConfig_SemImpressao();
            }else if ((cbImpressora.SelectedItem as Impressora).Nome == Impressoras.Diversos || (cbImpressora.SelectedItem as Impressora).Nome == Impressoras.Windows)
            {
                // Diversos and Windows share the two-entry format, which holds the printer name
                // and the continuous-form checkbox. Every other printer falls through to the
                // serial format below.
                _ArqConfig.GravarConfig_ImpressoraWindows((cbImpressora.SelectedItem as Impressora).Nome.ToString(), ckImprimirFormContinuo.Checked);
            }
            else
            {
                // The serial text boxes are saved exactly as typed, with no checks here. Their
                // MaxLength limits are set in the designer.
                _ArqConfig.GravarConfig_Impressora(
                    (cbImpressora.SelectedItem as Impressora).Nome.ToString(),
                    (cbImpressora.SelectedItem as Impressora).Modelo,
                    txtPortaImpressora.Text,
                    txtParidade.Text,
                    txtStopBits.Text,
                    txtBitsDados.Text,
                    txtVelocidade.Text);
            }

            _ArqConfig = null;
        }

        private void MontaListaImpressora()
        {
            ListaImpressora _listaimpressora = new ListaImpressora();
            cbImpressora.DataSource = _listaimpressora._Lista;
            cbImpressora.DisplayMember = "Display";
        }

        private void ckNaoImprimir_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking re-enables the outer group. The serial and Windows subgroups keep
            // whatever enabled state they last had.
            gConfigura.Enabled = !ckNaoImprimir.Checked;
        }

        private void frmLConfigurarImpressora_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Rereading the file here discards unsaved edits when a configuration file exists, so
            // the description reflects the stored settings.
            LeConfig();
            // For example, a Windows printer with continuous form checked gives the combo text
            // plus " - Formulário Contínuo". The no-printing choice gives the checkbox's own
            // caption.
            _Descricao_Retorno = ckNaoImprimir.Checked ? ckNaoImprimir.Text : 
                                                         (cbImpressora.SelectedItem as Impressora).Nome == Impressoras.Windows ? cbImpressora.Text + (ckImprimirFormContinuo.Checked ? " - Formulário Contínuo" : "") :  cbImpressora.Text;
            _SemImpressaoCheque = ckNaoImprimir.Checked;
            _FormularioContinuo = ckImprimirFormContinuo.Checked;
        }

        private void cbImpressora_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Impressora Windows
            if ((cbImpressora.SelectedItem as Impressora).Nome == Impressoras.Diversos)
            {
                gImpSerial.Enabled = false;
                gImpWindows.Enabled = false;
            }
            else if ((cbImpressora.SelectedItem as Impressora).Nome == Impressoras.Windows)
            {
                gImpSerial.Enabled = false;
                gImpWindows.Enabled = true;
            }
            else
            {
                gImpSerial.Enabled = true;
                gImpWindows.Enabled = false;
            }
        }
    }
}
