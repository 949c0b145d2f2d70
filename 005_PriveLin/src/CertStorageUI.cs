/*
 * Lets the user pick an A3 digital certificate by merging rows from CertificadoDigital.Listar,
 * used only when a connection string is given, with A3 certificates found in a certificate
 * collection, by default the current user's personal store. ListaCertificados builds the shared
 * table, IdentificaConectados marks the rows that match a certificate in the collection, and
 * PopulaLista fills the list box using the two checkbox filters. Selecting an item runs
 * InfoCertificadoSelecionado, which fills the info labels and may load a stored record that
 * prefills and locks the PIN. Selecionar writes the choice, with the PIN encrypted, into the
 * static CertificadoDigital.InfoCertificadoUI, and any other close clears it. Most fields are
 * static, so every instance of the form shares them.
 */
using SolvaDex;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace PriveLin
{
    public class CertStorageUI : Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Every certificate row the form knows about: rows from Listar plus A3 certificates added
        /// from the collection, with the extra columns conectado and cadastrado_web. Each
        /// ListaCertificados call replaces it.
        /// </summary>
        private static DataTable _oDtCertificados;
        /// <summary>
        /// Record that CadastroConsultar returns for the current selection, or null when the
        /// selected row's id is not positive. When it has rows, btnSelecionar_Click takes the id
        /// and nome from it.
        /// </summary>
        private static DataTable _oDtCertificadoSelecionado;
        private TableLayoutPanel tableLayoutGeral;
        private Button btnSelecionar;
        private Button btnCancelar;
        private GroupBox groupBoxCertificado;
        private GroupBox groupBoxInfo;
        private TableLayoutPanel tableLayoutInfo;
        private Label lblNome;
        private Label lblTipo;
        private Label lblValidade;
        private Label lblSenha;
        private TextBox txtPIN;
        private CheckBox ckbConectados;
        private CheckBox ckbVigentes;
        private ListBox listCertificados;
        /// <summary>
        /// Weight that row 2 of tableLayoutGeral (the info box) gets back once an item is selected.
        /// The rows use SizeType.Percent, so 20 is a percentage and not pixels.
        /// </summary>
        private static float _RowHeight;
        /// <summary>
        /// Index of the list item last selected, or null when nothing is selected.
        /// </summary>
        private static int? _SelectedIndex;
        /// <summary>
        /// False only when the three-argument constructor gets a certificate name; the form then
        /// works on that one certificate. It also changes the wording of the warnings in
        /// btnSelecionar_Click.
        /// </summary>
        private static bool _ExibirLista;
        /// <summary>
        /// Set just before a successful Close so FormClosing keeps the selection; FormClosing then
        /// sets it back to false.
        /// </summary>
        private static bool _Selecionar;
        private static string _StringConexao;
        private static int _CodigoSistema;
        private Label lblAtualizar;

        /// <summary>
        /// Static, so a value set here is read by every instance, for example in
        /// InfoCertificadoSelecionado and lblAtualizar_Click.
        /// </summary>
        public static string StringConexao
        {
            get { return _StringConexao; }
            set { _StringConexao = value; }
        }

        /// <summary>
        /// This is an instance property, but it stores into a static field, so setting it on one
        /// form changes it for all of them.
        /// </summary>
        public int CodigoSistema
        {
            get { return _CodigoSistema; }
            set { _CodigoSistema = value; }
        }

        public CertStorageUI()
        {
            InitializeComponent();
            _StringConexao = StringConexao;
            _CodigoSistema = CodigoSistema;
            // Passing null means ListaCertificados skips Listar and lists only A3 certificates
            // from the collection. Assigning _ExibirLista inside the call replaces a false value
            // left over from a single-certificate form.
            ListaCertificados(null, _ExibirLista = true);
            ArmazenaAlturaLinhaInfo();
            this.btnSelecionar.Focus();
        }

        public CertStorageUI(string StringConexao, int iSistema)
        {
            InitializeComponent();
            _StringConexao = StringConexao;
            _CodigoSistema = iSistema;
            ListaCertificados(StringConexao, _ExibirLista = true);
            ArmazenaAlturaLinhaInfo();
            this.btnSelecionar.Focus();
        }

        /// <summary>
        /// With a blank NomeCertificado this acts like the two-argument constructor. Otherwise it
        /// builds the table without filling the list, shows that certificate's details right away
        /// and collapses the list rows.
        /// </summary>
        public CertStorageUI(string StringConexao, int iSistema, string NomeCertificado)
        {
            InitializeComponent();
            _StringConexao = StringConexao;
            _CodigoSistema = iSistema;
            _ExibirLista = string.IsNullOrWhiteSpace(NomeCertificado);
            ListaCertificados(StringConexao, _ExibirLista);
            if (!_ExibirLista)
            {
                InfoCertificadoSelecionado(NomeCertificado);
                // Rows 0 and 1 (the list and the filter checkboxes) drop to zero, and 5 percentage
                // points move from the info row to the button row, so 50/8 becomes 45/13. The form
                // height is then halved because only the info box and the buttons remain.
                this.tableLayoutGeral.RowStyles[0].Height = 0;
                this.tableLayoutGeral.RowStyles[1].Height = 0;
                this.tableLayoutGeral.RowStyles[2].Height -= 5;
                this.tableLayoutGeral.RowStyles[3].Height += 5;
                this.Height /= 2;
            }
            else
            {
                ArmazenaAlturaLinhaInfo();
            }
            this.btnSelecionar.Focus();
        }

        /// <summary>
        /// Hides the info row until a selection is made and stores the weight that
        /// listCertificados_SelectedIndexChanged restores.
        /// </summary>
        private void ArmazenaAlturaLinhaInfo()
        {
            _RowHeight = 20;
            this.tableLayoutGeral.RowStyles[2].Height = 0;
        }

        private void ListaCertificados(string StringConexao, bool ExibirLista)
        {
            try
            {
                // Uses CertificadoDigital.CollectionToFind when it holds certificates; otherwise
                // it reads the CurrentUser My store.
                var collection = CertificadoDigital.CollectionToFind;
                if (collection == null || collection.Count == 0)
                {
                    collection = CertificadoDigital.RecuperaCollection(StoreName.My, StoreLocation.CurrentUser);
                }

                if (!string.IsNullOrWhiteSpace(StringConexao))
                {
                    // The code below reads the id, nome, tipo_cert and vencimento_cert columns
                    // from this table. Columns.Add below fails if the table already has a
                    // conectado or cadastrado_web column.
                    _oDtCertificados = new CertificadoDigital(StringConexao, CodigoSistema).Listar("A3", null, CodigoSistema);
                }
                else
                {
                    // With no connection string, an empty table with the columns that later code
                    // reads is built, so the merge below handles both cases the same way.
                    _oDtCertificados = new DataTable();
                    _oDtCertificados.Columns.Add("id");
                    _oDtCertificados.Columns.Add("nome");
                    _oDtCertificados.Columns.Add("tipo_cert");
                    _oDtCertificados.Columns.Add("vencimento_cert");
                    _oDtCertificados.Columns.Add("vencimento_proc");
                    _oDtCertificados.Columns.Add("em_uso");
                }
                // Added in both cases. Rows from Listar start empty in these columns, and the
                // loops below fill them.
                _oDtCertificados.Columns.Add("conectado");
                _oDtCertificados.Columns.Add("cadastrado_web");

                var CertList = collection.GetEnumerator();
                while (CertList.MoveNext())
                {
                    X509Certificate2 cert = CertList.Current;
                    // A certificate is skipped when its subject name contains the nome of any
                    // existing row, so a certificate already listed from Listar is not added
                    // again.
                    if (_oDtCertificados.AsEnumerable().Where(m => cert.SubjectName.Name.Contains(m["nome"].ToString())).Count() == 0)
                    {
                        //Adiciona na DataTable somente Certificados A3 não existentes na mesma.
                        try
                        {
                            if (cert.SubjectName.Name.Contains(" A3, "))
                            {
                                // fim is a length, not an end index. For "CN=Teste A3, OU=Y":
                                // inicio = 3, ", OU=" is found at 11, fim = 8, and Substring(3, 8)
                                // gives "Teste A3". When there is no ", OU=", everything after the
                                // first "=" is taken.
                                int inicio = cert.SubjectName.Name.IndexOf("=") >= 0 ? cert.SubjectName.Name.IndexOf("=") + 1 : 0;
                                int fim = cert.SubjectName.Name.IndexOf(", OU=") >= 0 ? cert.SubjectName.Name.IndexOf(", OU=") - inicio : cert.SubjectName.Name.Length - inicio;
                                // Values follow the six columns built above and then the two added
                                // ones: id 0, the name, type A3, the expiration date string, today
                                // as vencimento_proc, em_uso 0, conectado 1, cadastrado_web 0.
                                _oDtCertificados.Rows.Add(0, cert.SubjectName.Name.Substring(inicio, fim), "A3", cert.GetExpirationDateString(), DateTime.Today, 0, 1, 0);
                            }
                        }
                        catch (System.Security.Cryptography.CryptographicException ex)
                        {
                            // Messages containing "conjunto de chaves" are dropped silently; other
                            // errors are shown. In both cases the loop moves on to the next
                            // certificate.
                            if (!ex.Message.ToLower().Contains("conjunto de chaves"))
                            {
                                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }

                foreach (DataRow row in _oDtCertificados.Rows)
                {
                    // Only rows still empty here, which are the ones from Listar, become "1". Rows
                    // added from the collection keep 0, so the "Somente Cadastrados Web" filter
                    // shows only Listar rows.
                    if (string.IsNullOrWhiteSpace(row["cadastrado_web"].ToString()))
                    {
                        row["cadastrado_web"] = "1";
                    }
                }
                _oDtCertificados.AcceptChanges();

                // Runs after the merge, so conectado is recomputed for every row, including those
                // just added with 1.
                IdentificaConectados(collection);

                if (ExibirLista)
                {
                    PopulaLista(ckbConectados.Checked, ckbVigentes.Checked);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Looks up each row's nome in the collection with validOnly true, so only certificates
        /// that pass validation count. conectado becomes 1 when a match's subject contains " A3, ",
        /// and the last match decides. Any error other than the "conjunto de chaves" case stops the
        /// pass, leaves later rows unchanged and is shown once.
        /// </summary>
        private void IdentificaConectados(X509Certificate2Collection collection)
        {
            try
            {
                //Identifica os Certificados existentes na DataTable e também já conectados.
                foreach (DataRow row in _oDtCertificados.Rows)
                {
                    X509Certificate2Collection cert = collection.Find(X509FindType.FindBySubjectName, row["nome"].ToString(), true);
                    if (cert.Count > 0)
                    {
                        var CertList = cert.GetEnumerator();
                        while (CertList.MoveNext())
                        {
                            X509Certificate2 enumerator = CertList.Current;
                            try
                            {
                                if (enumerator.SubjectName.Name.Contains(" A3, "))
                                {
                                    row["conectado"] = 1;
                                }
                                else
                                {
                                    row["conectado"] = 0;
                                }
                            }
                            catch (System.Security.Cryptography.CryptographicException ex)
                            {
                                row["conectado"] = 0;
                                if (!ex.Message.ToLower().Contains("conjunto de chaves"))
                                {
                                    throw new Exception(ex.Message);
                                }
                            }
                            catch (Exception ex)
                            {
                                throw new Exception(ex.Message);
                            }
                        }
                    }
                    else
                    {
                        row["conectado"] = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Conectados applies the DataTable filter "cadastrado_web = 1"; an empty filter returns
        /// every row. Vigentes then drops rows whose vencimento_cert parses to a date before today.
        /// A date that cannot be parsed ends the fill, keeping the items added so far.
        /// </summary>
        private void PopulaLista(bool Conectados, bool Vigentes)
        {
            try
            {
                string strFiltro = "";
                if (Conectados)
                {
                    strFiltro += "cadastrado_web = 1";
                }
                // Cleared first so that repeated calls from the checkboxes or the refresh link do
                // not add the same items twice.
                this.listCertificados.Items.Clear();
                foreach (DataRow row in _oDtCertificados.Select(strFiltro))
                {
                    if (!Vigentes || (Vigentes && DateTime.Parse(row["vencimento_cert"].ToString()) >= DateTime.Today))
                    {
                        this.listCertificados.Items.Add(row["nome"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void listCertificados_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (listCertificados.SelectedItems.Count > 0)
                {
                    _SelectedIndex = listCertificados.SelectedIndex;
                    InfoCertificadoSelecionado(listCertificados.SelectedItems[0].ToString().Trim());
                    // Opens the info row, which ArmazenaAlturaLinhaInfo had collapsed.
                    this.tableLayoutGeral.RowStyles[2].Height = _RowHeight;
                }
                else
                {
                    _SelectedIndex = null;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Finds the row with a DataTable expression and doubles single quotes so that names such
        /// as O'Brien still match. It fills the labels, then enables and clears the PIN box, and
        /// loads the stored record only when the row's id is positive.
        /// </summary>
        private void InfoCertificadoSelecionado(string NomeCertificado)
        {
            try
            {
                _oDtCertificadoSelecionado = null;
                if (_oDtCertificados == null || _oDtCertificados.Rows.Count == 0)
                {
                    // Fills the list only when the name is blank, so a single-certificate form
                    // keeps its list hidden.
                    ListaCertificados(StringConexao, (string.IsNullOrWhiteSpace(NomeCertificado)));
                }
                DataRow[] row = _oDtCertificados.Select("nome = '" + (NomeCertificado ?? "").Replace("'", "''") + "'");
                // When no row matches, the catch is reached before lblNome changes. A
                // single-certificate form then keeps the designer text "lblNome", which
                // btnSelecionar_Click reports as not found.
                lblNome.Text = "Nome: " + row[0]["nome"].ToString();
                lblTipo.Text = "Tipo: " + row[0]["tipo_cert"].ToString();
                // Today is compared at midnight, because the ToLongDateString round trip drops the
                // time. A certificate that expires today at 10:00 is later than today 00:00, so it
                // still reads "Válido até".
                lblValidade.Text = (DateTime.Parse(row[0]["vencimento_cert"].ToString()) < DateTime.Parse(DateTime.Today.ToLongDateString()) ? "Expirado em: " : "Válido até: ") + DateTime.Parse(row[0]["vencimento_cert"].ToString()).ToShortDateString();
                // Red is also the test btnSelecionar_Click uses to refuse an expired certificate.
                lblValidade.ForeColor = (DateTime.Parse(row[0]["vencimento_cert"].ToString()) < DateTime.Parse(DateTime.Today.ToLongDateString()) ? Color.Red : Color.Black);
                txtPIN.ReadOnly = false;
                txtPIN.Text = string.Empty;
                if (row.Length > 0 && int.Parse(row[0]["id"].ToString()) > 0)
                {
                    _oDtCertificadoSelecionado = null;
                    _oDtCertificadoSelecionado = new CertificadoDigital(StringConexao, CodigoSistema).CadastroConsultar(int.Parse(row[0]["id"].ToString()));
                    if (_oDtCertificadoSelecionado.Rows.Count > 0)
                    {
                        // Accepts either numeric or boolean storage of solicitaSenha.
                        if (_oDtCertificadoSelecionado.Rows[0]["solicitaSenha"].ToString() == "0" || _oDtCertificadoSelecionado.Rows[0]["solicitaSenha"].ToString().ToLower() == "false")
                        {
                            if (!string.IsNullOrWhiteSpace(_oDtCertificadoSelecionado.Rows[0]["senha"].ToString()))
                            {
                                txtPIN.Text = CryptorEngine.Decrypt(_oDtCertificadoSelecionado.Rows[0]["senha"].ToString(), true);
                            }
                            else
                            {
                                MessageBox.Show("Senha do certificado selecionado não cadastrada na aplicação web", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            // Locking the box here makes btnSelecionar_Click set Solicitar_PIN to
                            // false and lets it skip the empty-PIN check.
                            txtPIN.ReadOnly = true;
                        }
                    }
                    else
                    {
                        MessageBox.Show("ID do certificado selecionado não encontrado na aplicação web", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The checks run in order: a list selection (only when the list is shown), a name loaded
        /// into lblNome, a PIN when the box is editable, and no red expiry label. The first check
        /// that fails shows its warning and keeps the form open.
        /// </summary>
        private void btnSelecionar_Click(object sender, EventArgs e)
        {
            try
            {
                if (listCertificados.SelectedItems.Count == 0 && _ExibirLista)
                {
                    MessageBox.Show("Selecione um certificado na lista", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else if (!lblNome.Text.StartsWith("Nome: "))
                {
                    MessageBox.Show("Certificado" + (_ExibirLista ? " selecionado" : "") + " não encontrado", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else if (!txtPIN.ReadOnly && string.IsNullOrWhiteSpace(this.txtPIN.Text))
                {
                    MessageBox.Show("Informe a senha do certificado" + (_ExibirLista ? " selecionado" : ""), "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else if (lblValidade.ForeColor == Color.Red)
                {
                    MessageBox.Show("Certificado" + (_ExibirLista ? " selecionado" : "") + " expirado", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    if (CertificadoDigital.InfoCertificadoUI == null)
                    {
                        CertificadoDigital.InfoCertificadoUI = new InfoCertificado();
                    }
                    CertificadoDigital.InfoCertificadoUI.Solicitar_PIN = !txtPIN.ReadOnly;
                    // Always stored encrypted, even when the text came from the decrypted stored
                    // senha.
                    CertificadoDigital.InfoCertificadoUI.PIN = CryptorEngine.Encrypt(txtPIN.Text.Trim(), true);
                    CertificadoDigital.InfoCertificadoUI.Nome = lblNome.Text.Replace("Nome: ", "").Trim();
                    CertificadoDigital.InfoCertificadoUI.Tipo = TipoCertificado.A3;
                    CertificadoDigital.InfoCertificadoUI.CadastradoAplicacaoWeb = false;
                    if (_oDtCertificadoSelecionado != null && _oDtCertificadoSelecionado.Rows.Count > 0)
                    {
                        // A stored record replaces the name parsed from lblNome and adds the id
                        // and the web flag.
                        CertificadoDigital.InfoCertificadoUI.Id = int.Parse(_oDtCertificadoSelecionado.Rows[0]["id"].ToString());
                        CertificadoDigital.InfoCertificadoUI.Nome = _oDtCertificadoSelecionado.Rows[0]["nome"].ToString();
                        CertificadoDigital.InfoCertificadoUI.CadastradoAplicacaoWeb = true;
                    }
                    // Must be set before Close so that FormClosing keeps InfoCertificadoUI instead
                    // of clearing it.
                    _Selecionar = true;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            try
            { 
                _Selecionar = false;
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles both checkboxes; any change rebuilds the list from the current state of both.
        /// </summary>
        private void ckbPopulaLista_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                PopulaLista(ckbConectados.Checked, ckbVigentes.Checked);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void lblAtualizar_Click(object sender, EventArgs e)
        {
            // Rebuilds the table from the collection and Listar, switches back to list mode and
            // hides the info row again.
            ListaCertificados(StringConexao, _ExibirLista = true);
            ArmazenaAlturaLinhaInfo();
        }

        private void listCertificados_DrawItem(object sender, DrawItemEventArgs e)
        {
            // e.Index is negative when the list has no items, and then nothing is drawn.
            if (e.Index >= 0)
            {
                e.DrawBackground();

                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    // A selected item is drawn in HighlightText on the default selection
                    // background. Unselected items at even indices get a LightSteelBlue stripe.
                    e.Graphics.DrawString(((ListBox)sender).Items[e.Index].ToString(), e.Font, SystemBrushes.HighlightText, e.Bounds, StringFormat.GenericDefault);
                }
                else if (e.Index % 2 == 0)
                {
                    e.Graphics.FillRectangle(new SolidBrush(Color.LightSteelBlue), e.Bounds);
                    e.Graphics.DrawString(((ListBox)sender).Items[e.Index].ToString(), e.Font, Brushes.Black, e.Bounds, StringFormat.GenericDefault);
                }
                else
                {
                    e.Graphics.DrawString(((ListBox)sender).Items[e.Index].ToString(), e.Font, Brushes.Black, e.Bounds, StringFormat.GenericDefault);
                }
                e.DrawFocusRectangle();
            }
        }

        /// <summary>
        /// Any close that does not come from a successful Selecionar, such as Cancelar or the title
        /// bar, clears the shared InfoCertificadoUI.
        /// </summary>
        private void CertStorageUI_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!_Selecionar)
            {
                DeselecionaCertificado();
            }
            _Selecionar = false;
        }

        /// <summary>
        /// Creates InfoCertificadoUI if it is missing so callers always find an object, then resets
        /// its id, PIN, name, type and web flag; Solicitar_PIN keeps its value.
        /// </summary>
        private void DeselecionaCertificado()
        {
            try
            {
                if (CertificadoDigital.InfoCertificadoUI == null)
                {
                    CertificadoDigital.InfoCertificadoUI = new InfoCertificado();
                }
                CertificadoDigital.InfoCertificadoUI.Id = null;
                CertificadoDigital.InfoCertificadoUI.PIN = string.Empty;
                CertificadoDigital.InfoCertificadoUI.Nome = string.Empty;
                CertificadoDigital.InfoCertificadoUI.Tipo = null;
                CertificadoDigital.InfoCertificadoUI.CadastradoAplicacaoWeb = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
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
        /// Sets the row weights 37/5/50/8 that the constructors and ArmazenaAlturaLinhaInfo change
        /// later, and starts both filter checkboxes checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutGeral = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxCertificado = new System.Windows.Forms.GroupBox();
            this.lblAtualizar = new System.Windows.Forms.Label();
            this.listCertificados = new System.Windows.Forms.ListBox();
            this.btnSelecionar = new System.Windows.Forms.Button();
            this.btnCancelar = new System.Windows.Forms.Button();
            this.groupBoxInfo = new System.Windows.Forms.GroupBox();
            this.tableLayoutInfo = new System.Windows.Forms.TableLayoutPanel();
            this.lblNome = new System.Windows.Forms.Label();
            this.lblTipo = new System.Windows.Forms.Label();
            this.lblValidade = new System.Windows.Forms.Label();
            this.lblSenha = new System.Windows.Forms.Label();
            this.txtPIN = new System.Windows.Forms.TextBox();
            this.ckbConectados = new System.Windows.Forms.CheckBox();
            this.ckbVigentes = new System.Windows.Forms.CheckBox();
            this.tableLayoutGeral.SuspendLayout();
            this.groupBoxCertificado.SuspendLayout();
            this.groupBoxInfo.SuspendLayout();
            this.tableLayoutInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutGeral
            // 
            this.tableLayoutGeral.ColumnCount = 2;
            this.tableLayoutGeral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutGeral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutGeral.Controls.Add(this.groupBoxCertificado, 0, 0);
            this.tableLayoutGeral.Controls.Add(this.btnSelecionar, 0, 3);
            this.tableLayoutGeral.Controls.Add(this.btnCancelar, 1, 3);
            this.tableLayoutGeral.Controls.Add(this.groupBoxInfo, 0, 2);
            this.tableLayoutGeral.Controls.Add(this.ckbConectados, 0, 1);
            this.tableLayoutGeral.Controls.Add(this.ckbVigentes, 1, 1);
            this.tableLayoutGeral.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutGeral.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutGeral.Name = "tableLayoutGeral";
            this.tableLayoutGeral.RowCount = 4;
            this.tableLayoutGeral.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 37F));
            this.tableLayoutGeral.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5F));
            this.tableLayoutGeral.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutGeral.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8F));
            this.tableLayoutGeral.Size = new System.Drawing.Size(484, 331);
            this.tableLayoutGeral.TabIndex = 0;
            // 
            // groupBoxCertificado
            // 
            this.tableLayoutGeral.SetColumnSpan(this.groupBoxCertificado, 2);
            this.groupBoxCertificado.Controls.Add(this.lblAtualizar);
            this.groupBoxCertificado.Controls.Add(this.listCertificados);
            this.groupBoxCertificado.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxCertificado.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBoxCertificado.Location = new System.Drawing.Point(3, 3);
            this.groupBoxCertificado.Name = "groupBoxCertificado";
            this.groupBoxCertificado.Size = new System.Drawing.Size(478, 116);
            this.groupBoxCertificado.TabIndex = 4;
            this.groupBoxCertificado.TabStop = false;
            this.groupBoxCertificado.Text = "Certificados Digitais disponíveis";
            // 
            // lblAtualizar
            // 
            this.lblAtualizar.AutoSize = true;
            this.lblAtualizar.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.lblAtualizar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAtualizar.ForeColor = System.Drawing.Color.DodgerBlue;
            this.lblAtualizar.Location = new System.Drawing.Point(388, 0);
            this.lblAtualizar.Name = "lblAtualizar";
            this.lblAtualizar.Size = new System.Drawing.Size(87, 13);
            this.lblAtualizar.TabIndex = 1;
            this.lblAtualizar.Text = "Atualizar Lista";
            this.lblAtualizar.Click += new System.EventHandler(this.lblAtualizar_Click);
            // 
            // listCertificados
            // 
            this.listCertificados.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listCertificados.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listCertificados.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.listCertificados.FormattingEnabled = true;
            this.listCertificados.ItemHeight = 16;
            this.listCertificados.Location = new System.Drawing.Point(3, 16);
            this.listCertificados.Name = "listCertificados";
            this.listCertificados.Size = new System.Drawing.Size(472, 97);
            this.listCertificados.Sorted = true;
            this.listCertificados.TabIndex = 0;
            this.listCertificados.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listCertificados_DrawItem);
            this.listCertificados.SelectedIndexChanged += new System.EventHandler(this.listCertificados_SelectedIndexChanged);
            // 
            // btnSelecionar
            // 
            this.btnSelecionar.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnSelecionar.Location = new System.Drawing.Point(25, 306);
            this.btnSelecionar.Name = "btnSelecionar";
            this.btnSelecionar.Size = new System.Drawing.Size(192, 22);
            this.btnSelecionar.TabIndex = 1;
            this.btnSelecionar.Text = "Selecionar";
            this.btnSelecionar.UseVisualStyleBackColor = true;
            this.btnSelecionar.Click += new System.EventHandler(this.btnSelecionar_Click);
            // 
            // btnCancelar
            // 
            this.btnCancelar.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCancelar.Location = new System.Drawing.Point(266, 306);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.Size = new System.Drawing.Size(193, 22);
            this.btnCancelar.TabIndex = 2;
            this.btnCancelar.Text = "Cancelar";
            this.btnCancelar.UseVisualStyleBackColor = true;
            this.btnCancelar.Click += new System.EventHandler(this.btnCancelar_Click);
            // 
            // groupBoxInfo
            // 
            this.tableLayoutGeral.SetColumnSpan(this.groupBoxInfo, 2);
            this.groupBoxInfo.Controls.Add(this.tableLayoutInfo);
            this.groupBoxInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.groupBoxInfo.Location = new System.Drawing.Point(3, 141);
            this.groupBoxInfo.Name = "groupBoxInfo";
            this.groupBoxInfo.Size = new System.Drawing.Size(478, 159);
            this.groupBoxInfo.TabIndex = 5;
            this.groupBoxInfo.TabStop = false;
            this.groupBoxInfo.Text = "Informações";
            // 
            // tableLayoutInfo
            // 
            this.tableLayoutInfo.ColumnCount = 2;
            this.tableLayoutInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 80F));
            this.tableLayoutInfo.Controls.Add(this.lblNome, 0, 0);
            this.tableLayoutInfo.Controls.Add(this.lblTipo, 0, 1);
            this.tableLayoutInfo.Controls.Add(this.lblValidade, 1, 1);
            this.tableLayoutInfo.Controls.Add(this.lblSenha, 0, 2);
            this.tableLayoutInfo.Controls.Add(this.txtPIN, 1, 2);
            this.tableLayoutInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutInfo.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutInfo.Name = "tableLayoutInfo";
            this.tableLayoutInfo.RowCount = 3;
            this.tableLayoutInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.34F));
            this.tableLayoutInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            this.tableLayoutInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            this.tableLayoutInfo.Size = new System.Drawing.Size(472, 140);
            this.tableLayoutInfo.TabIndex = 0;
            // 
            // lblNome
            // 
            this.lblNome.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblNome.AutoSize = true;
            this.tableLayoutInfo.SetColumnSpan(this.lblNome, 2);
            this.lblNome.Location = new System.Drawing.Point(3, 16);
            this.lblNome.Name = "lblNome";
            this.lblNome.Size = new System.Drawing.Size(52, 13);
            this.lblNome.TabIndex = 0;
            this.lblNome.Text = "lblNome";
            // 
            // lblTipo
            // 
            this.lblTipo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblTipo.AutoSize = true;
            this.lblTipo.Location = new System.Drawing.Point(3, 62);
            this.lblTipo.Name = "lblTipo";
            this.lblTipo.Size = new System.Drawing.Size(45, 13);
            this.lblTipo.TabIndex = 0;
            this.lblTipo.Text = "lblTipo";
            // 
            // lblValidade
            // 
            this.lblValidade.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblValidade.AutoSize = true;
            this.lblValidade.Location = new System.Drawing.Point(400, 62);
            this.lblValidade.Name = "lblValidade";
            this.lblValidade.Size = new System.Drawing.Size(69, 13);
            this.lblValidade.TabIndex = 0;
            this.lblValidade.Text = "lblValidade";
            // 
            // lblSenha
            // 
            this.lblSenha.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblSenha.AutoSize = true;
            this.lblSenha.Location = new System.Drawing.Point(3, 109);
            this.lblSenha.Name = "lblSenha";
            this.lblSenha.Size = new System.Drawing.Size(51, 13);
            this.lblSenha.TabIndex = 0;
            this.lblSenha.Text = "Senha: ";
            // 
            // txtPIN
            // 
            this.txtPIN.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtPIN.Location = new System.Drawing.Point(97, 106);
            this.txtPIN.MaxLength = 1000;
            this.txtPIN.Name = "txtPIN";
            this.txtPIN.Size = new System.Drawing.Size(372, 20);
            this.txtPIN.TabIndex = 1;
            this.txtPIN.UseSystemPasswordChar = true;
            // 
            // ckbConectados
            // 
            this.ckbConectados.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.ckbConectados.AutoSize = true;
            this.ckbConectados.Checked = true;
            this.ckbConectados.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbConectados.Location = new System.Drawing.Point(43, 125);
            this.ckbConectados.Name = "ckbConectados";
            this.ckbConectados.Size = new System.Drawing.Size(156, 10);
            this.ckbConectados.TabIndex = 3;
            this.ckbConectados.TabStop = false;
            this.ckbConectados.Text = "Somente Cadastrados Web";
            this.ckbConectados.UseVisualStyleBackColor = true;
            this.ckbConectados.CheckedChanged += new System.EventHandler(this.ckbPopulaLista_CheckedChanged);
            // 
            // ckbVigentes
            // 
            this.ckbVigentes.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.ckbVigentes.AutoSize = true;
            this.ckbVigentes.Checked = true;
            this.ckbVigentes.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbVigentes.Location = new System.Drawing.Point(307, 125);
            this.ckbVigentes.Name = "ckbVigentes";
            this.ckbVigentes.Size = new System.Drawing.Size(112, 10);
            this.ckbVigentes.TabIndex = 4;
            this.ckbVigentes.TabStop = false;
            this.ckbVigentes.Text = "Somente Vigentes";
            this.ckbVigentes.UseVisualStyleBackColor = true;
            this.ckbVigentes.CheckedChanged += new System.EventHandler(this.ckbPopulaLista_CheckedChanged);
            // 
            // CertStorageUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 331);
            this.Controls.Add(this.tableLayoutGeral);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CertStorageUI";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Selecione o Certificado Digital para uso no aplicativo";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CertStorageUI_FormClosing);
            this.tableLayoutGeral.ResumeLayout(false);
            this.tableLayoutGeral.PerformLayout();
            this.groupBoxCertificado.ResumeLayout(false);
            this.groupBoxCertificado.PerformLayout();
            this.groupBoxInfo.ResumeLayout(false);
            this.tableLayoutInfo.ResumeLayout(false);
            this.tableLayoutInfo.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
