/*
 * Builds the JavaScript that creates and renders an ApexCharts chart in a browser page from a
 * server-side Options object. ScriptarGrafico is the main path. It fills in every chart setting
 * the caller left null (width, animation, height handler, locale, empty-data text, grid, fill,
 * palette, toolbar, axis label formatters), then joins GerarScript, an optional caller script and
 * RenderScript into one block. GerarScript serializes Options to JSON with Newtonsoft.Json and
 * opens an immediately invoked function that holds it in a variable named opt plus the chart id.
 * RenderScript closes that same function, so the two must be emitted in that order and in the same
 * script. The static palette properties feed the Cores selection, and ListarDadosSerie turns one
 * DataTable column into a list of strings.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Apex
{
    /// <summary>
    /// Holds one chart's Options plus flags that change how ScriptarGrafico fills in defaults;
    /// ScriptarGrafico changes an instance in place.
    /// </summary>
    public class Charts
    {

        /// <summary>
        /// Nine-entry set used by PaletaCores.Padrao, PadraoFull and Random. The getter builds a
        /// new array on every read, so a chart that receives it can change its colors without
        /// affecting other charts. The Full and Random cases copy exactly 9 entries from this set
        /// and from its Light and Dark variants, so all three must keep at least nine.
        /// </summary>
        public static HexColor?[] CoresPadrao
        {
            get
            {
                return new HexColor?[]  { 
                                        new HexColor("#228ae6"),
                                        new HexColor("#41c057"),
                                        new HexColor("#ffd11a"),
                                        new HexColor("#fd8f35"),
                                        new HexColor("#ed1212"),
                                        new HexColor("#ea6291"),
                                        new HexColor("#be4adb"),
                                        new HexColor("#8D5B4C"),
                                        new HexColor("#868e96") 
                                    };
            }
        }

        /// <summary>
        /// Light counterpart used by PadraoLight and copied to indices 18–26 of the PadraoFull and
        /// Random arrays; it must stay at least nine entries long for those copies.
        /// </summary>
        public static HexColor?[] CoresPadraoLight
        {
            get
            {
                return new HexColor?[]  { 
                                        new HexColor("#83c9fb"),
                                        new HexColor("#7ee78e"),
                                        new HexColor("#ffe680"),
                                        new HexColor("#ffc380"),
                                        new HexColor("#ff9999"),
                                        new HexColor("#faa2c1"),
                                        new HexColor("#e599f7"),
                                        new HexColor("#c7bfb8"),
                                        new HexColor("#ced4da") 
                                    };
            }
        }

        /// <summary>
        /// Dark counterpart used by PadraoDark; PadraoFull and Random put these first, at indices
        /// 0–8.
        /// </summary>
        public static HexColor?[] CoresPadraoDark
        {
            get
            {
                return new HexColor?[]  { 
                                        new HexColor("#1862ab"),
                                        new HexColor("#2b8a3d"),
                                        new HexColor("#e6b800"),
                                        new HexColor("#fc7303"),
                                        new HexColor("#d22d2d"),
                                        new HexColor("#d92665"),
                                        new HexColor("#862e9c"),
                                        new HexColor("#734b3f"),
                                        new HexColor("#505a62") 
                                    };
            }
        }

        /// <summary>
        /// Seven-entry set for PaletaCores.Material and for the middle block (indices 7–13) of
        /// MaterialFull; like the other sets, it is rebuilt on each read.
        /// </summary>
        public static HexColor?[] CoresMaterial
        {
            get
            {
                return new HexColor?[]  { 
                                        new HexColor("#0F8A14"),
                                        new HexColor("#0A6396"),
                                        new HexColor("#D93C0B"),
                                        new HexColor("#FFDC0B"),
                                        new HexColor("#6E267B"),
                                        new HexColor("#616161"),
                                        new HexColor("#B76603")
                                    };

            }
        }

        /// <summary>
        /// Light Material set, copied to indices 14–20 of MaterialFull, so it must keep at least
        /// seven entries.
        /// </summary>
        public static HexColor?[] CoresMaterialLight
        {
            get
            {
                return new HexColor?[]  { 
                                        new HexColor("#14B81B"),
                                        new HexColor("#0D83C6"),
                                        new HexColor("#F45523"),
                                        new HexColor("#FFE33E"),
                                        new HexColor("#9132A2"),
                                        new HexColor("#7A7A7A"),
                                        new HexColor("#E98204")
                                    };
            }
        }

        /// <summary>
        /// Dark Material set, placed first (indices 0–6) in MaterialFull.
        /// </summary>
        public static HexColor?[] CoresMaterialDark
        {
            get
            {
                return new HexColor?[]  { 
                                        new HexColor("#0A5C0D"),
                                        new HexColor("#074366"),
                                        new HexColor("#A82F09"),
                                        new HexColor("#D7B800"),
                                        new HexColor("#4B1A54"),
                                        new HexColor("#474747"),
                                        new HexColor("#5A2A27")
                                    };
            }
        }

        /// <summary>
        /// Seven-entry set for PaletaCores.Apex and for indices 7–13 of ApexFull.
        /// </summary>
        public static HexColor?[] CoresApex
        {
            get
            {
                return new HexColor?[]  { 
                                        new HexColor("#2983FF"),
                                        new HexColor("#1B998B"),
                                        new HexColor("#fad038"),
                                        new HexColor("#FA4443"),
                                        new HexColor("#775DD0"),
                                        new HexColor("#8D5B4C"),
                                        new HexColor("#ff8533") 
                                    };
            }
        }

        /// <summary>
        /// Light Apex set, copied to indices 14–20 of ApexFull.
        /// </summary>
        public static HexColor?[] CoresApexLight
        {
            get
            {
                return new HexColor?[]  { 
                                        new HexColor("#03A9F4"),
                                        new HexColor("#5fb962"),
                                        new HexColor("#fbde6a"),
                                        new HexColor("#FD6A6A"),
                                        new HexColor("#cf33ff"),
                                        new HexColor("#A5978B"),
                                        new HexColor("#f98753") 
                                    };
            }
        }

        /// <summary>
        /// Dark Apex set, placed at indices 0–6 of ApexFull.
        /// </summary>
        public static HexColor?[] CoresApexDark
        {
            get
            {
                return new HexColor?[]  { 
                                        new HexColor("#3F51B5"),
                                        new HexColor("#298988"),
                                        new HexColor("#FEB019"),
                                        new HexColor("#D7263D"),
                                        new HexColor("#662E9B"),
                                        new HexColor("#5C4742"),
                                        new HexColor("#f86520") 
                                    };
            }
        }

        /// <summary>
        /// Serialized as the chart's JSON configuration. GerarScript and RenderScript read Chart.Id
        /// from it, so Options and Options.Chart must be set before either runs.
        /// </summary>
        public Options Options { get; set; }
        /// <summary>
        /// When true, ScriptarGrafico leaves Chart.Events.BeforeMount untouched instead of wrapping
        /// it with the card-height calculation.
        /// </summary>
        public bool NaoApurarAltura { get; set; }
        /// <summary>
        /// When true, ScriptarGrafico sets Animations.Enabled to false, even on an Animations
        /// object the caller supplied.
        /// </summary>
        public bool DesabilitarAnimacao { get; set; }
        public bool EsconderEixoX { get; set; }
        /// <summary>
        /// When true, ScriptarGrafico adds a label formatter to the first Y axis, and to the X axis
        /// if that axis has none yet.
        /// </summary>
        public bool EsconderEixoY { get; set; }

        /// <summary>
        /// Palette that ScriptarGrafico applies only while Options.Colors is still null; a null
        /// value adds no colors to the output.
        /// </summary>
        public PaletaCores? Cores { get; set; }

        /// <summary>
        /// Options must be assigned before GerarScript, RenderScript or ScriptarGrafico is used.
        /// </summary>
        public Charts()
        {

        }

        /// <summary>
        /// Options is kept by reference, so the defaults ScriptarGrafico fills in show up on the
        /// caller's own Options object.
        /// </summary>
        public Charts(Options options)
        {
            this.Options = options;
        }

        /// <summary>
        /// Validates Options and returns the opening half of the chart script: "(function() {", a
        /// line break and "let opt&lt;Id&gt; = &lt;JSON&gt;". For Chart.Id " vendas " this gives
        /// "let optvendas = {...}". The function is not closed here; RenderScript appends the
        /// closing "})();".
        /// </summary>
        public string GerarScript()
        {
            string RetornoOpcoes = string.Empty;

            try
            {
                if (this.Options == null)
                {
                    throw new Exception("Opções não informadas");
                }

                // Chart.Id becomes part of the JavaScript variable names, so it must not be blank;
                // a null Options.Chart makes this line throw a NullReferenceException.
                if (string.IsNullOrWhiteSpace(this.Options.Chart.Id))
                {
                    throw new Exception("Id do gráfico não informado");
                }

                // A chart needs at least one non-empty series array or a NoData object.
                // ScriptarGrafico fills in NoData before calling here, so on that path this check
                // never fails; it can fail only when GerarScript is called directly.
                if ((this.Options.SeriesInt == null || this.Options.SeriesInt.Length == 0) &&
                   (this.Options.SeriesDouble == null || this.Options.SeriesDouble.Length == 0) &&
                   (this.Options.SeriesString == null || this.Options.SeriesString.Length == 0) &&
                   (this.Options.SeriesData == null || this.Options.SeriesData.Length == 0) && this.Options.NoData == null)
                {
                    throw new Exception("Dados do gráfico não informados");
                }

                // Enums are written as camel-case strings (FillType.Solid becomes "solid") and
                // null properties are left out, so only values that were set reach the chart
                // configuration.
                JsonSerializerSettings _Settings = new JsonSerializerSettings
                {
                    Converters = new List<JsonConverter> 
                    {
                        new StringEnumConverter { CamelCaseText = true },
                        new HexColorConverter(),
                        new PercentualConverter(),
                        new DoubleOrStringConverter(),
                        new DoubleZeroUmConverter(),
                        new RawStringConverter(),

                    },
                    NullValueHandling = NullValueHandling.Ignore
                };

                string RetornoFormatado = JsonConvert.SerializeObject(this.Options, Formatting.Indented, _Settings);

                // The brace check wraps the output in braces whenever it does not already start
                // with "{" and end with "}", so the right-hand side of the assignment is an object
                // literal.
                RetornoOpcoes += "(function() { \r\n" + "let opt" + this.Options.Chart.Id.Trim() + " = " + ((RetornoFormatado.StartsWith("{") && RetornoFormatado.EndsWith("}")) ? RetornoFormatado : "{" + RetornoFormatado + "}");

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return RetornoOpcoes;
        }

        /// <summary>
        /// Uses the chart's own Id both as the DOM element id and as the variable suffix.
        /// </summary>
        public string RenderScript()
        {
            return RenderScript(this.Options.Chart.Id);
        }

        /// <summary>
        /// Returns the closing half of the script that GerarScript starts. It creates
        /// chart&lt;clientID&gt; from the element with id clientID and opt&lt;Chart.Id&gt;, calls
        /// render() on it, then closes the function with "})();". With clientID "vendas" the output
        /// is "let chartvendas = new ApexCharts(document.querySelector('#vendas'), optvendas)" plus
        /// the render line. clientID is trimmed in variable names but used as given in the
        /// selector. The options variable always comes from Options.Chart.Id, so passing a
        /// different clientID renders the same options into another element.
        /// </summary>
        public string RenderScript(string clientID)
        {
            string ObjOpcoes = string.Empty;

            try
            {

                ObjOpcoes = "let chart" + clientID.Trim() + " = new ApexCharts(document.querySelector('#" + clientID + "'), opt" + this.Options.Chart.Id.Trim() + ")\r\n" +
                            "if (chart" + clientID.Trim() + " != undefined && chart" + clientID.Trim() + " != null) chart" + clientID.Trim() + ".render()})();";

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ObjOpcoes;
        }

        /// <summary>
        /// Same as the three-argument overload, with no row filter.
        /// </summary>
        public List<string> ListarDadosSerie(DataTable oDt, string coluna)
        {
            return ListarDadosSerie(oDt, coluna, null);
        }

        /// <summary>
        /// Collects the non-null values of one column as strings, optionally limited to the rows
        /// that match condicao, a DataTable.Select filter expression. A null or empty table, a
        /// missing column, or a filter that matches no rows all give an empty list. DBNull cells
        /// are skipped, so the list can be shorter than the row count. Example: cells 10, DBNull, 7
        /// give ["10", "7"]; numbers are formatted by ToString under the current culture.
        /// </summary>
        public List<string> ListarDadosSerie(DataTable oDt, string coluna, string condicao)
        {
            List<string> l_dados_retorno = new List<string>();

            try
            {

                if (oDt != null && oDt.Rows.Count > 0 && oDt.Columns.Contains(coluna))
                {
                    // The filter is run here to test for matches and again below to copy them. The
                    // test comes first because CopyToDataTable throws when given no rows.
                    if (string.IsNullOrWhiteSpace(condicao) || oDt.Select(condicao).Count() > 0)
                    {
                        DataTable oDtQry = (string.IsNullOrWhiteSpace(condicao)) ? oDt : oDt.Select(condicao).CopyToDataTable();

                        if (oDtQry != null && oDtQry.Rows.Count > 0)
                        {
                            for (int i = 0; i < oDtQry.Rows.Count; i++)
                            {
                                if (!(oDtQry.Rows[i][coluna] is System.DBNull))
                                {
                                    l_dados_retorno.Add(oDtQry.Rows[i][coluna].ToString());
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return l_dados_retorno;
        }

        /// <summary>
        /// Prepares a Charts object and returns its full script: a line break, GerarScript's
        /// output, preRenderScript if one is given, and RenderScript's output, each on its own
        /// line. preRenderScript lands inside the same function, after opt&lt;Id&gt; is declared
        /// and before the chart is created, so it can read or change that variable. Only
        /// GraficosTipos.ApexChart produces output; any other type returns an empty string. Options
        /// are changed in place, and each default is written only where the value is null, except
        /// where the flag properties say otherwise.
        /// </summary>
        public string ScriptarGrafico(GraficosTipos tipo, object objChart, string preRenderScript = null)
        {
            string RetornoScript = string.Empty;

            try
            {
                if (tipo == GraficosTipos.ApexChart)
                {
                    // Any objChart that is not a Charts instance makes this cast throw an
                    // InvalidCastException.
                    Charts objConteudo = (Charts)objChart;

                    if (string.IsNullOrWhiteSpace(objConteudo.Options.Chart.Id))
                    {
                        throw new Exception("Identificador do gráfico não informado");
                    }

                    if (objConteudo.Options == null)
                    {
                        throw new Exception("Opções do gráfico não informadas");
                    }

                    if (objConteudo.Options.Chart == null)
                    {
                        throw new Exception("Dados do gráfico não informados");
                    }

                    // Runs when animation must be switched off or when no Animations object
                    // exists. A newly created Animations object gets Speed 250 unless animations
                    // are disabled. A caller-supplied object keeps its settings, except that
                    // DesabilitarAnimacao forces Enabled to false.
                    if (objConteudo.DesabilitarAnimacao || objConteudo.Options.Chart.Animations == null)
                    {
                        if (objConteudo.Options.Chart.Animations == null)
                            objConteudo.Options.Chart.Animations = new ChartAnimations();

                        if (objConteudo.DesabilitarAnimacao)
                            objConteudo.Options.Chart.Animations.Enabled = false;
                        else
                            objConteudo.Options.Chart.Animations.Speed = 250;
                    }

                    // With no explicit width, the chart is given 100% of its container's width.
                    if (objConteudo.Options.Chart.Width == null)
                        objConteudo.Options.Chart.Width = "100%";

                    // The handler below is rebuilt from the current BeforeMount on every call, so
                    // running ScriptarGrafico twice on the same object nests the earlier wrapper
                    // inside the new one.
                    if (!objConteudo.NaoApurarAltura)
                    {
                        if (objConteudo.Options.Chart.Events == null)
                            objConteudo.Options.Chart.Events = new ChartEvents();

                        // Any BeforeMount handler already present is called first from inside this
                        // one. At mount time it returns early if a height other
                        // than 'auto' was given. Otherwise it takes the .dash-card-container
                        // height, subtracts the title, the sibling elements not marked
                        // chart-ignore, and the footer, and uses 88% of what is left. Example:
                        // container 400, title 40, footer 60 gives 300 * 88 / 100 = 264. Outside a
                        // card the height stays 'auto'.
                        objConteudo.Options.Chart.Events.BeforeMount = "\r\nfunction (cc, opt) {\r\n" +
                                                                (string.IsNullOrWhiteSpace(objConteudo.Options.Chart.Events.BeforeMount?.Value) ? "" : "(" + objConteudo.Options.Chart.Events.BeforeMount?.Value + ")(cc, opt);\r\n") +
                                                                "if (opt.config.chart.height !== null && opt.config.chart.height !== undefined && opt.config.chart.height !== 'auto') return;\r\n" +
                                                                "opt.config.chart.height = 'auto';\r\n" +
                                                                "let altura = 0;\r\n" +
                                                                "let elem = document.querySelector('#' + cc.el.id);\r\n" +
                                                                "if (elem) {\r\n" +
                                                                "let bd = elem.closest('.dash-card-corpo');\r\n" +
                                                                "if (bd && bd.closest('.dash-card-container')) {\r\n" +
                                                                "let cont = bd.closest('.dash-card-container');\r\n" +
                                                                "altura = cont.clientHeight;\r\n" +
                                                                "if (cont.querySelector('.dash-card-titulo')) {\r\n" +
                                                                "altura -= cont.querySelector('.dash-card-titulo').offsetHeight;\r\n" +
                                                                "}\r\n" +
                                                                "if (bd.children.length > 0) {\r\n" +
                                                                "let ct = bd.children;\r\n" +
                                                                "for (let i = 0; i < ct.length; i++) {\r\n" +
                                                                "if (!ct[i].classList.contains('chart-ignore') && ct[i] !== elem) {\r\n" +
                                                                "altura -= ct[i].offsetHeight;\r\n" +
                                                                "}\r\n" +
                                                                "}\r\n" +
                                                                "}\r\n" +
                                                                "if (cont.querySelector('.dash-card-rodape')) {\r\n" +
                                                                "altura -= cont.querySelector('.dash-card-rodape').offsetHeight;\r\n" +
                                                                "}\r\n" +
                                                                "}\r\n" +
                                                                "if (altura > 0 && !isNaN(altura)) {\r\n" +
                                                                "opt.config.chart.height = ((altura * 88) / 100);\r\n" +
                                                                "}\r\n" +
                                                                "}\r\n" +
                                                                    "}";
                    }

                    // Applies only when no locales are set. It adds a single pt-br locale with
                    // Portuguese month and day names, and makes pt-br the default unless
                    // DefaultLocale already holds a value.
                    if (objConteudo.Options.Chart.Locales == null)
                    {
                        if (string.IsNullOrWhiteSpace(objConteudo.Options.Chart.DefaultLocale))
                            objConteudo.Options.Chart.DefaultLocale = "pt-br";

                        objConteudo.Options.Chart.Locales = new ChartLocales[1];
                        objConteudo.Options.Chart.Locales[0] = new ChartLocales();

                        objConteudo.Options.Chart.Locales[0].Name = "pt-br";
                        objConteudo.Options.Chart.Locales[0].Options = new ChartLocalesOptions();
                        objConteudo.Options.Chart.Locales[0].Options.Months = new string[] { "Janeiro", "Fevereiro", "Março", "Abril", "Maio", "Junho", "Julho", "Agosto", "Setembro", "Outubro", "Novembro", "Dezembro" };
                        objConteudo.Options.Chart.Locales[0].Options.ShortMonths = new string[] { "Jan", "Fev", "Mar", "Abr", "Mai", "Jun", "Jul", "Ago", "Set", "Out", "Nov", "Dez" };
                        // Days start at Sunday (Domingo), which matches JavaScript's getDay
                        // numbering, where 0 is Sunday.
                        objConteudo.Options.Chart.Locales[0].Options.Days = new string[] { "Domingo", "Segunda", "Terça", "Quarta", "Quinta", "Sexta", "Sábado" };
                        objConteudo.Options.Chart.Locales[0].Options.ShortDays = new string[] { "Dom", "Seg", "Ter", "Qua", "Qui", "Sex", "Sab" };
                    }

                    // Sets the text and style shown when the chart has no data; GerarScript's data
                    // check accepts this object in place of series.
                    if (objConteudo.Options.NoData == null)
                    {
                        objConteudo.Options.NoData = new NoData();
                        objConteudo.Options.NoData.Text = "SEM INFORMAÇÕES";
                        objConteudo.Options.NoData.Style = new NoDataStyle();
                        objConteudo.Options.NoData.Style.Color = "#ff3333";
                        objConteudo.Options.NoData.Style.FontSize = "28px";
                    }

                    // When any part of Grid.Row.Colors is missing, a two-entry color list is
                    // added, which ApexCharts cycles through to stripe the grid rows. An existing
                    // Grid or Row object is kept, and only its Colors is set.
                    if (objConteudo.Options.Grid == null || objConteudo.Options.Grid.Row == null || objConteudo.Options.Grid.Row.Colors == null)
                    {
                        if (objConteudo.Options.Grid == null)
                            objConteudo.Options.Grid = new Grid();

                        if (objConteudo.Options.Grid.Row == null)
                            objConteudo.Options.Grid.Row = new RowsColumns();

                        objConteudo.Options.Grid.Row.Colors = new HexColor?[]{
                                        new HexColor("#f7f7f7"),
                                        new HexColor("transparent") };
                    }

                    // The default fill is solid at full opacity; a Fill the caller supplied is
                    // left as it is.
                    if (objConteudo.Options.Fill == null)
                    {
                        objConteudo.Options.Fill = new Fill();
                        objConteudo.Options.Fill.Opacity = 1;
                        objConteudo.Options.Fill.Type = FillType.Solid;
                    }

                    // The palette is applied only if the caller chose one and set no explicit
                    // Colors. The static properties return fresh arrays, so later changes to this
                    // chart's colors do not reach other charts.
                    if (objConteudo.Cores != null && objConteudo.Options.Colors == null)
                    {

                        switch (objConteudo.Cores)
                        {
                            // Builds 27 colors from the dark, base and light Padrao sets, copied
                            // in that order, then shuffles them by sorting on a random key. A new
                            // Random is created on each call, so the order can differ from one
                            // call to the next.
                            case PaletaCores.Random:
                                Random rnd = new Random();
                                objConteudo.Options.Colors = new HexColor?[27];
                                Array.Copy(CoresPadraoDark, 0, objConteudo.Options.Colors, 0, 9);
                                Array.Copy(CoresPadrao, 0, objConteudo.Options.Colors, 9, 9);
                                Array.Copy(CoresPadraoLight, 0, objConteudo.Options.Colors, 18, 9);
                                objConteudo.Options.Colors = objConteudo.Options.Colors.OrderBy(x => rnd.Next()).ToArray();
                                break;
                            case PaletaCores.Padrao:
                                objConteudo.Options.Colors = CoresPadrao;
                                break;
                            case PaletaCores.PadraoLight:
                                objConteudo.Options.Colors = CoresPadraoLight;
                                break;
                            case PaletaCores.PadraoDark:
                                objConteudo.Options.Colors = CoresPadraoDark;
                                break;
                            // Same 27-entry layout as Random but without the shuffle: indices 0–8
                            // are dark, 9–17 base and 18–26 light.
                            case PaletaCores.PadraoFull:
                                objConteudo.Options.Colors = new HexColor?[27];
                                Array.Copy(CoresPadraoDark, 0, objConteudo.Options.Colors, 0, 9);
                                Array.Copy(CoresPadrao, 0, objConteudo.Options.Colors, 9, 9);
                                Array.Copy(CoresPadraoLight, 0, objConteudo.Options.Colors, 18, 9);
                                break;
                            case PaletaCores.Material:
                                objConteudo.Options.Colors = CoresMaterial;
                                break;
                            case PaletaCores.MaterialLight:
                                objConteudo.Options.Colors = CoresMaterialLight;
                                break;
                            case PaletaCores.MaterialDark:
                                objConteudo.Options.Colors = CoresMaterialDark;
                                break;
                            // Builds 21 entries: dark at 0–6, base at 7–13 and light at 14–20.
                            case PaletaCores.MaterialFull:
                                objConteudo.Options.Colors = new HexColor?[21];
                                Array.Copy(CoresMaterialDark, 0, objConteudo.Options.Colors, 0, 7);
                                Array.Copy(CoresMaterial, 0, objConteudo.Options.Colors, 7, 7);
                                Array.Copy(CoresMaterialLight, 0, objConteudo.Options.Colors, 14, 7);
                                break;
                            case PaletaCores.Pastel:
                                objConteudo.Options.Colors = new HexColor?[]  { 
                                        new HexColor("#003f5c"),
                                        new HexColor("#2f4b7c"),
                                        new HexColor("#665191"),
                                        new HexColor("#a05195"),
                                        new HexColor("#d45087"),
                                        new HexColor("#f95d6a"),
                                        new HexColor("#ff7c43"),
                                        new HexColor("#ffa600") };
                                break;
                            // MaiorMenor and MenorMaior list the same four colors in opposite
                            // order.
                            case PaletaCores.MaiorMenor:
                                objConteudo.Options.Colors = new HexColor?[]  { 
                                        new HexColor("#D7263D"),
                                        new HexColor("#FEB019"),
                                        new HexColor("#2B908F"),
                                        new HexColor("#2983FF")
                                        };
                                break;
                            case PaletaCores.MenorMaior:
                                objConteudo.Options.Colors = new HexColor?[]  { 
                                        new HexColor("#2983FF"),
                                        new HexColor("#2B908F"),
                                        new HexColor("#FEB019"),
                                        new HexColor("#D7263D")
                                        };
                                break;
                            case PaletaCores.Apex:
                                objConteudo.Options.Colors = CoresApex;
                                break;
                            case PaletaCores.ApexLight:
                                objConteudo.Options.Colors = CoresApexLight;
                                break;
                            case PaletaCores.ApexDark:
                                objConteudo.Options.Colors = CoresApexDark;
                                break;
                            // Uses the same 7+7+7 layout as MaterialFull, filled from the Apex
                            // sets.
                            case PaletaCores.ApexFull:
                                objConteudo.Options.Colors = new HexColor?[21];
                                Array.Copy(CoresApexDark, 0, objConteudo.Options.Colors, 0, 7);
                                Array.Copy(CoresApex, 0, objConteudo.Options.Colors, 7, 7);
                                Array.Copy(CoresApexLight, 0, objConteudo.Options.Colors, 14, 7);
                                break;
                            // Any other PaletaCores value leaves Colors null, so no colors are
                            // serialized.
                            default:
                                break;
                        }
                    }

                    // The toolbar is hidden unless the caller supplied a Toolbar object.
                    if (objConteudo.Options.Chart.Toolbar == null)
                    {
                        objConteudo.Options.Chart.Toolbar = new ChartToolbar();
                        objConteudo.Options.Chart.Toolbar.Show = false;
                    }

                    // When EsconderEixoY is set and the X axis has no label formatter, one is
                    // added. It returns an empty string for falsy values (including 0), for NaN,
                    // and for any value whose text contains "infinity" or "series-"; otherwise it
                    // returns the value itself. ~indexOf(...) is non-zero exactly when the
                    // substring is found. Example: 0, "Infinity" and "series-2" show as blank,
                    // while 15 shows as 15.
                    if (objConteudo.EsconderEixoY && (objConteudo.Options.AxisX == null || objConteudo.Options.AxisX.Labels == null || objConteudo.Options.AxisX.Labels.Formatter == null))
                    {
                        if (objConteudo.Options.AxisX == null)
                            objConteudo.Options.AxisX = new AxisX();

                        if (objConteudo.Options.AxisX.Labels == null)
                            objConteudo.Options.AxisX.Labels = new AxisXLabels();

                        objConteudo.Options.AxisX.Labels.Formatter = "function (val) { if (!val || (typeof val === 'number' && isNaN(val)) || ~val.toString().toLowerCase().indexOf('infinity') || ~val.toString().toLowerCase().indexOf('series-')) { return ''; } else { return val; } }";
                    }

                    // Only the first Y axis gets the formatter. If AxisY is null, a one-element
                    // array is created; an existing array keeps its other axes unchanged.
                    if (objConteudo.EsconderEixoY && (objConteudo.Options.AxisY == null || objConteudo.Options.AxisY[0] == null || objConteudo.Options.AxisY[0].Labels == null || objConteudo.Options.AxisY[0].Labels.Formatter == null))
                    {
                        if (objConteudo.Options.AxisY == null)
                            objConteudo.Options.AxisY = new AxisY[1];

                        if (objConteudo.Options.AxisY[0] == null)
                            objConteudo.Options.AxisY[0] = new AxisY();

                        if (objConteudo.Options.AxisY[0].Labels == null)
                            objConteudo.Options.AxisY[0].Labels = new AxisYLabels();

                        if (objConteudo.Options.AxisY[0].Labels.Formatter == null)
                            objConteudo.Options.AxisY[0].Labels.Formatter = "function (val) { if (!val || (typeof val === 'number' && isNaN(val)) || ~val.toString().toLowerCase().indexOf('infinity') || ~val.toString().toLowerCase().indexOf('series-')) { return ''; } else { return val; } }";
                    }

                    // GerarScript must come before RenderScript, because the first opens the
                    // function and declares opt<Id>, and the second uses that variable and closes
                    // the function.
                    RetornoScript += "\r\n" + objConteudo.GerarScript();

                    if (!string.IsNullOrWhiteSpace(preRenderScript))
                    {
                        RetornoScript += "\r\n" + preRenderScript;
                    }

                    RetornoScript += "\r\n" + objConteudo.RenderScript();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return RetornoScript;
        }

    }
}
