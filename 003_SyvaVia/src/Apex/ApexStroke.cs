/*
 * Stroke colour, opacity and width, used for the zoomed area and extended by ChartSelectionStrokes
 * with dashArray.
 */
using Newtonsoft.Json;

namespace Apex
{
    public class ApexStroke
    {
        [JsonProperty("color")]
        public string Color { get; set; }

        [JsonProperty("opacity")]
        public DoubleZeroUm? Opacity { get; set; }

        [JsonProperty("width")]
        public int? Width { get; set; }
    }
}
