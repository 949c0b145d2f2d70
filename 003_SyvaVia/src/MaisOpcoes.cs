using System;
using System.Collections.Generic;
using System.Data;

using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Web.UI.HtmlControls;

using GoStorage;

/// <summary>
/// Classe para controle do botão de mais opções, que armazena os parâmetros digitados pelo usuário em cada página
/// </summary>
public class MaisOpcoes
{
    #region Variáveis

    // DataTable com os valores retornados do SELECT
    public DataTable _Dt;

    // Lista de nomes de controles que terão os valores guardados
    private List<string> _NomeControle;

    // Lista de valores de controles que terão os valores guardados
    private List<string> _ValorControle;

    // Lista de nomes de controle que terão que ser desprezados na recuperação de valores
    public List<string> _NaoLerControles;

    // Indica o tipo de operação a ser executad no método ProcuraObjeto
    /* Operação
     *  0: Seta os valores nos controles
     *  1: Recupera o valor dos controles 
     *  2: Recupera o nome dos controles */
    public int _Operacao;

    // Instancia da classe de parâmetros de sistema
    ParamSistema _Param;

    // Usuário que gravou as opções
    private string _Usuario = string.Empty;

    // Nome da classe que guarda as informações
    private string _NomeClasse = string.Empty;
    #endregion

    /// <summary>
    /// Construtor default
    /// </summary>
    /// <param name="NomeClasse">Nome da classe</param>
    public MaisOpcoes(string NomeClasse)
    {
        _Param = null;
        _Usuario = string.Empty;
        _NaoLerControles = null;
        _NomeClasse = NomeClasse;
    }
    
    /// <summary>
    /// Construtor com não leitura de objetos
    /// </summary>
    /// <param name="NomeClasse">Nome da classe</param>
    /// <param name="NaoLerControles">Lista de controles que será desconsiderado da gravação</param>
    public MaisOpcoes(string NomeClasse, List<string> NaoLerControles)
	{
        _Param = null;
	    _Usuario = string.Empty;
        _NaoLerControles = NaoLerControles;
        _NomeClasse = NomeClasse;
    }
    
    /// <summary>
    /// Método para recuperação dos valores da base de dados e path dos controles
    /// </summary>
    /// <param name="Panel">Panel que contém os controles</param>
    public void RecuperaOpcoes(Control Panel)
    {
        try
        {
            // Control names are read first because they decide which keys are fetched; with no
            // keys stored there is nothing to restore and the controls keep their values.
            LeControles(Panel);

            ListaParametro();

            if (_Dt == null || _Dt.Rows.Count == 0) { return; }

            // _Operacao is shared state that ProcuraObjeto reads, so it has to be set just before
            // each walk.
            _Operacao = 0;
            ProcuraObjeto(Panel);
        }
        catch (GoException err)
        {
            throw new GoException(err.Message.ToString());
        }
        catch (GoExceptionOperacional errOp)
        {
            throw new GoExceptionOperacional(errOp.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
    }

    /// <summary>
    /// Método para Gravar o parâmetro
    /// </summary>
    /// <param name="Panel">Panel que contém os controles</param>
    public void GravaOpcoes(Control Panel)
    {
        // The lists are new on every save, so values read in an earlier call never get written
        // twice.
        _NomeControle = new List<string>();
        _ValorControle = new List<string>();

        try
        {
            _Operacao = 1; 

            ProcuraObjeto(Panel);

            GravarParametro();
        }
        catch (GoException err)
        {
            throw new GoException(err.Message.ToString());
        }
        catch (GoExceptionOperacional errOp)
        {
            throw new GoExceptionOperacional(errOp.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
    }

    /// <summary>
    /// Método para Excluir as opções
    /// </summary>
    /// <param name="Panel">Panel que contém os controles</param>
    public void ExcluirOpcoes(Control Panel)
    {
        try
        {
            LeControles(Panel);

            ExcluirParametros();
        }
        catch (GoException err)
        {
            throw new GoException(err.Message.ToString());
        }
        catch (GoExceptionOperacional errOp)
        {
            throw new GoExceptionOperacional(errOp.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }

    }

    #region Métodos privados

    /// <summary>
    /// Método para leitura dos nomes de controles
    /// </summary>
    /// <param name="Panel">Panel que contém os controles</param>
    private void LeControles(Control Panel)
    {
        _NomeControle = new List<string>();
        _Operacao = 2;
        ProcuraObjeto(Panel);
    }

    /// <summary>
    /// Método para análise do controle, verificando se é container ou não
    /// </summary>
    /// <param name="Panel">Controle a ser analisado</param>
    private void ProcuraObjeto(Control Panel)
    {
        // Verifica se a página possui alguma lista negra para gravação
        if (_NaoLerControles != null && _NaoLerControles.Contains(Panel.ID)) { return; }

        // Verifica todos os controles pertencentes ao Panel
        foreach (Control ctr in Panel.Controls)
        {
            if (_NaoLerControles != null && _NaoLerControles.Contains(ctr.ID)) { continue; }
            // Verifica se controle é container ou não. Caso seja, procura o container no controle passado, caso contrário, segue a operação
            if (VerificaObjeto(ctr))
            {
                //Determna o tipo de operação que deve ser executado
                if (_Operacao == 0)
                {
                    // A supported control is handled here and its children are not searched; only
                    // controls of other types are walked into.
                    SetaValor(ctr); 
                }
                else if (_Operacao == 1)
                {
                    RecuperaValor(ctr);
                }
                else
                {
                    // Operation 2 only collects IDs; the key list for reading or deleting is built
                    // from these names.
                    _NomeControle.Add(ctr.ID);
                }
            }
            else
            {
                ProcuraObjeto(ctr);
            }
        }
    }

    /// <summary>
    /// Método que analisa se o controle é um container ou não
    /// </summary>
    /// <param name="Obj">Controle a ser analisado</param>
    /// <returns>Se é object válido ou não</returns>
    private bool VerificaObjeto(Control Obj)
    {
        // Only these types count as leaf inputs; every other control, panels included, is treated
        // as a container.
        if (Obj is ControlesTelmerix.RadLabelGo || Obj is ControlesTelmerix.RadCheckboxGo || Obj is ControlesTelmerix.RadComboBoxGo || 
            Obj is ControlesTelmerix.RadDatePickerGo || Obj is ControlesTelmerix.RadGridGo ||  Obj is ControlesTelmerix.RadMaskedTextBoxGo || 
            Obj is ControlesTelmerix.RadNumericTextBoxGo ||  Obj is ControlesTelmerix.RadTextBoxGo || Obj is RadioButtonList 
            || Obj is TextBox || Obj is CheckBox || Obj is DropDownList)
            
            return true;

        return false;
    }

    /// <summary>
    /// Método que seta o valor nos controles originais
    /// </summary>
    /// <param name="Obj">Controle a ser analisado</param>
    private void SetaValor(Control Obj)
    {
        // The checks run in this order because the Telmerix types are tested before the standard
        // CheckBox, TextBox and DropDownList they may derive from, so each type gets its own
        // handling.
        if (Obj is ControlesTelmerix.RadLabelGo)
        {
            ControlesTelmerix.RadLabelGo lbl = (ControlesTelmerix.RadLabelGo)Obj;
            lbl.Text = ProcuraChave(lbl.ID);
        }
        else if (Obj is ControlesTelmerix.RadCheckboxGo)
        {
            ControlesTelmerix.RadCheckboxGo rad = (ControlesTelmerix.RadCheckboxGo)Obj;
            string svalor = ProcuraChave(rad.ID);

            // An empty stored value means no value was saved; it unchecks the box instead of
            // failing in Convert.ToBoolean.
            if (svalor != string.Empty)
            {
                rad.Checked = Convert.ToBoolean(svalor);
            }
            else
            {
                rad.Checked = false;
            }
        }
        else if (Obj is CheckBox)
        {
            CheckBox chk = (CheckBox)Obj;
            string svalor = ProcuraChave(chk.ID);

            if (svalor != string.Empty)
            {
                chk.Checked = Convert.ToBoolean(svalor);
            }
            else
            {
                chk.Checked = false;
            }
        }
        else if (Obj is ControlesTelmerix.RadComboBoxGo)
        {
            ControlesTelmerix.RadComboBoxGo cb = (ControlesTelmerix.RadComboBoxGo)Obj;
            cb.SelectedValue = ProcuraChave(cb.ID);
        }
        else if (Obj is DropDownList)
        {
            DropDownList cb = (DropDownList)Obj;
            string svalor = ProcuraChave(cb.ID);
            if (cb.Items.Count == 0 || cb.Items.FindByValue(svalor) != null)
            {
                cb.SelectedValue = svalor;
            }
        }
        else if (Obj is ControlesTelmerix.RadDatePickerGo)
        {
            ControlesTelmerix.RadDatePickerGo dt = (ControlesTelmerix.RadDatePickerGo)Obj;
            string svalor = ProcuraChave(dt.ID);

            // A date picker with no stored value keeps its current date.
            if (svalor != string.Empty)
            {
                dt.SelectedDate = Convert.ToDateTime(svalor);
            }
        }
        else if (Obj is ControlesTelmerix.RadMaskedTextBoxGo)
        {
            ControlesTelmerix.RadMaskedTextBoxGo msk = (ControlesTelmerix.RadMaskedTextBoxGo)Obj;
            msk.Text = ProcuraChave(msk.ID);
        }
        else if (Obj is ControlesTelmerix.RadNumericTextBoxGo)
        {
            ControlesTelmerix.RadNumericTextBoxGo msk = (ControlesTelmerix.RadNumericTextBoxGo)Obj;
            string svalor = ProcuraChave(msk.ID);

            // An empty value clears the number, since an empty string cannot be converted to
            // double.
            if (svalor != string.Empty)
            {
                msk.Value = Convert.ToDouble(svalor);
            }
            else
            {
                msk.Value = null;
            }
        }
        else if (Obj is ControlesTelmerix.RadTextBoxGo)
        {
            ControlesTelmerix.RadTextBoxGo txt = (ControlesTelmerix.RadTextBoxGo)Obj;
            txt.Text = ProcuraChave(txt.ID);
        }
        else if (Obj is TextBox) 
        {
            TextBox txt = (TextBox)Obj;
            txt.Text = ProcuraChave(txt.ID);
        }
        else if (Obj is RadioButtonList)
        {
            RadioButtonList lstRbt = (RadioButtonList)Obj;
            string svalor = ProcuraChave(lstRbt.ID);

            if (svalor != string.Empty)
            {
                // The radio list stores the selected index, not the value; an index of -1 from a
                // list with nothing selected is stored as "-1".
                lstRbt.SelectedIndex = Convert.ToInt32(svalor);
            }
        }
    }
    
    /// <summary>
    /// Método que recupera o valor do controle original
    /// </summary>
    /// <param name="Obj">Controle a ser analisado</param>
    private void RecuperaValor(Control Obj)
    {
        if (Obj is ControlesTelmerix.RadLabelGo)
        {
            ControlesTelmerix.RadLabelGo lbl = (ControlesTelmerix.RadLabelGo)Obj;
            GravarParametroLista(lbl.ID, lbl.Text);
        }
        else if (Obj is ControlesTelmerix.RadCheckboxGo)
        {
            ControlesTelmerix.RadCheckboxGo rad = (ControlesTelmerix.RadCheckboxGo)Obj;
            GravarParametroLista(rad.ID, rad.Checked);
        }
        else if (Obj is CheckBox)
        {
            CheckBox chk = (CheckBox)Obj;
            GravarParametroLista(chk.ID, chk.Checked);
        }
        else if (Obj is ControlesTelmerix.RadComboBoxGo)
        {
            ControlesTelmerix.RadComboBoxGo cb = (ControlesTelmerix.RadComboBoxGo)Obj;
            GravarParametroLista(cb.ID, cb.SelectedValue);
        }
        else if (Obj is DropDownList)
        {
            DropDownList cb = (DropDownList)Obj;
            GravarParametroLista(cb.ID, cb.SelectedValue);
        }
        else if (Obj is ControlesTelmerix.RadDatePickerGo)
        {
            ControlesTelmerix.RadDatePickerGo dt = (ControlesTelmerix.RadDatePickerGo)Obj;
            GravarParametroLista(dt.ID, dt.SelectedDate);

        }
        else if (Obj is ControlesTelmerix.RadMaskedTextBoxGo)
        {
            ControlesTelmerix.RadMaskedTextBoxGo msk = (ControlesTelmerix.RadMaskedTextBoxGo)Obj;
            GravarParametroLista(msk.ID, msk.Text);

        }
        else if (Obj is ControlesTelmerix.RadNumericTextBoxGo)
        {
            ControlesTelmerix.RadNumericTextBoxGo msk = (ControlesTelmerix.RadNumericTextBoxGo)Obj;
            GravarParametroLista(msk.ID, msk.Value);
        }
        else if (Obj is ControlesTelmerix.RadTextBoxGo)
        {
            ControlesTelmerix.RadTextBoxGo txt = (ControlesTelmerix.RadTextBoxGo)Obj;
            GravarParametroLista(txt.ID, txt.Text);
        }
        else if (Obj is TextBox)
        {
            TextBox txt = (TextBox)Obj;
            GravarParametroLista(txt.ID, txt.Text);
        }
        else if (Obj is RadioButtonList)
        {
            RadioButtonList lstRbt = (RadioButtonList)Obj;
            GravarParametroLista(lstRbt.ID, lstRbt.SelectedIndex);
        }
    }

    /// <summary>
    /// Método que guarda os valores dos controles nas listas correspondentes
    /// </summary>
    /// <param name="id">id do objeto</param>
    /// <param name="valor">Valor do objeto</param>
    private void GravarParametroLista(string id, object valor)
    {
        // Null values are stored as an empty string, which SetaValor reads as "nothing saved".
        if (valor == null)
            valor = string.Empty;
        _NomeControle.Add(id);
        _ValorControle.Add(valor.ToString());
    }

    /// <summary>
    /// Método que grava os parâmetros
    /// </summary>
    private void GravarParametro()
    {
        // The store and user name are created on first use and then kept for the life of this
        // object.
        if (_Param == null)
        {
             _Param = new ParamSistema();
            _Usuario = Membership.GetUser().UserName;
        }

        try
        {
            for (int i = 0; i < _NomeControle.Count; i++)
            {
                // Every value is written one at a time; a failure part way through leaves the
                // earlier keys saved.
                _Param.GravaParametros("U", 0, _Usuario + "|" + _NomeClasse + "|" + _NomeControle[i].ToString(),
                      _ValorControle[i].ToString(), null);
            }
        }
        catch (GoException err)
        {
            throw new GoException(err.Message.ToString());
        }
        catch (GoExceptionOperacional errOp)
        {
            throw new GoExceptionOperacional(errOp.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
    }

    /// <summary>
    /// Método que lista os parâmetros de sistema
    /// </summary>
    private void ListaParametro()
    {
        string schaves = string.Empty;
        _Dt = new DataTable();

        if (_Param == null)
        {
            _Param = new ParamSistema();
            _Usuario = Membership.GetUser().UserName;
        }

        try
        {
            foreach (string nome in _NomeControle)
            {
                // Quotes are doubled because the keys are joined into a quoted, comma-separated
                // list, e.g. 'ana|Pag|txtNome','ana|Pag|cbTipo'.
                string chave = (_Usuario + "|" + _NomeClasse + "|" + nome).Replace("'", "''");

                if (schaves == string.Empty)
                {
                    schaves = "'" + chave + "'";
                }
                else
                {
                    schaves = schaves + ",'" + chave + "'";
                }
            }

            _Dt = _Param.ListaValoresParametros(0, schaves);
        }
        catch (GoException err)
        {
            throw new GoException(err.Message.ToString());
        }
        catch (GoExceptionOperacional errOp)
        {
            throw new GoExceptionOperacional(errOp.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
    }

    /// <summary>
    /// Método que exclui o valor do parâmetro
    /// </summary>
    private void ExcluirParametros()
    {
        if (_Param == null)
        {
            _Param = new ParamSistema();
            _Usuario = Membership.GetUser().UserName;
        }

        try
        {
            foreach (string nome in _NomeControle)
            {
                _Param.GravaParametros("D", 0, _Usuario + "|" + _NomeClasse + "|" + nome, "", null);
            }
        }
        catch (GoException err)
        {
            throw new GoException(err.Message.ToString());
        }
        catch (GoExceptionOperacional errOp)
        {
            throw new GoExceptionOperacional(errOp.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
    }

    /// <summary>
    /// Método que busca o valor do objeto no DataTable
    /// </summary>
    /// <param name="id">Id do objeto</param>
    /// <returns></returns>
    private string ProcuraChave(string id)
    {
        string chave = _Usuario + "|" + _NomeClasse + "|" + id;
        // Verifica se existe valor para o objeto buscando a chave
        DataRow[] dr = null;
        if (_Dt != null && _Dt.Rows.Count > 0)
        {
            // Filter text is quoted, so any apostrophe in the key is doubled to keep the
            // expression valid.
            dr = _Dt.Select("chave = '" + chave.Replace("'", "''") + "'");
            if (dr.Length > 0)
            {
                return dr[0]["valor"].ToString();
            }
        }
        
        return string.Empty;
    }

    #endregion

    /// <summary>
    /// Método para liberação da memória
    /// </summary>
    public void LiberaMemoria()
    {
        if (_Dt != null) { _Dt.Dispose(); }
        _NaoLerControles = null;
        _NomeControle = null;
        _ValorControle = null;
    }

    /// <summary>
    /// Método para gravar o valor do painel mais opções
    /// </summary>
    /// <param name="situcao">Situação do painel</param>
    public void GravaMaisOpcoesPanel(int situcao)
    {
        if (_Param == null)
        {
            _Param = new ParamSistema();
            _Usuario = Membership.GetUser().UserName;
        }

        try
        {
            // The open state of the options panel uses the reserved control name "maisopcoes", so
            // no control should use that ID.
            _Param.GravaParametros("U", 0, _Usuario + "|" + _NomeClasse + "|maisopcoes", situcao.ToString(), null);
        }
        catch (GoException err)
        {
            throw new GoException(err.Message.ToString());
        }
        catch (GoExceptionOperacional errOp)
        {
            throw new GoExceptionOperacional(errOp.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
    }

    /// <summary>
    /// Método para leitura do valor do painel mais opções
    /// </summary>
    /// <returns></returns>
    public int LeMaisOpcoesPanel()
    {
        _Dt = new DataTable();

        if (_Param == null)
        {
            _Param = new ParamSistema();
            _Usuario = Membership.GetUser().UserName;
        }

        try
        {
            _Dt = _Param.ListaValoresParametros(0, "'" + (_Usuario + "|" + _NomeClasse + "|maisopcoes").Replace("'", "''") + "'");

            if (_Dt != null && _Dt.Rows.Count > 0)
            {
                // Takes the second column of the first row as the stored value; when nothing is
                // found the panel reads as state 0.
                return Convert.ToInt32(_Dt.Rows[0][1]);
            }
            else
            {
                return 0;
            }
        }
        catch (GoException err)
        {
            throw new GoException(err.Message.ToString());
        }
        catch (GoExceptionOperacional errOp)
        {
            throw new GoExceptionOperacional(errOp.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
        finally
        {
            // The table is disposed even on success, so _Dt must not be read after this call.
            if (_Dt != null) { _Dt.Dispose(); }
        }
    }
}
