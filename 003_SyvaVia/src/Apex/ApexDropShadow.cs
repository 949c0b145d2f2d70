/*
 * Shadow settings serialized by Newtonsoft.Json; ChartDropShadow inherits these enabled, offset,
 * blur and opacity keys and adds per-series arrays.
 */
using Newtonsoft.Json;

namespace Apex
{
    public class ApexDropShadow
    {

        [JsonProperty("enabled")]
        public bool? Enabled { get; set; }

        [JsonProperty("top")]
        public int? Top { get; set; }

        [JsonProperty("left")]
        public int? Left { get; set; }

        [JsonProperty("blur")]
        public int? Blur { get; set; }

        [JsonProperty("opacity")]
        public DoubleZeroUm? Opacity { get; set; }
    }
}
