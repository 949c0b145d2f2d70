// Replacement for Telerik UI for WinForms (continued): the grid column's width as Telerik takes it, used by
// TalsaRia's report templates screen (frmReports) and frmCatalogarDocto, whose hidden id columns are 0 wide.
using System;

namespace Telerik.WinControls.UI
{
    public partial class GridViewColumn
    {
        /// <summary>A width below the column's minimum (Telerik allows 0) is taken as that minimum.</summary>
        public new int Width { get { return base.Width; } set { base.Width = Math.Max(MinimumWidth, value); } }
    }
}
