/*
 * Checks the command-line arguments and, if they fit one of two layouts, fills the shared
 * SyraNor.Parametros settings and opens frmStimul. The validation only clears the static Iniciar
 * flag instead of returning. Main checks that flag before reading any argument by index. Any
 * exception is shown in an error dialog.
 */
using System;
using System.Windows.Forms;


namespace GoRelatorio
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                // The report library's license is set before any of its components are created.
                Stimulsoft.Base.StiLicense.Key = "YOUR_STIMULSOFT_LICENSE_KEY";

                if (args.Length > 0)
                {
                    // The first argument must be exactly "SIGADMComplementos", followed by a mode
                    // argument.
                    if (args[0] != "SIGADMComplementos" || args.Length < 2)
                    {
                        FecharAplicacao();
                    }
                    else if (args[1] == "0" && args.Length < 10)
                    {
                        FecharAplicacao();
                    }
                    else if (args[1] == "1" && args.Length < 14)
                    {
                        FecharAplicacao();
                    }

                    // The checks above do not return, so this guard keeps the switch from indexing
                    // past the end of args.
                    if (!Iniciar)
                        return;

                    string[] array = null;

                    switch (args[1])
                    {
                        case "0":
                            // With mode "0", arguments 1–6 go to the form. Arguments 7–9 become
                            // the password, application name and client identifier.
                            array = new string[] { args[1], args[2], args[3], args[4], args[5], args[6] };
                            SyraNor.Parametros.Path_AdministracaoWeb = args[3];
                            SyraNor.Parametros.Usuario = args[4];
                            // An empty password argument falls back to the GORELATORIO_SENHA
                            // environment variable.
                            SyraNor.Parametros.Senha = args[7] != "" ? args[7] : Environment.GetEnvironmentVariable("GORELATORIO_SENHA");
                            SyraNor.Parametros.ApplicationName = args[8];
                            SyraNor.Parametros.IdentifCliente = args[9];
                            break;

                        case "1":
                            // With 14 arguments, indices 1–10 go to the form, and indices 11–13
                            // fill the same three settings as in mode "0".
                            array = new string[] { args[1], args[2], args[3], args[4], args[5], args[6], args[7], args[8], args[9], args[10] };
                            SyraNor.Parametros.Path_AdministracaoWeb = args[3];
                            SyraNor.Parametros.Usuario = args[4];
                            SyraNor.Parametros.Senha = args[11] != "" ? args[11] : Environment.GetEnvironmentVariable("GORELATORIO_SENHA");
                            SyraNor.Parametros.ApplicationName = args[12];
                            SyraNor.Parametros.IdentifCliente = args[13];
                            break;
                    }

                    if (Iniciar)
                    {
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);       
                        Application.Run(new frmStimul(array));   
                    }
                }
                else
                {
                    FecharAplicacao();
                }

            }
            catch (Exception ex)
            {
                // Exceptions thrown while the form runs also end up in this dialog.
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The flag starts true, and only FecharAplicacao sets it to false.
        /// </summary>
        static bool Iniciar = true;
        private static void FecharAplicacao()
        {
            Iniciar = false;
        }
    }
}
