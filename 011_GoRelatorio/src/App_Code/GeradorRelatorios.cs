/*
 * Loads, prepares and stores a report template held as bytes in a database row keyed by _Id,
 * behind the iModeloReports contract. CarregarReport reads the row, fills the template's variables
 * with default values, records the row's title, default flag, class and system, then builds a
 * DataSet from the class and binds it to the report. SalvarReport writes the serialized report
 * back to the same row, and ReconfigurarVariaveis aligns the report's variables with the stored
 * variable list before such a save. The oReport data helper is created lazily and shared by every
 * method.
 */
using System;
using System.IO;
using System.Data;
using Stimulsoft.Report;
using SyraNor;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using Stimulsoft.Report.Dictionary;

namespace GoRelatorio.App_Code
{
    public class GeradorRelatorios : iModeloReports
    {
        /// <summary>
        /// Key of the template row; every read, variable query and save uses it.
        /// </summary>
        private int _Id;
        private string _Usuario;
        private bool _PermissaoEditar;

        /// <summary>
        /// Title read from the row in CarregarReport and written back by SalvarReport; stays null
        /// until CarregarReport has run.
        /// </summary>
        private string _TituloModelo;
        private string _Classe;
        private int _Sistema;
        private bool _Padrao;
        /// <summary>
        /// Title passed in by the caller; only InfoLog shows it, separately from the stored
        /// _TituloModelo.
        /// </summary>
        private string _Titulo;


        /// <summary>
        /// Data access helper, created on first use by whichever method needs it.
        /// </summary>
        Reports oReport;
        /// <summary>
        /// Report last loaded; Criar_Dataset reads its data sources, so it must be set before that
        /// call.
        /// </summary>
        private StiReport sti;

        public GeradorRelatorios(int id, bool permissaoEditar, string usuario, string titulo)
        {
            _Id = id;
            _PermissaoEditar = permissaoEditar;
            _Usuario = usuario;
            _Titulo = titulo;
        }

        public bool Padrao()
        {
            return _Padrao;
        }

        public string Classe()
        {
            return _Classe;
        }

        public int Sistema()
        {
            return _Sistema;
        }

        public bool PermissaoEditar()
        {
            return _PermissaoEditar;
        }

        public void SalvarReport(StiReport sti)
        {
            try
            {
                // Serializes the designer's current report into the byte form kept in the row.
                byte[] _FileArray = sti.SaveToByteArray();

                if (oReport == null)
                    oReport = new Reports();

                // Overwrites the row for _Id with the new bytes and _TituloModelo, so the title
                // read at load time is kept.
                oReport.Reports_Alterar(_Id, _FileArray, _TituloModelo, null);
            }
            catch (Exception ex)
            {
                // The caller receives a plain Exception carrying only the original message.
                throw new Exception(ex.Message);
            }
        }

        public StiReport CarregarReport()
        {
            Stream stream = null;
            try
            {
                if (oReport == null)
                    oReport = new Reports();

                DataTable dt = new DataTable();
                // Looks the template up by _Id alone; the other filters are passed empty.
                dt = oReport.Reports_Sel(_Id, null, "", "", false);

                // A missing row ends the process with exit code 1 after the message, so later
                // steps never see an empty table.
                if (dt.Rows.Count == 0)
                {
                    MessageBox.Show("Modelo não encontrado.", "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Environment.Exit(1);
                }
                sti = new StiReport();
                // An empty valor cell leaves a blank StiReport, which has no data sources and so
                // takes the schema-import branch below.
                if (dt.Rows[0]["valor"].ToString() != "")
                    sti.Load((byte[])dt.Rows[0]["valor"]);

                // Variable defaults are applied before data is bound; this relies on oReport
                // having been created above.
                sti = InserirValorPadraoVariaveis(sti);

                _TituloModelo = dt.Rows[0]["titulo"].ToString();
                _Padrao = Convert.ToBoolean(dt.Rows[0]["padrao"]);
                _Classe = dt.Rows[0]["classe"].ToString();
                // sistema is parsed through its string form, so a non-numeric value throws and is
                // reported by the catch below.
                _Sistema = Convert.ToInt32(dt.Rows[0]["sistema"].ToString());

                // Must run after _Classe is set, because the dataset model is chosen by class, and
                // after sti is loaded, because tables are renamed after its data sources.
                DataSet ds = Criar_Dataset();

                //SE NÃO TIVER FONTE DE DADOS, IMPORTA VIA XMLSCHEMA
                if (sti.Dictionary.DataSources.Count == 0)
                {
                    sti.Dictionary.ImportXMLSchema(ds);
                }
                else//SE JÁ TIVER, É NECESSARIO MESCLAR CASO HAJAH ALGUMA IMAGEM EMBARCADA
                {
                    // Naming the DataSet after the report's first data-source category gives the
                    // written schema that same name when it is merged.
                    ds.DataSetName = sti.Dictionary.DataSources[0].GetCategoryName();
                    stream = new MemoryStream();
                    ds.WriteXmlSchema(stream);
                    // Rewinds the stream so Merge reads the schema from its start.
                    stream.Position = 0;
                    sti.Dictionary.Merge(stream);
                }

                // Registers the dataset with the report so its tables serve as the report's data.
                sti.RegData(ds, false);

                return sti;
            }
            catch (Exception ex)
            {
                // Any loading failure shows the message and exits; the return null only satisfies
                // the compiler.
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(1);
                return null;
            }
        }

        /// <summary>
        /// Rereads the stored bytes for _Id without variable defaults or data binding; an empty
        /// result throws on Rows[0] and is rethrown as a plain Exception.
        /// </summary>
        public StiReport LoadUltimaVersaoReport()
        {
            if (oReport == null)
                oReport = new Reports();

            DataTable dt = new DataTable();
            try
            {
                dt = oReport.Reports_Sel(_Id, null, "", "", false);

                sti = new StiReport();

                if (dt.Rows[0]["valor"].ToString() != "")
                    sti.Load((byte[])dt.Rows[0]["valor"]);

                return sti;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (dt != null)
                    dt.Dispose();
            }
        }

        public DataSet Criar_Dataset()
        {
            if (oReport == null)
                oReport = new Reports();

            try
            {
                //SE O MODELO NÃO FOR DIFERENCIADO, ELE MONTA O DATASET COM O MODELO TELMERIX BASE
                DataSet ds = oReport.RetornaDataSetModelo(_Classe);

                // Renames dataset tables by position to the report's data-source names: with data
                // sources Cab and Itens, table 0 becomes Cab and table 1 Itens. The dataset needs
                // at least as many tables as the report has data sources, otherwise indexing fails
                // and the catch returns null.
                for (int i = 0; i < sti.DataSources.Items.Length; i++)
                {
                    ds.Tables[i].TableName = sti.DataSources.Items[i].Name;
                }

                return ds;
            }
            catch (Exception ex)
            {
                // Failures are shown but not rethrown; the caller gets null.
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        /// <summary>
        /// Gives each stored variable a design-time value: its stored default when present,
        /// otherwise a placeholder chosen by the variable's type.
        /// </summary>
        private StiReport InserirValorPadraoVariaveis(StiReport sti)
        {
            DataTable dt = new DataTable();
            try
            {
                dt = oReport.Reports_Variaveis_Sel(_Id);
                object _value = null;

                // RichText variables are left untouched.
                foreach (DataRow row in dt.Select("tipo <> 'RichText'"))
                {
                    if (row["Valor_Padrao"].ToString() != "")
                    {
                        if (row["Tipo"].ToString() == "System.DateTime")
                        {
                            // A stored date default is parsed with the current culture and
                            // assigned as MM/dd/yyyy text, not as a DateTime.
                            _value = Convert.ToDateTime(row["Valor_Padrao"].ToString()).ToString("MM/dd/yyyy");
                        }
                        else
                        {
                            _value = row["Valor_Padrao"].ToString();
                        }
                    }
                    else
                    {
                        // Without a default the placeholder follows the type name: today's date
                        // for dates, 9999 for Int64, the number 1 as a double for Decimal, the
                        // Image type object for images and a fixed text for anything else.
                        switch (row["Tipo"].ToString())
                        {
                            case "System.DateTime":
                                _value = DateTime.Now.Date;
                                break;
                            case "System.Int64":
                                _value = 9999;
                                break;
                            case "System.Decimal":
                                _value = 1D;
                                break;
                            case "System.Drawing.Image":
                                _value = typeof(System.Drawing.Image);
                                break;
                            default:
                                _value = "TelmeRix Informática";
                                break;
                        }
                    }

                    // Variables absent from the report's dictionary are skipped.
                    StiVariable _variavel = sti.Dictionary.Variables[row["nome"].ToString()];
                    if (_variavel != null)
                        _variavel.ValueObject = _value;
                }

                return sti;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (dt != null)
                    dt.Dispose();
            }
        }

        /// <summary>
        /// Makes the report's variables match the stored definitions before saving: adds missing
        /// ones with the stored type, clears the value of existing ones, and removes usr_ variables
        /// that no longer have a stored definition.
        /// </summary>
        public StiReport ReconfigurarVariaveis(StiReport sti)
        {
            if (oReport == null)
                oReport = new Reports();

            DataTable dt = null;
            try
            {
                dt = oReport.Reports_Variaveis_Sel(_Id);

                foreach (DataRow row in dt.Select("tipo <> 'RichText'"))
                {
                    // Image variables are added on every call, whether or not one already exists.
                    if (row["tipo"].ToString() == "System.Drawing.Image")
                        sti.Dictionary.Variables.Add("", row["nome"].ToString(), typeof(System.Drawing.Image));
                    else if (sti.Dictionary.Variables[row["nome"].ToString()] == null)
                        sti.Dictionary.Variables.Add("", row["nome"].ToString(), Type.GetType(row["Tipo"].ToString()));
                    else
                        sti.Dictionary.Variables[row["nome"].ToString()].ValueObject = null;
                }

                int _Qtd_Variaveis_Removidas = 0;

                // Names are collected first and removed afterwards, because removing inside the
                // foreach over the same collection would break the enumeration.
                List<string> _VariaveisRemover = new List<string>();
                foreach (StiVariable SVar in sti.Dictionary.Variables)
                {
                    // PadLeft keeps Substring from throwing on short names: "ab" becomes "  ab"
                    // and fails the test, while "usr_total" yields "usr_".
                    if (SVar.Name.PadLeft(4).Substring(0, 4) == "usr_")
                    {
                        // Doubling apostrophes keeps the Select filter valid: a'b becomes a''b.
                        if (dt.Select("nome='" + SVar.Name.Replace("'", "''") + "'").Length == 0)
                        {
                            _VariaveisRemover.Add(SVar.Name);
                            _Qtd_Variaveis_Removidas++;
                        }
                    }
                }
                foreach (string _Var in _VariaveisRemover)
                {
                    sti.Dictionary.Variables.Remove(_Var);
                }

                return sti;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (dt != null)
                    dt.Dispose();
            }
        }

        /// <summary>
        /// Builds the HTML fragment stored in the change log: the user and the title passed to the
        /// constructor.
        /// </summary>
        public string InfoLog()
        {
            StringBuilder sb = new StringBuilder(string.Empty);

            sb.AppendFormat("<strong>Usuário</strong>: {0} ", _Usuario);
            sb.Append("<br />");
            sb.AppendFormat("<strong>Modelo</strong>: {0}", _Titulo); //INVERTEU, PQ EM ALGUM LUGAR O TITULO DO RELATORIO FICOU PARAMETRIZAVEL
            sb.Append("<br />");

            return sb.ToString();
        }
    }
}
