using Newtonsoft.Json;

namespace Apex
{
    public class ApexTextStyle
    {

        //
        // Summary:
        //     Any valid CSS font-size value, ie: '10px', '1em'.
        [JsonProperty("fontSize")]
        public string FontSize { get; set; }

        /// <summary>
        /// Both members are optional; FontSize passes through as raw CSS text.
        /// </summary>
        [JsonProperty("color")]
        public HexColor? Color { get; set; }
    }
}
