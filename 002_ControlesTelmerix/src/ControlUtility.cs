using System;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

public static class ControlUtility
{
    /// <summary>
    /// Busca controle por id dentro do container pai com recursividade para buscar filhos
    /// </summary>
    public static TControl FindControl<TControl>(Control control, string id) where TControl : Control
    {
        // A null or blank id returns null without walking the tree. The search is depth-first, so
        // the first match in document order wins.
        if (!string.IsNullOrWhiteSpace(id))
        {
            foreach (Control c in control.Controls)
            {
                // A control whose ID matches but is not a TControl yields null here and stops the
                // search, even if a deeper control would fit.
                if (c.ID == id) return c as TControl;

                var result = FindControl<TControl>(c, id);
                if (result != null) return result;
            }
        }
        return null;
    }

    /// <summary>
    /// Busca controle por classe dentro do container pai com recursividade para buscar filhos
    /// </summary>
    public static TControl FindControlByCssClass<TControl>(WebControl control, string classe) where TControl : Control
    {
        if (!string.IsNullOrWhiteSpace(classe))
        {
            // Only direct children that are WebControls are examined; a LiteralControl or other
            // plain Control child is skipped.
            foreach (WebControl c in control.Controls.OfType<WebControl>())
            {
                // The match is a case-insensitive substring test, so "Req" also matches "ctgReq".
                // A null CssClass would throw.
                if (c.CssClass.ToLower().Contains(classe.ToLower())) return c as TControl;

                // The recursion goes through FindControlByCssClass, so every level is matched by
                // CSS class.
                var result = FindControlByCssClass<TControl>(c, classe);
                if (result != null) return result;
            }
        }
        return null;
    }

    /// <summary>
    /// Configura o objeto para "Obrigatório" padronizando StylesCssClass e EmptyMessage para componentes Telerik
    /// </summary>
    public static void Obrigatorio(WebControl c, bool Obrigatorio, bool SomenteStyles = false)
    {
        if (c != null)
        {
            string valor = string.Empty;
            string valicacao = c.CssClass;
            // Stripping both markers first keeps repeated calls from stacking duplicates. For
            // example, "a ctgReq" with Obrigatorio false becomes "a ctgEnabled".
            ClearCssCtg(ref valicacao);
            // After the strip these Contains checks are true only when a marker remains inside a
            // longer class name, so valor is normally " ctgEnabled" or " ctgEnabled ctgReq".
            if (!valicacao.Contains("ctgEnabled")) valor = valor + " ctgEnabled";
            if (Obrigatorio && !valicacao.Contains("ctgReq")) valor = valor + " ctgReq";
            valicacao = valicacao + valor;
            // With SomenteStyles true, CssClass is left untouched and only the Telerik state
            // styles below are synchronized.
            if (!SomenteStyles) c.CssClass = valicacao.Trim();

            // Telerik input controls render per-state styles, so each one gets the same markers.
            // Otherwise hover or focus would drop the required look.
            if (c is RadInputControl)
            {

                RadInputControl c1 = (RadInputControl)c;

                //Synchronize CSS styles
                string CCS = c1.HoveredStyle.CssClass;
                ClearCssCtg(ref CCS);
                // valor starts with a space, so an empty style class becomes " ctgEnabled" with a
                // leading space, which is harmless in a class list.
                CCS = CCS + valor;
                c1.HoveredStyle.CssClass = CCS;

                CCS = c1.InvalidStyle.CssClass;
                ClearCssCtg(ref CCS);
                CCS = CCS + valor;
                c1.InvalidStyle.CssClass = CCS;

                CCS = c1.EnabledStyle.CssClass;
                ClearCssCtg(ref CCS);
                CCS = CCS + valor;
                c1.EnabledStyle.CssClass = CCS;

                CCS = c1.FocusedStyle.CssClass;
                ClearCssCtg(ref CCS);
                CCS = CCS + valor;
                c1.FocusedStyle.CssClass = CCS;

                CCS = c1.EmptyMessageStyle.CssClass;
                ClearCssCtg(ref CCS);
                CCS = CCS + valor;
                c1.EmptyMessageStyle.CssClass = CCS;

                CCS = c1.ReadOnlyStyle.CssClass;
                ClearCssCtg(ref CCS);
                CCS = CCS + valor;
                c1.ReadOnlyStyle.CssClass = CCS;

                if (c is RadNumericTextBox)
                {
                    CCS = (c as RadNumericTextBox).NegativeStyle.CssClass;
                    ClearCssCtg(ref CCS);
                    CCS = CCS + valor;
                    (c as RadNumericTextBox).NegativeStyle.CssClass = CCS;
                }
            }
        }
    }

    /// <summary>
    /// Removes the marker substrings wherever they appear, including inside longer class names,
    /// then trims. A null or blank input is left as it is.
    /// </summary>
    private static void ClearCssCtg(ref String valor)
    {
        if (!string.IsNullOrWhiteSpace(valor))
        {
            valor = valor.Replace("ctgEnabled", "");
            valor = valor.Replace("ctgReq", "");
            valor = valor.Trim();
        }
    }
}
