namespace TalsaRia
{
	partial class MDIPrincipal
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mnuPrincipal = new Telerik.WinControls.UI.RadMenu();
			this.mnuCondominio = new Telerik.WinControls.UI.RadMenuItem();
			this.mnuGerencial = new Telerik.WinControls.UI.RadMenuItem();
			this.mnuImoveis = new Telerik.WinControls.UI.RadMenuItem();
			this.mnuNotasFiscais = new Telerik.WinControls.UI.RadMenuItem();
			this.mnuConfiguracoes = new Telerik.WinControls.UI.RadMenuItem();
			this.mnuJanelas = new Telerik.WinControls.UI.RadMenuItem();
			this.mnuSair = new Telerik.WinControls.UI.RadMenuItem();
			this.mnuExportacaoDados = new Telerik.WinControls.UI.RadMenuItem();
			this.mnuCatalogar = new Telerik.WinControls.UI.RadMenuItem();
			this.mnuCatalogarDocto = new Telerik.WinControls.UI.RadMenuItem();
			this.mnuCatalogarImv = new Telerik.WinControls.UI.RadMenuItem();
			this.mnuChequeAvulsoImv = new Telerik.WinControls.UI.RadMenuItem();
			this.mnuEmissaoChequesImv = new Telerik.WinControls.UI.RadMenuItem();
			this.mnuChequeAvulsoGER = new Telerik.WinControls.UI.RadMenuItem();
			this.mnuEmissaoChequesGER = new Telerik.WinControls.UI.RadMenuItem();
			this.mnuChequeAvulso = new Telerik.WinControls.UI.RadMenuItem();
			this.mnuEmissaoCheques = new Telerik.WinControls.UI.RadMenuItem();
			this.mnuModelosCheque = new Telerik.WinControls.UI.RadMenuItem();
			this.mnuImpressoraCheques = new Telerik.WinControls.UI.RadMenuItem();
			((System.ComponentModel.ISupportInitialize)(this.mnuPrincipal)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// mnuPrincipal
			// 
			this.mnuPrincipal.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuCondominio,
			this.mnuGerencial,
			this.mnuImoveis,
			this.mnuNotasFiscais,
			this.mnuConfiguracoes,
			this.mnuJanelas,
			this.mnuSair});
			this.mnuPrincipal.Location = new System.Drawing.Point(0, 0);
			this.mnuPrincipal.MdiWindowListItem = this.mnuJanelas;
			this.mnuPrincipal.Name = "mnuPrincipal";
			this.mnuPrincipal.Size = new System.Drawing.Size(1024, 24);
			this.mnuPrincipal.TabIndex = 0;
			// 
			// mnuCondominio
			// 
			this.mnuCondominio.DropDownItems.Add(this.mnuEmissaoCheques);
			this.mnuCondominio.DropDownItems.Add(this.mnuChequeAvulso);
			this.mnuCondominio.DropDownItems.Add(this.mnuCatalogar);
			this.mnuCondominio.DropDownItems.Add(this.mnuCatalogarDocto);
			this.mnuCondominio.Name = "mnuCondominio";
			this.mnuCondominio.Text = "Condomínio";
			// 
			// mnuGerencial
			// 
			this.mnuGerencial.DropDownItems.Add(this.mnuEmissaoChequesGER);
			this.mnuGerencial.DropDownItems.Add(this.mnuChequeAvulsoGER);
			this.mnuGerencial.Name = "mnuGerencial";
			this.mnuGerencial.Text = "Gerencial";
			// 
			// mnuImoveis
			// 
			this.mnuImoveis.DropDownItems.Add(this.mnuEmissaoChequesImv);
			this.mnuImoveis.DropDownItems.Add(this.mnuChequeAvulsoImv);
			this.mnuImoveis.DropDownItems.Add(this.mnuCatalogarImv);
			this.mnuImoveis.Name = "mnuImoveis";
			this.mnuImoveis.Text = "Imóveis";
			// 
			// mnuNotasFiscais
			// 
			this.mnuNotasFiscais.DropDownItems.Add(this.mnuExportacaoDados);
			this.mnuNotasFiscais.Name = "mnuNotasFiscais";
			this.mnuNotasFiscais.Text = "Notas Fiscais";
			// 
			// mnuConfiguracoes
			// 
			this.mnuConfiguracoes.DropDownItems.Add(this.mnuImpressoraCheques);
			this.mnuConfiguracoes.DropDownItems.Add(this.mnuModelosCheque);
			this.mnuConfiguracoes.Name = "mnuConfiguracoes";
			this.mnuConfiguracoes.Text = "Configurações";
			// 
			// mnuJanelas
			// 
			this.mnuJanelas.Name = "mnuJanelas";
			this.mnuJanelas.Text = "Janelas";
			// 
			// mnuSair
			// 
			this.mnuSair.Name = "mnuSair";
			this.mnuSair.Text = "Sair";
			this.mnuSair.Click += new System.EventHandler(this.mnuSair_Click);
			// 
			// mnuImpressoraCheques
			// 
			this.mnuImpressoraCheques.Name = "mnuImpressoraCheques";
			this.mnuImpressoraCheques.Text = "Impressora de cheques";
			this.mnuImpressoraCheques.Click += new System.EventHandler(this.mnuImpressoraCheques_Click);
			// 
			// mnuModelosCheque
			// 
			this.mnuModelosCheque.Name = "mnuModelosCheque";
			this.mnuModelosCheque.Text = "Modelos de cheque";
			this.mnuModelosCheque.Click += new System.EventHandler(this.mnuModelosCheque_Click);
			// 
			// mnuEmissaoCheques
			// 
			this.mnuEmissaoCheques.Name = "mnuEmissaoCheques";
			this.mnuEmissaoCheques.Text = "Emissão de cheques";
			this.mnuEmissaoCheques.Click += new System.EventHandler(this.mnuEmissaoCheques_Click);
			// 
			// mnuChequeAvulso
			// 
			this.mnuChequeAvulso.Name = "mnuChequeAvulso";
			this.mnuChequeAvulso.Text = "Cheque avulso";
			this.mnuChequeAvulso.Click += new System.EventHandler(this.mnuChequeAvulso_Click);
			// 
			// mnuEmissaoChequesGER
			// 
			this.mnuEmissaoChequesGER.Name = "mnuEmissaoChequesGER";
			this.mnuEmissaoChequesGER.Text = "Emissão de cheques";
			this.mnuEmissaoChequesGER.Click += new System.EventHandler(this.mnuEmissaoChequesGER_Click);
			// 
			// mnuChequeAvulsoGER
			// 
			this.mnuChequeAvulsoGER.Name = "mnuChequeAvulsoGER";
			this.mnuChequeAvulsoGER.Text = "Cheque avulso";
			this.mnuChequeAvulsoGER.Click += new System.EventHandler(this.mnuChequeAvulsoGER_Click);
			// 
			// mnuEmissaoChequesImv
			// 
			this.mnuEmissaoChequesImv.Name = "mnuEmissaoChequesImv";
			this.mnuEmissaoChequesImv.Text = "Emissão de cheques";
			this.mnuEmissaoChequesImv.Click += new System.EventHandler(this.mnuEmissaoChequesImv_Click);
			// 
			// mnuChequeAvulsoImv
			// 
			this.mnuChequeAvulsoImv.Name = "mnuChequeAvulsoImv";
			this.mnuChequeAvulsoImv.Text = "Cheque avulso";
			this.mnuChequeAvulsoImv.Click += new System.EventHandler(this.mnuChequeAvulsoImv_Click);
			// 
			// mnuExportacaoDados
			// 
			this.mnuExportacaoDados.Name = "mnuExportacaoDados";
			this.mnuExportacaoDados.Text = "Exportação de dados (NFS-e)";
			this.mnuExportacaoDados.Click += new System.EventHandler(this.mnuExportacaoDados_Click);
			// 
			// mnuCatalogar
			// 
			this.mnuCatalogar.Name = "mnuCatalogar";
			this.mnuCatalogar.Text = "Catalogação de documentos";
			this.mnuCatalogar.Click += new System.EventHandler(this.mnuCatalogar_Click);
			// 
			// mnuCatalogarDocto
			// 
			this.mnuCatalogarDocto.Name = "mnuCatalogarDocto";
			this.mnuCatalogarDocto.Text = "Catalogação de documentos (lançamentos)";
			this.mnuCatalogarDocto.Click += new System.EventHandler(this.mnuCatalogarDocto_Click);
			// 
			// mnuCatalogarImv
			// 
			this.mnuCatalogarImv.Name = "mnuCatalogarImv";
			this.mnuCatalogarImv.Text = "Catalogação de documentos";
			this.mnuCatalogarImv.Click += new System.EventHandler(this.mnuCatalogarImv_Click);
			// 
			// MDIPrincipal
			// 
			this.ClientSize = new System.Drawing.Size(1024, 700);
			this.Controls.Add(this.mnuPrincipal);
			this.IsMdiContainer = true;
			this.MainMenuStrip = this.mnuPrincipal;
			this.Name = "MDIPrincipal";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SIGADM Complementos";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MDIPrincipal_FormClosed);
			((System.ComponentModel.ISupportInitialize)(this.mnuPrincipal)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private Telerik.WinControls.UI.RadMenu mnuPrincipal;
		private Telerik.WinControls.UI.RadMenuItem mnuCondominio;
		private Telerik.WinControls.UI.RadMenuItem mnuGerencial;
		private Telerik.WinControls.UI.RadMenuItem mnuImoveis;
		private Telerik.WinControls.UI.RadMenuItem mnuNotasFiscais;
		private Telerik.WinControls.UI.RadMenuItem mnuConfiguracoes;
		private Telerik.WinControls.UI.RadMenuItem mnuJanelas;
		private Telerik.WinControls.UI.RadMenuItem mnuSair;
		private Telerik.WinControls.UI.RadMenuItem mnuExportacaoDados;
		private Telerik.WinControls.UI.RadMenuItem mnuChequeAvulsoImv;
		private Telerik.WinControls.UI.RadMenuItem mnuCatalogar;
		private Telerik.WinControls.UI.RadMenuItem mnuCatalogarDocto;
		private Telerik.WinControls.UI.RadMenuItem mnuCatalogarImv;
		private Telerik.WinControls.UI.RadMenuItem mnuEmissaoChequesImv;
		private Telerik.WinControls.UI.RadMenuItem mnuChequeAvulsoGER;
		private Telerik.WinControls.UI.RadMenuItem mnuEmissaoChequesGER;
		private Telerik.WinControls.UI.RadMenuItem mnuChequeAvulso;
		private Telerik.WinControls.UI.RadMenuItem mnuEmissaoCheques;
		private Telerik.WinControls.UI.RadMenuItem mnuModelosCheque;
		private Telerik.WinControls.UI.RadMenuItem mnuImpressoraCheques;
	}
}
