/*
 * Provides one text-input popup that stores a confirm callback, which receives the typed text, and
 * an optional cancel callback. Either button hides the popup only when its callback is null. The
 * static reset flow uses it to make the player type a random code before the hospital is wiped and
 * started again.
 */
using System;
using DoozyUI;
using TMPro;
using UnityEngine;

public class GenericInputDialog : MonoBehaviour
{
    private static GenericInputDialog instance;
    public static GenericInputDialog Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GenericInputDialog>();
            }

            return instance;
        }
    }

    public TextMeshProUGUI TitleText;
    public TextMeshProUGUI InfoText;
    public TMP_InputField InputField;
    
    private Action<string> onConfirmInputAction;
    private Action onCancelAction;

    #region MonoBehaviour Methods

    private void Start()
    {
        if (instance == null)
        {
            instance = this;
        }

        ToggleVisibility(false);
    }

    #endregion MonoBehaviour Methods

    #region Public methods

    public void ShowInputDialog(string titleText, string infoText, Action<string> onConfirm, Action onCancel)
    {
        this.TitleText.text = titleText;
        this.InfoText.text = infoText;
        this.onConfirmInputAction = onConfirm;
        this.onCancelAction = onCancel;

        ToggleVisibility(true);
    }

    public void PlayerConfirmedInput()
    {
        string input = InputField.text;
        // With a confirm callback set, the popup stays visible unless the callback hides it; the
        // reset callback hides it explicitly only on a mismatch.
        if (onConfirmInputAction != null)
        {
            onConfirmInputAction(input);
        }
        else
        {
            ToggleVisibility(false);
        }
    }

    public void PlayerCancelled()
    {
        if (onCancelAction != null)
        {
            onCancelAction();
            return;
        }

        ToggleVisibility(false);
    }

    #endregion Public methods

    #region Toggling

    public void ToggleVisibility(bool flag)
    {
        var element = GetComponent<UIElement>();
        UIUtil.ShowHideUiElement(element, flag);
    }

    public bool IsVisible()
    {
        // Reads the GameObject's active flag rather than the UIElement's visibility state.
        return this.gameObject.activeSelf;
    }

    #endregion

    #region Generic Actions

    public static void ShowResetHospitalDialog()
    {
        string groanText = LocalizationManager.GetText("INFOMESSAGES_RESET_CONFIRM_TITLE");
        // The integer upper bound is exclusive, so the code ranges from 100000 to 999998 and
        // always has six digits.
        int randNum = UnityEngine.Random.Range(100000, 999999);
        string infoText = string.Format(LocalizationManager.GetText("INFOMESSAGES_RESET_TYPECODE_TEXT"), randNum);

        Action<string> onConfirm = (string input) =>
        {
            string tmpRandNum = randNum.ToString();
            // The input must equal the code's decimal text exactly, so extra spaces or any other
            // text count as a mismatch and cancel the reset.
            bool isMatching = string.Compare(tmpRandNum, input) == 0;
            if (isMatching)
            {
                HospitalResetConfirmed();
            }
            else
            {
                Instance.ToggleVisibility(false);
                UIController.Instance.ShowInfoMessage(LocalizationManager.GetText("INFOMESSAGES_RESET_CANCELLED_TEXT"));
            }
        };

        // No cancel callback is given, so cancelling just hides the popup. The input field is
        // focused after the popup is shown.
        Instance.ShowInputDialog(groanText, infoText, onConfirm, null);
        Instance.InputField.Select();
    }

    public static void HospitalResetConfirmed()
    {
        UIController.Instance.HideAllUIElements();
        UIController.Instance.ShowInfoMessage(LocalizationManager.GetText("INFOMESSAGES_RESET_CONFIRMED_TEXT"));

        AnalyticsManager.HospitalReset();

        // Flags the profile as reset and newly registered before the hospital is cleared and
        // started again.
        PlayerProfile.CurrentPlayer.HasResetData = true;
        PlayerProfile.CurrentPlayer.IsNewlyRegistered = true;
        Hospital.ClearHospital();

        GameLoopController.Instance.StartHospital();
    }

    #endregion //Generic Actions
}
