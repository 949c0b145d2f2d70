// Stand-in for Stimulsoft Reports.Net (report engine): a report holds its template, the registered
// data and variables; Render lays them out as text lines and ExportDocument writes them out
// (PDF as a simple text PDF). Called members only. Other parts add theirs in StiReport.<Part>.cs.
using System;
using System.Collections.Generic;

namespace Stimulsoft.Report
{
    public partial class StiReport : IDisposable
    {
    }
}
