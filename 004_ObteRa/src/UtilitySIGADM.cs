/// <summary>
/// Adds nothing to BaseUtility and only declares a public parameterless constructor.
/// </summary>
public class UtilitySIGADM : BaseUtility
{
    public UtilitySIGADM()
    {

    }
}
