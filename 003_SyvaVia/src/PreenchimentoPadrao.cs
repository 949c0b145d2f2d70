/*
 * Restores and saves per-user default values for a web form's fields through the ASP.NET profile
 * of the current request. A caller builds it around a parent control and assigns the control IDs
 * for each kind of field (several IDs may be joined by '|'). It also assigns the order in which
 * fields are visited. Calling DefinePreenchimentoPadrao fills the controls from the profile and
 * places focus, while SalvarPreenchimentoPadrao copies control values back into the profile and
 * saves it. PegaNomePropriedade turns logical field names into profile property names according to
 * BaseUtility.GetCodigoSistema, so that code decides which fields are read or written at all.
 */
using System;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.UI;


/// <summary>
/// Configuration arrives only through write-only setters and nothing on the page is touched until a
/// public operation runs, so all setters for a page must be assigned before
/// DefinePreenchimentoPadrao or SalvarPreenchimentoPadrao is called.
/// </summary>
public class PreenchimentoPadrao
{
    #region Atributos

    /// <summary>
    /// Root under which every control ID is searched. It is set once by the constructor and never
    /// replaced.
    /// </summary>
    private System.Web.UI.Control _parentConrol;
    /// <summary>
    /// Logical field names such as "DataInicial", in the order DefinePreenchimentoPadrao visits
    /// them. While it is null that method returns at once and nothing is filled or focused.
    /// </summary>
    private String[] _OrdemControles;

    private System.Web.UI.Control ParentControl
    {
        get { return _parentConrol; }
    }

    /// <summary>
    /// Each _glb_ string from here on holds one control ID or several joined by '|'. Empty means
    /// the field is not on the form and is skipped both when filling and when saving. With several
    /// IDs, every one receives the restored value, but only the first is focused or read back on
    /// save.
    /// </summary>
    private string _glb_CodigoInicial = string.Empty;
    public string Set_CodigoInicial
    {
        set { _glb_CodigoInicial = value; }
    }

    private string _glb_CodigoFinal = string.Empty;
    public string Set_CodigoFinal
    {
        set { _glb_CodigoFinal = value; }
    }

    private string _glb_DataInicial = string.Empty;
    public string Set_DataInicial
    {
        set { _glb_DataInicial = value; }
    }

    private string _glb_DataFinal = string.Empty;
    public string Set_DataFinal
    {
        set { _glb_DataFinal = value; }
    }

    private string _glb_Mes = string.Empty;
    public string Set_Mes
    {
        set { _glb_Mes = value; }
    }

    private string _glb_Ano = string.Empty;
    public string Set_Ano
    {
        set { _glb_Ano = value; }
    }

    private string _glb_Codigo_Tabela = string.Empty;
    public string Set_Codigo_Tabela
    {
        set { _glb_Codigo_Tabela = value; }
    }

    private string _glb_Codigo_Contrato = string.Empty;
    public string Set_Codigo_Contrato
    {
        set { _glb_Codigo_Contrato = value; }
    }

    private string _glb_Codigo_Imovel = string.Empty;
    public string Set_Codigo_Imovel
    {
        set { _glb_Codigo_Imovel = value; }
    }

    private string _glb_Codigo_Locador = string.Empty;
    public string Set_Codigo_Locador
    {
        set { _glb_Codigo_Locador = value; }
    }

    /// <summary>
    /// Accepted names are those tested in DefinePreenchimentoPadrao. Any other name, including one
    /// with different letter case, matches no branch and is passed over.
    /// </summary>
    public string[] Set_Ordem
    {
        set { _OrdemControles = value; }
    }

    /// <summary>
    /// ID given focus when no empty field is found, or always when focus control is switched off.
    /// Empty means no fallback.
    /// </summary>
    private string _glb_ControleFocus = string.Empty;
    public string Set_ControleFocus
    {
        set { _glb_ControleFocus = value; }
    }

    /// <summary>
    /// True by default: focus goes to the first field in the order that had no stored value,
    /// falling back to _glb_ControleFocus. When false, only _glb_ControleFocus is used.
    /// </summary>
    private Boolean _glb_ControlarFocus = true;
    public Boolean Set_ControlarFocus
    {
        set { _glb_ControlarFocus = value; }
    }

    #endregion


    #region Métodos publicos
    /// <summary>
    /// Controls are looked up under this parent at call time, not here. The target controls
    /// therefore only need to exist when the public methods run.
    /// </summary>
    public PreenchimentoPadrao(System.Web.UI.Control parentControl)
    {
        _parentConrol = parentControl;
    }

    /// <summary>
    /// Walks _OrdemControles and lets each pp_ method fill its controls. Each returns an empty
    /// string when a stored value was applied, or an ID when the stored value was blank. The first
    /// ID returned becomes the focus target. Example: order {"DataInicial","DataFinal"} where the
    /// profile has a start date but a blank end date: the first call returns "", the second returns
    /// the end date control's ID, and that control gets focus.
    /// </summary>
    public void DefinePreenchimentoPadrao()
    {
        if (_OrdemControles == null)
        {
            return;
        }

        string CampoFocus = string.Empty;
        string CampoAtual = string.Empty;
        // A name that matches no branch leaves CampoAtual unchanged. This cannot change the
        // result, because CampoFocus is still empty only while every earlier CampoAtual was empty
        // too.
        foreach (string controle in _OrdemControles)
        {
            if (controle == "CodigoInicial")
            {
                CampoAtual = pp_CodigoInicial();
            }
            else if (controle == "CodigoFinal")
            {
                CampoAtual = pp_CodigoFinal();
            }
            else if (controle == "DataInicial")
            {
                CampoAtual = pp_DataInicial();
            }
            else if (controle == "DataFinal")
            {
                CampoAtual = pp_DataFinal();
            }
            else if (controle == "Mes")
            {
                CampoAtual = pp_Mes();
            }
            else if (controle == "Ano")
            {
                CampoAtual = pp_Ano();
            }
            else if (controle == "Codigo_Tabela")
            {
                CampoAtual = pp_Codigo_Tabela();
            }
            else if (controle == "Codigo_Contrato")
            {
                CampoAtual = pp_Codigo_Contrato();
            }
            else if (controle == "Codigo_Imovel")
            {
                CampoAtual = pp_Codigo_Imovel();
            }
            else if (controle == "Codigo_Locador")
            {
                CampoAtual = pp_Codigo_Locador();
            }

            // Only the first non-empty ID is kept, so focus lands on the earliest field in the
            // order that still needs input.
            if (CampoFocus == string.Empty)
            {
                CampoFocus = CampoAtual;
            }
        }


        // With focus control on, the fallback ID is used only when every visited field was filled.
        // With it off, the fallback is used whenever it is set, and the empty-field result is
        // ignored.
        if(_glb_ControlarFocus)
        {
            if (CampoFocus == string.Empty && _glb_ControleFocus != string.Empty)
            {
                Seta_FocusControle(_glb_ControleFocus);
            }
            else if (CampoFocus != string.Empty)
            {
                Seta_FocusControle(CampoFocus);
            }
        }
        else
        {
            if (_glb_ControleFocus != string.Empty)
            {
                Seta_FocusControle(_glb_ControleFocus);
            }
        }
    }

    /// <summary>
    /// Reads the named property from the current request's profile and returns it as text. The fill
    /// methods pass it the name produced by PegaNomePropriedade.
    /// </summary>
    public string PegarPreenchimentoPadrao(string propriedade)
    {
        return HttpContext.Current.Profile.GetPropertyValue(propriedade).ToString();
    }

    #endregion


    #region Métodos privados

    /// <summary>
    /// Pattern shared by every pp_ method: an empty ID setting returns "" without touching the
    /// profile. Otherwise the stored value is applied to each listed control, and the method
    /// returns "" when that value is not blank or the first listed ID when it is. Example:
    /// "txtIni|txtIni2" with a blank stored value returns "txtIni".
    /// </summary>
    private string pp_CodigoInicial()
    {
        string CampoFocus = string.Empty;
        if (_glb_CodigoInicial != string.Empty)
        {
            if (_glb_CodigoInicial.Contains("|"))
            {
                Boolean temValor = false;

                string[] CodigoInicial = _glb_CodigoInicial.Split('|');
                foreach (string codigo in CodigoInicial)
                {
                    // temValor is overwritten on each pass, but Seta_ValorControle's result
                    // depends only on the value, which is the same on every pass, so the last
                    // result equals every other.
                    temValor = Seta_ValorControle(codigo, PegarPreenchimentoPadrao(PegaNomePropriedade("CodigoIni")));

                }
                if (temValor)
                {
                    return string.Empty;
                }
                else
                {
                    // The first listed ID is the one offered for focus, matching the first ID that
                    // SalvarPreenchimentoPadrao reads back.
                    return _glb_CodigoInicial.Split('|')[0];
                }
            }
            else
            {
                // The result is true whenever the stored value is not blank, even if no control
                // with this ID exists, so a missing control still counts as filled.
                if (Seta_ValorControle(_glb_CodigoInicial, PegarPreenchimentoPadrao(PegaNomePropriedade("CodigoIni"))))
                {
                    return string.Empty;
                }
                else
                {
                    return _glb_CodigoInicial;
                }
            }
        }

        return CampoFocus;
    }

    /// <summary>
    /// Same steps as pp_CodigoInicial under the "CodigoFin" mapping. Under codes 88 and 99 that
    /// name maps to the same property as the initial code, so both fields receive one value.
    /// </summary>
    private string pp_CodigoFinal()
    {
        string CampoFocus = string.Empty;
        if (_glb_CodigoFinal != string.Empty)
        {
            if (_glb_CodigoFinal.Contains("|"))
            {
                Boolean temValor = false;
                string[] CodigoFinal = _glb_CodigoFinal.Split('|');
                foreach (string codigo in CodigoFinal)
                {
                    temValor = Seta_ValorControle(codigo, PegarPreenchimentoPadrao(PegaNomePropriedade("CodigoFin")));

                }
                if (temValor)
                {
                    return string.Empty;
                }
                else
                {
                    return _glb_CodigoFinal.Split('|')[0];
                }
            }
            else
            {
                if (Seta_ValorControle(_glb_CodigoFinal, PegarPreenchimentoPadrao(PegaNomePropriedade("CodigoFin"))))
                {
                    return string.Empty;
                }
                else
                {
                    return _glb_CodigoFinal;
                }
            }
        }

        return CampoFocus;
    }

    /// <summary>
    /// Same steps under "DataIni". Code 89 has no mapping for it. A RadDatePicker target parses the
    /// stored text with Convert.ToDateTime.
    /// </summary>
    private string pp_DataInicial()
    {
        string CampoFocus = string.Empty;
        if (_glb_DataInicial != string.Empty)
        {
            if (_glb_DataInicial.Contains("|"))
            {
                Boolean temValor = false;
                string[] DataInicial = _glb_DataInicial.Split('|');
                foreach (string codigo in DataInicial)
                {
                    temValor = Seta_ValorControle(codigo, PegarPreenchimentoPadrao(PegaNomePropriedade("DataIni")));

                }
                if (temValor)
                {
                    return string.Empty;
                }
                else
                {
                    return _glb_DataInicial.Split('|')[0];
                }
            }
            else
            {
                if (Seta_ValorControle(_glb_DataInicial, PegarPreenchimentoPadrao(PegaNomePropriedade("DataIni"))))
                {
                    return string.Empty;
                }
                else
                {
                    return _glb_DataInicial;
                }
            }
        }

        return CampoFocus;
    }

    /// <summary>
    /// Same steps under "DataFin", with the same mapping and date handling as pp_DataInicial.
    /// </summary>
    private string pp_DataFinal()
    {
        string CampoFocus = string.Empty;
        if (_glb_DataFinal != string.Empty)
        {
            if (_glb_DataFinal.Contains("|"))
            {
                Boolean temValor = false;
                string[] DataFinal = _glb_DataFinal.Split('|');
                foreach (string codigo in DataFinal)
                {
                    temValor = Seta_ValorControle(codigo, PegarPreenchimentoPadrao(PegaNomePropriedade("DataFin")));

                }
                if (temValor)
                {
                    return string.Empty;
                }
                else
                {
                    return _glb_DataFinal.Split('|')[0];
                }
            }
            else
            {
                if (Seta_ValorControle(_glb_DataFinal, PegarPreenchimentoPadrao(PegaNomePropriedade("DataFin"))))
                {
                    return string.Empty;
                }
                else
                {
                    return _glb_DataFinal;
                }
            }
        }

        return CampoFocus;
    }

    /// <summary>
    /// Same steps under "Mes", mapped for codes 82, 85, 88, 99 and 90.
    /// </summary>
    private string pp_Mes()
    {
        string CampoFocus = string.Empty;
        if (_glb_Mes != string.Empty)
        {
            if (_glb_Mes.Contains("|"))
            {
                Boolean temValor = false;
                string[] Mes = _glb_Mes.Split('|');
                foreach (string codigo in Mes)
                {
                    temValor = Seta_ValorControle(codigo, PegarPreenchimentoPadrao(PegaNomePropriedade("Mes")));

                }
                if (temValor)
                {
                    return string.Empty;
                }
                else
                {
                    return _glb_Mes.Split('|')[0];
                }
            }
            else
            {
                if (Seta_ValorControle(_glb_Mes, PegarPreenchimentoPadrao(PegaNomePropriedade("Mes"))))
                {
                    return string.Empty;
                }
                else
                {
                    return _glb_Mes;
                }
            }
        }

        return CampoFocus;
    }

    /// <summary>
    /// Same steps under "Ano", mapped for the same codes as "Mes".
    /// </summary>
    private string pp_Ano()
    {
        string CampoFocus = string.Empty;
        if (_glb_Ano != string.Empty)
        {
            if (_glb_Ano.Contains("|"))
            {
                Boolean temValor = false;
                string[] Ano = _glb_Ano.Split('|');
                foreach (string codigo in Ano)
                {
                    temValor = Seta_ValorControle(codigo, PegarPreenchimentoPadrao(PegaNomePropriedade("Ano")));

                }
                if (temValor)
                {
                    return string.Empty;
                }
                else
                {
                    return _glb_Ano.Split('|')[0];
                }
            }
            else
            {
                if (Seta_ValorControle(_glb_Ano, PegarPreenchimentoPadrao(PegaNomePropriedade("Ano"))))
                {
                    return string.Empty;
                }
                else
                {
                    return _glb_Ano;
                }
            }
        }

        return CampoFocus;
    }

    /// <summary>
    /// Same steps under "Codigo_Tabela". Only code 82 maps it; under other codes the property name
    /// is empty.
    /// </summary>
    private string pp_Codigo_Tabela()
    {
        string CampoFocus = string.Empty;
        if (_glb_Codigo_Tabela != string.Empty)
        {
            if (_glb_Codigo_Tabela.Contains("|"))
            {
                Boolean temValor = false;
                string[] Codigo_Tabela = _glb_Codigo_Tabela.Split('|');
                foreach (string codigo in Codigo_Tabela)
                {
                    temValor = Seta_ValorControle(codigo, PegarPreenchimentoPadrao(PegaNomePropriedade("Codigo_Tabela")));

                }
                if (temValor)
                {
                    return string.Empty;
                }
                else
                {
                    return _glb_Codigo_Tabela.Split('|')[0];
                }
            }
            else
            {
                if (Seta_ValorControle(_glb_Codigo_Tabela, PegarPreenchimentoPadrao(PegaNomePropriedade("Codigo_Tabela"))))
                {
                    return string.Empty;
                }
                else
                {
                    return _glb_Codigo_Tabela;
                }
            }
        }

        return CampoFocus;
    }

    /// <summary>
    /// Same steps under "Codigo_Contrato". Only code 90 maps it.
    /// </summary>
    private string pp_Codigo_Contrato()
    {
        string CampoFocus = string.Empty;
        if (_glb_Codigo_Contrato != string.Empty)
        {
            if (_glb_Codigo_Contrato.Contains("|"))
            {
                Boolean temValor = false;
                string[] Codigo_Contrato = _glb_Codigo_Contrato.Split('|');
                foreach (string codigo in Codigo_Contrato)
                {
                    temValor = Seta_ValorControle(codigo, PegarPreenchimentoPadrao(PegaNomePropriedade("Codigo_Contrato")));

                }
                if (temValor)
                {
                    return string.Empty;
                }
                else
                {
                    return _glb_Codigo_Contrato.Split('|')[0];
                }
            }
            else
            {
                if (Seta_ValorControle(_glb_Codigo_Contrato, PegarPreenchimentoPadrao(PegaNomePropriedade("Codigo_Contrato"))))
                {
                    return string.Empty;
                }
                else
                {
                    return _glb_Codigo_Contrato;
                }
            }
        }

        return CampoFocus;
    }

    /// <summary>
    /// Same steps under "Codigo_Imovel". Only code 90 maps it.
    /// </summary>
    private string pp_Codigo_Imovel()
    {
        string CampoFocus = string.Empty;
        if (_glb_Codigo_Imovel != string.Empty)
        {
            if (_glb_Codigo_Imovel.Contains("|"))
            {
                Boolean temValor = false;
                string[] Codigo_Imovel = _glb_Codigo_Imovel.Split('|');
                foreach (string codigo in Codigo_Imovel)
                {
                    temValor = Seta_ValorControle(codigo, PegarPreenchimentoPadrao(PegaNomePropriedade("Codigo_Imovel")));

                }
                if (temValor)
                {
                    return string.Empty;
                }
                else
                {
                    return _glb_Codigo_Imovel.Split('|')[0];
                }
            }
            else
            {
                if (Seta_ValorControle(_glb_Codigo_Imovel, PegarPreenchimentoPadrao(PegaNomePropriedade("Codigo_Imovel"))))
                {
                    return string.Empty;
                }
                else
                {
                    return _glb_Codigo_Imovel;
                }
            }
        }

        return CampoFocus;
    }

    /// <summary>
    /// Same steps under "Codigo_Locador". Only code 90 maps it.
    /// </summary>
    private string pp_Codigo_Locador()
    {
        string CampoFocus = string.Empty;
        if (_glb_Codigo_Locador != string.Empty)
        {
            if (_glb_Codigo_Locador.Contains("|"))
            {
                Boolean temValor = false;
                string[] Codigo_Locador = _glb_Codigo_Locador.Split('|');
                foreach (string codigo in Codigo_Locador)
                {
                    temValor = Seta_ValorControle(codigo, PegarPreenchimentoPadrao(PegaNomePropriedade("Codigo_Locador")));

                }
                if (temValor)
                {
                    return string.Empty;
                }
                else
                {
                    return _glb_Codigo_Locador.Split('|')[0];
                }
            }
            else
            {
                if (Seta_ValorControle(_glb_Codigo_Locador, PegarPreenchimentoPadrao(PegaNomePropriedade("Codigo_Locador"))))
                {
                    return string.Empty;
                }
                else
                {
                    return _glb_Codigo_Locador;
                }
            }
        }

        return CampoFocus;
    }

    /// <summary>
    /// Returns the first control with the given ID found from the children of the collection, or
    /// null. A null collection means the parent's own children. Each child is handed to
    /// BaseUtility.FindControl in turn, and the search stops at the first non-null result.
    /// </summary>
    private System.Web.UI.Control ProcuraControle(string nome, ControlCollection ColecaoControl)
    {
        Control c = null;
        if (ColecaoControl == null)
        {
            ColecaoControl = _parentConrol.Controls;
        }

        foreach (Control ctr in ColecaoControl)
        {
            c = BaseUtility.FindControl<Control>(ctr, nome, true);
            if (c != null)
            {
                return c;
            }
        }
        // Reached when no child produced a match, so c is null here. This is also the result for
        // an empty collection.
        return c;
    }

    /// <summary>
    /// Focuses the control with the given ID. An ID not found under the parent is ignored.
    /// </summary>
    private void Seta_FocusControle(string id)
    {
        System.Web.UI.Control c = null;
        c = this.ProcuraControle(id, null);
        if (c != null)
        {
            // A RadDatePicker is focused through its DateInput part rather than through the picker
            // itself.
            if (c is Telerik.Web.UI.RadDatePicker)
            {
                (c as Telerik.Web.UI.RadDatePicker).DateInput.Focus();
            }
            else
            {
                c.Focus();
            }
        }
    }

    /// <summary>
    /// Returns false for a null-free but blank (whitespace-only) value and leaves the control as it
    /// is. Otherwise it looks up the control, writes the value, and returns true whether or not the
    /// control was found.
    /// </summary>
    private Boolean Seta_ValorControle(string id, string valor)
    {
        if (valor.Trim() == string.Empty)
        {         
            return false;
        }

        System.Web.UI.Control c = this.ProcuraControle(id, null);
        Seta_ValorCrtl(c, valor);

        return true;
    }

    /// <summary>
    /// Writes text into a control according to its type; a null control is ignored.
    /// </summary>
    private void Seta_ValorCrtl(System.Web.UI.Control oCtr, string valor)
    {
        if (oCtr == null)
        {
            return;
        }

        // Type checks run in this order and the first match wins. A RadDatePicker receives
        // Convert.ToDateTime(valor), which parses with the current culture and throws a
        // FormatException on text it can't read as a date. Control types not listed are left
        // unchanged.
        if (oCtr is Telerik.Web.UI.RadMaskedTextBox)
        {
            (oCtr as Telerik.Web.UI.RadMaskedTextBox).Text = valor;
        }
        else if (oCtr is Telerik.Web.UI.RadTextBox)
        {
            (oCtr as Telerik.Web.UI.RadTextBox).Text = valor;
        }
        else if (oCtr is System.Web.UI.WebControls.TextBox)
        {
            (oCtr as System.Web.UI.WebControls.TextBox).Text = valor;
        }
        else if (oCtr is Telerik.Web.UI.RadDatePicker)
        {
            (oCtr as Telerik.Web.UI.RadDatePicker).SelectedDate = Convert.ToDateTime(valor);
        }
        else if (oCtr is System.Web.UI.WebControls.Label)
        {
            (oCtr as System.Web.UI.WebControls.Label).Text = valor;
        }
        else if (oCtr is Telerik.Web.UI.RadComboBox)
        {
            (oCtr as Telerik.Web.UI.RadComboBox).Attributes.Add("data-govalue", valor);

            // The value is placed in the data-govalue attribute before any selection attempt, so
            // it still reaches the rendered markup when the combo has no items yet. With items
            // present, the matching item is selected; a value not among them gives index -1 and
            // leaves the selection as it was.
            if ((oCtr as Telerik.Web.UI.RadComboBox).Items.Count > 0)
            {
                int index = (oCtr as Telerik.Web.UI.RadComboBox).FindItemIndexByValue(valor);
                if (index >= 0)
                {
                    (oCtr as Telerik.Web.UI.RadComboBox).SelectedIndex = index;
                }
            }
        }
    }


    /// <summary>
    /// Maps a logical field name to the profile property used by the current system code. The
    /// existing comments name each code's area. Both reading and saving depend on this mapping, so
    /// a field without a mapping for a code is not restored or stored under that code.
    /// </summary>
    private string PegaNomePropriedade(string Nome)
    {
        //conta faturamento
        if (BaseUtility.GetCodigoSistema() == 82)
        {
            if (Nome == "CodigoIni")
            {
                return "FOL_Empresa_Ini";
            }
            else if (Nome == "CodigoFin")
            {
                return "FOL_Empresa_Fin";
            }
            else if (Nome == "Mes")
            {
                return "FOL_Mes";
            }
            else if (Nome == "Ano")
            {
                return "FOL_Ano";
            }
            else if (Nome == "DataIni")
            {
                return "FOL_Per_Ini";
            }
            else if (Nome == "DataFin")
            {
                return "FOL_Per_Fin";
            }
            else if (Nome == "Codigo_Tabela")
            {
                return "FOL_Codigo_Tabela";
            }
        }
        //conta financeiro
        else if (BaseUtility.GetCodigoSistema() == 85)
        {
            if (Nome == "CodigoIni")
            {
                return "CND_Empresa_Ini";
            }
            else if (Nome == "CodigoFin")
            {
                return "CND_Empresa_Fin";
            }
            else if (Nome == "Mes")
            {
                return "CND_Mes";
            }
            else if (Nome == "Ano")
            {
                return "CND_Ano";
            }
            else if (Nome == "DataIni")
            {
                return "CND_Per_Ini";
            }
            else if (Nome == "DataFin")
            {
                return "CND_Per_Fin";
            }
        }
        //gerenciamento de usuario
        else if (BaseUtility.GetCodigoSistema() == 88 || BaseUtility.GetCodigoSistema() == 99)
        {
            // Codes 88 and 99 map the initial and final company codes to the one property
            // GER_Empresa.
            if (Nome == "CodigoIni")
            {
                return "GER_Empresa";
            }
            else if (Nome == "CodigoFin")
            {
                return "GER_Empresa";
            }
            else if (Nome == "Mes")
            {
                return "GER_Mes";
            }
            else if (Nome == "Ano")
            {
                return "GER_Ano";
            }
            else if (Nome == "DataIni")
            {
                return "GER_Per_Ini";
            }
            else if (Nome == "DataFin")
            {
                return "GER_Per_Fin";
            }
        }
        //nota fiscal de serviço
        else if (BaseUtility.GetCodigoSistema() == 89)
        {
            // Code 89 maps only the initial company code, so its other fields have no property.
            if (Nome == "CodigoIni")
            {
                return "NFS_Empresa";
            }
        }
        //contrato imobiliaria
        else if (BaseUtility.GetCodigoSistema() == 90)
        {
            // Code 90 maps no company codes or table code, only the contract, property, landlord,
            // month, year and period fields.
            if (Nome == "Codigo_Contrato")
            {
                return "IMV_Contrato";
            }
            else if (Nome == "Codigo_Imovel")
            {
                return "IMV_Imovel";
            }
            else if (Nome == "Codigo_Locador")
            {
                return "IMV_Locador";
            }
            else if (Nome == "Mes")
            {
                return "IMV_Mes";
            }
            else if (Nome == "Ano")
            {
                return "IMV_Ano";
            }
            else if (Nome == "DataIni")
            {
                return "IMV_Per_Ini";
            }
            else if (Nome == "DataFin")
            {
                return "IMV_Per_Fin";
            }
        }

        // Names without a mapping under the current code, and any code not listed above, yield an
        // empty string.
        return string.Empty;
    }


    /// <summary>
    /// For each configured field, finds the control named by its first ID and, when the current
    /// system code has a property for that field, writes the control's value there. The profile is
    /// then saved once at the end. The field blocks run in a fixed order, so a later block writing
    /// the same property replaces an earlier one.
    /// </summary>
    public void SalvarPreenchimentoPadrao()
    {
        System.Web.UI.Control c = null;

        //Faturamento, Financeiro, Gerenciamento de usuario, nota fiscal de serviço
        if (_glb_CodigoInicial != string.Empty)
        {
            if (_glb_CodigoInicial.Contains("|"))
            {
                // Only the first ID of a '|' list is read back, the same one pp_CodigoInicial
                // offers for focus.
                c = ProcuraControle(_glb_CodigoInicial.Split('|')[0], null);
            }
            else
            {
                c = ProcuraControle(_glb_CodigoInicial, null);
            }
        }
        // Code 90 has no property for the initial code, so nothing is written for it.
        if (BaseUtility.GetCodigoSistema() != 90)
        {
            SetaValorProfile(c, PegaNomePropriedade("CodigoIni"));
        }
        // c is cleared between blocks so that an unconfigured field leaves it null and
        // SetaValorProfile returns without re-saving the previous field's control.
        c = null;

        if (_glb_CodigoFinal != string.Empty)
        {
            if (_glb_CodigoFinal.Contains("|"))
            {
                c = ProcuraControle(_glb_CodigoFinal.Split('|')[0], null);
            }
            else
            {
                c = ProcuraControle(_glb_CodigoFinal, null);
            }
        }
        // Codes 88, 89 and 90 skip the final code. Under code 99 this block runs, so a found
        // final-code control is written to GER_Empresa after the initial code and its value is the
        // one kept.
        if (
            BaseUtility.GetCodigoSistema() != 88
            && BaseUtility.GetCodigoSistema() != 89
            && BaseUtility.GetCodigoSistema() != 90
            )
        {
            SetaValorProfile(c, PegaNomePropriedade("CodigoFin"));
        }

        //Faturamento, Financeiro, Gerenciamento de usuario, Imobiliaria
        c = null;
        if (_glb_DataInicial != string.Empty)
        {
            if (_glb_DataInicial.Contains("|"))
            {
                c = ProcuraControle(_glb_DataInicial.Split('|')[0], null);
            }
            else
            {
                c = ProcuraControle(_glb_DataInicial, null);
            }
        }
        // Code 89 has no period, month or year properties, so this block and the next two are
        // skipped for it.
        if (BaseUtility.GetCodigoSistema() != 89)
        {
            SetaValorProfile(c, PegaNomePropriedade("DataIni"));
        }

        //Faturamento, Financeiro, Gerenciamento de usuario, Imobiliaria
        c = null;
        if (_glb_DataFinal != string.Empty)
        {
            if (_glb_DataFinal.Contains("|"))
            {
                c = ProcuraControle(_glb_DataFinal.Split('|')[0], null);
            }
            else
            {
                c = ProcuraControle(_glb_DataFinal, null);
            }
        }
        if (BaseUtility.GetCodigoSistema() != 89)
        {
            SetaValorProfile(c, PegaNomePropriedade("DataFin"));
        }

        //Faturamento, Financeiro, Gerenciamento de usuario, Imobiliaria
        c = null;
        if (_glb_Mes != string.Empty)
        {
            if (_glb_Mes.Contains("|"))
            {
                c = ProcuraControle(_glb_Mes.Split('|')[0], null);
            }
            else
            {
                c = ProcuraControle(_glb_Mes, null);
            }           
        }
        if (BaseUtility.GetCodigoSistema() != 89)
        {
            SetaValorProfile(c, PegaNomePropriedade("Mes"));
        }

        //Faturamento, Financeiro, Gerenciamento de usuario, Imobiliaria
        c = null;
        if (_glb_Ano != string.Empty)
        {
            if (_glb_Ano.Contains("|"))
            {
                c = ProcuraControle(_glb_Ano.Split('|')[0], null);
            }
            else
            {
                c = ProcuraControle(_glb_Ano, null);
            }            
        }
        if (BaseUtility.GetCodigoSistema() != 89)
        {
            SetaValorProfile(c, PegaNomePropriedade("Ano"));
        }

        //Faturamento
        c = null;
        if (_glb_Codigo_Tabela != string.Empty)
        {
            if (_glb_Codigo_Tabela.Contains("|"))
            {
                c = ProcuraControle(_glb_Codigo_Tabela.Split('|')[0], null);
            }
            else
            {
                c = ProcuraControle(_glb_Codigo_Tabela, null);
            }
        }
        // Only code 82 maps the table code.
        if (BaseUtility.GetCodigoSistema() == 82)
        {
            SetaValorProfile(c, PegaNomePropriedade("Codigo_Tabela"));
        }

        //Imobiliaria
        c = null;
        if (_glb_Codigo_Contrato != string.Empty)
        {
            if (_glb_Codigo_Contrato.Contains("|"))
            {
                c = ProcuraControle(_glb_Codigo_Contrato.Split('|')[0], null);
            }
            else
            {
                c = ProcuraControle(_glb_Codigo_Contrato, null);
            }
        }
        // This block and the two after it apply only to code 90, the one code that maps contract,
        // property and landlord.
        if (BaseUtility.GetCodigoSistema() == 90)
        {
            SetaValorProfile(c, PegaNomePropriedade("Codigo_Contrato"));
        }

        //Imobiliaria
        c = null;
        if (_glb_Codigo_Imovel != string.Empty)
        {
            if (_glb_Codigo_Imovel.Contains("|"))
            {
                c = ProcuraControle(_glb_Codigo_Imovel.Split('|')[0], null);
            }
            else
            {
                c = ProcuraControle(_glb_Codigo_Imovel, null);
            }
        }
        if (BaseUtility.GetCodigoSistema() == 90)
        {
            SetaValorProfile(c, PegaNomePropriedade("Codigo_Imovel"));
        }

        //Imobiliaria
        c = null;
        if (_glb_Codigo_Locador != string.Empty)
        {
            if (_glb_Codigo_Locador.Contains("|"))
            {
                c = ProcuraControle(_glb_Codigo_Locador.Split('|')[0], null);
            }
            else
            {
                c = ProcuraControle(_glb_Codigo_Locador, null);
            }
        }
        if (BaseUtility.GetCodigoSistema() == 90)
        {
            SetaValorProfile(c, PegaNomePropriedade("Codigo_Locador"));
        }

        // Persists every SetPropertyValue made above in one call. Values set earlier are only held
        // in the profile object until this runs.
        HttpContext.Current.Profile.Save();
    }

    /// <summary>
    /// Writes a control's current value to the named profile property. A null control writes
    /// nothing. Types not listed, such as RadComboBox, also write nothing, so any previously stored
    /// value for that property stays.
    /// </summary>
    private void SetaValorProfile(System.Web.UI.Control oControl, string PropriedadeProfile)
    {
        if (oControl == null)
        {
            return;
        }

        // A selected date is stored with DateTime.ToString(), which uses the current culture's
        // format. Seta_ValorCrtl reads it back with Convert.ToDateTime under the current culture,
        // so the round trip holds while the culture stays the same.
        if (oControl is Telerik.Web.UI.RadDatePicker)
        {
            if ((oControl as Telerik.Web.UI.RadDatePicker).SelectedDate.HasValue)
            {
                HttpContext.Current.Profile.SetPropertyValue(PropriedadeProfile, (oControl as Telerik.Web.UI.RadDatePicker).SelectedDate.Value.ToString());
            }
            else
            {
                // A picker with no date stores an empty string, which Seta_ValorControle treats as
                // blank and does not apply when filling.
                HttpContext.Current.Profile.SetPropertyValue(PropriedadeProfile, string.Empty);
            }
        }
        else if (oControl is Telerik.Web.UI.RadMaskedTextBox)
        {
            // Text is trimmed before storing, matching the blank check that Seta_ValorControle
            // applies when filling.
            HttpContext.Current.Profile.SetPropertyValue(PropriedadeProfile, (oControl as Telerik.Web.UI.RadMaskedTextBox).Text.Trim());
        }
        else if (oControl is Telerik.Web.UI.RadTextBox)
        {
            HttpContext.Current.Profile.SetPropertyValue(PropriedadeProfile, (oControl as Telerik.Web.UI.RadTextBox).Text.Trim());
        }
        else if (oControl is System.Web.UI.WebControls.TextBox)
        {
            HttpContext.Current.Profile.SetPropertyValue(PropriedadeProfile, (oControl as System.Web.UI.WebControls.TextBox).Text.Trim());
        }
        else if (oControl is System.Web.UI.WebControls.Label)
        {
            HttpContext.Current.Profile.SetPropertyValue(PropriedadeProfile, (oControl as System.Web.UI.WebControls.Label).Text.Trim());
        }
    }



    #endregion
}
