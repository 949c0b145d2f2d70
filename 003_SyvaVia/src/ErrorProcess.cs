/*
 * Reports failures to the user and to support. The MostrarErro overloads show a plain message box,
 * a confirm dialog for a GoExceptionOperacional with ShowConfirm set, or an Error.aspx window that
 * receives the page, title, message and stack as query values. RedirecionarErro sends the same
 * query through Server.Transfer instead. The EnviarErro methods build a plain-text mail from
 * MontarIdentificacao and MontarCorpoEmail and send it to a given or configured address list.
 * RecuperarPilha supplies the stack text to both paths, and long messages and stacks are cut to
 * 2047 characters before they go into a URL.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Mail;
using System.Configuration;

/// <summary>
/// Summary description for ErrorProcess
/// </summary>
public class ErrorProcess
{
    public ErrorProcess()
    {
    }

    /// <summary>
    /// Overload resolution picks this method only when the argument's static type is Object; an
    /// argument typed as Exception binds to the Exception overloads below. This overload passes sys
    /// as false.
    /// </summary>
    public void MostrarErro(System.Web.UI.Page page, Object erro)
    {
        MostrarErro(page, erro, false);
    }

    public void MostrarErro(System.Web.UI.Page page, Object erro, bool sys)
    {
        // A GoExceptionOperacional is shown to the user as a message and never as an error window
        // with a stack trace.
        if (erro is GoExceptionOperacional)
        {
            // The message is placed inside a single-quoted script string, so it is encoded for
            // script first.
            string mensagem = (erro as Exception).Message;
            // ShowConfirm turns the message into a yes/no dialog queued on the page's
            // RadAjaxManager, which requires the page to be a GoPageBase. The HTML question is
            // appended before encoding, and OnClientConfirmSql is passed as the dialog's client
            // callback.
            if ((erro as GoExceptionOperacional).ShowConfirm)
            {
                mensagem += "<br/><br/><b>Deseja continuar?</b>";
                ((Telerik.Web.UI.RadAjaxControl)(page as GoPageBase).oRadAjaxManager).ResponseScripts.Add("radconfirm('" + HttpUtility.JavaScriptStringEncode(mensagem) + "', OnClientConfirmSql, 450, 200, null, 'Atenção');");
            }
            else
                BaseUtility.MessageBox(page, mensagem, sys);
        }
        else
        {
            // Any other object is treated as an Exception and opened in the Error.aspx window.
            string mensagemStack = string.Empty;

            // The page label starts as the page title and gains the request path in parentheses
            // when that path can be read.
            string paginaAtual = page.Title;
            try
            {
                // Falls back to the current HTTP context's request when page is null.
                System.Web.HttpRequest p = page?.Request ?? System.Web.HttpContext.Current.Request;
                // Substring(2) drops the leading "~/", so "~/Cadastro/Cliente.aspx" becomes
                // "Cadastro/Cliente.aspx". Any failure here is swallowed, and the label is left as
                // the title alone.
                paginaAtual = paginaAtual + " (" + p.AppRelativeCurrentExecutionFilePath.Substring(2) + ")";
            }
            catch
            {

            }
            // Covers a page that has neither a title nor a readable path.
            if (String.IsNullOrWhiteSpace(paginaAtual))
                paginaAtual = "Não identificada";


            mensagemStack = RecuperarPilha(erro as Exception);
            if (!String.IsNullOrWhiteSpace(mensagemStack))
            {
                // A 3000-character stack keeps only its first 2047 characters, which keeps the
                // query string bounded.
                if (mensagemStack.Length > 2048)
                    mensagemStack = mensagemStack.Substring(0, 2047);
            }

            // Unlike the Exception overload, this uses the outer exception's message, not the one
            // from GetBaseException.
            String message = (erro as Exception).Message;
            if (!String.IsNullOrWhiteSpace(message))
            {
                if (message.Length > 2048)
                    message = message.Substring(0, 2047);
            }
            // Title, message and stack are URL-encoded, and sys is passed on to
            // BaseUtility.CriaWindow.
            BaseUtility.CriaWindow(page, "Erro", "~/Global/Error.aspx?pagina=" + paginaAtual + "&titulo=" + page.Server.UrlEncode(page.Title) + "&mensagem=" + page.Server.UrlEncode(message) + "&stack=" + page.Server.UrlEncode(mensagemStack), 280, 530, true, sys);
        }
    }

    /// <summary>
    /// The string overloads only show a message box: there is no stack, no error page and no mail.
    /// </summary>
    public void MostrarErro(System.Web.UI.Page page, String mensagem)
    {
        MostrarErro(page, mensagem, false);
    }

    public void MostrarErro(System.Web.UI.Page page, String mensagem, bool Sys)
    {
        BaseUtility.MessageBox(page, mensagem, Sys);
    }

    public void MostrarErro(System.Web.UI.Page page, Exception exception)
    {
        MostrarErro(page, exception, false);
    }

    /// <summary>
    /// The stack text is gathered from the whole exception chain first; the message shown then
    /// comes from the innermost exception returned by GetBaseException.
    /// </summary>
    public void MostrarErro(System.Web.UI.Page page, Exception exception, bool sys)
    {
        String mensagemStack = RecuperarPilha(exception);
        if (!String.IsNullOrWhiteSpace(mensagemStack))
        {
            if (mensagemStack.Length > 2048)
                mensagemStack = mensagemStack.Substring(0, 2047);
        }

        //MENSAGEM
        if (exception.GetBaseException() != null)
            exception = exception.GetBaseException();
        string msg = exception.Message;

        if (!String.IsNullOrWhiteSpace(msg))
        {
            if (msg.Length > 2048)
                msg = msg.Substring(0, 2047);
        }

        // If the request or its path cannot be read, the page label becomes a fixed fallback text
        // instead of failing.
        String pagina = String.Empty;
        try
        {
            pagina = page.Request.AppRelativeCurrentExecutionFilePath.ToString().Substring(2);
        }
        catch
        {
            pagina = "Página não identificada";
        }

        string url = "~/Global/Error.aspx?pagina=" + pagina + "&titulo=" + page.Server.UrlEncode(page.Title) + "&mensagem=" + page.Server.UrlEncode(msg) + "&stack=" + page.Server.UrlEncode(mensagemStack);
        BaseUtility.CriaWindow(page, "Erro", url, 280, 530, true, sys);
    }

    /// <summary>
    /// Builds the same query as MostrarErro, but Server.Transfer replaces the current page with
    /// Error.aspx on the server instead of opening a window, and processing of the current page
    /// stops there. The page path is read without a fallback, so a failure to read it propagates.
    /// </summary>
    public void RedirecionarErro(System.Web.UI.Page page, Exception exception)
    {
        String mensagemStack = RecuperarPilha(exception);
        if (!String.IsNullOrWhiteSpace(mensagemStack))
        {
            if (mensagemStack.Length > 2048)
                mensagemStack = mensagemStack.Substring(0, 2047);
        }

        //MENSAGEM
        if (exception.GetBaseException() != null)
            exception = exception.GetBaseException();
        string msg = exception.Message;

        if (!String.IsNullOrWhiteSpace(msg))
        {
            if (msg.Length > 2048)
                msg = msg.Substring(0, 2047);
        }

        string pagina = page.Request.AppRelativeCurrentExecutionFilePath.ToString().Substring(2);
        string url = "~/Global/Error.aspx?pagina=" + pagina + "&titulo=" + page.Server.UrlEncode(page.Title) + "&mensagem=" + page.Server.UrlEncode(msg) + "&stack=" + page.Server.UrlEncode(mensagemStack);
        page.Server.Transfer(url);
    }

    /// <summary>
    /// Delegates to the next overload with no page.
    /// </summary>
    public void EnviarErro(string username, string errorMessage, string titulo, string nomePagina, string email = null)
    {
        EnviarErro(username, errorMessage, titulo, nomePagina, null, email);
    }

    /// <summary>
    /// Subject and body are built before the recipients are known. When no address is given and the
    /// EmailSuporte setting is empty, the method returns without sending, and the using block
    /// disposes the message.
    /// </summary>
    public void EnviarErro(string username, string errorMessage, string titulo, string nomePagina, System.Web.UI.Page page, string email = null)
    {
        String assunto = MontarIdentificacao();
        String corpo = MontarCorpoEmail(titulo, nomePagina, errorMessage, username);
        MailMessage mail = new MailMessage()
        {
            Subject = assunto,
            IsBodyHtml = false,
            Body = corpo
        };
        using (mail)
        {
            // An explicit email argument overrides the configured support address.
            String emailDestino = email ?? ConfigurationManager.AppSettings["EmailSuporte"];
            if (String.IsNullOrWhiteSpace(emailDestino))
                return;

            foreach (String destino in emailDestino.Split(new char[] { ',', '\u0001' }))
                mail.To.Add(destino.Trim());

            // Delivery goes through SmtpClientEx's default-account send, unlike EnviarErroSAAS.
            var client = new SmtpClientEx();
            client.Enviar_Com_ContaPadrao(mail);
        }
    }

    /// <summary>
    /// The mailed message is the innermost exception's message, then a blank line, then the stack
    /// text. It is labelled with the system name as title and "SAAS" as page, and goes to the
    /// EmailSuporteSAAS setting unless email is given.
    /// </summary>
    public void EnviarErroSAAS(System.Exception exception, string email = null)
    {
        String mensagemStack = RecuperarPilha(exception);
        if (exception.GetBaseException() != null)
            exception = exception.GetBaseException();

        string errorMessage = exception.Message;

        if (!String.IsNullOrEmpty(mensagemStack))
            errorMessage += "\r\n\r\n" + mensagemStack;

        String assunto = MontarIdentificacao();
        String corpo = MontarCorpoEmail(BaseUtility.GetNomeSistema(), "SAAS", errorMessage, null);

        MailMessage mail = new MailMessage()
        {
            Subject = assunto,
            IsBodyHtml = false,
            Body = corpo
        };
        using (mail)
        {

            String emailDestino = email ?? ConfigurationManager.AppSettings["EmailSuporteSAAS"];
            if (String.IsNullOrWhiteSpace(emailDestino))
                return;

            foreach (String destino in emailDestino.Split(new char[] { ',', '\u0001' }))
                mail.To.Add(destino.Trim());

            // The parameterless SmtpClient takes its host and credentials from the application's
            // mail configuration.
            var client = new SmtpClient();
            client.Send(mail);
        }
    }

    /// <summary>
    /// Each piece is read inside its own try, so a subject is always produced and unreadable parts
    /// keep their defaults. For example, system code 7, client 12 and license 3 outside the cloud
    /// give the bracket [0007:12:3] with no "(SAAS) " marker.
    /// </summary>
    private String MontarIdentificacao()
    {
        //TITULO
        //Ahreas Erro (SAAS) - [0001:0001:0001]

        bool aplicacaoNuvem = false;
        try
        {
            aplicacaoNuvem = BaseUtility.AplicacaoNuvem();
        }
        catch
        {
        }

        string codigoSistema = "Não identificado";
        try
        {
            codigoSistema = BaseUtility.GetCodigoSistema().ToString().PadLeft(4, '0');
        }
        catch
        {

        }
        int codigoCliente = 0;
        try
        {

            codigoCliente = DadosLicenca.Cliente;
        }
        catch
        {

        }
        int codLic = 0;
        try
        {
            codLic = DadosLicenca.LicencaAplicacao;
        }
        catch
        {

        }

        return string.Format("Ahreas Erro {0}- [{1}:{2}:{3}]", aplicacaoNuvem ? "(SAAS) " : string.Empty, codigoSistema, codigoCliente, codLic);
    }

    /// <summary>
    /// The body holds a heading, the function title with its page, the message, and then the error
    /// data lines.
    /// </summary>
    private String MontarCorpoEmail(String titulo, String pagina, String mensagem, String usuario)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        // With no username supplied, the logged-in membership user is looked up; if there is no
        // user or the lookup fails, the fallback text is kept.
        if (String.IsNullOrWhiteSpace(usuario))
        {
            usuario = "Não identificado";
            try
            {
                var user = System.Web.Security.Membership.GetUser();
                if (user != null)
                    usuario = user.UserName;
            }
            catch
            {
            }
        }

        sb.AppendLine("Erro");
        sb.AppendLine("");
        sb.AppendLine("A função " + titulo + " (" + pagina + ") apresentou o seguinte erro:");
        sb.AppendLine(mensagem);
        sb.AppendLine("");
        sb.AppendLine("Dados do Erro:");

        bool aplicacaoNuvem = false;
        try
        {
            aplicacaoNuvem = BaseUtility.AplicacaoNuvem();
        }
        catch
        {
        }
        // The environment and license lines are written only for cloud deployments.
        if (aplicacaoNuvem)
        {
            string ambiente = "Não identificado";
            try
            {
                ambiente = ConfigurationManager.AppSettings["CodigoAmbiente"];
            }
            catch
            {

            }
            sb.AppendLine("Ambiente: " + ambiente);
            string licenca = "Não identificada";
            try
            {
                licenca = SaasUtility.LicencaSelecionada().ToString();
            }
            catch
            {

            }
            sb.AppendLine("Licença: " + licenca);
        }


        // Client 12 prints as "0012". If reading Cliente fails, the line shows 0000 with the
        // fallback name.
        int codigoCliente = 0;
        string nomeCliente = "Não identificado";
        try
        {
            codigoCliente = DadosLicenca.Cliente;
            nomeCliente = DadosLicenca.LicenciadoPara;
        }
        catch
        {

        }
        sb.AppendLine("Cliente: " + codigoCliente.ToString().PadLeft(4, '0') + " - " + nomeCliente);
        sb.AppendLine("Usuário: " + usuario);
        // Uses the server's local time.
        sb.AppendLine("Data: " + DateTime.Now.ToString("dd/MM/yyyy 'às' HH:mm:ss"));

        sb.AppendLine("");
        return sb.ToString();
    }

    /// <summary>
    /// Walks down InnerException recursively and returns the innermost non-null text. For A
    /// wrapping B wrapping C, C's text wins; if it is null, the ?? falls back to B's and then to
    /// A's. Compile errors contribute their HTML error message instead of a stack trace, and the Go
    /// exception types contribute their custom trace through their StackTrace override.
    /// </summary>
    public String RecuperarPilha(Exception ex)
    {
        String completeExceptionMessage = String.Empty;

        if (ex is System.Web.HttpCompileException)
            completeExceptionMessage = (ex as System.Web.HttpCompileException).GetHtmlErrorMessage();
        else
            completeExceptionMessage = ex.StackTrace;

        if (ex.InnerException != null)
            completeExceptionMessage = RecuperarPilha(ex.InnerException) ?? completeExceptionMessage;

        return completeExceptionMessage;
    }
}
