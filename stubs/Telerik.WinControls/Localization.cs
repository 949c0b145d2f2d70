// Stand-in for the localization providers of Telerik UI for WinForms (a small working replacement):
// a program installs its own provider in CurrentProvider, and the controls ask the current
// provider for their texts by string id.
namespace Telerik.WinControls.Localization
{
    /// <summary>Holds the provider in use for one kind of control texts.</summary>
    public partial class LocalizationProvider<T> where T : LocalizationProvider<T>, new()
    {
        private static T currentProvider;

        public static T CurrentProvider
        {
            get { return currentProvider ?? (currentProvider = new T()); }
            set { currentProvider = value; }
        }

        /// <summary>The text of an id; the base texts are the ids themselves.</summary>
        public virtual string GetLocalizedString(string id)
        {
            return id;
        }
    }
}

namespace Telerik.WinControls
{
    /// <summary>Texts of RadMessageBox (button captions: OK, Cancel, Yes, No, Abort, Retry, Ignore).</summary>
    public partial class RadMessageLocalizationProvider : Telerik.WinControls.Localization.LocalizationProvider<RadMessageLocalizationProvider>
    {
    }
}

namespace Telerik.WinControls.UI.Localization
{
    /// <summary>Texts of RadGridView (group panel, filter functions, empty grid).</summary>
    public partial class RadGridLocalizationProvider : Telerik.WinControls.Localization.LocalizationProvider<RadGridLocalizationProvider>
    {
    }
}
