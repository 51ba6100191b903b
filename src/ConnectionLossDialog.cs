/*
 * Shows the connection-lost overlay by polling the game loop every physics step. While the
 * connection is down, the overlay is visible with either a reconnecting panel or, once
 * reconnection has failed, a back-to-login panel and button; otherwise it is hidden. Labels are
 * localized on init and again on each show, and hiding resets the panels to the reconnecting
 * layout.
 */
using UnityEngine;
using TMPro;
using DoozyUI;

public class ConnectionLossDialog : UISingleton<ConnectionLossDialog>
{

    public GameObject ReturnToLoginButton;

    public GameObject ReconnectingPanel;
    public GameObject BackToLoginPanel;

    public TextMeshProUGUI HeadlineText;
    public TextMeshProUGUI IssuesText;
    public TextMeshProUGUI TryagainText;
    public TextMeshProUGUI ButtonOK;
    public TextMeshProUGUI ButtonCancel;

    #region Init

    protected override void Init()
    {
        RefreshLocalizationLabels();
    }
    
    public void RefreshLocalizationLabels()
    {
        if(HeadlineText != null)
		    HeadlineText.text = UIUtil.GetColoredText(Constants.HexColorYellow, LocalizationManager.GetText("SYSTEM_CONNECTION_LOST_HEADLINE"));
        if (IssuesText != null)
            IssuesText.text   = LocalizationManager.GetText("SYSTEM_CONNECTION_LOST_ISSUES_TEXT");
        if (TryagainText != null)
		    TryagainText.text = LocalizationManager.GetText("SYSTEM_CONNECTION_LOST_TRYAGAIN_TEXT");
        if (ButtonOK != null)
		    ButtonOK.text     = LocalizationManager.GetText("CONFIRMATION_OK");
        if (ButtonCancel != null)
		    ButtonCancel.text = LocalizationManager.GetText("CONFIRMATION_CANCEL");
    }

    #endregion Init

    #region MonoBehaviour methods
    private void FixedUpdate()
    {
        if (!GameLoopController.Instance.ConnectionLost)
        {
            ToggleVisibility(false);
        }
        else
        {
            ToggleVisibility(true);
            // The login button and the back-to-login panel follow this flag, and the reconnecting
            // panel follows its opposite, so only one panel is active at a time.
            bool IsUnableToReconnect = GameLoopController.Instance.HasReconnectionFailed();

            ReturnToLoginButton.gameObject.SetActive(IsUnableToReconnect);
            ReconnectingPanel.gameObject.SetActive(!IsUnableToReconnect);
            BackToLoginPanel.gameObject.SetActive(IsUnableToReconnect);
        }
    }
    #endregion MonoBehaviour methods

    #region Public methods

    public void ReturnToLoginButtonClicked()
    {
        GameLoopController.Instance.CloseHospitalSceneAndReload(true);
    }

    public void ToggleVisibility(bool flag)
    {
        UIElement myElement = this.GetComponent<UIElement>();
        UIUtil.ShowHideUiElement(myElement, flag);
    }

    public void OnShow()
    {
        RefreshLocalizationLabels();
    }

    public void OnHide()
    {
        // Restores the reconnecting layout so the next connection loss starts there rather than in
        // the failed layout.
        ReconnectingPanel.gameObject.SetActive(true);
        BackToLoginPanel.gameObject.SetActive(false);
    }

    #endregion Public methods
}
