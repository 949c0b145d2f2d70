// Stand-in for Stimulsoft Reports.Net: report components (pages, containers, texts, rich texts).
using System.Collections.Generic;

namespace Stimulsoft.Report.Components
{
    public partial class StiComponent
    {
        public string Name { get; set; }
    }

    public partial class StiComponentsCollection : List<StiComponent>
    {
        public List<StiComponent> ToList()
        {
            return new List<StiComponent>(this);
        }
    }

    public partial class StiContainer : StiComponent
    {
        public StiComponentsCollection Components { get; } = new StiComponentsCollection();
    }

    public partial class StiPage : StiContainer
    {
    }

    public partial class StiText : StiComponent
    {
        public string Text { get; set; }
    }

    public partial class StiRichText : StiComponent
    {
        public string RtfText { get; set; }
    }
}

