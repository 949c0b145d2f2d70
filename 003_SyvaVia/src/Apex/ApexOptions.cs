/*
 * Models an ApexCharts options object as classes that Newtonsoft.Json serializes, each property
 * written under the JSON name in its JsonProperty attribute. Options is the root, and it nests the
 * axis, fill, grid and no-data classes below. Series data can be set through any of four typed
 * properties that are hidden from JSON; a private getter picks one of them and writes it as
 * "series". The enums carry the ApexCharts option strings as EnumMember values.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Apex
{
    /// <summary>
    /// Opções de um gráfico ApexCharts (o objeto passado a new ApexCharts(el, options)); nomes JSON
    /// conforme a API do ApexCharts. Só os campos que o framework preenche ou lê.
    /// </summary>
    public class Options
    {
        [JsonProperty("chart")]
        public Chart Chart { get; set; }

        [JsonProperty("colors")]
        public HexColor?[] Colors { get; set; }

        [JsonProperty("fill")]
        public Fill Fill { get; set; }

        [JsonProperty("grid")]
        public Grid Grid { get; set; }

        [JsonProperty("noData")]
        public NoData NoData { get; set; }

        [JsonProperty("xaxis")]
        public AxisX AxisX { get; set; }

        /// <summary>
        /// Written as a JSON array, so even a single y axis is sent as a one-element list.
        /// </summary>
        [JsonProperty("yaxis")]
        public AxisY[] AxisY { get; set; }

        // As quatro formas de série; a informada é gravada em "series".
        [JsonIgnore]
        public SeriesData[] SeriesData { get; set; }

        [JsonIgnore]
        public double?[] SeriesDouble { get; set; }

        [JsonIgnore]
        public int?[] SeriesInt { get; set; }

        [JsonIgnore]
        public string[] SeriesString { get; set; }

        /// <summary>
        /// Newtonsoft includes this private property because of its JsonProperty attribute. It
        /// takes the first non-null array in the order SeriesData, SeriesDouble, SeriesInt,
        /// SeriesString. For example, if both SeriesDouble = {1.5, 2} and SeriesString are set,
        /// only the doubles are written as "series".
        /// </summary>
        [JsonProperty("series")]
        private object Series
        {
            // Each operand is cast to object so the ?? chain can mix array types that are
            // otherwise unrelated.
            get { return (object)SeriesData ?? (object)SeriesDouble ?? (object)SeriesInt ?? SeriesString; }
        }
    }

    /// <summary>Uma série nomeada com os seus pontos.</summary>
    public class SeriesData
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("data")]
        public object[] Data { get; set; }
    }

    public class AxisX
    {
        [JsonProperty("categories")]
        public object[] Categories { get; set; }

        [JsonProperty("labels")]
        public AxisXLabels Labels { get; set; }
    }

    public class AxisY
    {
        [JsonProperty("labels")]
        public AxisYLabels Labels { get; set; }
    }

    public class AxisXLabels
    {
        [JsonProperty("show")]
        public bool? Show { get; set; }

        [JsonProperty("formatter")]
        public RawString? Formatter { get; set; }
    }

    public class AxisYLabels
    {
        [JsonProperty("show")]
        public bool? Show { get; set; }

        [JsonProperty("formatter")]
        public RawString? Formatter { get; set; }
    }

    public class Fill
    {
        [JsonProperty("type")]
        public FillType? Type { get; set; }

        [JsonProperty("opacity")]
        public DoubleZeroUm? Opacity { get; set; }
    }

    /// <summary>
    /// Newtonsoft writes these EnumMember strings only when a StringEnumConverter is in use;
    /// otherwise the enum's numeric value goes out.
    /// </summary>
    public enum FillType
    {
        [EnumMember(Value = "solid")] Solid,
        [EnumMember(Value = "gradient")] Gradient,
        [EnumMember(Value = "pattern")] Pattern,
        [EnumMember(Value = "image")] Image
    }

    public class Grid
    {
        [JsonProperty("row")]
        public RowsColumns Row { get; set; }

        [JsonProperty("column")]
        public RowsColumns Column { get; set; }
    }

    public class RowsColumns
    {
        [JsonProperty("colors")]
        public HexColor?[] Colors { get; set; }

        [JsonProperty("opacity")]
        public DoubleZeroUm? Opacity { get; set; }
    }

    public class NoData
    {
        [JsonProperty("text")]
        public string Text { get; set; }

        [JsonProperty("style")]
        public NoDataStyle Style { get; set; }
    }

    public class NoDataStyle
    {
        [JsonProperty("color")]
        public HexColor? Color { get; set; }

        [JsonProperty("fontSize")]
        public string FontSize { get; set; }
    }

    /// <summary>
    /// Values follow the same EnumMember rule; for example, RadialBar is written as "radialBar"
    /// when converted as a string.
    /// </summary>
    public enum ChartType
    {
        [EnumMember(Value = "line")] Line,
        [EnumMember(Value = "area")] Area,
        [EnumMember(Value = "bar")] Bar,
        [EnumMember(Value = "pie")] Pie,
        [EnumMember(Value = "donut")] Donut,
        [EnumMember(Value = "radialBar")] RadialBar,
        [EnumMember(Value = "scatter")] Scatter,
        [EnumMember(Value = "bubble")] Bubble,
        [EnumMember(Value = "heatmap")] Heatmap,
        [EnumMember(Value = "radar")] Radar
    }

    public enum ChartEasing
    {
        [EnumMember(Value = "linear")] Linear,
        [EnumMember(Value = "easein")] Easein,
        [EnumMember(Value = "easeout")] Easeout,
        [EnumMember(Value = "easeinout")] Easeinout
    }

    /// <summary>
    /// Each member maps to the lowercase ApexCharts string, for example Pan to "pan".
    /// </summary>
    public enum ChartToolbarAutoSelected
    {
        [EnumMember(Value = "zoom")] Zoom,
        [EnumMember(Value = "selection")] Selection,
        [EnumMember(Value = "pan")] Pan
    }

    /// <summary>
    /// XY is written as "xy" when enums are serialized as strings.
    /// </summary>
    public enum ApexAxysOptions
    {
        [EnumMember(Value = "x")] X,
        [EnumMember(Value = "y")] Y,
        [EnumMember(Value = "xy")] XY
    }
}
