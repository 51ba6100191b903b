/*
 * Fills and shows the dialog listing what a purchased diamond package gave under the current
 * premium sale. Refresh is the entry point: it returns without showing anything when the sale does
 * not cover the package. Otherwise it takes base diamonds from the shop's package and each bonus
 * from the sale manager, and passes them to one refresher per reward row. Last, it shows the
 * dialog through its UI element. Most row refreshers show or hide the row's parent object from the
 * value, so empty rewards drop out, and the two fixed captions are localized once at Start.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PremiumSalePurchaseDialog : MonoBehaviour {
    [SerializeField]
    private TextMeshProUGUI GreatButtonLabel;

    [SerializeField]
    private TextMeshProUGUI YouReceivedTitle;

    [SerializeField]
    private TextMeshProUGUI BaseDiamondsLabel;

    [SerializeField]
    private TextMeshProUGUI BonusDiamondsLabel;

    [SerializeField]
    private TextMeshProUGUI BonusBlueprintsLabel;

    [SerializeField]
    private TextMeshProUGUI BonusBoxesLabel;
    [SerializeField]
    private Image BonusBoxesSprite;

    [SerializeField]
    private TextMeshProUGUI BonusFloorsLabel;
    [SerializeField]
    private Image BonusFloorsSprite;

    [SerializeField]
    private TextMeshProUGUI BonusOuterWallsLabel;
    [SerializeField]
    private Image BonusOuterWallsSprite;

    [SerializeField]
    private TextMeshProUGUI BonusInnerWallsLabel;
    [SerializeField]
    private Image BonusInnerWallsSprite;

    private void Start(){
        RefreshLocalizedLabels();
    }

    private void RefreshLocalizedLabels() {
        if (GreatButtonLabel != null) {
            string greatLabel = LocalizationManager.GetText("GENERIC_GREAT_TEXT");
            GreatButtonLabel.text = greatLabel;
        }
        if (YouReceivedTitle != null) {
            string youReceivedTitle = LocalizationManager.GetText("TRADE_OFFER_UI_YOU_RECEIVE_TEXT");
            YouReceivedTitle.text = youReceivedTitle;
        }
    }
    public void Refresh(DiamondPackageType packageType) {
        // If the package is not part of the current sale, the dialog keeps whatever it displayed
        // before and is not shown.
        if (!PremiumSaleManager.Instance.IsPackageAffectedByCurrentSale(packageType)) {
            return;
        }

        int baseDiamonds = PremiumShopManager.GetDiamondPackage(packageType).DiamondValue;
        RefreshBaseDiamonds(baseDiamonds);
        int bonusBlueprints = PremiumSaleManager.Instance.GetBonusSaleBlueprintsCount(packageType);
        RefreshBonusBlueprints(bonusBlueprints);
        int bonusDiamonds = PremiumSaleManager.Instance.GetBonusSaleDiamonds(packageType);
        RefreshBonusDiamonds(bonusDiamonds);
        int bonusBoxCount = PremiumSaleManager.Instance.GetBonusSaleBoxCount(packageType);
        GiftBoxType boxType = PremiumSaleManager.Instance.GetBonusSaleBoxType(packageType);
        RefreshBonusBoxes(boxType, bonusBoxCount);
        FloorPaintType[] floors = PremiumSaleManager.Instance.GetBonusFloors(packageType);
        RefreshBonusFloors(floors);
        OuterWallPaintType[] outerWalls = PremiumSaleManager.Instance.GetBonusOuterWalls(packageType);
        RefreshBonusOuterWalls(outerWalls);
        InnerWallPaintType[] innerWalls = PremiumSaleManager.Instance.GetBonusInnerWalls(packageType);
        RefreshBonusInnerWalls(innerWalls);
        // Shown last, after every row carries this package's values.
        ToggleVisibility(true);
    }

    public void RefreshBaseDiamonds(int amount) {
        if (BaseDiamondsLabel == null) {
            return;
        }
        // The row is the label's parent object: an amount of 0 or less hides it, while the text is
        // still written, e.g. 0 hides the row and sets "0".
        BaseDiamondsLabel.transform.parent.gameObject.SetActive(amount > 0);
        BaseDiamondsLabel.text = amount + "";
    }
    public void RefreshBonusDiamonds(int amount) {
        if (BonusDiamondsLabel == null) {
            return;
        }
        BonusDiamondsLabel.transform.parent.gameObject.SetActive(amount > 0);
        BonusDiamondsLabel.text = amount + "";
    }

    public void RefreshBonusBlueprints(int amount) {
        if (BonusBlueprintsLabel == null) {
            return;
        }
        BonusBlueprintsLabel.transform.parent.gameObject.SetActive(amount > 0);
        // Unlike the diamond rows, the text is rewritten only when there is something to show, so
        // a hidden row keeps its old number.
        if (amount > 0) {
            BonusBlueprintsLabel.text = amount + "";
        }
    }

    public void RefreshBonusBoxes(GiftBoxType boxType, int amount) {        
        if (BonusBoxesSprite != null) {
            // Box visibility is split. The sprite's parent follows the box type, and NONE hides
            // it. The label's parent follows the count. If both share one parent, the label's
            // check runs last and decides.
            BonusBoxesSprite.transform.parent.gameObject.SetActive(boxType != GiftBoxType.NONE);
            BonusBoxesSprite.sprite = GiftManager.GetGiftBoxSprite(boxType);
        }
        if (BonusBoxesLabel != null) {
            BonusBoxesLabel.text = amount + "";
            BonusBoxesLabel.transform.parent.gameObject.SetActive(amount > 0);
        }
    }

    public void RefreshBonusFloors(FloorPaintType[] floors) {
        // A null or empty list hides the row and returns; otherwise only the first paint is named
        // and pictured, and further entries are ignored.
        if (floors == null || floors.Length == 0) {
            if (BonusFloorsLabel != null) {
                BonusFloorsLabel.transform.parent.gameObject.SetActive(false);
            }
            return;
        }
        if (BonusFloorsLabel != null) {
            BonusFloorsLabel.text = PaintDefinition.GetFloorDefinition(floors[0]).GetName();
        }
        if (BonusFloorsSprite != null) {
            BonusFloorsSprite.sprite = PaintDefinition.GetFloorDefinition(floors[0]).GetSprite();
        }
    }
    /// <summary>
    /// Same pattern as floors for outer walls: null or empty hides the row, otherwise the first
    /// wall's name and sprite are used.
    /// </summary>
    public void RefreshBonusOuterWalls(OuterWallPaintType[] walls) {
        if (walls == null || walls.Length == 0) {
            if (BonusOuterWallsLabel != null) {
                BonusOuterWallsLabel.transform.parent.gameObject.SetActive(false);
            }
            return;
        }
        if (BonusOuterWallsLabel != null) {
            BonusOuterWallsLabel.text = PaintDefinition.GetOuterWallDefinition(walls[0]).GetName();
        }
        if (BonusOuterWallsSprite != null) {
            BonusOuterWallsSprite.sprite = PaintDefinition.GetOuterWallDefinition(walls[0]).GetSprite();
        }
    }

    public void RefreshBonusInnerWalls(InnerWallPaintType[] walls) {
        if (walls == null || walls.Length == 0) {
            if (BonusInnerWallsLabel != null) {
                BonusInnerWallsLabel.transform.parent.gameObject.SetActive(false);
            }
            return;
        }
        if (BonusInnerWallsLabel != null) {
            BonusInnerWallsLabel.text = PaintDefinition.GetInnerWallDefinition(walls[0]).GetName();
        }
        if (BonusInnerWallsSprite != null) {
            BonusInnerWallsSprite.sprite = PaintDefinition.GetInnerWallDefinition(walls[0]).GetSprite();
        }
    }

    /// <summary>
    /// Shows or hides through the DoozyUI element on this same object, passed to UIUtil.
    /// </summary>
    public void ToggleVisibility(bool flag) {
        var element = GetComponent<DoozyUI.UIElement>();
        UIUtil.ShowHideUiElement(element, flag);
    }

    // DoozyUI Animation callback
    public void OnShow() {
    }

    // DoozyUI Animation callback
    public void OnHide() {
    }
}
