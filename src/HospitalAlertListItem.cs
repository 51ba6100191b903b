/*
 * Shows one hospital alert's name and description. A click runs the alert's action, and the remove
 * button asks the manager to drop it.
 */
using TMPro;
using UnityEngine;

public class HospitalAlertListItem : MonoBehaviour {
    
    public TextMeshProUGUI AlertName;
    public TextMeshProUGUI AlertDesc;

    private HospitalAlert alert;


    /// <summary>
    /// Null input is ignored, so the row keeps its previous alert and text.
    /// </summary>
    public void Init(HospitalAlert alert)
    {
        if(alert == null)
        {
            return;
        }

        this.alert = alert;

        RefreshName();
        RefreshDesc();
    }

    private void RefreshName()
    {
        if(AlertName != null)
        {
            AlertName.text = alert.Name;
        }
    }

    private void RefreshDesc()
    {
        if(AlertDesc != null)
        {
            AlertDesc.text = alert.Description;
        }
    }

    public void AlertClicked()
    {
        if(alert != null)
        {
            alert.ExecuteAlertAction();
        }
    }

    public void RemoveClicked()
    {
        HospitalAlertManager.Instance.RemoveAlert(alert);
    }
}
