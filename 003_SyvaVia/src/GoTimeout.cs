/// <summary>
/// Stores a single integer setting in a static field shared across the application domain; it
/// starts at zero, and any value, even a negative one, can be set with no locking.
/// </summary>
public static class GoTimeout
{
    private static int _Timeout;

    public static int Timeout
    {
        get { return _Timeout; }
        set { _Timeout = value; }
    }
}
