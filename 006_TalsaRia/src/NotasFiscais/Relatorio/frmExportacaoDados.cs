/*
 * Lets a user pick a company and either a date range or a range of RPS numbers, then hands that
 * selection to GerarNfse to generate service invoices through a web service, showing the returned
 * message and writing a log entry. The company code field drives the form: leaving it looks up the
 * company and its municipality, and every action reads the code, radio choice and range fields
 * straight from the controls. Processing runs on the UI thread behind an animated wait bar, while
 * a DoWork-style variant and two query buttons build the same GerarNfse arguments. Logging goes
 * through a web-service client configured once in the constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;


using Stimulsoft.Report;

using TalsaRia;
using TalsaRia.NotasFiscais.Global;
using TalsaRia.NotasFiscais.Relatorio;
using Telerik.WinControls.UI;
using System.Security.Cryptography.X509Certificates;

using System.Xml.Resolvers;
using Telerik.WinControls;

namespace TalsaRia.NotasFiscais.Relatorio
{
    /// <summary>
    /// Classe contendo todos as funcionalidades necessárias para exportação dos arquivos XML
    /// no formato da ABRASF.
    /// </summary>
    public partial class frmExportacaoDados : RadForm
    {
        //Declaração das variáveis e instância dos formulários utilizados.
        private frmLEmpresaNf oEmpresa;
        /// <summary>
        /// Lookup form shared by both RPS lookup buttons while it lives; the processing and query
        /// handlers set it back to null, so the next lookup builds a fresh form.
        /// </summary>
        private frmLNotasFiscaisSel oNotas;
        private frmConsultaLotesRps oConsulta;
        /// <summary>
        /// Read by the DoWork and RunWorkerCompleted handlers, which expect it to exist before they
        /// run.
        /// </summary>
        private BackgroundWorker oWorker;
        /// <summary>
        /// Holds the GerarNfse built by the latest action; btnProcessar_Click and
        /// RunWorkerCompleted set it back to null when finished.
        /// </summary>
        private GerarNfse oNfse;
        /// <summary>
        /// Set only in txtEmpresa_Leave, from the company row's cod_ibge column.
        /// </summary>
        private string _codigoIbge;

        protected internal X509Certificate2 _Certificado;
        /// <summary>
        /// Holds the message of an exception caught in oWorker_DoWork so RunWorkerCompleted can
        /// show it after the work ends.
        /// </summary>
        protected internal string _sError = String.Empty;

        /// <summary>
        /// Web-service client used only by GravarLog; its URL and credentials are set in the
        /// constructor.
        /// </summary>
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;

        /// <summary>
        /// Inicialização do formulário
        /// </summary>
        public frmExportacaoDados()
        {
            InitializeComponent();

            //Datas atuais de inicialização dos campos de data.
            txtDataIni.Value = DateTime.Now;
            // The designer starts both pickers at DateTime tick 0; overwriting them with today
            // gives a one-day default range that passes the date check in Validacoes.
            txtDataFin.Value = DateTime.Now;
            // Clears the designer's "Status" text; txtEmpresa_Leave later writes municipality
            // warnings here.
            lblStatus.Text = "";

            //Dados do Web Service.
            SyraNor.wsTalsaRia.AutenticaWs oAutentica = new SyraNor.wsTalsaRia.AutenticaWs();
            oAutentica.Usuario = SyraNor.Parametros.Usuario;
            // The password and a fixed control string go through CryptorEngine.Encrypt before
            // being sent; each GerarNfse built in this form receives the same pair, encrypted
            // again at that point.
            oAutentica.Senha = new CryptorEngine().Encrypt(SyraNor.Parametros.Senha, true);
            oAutentica.Controle = new CryptorEngine().Encrypt("#CONTROLE_PLACEHOLDER@", true);
            oAutentica.ApplicationName = SyraNor.Parametros.ApplicationName;

            oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia();
            // The service address is the configured base path with the asmx page name appended
            // directly, so the base path needs its own trailing separator.
            oComplementos.Url = SyraNor.Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            oComplementos.AutenticaWsValue = oAutentica;
        }

        /// <summary>
        /// Liga/Desliga o rádio de período
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void rbPeriodo_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            // Both radio handlers funnel into AjutaSelecao, so toggling either one re-applies the
            // enabled state of the two range boxes.
            AjutaSelecao();
        }

        /// <summary>
        /// Liga/Desliga o rádio de rps
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void rbRps_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            AjutaSelecao();
        }

        /// <summary>
        /// Faz acionamento do selecionado e desmarca opção que não foi selecionada.
        /// </summary>
        protected void AjutaSelecao()
        {
            // Only the Período state is tested; any state other than checked is handled as the RPS
            // choice.
            if (rbPeriodo.IsChecked)
            {
                rgbPeriodo.Enabled = true;
                rgbRps.Enabled = false;
                // Switching to Período empties the RPS numbers so returning to RPS starts blank;
                // the dates are not reset when switching the other way.
                txtRpsIni.Clear();
                txtRpsFin.Clear();
                txtDataIni.Focus();
            }
            else
            {
                rgbPeriodo.Enabled = false;
                rgbRps.Enabled = true;
                txtRpsIni.Focus();
            }
        }

        /// <summary>
        /// Formulário de localização de empresa cadastrada.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lkEmpresa_Click(object sender, EventArgs e)
        {
            try
            {
                // The lookup form is created once and kept, so its returned code and description
                // stay on it between openings.
                if (oEmpresa == null)
                {
                    oEmpresa = new frmLEmpresaNf();
                }
                // ShowDialog blocks until the lookup closes; the choice is then read from its
                // return properties.
                oEmpresa.ShowDialog();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                // Runs in finally, so the result is read even after an error was shown; a returned
                // code of 0 means nothing was chosen and the fields keep their values.
                if (oEmpresa.pCodigo_Retorno != 0)
                {
                    // Setting the text does not raise Leave; the focus call right after places the
                    // cursor here, so leaving the field runs the company lookup.
                    txtEmpresa.Text = oEmpresa.pCodigo_Retorno.ToString();
                    txtNomeEmpresa.Text = oEmpresa.pDescricao_Retorno.ToString();
                    txtEmpresa.Focus();
                }
            }
        }

        /// <summary>
        /// Busca de RPS.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lkRpsIni_Click(object sender, EventArgs e)
        {
            try
            {
                if (oNotas == null)
                {
                    oNotas = new frmLNotasFiscaisSel();
                }
                // A company is required first because the lookup receives the company code and
                // name below.
                if (txtEmpresa.Text.Trim() == "")
                {
                    RadMessageBox.Show("Código da empresa não informado.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    // Returning here still executes the finally block, which copies whatever code
                    // the shared lookup form holds into the start field.
                    return;
                }
                oNotas.Cod_Empresa = txtEmpresa.Text;
                oNotas.EmpresaNome = txtNomeEmpresa.Text;
                oNotas.ShowDialog();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                // A nonzero return fills the start number and moves focus to the end number, ready
                // for the second lookup.
                if (oNotas.pCodigo_Retorno != 0)
                {
                    txtRpsIni.Text = oNotas.pCodigo_Retorno.ToString();
                    txtRpsFin.Focus();
                }
            }
        }

        /// <summary>
        /// Busca de RPS.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lkRpsFin_Click(object sender, EventArgs e)
        {
            try
            {
                if (oNotas == null)
                {
                    oNotas = new frmLNotasFiscaisSel();
                }
                if (txtEmpresa.Text.Trim() == "")
                {
                    RadMessageBox.Show("Código da empresa não informado.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    return;
                }
                oNotas.Cod_Empresa = txtEmpresa.Text;
                oNotas.EmpresaNome = txtNomeEmpresa.Text;
                oNotas.ShowDialog();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                // Unlike the start-number lookup, this one leaves focus where it is.
                if (oNotas.pCodigo_Retorno != 0)
                {
                    txtRpsFin.Text = oNotas.pCodigo_Retorno.ToString();
                }
            }
        }

        /// <summary>
        /// Busca empresa no banco de dados
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtEmpresa_Leave(object sender, EventArgs e)
        {
            try
            {
                //Se não informar nenhum código retorna.
                if (txtEmpresa.Text.Trim() == "")
                {
                    // A blank code also clears the company name and pulls focus back to the code
                    // field.
                    txtEmpresa.Text = "";
                    txtNomeEmpresa.Text = "";
                    txtEmpresa.Focus();
                    return;
                }

                //Localiza empresa informada pelo usuário.
                EmpresaNf oEmp = new EmpresaNf();
                // The four-digit mask keeps the text numeric, with unfilled positions as spaces
                // that the integer parse tolerates; any parse or query failure ends in the message
                // box below.
                System.Data.DataTable rsEmp = oEmp.ListaEmpresas(Convert.ToInt32(txtEmpresa.Text), "", null, null);
                // No matching company: both fields are cleared and focus returns, the same as for
                // a blank entry.
                if (rsEmp.Rows.Count == 0)
                {
                    txtEmpresa.Text = "";
                    txtNomeEmpresa.Text = "";
                    txtEmpresa.Focus();
                    return;
                }

                //Insere em tela informações sobre a empresa
                txtNomeEmpresa.Text = rsEmp.Rows[0]["razao_social"].ToString();
                // Focus moves to the first field of whichever range is active.
                if (rbPeriodo.IsChecked)
                {
                    txtDataIni.Focus();
                }
                if (rbRps.IsChecked)
                {
                    txtRpsIni.Focus();
                }

                MunicipioNfe m = new MunicipioNfe();
                // The same text is parsed to look up the municipality, so an empty or non-numeric
                // cod_ibge ends in the error message box.
                _codigoIbge = rsEmp.Rows[0]["cod_ibge"].ToString();

                //Verifica se os dados da empresa são para o envio em Homologação ou Produção
                MunicipioProvedor rsM = m.Le_Municipio(Convert.ToInt32(_codigoIbge));
                // A null provider only produces a warning in the status line; processing is not
                // blocked here.
                if (rsM == null)
                {
                    lblStatus.Text = "Não é possível exportar os dados para o município da empresa.";
                }
                else
                {
                    // EmTeste selects the test-base warning; otherwise the status line is cleared.
                    if (rsM.EmTeste)
                    { lblStatus.Text = "Utilizando a base de testes da prefeitura"; }
                    else
                    { lblStatus.Text = ""; }
                }
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Realiza a validação de campos antes de enviar para o servidor.
        /// </summary>
        /// <returns></returns>
        protected bool Validacoes()
        {
            //Verifica se exite a empresa indicada.
            if (txtEmpresa.Text.Trim() == "")
            {
                RadMessageBox.Show("Código da empresa não informado.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                return false;
            }

            //Verifica se as numerações das RPS estão corretas.
            if (rbRps.IsChecked)
            {
                // Blank fields leave 0, which the check below treats as missing; a typed 000000
                // also parses to 0 and is rejected the same way.
                int iIni = 0, iFin = 0;
                if (txtRpsIni.Text.Trim() != "")
                { iIni = Convert.ToInt32(txtRpsIni.Text.Trim()); }
                if (txtRpsFin.Text.Trim() != "")
                { iFin = Convert.ToInt32(txtRpsFin.Text.Trim()); }
                if (iIni == 0 || iFin == 0)
                {
                    RadMessageBox.Show("Número da Rps não informado.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    return false;
                }
                // Example: start 120 with end 100 fails here, while 100 to 100 passes as a
                // one-number range.
                if (iFin < iIni)
                {
                    RadMessageBox.Show("Rps inicial superior a Rps final.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    return false;
                }
            }

            //Verifica se as datas estão corretas.
            if (rbPeriodo.IsChecked)
            {
                // Only the date parts are compared, so a same-day start and end pass whatever the
                // time of day.
                DateTime dtIni = txtDataIni.Value.Date;
                if (txtDataFin.Value.Date < dtIni)
                {
                    RadMessageBox.Show("Data inicial superior a data final.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Faz verificação antes de processar NFS separando NFS's em RPS a serem processadas.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnProcessar_Click(object sender, EventArgs e)
        {
            // Validation runs before the wait bar appears, so rejected input leaves the buttons
            // visible.
            if (Validacoes() == false)
            {
                return;
            }

            try
            {
                // Processamento runs synchronously on the UI thread, so the bar is shown and
                // painted first and hidden again in finally whatever the outcome.
                LigaDesligaBarra(true);

                Processamento();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                LigaDesligaBarra(false);
                // Releases the GerarNfse built by Processamento once the run is over.
                oNfse = null;
            }
        }

        /// <summary>
        /// Formulario de consulta de lotes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnVerificarLotesPendentes_Click(object sender, EventArgs e)
        {
            try
            {
                // A new consultation form is built on each click with the company code text as it
                // stands, which may still be blank.
                oConsulta = new frmConsultaLotesRps(txtEmpresa.Text);
                oConsulta.ShowDialog();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Na chamada de cada funcionalidade da rotina é verificado
        /// as opções Período ou
        /// RPS e de acordo com a seleção passa os dados para a classe GerarNfse
        /// </summary>
        protected void Processamento()
        {
            try
            {
                //Converte código da empresa
                int codigoEmpresa = Convert.ToInt32(txtEmpresa.Text.Trim());

                // Each range stays null unless its own radio is checked, so GerarNfse gets only
                // the values of the active selection.
                DateTime? dataInicio = null;
                DateTime? dataFim = null;
                int? rpsInicial = null;
                int? rpsFinal = null;

                // Blank RPS fields stay null here; when called from btnProcessar_Click, Validacoes
                // has already rejected blanks and zeros.
                if (rbRps.IsChecked)
                {
                    if (txtRpsIni.Text.Trim() != "")
                    { rpsInicial = Convert.ToInt32(txtRpsIni.Text.Trim()); }
                    if (txtRpsFin.Text.Trim() != "")
                    { rpsFinal = Convert.ToInt32(txtRpsFin.Text.Trim()); }
                }
                if (rbPeriodo.IsChecked)
                {
                    dataInicio = txtDataIni.Value.Date;
                    dataFim = txtDataFin.Value.Date;
                }

                //Executa processamento de exportação de dados para notas fiscais síncronas.
                oNfse = new GerarNfse(
                    codigoEmpresa,
                    dataInicio,
                    dataFim,
                    rpsInicial,
                    rpsFinal,
                    MDIPrincipal._Usuario, null,
                    SyraNor.Parametros.Path_AdministracaoWeb,
                    new CryptorEngine().Encrypt(SyraNor.Parametros.Senha, true),
                    new CryptorEngine().Encrypt("#CONTROLE_PLACEHOLDER@", true),
                    SyraNor.Parametros.ApplicationName,
                    SyraNor.Parametros.Usuario,
                    SyraNor.Parametros.IdentifCliente);

                // Gerar_Nfse returns the message shown to the user; the outcome is read afterwards
                // from the Registro and Efetuado flags.
                string sMensagem = oNfse.Gerar_Nfse();

                // The log is written before the result message and whatever the outcome; if
                // logging throws, the catch shows that error and the generation message is not
                // displayed.
                GravarLog();

                // Registro true gives an information box; otherwise Efetuado false gives an error
                // box, and any other case an information box.
                if (oNfse.Registro)
                { MessageBox.Show(sMensagem, "Aviso", MessageBoxButtons.OK, MessageBoxIcon.Information); }
                else if (!oNfse.Efetuado)
                { MessageBox.Show(sMensagem, "Aviso", MessageBoxButtons.OK, MessageBoxIcon.Error); }
                else
                { MessageBox.Show(sMensagem, "Aviso", MessageBoxButtons.OK, MessageBoxIcon.Information); }
            }
            catch (Exception ex)
            {
                // Errors are reported here, so the catch in btnProcessar_Click only sees failures
                // raised outside this method.
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Drops the shared RPS lookup form so the next lookup starts a new one.
                oNotas = null;
            }
        }

        /// <summary>
        /// Swaps the action buttons for the wait bar (true) or back (false), starting or stopping
        /// its animation.
        /// </summary>
        private void LigaDesligaBarra(Boolean bStatus)
        {
            // Takes the Processar button's Y coordinate; assigning it to the wait bar moves the
            // bar from its designer position, below the form's maximum height, onto the button row
            // it replaces.
            int x_coord = btnProcessar.Location.Y;

            waitbar.Location = new Point(waitbar.Location.X, x_coord);

            // Chained assignment: both buttons hide while the bar shows and reappear when it
            // hides.
            btnProcessar.Visible = btnVerificarLotesPendentes.Visible = !bStatus;
            waitbar.Visible = bStatus;
            // Forces an immediate repaint so the swap appears before long work blocks the message
            // loop.
            this.Refresh();
            if (bStatus)
                waitbar.StartWaiting();
            else
                waitbar.StopWaiting();
        }

        /// <summary>
        /// DoWork-style variant of Processamento: reads the same controls, adds an administrator
        /// check on the user name, and shows its messages from inside the handler.
        /// </summary>
        private void oWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // A cancellation requested before the work starts ends the run here with the
                // Cancel flag set.
                if (oWorker.CancellationPending)
                {
                    e.Cancel=true;
                    oWorker.CancelAsync();
                    oWorker.Dispose();
                    return;
                }

                //Converte código da empresa
                int codigoEmpresa = Convert.ToInt32(txtEmpresa.Text.Trim());

                DateTime? dataInicio=null;
                DateTime? dataFim=null;
                int? rpsInicial=null;
                int? rpsFinal=null;
                string sUsuario = string.Empty;

                if (rbRps.IsChecked)
                {
                    if (txtRpsIni.Text.Trim() != "")
                    { rpsInicial = Convert.ToInt32(txtRpsIni.Text.Trim()); }
                    if (txtRpsFin.Text.Trim() != "")
                    { rpsFinal = Convert.ToInt32(txtRpsFin.Text.Trim()); }
                }
                if (rbPeriodo.IsChecked)
                {
                    dataInicio = txtDataIni.Value.Date;
                    dataFim = txtDataFin.Value.Date;
                }

                // Administrators get an empty user name and others their own; Processamento passes
                // the user name without this check.
                if (!MDIPrincipal._Autentica.UsuarioAdministrador(MDIPrincipal._Application, 89, MDIPrincipal._Usuario, SyraNor.Parametros.IdentifCliente))
                { sUsuario = MDIPrincipal._Usuario; }

                //Executa processamento de exportação de dados para notas fiscais síncronas.
                oNfse = new GerarNfse(
                    codigoEmpresa,
                    dataInicio,
                    dataFim,
                    rpsInicial,
                    rpsFinal,
                    sUsuario, null,
                    SyraNor.Parametros.Path_AdministracaoWeb, 
                    new CryptorEngine().Encrypt(SyraNor.Parametros.Senha, true),
                    new CryptorEngine().Encrypt("#CONTROLE_PLACEHOLDER@", true),
                    SyraNor.Parametros.ApplicationName,
                    SyraNor.Parametros.Usuario,
                    SyraNor.Parametros.IdentifCliente);

                string sMensagem = oNfse.Gerar_Nfse();

                GravarLog();

                // Returning here skips the LigaDesligaBarra call below; RunWorkerCompleted hides
                // the bar in that case.
                if (oNfse.Registro)
                {
                    RadMessageBox.Show(sMensagem, "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    e.Result=true;
                    return;
                }

                if (!oNfse.Efetuado)
                    RadMessageBox.Show(sMensagem, "Aviso", MessageBoxButtons.OK, RadMessageIcon.Error);
                else RadMessageBox.Show(sMensagem, "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);

                // Result is set to true on both completed paths; an exception sets no result and
                // leaves its message in _sError instead.
                e.Result=true;
                LigaDesligaBarra(false);
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown; the message is kept for RunWorkerCompleted to
                // display.
                _sError = ex.Message;
            }
            finally
            {
                oNotas = null;
            }
        }

        /// <summary>
        /// Final cleanup for the worker run, reporting any error DoWork stored.
        /// </summary>
        private void oWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cleanup happens only when the worker reports it is no longer busy: dispose the
            // worker, drop the GerarNfse, restore the buttons and show any stored error.
            if (!oWorker.IsBusy)
            {
                oWorker.CancelAsync();
                oWorker.Dispose();
                oNfse = null;
                LigaDesligaBarra(false);
                if (!String.IsNullOrWhiteSpace(_sError))
                {
                    MessageBox.Show(_sError,"Atenção");
                }
            }
        }

        /// <summary>
        /// Consulta as informações do RPS
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button3_Click(object sender, EventArgs e)
        {
            // Builds the same GerarNfse arguments as oWorker_DoWork, then runs a query instead of
            // generation.
            try
            {
                //Converte código da empresa
                int codigoEmpresa = Convert.ToInt32(txtEmpresa.Text.Trim());

                DateTime? dataInicio=null;
                DateTime? dataFim=null;
                int? rpsInicial=null;
                int? rpsFinal=null;
                string sUsuario = string.Empty;

                if (rbRps.IsChecked)
                {
                    if (txtRpsIni.Text.Trim() != "")
                    { rpsInicial = Convert.ToInt32(txtRpsIni.Text.Trim()); }
                    if (txtRpsFin.Text.Trim() != "")
                    { rpsFinal = Convert.ToInt32(txtRpsFin.Text.Trim()); }
                }
                if (rbPeriodo.IsChecked)
                {
                    dataInicio = txtDataIni.Value.Date;
                    dataFim = txtDataFin.Value.Date;
                }

                if (!MDIPrincipal._Autentica.UsuarioAdministrador(MDIPrincipal._Application, 89, MDIPrincipal._Usuario, SyraNor.Parametros.IdentifCliente))
                { sUsuario = MDIPrincipal._Usuario; }

                //Executa processamento de exportação de dados para notas fiscais síncronas.
                oNfse = new GerarNfse(
                    codigoEmpresa, dataInicio, dataFim, 
                    rpsInicial, 
                    rpsFinal,
                    sUsuario, null,
                    SyraNor.Parametros.Path_AdministracaoWeb,
                    new CryptorEngine().Encrypt(SyraNor.Parametros.Senha, true),
                    new CryptorEngine().Encrypt("#CONTROLE_PLACEHOLDER@", true),
                    SyraNor.Parametros.ApplicationName,
                    SyraNor.Parametros.Usuario,
                    SyraNor.Parametros.IdentifCliente);

                // Sends the protocol number typed in txtProtocolo to Consultar_InfoRps and shows
                // the returned text; this button sits under the ConsultarSituacaoLoteRps label.
                RadMessageBox.Show(oNfse.Consultar_InfoRps(txtProtocolo.Text), "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                oNotas = null;
            }
        }

        /// <summary>
        /// Consulta o RPS
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button4_Click(object sender, EventArgs e)
        {
            try
            {
                //Converte código da empresa
                int codigoEmpresa = Convert.ToInt32(txtEmpresa.Text.Trim());

                DateTime? dataInicio=null;
                DateTime? dataFim=null;
                int? rpsInicial=null;
                int? rpsFinal=null;
                string sUsuario = string.Empty;

                if (rbRps.IsChecked)
                {
                    if (txtRpsIni.Text.Trim() != "")
                    { rpsInicial = Convert.ToInt32(txtRpsIni.Text.Trim()); }
                    if (txtRpsFin.Text.Trim() != "")
                    { rpsFinal = Convert.ToInt32(txtRpsFin.Text.Trim()); }
                }
                if (rbPeriodo.IsChecked)
                {
                    dataInicio = txtDataIni.Value.Date;
                    dataFim = txtDataFin.Value.Date;
                }

                if (!MDIPrincipal._Autentica.UsuarioAdministrador(MDIPrincipal._Application, 89, MDIPrincipal._Usuario, SyraNor.Parametros.IdentifCliente))
                { sUsuario = MDIPrincipal._Usuario; }

                //Executa processamento de exportação de dados para notas fiscais síncronas.
                oNfse = new GerarNfse(
                    codigoEmpresa,
                    dataInicio,
                    dataFim,
                    rpsInicial,
                    rpsFinal,
                    sUsuario, null,
                    SyraNor.Parametros.Path_AdministracaoWeb,
                    new CryptorEngine().Encrypt(SyraNor.Parametros.Senha, true),
                    new CryptorEngine().Encrypt("#CONTROLE_PLACEHOLDER@", true),
                    SyraNor.Parametros.ApplicationName,
                    SyraNor.Parametros.Usuario,
                    SyraNor.Parametros.IdentifCliente);

                // Same setup as button3_Click but calls Consultar_RpsNfse with the protocol, under
                // the ConsultarLoteRps label; neither query writes a log entry.
                RadMessageBox.Show(oNfse.Consultar_RpsNfse(txtProtocolo.Text), "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                oNotas = null;
            }
        }

        /// <summary>
        /// Gravando log da consulta feita pelo usuário no web service.
        /// </summary>
        protected void GravarLog()
        {
            StringBuilder Complemento = null;

            try
            {
                // Builds an HTML fragment. Example with company 12 and RPS 100 to 120: lines
                // Empresa: 12, RPS: 100 até 120 and Usuário: followed by the user name, each label
                // in bold and separated by line breaks.
                Complemento = new StringBuilder(string.Empty);
                Complemento.AppendFormat("<strong>Empresa</strong>: {0}", txtEmpresa.Text.Trim());
                Complemento.Append("<br />");

                if (rbPeriodo.IsChecked)
                {
                    // Dates are written as day, month and four-digit year; only the block for the
                    // checked radio is added.
                    Complemento.AppendFormat("<strong>Período</strong>: {0} até {1}",txtDataIni.Value.ToString("dd/MM/yyyy"), txtDataFin.Value.ToString("dd/MM/yyyy"));
                    Complemento.Append("<br />");
                }
                if (rbRps.IsChecked)
                {
                    Complemento.AppendFormat("<strong>RPS</strong>: {0} até {1}", txtRpsIni.Text.Trim(), txtRpsFin.Text.Trim());
                    Complemento.Append("<br />");
                }

                Complemento.AppendFormat("<strong>Usuário</strong>: {0}", MDIPrincipal._Usuario);

                // Passes the same 89 used in the administrator checks, the action tag
                // NFS@ExportacaoDadosWs with 'P', the HTML text and the client identifier; the
                // remaining optional arguments are left empty.
                oComplementos.GravarLog(true, 89, MDIPrincipal._Usuario, "NFS@ExportacaoDadosWs", 'P', Complemento.ToString(), null, 0, null, null, null, null, null, null, null, null, null, SyraNor.Parametros.IdentifCliente);
            }
            catch (Exception Ex)
            {
                // Wraps any failure in a plain Exception carrying only the original message, which
                // the calling handler then reports.
                throw new Exception(Ex.Message);
            }
            finally
            {
                Complemento = null;
            }
        }

        private void radButton1_Click(object sender, EventArgs e)
        {
            // This button is hidden in the designer; it builds a GerarNfse through a shorter
            // constructor with company 1 and calls its download and test methods directly.
            GerarNfse oTmp = new GerarNfse(1, (string)null, (string)null, SyraNor.Parametros.Path_AdministracaoWeb, new CryptorEngine().Encrypt(SyraNor.Parametros.Senha, true), new CryptorEngine().Encrypt("#CONTROLE_PLACEHOLDER@", true), SyraNor.Parametros.ApplicationName, SyraNor.Parametros.Usuario);
            oTmp.DownloadNfe_SefazAN("35000000000000000000550010000000011000000000");
            oTmp.Teste();
        }

        /// <summary>
        /// Remove caracteres especiais da string para salvar no banco de dados.
        /// </summary>
        /// <param name="valor"></param>
        /// <returns></returns>
        protected string RetiraCaracteresEspeciais(string valor)
        {
            // The two strings are paired by position and both hold 41 characters: each accented
            // letter maps to its plain form, while the three accent marks and two ordinal
            // indicators map to spaces.
            string caracEspecial = "´`~áéíóúâêîôûãõçàèìòùÁÉÍÓÚÂÊÎÔÛÃÕÇÀÈÌÒÙªº";
            string caracNormal = "   aeiouaeiouaocaeiouAEIOUAEIOUAOCAEIOU  ";

            for (int i = 0; i < caracEspecial.Length; i++)
            {
                // Example: Ação becomes Acao, since ã at index 13 maps to a and ç at index 15 maps
                // to c. Replace returns a new string each time, so the loop makes 41 passes
                // whatever the input length.
                valor = valor.Replace(caracEspecial.Substring(i, 1), caracNormal.Substring(i, 1));
            }

            return valor;
        }

        private void radButton2_Click(object sender, EventArgs e)
        {
            frmListaMunicipios oLista = new frmListaMunicipios();
            oLista.ShowDialog();
            // The municipality list is shown modally and disposed as soon as it closes, so each
            // click builds a new one.
            oLista.Dispose();
        }
    }
}
