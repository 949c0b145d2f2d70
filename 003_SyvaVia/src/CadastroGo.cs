/*
 * Copies a DataRow's column values into a tree of Telerik-based form controls and sets whether
 * each can be changed, for insert, edit or view mode. Each public Seta method first sets the mode
 * flags and then starts a depth-first walk from the given container. Each control the walk
 * recognises goes to SetaValor, and any other control is searched for children. A control whose ID
 * is in the exclusion list is skipped along with everything inside it. The row and the exclusion
 * list come from the constructor and are shared by every walk on the same instance.
 */
using System;
using System.Data;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

public class CadastroGo
{
    /// <summary>
    /// Source record; each bound control reads the column named by its NomeColuna. When null, bound
    /// controls are emptied outside insert mode, and image buttons keep what they had.
    /// </summary>
    public DataRow _Linha;
    /// <summary>
    /// True means edit mode and false means view mode. SetaInsercao leaves this flag as it was, but
    /// each SetaValor branch that checks _Insercao tests it first, so insert mode wins.
    /// </summary>
    public bool _Edicao;
    private bool _Insercao;
    /// <summary>
    /// IDs of controls to skip, matched with ArrayList.Contains, so entries must equal Control.ID
    /// values. A listed container is skipped together with all of its descendants. Null means
    /// nothing is skipped.
    /// </summary>
    public ArrayList _NaoLerControles;

    public CadastroGo()
    {
        _NaoLerControles = null;
    }

    public CadastroGo(DataRow Linha)
    {
        _Linha = Linha;
        _NaoLerControles = null;
    }

    /// <summary>
    /// Leaves _Linha null, so outside insert mode bound fields are emptied rather than filled.
    /// </summary>
    public CadastroGo(ArrayList NaoLerControles)
    {
        _NaoLerControles = NaoLerControles;
    }

    public CadastroGo(DataRow Linha, ArrayList NaoLerControles)
    {
        _Linha = Linha;
        _NaoLerControles = NaoLerControles;
    }

    /// <summary>
    /// Edit mode: a control is enabled unless its Readonly_Edicao is set, and is then filled from
    /// _Linha.
    /// </summary>
    public void SetaEdicao(Control Panel)
    {
        _Edicao = true;
        _Insercao = false;
        ProcuraObjeto(Panel);
    }

    /// <summary>
    /// View mode: every handled input control is disabled or made read-only, then filled from
    /// _Linha.
    /// </summary>
    public void SetaConsulta(Control Panel)
    {
        _Edicao = false;
        _Insercao = false;
        ProcuraObjeto(Panel);
    }

    /// <summary>
    /// Insert mode: each handled input is emptied and enabled whatever _Linha holds, except that a
    /// RadioButtonListGo takes its ValorPadrao instead.
    /// </summary>
    public void SetaInsercao(Control Panel)
    {
        // SetaEdicao and SetaConsulta reset _Insercao, so insert mode lasts only until one of
        // them is called on the same instance.
        _Insercao = true;
        ProcuraObjeto(Panel);
    }

    /// <summary>
    /// The two exclusion checks work together: an excluded child fails VerificaObjeto, is passed
    /// back here and returns at once, so its subtree is never visited. A control sent to SetaValor
    /// is not searched further, so any controls nested inside it are never reached.
    /// </summary>
    private void ProcuraObjeto(Control Panel)
    {
        if (_NaoLerControles != null && _NaoLerControles.Contains(Panel.ID))
        {
            return;
        }

        foreach (Control c in Panel.Controls)
        {
            if (VerificaObjeto(c))
            {
                SetaValor(c);
            }
            else
            {
                ProcuraObjeto(c);
            }
        }
    }

    /// <summary>
    /// Decides whether a control is handled directly instead of searched. RadGridGo is in the list
    /// but has no branch in SetaValor, so matching it only stops the walk at the grid.
    /// </summary>
    private bool VerificaObjeto(Control Obj)
    {
        if (_NaoLerControles != null && _NaoLerControles.Contains(Obj.ID))
        {
            return false;
        }

        if (
             Obj is ControlesTelmerix.RadLabelGo ||
             Obj is ControlesTelmerix.RadCheckboxGo ||
             Obj is ControlesTelmerix.RadComboBoxGo ||
             Obj is ControlesTelmerix.RadDatePickerGo ||
             Obj is ControlesTelmerix.RadDateTimePickerGo ||
             Obj is ControlesTelmerix.RadGridGo ||
             Obj is ControlesTelmerix.RadMaskedTextBoxGo ||
             Obj is ControlesTelmerix.RadNumericTextBoxGo ||
             Obj is ControlesTelmerix.RadioButtonListGo ||
             Obj is ControlesTelmerix.RadTextBoxGo ||
             Obj is ControlesTelmerix.RadCalendarGo ||
             Obj is ControlesTelmerix.ImageButtonGo
            )
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The input branches follow the same order. Insert mode resets the control and returns before
    /// any column is read. Otherwise editability is set, an empty NomeColuna stops there, a null
    /// row clears the value, and only then is the column read. Indexing a column the row lacks
    /// makes DataRow throw.
    /// </summary>
    private void SetaValor(Control Obj)
    {
        if (Obj is ControlesTelmerix.RadLabelGo)
        {
            ControlesTelmerix.RadLabelGo ObjCampo = (ControlesTelmerix.RadLabelGo)Obj;
            if (_Insercao)
            {
                ObjCampo.Text = String.Empty;
                ObjCampo.Enabled = true;
                return;
            }
            else if (_Edicao == true && ObjCampo.Readonly_Edicao == true || _Edicao == false)
            {
                ObjCampo.Enabled = false;
            }
            else
            {
                ObjCampo.Enabled = true;
            }

            // Unbound control: its enabled state is set, but its value is left as it was.
            if (ObjCampo.NomeColuna == String.Empty)
            {
                return;
            }

            if (_Linha == null)
            {
                ObjCampo.Text = String.Empty;
                return;
            }

            // A DBNull column becomes an empty string through ToString.
            ObjCampo.Text = _Linha[ObjCampo.NomeColuna].ToString();
            return;
        }

        if (Obj is ControlesTelmerix.RadCheckboxGo)
        {
            ControlesTelmerix.RadCheckboxGo ObjCampo = (ControlesTelmerix.RadCheckboxGo)Obj;
            if (_Insercao)
            {
                ObjCampo.Checked = false;
                ObjCampo.Enabled = true;
                return;
            }
            else if (_Edicao == true && ObjCampo.Readonly_Edicao == true || _Edicao == false)
            {
                ObjCampo.Enabled = false;
            }
            else
            {
                ObjCampo.Enabled = true;
            }

            if (ObjCampo.NomeColuna == String.Empty)
            {
                return;
            }

            if (_Linha != null)
            {
                // DBNull is checked first because Convert.ToBoolean cannot turn DBNull into a
                // bool.
                if (!Convert.IsDBNull(_Linha[ObjCampo.NomeColuna]))
                {
                    // Convert.ToBoolean accepts bool and numeric values, and any non-zero number
                    // gives true.
                    ObjCampo.Checked = Convert.ToBoolean(_Linha[ObjCampo.NomeColuna]);
                    return;
                }
                else
                {
                    ObjCampo.Checked = false;
                    return;
                }
            }
            else
            {
                ObjCampo.Checked = false;
                return;
            }
        }

        if (Obj is ControlesTelmerix.RadComboBoxGo)
        {
            ControlesTelmerix.RadComboBoxGo ObjCampo = (ControlesTelmerix.RadComboBoxGo)Obj;
            if (_Insercao)
            {
                ObjCampo.SelectedValue = String.Empty;
                ObjCampo.Enabled = true;
                return;
            }
            else if (_Edicao == true && ObjCampo.Readonly_Edicao == true || _Edicao == false)
            {
                ObjCampo.Enabled = false;
            }
            else
            {
                ObjCampo.Enabled = true;
            }

            if (ObjCampo.NomeColuna == String.Empty)
            {
                return;
            }

            if (_Linha == null)
            {
                ObjCampo.SelectedValue = String.Empty;
                return;
            }

            // The stored value is matched against the combo's item values as text.
            ObjCampo.SelectedValue = _Linha[ObjCampo.NomeColuna].ToString();
            return;
        }

        if (Obj is ControlesTelmerix.RadDatePickerGo)
        {
            ControlesTelmerix.RadDatePickerGo ObjCampo = (ControlesTelmerix.RadDatePickerGo)Obj;
            if (_Insercao)
            {
                ObjCampo.SelectedDate = null;
                ObjCampo.Enabled = true;
                return;
            }
            else if (_Edicao == true && ObjCampo.Readonly_Edicao == true || _Edicao == false)
            {
                ObjCampo.Enabled = false;
            }
            else
            {
                ObjCampo.Enabled = true;
            }

            if (ObjCampo.NomeColuna == String.Empty)
            {
                return;
            }

            if (_Linha != null)
            {
                // Same DBNull guard as the checkbox. Convert.ToDateTime parses a string column
                // using the current culture.
                if (!Convert.IsDBNull(_Linha[ObjCampo.NomeColuna]))
                {
                    ObjCampo.SelectedDate = Convert.ToDateTime(_Linha[ObjCampo.NomeColuna]);
                    return;
                }
                else
                {
                    ObjCampo.SelectedDate = null;
                    return;
                }
            }
            else
            {
                ObjCampo.SelectedDate = null;
                return;
            }
        }

        if (Obj is ControlesTelmerix.RadDateTimePickerGo)
        {
            ControlesTelmerix.RadDateTimePickerGo Campo = (ControlesTelmerix.RadDateTimePickerGo)Obj;
            if (_Insercao)
            {
                Campo.SelectedDate = null;
                Campo.Enabled = true;
                return;
            }
            else if (_Edicao == true && Campo.Readonly_Edicao == true || _Edicao == false)
            {
                Campo.Enabled = false;
            }
            else
            {
                Campo.Enabled = true;
            }

            if (Campo.NomeColuna == String.Empty)
            {
                return;
            }

            if (_Linha != null)
            {
                if (!Convert.IsDBNull(_Linha[Campo.NomeColuna]))
                {
                    Campo.SelectedDate = Convert.ToDateTime(_Linha[Campo.NomeColuna]);
                    return;
                }
                else
                {
                    Campo.SelectedDate = null;
                    return;
                }
            }
            else
            {
                Campo.SelectedDate = null;
                return;
            }
        }

        if (Obj is ControlesTelmerix.RadMaskedTextBoxGo)
        {
            ControlesTelmerix.RadMaskedTextBoxGo ObjCampo = (ControlesTelmerix.RadMaskedTextBoxGo)Obj;
            if (_Insercao)
            {
                ObjCampo.Text = String.Empty;
                // Text-style controls are locked through ReadOnly, and their Enabled property is
                // never changed here.
                ObjCampo.ReadOnly = false;
                return;
            }
            else if (_Edicao == true && ObjCampo.Readonly_Edicao == true || _Edicao == false)
            {
                ObjCampo.ReadOnly = true;
            }
            else
            {
                ObjCampo.ReadOnly = false;
            }

            if (ObjCampo.NomeColuna == String.Empty)
            {
                return;
            }

            if (_Linha == null)
            {
                ObjCampo.Text = String.Empty;
                return;
            }

            ObjCampo.Text = _Linha[ObjCampo.NomeColuna].ToString();
            return;
        }

        if (Obj is ControlesTelmerix.RadNumericTextBoxGo)
        {
            ControlesTelmerix.RadNumericTextBoxGo ObjCampo = (ControlesTelmerix.RadNumericTextBoxGo)Obj;
            if (_Insercao)
            {
                ObjCampo.Value = null;
                ObjCampo.ReadOnly = false;
                return;

            }
            else if (_Edicao == true && ObjCampo.Readonly_Edicao == true || _Edicao == false)
            {
                ObjCampo.ReadOnly = true;
            }
            else
            {
                ObjCampo.ReadOnly = false;
            }

            if (ObjCampo.NomeColuna == String.Empty)
            {
                return;
            }

            if (_Linha != null)
            {
                if (!Convert.IsDBNull(_Linha[ObjCampo.NomeColuna]))
                {
                    // The value goes through text and back using the current culture both times,
                    // so a decimal 12.5 arrives as the double 12.5.
                    ObjCampo.Value = Convert.ToDouble(_Linha[ObjCampo.NomeColuna].ToString());
                    return;
                }
                else
                {
                    ObjCampo.Value = null;
                    return;
                }
            }
            else
            {
                ObjCampo.Value = null;
                return;
            }
        }

        if (Obj is ControlesTelmerix.RadTextBoxGo)
        {
            ControlesTelmerix.RadTextBoxGo ObjCampo = (ControlesTelmerix.RadTextBoxGo)Obj;
            if (_Insercao)
            {
                ObjCampo.Text = String.Empty;
                ObjCampo.ReadOnly = false;
                return;
            }
            else if (_Edicao == true && ObjCampo.Readonly_Edicao == true || _Edicao == false)
            {
                ObjCampo.ReadOnly = true;
            }
            else
            {
                ObjCampo.ReadOnly = false;
            }

            if (ObjCampo.NomeColuna == String.Empty)
            {
                return;
            }

            if (_Linha == null)
            {
                ObjCampo.Text = String.Empty;
                return;
            }

            ObjCampo.Text = _Linha[ObjCampo.NomeColuna].ToString();
            return;
        }

        if (Obj is ControlesTelmerix.RadioButtonListGo)
        {
            ControlesTelmerix.RadioButtonListGo ObjCampo = (ControlesTelmerix.RadioButtonListGo)Obj;
            if (_Insercao)
            {
                // An empty ValorPadrao leaves the previous selection in place rather than clearing
                // it.
                if (ObjCampo.ValorPadrao != String.Empty)
                {
                    ObjCampo.SelectedValue = ObjCampo.ValorPadrao;
                }
                ObjCampo.Enabled = true;
                return;
            }
            else if (_Edicao == true && ObjCampo.Readonly_Edicao == true || _Edicao == false)
            {
                ObjCampo.Enabled = false;
            }
            else
            {
                ObjCampo.Enabled = true;
            }

            if (ObjCampo.NomeColuna == String.Empty)
            {
                return;
            }

            // With no row, the default is applied again, as in insert mode, but the control keeps
            // the editability set above.
            if (_Linha == null)
            {
                if (ObjCampo.ValorPadrao != String.Empty)
                {
                    ObjCampo.SelectedValue = ObjCampo.ValorPadrao;
                }
                return;
            }

            // DBNull gives an empty string here, as in the text branches.
            ObjCampo.SelectedValue = _Linha[ObjCampo.NomeColuna].ToString();
            return;
        }

        if (Obj is ControlesTelmerix.RadCalendarGo)
        {
            ControlesTelmerix.RadCalendarGo ObjCampo = (ControlesTelmerix.RadCalendarGo)Obj;

            if (_Insercao)
            {
                ObjCampo.SelectedDates.Clear();
                ObjCampo.Enabled = true;
                return;
            }
            else if (_Edicao == true && ObjCampo.Readonly_Edicao == true || _Edicao == false)
            {
                ObjCampo.Enabled = false;
            }
            else
            {
                ObjCampo.Enabled = true;
            }

            if (ObjCampo.NomeColuna == String.Empty)
            {
                return;
            }

            if (_Linha != null)
            {
                // Existing SelectedDates are cleared before the record's dates are added.
                ObjCampo.SelectedDates.Clear();
                if (!Convert.IsDBNull(_Linha[ObjCampo.NomeColuna]))
                {
                    var valorDatas = _Linha[ObjCampo.NomeColuna].ToString();
                    if (!string.IsNullOrWhiteSpace(valorDatas))
                    {
                        DateTime? dataSelecionada = null;
                        // Bare day numbers are placed in the month and year the calendar is
                        // currently focused on.
                        int mesReferencia = ObjCampo.FocusedDate.Month;
                        int anoReferencia = ObjCampo.FocusedDate.Year;

                        // Example: with the calendar focused on month M of year Y, the text "3;15"
                        // selects days 3 and 15 of that month. An entry containing / or - is
                        // instead parsed as a full date under the current culture. A day past the
                        // month's end makes the DateTime constructor throw.
                        foreach (string d in valorDatas.Split(new[] { ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            if (d.Contains("/") || d.Contains("-"))
                            {
                                dataSelecionada = Convert.ToDateTime(d);
                            }
                            else
                            {
                                dataSelecionada = new DateTime(anoReferencia, mesReferencia, Convert.ToInt32(d));
                            }

                            // Each entry adds one selection, so the calendar ends with as many
                            // selected dates as the text has entries.
                            ObjCampo.SelectedDates.Add(new RadDate(dataSelecionada.Value));
                        }
                    }
                    else
                    {
                        ObjCampo.SelectedDates.Clear();
                    }
                }
                else
                {
                    ObjCampo.SelectedDates.Clear();
                }
            }
            else
            {
                ObjCampo.SelectedDates.Clear();
            }

            return;
        }

        if (Obj is ControlesTelmerix.ImageButtonGo)
        {
            ControlesTelmerix.ImageButtonGo ObjCampo = (ControlesTelmerix.ImageButtonGo)Obj;
            // Image buttons ignore the mode flags, and with no row they keep whatever URL and
            // tooltip they had.
            if (_Linha == null) return;

            // URL and tooltip are bound separately, each only when its column name has
            // non-whitespace text.
            if (!string.IsNullOrWhiteSpace(ObjCampo.NomeColunaImageUrl))
            {
                ObjCampo.ImageUrl = _Linha[ObjCampo.NomeColunaImageUrl].ToString();
            }

            if (!string.IsNullOrWhiteSpace(ObjCampo.NomeColunaTooltip))
            {
                ObjCampo.ToolTip = _Linha[ObjCampo.NomeColunaTooltip].ToString();
            }
            return;
        }
    }
}
