using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace TalsaRia.Tests
{
    /// <summary>Drives the program's windows from the test thread while their own thread runs the message loop.</summary>
    internal static class TelaUi
    {
        /// <summary>The program is used in Brazil: its screens run in pt-BR (dates, amounts).</summary>
        public static readonly System.Globalization.CultureInfo PtBr = new System.Globalization.CultureInfo("pt-BR");

        public static T Espera<T>(Func<T> busca, int segundos = 30) where T : class
        {
            DateTime fim = DateTime.Now.AddSeconds(segundos);
            while (DateTime.Now < fim)
            {
                T achado = busca();
                if (achado != null) return achado;
                Thread.Sleep(100);
            }
            string abertas = string.Join(" | ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name
                + (f is Telerik.WinControls.RadMessageBoxForm ? ": " + ((Telerik.WinControls.RadMessageBoxForm)f).MessageText : "")));
            throw new TimeoutException("window did not appear; open: " + abertas);
        }

        public static T Form<T>(Func<T, bool> condicao = null) where T : Form
        {
            return Espera(() =>
            {
                try { return Application.OpenForms.Cast<Form>().OfType<T>().FirstOrDefault(f => f.Visible && (condicao == null || condicao(f))); }
                catch (InvalidOperationException) { return null; } // the windows' thread opened or closed one meanwhile: look again
            });
        }

        public static Control Controle(Form form, string nome)
        {
            return (Control)form.Invoke(new Func<Control>(() => form.Controls.Find(nome, true).Single()));
        }

        public static void Em(Control c, Action acao)
        {
            c.Invoke(acao);
        }

        /// <summary>A click whose handler may open a modal window: it is posted, not waited for.</summary>
        public static void Clica(Form form, string botao)
        {
            Button b = (Button)Controle(form, botao);
            form.BeginInvoke(new Action(b.PerformClick));
        }

        /// <summary>
        /// A click of the mouse's left button at a point of a control (its middle if none), as the window system gives it:
        /// the control takes the focus (the control left is validated), then mouse down, click, mouse up. Posted, not waited for.
        /// </summary>
        public static void Clique(Control c, Func<System.Drawing.Point> ponto = null)
        {
            c.BeginInvoke(new Action(() =>
            {
                System.Drawing.Point p = ponto != null ? ponto() : new System.Drawing.Point(c.Width / 2, c.Height / 2);
                foreach (int msg in new[] { 0x201, 0x202 }) // WM_LBUTTONDOWN, WM_LBUTTONUP
                {
                    object[] args = { Message.Create(c.Handle, msg, (IntPtr)(msg == 0x201 ? 1 : 0), (IntPtr)((p.Y << 16) | p.X)) };
                    typeof(Control).GetMethod("WndProc", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(c, args);
                }
            }));
        }

        /// <summary>A click on the middle of a cell of a grid.</summary>
        public static void CliqueNaCelula(DataGridView grade, int linha, string coluna)
        {
            Clique(grade, () =>
            {
                DataGridViewColumn c = grade.Columns[coluna];
                System.Drawing.Rectangle r = grade.GetCellDisplayRectangle(c.Index, linha, true);
                return new System.Drawing.Point(r.X + r.Width / 2, r.Y + r.Height / 2);
            });
        }

        /// <summary>Shows a screen on its own STA thread with its own message loop; returns it once shown.</summary>
        public static T Abre<T>(Func<T> cria) where T : Form
        {
            T form = null;
            Exception erro = null;
            ManualResetEvent pronto = new ManualResetEvent(false);
            Thread t = new Thread(() =>
            {
                try
                {
                    form = cria();
                    form.Shown += (s, e) => pronto.Set();
                    Application.Run(form);
                }
                catch (Exception ex) { erro = ex; pronto.Set(); }
            }) { IsBackground = true, CurrentCulture = PtBr, CurrentUICulture = PtBr };
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            if (!pronto.WaitOne(TimeSpan.FromSeconds(30))) throw new TimeoutException("screen did not open");
            if (erro != null) throw new Exception("screen failed to open", erro);
            return form;
        }

        /// <summary>Clicks an entry of the main window's menu.</summary>
        public static void Menu(Form principal, string item)
        {
            principal.Invoke(new Action(() =>
            {
                ToolStripItem i = principal.MainMenuStrip.Items.Cast<ToolStripItem>().OfType<ToolStripMenuItem>()
                    .SelectMany(m => m.DropDownItems.Cast<ToolStripItem>()).Single(x => x.Name == item);
                // The entry's drop-down is closed: the click goes to the entry itself.
                typeof(ToolStripItem).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(i, new object[] { EventArgs.Empty });
            }));
        }

        /// <summary>Reads a value on the screen's thread.</summary>
        public static R Le<R>(Control c, Func<R> leitura)
        {
            return (R)c.Invoke(leitura);
        }

        public static void Fecha(Form form)
        {
            if (!form.IsDisposed) form.Invoke(new Action(form.Close));
        }

        /// <summary>
        /// Answers every RadMessageBox and MessageBox the screens show while it runs (the answer chosen from its text) and
        /// keeps the texts shown; disposing it stops answering.
        /// </summary>
        public sealed class Respostas : IDisposable
        {
            private readonly Control tela;
            private System.Windows.Forms.Timer timer;
            public readonly System.Collections.Generic.List<string> Textos = new System.Collections.Generic.List<string>();

            /// <summary>The answers are given on the screen's own thread (a timer ticks in the modal loops too).</summary>
            public Respostas(Control tela, Func<string, DialogResult> resposta)
            {
                this.tela = tela;
                tela.Invoke(new Action(() =>
                {
                    timer = new System.Windows.Forms.Timer { Interval = 100 };
                    timer.Tick += (s, e) =>
                    {
                        foreach (Form m in Application.OpenForms.Cast<Form>().Where(f => f is Telerik.WinControls.RadMessageBoxForm || f.GetType().Name == "MessageBoxForm").ToArray())
                        {
                            if (!m.Visible || m.Tag != null) continue;
                            // The framework's MessageBox (Mono's MessageBoxForm) keeps its text in a private field.
                            Telerik.WinControls.RadMessageBoxForm rad = m as Telerik.WinControls.RadMessageBoxForm;
                            string texto = rad != null ? rad.MessageText
                                : (string)m.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(m);
                            m.Tag = "respondida";
                            lock (Textos) Textos.Add(texto);
                            m.DialogResult = resposta(texto);
                        }
                    };
                    timer.Start();
                }));
            }

            public void Dispose()
            {
                if (!tela.IsDisposed) tela.Invoke(new Action(() => timer.Dispose()));
            }
        }

        /// <summary>Raises the screen's Activated (where it loads its settings): Xvfb has no window manager to activate it.</summary>
        public static void Ativa(Form tela)
        {
            Em(tela, () => typeof(Form).GetMethod("OnActivated", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(tela, new object[] { EventArgs.Empty }));
        }

        /// <summary>Runs the program's entry point on its own STA thread.</summary>
        public static Thread Inicia(Action main)
        {
            Thread t = new Thread(() => main()) { IsBackground = true, CurrentCulture = PtBr, CurrentUICulture = PtBr };
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            return t;
        }
    }
}
