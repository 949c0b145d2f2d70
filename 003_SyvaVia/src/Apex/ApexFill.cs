/*
 * Fill colour and opacity, shared by chart selection and zoomed-area settings.
 */
using Newtonsoft.Json;

namespace Apex
{
    public class ApexFill
    {
        [JsonProperty("color")]
        public HexColor? Color { get; set; }

        [JsonProperty("opacity")]
        public DoubleZeroUm? Opacity { get; set; }
    }
}
