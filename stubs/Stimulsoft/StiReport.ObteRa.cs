// Stand-in for Stimulsoft Reports.Net: the members that ObteRa (004) calls beside the core ones —
// variables set by name and value, RegData without the copy flag, Synchronize with a mode, and the
// data band with its filters (kept on the band; the plain layout of Render does not apply them).
using System.Collections.Generic;
using System.Data;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Dictionary;

namespace Stimulsoft.Report
{
    public partial class StiReport
    {
        public void RegData(DataSet dataSet)
        {
            RegData(dataSet, true);
        }
    }
}

namespace Stimulsoft.Report.Dictionary
{
    public enum StiDataSourceSynchronizationMode
    {
        Clear,
        Override,
        SqlType
    }

    public partial class StiDictionary
    {
        public void Synchronize(StiDataSourceSynchronizationMode mode)
        {
            Synchronize();
        }
    }
}

namespace Stimulsoft.Report.Components
{
    public enum StiFilterCondition
    {
        EqualTo
    }

    public enum StiFilterDataType
    {
        Numeric
    }

    public partial class StiFilter
    {
        public StiFilter(string column, StiFilterCondition condition, string value, StiFilterDataType dataType)
        {
            Column = column;
            Condition = condition;
            Value1 = value;
            DataType = dataType;
        }

        public string Column { get; set; }
        public StiFilterCondition Condition { get; set; }
        public string Value1 { get; set; }
        public StiFilterDataType DataType { get; set; }
    }

    public partial class StiFiltersCollection : List<StiFilter>
    {
    }

    public partial class StiDataBand : StiContainer
    {
        public StiFiltersCollection Filters { get; } = new StiFiltersCollection();
    }
}
