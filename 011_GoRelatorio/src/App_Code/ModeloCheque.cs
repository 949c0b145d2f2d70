/*
 * Supplies the designer with a cheque layout for one bank, optionally one bank account, in
 * matricial or non-matricial form, through the same iModeloReports contract as the database
 * templates. CarregarReport picks the most specific stored layout, falling back from account to
 * bank to a built-in resource, loads it and binds a sample cheque table built by Criar_Dataset.
 * SalvarReport stores the edited layout under the same bank, account and printer kind. The Cheque
 * helper is created lazily from user, application and web-service URL and shared by load and save,
 * and the sti report is reused between loads.
 */
using Stimulsoft.Report;
using SyraNor;
using System;
using System.Text;
using System.Data;
using System.Resources;
using System.Windows.Forms;
using System.IO;

namespace GoRelatorio.App_Code
{
    public class ModeloCheque : iModeloReports
    {
        /// <summary>
        /// Bank and account keys identifying the layout; an account of 0 means only bank-level
        /// layouts are looked up.
        /// </summary>
        private int _Banco;
        private int _Conta;
        /// <summary>
        /// Printer kind; it selects both the stored layout and the built-in fallback resource.
        /// </summary>
        private bool _Matricial;
        private bool _PermissaoEditar;

        Cheque oCheque;
        private StiReport sti;

        private string _Usuario = string.Empty;
        private string _Application;
        private string _WebService;
        SyraNor.wsTelmerixAutentica.wsTelmerixAutentica _Autentica;

        public ModeloCheque(string Usuario, string Application, string WebService, bool permissaoEditar, int banco, int conta, bool matricial)
        {
            _Usuario = Usuario;
            _WebService = WebService;
            _Application = Application;
            _PermissaoEditar = permissaoEditar;
            _Banco = banco;
            _Conta = conta;
            _Matricial = matricial;

            _Autentica = new SyraNor.wsTelmerixAutentica.wsTelmerixAutentica();
            _Autentica.Url = _WebService;

            Stimulsoft.Base.StiLicense.Key = "YOUR_STIMULSOFT_LICENSE_KEY";
        }

        public bool Padrao()
        {
            // Cheque layouts are never the protected default, so saving from the designer depends
            // only on the edit permission.
            return false;
        }

        /// <summary>
        /// Fixed class and system values identify cheque layouts in the change log.
        /// </summary>
        public string Classe()
        {
            return "ADM@ModeloCheque";
        }

        public int Sistema()
        {
            return 50;
        }

        public bool PermissaoEditar()
        {
            return _PermissaoEditar;
        }

        /// <summary>
        /// Human-readable model name for the log, chosen by the printer kind.
        /// </summary>
        private string GetNomeModelo(bool matricial)
        {
            if (!matricial)
                return "Modelo de Cheque para Impressora a Laser ou Jato de Tinta";
            else
                return "Modelo de Cheque para Impressora Matricial";
        }

        public void SalvarReport(StiReport sti)
        {
            try
            {
                byte[] _FileArray = sti.SaveToByteArray();

                if (oCheque == null)
                    oCheque = new Cheque(_Usuario, _Application, _WebService);

                // Stores the bytes keyed by the constructor's bank, account and printer kind.
                oCheque.Grava_Modelo_Cheque(_Banco, _Conta, _Matricial, _FileArray);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public StiReport CarregarReport()
        {
            Stream stream = null;
            try
            {
                if (oCheque == null)
                    oCheque = new Cheque(_Usuario, _Application, _WebService);

                byte[] _Modelo = null;

                // Built-in resource used when nothing is stored: matricial selects
                // Padrao_Matricial, otherwise Padrao_ImpressoraWindows.
                string _NomeResouceDefault = !_Matricial ? "Padrao_ImpressoraWindows" : "Padrao_Matricial";

                // The ?? chain takes the first non-null layout: with account 0 the bank layout is
                // tried before the resource; with an account, its own layout comes first, then the
                // bank's, then the resource.
                if (_Conta == 0)
                {
                    _Modelo = oCheque.Modelo_Cheque_Banco(_Banco, _Matricial) ??
                              (byte[])new ResourceManager(typeof(Properties.Resources)).GetObject(_NomeResouceDefault);
                }
                else
                {
                    _Modelo = oCheque.Modelo_Cheque_ContaBancaria(_Conta, _Matricial) ??
                              oCheque.Modelo_Cheque_Banco(_Banco, _Matricial) ??
                              (byte[])new ResourceManager(typeof(Properties.Resources)).GetObject(_NomeResouceDefault);
                }

                // The same StiReport instance is reused across loads.
                if (sti == null)
                    sti = new StiReport();

                sti.Load(_Modelo);

                DataSet ds = Criar_Dataset();

                // Binding mirrors GeradorRelatorios: an empty dictionary imports the cheque
                // schema, otherwise the schema is merged under the first existing data-source
                // category name.
                if (sti.Dictionary.DataSources.Count == 0)
                {
                    sti.Dictionary.ImportXMLSchema(ds);
                }
                else
                {
                    ds.DataSetName = sti.Dictionary.DataSources[0].GetCategoryName();
                    stream = new MemoryStream();
                    ds.WriteXmlSchema(stream);
                    stream.Position = 0;
                    sti.Dictionary.Merge(stream);
                }

                sti.RegData(ds, false);

                return sti;
            }
            catch (Exception ex)
            {
                // Load failures end the process with exit code 1.
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(1);
                return null;
            }

            finally
            {
                // The schema stream is released whether loading succeeded or not.
                if (stream != null)
                    stream.Dispose();
            }
        }

        public StiReport LoadUltimaVersaoReport()
        {
            if (oCheque == null)
                oCheque = new Cheque(_Usuario, _Application, _WebService);

            try
            {
                // Always requests the bank-level layout, passing 0 as account whatever _Conta
                // holds.
                byte[] _Array = oCheque.Modelo_Cheque(_Banco, 0, _Matricial);

                if (sti == null)
                    sti = new StiReport();

                sti.Load(_Array);

                return sti;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public DataSet Criar_Dataset()
        {
            DataSet ds = null;
            try
            {
                GoCheque.Utility _Utility = new GoCheque.Utility();
                ds = new DataSet("Telmerix");

                DataTable _Cheque = new DataTable();
                // The table structure is created before its preview values are filled in.
                _Utility.CriaEstrutua_Tabela_Cheque(_Cheque);
                _Utility.CriaValores_Previa_Tabela_Cheque(_Cheque);

                ds.Tables.Add(_Cheque);
                return ds;
            }
            catch (Exception ex)
            {
                // Failures are shown and null is returned instead of rethrowing.
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            finally
            {
                if (ds != null)
                    ds.Dispose();
            }
        }

        /// <summary>
        /// Builds the HTML log text: user, bank code and name, then account, agency and
        /// checking-account lines only when an account is set, and finally the model name; each
        /// lookup reads only the first returned row.
        /// </summary>
        public string InfoLog()
        {
            StringBuilder sb = null;
            DataTable dtBanco = null;
            DataTable dtConta = null;
            try
            {
                sb = new StringBuilder(string.Empty);

                sb.AppendFormat("<strong>Usuário</strong>: {0} ", _Usuario);
                sb.Append("<br />");

                dtBanco = ListarBanco();
                // A DBNull cell prints as empty text; an empty table throws on Rows[0], which the
                // catch rethrows.
                sb.AppendFormat("<strong>Banco</strong>: {0} ", dtBanco.Rows[0]["codBanco"]?.ToString() + " - " + dtBanco.Rows[0]["nomeBanco"]?.ToString());
                sb.Append("<br />");

                if (_Conta != 0)
                {
                    dtConta = ListarContaBancaria();
                    sb.AppendFormat("<strong>Conta Bancária</strong>: {0} ", dtConta.Rows[0]["codigo"]);
                    sb.Append("<br />");

                    sb.AppendFormat("<strong>Agência</strong>: {0} ", dtConta.Rows[0]["cod_agencia"]?.ToString() + " - " + dtConta.Rows[0]["nome_agencia"]?.ToString());
                    sb.Append("<br />");
                    sb.AppendFormat("<strong>Conta Corrente</strong>: {0} ", dtConta.Rows[0]["conta_Corrente"]);
                    sb.Append("<br />");
                }

                sb.AppendFormat("<strong>Modelo</strong>: {0}", GetNomeModelo(_Matricial));
                sb.Append("<br />");

                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                sb = null;
                if (dtBanco != null)
                    dtBanco.Dispose();
                if (dtConta != null)
                    dtConta.Dispose();
            }
        }

        public DataTable ListarBanco()
        {
            DataTable dt = new DataTable();
            try
            {
                Banco oBanco = new Banco();

                // The bank code is passed as both arguments of the listing call.
                return oBanco.BancosListaModeloCheque(_Banco, _Banco);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
            }
        }

        public DataTable ListarContaBancaria()
        {
            DataTable dt = new DataTable();
            try
            {
                ContasBancarias oContaBancaria = new ContasBancarias(_Usuario, _Application, _WebService);

                // Accounts are listed by bank code, and InfoLog reads only the first row returned.
                return oContaBancaria.ListarContasBancariasModeloCheque(_Banco);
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
}
