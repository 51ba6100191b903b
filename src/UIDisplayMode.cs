/// <summary>
/// Normal, the starting mode, and None, the mode the advisor and settings reset to, are the same
/// default mode: patient status icons only show in default(UIDisplayMode).
/// </summary>
public enum UIDisplayMode
{
    None = 0,
    Normal = None,
    Alerts
}
