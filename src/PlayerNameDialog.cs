/*
 * Runs the player name change dialog. The entered name is trimmed, and an empty result shows an
 * error. Otherwise the name is accepted at once in local play, or encoded and sent through
 * WebSocketCommunicator. ServerRespondedToNameChange handles the outcome of both paths: on success
 * it closes the dialog, stores inputName on the current player and updates the name in the main
 * UI; on failure it shows the message.
 */
using TMPro;
using UnityEngine;
using DoozyUI;
using System;

public class PlayerNameDialog : MonoBehaviour
{
    public UIElement BlackMask;
    public UIElement NamePanel;

    public TextMeshProUGUI DialogInfoText;
    public TextMeshProUGUI ConfirmButtonLabel;
    public TextMeshProUGUI PlaceholderText;
    public TextMeshProUGUI ResponseStatusText;

    public TMP_InputField NameInputField;

    /// <summary>
    /// Trimmed name from the last confirm click; it is read again when the response arrives, so the
    /// response applies the most recently submitted name.
    /// </summary>
    private string inputName;

    private void Start()
    {
        UpdateBasicLabels();
    }

    private void UpdateBasicLabels()
    {
        if (DialogInfoText != null)
        {
            string dialogInfo = LocalizationManager.GetText("NAME_CHANGE_UI_DIALOG_INFO_TEXT");
            DialogInfoText.text = dialogInfo;
        }

        if (ConfirmButtonLabel != null)
        {
            string dialogInfo = LocalizationManager.GetText("CONFIRMATION_OK");
            ConfirmButtonLabel.text = dialogInfo;
        }

        if (PlaceholderText != null)
        {
            string dialogInfo = LocalizationManager.GetText("NAME_CHANGE_UI_DIALOG_PLACEHOLDER_TEXT");
            PlaceholderText.text = dialogInfo;
        }
    }

    /// <summary>
    /// Called when user clicks the ok button
    /// </summary>
    public void OnConfirmButtonClick()
    {
        inputName = NameInputField.text;
        // Trim removes leading and trailing whitespace, so a name of only spaces becomes empty and
        // is rejected below.
        inputName = inputName.Trim();

        if (inputName == null || inputName.Length == 0)
        {
            string invalidNameText = LocalizationManager.GetText("GENERIC_ALERT_PLAYER_NAME_INVALID");
            ServerRespondedToNameChange(false, invalidNameText);
            return;
        }

        // Local play has no server round trip, and the name is non-empty at this point, so this
        // reports success straight away.
        if (GameStateManager.LocalPlay)
        {
            bool success = (inputName != null && inputName.Length > 0);
            ServerRespondedToNameChange(success, "Name too short");
        }
        else
        {
            // Send message to WSController to relay it
            string transformedName = inputName;

            // Encode non-acii characters
            transformedName = StringUtil.EncodeNonAsciiCharacters(transformedName);

            WebSocketCommunicator.Instance.RequestNameChange(transformedName);
        }
    }

    /// <summary>
    /// Called from WS Controller when data reaches to client. Called during splash screen and dialog open.
    /// </summary>
    public void ServerRespondedToNameChange(bool success, string message)
    {
        if (success)
        {
            // The dialog is closed before the name is stored and the main UI is updated.
            ToggleVisibility(false);

            // change local name also to use this variable on websocketcontroller sent message
            PlayerProfile.CurrentPlayer.Name = inputName;

            UIController.Instance.MainUIController.RefreshName(inputName);
        }
        else
        {
            // The message is shown under the input and the dialog stays open for another try.
            ResponseStatusText.text = message;
            ResponseStatusText.gameObject.SetActive(true);
        }
    }

    public void ToggleVisibility(bool flag)
    {
        // While visiting a hospital the dialog is neither shown nor hidden, and the error text is
        // left as it is.
        if (GameStateManager.IsVisitingHospital)
        {
            return;
        }

        // The mask and the panel are switched together; the error text is hidden either way, so an
        // old message does not show when the dialog opens again.
        UIUtil.ShowHideUiElement(BlackMask, flag);
        UIUtil.ShowHideUiElement(this.NamePanel, flag);

        // disable username error messages previously written
        ResponseStatusText.gameObject.SetActive(false);
    }

    public void OnShow()
    {
        // set the previous name as a filler
        NameInputField.text = PlayerProfile.CurrentPlayer.Name;
    }

    public void OnHide()
    {
        
    }

    public bool IsVisible()
    {
        // activeSelf reads only the panel's own flag, not whether its parents are active.
        return NamePanel.gameObject.activeSelf;
    }

    public void ZoomToDialog()
    {
        // skip for tests.
        if (GalvoviaSettings.EditorSkipEnabled)
        {
            // With the editor skip setting on, neither the camera move nor the dialog happens.
            return;
        }

        Vector3 newTarget = new Vector3(-0.5f, 0f, 4f);
        // The camera is moved over a fixed world point and zoomed to the minimum zoom level before
        // the dialog opens.
        CameraManager.Instance.AnimateCameraOverTarget(newTarget);

        CameraManager.Instance.AnimateCameraZoom(GalvoviaSettings.MinZoomLevel, 0.5f);

        ToggleVisibility(true);
    }
}
