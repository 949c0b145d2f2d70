using System.Drawing;

namespace ControlesTelmerix.Properties
{
    /// <summary>Recursos do projeto: o ícone do seletor de datas (Resources/datePicker.png, embutido).</summary>
    internal static class Resources
    {
        internal static Bitmap datePicker
        {
            get
            {
                return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("ControlesTelmerix.Resources.datePicker.png"));
            }
        }
    }
}
