using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using TalsaRia.App_Code;
using SyraNor;
using Stimulsoft.Report;
using GoCheque;

namespace TalsaRia.Condominio.Pagar.Pagamentos
{
    public class frmImpressaoChequeAvulso : Telerik.WinControls.UI.RadForm
    {
        #region ProjetoWEB
        public string _Serie = string.Empty;
        public string[] Config;
        public string _Verso1 = string.Empty;
        public string _Verso2 = string.Empty;
        public string _Verso3 = string.Empty;
        public string _Verso4 = string.Empty;
        public string _Verso5 = string.Empty;
        public string _Verso6 = string.Empty;
        public string _Verso7 = string.Empty;
        public string _Verso8 = string.Empty;
        #endregion
        private string sImpressora = string.Empty;
        public System.Data.DataTable _dtCheque;
        private StiReport report = null;
        private int _IdCheque = 0;
        private System.Data.DataTable dtLista = null;
        private TalsaRia.Condominio.Global.frmLCondominio oCondo = null;
        private SyraNor.Cheque oChq = null;
        private GoCheque.Cheques oCheque = null;
        public DateTime _DataEmissao;
        public int _ContaBancaria, _NumeroCheque;
        private bool TerminouProc = false;
        public bool _ImprimirVerso = false, _CruzarCheque = false;
        private bool bLiberou = false;
        private decimal ValorCheque = 0;
        private bool bIncluiu = false;
        public bool SemImpressaoCheque = false;
        private int nro_copia = 0;
        public bool _FormularioContinuo = false;

        #region "Class"
        public frmImpressaoChequeAvulso()
        {
            InitializeComponent();
        }
        #endregion

        #region "Eventos do Form"
        private void frmImpressaoChequeAvulso_Load(object sender, EventArgs e)
        {
            _IdCheque = Convert.ToInt32(_dtCheque.Rows[0][0]);
            this.lblEmissao.Text = _DataEmissao.ToString("dd/MM/yyyy");
            this.lblContaBancaria.Text = _ContaBancaria.ToString();
            this.lblSerie.Text = _Serie;
            this.lblNumeroCheque.Text = _NumeroCheque.ToString();
            this.lblTotalCheque.Text = "0,00";
            ValorCheque = 0;

            this.txtCondoIni.Text = "1";
            this.txtCondoFin.Text = "9999";
            this.dtpConta_Inicial.Value = Convert.ToDateTime("01/01/1900");
            this.dtpConta_Final.Value = DateTime.Now;

            sImpressora = Config[0];
        }
        private void lkCondoIni_Click(object sender, EventArgs e)
        {
            lkCondominio(txtCondoIni);
        }
        private void lkCondoFin_Click(object sender, EventArgs e)
        {
            lkCondominio(txtCondoFin);
        }
        private void lkCondominio(object Controle)
        {
            try
            {
                if (oCondo == null)
                    oCondo = new TalsaRia.Condominio.Global.frmLCondominio();
                oCondo.ShowDialog();
            }
            catch (Exception Ex)
            {
                Telerik.WinControls.RadMessageBox.Show(Ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
            finally
            {
                if (oCondo.pCodigo_Retorno != 0)
                {
                    (Controle as Telerik.WinControls.UI.RadMaskedEditBox).Text = oCondo.pCodigo_Retorno.ToString();
                    (Controle as Telerik.WinControls.UI.RadMaskedEditBox).Focus();
                }
            }
        }
        private void ckAlterarFavorecido_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            if (this.ckAlterarFavorecido.Checked)
            {
                this.txtFavorecido.ReadOnly = false;
                this.txtFavorecido.Focus();
            }
            else
                this.txtFavorecido.ReadOnly = true;
        }
        private void btnFechar_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void frmImpressaoChequeAvulso_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (TerminouProc)
                return;
            
            try
            {
                if (Telerik.WinControls.RadMessageBox.Show("Deseja realmente fechar a tela de impressão do cheque avulso ?",
                                                            "Pergunta", MessageBoxButtons.YesNo, 
                                                            Telerik.WinControls.RadMessageIcon.Question) == DialogResult.No)
                    e.Cancel = true;
            }
            catch { }
        }
        private void frmImpressaoChequeAvulso_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (bLiberou == false)
                FinalizaImpressao();
        }
        #endregion

        #region "Eventos dos botões"
        private bool Validacao()
        {
            DateTime dtVIni = dtpConta_Inicial.Value;
            DateTime dtVFin = dtpConta_Final.Value;

            if (dtpConta_Final.Value.Date.CompareTo(dtpConta_Inicial.Value.Date) < 0)
            {
                Telerik.WinControls.RadMessageBox.Show("Data final para contas vencidas não pode ser menor que a data inicial.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);
                this.dtpConta_Final.Focus();
                return false;
            }
            if (this.txtCondoIni.Text.Trim() == string.Empty || this.txtCondoIni.Text.Trim() == "0")
            {
                Telerik.WinControls.RadMessageBox.Show("Condomínio inicial não foi informado.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);
                this.txtCondoIni.Focus();
                return false;
            }
            if (this.txtCondoFin.Text.Trim() == string.Empty || this.txtCondoFin.Text.Trim() == "0")
            {
                Telerik.WinControls.RadMessageBox.Show("Condomínio final não foi informado.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);
                this.txtCondoFin.Focus();
                return false;
            }
            if (Convert.ToInt32(txtCondoFin.Text).CompareTo(Convert.ToInt32(txtCondoIni.Text)) < 0)
            {
                Telerik.WinControls.RadMessageBox.Show("Condomínio final não pode ser menor que o condomínio inicial.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);
                this.txtCondoFin.Focus();
                return false;
            }
            return true;
        }
        private void btnFiltrar_Click(object sender, EventArgs e)
        {
            try
            {
                this.btnFiltrar.Enabled = false;

                if (Validacao() == false)
                    return;

                if (oChq == null)
                    oChq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);

                dtLista = oChq.ChequeAvulso_Lista(_IdCheque, _ContaBancaria,
                                                        this.dtpConta_Inicial.Value.Date,
                                                        this.dtpConta_Final.Value.Date,
                                                        Convert.ToInt32(this.txtCondoIni.Text),
                                                        Convert.ToInt32(this.txtCondoFin.Text));
                if (dtLista == null || dtLista.Rows.Count == 0)
                    Telerik.WinControls.RadMessageBox.Show("Não há pagamentos para a seleção informada.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);

                this.rgvLista.DataSource = dtLista;
                ValorCheque = 0;
                if (this.ckAlterarFavorecido.Checked == false)
                    this.txtFavorecido.Text = string.Empty;
                this.lblTotalCheque.Text = "0,00";
            }
            catch (Exception Error)
            {
                Telerik.WinControls.RadMessageBox.Show(Error.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
            finally
            {
                this.btnFiltrar.Enabled = true;
            }
        }
        #endregion

        #region "Eventos do grid"
        private void rgvLista_Leave(object sender, EventArgs e)
        {
            ((Telerik.WinControls.UI.RadGridView)rgvLista).EndEdit();
        }
        private void rgvLista_CellValueChanged(object sender, Telerik.WinControls.UI.GridViewCellEventArgs e)
        {
            bIncluiu = true;
        }
        private void rgvLista_RowValidating(object sender, Telerik.WinControls.UI.RowValidatingEventArgs e)
        {
            if (bIncluiu == false)
                return;
            
            string sFavorecidoLanc = e.Row.Cells["favorecido"].Value.ToString().Trim();
            decimal valor = Convert.ToDecimal(((Telerik.WinControls.UI.RadGridView)rgvLista).SelectedRows[0].Cells["valor"].Value);
            if (Convert.ToBoolean(e.Row.Cells["incluir"].Value) == true)
            {
                if (this.txtFavorecido.Text.Trim() == string.Empty)
                    this.txtFavorecido.Text = sFavorecidoLanc;
                else if (this.txtFavorecido.Text.Trim() != sFavorecidoLanc)
                {
                    if (Telerik.WinControls.RadMessageBox.Show("O favorecido do lançamento selecionado é diferente do lançamento anterior." +
                                                                "\nDeseja incluí-lo assim mesmo ?", "Pergunta", 
                                                                MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Info) == DialogResult.No)
                    {
                        e.Row.Cells["incluir"].Value = false;
                        e.Cancel = true;
                        bIncluiu = false;

                        return;
                    }
                }
                ValorCheque = ValorCheque + valor;
            }
            else
            {
                ValorCheque = ValorCheque - valor;
                if (ValorCheque == 0 && this.ckAlterarFavorecido.Checked == false)
                    this.txtFavorecido.Text = "";
            }

            this.lblTotalCheque.Text = ValorCheque.ToString("c");
            bIncluiu = false;
        }
        private void btnMarcar_Click(object sender, EventArgs e)
        {
            MarcaDesmarca(true);
        }
        private void btnDesmarcar_Click(object sender, EventArgs e)
        {
            MarcaDesmarca(false);
        }
        private void MarcaDesmarca(bool Marca)
        {
            if (dtLista == null || dtLista.Rows.Count == 0)
                return;

            ValorCheque = 0;
            bool bMarcar = false;
            string Favorecido = string.Empty;

            foreach (System.Data.DataRow dr in dtLista.Rows)
            {
                if (Marca == true)
                {
                    bMarcar = true;
                    Favorecido = dr["favorecido"].ToString().Trim();
                    if (this.txtFavorecido.Text.Trim() == string.Empty)
                    {
                        this.txtFavorecido.Text = Favorecido;
                        this.Refresh();
                    }
                    else if (this.txtFavorecido.Text.Trim() != Favorecido)
                    {
                        DialogResult dlRes = Telerik.WinControls.RadMessageBox.Show("O favorecido " + Favorecido + " é diferente do favorecido anterior." +
                                                                                        "\nDeseja incluí-lo assim mesmo ?", "Pergunta",
                                                                                        MessageBoxButtons.YesNoCancel, Telerik.WinControls.RadMessageIcon.Info);
                        if (dlRes == DialogResult.No)
                        {
                            bMarcar = false;
                            dr["incluir"] = false;
                        }
                        else if (dlRes == DialogResult.Cancel)
                        {
                            bMarcar = false;
                            break;
                        }
                    }

                    if (bMarcar == true)
                    {
                        dr["incluir"] = true;
                        ValorCheque += Convert.ToDecimal(dr["valor"]);
                    }
                }
                else
                    dr["incluir"] = false;
            }
            this.lblTotalCheque.Text = ValorCheque.ToString("c");                                        
        }
        private bool VerificaTotalCheque()
        {
            if (dtLista == null || dtLista.Rows.Count == 0)
                return false;

            decimal val = 0;
            System.Data.DataRow[] drAc = dtLista.Select("incluir=1");
            foreach (System.Data.DataRow dr in drAc)
                val += Convert.ToDecimal(dr["valor"]);

            if (val != ValorCheque)
                return false;

            return true;
        }
        private void btnImprimir_Click(object sender, EventArgs e)
        {
            try
            {
                this.btnImprimir.Enabled = false;
                this.btnFechar.Enabled = false;

                if (dtLista == null || dtLista.Rows.Count == 0)
                {
                    Telerik.WinControls.RadMessageBox.Show("Não existe nenhum lançamento na lista.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                    return;
                }

                dtLista.AcceptChanges();
                if (dtLista.Select("incluir=1").Length == 0)
                {
                    Telerik.WinControls.RadMessageBox.Show("Nenhum lançamento foi marcado.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                    return;
                }

                if (this.txtFavorecido.Text.Trim() == string.Empty)
                {
                    Telerik.WinControls.RadMessageBox.Show("O favorecido não foi informado.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                    return;
                }
                if (ValorCheque <= 0)
                {
                    Telerik.WinControls.RadMessageBox.Show("O valor total do cheque não pode ser menor ou igual a zero.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                    return;
                }
                if (VerificaTotalCheque() == false)
                {
                    Telerik.WinControls.RadMessageBox.Show("O valor total do cheque é diferente do valor total dos lançamentos marcados.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                    return;
                }

                Atualiza_Cheque_Avulso();
                if (ValidaAntesImpressao())
                {
                    string condos = oChq.Cheque_Avulso_Verifica_Saldo(_IdCheque);
                    if (condos == string.Empty)
                        Inicia_Impressao();
                    else
                        Telerik.WinControls.RadMessageBox.Show("Condomínio(s) " + condos + " sem saldo na conta bancária para emissão do cheque.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                }                
            }
            catch (Exception Error)
            {
                Telerik.WinControls.RadMessageBox.Show(Error.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
            finally
            {
                this.btnImprimir.Enabled = true;
                this.btnFechar.Enabled = true;
            }
        }
        private void Atualiza_Cheque_Avulso()
        {
            try
            {
                oChq.Atualiza_Cheque_Aux(_IdCheque, this.txtFavorecido.Text.Trim(), ValorCheque);
                System.Data.DataRow[] drSelec = dtLista.Select("incluir=1");
                foreach (System.Data.DataRow dr in drSelec)
                    oChq.Atualiza_Lanctos_Cheque_Aux(_IdCheque, Convert.ToInt32(dr["nrolancto"]), Convert.ToDecimal(dr["valor"]));
            }
            catch (Exception Error)
            {
                throw new Exception(Error.Message);
            }
        }
        private bool ValidaAntesImpressao()
        {
            try
            {
                oChq.ValidaImpressaoCheque(_IdCheque, _DataEmissao, _ContaBancaria, _Serie, _NumeroCheque);
            }
            catch (Exception Error)
            {
                Telerik.WinControls.RadMessageBox.Show(Error.Message, "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                return false;
            }
            return true;
        }
        private void Inicia_Impressao()
        {
            if (ValidaAntesImpressao())
            {
                int retorno = ImprimirFrente();
                if (retorno == 0)
                {
                    if (sImpressora != Impressoras.ETHERNET.ToString() && sImpressora != Impressoras.BEMATECH.ToString())
                        ImprimirVerso();
                    ConfirmaCheque();
                }
                if (retorno == 1)
                    CancelarCheque();
                if (retorno != 2)
                    FinalizaImpressao();
            }
        }
        private void ConfirmaCheque()
        {
            nro_copia = 0;
            try
            {
                nro_copia = oChq.Confirma_Emissao_Cheque(_IdCheque, _ContaBancaria, _Serie, _NumeroCheque, _DataEmissao.Date);
                if (nro_copia != 0)
                    oChq.GravarLogChq(_ContaBancaria.ToString(),_Serie.ToString(),_NumeroCheque.ToString(),this.txtFavorecido.Text,ValorCheque.ToString(), _DataEmissao.ToString("dd/MM/yyyy"), nro_copia.ToString(),false,true);
            }
            catch (Exception Error)
            {
                Telerik.WinControls.RadMessageBox.Show(Error.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }
        private void CancelarCheque()
        {
            try
            {
                oChq.Cancela_Cheque(_IdCheque, _ContaBancaria, _Serie, _NumeroCheque);
                oChq.GravarLogChq(_ContaBancaria.ToString(), _Serie.ToString(), _NumeroCheque.ToString(), this.txtFavorecido.Text, ValorCheque.ToString(), _DataEmissao.ToString("dd/MM/yyyy"),string.Empty,true,true);
            }
            catch (Exception Error)
            {
                Telerik.WinControls.RadMessageBox.Show(Error.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }
        private string MontaMensagemCopias()
        {
            if (nro_copia == 0)
                return string.Empty;
            return "Processado cheque com a seguinte numeração de cópia: " + nro_copia.ToString() + "\nDeseja Imprimir a cópia do cheque ?";
        }
        private void MontaRelatorioFichasPagamentos()
        {
            try
            {
                LigaDesligaBarra(true);

                TalsaRia.App_Code.FichasPagamentos fp = new TalsaRia.App_Code.FichasPagamentos(_ContaBancaria, 85);
                fp.Imprimir();
                
                LigaDesligaBarra(false);
            }
            catch (Exception Error)
            {
                Telerik.WinControls.RadMessageBox.Show(Error.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
            finally
            { }
        }
        private void LigaDesligaBarra(bool bStatus)
        {
            int yt = this.btnImprimir.Location.Y;
            this.waitbar.Location = new Point(this.waitbar.Location.X, yt);

            this.btnImprimir.Visible = !bStatus;
            btnFechar.Visible = !bStatus;
            waitbar.Visible = bStatus;
            this.Refresh();

            if (bStatus)
                waitbar.StartWaiting();
            else
                waitbar.StopWaiting();
        }
        private void FinalizaImpressao()
        {
            string msg = MontaMensagemCopias();
            if (msg != string.Empty)
                if (Telerik.WinControls.RadMessageBox.Show(msg, "Pergunta", MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    MontaRelatorioFichasPagamentos();

            try
            {
                if (oChq == null)
                    oChq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
                oChq.LiberaContaBancaria_Cheque(_ContaBancaria);
                bLiberou = true;
                TerminouProc = true;
                this.Close();
            }
            catch (Exception Error)
            {
                Telerik.WinControls.RadMessageBox.Show(Error.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }
        private int ImprimirFrente()
        {
            if (SemImpressaoCheque)
                return 0;

            ListaImpressora li = new GoCheque.ListaImpressora();
            string mod_relatorio = string.Empty;

            if (this.Config.Length > 6)
                mod_relatorio = this.Config[6];

            if (sImpressora == Impressoras.BEMATECH.ToString() || sImpressora == Impressoras.ETHERNET.ToString())
                oCheque = new GoCheque.Cheques((sImpressora == Impressoras.ETHERNET.ToString() ? true : false), _FormularioContinuo, li.GetImpressora(sImpressora, ""),
                                                _NumeroCheque, Convert.ToInt32(_dtCheque.Rows[0]["banco"]), _dtCheque.Rows[0]["cidade"].ToString(), _DataEmissao.Date,
                                                this.txtFavorecido.Text, ValorCheque);
            else
            {
                oCheque = new GoCheque.Cheques(this.Config[1].ToString(), this.Config[2].ToString(), this.Config[4].ToString(), this.Config[3].ToString(),
                                               this.Config[5].ToString(), li.GetImpressora(this.Config[0].ToString(), mod_relatorio),
                                               Convert.ToInt32(_dtCheque.Rows[0]["banco"]), _dtCheque.Rows[0]["cidade"].ToString(), _DataEmissao.Date,
                                               this.txtFavorecido.Text, ValorCheque);
                oCheque.AnoQuatroDigitos = true;
                oCheque.CruzarCheque = _CruzarCheque;
                Telerik.WinControls.RadMessageBox.Show("Posicione a folha do cheque para impressão e clique em <OK>.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
            }

            string impr = string.Empty;
            impr = oCheque.Imprimir();
            if (impr == "OK")
            {
                if (sImpressora == Impressoras.BEMATECH.ToString() || sImpressora == Impressoras.ETHERNET.ToString())
                {
                    ImprimirVerso();
                    oCheque.Grava_Cheque_dtCheque();
                    ImprimirImpressoraWindows();
                }
                if (Telerik.WinControls.RadMessageBox.Show("O Cheque foi impresso corretamente ?", "Atenção", 
                                                            MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question) == DialogResult.Yes)
                    return 0;
                if (Telerik.WinControls.RadMessageBox.Show("Deseja cancelar a folha do cheque ?", "Atenção", 
                                                            MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question) == DialogResult.Yes)
                    return 1;
                return 2;
            }
            else
            {
                Telerik.WinControls.RadMessageBox.Show(impr, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                return 2;
            }
        }
        private void ImprimirImpressoraWindows()
        {
            if (oChq == null)
                oChq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
            report = oChq.ImprimirCheque(Convert.ToInt32(_dtCheque.Rows[0]["banco"]), _ContaBancaria, sImpressora == Impressoras.ETHERNET.ToString() ? true : false, oCheque.dtCheque);

            StiOptions.Viewer.ViewerTitle = "SIGADM Complementos - Visualizador de Relatórios";
            StiOptions.Viewer.DotMatrix.AutoRefresh = true;
            StiOptions.Viewer.DotMatrix.ShowInTaskbar = false;
            if (_FormularioContinuo == false)
                report.Show(true);
            else
                report.ShowDotMatrix(true);
        }
        private void ImprimirVerso()
        {
            if (SemImpressaoCheque)
                return;

            if (_ImprimirVerso == false)
                return;

            oCheque.Verso1 = _Verso1;
            oCheque.Verso2 = _Verso2;
            oCheque.Verso3 = _Verso3;
            oCheque.Verso4 = _Verso4;
            oCheque.Verso5 = _Verso5;
            oCheque.Verso6 = _Verso6;
            oCheque.Verso7 = _Verso7;
            oCheque.Verso8 = _Verso8;

            string sRet = string.Empty;

            if (sImpressora == Impressoras.BEMATECH.ToString() || sImpressora == Impressoras.ETHERNET.ToString())
            {
                sRet = oCheque.ImprimirVerso();
                return;
            }
            else
                Telerik.WinControls.RadMessageBox.Show("Posicione a folha do cheque para impressão do verso e clique em <OK>.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);

            sRet = oCheque.ImprimirVerso();
            if (sRet != "OK")
            {
                Telerik.WinControls.RadMessageBox.Show(sRet, "Erro", 
                                MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                return;
            }
            if (Telerik.WinControls.RadMessageBox.Show("O Verso do cheque foi impresso corretamente ?", "Atenção", MessageBoxButtons.YesNo, 
                                                        Telerik.WinControls.RadMessageIcon.Question) == DialogResult.Yes)
                return;
            if (Telerik.WinControls.RadMessageBox.Show("Deseja imprimir o verso do cheque novamente ?", "Atenção", MessageBoxButtons.YesNo, 
                                                        Telerik.WinControls.RadMessageIcon.Question) == DialogResult.Yes)
                ImprimirVerso();
        }
        #endregion
        #region Designer
        private Telerik.WinControls.UI.RadGroupBox groupBox2;
        private System.Windows.Forms.Label lblContaBancaria;
        private System.Windows.Forms.Label lblEmissao;
        private GoRadLabel radLabel2;
        private GoRadLabel radLabel1;
        private System.Windows.Forms.Label lblNumeroCheque;
        private System.Windows.Forms.Label lblSerie;
        private GoRadLabel radLabel3;
        private GoRadLabel radLabel4;
        private System.ComponentModel.IContainer components = null;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
        private GoRadDateTimePicker dtpConta_Final;
        private GoRadLabel label2;
        private GoRadDateTimePicker dtpConta_Inicial;
        private GoRadLabel label1;
        private Telerik.WinControls.UI.RadButton lkCondoFin;
        private GoRadMaskedEditBox txtCondoFin;
        private GoRadLabel radLabel5;
        private Telerik.WinControls.UI.RadButton lkCondoIni;
        private GoRadMaskedEditBox txtCondoIni;
        private GoRadLabel label8;
        private GoRadGridView rgvLista;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox2;
        private GoRadLabel radLabel7;
        private GoRadTextBox txtFavorecido;
        private GoRadCheckBox ckAlterarFavorecido;
        private System.Windows.Forms.Label lblTotalCheque;
        private GoRadLabel radLabel6;
        private Telerik.WinControls.UI.RadButton btnImprimir;
        private Telerik.WinControls.UI.RadButton btnFechar;
        private Telerik.WinControls.UI.RadButton btnFiltrar;
        private Telerik.WinControls.UI.RadButton btnMarcar;
        private Telerik.WinControls.UI.RadButton btnDesmarcar;
        private Telerik.WinControls.UI.RadWaitingBar waitbar;
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn1 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn2 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn3 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn4 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn5 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn6 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewCheckBoxColumn gridViewCheckBoxColumn1 = new Telerik.WinControls.UI.GridViewCheckBoxColumn();
            Telerik.WinControls.UI.TableViewDefinition tableViewDefinition1 = new Telerik.WinControls.UI.TableViewDefinition();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmImpressaoChequeAvulso));
            this.groupBox2 = new Telerik.WinControls.UI.RadGroupBox();
            this.lblNumeroCheque = new System.Windows.Forms.Label();
            this.lblSerie = new System.Windows.Forms.Label();
            this.radLabel3 = new GoRadLabel();
            this.radLabel4 = new GoRadLabel();
            this.lblContaBancaria = new System.Windows.Forms.Label();
            this.lblEmissao = new System.Windows.Forms.Label();
            this.radLabel2 = new GoRadLabel();
            this.radLabel1 = new GoRadLabel();
            this.radGroupBox1 = new Telerik.WinControls.UI.RadGroupBox();            
            this.btnFiltrar = new Telerik.WinControls.UI.RadButton();
            this.lkCondoFin = new Telerik.WinControls.UI.RadButton();
            this.txtCondoFin = new GoRadMaskedEditBox();
            this.radLabel5 = new GoRadLabel();
            this.lkCondoIni = new Telerik.WinControls.UI.RadButton();
            this.txtCondoIni = new GoRadMaskedEditBox();
            this.label8 = new GoRadLabel();
            this.dtpConta_Final = new GoRadDateTimePicker();
            this.label2 = new GoRadLabel();
            this.dtpConta_Inicial = new GoRadDateTimePicker();
            this.label1 = new GoRadLabel();
            this.radGroupBox2 = new Telerik.WinControls.UI.RadGroupBox();
            this.radLabel7 = new GoRadLabel();
            this.txtFavorecido = new GoRadTextBox();
            this.ckAlterarFavorecido = new GoRadCheckBox();
            this.lblTotalCheque = new System.Windows.Forms.Label();
            this.radLabel6 = new GoRadLabel();
            this.btnDesmarcar = new Telerik.WinControls.UI.RadButton();
            this.btnMarcar = new Telerik.WinControls.UI.RadButton();
            this.btnFechar = new Telerik.WinControls.UI.RadButton();
            this.btnImprimir = new Telerik.WinControls.UI.RadButton();
            this.waitbar = new Telerik.WinControls.UI.RadWaitingBar();
            this.rgvLista = new GoRadGridView();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).BeginInit();
            this.radGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkCondoFin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCondoFin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkCondoIni)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCondoIni)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpConta_Final)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpConta_Inicial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox2)).BeginInit();
            this.radGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFavorecido)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ckAlterarFavorecido)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDesmarcar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMarcar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFechar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImprimir)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.waitbar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvLista)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvLista.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.groupBox2.Controls.Add(this.lblNumeroCheque);
            this.groupBox2.Controls.Add(this.lblSerie);
            this.groupBox2.Controls.Add(this.radLabel3);
            this.groupBox2.Controls.Add(this.radLabel4);
            this.groupBox2.Controls.Add(this.lblContaBancaria);
            this.groupBox2.Controls.Add(this.lblEmissao);
            this.groupBox2.Controls.Add(this.radLabel2);
            this.groupBox2.Controls.Add(this.radLabel1);
            this.groupBox2.HeaderText = "Dados do cheque";
            this.groupBox2.Location = new System.Drawing.Point(8, 1);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(3, 22, 3, 2);
            this.groupBox2.Size = new System.Drawing.Size(852, 55);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Dados do cheque";
            // 
            // lblNumeroCheque
            // 
            this.lblNumeroCheque.Font = new System.Drawing.Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblNumeroCheque.ForeColor = System.Drawing.Color.Red;
            this.lblNumeroCheque.Location = new System.Drawing.Point(719, 23);
            this.lblNumeroCheque.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblNumeroCheque.Name = "lblNumeroCheque";
            this.lblNumeroCheque.Size = new System.Drawing.Size(75, 22);
            this.lblNumeroCheque.TabIndex = 9099;
            this.lblNumeroCheque.Text = "50001";
            this.lblNumeroCheque.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSerie
            // 
            this.lblSerie.Font = new System.Drawing.Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblSerie.ForeColor = System.Drawing.Color.Red;
            this.lblSerie.Location = new System.Drawing.Point(553, 23);
            this.lblSerie.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSerie.Name = "lblSerie";
            this.lblSerie.Size = new System.Drawing.Size(79, 22);
            this.lblSerie.TabIndex = 9096;
            this.lblSerie.Text = "A4";
            this.lblSerie.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // radLabel3
            // 
            this.radLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.radLabel3.Location = new System.Drawing.Point(629, 25);
            this.radLabel3.Margin = new System.Windows.Forms.Padding(4);
            this.radLabel3.Name = "radLabel3";
            this.radLabel3.Size = new System.Drawing.Size(64, 16);
            this.radLabel3.TabIndex = 9098;
            this.radLabel3.Text = "Nº Cheque:";
            // 
            // radLabel4
            // 
            this.radLabel4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.radLabel4.Location = new System.Drawing.Point(495, 25);
            this.radLabel4.Margin = new System.Windows.Forms.Padding(4);
            this.radLabel4.Name = "radLabel4";
            this.radLabel4.Size = new System.Drawing.Size(36, 16);
            this.radLabel4.TabIndex = 9097;
            this.radLabel4.Text = "Série:";
            // 
            // lblContaBancaria
            // 
            this.lblContaBancaria.Font = new System.Drawing.Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblContaBancaria.ForeColor = System.Drawing.Color.Red;
            this.lblContaBancaria.Location = new System.Drawing.Point(431, 23);
            this.lblContaBancaria.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblContaBancaria.Name = "lblContaBancaria";
            this.lblContaBancaria.Size = new System.Drawing.Size(60, 22);
            this.lblContaBancaria.TabIndex = 9095;
            this.lblContaBancaria.Text = "1";
            this.lblContaBancaria.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblEmissao
            // 
            this.lblEmissao.Font = new System.Drawing.Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblEmissao.ForeColor = System.Drawing.Color.Red;
            this.lblEmissao.Location = new System.Drawing.Point(188, 23);
            this.lblEmissao.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblEmissao.Name = "lblEmissao";
            this.lblEmissao.Size = new System.Drawing.Size(111, 22);
            this.lblEmissao.TabIndex = 0;
            this.lblEmissao.Text = "14/02/2011";
            this.lblEmissao.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // radLabel2
            // 
            this.radLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.radLabel2.Location = new System.Drawing.Point(307, 25);
            this.radLabel2.Margin = new System.Windows.Forms.Padding(4);
            this.radLabel2.Name = "radLabel2";
            this.radLabel2.Size = new System.Drawing.Size(87, 16);
            this.radLabel2.TabIndex = 9093;
            this.radLabel2.Text = "Conta Bancária:";
            // 
            // radLabel1
            // 
            this.radLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.radLabel1.Location = new System.Drawing.Point(57, 25);
            this.radLabel1.Margin = new System.Windows.Forms.Padding(4);
            this.radLabel1.Name = "radLabel1";
            this.radLabel1.Size = new System.Drawing.Size(95, 16);
            this.radLabel1.TabIndex = 9092;
            this.radLabel1.Text = "Data de Emissão:";
            // 
            // radGroupBox1
            // 
            this.radGroupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox1.Controls.Add(this.btnFiltrar);
            this.radGroupBox1.Controls.Add(this.lkCondoFin);
            this.radGroupBox1.Controls.Add(this.txtCondoFin);
            this.radGroupBox1.Controls.Add(this.radLabel5);
            this.radGroupBox1.Controls.Add(this.lkCondoIni);
            this.radGroupBox1.Controls.Add(this.txtCondoIni);
            this.radGroupBox1.Controls.Add(this.label8);
            this.radGroupBox1.Controls.Add(this.dtpConta_Final);
            this.radGroupBox1.Controls.Add(this.label2);
            this.radGroupBox1.Controls.Add(this.dtpConta_Inicial);
            this.radGroupBox1.Controls.Add(this.label1);
            this.radGroupBox1.HeaderText = "Seleção";
            this.radGroupBox1.Location = new System.Drawing.Point(8, 58);
            this.radGroupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.radGroupBox1.Name = "radGroupBox1";
            this.radGroupBox1.Padding = new System.Windows.Forms.Padding(3, 22, 3, 2);
            this.radGroupBox1.Size = new System.Drawing.Size(852, 95);
            this.radGroupBox1.TabIndex = 1;
            this.radGroupBox1.Text = "Seleção";
            // 
            // btnFiltrar
            // 
            this.btnFiltrar.Image = TalsaRia.Properties.Resources.loockup;
            this.btnFiltrar.ImageAlignment = ContentAlignment.MiddleCenter;
            this.btnFiltrar.Location = new System.Drawing.Point(633, 57);
            this.btnFiltrar.Margin = new System.Windows.Forms.Padding(4);
            this.btnFiltrar.Name = "btnFiltrar";
            this.btnFiltrar.Size = new System.Drawing.Size(113, 28);
            this.btnFiltrar.TabIndex = 6;
            this.btnFiltrar.Text = "Filtrar";
            this.btnFiltrar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnFiltrar.Click += new System.EventHandler(this.btnFiltrar_Click);
            // 
            // lkCondoFin
            // 
            this.lkCondoFin.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkCondoFin.Image = TalsaRia.Properties.Resources.btnSelecionar;
            this.lkCondoFin.ImageAlignment = ContentAlignment.MiddleCenter;
            this.lkCondoFin.Location = new System.Drawing.Point(580, 57);
            this.lkCondoFin.Margin = new System.Windows.Forms.Padding(4);
            this.lkCondoFin.Name = "lkCondoFin";
            this.lkCondoFin.Size = new System.Drawing.Size(32, 27);
            this.lkCondoFin.TabIndex = 5;
            this.lkCondoFin.TabStop = false;
            this.lkCondoFin.Text = "...";
            this.lkCondoFin.Click += new System.EventHandler(this.lkCondoFin_Click);
            // 
            // txtCondoFin
            // 
            this.txtCondoFin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtCondoFin.Location = new System.Drawing.Point(509, 59);
            this.txtCondoFin.Margin = new System.Windows.Forms.Padding(4);
            this.txtCondoFin.Mask = "0000";
            this.txtCondoFin.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtCondoFin.Name = "txtCondoFin";
            this.txtCondoFin.PromptChar = ' ';
            this.txtCondoFin.Size = new System.Drawing.Size(64, 18);
            this.txtCondoFin.TabIndex = 4;
            this.txtCondoFin.Text = "    ";
            // 
            // radLabel5
            // 
            this.radLabel5.Location = new System.Drawing.Point(468, 59);
            this.radLabel5.Margin = new System.Windows.Forms.Padding(4);
            this.radLabel5.Name = "radLabel5";
            this.radLabel5.Size = new System.Drawing.Size(24, 18);
            this.radLabel5.TabIndex = 915;
            this.radLabel5.Text = "até:";
            // 
            // lkCondoIni
            // 
            this.lkCondoIni.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkCondoIni.Image = TalsaRia.Properties.Resources.btnSelecionar;
            this.lkCondoIni.ImageAlignment = ContentAlignment.MiddleCenter;
            this.lkCondoIni.Location = new System.Drawing.Point(421, 54);
            this.lkCondoIni.Margin = new System.Windows.Forms.Padding(4);
            this.lkCondoIni.Name = "lkCondoIni";
            this.lkCondoIni.Size = new System.Drawing.Size(32, 27);
            this.lkCondoIni.TabIndex = 3;
            this.lkCondoIni.TabStop = false;
            this.lkCondoIni.Text = "...";
            this.lkCondoIni.Click += new System.EventHandler(this.lkCondoIni_Click);
            // 
            // txtCondoIni
            // 
            this.txtCondoIni.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtCondoIni.Location = new System.Drawing.Point(351, 57);
            this.txtCondoIni.Margin = new System.Windows.Forms.Padding(4);
            this.txtCondoIni.Mask = "0000";
            this.txtCondoIni.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtCondoIni.Name = "txtCondoIni";
            this.txtCondoIni.PromptChar = ' ';
            this.txtCondoIni.Size = new System.Drawing.Size(64, 18);
            this.txtCondoIni.TabIndex = 2;
            this.txtCondoIni.Text = "    ";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(219, 57);
            this.label8.Margin = new System.Windows.Forms.Padding(4);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(91, 18);
            this.label8.TabIndex = 912;
            this.label8.Text = "Condomínios de:";
            // 
            // dtpConta_Final
            // 
            this.dtpConta_Final.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.dtpConta_Final.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpConta_Final.Location = new System.Drawing.Point(509, 26);
            this.dtpConta_Final.Margin = new System.Windows.Forms.Padding(4);
            this.dtpConta_Final.Name = "dtpConta_Final";
            this.dtpConta_Final.Size = new System.Drawing.Size(113, 18);
            this.dtpConta_Final.TabIndex = 1;
            this.dtpConta_Final.Text = "11/08/2011";
            this.dtpConta_Final.Value = new DateTime(2011, 8, 11, 15, 26, 1, 33);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(468, 26);
            this.label2.Margin = new System.Windows.Forms.Padding(4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(24, 18);
            this.label2.TabIndex = 5;
            this.label2.Text = "até:";
            // 
            // dtpConta_Inicial
            // 
            this.dtpConta_Inicial.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.dtpConta_Inicial.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpConta_Inicial.Location = new System.Drawing.Point(351, 26);
            this.dtpConta_Inicial.Margin = new System.Windows.Forms.Padding(4);
            this.dtpConta_Inicial.Name = "dtpConta_Inicial";
            this.dtpConta_Inicial.Size = new System.Drawing.Size(113, 18);
            this.dtpConta_Inicial.TabIndex = 0;
            this.dtpConta_Inicial.Text = "11/08/2011";
            this.dtpConta_Inicial.Value = new DateTime(2011, 8, 11, 15, 26, 1, 126);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(105, 26);
            this.label1.Margin = new System.Windows.Forms.Padding(4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(176, 18);
            this.label1.TabIndex = 3;
            this.label1.Text = "Lançamentos com vencimento de:";
            // 
            // radGroupBox2
            // 
            this.radGroupBox2.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox2.Controls.Add(this.radLabel7);
            this.radGroupBox2.Controls.Add(this.txtFavorecido);
            this.radGroupBox2.Controls.Add(this.ckAlterarFavorecido);
            this.radGroupBox2.Controls.Add(this.lblTotalCheque);
            this.radGroupBox2.Controls.Add(this.radLabel6);
            this.radGroupBox2.HeaderText = "";
            this.radGroupBox2.Location = new System.Drawing.Point(8, 411);
            this.radGroupBox2.Margin = new System.Windows.Forms.Padding(4);
            this.radGroupBox2.Name = "radGroupBox2";
            this.radGroupBox2.Padding = new System.Windows.Forms.Padding(3, 22, 3, 2);
            this.radGroupBox2.Size = new System.Drawing.Size(852, 74);
            this.radGroupBox2.TabIndex = 9093;
            // 
            // radLabel7
            // 
            this.radLabel7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.radLabel7.Location = new System.Drawing.Point(15, 41);
            this.radLabel7.Margin = new System.Windows.Forms.Padding(4);
            this.radLabel7.Name = "radLabel7";
            this.radLabel7.Size = new System.Drawing.Size(65, 16);
            this.radLabel7.TabIndex = 9097;
            this.radLabel7.Text = "Favorecido:";
            // 
            // txtFavorecido
            // 
            this.txtFavorecido.Location = new System.Drawing.Point(105, 39);
            this.txtFavorecido.Margin = new System.Windows.Forms.Padding(4);
            this.txtFavorecido.MaxLength = 40;
            this.txtFavorecido.Name = "txtFavorecido";
            this.txtFavorecido.ReadOnly = true;
            this.txtFavorecido.Size = new System.Drawing.Size(437, 20);
            this.txtFavorecido.TabIndex = 1;
            // 
            // ckAlterarFavorecido
            // 
            this.ckAlterarFavorecido.Location = new System.Drawing.Point(15, 10);
            this.ckAlterarFavorecido.Margin = new System.Windows.Forms.Padding(4);
            this.ckAlterarFavorecido.Name = "ckAlterarFavorecido";
            this.ckAlterarFavorecido.Size = new System.Drawing.Size(161, 18);
            this.ckAlterarFavorecido.TabIndex = 0;
            this.ckAlterarFavorecido.Text = "Alterar nome do favorecido ";
            this.ckAlterarFavorecido.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.ckAlterarFavorecido_ToggleStateChanged);
            // 
            // lblTotalCheque
            // 
            this.lblTotalCheque.Font = new System.Drawing.Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblTotalCheque.ForeColor = System.Drawing.Color.Red;
            this.lblTotalCheque.Location = new System.Drawing.Point(683, 39);
            this.lblTotalCheque.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTotalCheque.Name = "lblTotalCheque";
            this.lblTotalCheque.Size = new System.Drawing.Size(157, 22);
            this.lblTotalCheque.TabIndex = 9093;
            this.lblTotalCheque.Text = "1.525,00";
            this.lblTotalCheque.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // radLabel6
            // 
            this.radLabel6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.radLabel6.Location = new System.Drawing.Point(560, 41);
            this.radLabel6.Margin = new System.Windows.Forms.Padding(4);
            this.radLabel6.Name = "radLabel6";
            this.radLabel6.Size = new System.Drawing.Size(93, 16);
            this.radLabel6.TabIndex = 9094;
            this.radLabel6.Text = "Total do Cheque:";
            // 
            // btnDesmarcar
            // 
            this.btnDesmarcar.Image = TalsaRia.Properties.Resources.no_check;
            this.btnDesmarcar.ImageAlignment = ContentAlignment.MiddleCenter;
            this.btnDesmarcar.Location = new System.Drawing.Point(707, 374);
            this.btnDesmarcar.Margin = new System.Windows.Forms.Padding(4);
            this.btnDesmarcar.Name = "btnDesmarcar";
            this.btnDesmarcar.Size = new System.Drawing.Size(153, 28);
            this.btnDesmarcar.TabIndex = 4;
            this.btnDesmarcar.Text = "Desmarcar Todos";
            this.btnDesmarcar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDesmarcar.Click += new System.EventHandler(this.btnDesmarcar_Click);
            // 
            // btnMarcar
            // 
            this.btnMarcar.Image = TalsaRia.Properties.Resources.check;
            this.btnMarcar.ImageAlignment = ContentAlignment.MiddleCenter;
            this.btnMarcar.Location = new System.Drawing.Point(545, 374);
            this.btnMarcar.Margin = new System.Windows.Forms.Padding(4);
            this.btnMarcar.Name = "btnMarcar";
            this.btnMarcar.Size = new System.Drawing.Size(153, 28);
            this.btnMarcar.TabIndex = 3;
            this.btnMarcar.Text = "Marcar Todos";
            this.btnMarcar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnMarcar.Click += new System.EventHandler(this.btnMarcar_Click);
            // 
            // btnFechar
            // 
            this.btnFechar.Image = TalsaRia.Properties.Resources.Cancel;
            this.btnFechar.ImageAlignment = ContentAlignment.MiddleCenter;
            this.btnFechar.Location = new System.Drawing.Point(436, 495);
            this.btnFechar.Margin = new System.Windows.Forms.Padding(4);
            this.btnFechar.Name = "btnFechar";
            this.btnFechar.Size = new System.Drawing.Size(113, 28);
            this.btnFechar.TabIndex = 6;
            this.btnFechar.Text = "Fechar";
            this.btnFechar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnFechar.Click += new System.EventHandler(this.btnFechar_Click);
            // 
            // btnImprimir
            // 
            this.btnImprimir.Image = TalsaRia.Properties.Resources.imprimir;
            this.btnImprimir.ImageAlignment = ContentAlignment.MiddleCenter;
            this.btnImprimir.Location = new System.Drawing.Point(315, 495);
            this.btnImprimir.Margin = new System.Windows.Forms.Padding(4);
            this.btnImprimir.Name = "btnImprimir";
            this.btnImprimir.Size = new System.Drawing.Size(113, 28);
            this.btnImprimir.TabIndex = 5;
            this.btnImprimir.Text = "Imprimir";
            this.btnImprimir.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnImprimir.Click += new System.EventHandler(this.btnImprimir_Click);
            // 
            // waitbar
            // 
            this.waitbar.Location = new System.Drawing.Point(247, 544);
            this.waitbar.Margin = new System.Windows.Forms.Padding(4);
            this.waitbar.Name = "waitbar";
            this.waitbar.ShowText = true;
            this.waitbar.Size = new System.Drawing.Size(373, 28);
            this.waitbar.TabIndex = 9094;
            this.waitbar.Text = "Processando, por favor aguarde!";
            this.waitbar.WaitingIndicatorSize = new System.Drawing.Size(50, 30);
            // 
            // rgvLista
            // 
            this.rgvLista.Location = new System.Drawing.Point(8, 160);
            this.rgvLista.Margin = new System.Windows.Forms.Padding(4);
            this.rgvLista.MasterTemplate.AllowAddNewRow = false;
            this.rgvLista.MasterTemplate.AllowDeleteRow = false;
            gridViewTextBoxColumn1.FieldName = "nrolancto";
            gridViewTextBoxColumn1.HeaderText = "Número";
            gridViewTextBoxColumn1.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn1.Name = "nrolancto";
            gridViewTextBoxColumn1.ReadOnly = true;
            gridViewTextBoxColumn1.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            gridViewTextBoxColumn1.Width = 70;
            gridViewTextBoxColumn2.FieldName = "condominio";
            gridViewTextBoxColumn2.HeaderText = "Cond.";
            gridViewTextBoxColumn2.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn2.Name = "condominio";
            gridViewTextBoxColumn2.ReadOnly = true;
            gridViewTextBoxColumn2.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            gridViewTextBoxColumn3.Expression = "";
            gridViewTextBoxColumn3.FieldName = "vencimento";
            gridViewTextBoxColumn3.FormatString = "{0:dd/MM/yyyy}";
            gridViewTextBoxColumn3.HeaderText = "Vencto.";
            gridViewTextBoxColumn3.Name = "vencimento";
            gridViewTextBoxColumn3.ReadOnly = true;
            gridViewTextBoxColumn3.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn3.Width = 90;
            gridViewTextBoxColumn4.FieldName = "valor";
            gridViewTextBoxColumn4.HeaderText = "Valor";
            gridViewTextBoxColumn4.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn4.Name = "valor";
            gridViewTextBoxColumn4.ReadOnly = true;
            gridViewTextBoxColumn4.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            gridViewTextBoxColumn4.Width = 85;
            gridViewTextBoxColumn5.FieldName = "favorecido";
            gridViewTextBoxColumn5.HeaderText = "Favorecido";
            gridViewTextBoxColumn5.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn5.Name = "favorecido";
            gridViewTextBoxColumn5.ReadOnly = true;
            gridViewTextBoxColumn5.Width = 170;
            gridViewTextBoxColumn6.FieldName = "credor";
            gridViewTextBoxColumn6.HeaderText = "Credor";
            gridViewTextBoxColumn6.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn6.Name = "credor";
            gridViewTextBoxColumn6.ReadOnly = true;
            gridViewTextBoxColumn6.Width = 100;
            gridViewCheckBoxColumn1.FieldName = "incluir";
            gridViewCheckBoxColumn1.HeaderText = "Incluir";
            gridViewCheckBoxColumn1.Name = "incluir";
            gridViewCheckBoxColumn1.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.rgvLista.MasterTemplate.Columns.Add(gridViewTextBoxColumn1);
            this.rgvLista.MasterTemplate.Columns.Add(gridViewTextBoxColumn2);
            this.rgvLista.MasterTemplate.Columns.Add(gridViewTextBoxColumn3);
            this.rgvLista.MasterTemplate.Columns.Add(gridViewTextBoxColumn4);
            this.rgvLista.MasterTemplate.Columns.Add(gridViewTextBoxColumn5);
            this.rgvLista.MasterTemplate.Columns.Add(gridViewTextBoxColumn6);
            this.rgvLista.MasterTemplate.Columns.Add(gridViewCheckBoxColumn1);
            this.rgvLista.MasterTemplate.ViewDefinition = tableViewDefinition1;
            this.rgvLista.Name = "rgvLista";
            this.rgvLista.ShowGroupPanel = false;
            this.rgvLista.Size = new System.Drawing.Size(852, 207);
            this.rgvLista.TabIndex = 2;
            this.rgvLista.RowValidating += new Telerik.WinControls.UI.RowValidatingEventHandler(this.rgvLista_RowValidating);
            this.rgvLista.CellValueChanged += new Telerik.WinControls.UI.GridViewCellEventHandler(this.rgvLista_CellValueChanged);
            this.rgvLista.Leave += new EventHandler(this.rgvLista_Leave);
            // 
            // frmImpressaoChequeAvulso
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(863, 537);
            this.Controls.Add(this.waitbar);
            this.Controls.Add(this.btnDesmarcar);
            this.Controls.Add(this.btnMarcar);
            this.Controls.Add(this.btnFechar);
            this.Controls.Add(this.btnImprimir);
            this.Controls.Add(this.radGroupBox2);
            this.Controls.Add(this.rgvLista);
            this.Controls.Add(this.radGroupBox1);
            this.Controls.Add(this.groupBox2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(871, 567);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(871, 567);
            this.Name = "frmImpressaoChequeAvulso";
            this.RootElement.ApplyShapeToControl = true;
            this.RootElement.MaxSize = new System.Drawing.Size(871, 567);
            this.Text = "Impressão de Cheque Avulso - Condomínio";
            this.FormClosing += new FormClosingEventHandler(this.frmImpressaoChequeAvulso_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.frmImpressaoChequeAvulso_FormClosed);
            this.Load += new System.EventHandler(this.frmImpressaoChequeAvulso_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).EndInit();
            this.radGroupBox1.ResumeLayout(false);
            this.radGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkCondoFin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCondoFin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkCondoIni)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCondoIni)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpConta_Final)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpConta_Inicial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox2)).EndInit();
            this.radGroupBox2.ResumeLayout(false);
            this.radGroupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFavorecido)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ckAlterarFavorecido)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDesmarcar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMarcar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFechar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImprimir)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.waitbar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvLista.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvLista)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
