/*
 * Hosts the report designer for one template chosen from command-line arguments, delegating
 * loading, saving, permission checks and logging to an iModeloReports model. The constructor
 * builds the model, hooks the designer's global save, load and close events, sets localization and
 * then loads the report into the designer control. Saves from the designer go through the model
 * after default and permission checks; closing asks about pending changes and, for
 * report-generator templates, writes a reconfigured copy back. _Modificado, set by a successful
 * save, decides whether a log entry is written on close.
 */
using System;
using System.Windows.Forms;
using Stimulsoft.Report;
using SyraNor;
using GoRelatorio.App_Code;
using Stimulsoft.Report.Design;
using System.ComponentModel;

namespace GoRelatorio
{
    public class frmStimul : Form
    {
        /// <summary>
        /// 0 selects a database report template, 1 a cheque layout.
        /// </summary>
        private int _Tipo;
        private string _Titulo;
        private string _Usuario;
        /// <summary>
        /// Set after a successful save or a confirmed save on close; only then does GravarLog write
        /// an entry.
        /// </summary>
        private bool _Modificado;
        private iModeloReports oModel;

        public frmStimul(string[] args)
        {
            try
            {
                InitializeComponent();
                // Parsed first because InstaciarEditor picks the model type from it.
                _Tipo = Convert.ToInt32(args[0]);
                InstaciarEditor(args);
                // The handlers go on library-wide static events, so FecharReport detaches the save
                // and load handlers again.
                Stimulsoft.Report.StiOptions.Engine.GlobalEvents.SavingReportInDesigner += GlobalEvents_SavingReportInDesigner;
                Stimulsoft.Report.StiOptions.Engine.GlobalEvents.LoadingReportInDesigner += GlobalEvents_LoadingReportInDesigner;
                Stimulsoft.Report.StiOptions.Engine.GlobalEvents.ClosingDesigner += GlobalEvents_ClosingDesigner;
                // Localization is set before the report is loaded into the designer.
                ConfiguraDesigner();
                PrepararEditor();
            }
            catch (Exception ex)
            {
                // Any startup failure, including bad or missing arguments, ends the process with
                // exit code 1.
                MessageBox.Show("Não foi possível carregar o relatório.\n\nErro: " + ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// Argument layout: [1] title, [3] user, [4] edit permission; type 0 adds [5] template id,
        /// type 1 adds [5] application, [6] web-service URL, [7] bank, [8] account, [9] matricial
        /// flag. args[2] is not read. Any other type leaves oModel null, so loading fails into the
        /// constructor's catch.
        /// </summary>
        private void InstaciarEditor(string[] args)
        {
            _Titulo = args[1].ToString();
            _Usuario = args[3].ToString();
            bool _permissaoEditar = Convert.ToBoolean(args[4]);

            if (_Tipo == 0)
            {
                int _Id = Convert.ToInt32(args[5]);
                oModel = new GeradorRelatorios(_Id, _permissaoEditar, _Usuario, _Titulo);
            }
            else if (_Tipo == 1)
            {
                string _application = args[5];
                string _webService = args[6];
                int _Banco = Convert.ToInt32(args[7]);
                int _Conta = Convert.ToInt32(args[8]);
                bool _Matricial = Convert.ToBoolean(args[9]);

                oModel = new ModeloCheque(_Usuario, _application, _webService, _permissaoEditar, _Banco, _Conta, _Matricial);
            }

            this.Text = _Titulo;
        }

        private void PrepararEditor()
        {
            stiDesignerControl1.Report = oModel.CarregarReport();
        }

        private void ConfiguraDesigner()
        {
            stiDesignerControl1.ShowToolbarStandard = true;
            Stimulsoft.Report.StiOptions.Configuration.DirectoryLocalization = Application.StartupPath + "\\Localization\\";
            Stimulsoft.Report.StiOptions.Configuration.Localization = "pt-BR.xml";
        }

        /// <summary>
        /// Marks every load request raised by the designer as already processed, so the designer
        /// takes no loading step of its own.
        /// </summary>
        void GlobalEvents_LoadingReportInDesigner(object sender, StiLoadingObjectEventArgs e)
        {
            e.Processed = true;
        }

        /// <summary>
        /// Default templates are refused first, then users without edit permission; only after both
        /// checks is the designer's report saved through the model.
        /// </summary>
        void GlobalEvents_SavingReportInDesigner(object sender, StiSavingObjectEventArgs e)
        {
            if (oModel.Padrao())
            {
                MessageBox.Show("O modelo padrão não pode ser alterado.", "Aviso", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                if (!oModel.PermissaoEditar())
                {
                    MessageBox.Show("O usuário não tem permissão para alterar o modelo.", "Aviso", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    try
                    {
                        // Save errors are shown but leave the designer open, and _Modificado stays
                        // unchanged.
                        oModel.SalvarReport((sender as StiDesignerControl).Report);
                        _Modificado = true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Default templates and read-only users close without saving; with edit permission a
        /// modified report prompts Yes, No or Cancel, and an unmodified report-generator template
        /// is saved again with reconfigured variables. The finally block lets the close go ahead
        /// unless the report is still marked modified, and disposes the report only when it does.
        /// </summary>
        void GlobalEvents_ClosingDesigner(object sender, CancelEventArgs e)
        {
            StiReport _sti = new StiReport();
            try
            {
                _sti = (sender as StiDesignerControl).Report;
                if (oModel.Padrao())
                {
                    // Clearing IsModified makes the finally block allow the close.
                    _sti.IsModified = false;
                    FecharReport();
                }
                else
                {
                    if (!oModel.PermissaoEditar())
                    {
                        _sti.IsModified = false;
                        FecharReport();
                    }
                    else
                    {
                        if (_sti.IsModified)
                        {
                            // Cleared before the prompt so the answer, not the edit flag, decides
                            // the outcome; the Cancel and failure paths set it back.
                            _sti.IsModified = false;
                            DialogResult result = MessageBox.Show("Salvar alterações em " + _Titulo + "?", "Designer", MessageBoxButtons.YesNoCancel);
                            if (result == System.Windows.Forms.DialogResult.Yes)
                            {
                                try
                                {
                                    _Modificado = true;
                                    SalvarAoFechar(_sti);
                                    FecharReport();
                                }
                                catch (Exception ex)
                                {
                                    // A failed save keeps the designer open: IsModified is
                                    // restored, the close is cancelled and the rethrown error
                                    // reaches the outer catch's message box while finally keeps
                                    // the cancel.
                                    _sti.IsModified = true;
                                    e.Cancel = true;
                                    throw new Exception(ex.Message);
                                }
                            }
                            else if (result == System.Windows.Forms.DialogResult.No)
                            {

                                try
                                {
                                    //SEMPRE PEGA O ULTIMO REGISTRO DO BANCO, JA QUE NÃO ESTÁ SALVANDO NO BANCO
                                    if (_Tipo == 0)
                                    {
                                        // Discarding still rewrites the stored bytes of report
                                        // templates, taking them from the database and passing
                                        // them through ReconfigurarVariaveis; cheque layouts are
                                        // just closed.
                                        StiReport sti2 = ((GeradorRelatorios)oModel).LoadUltimaVersaoReport();
                                        SalvarAoFechar(sti2);
                                    }
                                    FecharReport();
                                }
                                catch (Exception ex)
                                {
                                    throw new Exception(ex.Message);
                                }
                            }
                            else
                            {
                                // Restoring the modified flag stops the finally block from undoing
                                // e.Cancel.
                                _sti.IsModified = true;
                                e.Cancel = true;
                            }
                        }
                        else
                        {
                            try
                            {
                                // Report templates are saved on close even without edits, which
                                // reconfigures their variables; _Modificado is not set here, so
                                // this save alone writes no log entry.
                                if (_Tipo == 0)
                                {
                                    SalvarAoFechar(_sti);
                                }
                                FecharReport();
                            }
                            catch (Exception ex)
                            {
                                throw new Exception(ex.Message);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (_sti != null)
                {
                    // Unmodified reports always close, overriding any cancel set earlier.
                    if (_sti.IsModified == false)
                        e.Cancel = false;

                    if (!e.Cancel)
                        _sti.Dispose();
                }
            }
        }

        /// <summary>
        /// Report templates first get their variables aligned with the stored definitions, which
        /// needs the model cast to GeradorRelatorios; cheque layouts are saved unchanged.
        /// </summary>
        private void SalvarAoFechar(StiReport sti)
        {
            if (_Tipo == 0)
                oModel.SalvarReport(((GeradorRelatorios)oModel).ReconfigurarVariaveis(sti));
            else
                oModel.SalvarReport(sti);
        }

        /// <summary>
        /// Writes the log, then detaches the save and load handlers; the closing handler stays
        /// attached.
        /// </summary>
        private void FecharReport()
        {
            GravarLog();
            Stimulsoft.Report.StiOptions.Engine.GlobalEvents.SavingReportInDesigner -= GlobalEvents_SavingReportInDesigner;
            Stimulsoft.Report.StiOptions.Engine.GlobalEvents.LoadingReportInDesigner -= GlobalEvents_LoadingReportInDesigner;
        }

        private void GravarLog()
        {
            // Nothing is logged when no save succeeded during the session.
            if (_Modificado)
            {
                try
                {
                    GoLOG oLog = new GoLOG();
                    // The entry carries the model's system and class, the user and the model's
                    // HTML description.
                    oLog.Gravar(true, oModel.Sistema(), _Usuario, oModel.Classe(), 'U', oModel.InfoLog(), "");
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
                finally
                {
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            // The designer control is disposed after the base form's disposal.
            stiDesignerControl1.Dispose();
        }
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmStimul));
            this.stiDesignerControl1 = new Stimulsoft.Report.Design.StiDesignerControl();
            this.SuspendLayout();
            // 
            // stiDesignerControl1
            // 
            this.stiDesignerControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(221)))), ((int)(((byte)(238)))));
            resources.ApplyResources(this.stiDesignerControl1, "stiDesignerControl1");
            this.stiDesignerControl1.Name = "stiDesignerControl1";
            // 
            // frmStimul
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.stiDesignerControl1);
            this.Name = "frmStimul";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);

        }

        #endregion

        private Stimulsoft.Report.Design.StiDesignerControl stiDesignerControl1;
        
    }
}
