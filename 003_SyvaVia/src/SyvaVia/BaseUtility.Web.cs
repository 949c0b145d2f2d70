/*
 * Builds browser-side feedback for a Web Forms page (alerts, error display and pop-up windows) and
 * finds controls in the page tree. The MessageBox overloads all end in the four-argument form.
 * That form and CriaWindow first search the whole page with FindControl<T> for a Telerik manager
 * control, then choose how to deliver the script or window. With RadAjaxManager, alerts go into
 * its response scripts. Otherwise they are registered as startup scripts. Windows are added to
 * RadWindowManager when present, else to the form or page.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Telerik.Web.UI;

namespace SyvaVia
{
    /// <summary>Utilitários de página: mensagens, janelas, erros e busca de controles.</summary>
    public static partial class BaseUtility
    {
        #region Mensagens e janelas

        public static void MessageBox(Page page, string mensagem)
        {
            // This overload uses the "Aviso" title and sys false.
            MessageBox(page, mensagem, "Aviso", false);
        }

        /// <summary>sys: mensagem do sistema (erro) em vez de aviso da biblioteca.</summary>
        public static void MessageBox(Page page, string mensagem, bool sys)
        {
            MessageBox(page, mensagem, sys ? "Erro" : "Aviso", sys);
        }

        /// <summary>Mostra a mensagem (HTML) num alerta da janela do navegador ao carregar a página.</summary>
        public static void MessageBox(Page page, string mensagem, string titulo, bool sys)
        {
            // JavaScriptStringEncode with true adds the surrounding quotes, so message and title
            // become JS string literals and quotes in them cannot break the script. radalert
            // receives a fixed 400 by 150 size.
            string script = "radalert(" + HttpUtility.JavaScriptStringEncode(mensagem ?? string.Empty, true) + ", 400, 150, " + HttpUtility.JavaScriptStringEncode(titulo ?? string.Empty, true) + ");";
            // This is a recursive search of the whole page, so the manager is found even inside
            // master pages or containers.
            RadAjaxManager ajax = FindControl<RadAjaxManager>(page, true);
            // With an AJAX manager the script travels in the response scripts, so it also runs
            // after a partial postback. Otherwise a new GUID key per call lets several messages in
            // one request all register, and plain alert() is used if radalert is not loaded.
            if (ajax != null)
                ajax.ResponseScripts.Add(script);
            else
                ScriptManager.RegisterStartupScript(page, typeof(Page), "MessageBox" + Guid.NewGuid().ToString("N"),
                    "if (typeof radalert === 'function') { " + script + " } else { alert(" + HttpUtility.JavaScriptStringEncode(mensagem ?? string.Empty, true) + "); }", true);
        }

        /// <summary>Mostra o erro na janela de erro (Error.aspx) da página.</summary>
        public static void MostraErro(object erro, Page page, bool sys)
        {
            // A non-exception value is wrapped using its string text. A null value becomes an
            // exception with an empty message.
            Exception ex = erro as Exception ?? new Exception(Convert.ToString(erro));
            new ErrorProcess().MostrarErro(page, ex, sys);
        }

        public static void CriaWindow(Page page, string titulo, string url, int altura, int largura, bool modal, bool sys)
        {
            // This overload passes no close handler and a null name, so the window gets a
            // generated ID.
            CriaWindow(page, titulo, url, altura, largura, modal, null, sys, null);
        }

        /// <summary>
        /// Abre uma janela (RadWindow) com a URL na carga da página, pelo RadWindowManager da página.
        /// onClientClose: função JS chamada ao fechar; nome: ID da janela (gerado quando vazio).
        /// </summary>
        public static void CriaWindow(Page page, string titulo, string url, int altura, int largura, bool modal, string onClientClose, bool sys, string nome)
        {
            RadWindowManager gerenciador = FindControl<RadWindowManager>(page, true);
            var janela = new RadWindow
            {
                ID = string.IsNullOrWhiteSpace(nome) ? "wnd" + Guid.NewGuid().ToString("N") : nome,
                Title = titulo,
                NavigateUrl = url,
                Height = altura,
                Width = largura,
                Modal = modal,
                VisibleOnPageLoad = true,
                OnClientClose = onClientClose,
                DestroyOnClose = true
            };
            // The window goes to the first available target in this order: the manager, then the
            // form, then the page itself.
            if (gerenciador != null)
                gerenciador.Windows.Add(janela);
            else if (page.Form != null)
                page.Form.Controls.Add(janela);
            else
                page.Controls.Add(janela);
        }

        #endregion

        #region Busca de controles

        /// <summary>
        /// This is a depth-first, pre-order search that returns the first match. A control of type
        /// T is returned before any of its descendants. With recursivo false, only direct children
        /// of raiz are checked.
        /// </summary>
        public static T FindControl<T>(Control raiz, bool recursivo) where T : Control
        {
            if (raiz == null)
                return null;
            foreach (Control c in raiz.Controls)
            {
                if (c is T achado)
                    return achado;
                if (recursivo)
                {
                    T filho = FindControl<T>(c, true);
                    if (filho != null)
                        return filho;
                }
            }
            return null;
        }

        public static T FindControl<T>(Control raiz, string id, bool recursivo) where T : Control
        {
            if (raiz == null || string.IsNullOrEmpty(id))
                return null;
            foreach (Control c in raiz.Controls)
            {
                // Both the ID and the type must match. A control with the right ID but another
                // type is skipped, and its children are still searched.
                if (c.ID == id && c is T achado)
                    return achado;
                if (recursivo)
                {
                    T filho = FindControl<T>(c, id, true);
                    if (filho != null)
                        return filho;
                }
            }
            return null;
        }

        /// <summary>
        /// Always recursive, collecting matches in pre-order. Matches nested inside other matches
        /// are included too, e.g. a panel inside a panel yields both.
        /// </summary>
        public static List<T> FindControls<T>(Control raiz) where T : Control
        {
            var lista = new List<T>();
            if (raiz == null)
                return lista;
            foreach (Control c in raiz.Controls)
            {
                if (c is T achado)
                    lista.Add(achado);
                lista.AddRange(FindControls<T>(c));
            }
            return lista;
        }

        #endregion
    }
}
