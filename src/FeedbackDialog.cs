/*
 * Collects free-text feedback from an input field, sends it, then thanks the player and hides the
 * dialog. In local play the thank-you path runs at once. Otherwise the text goes to
 * WebSocketCommunicator, and ServerRespondedToFeedbackRequest is the entry point for the reply.
 * Labels are localized once in Start.
 */
using UnityEngine;
using TMPro;

public class FeedbackDialog : MonoBehaviour 
{
    [SerializeField()]
    private TMP_InputField FeedbackInputField;

    [SerializeField()]
    private TextMeshProUGUI FeebackInfoText;

    [SerializeField()]
    private TextMeshProUGUI SendButtonLabel;

    private bool requestSent = false;

    // Use this for initialization
    void Start()
    {
        RefreshLocalizedLabels();
    }

    /// <summary>
    /// Each label is set only when its text component is assigned.
    /// </summary>
    private void RefreshLocalizedLabels()
    {
        if (FeebackInfoText != null)
        {
            string text = LocalizationManager.GetText("FEEDBACK_DIALOG_INFO");
            FeebackInfoText.text = text;
        }

        if (SendButtonLabel != null)
        {
            string text = LocalizationManager.GetText("FEEDBACK_DIALOG_SEND_BUTTON_LABEL");
            SendButtonLabel.text = text;
        }
    }

    public void OnConfirmButtonClick()
    {
        // Empty input is not sent, but it still runs the thank-you-and-close path.
        string feedbackText = FeedbackInputField.text;

        if (feedbackText == null || feedbackText.Length == 0)
        {
            ServerRespondedToFeedbackRequest(false);
            return;
        }

        requestSent = true;

        if (GameStateManager.LocalPlay)
        {
            bool success = feedbackText != null && feedbackText.Length > 0;
            ServerRespondedToFeedbackRequest(success);
        }
        else
        {
            WebSocketCommunicator.Instance.RequestSaveFeedback(feedbackText);
        }
    }

    public void ServerRespondedToFeedbackRequest(bool success)
    {
        UIController.Instance.ShowInfoMessage(LocalizationManager.GetText("INFOMESSAGES_THANKYOUFOR_FEEDBACK_TEXT"));

        requestSent = false;
        // Hiding goes through the object's DoozyUI element and UIUtil rather than deactivating the
        // GameObject directly.
        ToggleVisibility(false);
    }

    public void ToggleVisibility(bool flag)
    {
        var uiElement = GetComponent<DoozyUI.UIElement>();
        UIUtil.ShowHideUiElement(uiElement, flag, false);
    }

    /// <summary>
    /// activeSelf reflects only this object's own flag, not whether a parent is inactive.
    /// </summary>
    public bool IsVisible()
    {
        return this.gameObject.activeSelf;
    }
}
