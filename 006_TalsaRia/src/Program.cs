/*
 * Starts the Windows Forms application by registering two app-domain handlers, applying visual
 * styles, a Telerik theme and grid and message localization providers, enabling TLS 1.2, and then
 * running the login form. Both handlers show a message box only when the "debug" setting is "1".
 * An exception thrown on this thread during setup or from the message loop is caught and its
 * message shown.
 */
using System;
using System.Windows.Forms;
using TalsaRia.Properties;
using SyraNor;
using Telerik.WinControls;
using Telerik.WinControls.Localization;
using Telerik.WinControls.Themes;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Localization;
using GoRadGridLocalizationProvider = SyraNor.GoRadGridLocalizationProvider;
using GoRadMessageLocalizationProvider = SyraNor.GoRadMessageLocalizationProvider;

namespace TalsaRia
{
	static class Program
	{
		/// <summary>
		/// Ponto de entrada principal para o aplicativo.
		/// </summary>
		[STAThread]
		static void Main()
		{
			try
			{
				// Registered before any setup so that assembly loads failing during startup
				// already reach the handler.
				AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

				AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

				Application.EnableVisualStyles();
				// Must run before any window is created.
				Application.SetCompatibleTextRenderingDefault(false);

				new Office2010SilverTheme().DeserializeTheme();
				ThemeResolutionService.ApplicationThemeName = "Office2010Silver";

				LocalizationProvider<RadMessageLocalizationProvider>.CurrentProvider = new GoRadMessageLocalizationProvider();
				LocalizationProvider<RadGridLocalizationProvider>.CurrentProvider = new GoRadGridLocalizationProvider();

				// OR-ing adds TLS 1.2 while keeping the protocols already enabled.
				System.Net.ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls12;

                // Blocks until the login form closes.
                Application.Run(new frmLogin());
			}
			catch (Exception erro)
			{
				MessageBox.Show(erro.Message);
			}
			
		}

		private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			if (Settings.Default["debug"].ToString() == "1")
			{
				MessageBox.Show(string.Format("Program encountered an unhandled Exception: {0}", e.ExceptionObject));
			}
		}

		private static System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			if (Settings.Default["debug"].ToString() == "1")
			{
				MessageBox.Show(string.Format("Assembly cannot be located!: {0}", args.Name));
			}

			// Returning null reports the assembly as unresolved, so the load that triggered this
			// still fails.
			return null;
		}
	}
}
