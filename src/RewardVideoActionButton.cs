/*
 * Base for buttons that request a reward video of a configured type and apply a subclass-defined
 * reward when it finishes. Start resolves the label and Button, writes the label, hooks the click,
 * wraps OnVideoComplete in one delegate, and caches child objects and images. Each physics tick
 * then updates visibility from ad readiness and tutorial state, plus the countdown and
 * "available/max" labels. A click passes RewardType and that delegate to
 * MobusiImplementation.Instance.RequestRewardVideo.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// Provides a way to inspect, modify and display reward video actions from a mobusi implementation
public abstract class RewardVideoActionButton : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI ButtonLabel;
    [SerializeField]
    private TextMeshProUGUI ButtonTitleLabel;
    [SerializeField]
    private TextMeshProUGUI NextRvTimerLabel;
    [SerializeField]
    private TextMeshProUGUI RvAvailableLabel;

    /// <summary>
    /// Snapshotted once in Start, so objects added under the button later are not shown or hidden
    /// by ToggleVisibility.
    /// </summary>
    GameObject[] children;
    System.Action onRewardVideoCompleteAction;

    [SerializeField]
    private RewardVideoType RewardType;

    [SerializeField]
    private bool GrayoutWhenUnavailable;
    private Image[] buttonGraphics;
    [SerializeField]
    private Button Button;

    protected abstract string GetButtonLabelText();
    protected abstract void OnVideoComplete();

    protected virtual void Start()
    {
        // The label must be resolved first, because RefreshButtonLabel returns early while
        // ButtonLabel is null.
        FindButtonLabel();
        RefreshButtonLabel();
        AddOnClickListener();

        // The lambda dispatches to the subclass override at call time and gives one delegate
        // instance that every request reuses.
        onRewardVideoCompleteAction = delegate
        {
            OnVideoComplete();
        };

        int children_count = transform.childCount;
        children = new GameObject[children_count];
        for (int i = 0; i < children_count; ++i)
        {
            children[i] = transform.GetChild(i).gameObject;
        }

        buttonGraphics = GetComponentsInChildren<Image>();
    }

    protected virtual void FindButtonLabel()
    {
        if (null != ButtonLabel)
        {
            return;
        }
        // Falls back to a child named "label" when no label was assigned in the inspector.
        Transform button = this.gameObject.transform.Find("label");
        if (null == button)
        {
            Debug.LogError("Could not find button label for reward video button named " + this.gameObject.name);
            return;
        }
        ButtonLabel = button.GetComponent<TextMeshProUGUI>();
    }

    protected virtual void RefreshButtonLabel()
    {
        if (null == ButtonLabel)
        {
            return;
        }

        string label = GetButtonLabelText();
        ButtonLabel.text = label;

        RefreshButtonTitleLabel();
    }

    private void RefreshButtonTitleLabel()
    {
        if (null != ButtonTitleLabel)
        {
            string fmt = LocalizationManager.GetText("RV_WATCH_AD_TITLE_TEXT");
            var label = string.Format(fmt, UIUtil.GetInlineIcon(UIUtil.IconType.PlayVideo));
            ButtonTitleLabel.text = label;
        }
    }

    private void RefreshRVTimerLabel()
    {
        if (null != NextRvTimerLabel)
        {
            var maxRvs = RewardVideoDefinition.GetMaxRVsOfType(RewardType);
            // The countdown is shown only when this type has a limit and fewer videos are
            // available than the maximum. For example, max 3 with 1 available shows it, while 3 of
            // 3 or a max of 0 hides it.
            bool status =  maxRvs > 0 && (MobusiImplementation.Instance.GetAvailableRv(RewardType) < maxRvs);
            if(NextRvTimerLabel.IsActive() != status)
            {
                NextRvTimerLabel.gameObject.SetActive(status);
            }
            if (status) // update label if shown
            {
                string label = LocalizationManager.GetText("RV_NEXT_RV_TIME_TEXT");
                string time = StringUtil.GetTimeString((float)TimeManager.GetSecondsUntil(MobusiImplementation.Instance.NextRvTime));
                label = string.Format(label, time);

                NextRvTimerLabel.text = label;
            }
        }
    }

    private void RefreshRvAvailableLabel()
    {
        if (null != RvAvailableLabel)
        {
            var label = string.Empty;
            var maxRvs = RewardVideoDefinition.GetMaxRVsOfType(RewardType);
            // A type whose maximum is 0 or less gets an empty label; otherwise the text reads like
            // "1/3".
            if (maxRvs > 0)
            {
                label = string.Format("{0}/{1}", MobusiImplementation.Instance.GetAvailableRv(RewardType), maxRvs);
            }

            RvAvailableLabel.text = label;
        }
    }

    private void AddOnClickListener()
    {
        if (null == Button)
        {
            Button = GetComponent<Button>();
        }
        if (null == Button)
        {
            Debug.LogError("Could not find button component for reward video button named " + this.gameObject.name);
            return;
        }
        Button.onClick.AddListener(OnClick);
    }

    public virtual void FixedUpdate()
    {
        if (!GameLoopController.ShouldRunUpdate())
        {
            return;
        }
        UpdateVisibility();
        RefreshRVTimerLabel();
        RefreshRvAvailableLabel();
    }

    protected virtual void UpdateVisibility()
    {
        bool shouldBeReady = ShouldShowButton();
        bool shouldForceHide = ShouldForceHideButton();
        ToggleVisibility(shouldBeReady, shouldForceHide);
    }

    protected virtual bool ShouldShowButton()
    {
        return MobusiImplementation.Instance.IsRewardVideoReady(RewardType);
    }

    private bool ShouldForceHideButton()
    {
        // Starting at true makes the result equal to whether a guided tutorial is active.
        bool result = true;
        result = result && TutorialManager.Instance.IsGuidedTutorialActive;
        return result;
    }

    private void ToggleVisibility(bool flag, bool forceHide)
    {
        // Grayout mode keeps the button visible but swaps every cached Image to the grayscale
        // material and toggles interactability. A null material restores the default. Force-hiding
        // always takes the other branch.
        if (GrayoutWhenUnavailable && !forceHide)
        {
            for (int i = 0; i < buttonGraphics.Length; ++i)
            {
                var desiredMaterial = flag ? null : ResourcesManager.Instance.GrayscaleMat;
                buttonGraphics[i].material = desiredMaterial;
            }
            if (null != this.Button)
            {
                Button.interactable = flag;
            }
        }
        else
        {
            // Hiding the children rather than this object keeps this component active, so
            // FixedUpdate keeps running and can show them again once a video is ready.
            flag = flag && !forceHide;
            for (int i = 0; i < children.Length; ++i)
            {
                if (null != children[i] && children[i].activeSelf != flag)
                {
                    children[i].SetActive(flag);
                }
            }
        }
    }

    private void OnClick()
    {
        MobusiImplementation.Instance.RequestRewardVideo(RewardType, onRewardVideoCompleteAction);
    }
}
