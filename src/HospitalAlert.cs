using System;

/// <summary>
/// One advisor alert: its type, the localized name and description shown in the list, and what
/// happens when the player taps it.
/// </summary>
public class HospitalAlert
{
    public HospitalAlertType AlertType;
    public string Name;
    public string Description;
    private Action alertAction;

    public HospitalAlert(HospitalAlertType alertType, string name, string description, Action alertAction)
    {
        AlertType = alertType;
        Name = name;
        Description = description;
        this.alertAction = alertAction;
    }

    public void ExecuteAlertAction()
    {
        if (alertAction != null)
        {
            alertAction();
        }
    }
}
