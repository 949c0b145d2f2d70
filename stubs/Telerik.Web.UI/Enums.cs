// Replacement for Telerik UI for ASP.NET AJAX (Telerik.Web.UI): enumerations used by the product.
namespace Telerik.Web.UI
{
    public enum RenderMode { Classic, Lightweight, Mobile, Auto }
    public enum SelectionOnFocus { None, CaretToBeginning, CaretToEnd, SelectAll }
    public enum GridPagerPosition { Bottom, Top, TopAndBottom }
    public enum GridItemType { Header, Item, AlternatingItem, Footer, Pager, NoRecordsItem }

}

namespace Telerik.Web.UI.Calendar
{
    // Day rendering uses System.Web.UI.WebControls.DayRenderEventArgs (RadCalendar derives from Calendar).
    internal static class CalendarNamespace
    {
    }
}
