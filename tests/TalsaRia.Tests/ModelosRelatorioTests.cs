/*
 * Collects every embedded report template and checks that each one prints rows from its first data
 * source. Modelos finds ObteRa.dll by walking up from the test folder and takes its .mrt
 * resources, then adds TalsaRia's byte resources that contain a StiSerializer document. For each
 * template, the report is loaded through dynamic calls to Stimulsoft. For every data source it
 * builds a table whose columns are the fields the page texts reference, adds two rows of marker
 * values and renders the report. The test fails with the names of the templates whose first table
 * has no columns or whose markers are missing from the output.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace TalsaRia.Tests
{
    /// <summary>
    /// Every report template that 004 ObteRa and 006 TalsaRia embed lays out the rows of its main data source (the
    /// one its process fills first): two rows registered for each data source appear in the rendered text.
    /// </summary>
    public class ModelosRelatorioTests
    {
        /// <summary>The templates (.mrt) embedded in ObteRa (its build output) and in TalsaRia's resources, by name.</summary>
        private static IEnumerable<KeyValuePair<string, byte[]>> Modelos()
        {
            string obtera = null;
            // The search climbs parent folders until the DLL is found. If it is never found,
            // obtera stays null and LoadFrom throws.
            for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null && obtera == null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "004_ObteRa", "bin", "Debug", "ObteRa.dll")))
                    obtera = Path.Combine(d.FullName, "004_ObteRa", "bin", "Debug", "ObteRa.dll");
            Assembly assembly = Assembly.LoadFrom(obtera);
            foreach (string nome in assembly.GetManifestResourceNames().Where(n => n.EndsWith(".mrt")))
                using (Stream s = assembly.GetManifestResourceStream(nome))
                using (var ms = new MemoryStream())
                {
                    // Each resource stream is copied to memory so its bytes can be returned after
                    // the stream is disposed.
                    s.CopyTo(ms);
                    yield return new KeyValuePair<string, byte[]>(nome, ms.ToArray());
                }
            // The invariant culture's set is read; the two true arguments let it be created if
            // needed and fall back to parent cultures.
            ResourceSet recursos = new ResourceManager("TalsaRia.Properties.Resources", typeof(MDIPrincipal).Assembly).GetResourceSet(CultureInfo.InvariantCulture, true, true);
            foreach (DictionaryEntry e in recursos)
                if (e.Value is byte[] bytes && Encoding.UTF8.GetString(bytes).Contains("<StiSerializer"))
                    yield return new KeyValuePair<string, byte[]>("TalsaRia." + e.Key, bytes);
        }

        [Fact]
        public void Cada_modelo_imprime_as_linhas_da_sua_fonte_de_dados()
        {
            var modelos = Modelos().ToList();
            // These two names confirm that both sources contributed templates.
            Assert.Contains(modelos, m => m.Key == "ObteRa.Properties.Resource_Stimul.TaloesCheques.mrt");
            Assert.Contains(modelos, m => m.Key == "TalsaRia.FichasPagamentosImv");
            var semLinhas = new List<string>();
            foreach (KeyValuePair<string, byte[]> modelo in modelos)
            {
                // The stand-in's report (Stimulsoft), as TalsaRia loads it.
                dynamic relatorio = Activator.CreateInstance(Type.GetType("Stimulsoft.Report.StiReport, Stimulsoft", true));
                relatorio.Load(modelo.Value);
                string textos = string.Join("\n", (List<string>)relatorio.PageTexts);
                var dados = new DataSet();
                foreach (dynamic fonte in relatorio.Dictionary.DataSources.Items)
                {
                    DataTable tabela = dados.Tables.Add((string)fonte.Name);
                    // For a table named Condominios, the text "{Condominios.nome}" adds the column
                    // "nome"; Distinct adds each field once.
                    foreach (string coluna in Regex.Matches(textos, @"\{" + Regex.Escape(tabela.TableName) + @"\.(\w+)\}").Cast<Match>().Select(m => m.Groups[1].Value).Distinct())
                        tabela.Columns.Add(coluna);
                    for (int linha = 1; linha <= 2; linha++)
                        tabela.Rows.Add(tabela.Columns.Cast<DataColumn>().Select(c => (object)(tabela.TableName + "." + c.ColumnName + "#" + linha)).ToArray());
                }
                relatorio.RegData(dados, false);
                relatorio.Render(false);
                string impresso = string.Join("\n", (List<string>)relatorio.RenderedLines);

                // The first table belongs to the first data source in the dictionary, the one
                // treated as the template's main source.
                DataTable principal = dados.Tables[0];
                // A template with no referenced fields in its first source is flagged too, since
                // it cannot show any rows.
                if (principal.Columns.Count == 0 || principal.Rows.Cast<DataRow>().SelectMany(r => r.ItemArray).Any(v => !impresso.Contains((string)v)))
                    semLinhas.Add(modelo.Key);
            }
            Assert.Empty(semLinhas);
        }
    }
}
