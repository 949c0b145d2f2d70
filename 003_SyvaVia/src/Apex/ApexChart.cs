/*
 * Models the chart section of an ApexCharts options object as plain classes that Newtonsoft.Json
 * serializes, with each property mapped by its JsonProperty attribute to the camel-case key the
 * chart library reads. Chart is the root and holds nested option classes such as ChartAnimations,
 * ChartToolbar, ChartSelection and Zoom. Those classes reuse the shared ApexFill, ApexStroke and
 * ApexDropShadow classes, either through properties or through inheritance. Most scalar settings
 * are nullable, so a caller fills in only the options it needs and leaves the rest null. The
 * classes hold data only; nothing here reads, defaults or validates them.
 */
using Newtonsoft.Json;

namespace Apex
{
    /// <summary>
    /// Root of the chart options. The JSON key comes from each JsonProperty string, not from the C#
    /// name, so renaming a property leaves the output unchanged, while editing an attribute string
    /// changes the key written.
    /// </summary>
    public class Chart
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("group")]
        public string Group { get; set; }

        [JsonProperty("animations")]
        public ChartAnimations Animations { get; set; }

        [JsonProperty("background")]
        public HexColor? Background { get; set; }

        [JsonProperty("brush")]
        public ChartBrush Brush { get; set; }

        [JsonProperty("dropShadow")]
        public ChartDropShadow DropShadow { get; set; }

        [JsonProperty("fontFamily")]
        public string FontFamily { get; set; }

        [JsonProperty("foreColor")]
        public string ForeColor { get; set; }

        [JsonProperty("events")]
        public ChartEvents Events { get; set; }

        //
        // Summary:
        //   Height of the Chart 
        //   Default: auto
        //   Accepts: px is number, % in string 
        [JsonProperty("height")]
        public DoubleOrString? Height { get; set; }

        [JsonProperty("defaultLocale")]
        public string DefaultLocale { get; set; }

        /// <summary>
        /// Each ChartLocales entry pairs a locale name with its translated texts; DefaultLocale is
        /// compared by the chart library against those names.
        /// </summary>
        [JsonProperty("locales")]
        public ChartLocales[] Locales { get; set; }

        [JsonProperty("parentHeightOffset")]
        public int? ParentHeightOffset { get; set; }

        [JsonProperty("selection")]
        public ChartSelection Selection { get; set; }

        [JsonProperty("sparkline")]
        public ChartSparkline SparkLine { get; set; }

        [JsonProperty("stacked")]
        public bool? Stacked { get; set; }

        [JsonProperty("stackType")]
        public string StackType { get; set; }


        [JsonProperty("toolbar")]
        public ChartToolbar Toolbar { get; set; }

        [JsonProperty("type")]
        public ChartType Type { get; set; }

        //
        // Summary:
        // Width of the Chart
        //  Default: auto
        //  Accepts: pixels in number, % in string 
        [JsonProperty("width")]
        public DoubleOrString? Width { get; set; }

        [JsonProperty("zoom")]
        public Zoom Zoom { get; set; }
    }

    /// <summary>
    /// AnimateGradually and DynamicAnimation have the same enabled and speed shape but are separate
    /// classes, each written under its own key inside animations.
    /// </summary>
    public class ChartAnimations
    {
        [JsonProperty("animateGradually")]
        public ChartAnimationsAnimateGradually AnimateGradually { get; set; }

        [JsonProperty("dynamicAnimation")]
        public ChartAnimationsDynamicAnimation DynamicAnimation { get; set; }


        [JsonProperty("enabled")]
        public bool? Enabled { get; set; }

        [JsonProperty("easing")]
        public ChartEasing Easing { get; set; }

        [JsonProperty("speed")]
        public int? Speed { get; set; }


    }

    public class ChartAnimationsAnimateGradually
    {
        [JsonProperty("enabled")]
        public bool? Enabled { get; set; }

        [JsonProperty("speed")]
        public int? Speed { get; set; }
    }


    public class ChartAnimationsDynamicAnimation
    {
        [JsonProperty("enabled")]
        public bool? Enabled { get; set; }

        [JsonProperty("speed")]
        public int? Speed { get; set; }
    }

    /// <summary>
    /// Target holds the id of another chart, the value that chart sets in Chart.Id, and that chart
    /// is then driven by this one's brush.
    /// </summary>
    public class ChartBrush
    {
        [JsonProperty("enabled")]
        public bool? Enabled { get; set; }

        [JsonProperty("target")]
        public string Target { get; set; }

        [JsonProperty("autoScaleYaxis")]
        public bool? AutoScaleYaxis { get; set; }
    }



    /// <summary>
    /// Adds two per-series arrays to the inherited ApexDropShadow keys; enabled, top, left, blur
    /// and opacity are written alongside enabledOnSeries and color.
    /// </summary>
    public class ChartDropShadow : ApexDropShadow
    {
        [JsonProperty("enabledOnSeries")]
        public float?[] EnabledOnSeries { get; set; }

        [JsonProperty("color")]
        public HexColor?[] Color { get; set; }
    }

    /// <summary>
    /// Each property holds a chart event handler under the exact event key the library listens for.
    /// The property MoudeMove is still written as mouseMove, because the attribute and not the C#
    /// name sets the key.
    /// </summary>
    public class ChartEvents
    {
        [JsonProperty("beforeMount")]
        public RawString? BeforeMount { get; set; }

        [JsonProperty("mounted")]
        public RawString? Mounted { get; set; }

        [JsonProperty("updated")]
        public RawString? Updated { get; set; }

        [JsonProperty("click")]
        public RawString? Click { get; set; }

        [JsonProperty("mouseMove")]
        public RawString? MoudeMove { get; set; }

        [JsonProperty("legendClick")]
        public RawString? LegendClick { get; set; }

        [JsonProperty("markerClick")]
        public RawString? MarkerClick { get; set; }

        [JsonProperty("selection")]
        public RawString? Selection { get; set; }

        [JsonProperty("dataPointSelection")]
        public RawString? DataPointSelection { get; set; }

        [JsonProperty("dataPointMouseEnter")]
        public RawString? DataPointMouseEnter { get; set; }

        [JsonProperty("dataPointMouseLeave")]
        public RawString? DataPointMouseLeave { get; set; }

        [JsonProperty("beforeZoom")]
        public RawString? BeforeZoom { get; set; }

        [JsonProperty("zoomed")]
        public RawString? Zoomed { get; set; }

        [JsonProperty("scrolled")]
        public RawString? Scrolled { get; set; }

    }

    public class ChartLocales
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("options")]
        public ChartLocalesOptions Options { get; set; }
    }

    /// <summary>
    /// Full and short month and day names for one locale, plus the tooltip texts for the toolbar
    /// buttons in that language.
    /// </summary>
    public class ChartLocalesOptions
    {
        [JsonProperty("months")]
        public string[] Months { get; set; }

        [JsonProperty("shortMonths")]
        public string[] ShortMonths { get; set; }


        [JsonProperty("days")]
        public string[] Days { get; set; }
        [JsonProperty("shortDays")]
        public string[] ShortDays { get; set; }

        [JsonProperty("toolbar")]
        public ChartLocalesOptionsToolbar Toolbar { get; set; }
    }

    public class ChartLocalesOptionsToolbar
    {
        [JsonProperty("download")]
        public string Download { get; set; }
        [JsonProperty("selection")]
        public string Selection { get; set; }
        [JsonProperty("selectionZoom")]
        public string SelectionZoom { get; set; }
        [JsonProperty("zoomIn")]
        public string ZoomIn { get; set; }
        [JsonProperty("zoomOut")]
        public string ZoomOut { get; set; }
        [JsonProperty("pan")]
        public string Pan { get; set; }

        [JsonProperty("reset")]
        public string Reset { get; set; }
    }


    /// <summary>
    /// Selection box settings. Fill reuses ApexFill, Stroke uses the ApexStroke subclass that adds
    /// dashArray, and AxisX and AxisY share ChartSelectionAxis but are written under xaxis and
    /// yaxis.
    /// </summary>
    public class ChartSelection
    {
        [JsonProperty("enabled")]
        public bool? Enabled { get; set; }

        [JsonProperty("type")]
        public ApexAxysOptions? Type { get; set; }


        [JsonProperty("fill")]
        public ApexFill Fill { get; set; }

        [JsonProperty("stroke")]
        public ChartSelectionStrokes Stroke { get; set; }

        [JsonProperty("xaxis")]
        public ChartSelectionAxis AxisX { get; set; }

        [JsonProperty("yaxis")]
        public ChartSelectionAxis AxisY { get; set; }
    }

    public class ChartSelectionStrokes : ApexStroke
    {
        [JsonProperty("dashArray")]
        public float? DashArray { get; set; }
    }

    /// <summary>
    /// Bounds of the selected range on one axis; a null Min or Max leaves that bound unset.
    /// </summary>
    public class ChartSelectionAxis
    {
        [JsonProperty("min")]
        public float? Min { get; set; }

        [JsonProperty("max")]
        public float? Max { get; set; }
    }


    /// <summary>
    /// Enabled is a plain bool, unlike the nullable flags elsewhere, so every instance carries a
    /// concrete value for enabled.
    /// </summary>
    public class ChartSparkline
    {
        //
        // Summary:
        // Description:	Default :false
        [JsonProperty("enabled")]
        public bool Enabled { get; set; }
    }

    /// <summary>
    /// Tool is serialized under the plural key tools, and AutoSelected chooses which toolbar tool
    /// starts out active.
    /// </summary>
    public class ChartToolbar
    {
        [JsonProperty("show")]
        public bool? Show { get; set; }

        [JsonProperty("tools")]
        public ChartToolbarTools Tool { get; set; }

        [JsonProperty("autoSelected")]
        public ChartToolbarAutoSelected? AutoSelected { get; set; }
    }


    /// <summary>
    /// The keys zoomin and zoomout are lower-case here, while ChartLocalesOptionsToolbar uses
    /// zoomIn and zoomOut. Each attribute string must match the key the library expects, so their
    /// spelling matters.
    /// </summary>
    public class ChartToolbarTools
    {
        [JsonProperty("download")]
        public BooleanOrString? Download { get; set; }

        [JsonProperty("selection")]
        public BooleanOrString? Selection { get; set; }

        [JsonProperty("zoom")]
        public BooleanOrString? Zoom { get; set; }

        [JsonProperty("zoomin")]
        public BooleanOrString? Zoomin { get; set; }

        [JsonProperty("zoomout")]
        public BooleanOrString? Zoomout { get; set; }

        [JsonProperty("pan")]
        public BooleanOrString? Pan { get; set; }

        [JsonProperty("reset")]
        public BooleanOrString? Reset { get; set; }

        [JsonProperty("customIcons")]
        public ChartToolbarToolsCustomIcons[] CustomIcon { get; set; }

    }

    /// <summary>
    /// One extra toolbar button: Icon holds its markup, Index its position among the tools, Class a
    /// CSS class name, and Click the handler text.
    /// </summary>
    public class ChartToolbarToolsCustomIcons
    {
        [JsonProperty("icon")]
        public string Icon { get; set; }

        [JsonProperty("index")]
        public int? Index { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }


        [JsonProperty("class")]
        public string Class { get; set; }

        [JsonProperty("click")]
        public string Click { get; set; }
    }

    /// <summary>
    /// Type uses ApexAxysOptions, as ChartSelection.Type does. ZoomedArea styles the rectangle
    /// drawn while zooming, using the shared ApexFill and ApexStroke classes.
    /// </summary>
    public class Zoom
    {
        [JsonProperty("enabled")]
        public bool? Enabled { get; set; }

        [JsonProperty("type")]
        public ApexAxysOptions? Type { get; set; }


        [JsonProperty("autoScaleYaxis")]
        public bool? AutoScaleYaxis { get; set; }

        [JsonProperty("zoomedArea")]
        public ZoomZoomedArea ZoomedArea { get; set; }


    }

    public class ZoomZoomedArea
    {
        [JsonProperty("fill")]
        public ApexFill Fill { get; set; }

        [JsonProperty("stroke")]
        public ApexStroke Stroke { get; set; }
    }
}
