/*
 * Shop card for one room type, built on the shared card base but using room definitions and room
 * manager counts. Refresh adds a placed-versus-allowed count, which recolors the card at the
 * limit, and a build time, which is zero when a stored room exists. The price area likewise shows
 * a stored-room count instead of coins when rooms are in storage. A room counts as locked when the
 * player's level allows none of its type, which hides the count and build time panels. Purchase
 * checks eligibility first and, on refusal, picks one explanation in a fixed order.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopCardRoom : ShopCard {
    public RoomType RoomType;

    public GameObject PlacedRoomCountPanel;
    public TextMeshProUGUI PlacedRoomCountText;
    public GameObject RoomBuildTimePanel;
    public TextMeshProUGUI RoomBuildTimeText;

    public Image PriceCoinImage;
    public Image StoredBoxImage;

    public void Init(RoomType type) {
        RoomType = type;
        Refresh();
    }

    public override void Refresh() {
        base.Refresh();
        RefreshRoomCount();
        RefreshRoomBuildTime();
    }

    private void RefreshRoomCount() {
        var totalAllowedRooms = RoomDefinition.GetAllowedRoomsForType(RoomType, PlayerProfile.CurrentPlayer.Level);
        var placedRooms = RoomManager.GetPlacedRoomsCount(RoomType, false);
        // Construction sites count against the limit too, e.g. 2 placed plus 1 under construction
        // with 3 allowed shows "3 / 3" and marks the card as full.
        placedRooms += RoomManager.GetConstructionSitesCount(RoomType);

        if (PlacedRoomCountText != null) {
            PlacedRoomCountText.text = string.Format("{0} / {1}", placedRooms, totalAllowedRooms);
        }
        // set color if maximum amount of rooms reached
        RefreshCardColor(placedRooms >= totalAllowedRooms);
    }

    protected override void RefreshLockedDisplay() {
        base.RefreshLockedDisplay();
        if (IsLocked()) {
            HideElementsWhenLocked();
        }
        else {
            ShowElementsWhenUnlocked();
        }
    }

    protected override string GetLockedText() {
        if (!IsLocked()) {
            return string.Empty;
        }
        var levelReq = RoomDefinition.GetRoomUnlockLevel(RoomType);
        levelReq = PlayerProfile.GetUserDisplayLevel(levelReq);
        var message = string.Format(LocalizationManager.GetText("GENERIC_ALERT_LOCKED_REACHLEVEL"), levelReq);
        return message;
    }

    private void RefreshRoomBuildTime() {
        if (RoomBuildTimeText != null) {
            var storedRoomCount = RoomManager.GetStoredRoomsOfType(RoomType);
            // A stored room is placed without building, so zero time is shown.
            if (storedRoomCount > 0) {
                RoomBuildTimeText.text = StringUtil.GetTimeString(0); // instant build time
            }
            else {
                RoomBuildTimeText.text = StringUtil.GetTimeString(RoomManager.GetRoomConstructionTime(RoomType));
            }
        }
    }

    protected override void RefreshCardPrice() {
        int storedRooms = RoomManager.GetStoredRoomsOfType(RoomType);
        // Stored rooms replace the price: the coin icon swaps for the box icon and the text gives
        // how many are stored. Only without stored rooms does the base card write the price.
        if (storedRooms > 0) {
            PriceCoinImage.gameObject.SetActive(false);
            StoredBoxImage.gameObject.SetActive(true);
            string priceText = string.Format(LocalizationManager.GetText("ROOM_MISC_STORED_TEXT"), storedRooms);
            cardPriceText.text = priceText;
        }
        else {
            PriceCoinImage.gameObject.SetActive(true);
            StoredBoxImage.gameObject.SetActive(false);
            base.RefreshCardPrice();
        }
    }

    private void HideElementsWhenLocked() {
        PlacedRoomCountPanel.gameObject.SetActive(false);
        RoomBuildTimePanel.gameObject.SetActive(false);
        LockedPanel.SetActive(true);
    }

    private void ShowElementsWhenUnlocked() {
        PlacedRoomCountPanel.gameObject.SetActive(true);
        RoomBuildTimePanel.gameObject.SetActive(true);
        LockedPanel.SetActive(false);
    }

    protected override bool TryToPurchase() {
        bool success = RoomManager.CanPurchaseRoom(RoomType);
        if (success) {
            // The UI state is refreshed only if BuyNewRoom succeeds, while the method's return
            // value reflects the CanPurchaseRoom check.
            if (GameController.Instance.BuyNewRoom(RoomType)) {
                UIController.Instance.UpdateUIState();
            }
        }
        else {
            // Refusal reasons are checked in order: construction not allowed, level too low, not
            // enough coins, and otherwise the room limit for this type, whose message quotes the
            // allowed count.
            if (!RoomManager.IsConstructionAllowed()) {
                UIController.Instance.ShowInfoMessage(LocalizationManager.GetText("ROOM_MISC_UNDERCONSTRUCTION_TEXT"));
            }
            else if (PlayerProfile.CurrentPlayer.Level < RoomDefinition.GetRoomUnlockLevel(RoomType)) {
                var levelReq = PlayerProfile.GetUserDisplayLevel(RoomDefinition.GetRoomUnlockLevel(RoomType));
                var message = string.Format(LocalizationManager.GetText("GENERIC_ALERT_LOCKED_REACHLEVEL"), levelReq);
                UIController.Instance.ShowInfoMessage(message);
            }
            else if (!PlayerProfile.CurrentPlayer.CanPay(RoomDefinition.GetRoomPrice(RoomType), Currency.Regular)) {
                GenericAdvisorDialog.Instance.ShowMissingCurrencyDialog(GetCurrency());
            }
            else {
                int allowedRooms = RoomDefinition.GetAllowedRoomsForType(RoomType, PlayerProfile.CurrentPlayer.Level);
                string baseMessage = string.Format(LocalizationManager.GetText("ROOM_MISC_ALREADYOWN_TEXT"), allowedRooms);
                UIController.Instance.ShowInfoMessage(baseMessage);
            }
        }

        return success;
    }

    protected override string GetName() {
        return RoomDefinition.GetRoomName(RoomType);
    }

    protected override long GetPrice() {
        return RoomDefinition.GetRoomPrice(RoomType);
    }

    protected override Sprite GetSprite() {
        return RoomDefinition.GetRoomIcon(RoomType);
    }

    protected override string GetBackText() {
        return RoomDefinition.GetRoomDescription(RoomType);
    }

    protected override bool IsLocked() {
        int allowedRooms = RoomDefinition.GetAllowedRoomsForType(RoomType, PlayerProfile.CurrentPlayer.Level);
        // Locked means zero allowed rooms at the current level, rather than the unlock level
        // comparison used in the purchase path.
        return allowedRooms == 0;
    }
}

/// <summary>
/// One list entry for the room scroller, naming the room type that a card is initialised with.
/// </summary>
[Serializable]
public class ShopCardRoomData {
    public RoomType RoomType;

    public ShopCardRoomData(RoomType type) {
        RoomType = type;
    }
}
