/*
 * Extends the basic warehouse cell for equipment lists: it shows the stock count, greys out every
 * child image when none is in stock, allows clicks only with stock, and swaps its background for
 * the selected state. A static SelectedItem, shared like the slot selection, keeps one highlighted
 * cell. RefreshPersonEffects writes a one-line summary of the item's bonuses to the bottom text,
 * chosen by the kind of item and by the person the slot targets.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Text;

public class EquipmentUIItem : WarehouseUIItem
{
    public TextMeshProUGUI StoredText;
    public Sprite SelectedBg;
    public Sprite UnselectedBg;

    public TextMeshProUGUI BottomText;

    private Image[] allImages;

    protected override void Awake()
    {
        base.Awake();
        // Cached once, so images added later are not greyed by UpdateImagesMaterial.
        allImages = GetComponentsInChildren<Image>();
    }

    public override void Refresh()
    {
        base.Refresh();
        // With no item the stock text and bottom text are left as they were.
        if (ItemType == WarehouseItemType.none)
        {
            return;
        }

        // Cleared here so a reused cell shows no stale effects until RefreshPersonEffects writes
        // new ones.
        UpdateBottomText(string.Empty);

        int stocked = Warehouse.PlayerWarehouse.GetItemStocks(ItemType);
        UpdateStoredText(stocked);
        // Out of stock (0) uses the grayscale material; any other count sets null, which returns
        // the images to their default material.
        UpdateImagesMaterial(stocked == 0);        
    }

    /// <summary>
    /// Shared by every cell; assigning through SelectedItem unhighlights the previous cell before
    /// highlighting the new one.
    /// </summary>
    private static EquipmentUIItem selectedItem;
    public static EquipmentUIItem SelectedItem
    {
        get
        {
            return selectedItem;
        }
        set
        {
            if (selectedItem != null)
            {
                selectedItem.RefreshSelected(false);
            }
            selectedItem = value;

            if (selectedItem != null)
            {
                selectedItem.RefreshSelected(true);
            }
        }
    }

    public virtual void RefreshPersonEffects(Person person)
    {
        // Room equipment is checked first, then staff equipment; only other items, which are
        // boosters here, use the person, and without a person the bottom text stays empty.
        if (WarehouseItemDefinition.IsItemRoomEquippable(ItemType))
        {
            ShowRoomEquipmentEffects();
        }
        else if (WarehouseItemDefinition.IsItemEquippable(ItemType))
        {
            ShowStaffEquipmentEffects();

        }
        else
        {
            if (person == null)
            {
                return;
            }
            Patient patient = person as Patient;
            // A patient is tried before staff; a person that is neither gets no effects line.
            if (patient != null)
            {
                ShowPatientBoosterEffects(patient);
            }
            else
            {
                Staff staff = person as Staff;
                if (staff != null)
                {
                    ShowStaffBoosterEffects(staff);
                }
            }
        }
    }

    public virtual void UpdateStoredText(int stocked)
    {
        if (StoredText != null)
        {
            string text = stocked.ToString();
            StoredText.text = text;
        }
    }

    public void UpdateBottomText(string text)
    {
        if (BottomText != null)
        {
            BottomText.text = text;
        }
    }

    public void UpdateImagesMaterial(bool grayscale)
    {
        Material newMat = grayscale ? ResourcesManager.Instance.GrayscaleMat : null;
        for (int i = 0; i < allImages.Length; i++)
        {
            if (allImages[i] != null)
            {
                allImages[i].material = newMat;
            }
        }
    }

    public override void OnClick()
    {
        if (!CanClick())
        {
            return;
        }
        base.OnClick();

        // Selection is set only after the base click has passed CanClick and run the click action.
        SelectedItem = this;
    }

    protected override bool CanClick()
    {
        int stocked = Warehouse.PlayerWarehouse.GetItemStocks(ItemType);
        // Gates both this OnClick and the base one, so an item with no stock neither selects nor
        // fires the click action.
        return stocked > 0;
    }

    public void RefreshSelected(bool selected)
    {
        Sprite newSprite = selected ? SelectedBg : UnselectedBg;
        // A missing sprite for either state leaves the background unchanged.
        if (Background != null && newSprite != null)
        {
            Background.sprite = newSprite;
        }
    }

    private void ShowStaffEquipmentEffects()
    {
        int skillBonus = WarehouseItemDefinition.GetItemSkillBonus(ItemType);
        int charismaBonus = WarehouseItemDefinition.GetItemCharismaBonus(ItemType);
        int staminaBonus = WarehouseItemDefinition.GetItemStaminaBonus(ItemType);

        StringBuilder builder = new StringBuilder();

        // Only positive bonuses appear, e.g. skill 2, charisma 0, stamina 1 gives the skill icon "
        // +2 " followed by the stamina icon " +1".
        if (skillBonus > 0)
        {
            builder.Append(UIUtil.GetInlineIcon(UIUtil.IconType.Skill));
            builder.Append(" +");
            builder.Append(skillBonus);
            builder.Append(" ");
        }

        if (charismaBonus > 0)
        {
            builder.Append(UIUtil.GetInlineIcon(UIUtil.IconType.Charisma));
            builder.Append(" +");
            builder.Append(charismaBonus);
            builder.Append(" ");
        }

        if (staminaBonus > 0)
        {
            builder.Append(UIUtil.GetInlineIcon(UIUtil.IconType.Stamina));
            builder.Append(" +");
            builder.Append(staminaBonus);
        }

        UpdateBottomText(builder.ToString());
    }

    private void ShowRoomEquipmentEffects()
    {
        int incomeBonus = WarehouseItemDefinition.GetItemRoomIncomeBonus(ItemType);
        int healthBonus = WarehouseItemDefinition.GetItemRoomHealthBonus(ItemType);
        int happinessBonus = WarehouseItemDefinition.GetItemRoomHappinessBonus(ItemType);
        int waitTimeBonus = WarehouseItemDefinition.GetItemRoomTimeBonus(ItemType);

        StringBuilder builder = new StringBuilder();

        if (incomeBonus > 0)
        {
            builder.Append(UIUtil.GetInlineIcon(UIUtil.IconType.Coin));
            builder.Append(" +");
            builder.Append(incomeBonus);
            builder.Append(" ");
        }

        if (healthBonus > 0)
        {
            builder.Append(UIUtil.GetInlineIcon(UIUtil.IconType.RedCross));
            builder.Append(" +");
            builder.Append(healthBonus);
            builder.Append(" ");
        }

        if (happinessBonus > 0)
        {
            builder.Append(UIUtil.GetInlineIcon(UIUtil.IconType.HappyFace));
            builder.Append(" +");
            builder.Append(happinessBonus);
            builder.Append(" ");
        }

        if (waitTimeBonus > 0)
        {
            // The wait-time bonus is shown as a reduction, with a minus sign and the localized
            // seconds text.
            builder.Append(UIUtil.GetInlineIcon(UIUtil.IconType.Clock));
            builder.Append(" -");
            string waitTimeText = string.Format(LocalizationManager.GetText("TIME_SECONDS"), waitTimeBonus);
            builder.Append(waitTimeText);
        }

        UpdateBottomText(builder.ToString());
    }

    private void ShowPatientBoosterEffects(Patient patient)
    {
        if (patient == null || patient.Illness == null)
        {
            return;
        }

        Illness illness = patient.Illness;

        string effectsText = string.Empty;
        string innerText = string.Empty;

        string signColor;
        string iconsColor;

        string plus = "+";
        string minus = "-";
        string sign;

        float healthBonus = WarehouseItemDefinition.GetPatientEffectiveHealthBonus(ItemType);
        float happinessBonus = WarehouseItemDefinition.GetPatientEffectiveHappinessBonus(ItemType);

        bool notCuring = patient.Illness.IsCureEffective(ItemType);

        // IsCureEffective true gives a green plus, false a red minus, and that sign and colour
        // apply to both health and happiness.
        if (notCuring)
        {
            sign = plus;
            signColor = Constants.HexColorGreen;
        } else
        {
            sign = minus;
            signColor = Constants.HexColorRed;
        }

        string healthEffect = string.Empty;
        if (healthBonus > 0)
        {
            // The "0%" format multiplies by 100 and rounds to a whole number, e.g. 0.25 becomes
            // "25%".
            healthEffect = UIUtil.GetInlineIcon(UIUtil.IconType.RedCross) + sign + string.Format("{0:0%}", healthBonus) + " ";
        }

        string happinessEffect = string.Empty;
        if (happinessBonus > 0)
        {
            happinessEffect = UIUtil.GetInlineIcon(UIUtil.IconType.HappyFace) + sign + string.Format("{0:0%}", happinessBonus);
        }

        innerText = healthEffect + happinessEffect;
        effectsText = UIUtil.GetColoredText(signColor, innerText);

        UpdateBottomText(effectsText);
    }

    private void ShowStaffBoosterEffects(Staff staff)
    {
        if (staff == null)
        {
            return;
        }

        string effectsText = string.Empty;

        string plus = "+";

        // Handymen are measured against their maximum supplies rather than their total stamina
        // when converting the energy bonus.
        int staminaLimit = staff.GetTotalStamina();
        Handyman handyman = staff as Handyman;
        if (handyman != null)
        {
            staminaLimit = handyman.GetMaxSupplies();
        }

        string energyEffect = string.Empty;
        float energyBonus = WarehouseItemDefinition.GetEffectiveStaffEnergyBonus(ItemType, staminaLimit);
        if (energyBonus > 0)
        {
            // Staff booster effects always use a plus sign and no colour, unlike patient boosters.
            energyEffect = UIUtil.GetInlineIcon(UIUtil.IconType.Energy) + plus + string.Format("{0:0%}", energyBonus) + " ";
        }

        string happinessEffect = string.Empty;
        float happinessBonus = WarehouseItemDefinition.GetStaffEffectiveHappinessBonus(ItemType);
        if (happinessBonus > 0)
        {
            happinessEffect = UIUtil.GetInlineIcon(UIUtil.IconType.HappyFace) + plus + string.Format("{0:0%}", happinessBonus);
        }

        effectsText = energyEffect + happinessEffect;

        UpdateBottomText(effectsText);
    }
}
