/*
 * Displays one person in a room's queue list. Init sets the background and portrait for a person,
 * or clears them for null, and FixedUpdate redraws the health and happiness bars on every physics
 * step. Clicking the item makes it the single static SelectedItem, which turns on its highlight
 * and its move buttons. The move buttons shift the person in the current room's queue and ask the
 * parent RoomQueueController to redraw. The item then reselects whichever item now shows that
 * person, because a redraw reassigns people to items.
 */
using UnityEngine;
using UnityEngine.UI;


public class PersonQueueItem : MonoBehaviour
{
    #region UI variables

    [SerializeField]
    private Image personPortrait;

    [SerializeField]
    private LoaderBarWithIcon personHealthBar;

    [SerializeField]
    private LoaderBarWithIcon personHappinessBar;

    [SerializeField]
    private GameObject regularPersonBg;

    [SerializeField]
    private GameObject vipPersonBg;

    [SerializeField]
    private GameObject selectedPersonBg;

    [SerializeField]
    private GameObject vipBannerImage;

    [SerializeField]
    private Button movePersonUpButton;

    [SerializeField]
    private Button movePersonDownButton;

    #endregion

    // Only one can be selected at a time
    private static PersonQueueItem selectedItem;
    /// <summary>
    /// Setting this turns off the previous item's highlight before turning on the new one's.
    /// Assigning null just clears the selection, and assigning the item that is already selected
    /// leaves it selected.
    /// </summary>
    public static PersonQueueItem SelectedItem
    {
        get { return selectedItem; }
        set
        {
            if (selectedItem != null)
            {
                selectedItem.ToggleSelected(false);
            }

            selectedItem = value;

            if (selectedItem != null)
            {
                selectedItem.ToggleSelected(true);
            }
        }
    }

    #region Logic variables

    private Person attachedPerson;

    private RoomQueueController parentPanel;

    #endregion

    #region Unity methods

    private void Awake()
    {
        // GetComponentInChildren also searches this object itself and wires only the first Button
        // it finds, so that button becomes the click target for selecting the item.
        Button listItemButton = GetComponentInChildren<Button>();
        if (listItemButton != null)
        {
            listItemButton.onClick.AddListener(this.ListItemClicked);
        }

        if (movePersonUpButton != null)
        {
            movePersonUpButton.onClick.AddListener(this.MovePersonUpButtonClicked);
        }

        if (movePersonDownButton != null)
        {
            movePersonDownButton.onClick.AddListener(this.MovePersonDownButtonClicked);
        }

        // Searches this object and its ancestors. If no RoomQueueController is found it stays
        // null, and moving a person then doesn't redraw the list or reselect anything.
        parentPanel = GetComponentInParent<RoomQueueController>();
    }

    #endregion

    /// <summary>
    /// The parent calls Init(null) on every item before each redraw and then calls Init again with
    /// the person for that slot, so the person shown here can change while the selection stays on
    /// this item.
    /// </summary>
    public void Init(Person person)
    {
        attachedPerson = person;

        RefreshBgDisplay(person);
        RefreshPortrait(person);
    }

    /// <summary>
    /// Runs on every physics step so the bars follow the patient's changing stats; when
    /// attachedPerson is null the bars are hidden instead.
    /// </summary>
    private void FixedUpdate()
    {
        RefreshStatBars(attachedPerson);
    }

    private void RefreshBgDisplay(Person person)
    {
        Patient patient = person as Patient;
        // A null person, or a Person that isn't a Patient, turns every background off. A VIP
        // patient shows the VIP background and banner, and any other patient shows the regular
        // background.
        bool showRegularBg = patient != null && patient.PatientClass != PatientClass.Vip;
        bool showVipBg = patient != null && patient.PatientClass == PatientClass.Vip;

        if (regularPersonBg != null)
        {
            regularPersonBg.SetActive(showRegularBg);
        }

        if (vipPersonBg != null)
        {
            vipPersonBg.SetActive(showVipBg);
        }

        if (vipBannerImage != null)
        {
            vipBannerImage.SetActive(showVipBg);
        }
    }

    private void RefreshPortrait(Person person)
    {
        if (personPortrait != null)
        {
            if (person == null)
            {
                personPortrait.gameObject.SetActive(false);
                return;
            }

            Sprite personSprite = null;
            if (person is Patient)
            {
                Patient patient = person as Patient;

                personSprite = PersonManager.GetPatientPortrait(patient.PatientSubClass, patient.Illness.IllnessType);
            }

            if (personSprite != null)
            {
                personPortrait.sprite = personSprite;
                personPortrait.gameObject.SetActive(true);
            }
        }
    }

    private void RefreshStatBars(Person person)
    {
        bool show = person != null;

        // Hide the entire display in place of the default background
        if (personHealthBar != null)
        {
            personHealthBar.gameObject.SetActive(show);
        }

        if (personHappinessBar != null)
        {
            personHappinessBar.gameObject.SetActive(show);
        }

        if (show == false)
        {
            return;
        }

        Patient patient = person as Patient;
        if (patient == null)
        {
            return;
        }

        if (personHealthBar != null)
        {
            // Change health bar and text
            personHealthBar.ChangeBarFill(patient.Health, patient.MaxHealth, /*hideBar=*/false);
            // The cast truncates, so a health of 72.9 is shown as 72.
            int health = (int)patient.Health;
            personHealthBar.ChangeText(health.ToString());
        }

        if (personHappinessBar != null)
        {
            // Change happiness bar and text
            personHappinessBar.ChangeBarFill(patient.Happiness, patient.MaxHappiness, false);
            int happiness = (int)patient.Happiness;
            personHappinessBar.ChangeText(happiness.ToString());
        }
    }

    #region Button methods

    public void ListItemClicked()
    {
        if (attachedPerson == null)
        {
            return;
        }

        // An empty slot with no attached person can't be selected.
        SelectedItem = this;
    }

    private void ToggleSelected(bool flag)
    {
        if (selectedPersonBg != null)
        {
            selectedPersonBg.SetActive(flag);
        }

        if (movePersonDownButton != null)
        {
            movePersonDownButton.gameObject.SetActive(flag);
        }

        if (movePersonUpButton != null)
        {
            movePersonUpButton.gameObject.SetActive(flag);
        }
    }

    private void MovePersonUpButtonClicked()
    {
        // Movement is an index offset in the room queue: -1 moves the person one place toward
        // index 0, the top of the displayed list, and +1 moves them one place the other way.
        MovePersonInQueue(-1);
    }

    private void MovePersonDownButtonClicked()
    {
        MovePersonInQueue(1);
    }

    private void MovePersonInQueue(int movement)
    {
        if (GameController.Instance.CurrentRoom == null || attachedPerson == null)
        {
            return;
        }

        // Captured before redrawing because RefreshRoomQueue reinitializes this item, after which
        // attachedPerson may be someone else. Reselecting by person keeps the highlight on the
        // person who was moved.
        Person personToSwap = attachedPerson;

        GameController.Instance.CurrentRoom.MovePersonInQueue(attachedPerson, movement);

        if (parentPanel != null)
        {
            parentPanel.RefreshRoomQueue();

            parentPanel.SelectPersonInQueue(personToSwap);
        }
    }

    #endregion

    // Used by parent controller to determine selection status
    public bool IsDisplayingPerson(Person person)
    {
        return attachedPerson == person;
    }
}
