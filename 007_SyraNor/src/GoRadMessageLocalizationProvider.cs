/*
 * Supplies Portuguese captions for Telerik message box buttons: each of the seven button ids maps
 * to its text, "OK" stays unchanged, and any other id gets the base provider's text.
 */
using Telerik.WinControls;

namespace SyraNor
{
    public class GoRadMessageLocalizationProvider : RadMessageLocalizationProvider
    {
        public override string GetLocalizedString(string id)
        {
            switch (id)
            {
                case "Abort":
                    return "Sair";
                case "Cancel":
                    return "Cancelar";
                case "Ignore":
                    return "Ignorar";
                case "No":
                    return "Não";
                case "OK":
                    return "OK";
                case "Retry":
                    return "Tentar Novamente";
                case "Yes":
                    return "Sim";
            }
            return base.GetLocalizedString(id);
        }
    }
    
}
