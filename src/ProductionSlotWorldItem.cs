/*
 * Shows one production slot in the world and lets the player claim its finished item. The slot
 * comes from the production component that matches ProductionType, which is asked for the slot at
 * this object's sibling index. FixedUpdate reads that slot again on every physics step and
 * switches the locked, unlocked and box visuals. A click from a child Button or from the collider
 * runs OnClick, which claims the item through TryToClaim and plays particles when the claim
 * succeeds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ProductionSlotWorldItem : MonoBehaviour
{
	[SerializeField]
	public GameObject LockedSlotDisplay;

	[SerializeField]
	public GameObject UnlockedSlotDisplay;

	[SerializeField]
	public GameObject BoxDisplay;

	public WarehouseProductionType ProductionType;

	/// <summary>
	/// Picks the production source for ProductionType. It returns null when the owner (the player's
	/// warehouse or the research manager) does not exist yet, or when the type matches no case.
	/// </summary>
	private WarehouseProductionComponent prodComponent
	{
		get
		{
			switch (this.ProductionType)
			{
			case WarehouseProductionType.Regular:
				if (Warehouse.PlayerWarehouse != null)
				{
					return Warehouse.PlayerWarehouse.Production;
				}
				return null;
			case WarehouseProductionType.InstantBoosters:
				if (ResearchCraftManager.Instance != null)
				{
					return ResearchCraftManager.Instance.InstantProduction;
				}
				return null;
			case WarehouseProductionType.TimedBoosters:
				if (ResearchCraftManager.Instance != null)
				{
					return ResearchCraftManager.Instance.TimedProduction;
				}
				return null;
			}
			return null;
		}
	}

	private WarehouseProductionSlot prodSlot
	{
		get
		{
			if (this.prodComponent == null)
			{
				return null;
			}
			// The slot index is this object's position among its siblings, so reordering the
			// children in the hierarchy changes which slot each one shows.
			return this.prodComponent.GetSlot(base.transform.GetSiblingIndex());
		}
	}

	private void Start()
	{
		Button componentInChildren = base.GetComponentInChildren<Button>();
		if (componentInChildren != null)
		{
			componentInChildren.onClick.AddListener(new UnityAction(this.OnClick));
		}
		// Display references left empty in the inspector fall back to children named "locked",
		// "unlocked" and "item_box"; any that are still missing are skipped by RefreshDisplay.
		if (this.LockedSlotDisplay == null)
		{
			Transform locked = base.transform.FindDeepChild("locked");
			if (locked != null)
			{
				this.LockedSlotDisplay = locked.gameObject;
			}
		}
		if (this.UnlockedSlotDisplay == null)
		{
			Transform unlocked = base.transform.FindDeepChild("unlocked");
			if (unlocked != null)
			{
				this.UnlockedSlotDisplay = unlocked.gameObject;
			}
		}
		if (this.BoxDisplay == null)
		{
			Transform box = base.transform.FindDeepChild("item_box");
			if (box != null)
			{
				this.BoxDisplay = box.gameObject;
			}
		}
	}

	private void OnMouseUpAsButton()
	{
		this.OnClick();
	}

	private void FixedUpdate()
	{
		this.Refresh(this.prodSlot);
	}

	public void Refresh(WarehouseProductionSlot slot)
	{
		// A null slot counts as locked, which also covers the case where the production component
		// is missing.
		bool locked = slot == null;
		bool itemReady = slot != null && slot.CanClaimItem();
		this.RefreshDisplay(locked, itemReady);
	}

	private void RefreshDisplay(bool locked, bool itemReady)
	{
		if (this.LockedSlotDisplay != null)
		{
			this.LockedSlotDisplay.SetActive(locked);
		}
		if (this.UnlockedSlotDisplay != null)
		{
			this.UnlockedSlotDisplay.SetActive(!locked);
		}
		if (this.BoxDisplay != null)
		{
			// The box shows only when an item can be claimed and the player is not visiting a
			// hospital, which matches OnClick ignoring clicks in that state.
			this.BoxDisplay.SetActive(itemReady && !GameStateManager.IsVisitingHospital);
		}
	}

	public void OnClick()
	{
		if (GameStateManager.IsVisitingHospital)
		{
			return;
		}
		WarehouseProductionSlot prodSlot = this.prodSlot;
		if (prodSlot != null && prodSlot.CanClaimItem())
		{
			// The sprite is read before the claim, so the particle shows the item the slot held
			// when it was clicked.
			Sprite itemSprite = WarehouseItemDefinition.GetItemSprite(prodSlot.ItemType);
			if (this.TryToClaim())
			{
				Vector3 position = base.transform.position;
				float particleScale = 1f;
				if (this.ProductionType == WarehouseProductionType.InstantBoosters || this.ProductionType == WarehouseProductionType.TimedBoosters)
				{
					particleScale = 2.5f;
				}
				VFXManager.Instance.CreateWorldSpriteUpParticle(position, itemSprite, particleScale);
				VFXManager.Instance.CreateWorldParticles(base.transform.position + new Vector3(0f, 1f, 0f), WorldVFXType.StarBlueBlast);
			}
		}
	}

	public bool TryToClaim()
	{
		WarehouseProductionSlot prodSlot = this.prodSlot;
		if (prodSlot == null)
		{
			return false;
		}
		if (prodSlot.ClaimItem(false))
		{
			AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.SimpleBlip, -1f, default(Vector3));
			return true;
		}
		// Only a full warehouse produces a message; other failed claims just return false.
		if (!Warehouse.PlayerWarehouse.CanAddItem(prodSlot.ItemType, 1))
		{
			UIController.Instance.ShowInfoMessage(LocalizationManager.GetText("ITEMS_PURCHASE_WAREHOUSEFULL_TEXT"));
		}
		return false;
	}
}
