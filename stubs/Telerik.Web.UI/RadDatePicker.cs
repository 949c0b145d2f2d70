// Replacement for Telerik UI for ASP.NET AJAX (Telerik.Web.UI): date pickers, calendar and combo box over
// System.Web controls (TextBox + HyperLink, Calendar, DropDownList, Menu, CheckBox).
using System;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public partial class RadDatePicker : WebControl, INamingContainer
    {
        private static readonly CultureInfo Cultura = new CultureInfo("pt-BR");
        private readonly RadDateInput _dateInput = new RadDateInput { ID = "dateInput" };
        /// <summary>
        /// The link points to "#" and opens nothing. Telerik's popup button opens a calendar.
        /// </summary>
        private readonly HyperLink _datePopupButton = new HyperLink { ID = "popupButton", NavigateUrl = "#", CssClass = "rcCalPopup" };

        public RadDatePicker() : base(HtmlTextWriterTag.Span)
        {
        }

        public string Skin { get; set; }
        public RenderMode RenderMode { get; set; }
        public DateTime MinDate { get; set; } = new DateTime(1980, 1, 1);
        public DateTime MaxDate { get; set; } = new DateTime(2099, 12, 31);
        public RadDateInput DateInput { get { return _dateInput; } }
        public HyperLink DatePopupButton { get { return _datePopupButton; } }

        protected virtual string Formato { get { return "dd/MM/yyyy"; } }

        /// <summary>The date typed in DateInput (pt-BR); null when empty, not a date or outside MinDate..MaxDate.</summary>
        public DateTime? SelectedDate
        {
            get
            {
                DateTime data;
                if (DateTime.TryParseExact(_dateInput.Text, Formato, Cultura, DateTimeStyles.None, out data) && data >= MinDate && data <= MaxDate)
                    return data;
                return null;
            }
            set { _dateInput.Text = value.HasValue ? value.Value.ToString(Formato, Cultura) : string.Empty; }
        }

        protected override void CreateChildControls()
        {
            Controls.Add(_dateInput);
            Controls.Add(_datePopupButton);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            EnsureChildControls();
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute("data-min-date", MinDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            base.AddAttributesToRender(writer);
        }
    }

    public partial class RadDateTimePicker : RadDatePicker
    {
        /// <summary>
        /// Like the date link, this opens nothing, where Telerik's opens the list of times.
        /// </summary>
        private readonly HyperLink _timePopupButton = new HyperLink { ID = "timePopupLink", NavigateUrl = "#", CssClass = "rcTimePopup" };

        public RadDateTimePicker()
        {
            TimeView = new RadTimeView();
        }

        protected override string Formato { get { return "dd/MM/yyyy HH:mm"; } }
        public HyperLink TimePopupButton { get { return _timePopupButton; } }
        public RadTimeView TimeView { get; private set; }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            Controls.Add(_timePopupButton);
        }
    }

    public partial class RadTimeView
    {
        public TimeSpan Interval { get; set; } = new TimeSpan(1, 0, 0);
        public int Columns { get; set; } = 3;
    }

    /// <summary>A calendar date (Telerik's type), convertible to DateTime.</summary>
    public partial struct RadDate
    {
        public RadDate(DateTime date) { Date = date; }
        public DateTime Date { get; }
        public static implicit operator DateTime(RadDate d) { return d.Date; }
    }

    public partial class RadCalendar : System.Web.UI.WebControls.Calendar
    {
        public string Skin { get; set; }
        public RenderMode RenderMode { get; set; }
        public bool ShowFastNavigationButtons { get; set; } = true;
        public bool ShowNavigationButtons { get; set; } = true;
        public bool ShowOtherMonthsDays { get; set; } = true;
        public bool EnableMonthYearFastNavigation { get; set; } = true;

        /// <summary>The month shown (Calendar.VisibleDate; today when not set).</summary>
        public DateTime FocusedDate
        {
            get { return VisibleDate == DateTime.MinValue ? TodaysDate : VisibleDate; }
            set { VisibleDate = value; }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            ShowNextPrevMonth = ShowNavigationButtons;
        }
    }

    public partial class RadComboBox : DropDownList
    {
        public string Skin { get; set; }
        public RenderMode RenderMode { get; set; }
        /// <summary>
        /// Only stored. Telerik's combo box shows this text in its empty input, but this
        /// DropDownList never renders it.
        /// </summary>
        public string EmptyMessage { get; set; }

        public int FindItemIndexByValue(string value)
        {
            ListItem item = Items.FindByValue(value);
            return item == null ? -1 : Items.IndexOf(item);
        }
    }

    public partial class RadMenu : Menu
    {
        public string Skin { get; set; }
        public RenderMode RenderMode { get; set; }
    }

    public partial class RadCheckBox : CheckBox
    {
        public string Skin { get; set; }
        public RenderMode RenderMode { get; set; }

        /// <summary>Telerik's check box state is nullable; null reads as unchecked.</summary>
        public new bool? Checked
        {
            get { return base.Checked; }
            set { base.Checked = value.GetValueOrDefault(); }
        }
    }
}
