using DoozyUI;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls all general popup dialogs which show a headline, info text and 2 buttons
/// </summary>
public class GenericOptionDialog : UISingleton<GenericOptionDialog>
{
    [SerializeField] public TextMeshProUGUI TitleText;
    [SerializeField] public TextMeshProUGUI InfoText;
    [SerializeField] public TextMeshProUGUI ConfirmButtonText;
    [SerializeField] public TextMeshProUGUI CancelButtonText;

    private Action onConfirmAction;
    private Action onCancelAction;
    private bool hideOnaction;

    /// <summary>
    /// Generically shows a confirmation dialog. If nothing but <paramref name="title"/>, <paramref name="info"/>, <paramref name="onConfirm"/> and <paramref name="onCancel"/> is given then it will show default labels for both confirm and cancel.
    /// If you wish to have it custom do so by giving <paramref name="confirmBtnText"/> and <paramref name="cancelBtnText"/> another value you wish to have as your button labels.
    /// </summary>
    /// <param name="title">Dialog title</param>
    /// <param name="info">Dialog description</param>
    /// <param name="onConfirm">Called when player confirms an action</param>
    /// <param name="onCancel">Called when player cancels an action</param>
    /// <param name="hideOnAction">if set, hides dialog when an action is invoked</param>
    /// <param name="confirmBtnText">custom confirm button text</param>
    /// <param name="cancelBtnText">custom cancel button text</param>
    public static void ShowDialog(string title, string info, Action onConfirm, Action onCancel = null, bool hideOnAction = true, string confirmBtnText = "", string cancelBtnText = "")
    {
        // Without a scene instance the call is silently dropped, so neither callback will ever
        // run.
        if (UISingleton<GenericOptionDialog>.Instance == null)
        {
            return;
        }

        // Only an exact empty string falls back to the localized default; a null label is assigned
        // to the button as it is.
        if (confirmBtnText == string.Empty)
        {
            confirmBtnText = LocalizationManager.GetText("CONFIRMATION_OK");
        }

        if (cancelBtnText == string.Empty)
        {
            cancelBtnText = LocalizationManager.GetText("CONFIRMATION_CANCEL");
        }

        UISingleton<GenericOptionDialog>.Instance.UpdateTitle(title);
        UISingleton<GenericOptionDialog>.Instance.UpdateInfo(info);
        // Callbacks replace any held from an earlier call, so only the latest dialog's actions
        // fire; null means that button just closes or does nothing.
        UISingleton<GenericOptionDialog>.Instance.onConfirmAction = onConfirm;
        UISingleton<GenericOptionDialog>.Instance.onCancelAction = onCancel;
        UISingleton<GenericOptionDialog>.Instance.ConfirmButtonText.text = confirmBtnText;
        UISingleton<GenericOptionDialog>.Instance.CancelButtonText.text = cancelBtnText;
        // Stored per call, so a dialog opened with hideOnAction false stays up after a click until
        // something hides it.
        UISingleton<GenericOptionDialog>.Instance.hideOnaction = hideOnAction;

        UISingleton<GenericOptionDialog>.Instance.ToggleVisibility(true);
    }

    public void UpdateTitle(string title)
    {
        if (TitleText != null)
        {
            TitleText.text = title;
        }
    }

    public void UpdateInfo(string info)
    {
        if (InfoText != null)
        {
            InfoText.text = info;
        }
    }

    public void OnConfirmClick()
    {
        // The dialog is hidden before the callback runs, so a callback that opens another dialog
        // through ShowDialog is shown rather than hidden right after.
        if (hideOnaction)
        {
            ToggleVisibility(false);
        }

        if (onConfirmAction != null)
        {
            onConfirmAction();
        }
    }

    public void OnCancelClick()
    {
        if (hideOnaction)
        {
            ToggleVisibility(false);
        }

        if (onCancelAction != null)
        {
            onCancelAction();
        }
    }

    public void ToggleVisibility(bool flag)
    {
        UIElement mainUIElement = this.GetComponent<UIElement>();
        UIUtil.ShowHideUiElement(mainUIElement, flag);
    }

    public static void ShowResetHospitalDialog()
    {
        string title = LocalizationManager.GetText("SYSTEM_RESETHOSPITAL_NAME");
        string msg = LocalizationManager.GetText("SYSTEM_RESETHOSPITAL_DESC");

        // Confirming only leads to a second input dialog; cancel is null, so cancelling just
        // closes this one.
        Action confirmation = delegate { GenericInputDialog.ShowResetHospitalDialog(); };

        GenericOptionDialog.ShowDialog(title, msg, confirmation, null);
    }
}
