// Replacement for the Telerik theme engine: the replacement controls are drawn by Windows Forms, so a theme
// only records its name.
namespace Telerik.WinControls
{
    public static partial class ThemeResolutionService
    {
        public static string ApplicationThemeName { get; set; }
    }
}

namespace Telerik.WinControls.Themes
{
    public partial class Office2010SilverTheme
    {
        public string ThemeName { get { return "Office2010Silver"; } }
        public void DeserializeTheme() { }
    }
}
