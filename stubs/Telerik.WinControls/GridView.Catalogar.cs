// Replacement for Telerik UI for WinForms (continued): members of the grid's check-box column used by
// TalsaRia's cataloguing screens (frmCatalogar, frmCatalogarDocto).
namespace Telerik.WinControls.UI
{
    public partial class GridViewCheckBoxColumn
    {
        /// <summary>Whether ticking the header ticks the rows; the screens set it false and tick them themselves.</summary>
        public bool ShouldCheckDataRows { get; set; }
    }
}
