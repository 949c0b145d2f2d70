using Telerik.WinControls.UI;

namespace TalsaRia
{
    /// <summary>
    /// TalsaRia's own controls: the screens place these instead of the Telerik controls they derive from.
    /// </summary>
    public class GoRadLabel : RadLabel
    {
    }

    public class GoRadTextBox : RadTextBox
    {
    }

    public class GoRadMaskedEditBox : RadMaskedEditBox
    {
    }

    public class GoRadDateTimePicker : RadDateTimePicker
    {
    }

    public class GoRadGridView : RadGridView
    {
    }

    public class GoRadCheckBox : RadCheckBox
    {
    }

    public class GoRadDropDownList : RadDropDownList
    {
    }
}
