/*
 * Shows one kind of patient thought as a row. Init fills in the advisor text, the icon and the
 * number of alert thoughts of that kind. Clicking shows that kind's thought bubbles, and the clear
 * button removes those thoughts and redraws the advisor list.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class PatientThoughtListItem : MonoBehaviour {

    public Image Image;
    public TextMeshProUGUI StatusText;

    private ThoughtType thoughtType;

    public GameObject ThoughtCounterBubble;
    public TextMeshProUGUI ThoughtCounterText;

    private bool showingThought;


    public void Start()
    {
        Button btn = GetComponent<Button>();

        if(btn != null)
        {
            btn.onClick.AddListener(ListItemClicked);
        }
    }

    public void Init(ThoughtType thoughtType)
    {
        this.thoughtType = thoughtType;

        showingThought = true;
        RefreshShownText();

        if(Image != null)
        {
            Image.sprite = PatientThoughtManager.GetSpriteForThought(this.thoughtType);
        }

        if(ThoughtCounterBubble != null)
        {
            int count = PatientThoughtManager.Instance.GetPatientAlertThoughtsCount(this.thoughtType);

            // A count of 1 hides the bubble; any other count shows it, and counts above 10 are
            // capped in the text. For example, 12 shows "10+" and 10 shows "10".
            if(count == 1)
            {
                ThoughtCounterBubble.gameObject.SetActive(false);
            }
            else
            {
                ThoughtCounterBubble.gameObject.SetActive(true);

                if(ThoughtCounterText != null)
                {
                    string countString = count.ToString();

                    if(count > 10)
                    {
                        countString = "10+";
                    }
                    ThoughtCounterText.text = countString;
                }
            }
        }
    }

    private void RefreshShownText()
    {
        if(StatusText == null)
        {
            return;
        }

        string thoughtDescription = string.Empty;

        if(showingThought)
        {
            thoughtDescription = PatientThoughtManager.GetPatientThought(this.thoughtType).AdvisorString;
        }
        else
        {
            thoughtDescription = PatientThoughtManager.GetPatientThought(this.thoughtType).AdvisorString;
        }

        StatusText.text = thoughtDescription;
    }

    #region Button Callbacks

    public void ListItemClicked()
    {
        PatientThoughtDisplayManager.Instance.ShowThoughtBubbles(thoughtType);
    }

    /// <summary>
    /// Flips showingThought and rewrites the status text from it.
    /// </summary>
    public void InfoButtonClicked()
    {
        showingThought = !showingThought;
        RefreshShownText();
    }

    public void ClearButtonClicked()
    {
        // Thoughts are removed before the refresh, so the advisor list no longer counts this type,
        // and this row is then hidden or reused for another type.
        PatientThoughtManager.Instance.RemoveThoughtsOfType(thoughtType);
        UIController.Instance.AdvisorUIController.Refresh();
        PatientThoughtDisplayManager.Instance.HideThoughtBubbles();
    }
    #endregion
}
