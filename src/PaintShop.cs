/*
 * Tracks three paint slots (outer wall, inner wall, floor) on one lazily created shared instance:
 * the set of owned paints, the applied paint and a preview paint for each. Init or a saved
 * PaintShopContainer must fill the owned sets before any Set or Buy call, because those read the
 * sets without a null check. The Set methods update this state and then push the paint to the
 * scene, except when GalvoviaSettings.IsTesting is on. Buy adds to the owned set and usually
 * applies the paint at once. SetCurrentPaints drops any preview and restores the applied paints.
 */
using System;
using System.Collections.Generic;

public class PaintShop {

    private static PaintShop instance;
    /// <summary>
    /// Created on the first read, so every caller shares one instance even if none was ever
    /// assigned.
    /// </summary>
    public static PaintShop Instance {
        get {
            if (instance == null)
            {
                instance = new PaintShop();
            }
            return instance;
        }
        private set {
            instance = value;
        }
    }

    /// <summary>
    /// These stay null until Init or PaintShopContainer.InitPaintShop runs, which is why the
    /// IsOwned methods check for null.
    /// </summary>
    public HashSet<OuterWallPaintType> OwnedOuterWallPaints;
    public HashSet<InnerWallPaintType> OwnedInnerWallPaints;
    public HashSet<FloorPaintType> OwnedFloorPaints;

    public OuterWallPaintType CurrentOuterWallPaint;
    public InnerWallPaintType CurrentInnerWallPaint;
    public FloorPaintType CurrentFloorPaint;

    /// <summary>
    /// None here means no preview is active; the card data classes treat a slot as selected only
    /// while its preview is None.
    /// </summary>
    public OuterWallPaintType CurrentPreviewOuterWallPaint;
    public InnerWallPaintType CurrentPreviewInnerWallPaint;
    public FloorPaintType CurrentPreviewFloorPaint;

    /// <summary>
    /// Starting state: Basic is owned and applied in all three slots, and the Set calls put the
    /// matching materials on the scene.
    /// </summary>
    public void Init() {
        OwnedOuterWallPaints = new HashSet<OuterWallPaintType>() { OuterWallPaintType.Basic };
        OwnedInnerWallPaints = new HashSet<InnerWallPaintType>() { InnerWallPaintType.Basic };
        OwnedFloorPaints = new HashSet<FloorPaintType>() { FloorPaintType.Basic };

        CurrentOuterWallPaint = OuterWallPaintType.Basic;
        CurrentInnerWallPaint = InnerWallPaintType.Basic;
        CurrentFloorPaint = FloorPaintType.Basic;

        SetOuterWallPaint(CurrentOuterWallPaint);
        SetInnerWallPaint(CurrentInnerWallPaint);
        SetFloorPaint(CurrentFloorPaint);
    }

    /// <summary>
    /// Puts the applied paints back on the scene after previews. The Set calls already clear the
    /// previews, and the lines below set None for all three again.
    /// </summary>
    public void SetCurrentPaints() {
        SetOuterWallPaint(CurrentOuterWallPaint);
        SetInnerWallPaint(CurrentInnerWallPaint);
        SetFloorPaint(CurrentFloorPaint);

        CurrentPreviewFloorPaint = FloorPaintType.None;
        CurrentPreviewInnerWallPaint = InnerWallPaintType.None;
        CurrentPreviewOuterWallPaint = OuterWallPaintType.None;
    }

    /// <summary>
    /// A non-preview call with an unowned paint returns without changing anything. A preview call
    /// skips the ownership check and changes only the preview field, so the applied paint is kept.
    /// For example, previewing an unowned type stores it as the preview and swaps the material,
    /// while CurrentOuterWallPaint stays as it was.
    /// </summary>
    public void SetOuterWallPaint(OuterWallPaintType paintType, bool preview = false) {
        if (!OwnedOuterWallPaints.Contains(paintType) && !preview) {
            return;
        }

        if (!preview) {
            CurrentOuterWallPaint = paintType;
            CurrentPreviewOuterWallPaint = OuterWallPaintType.None;
        } else {
            CurrentPreviewOuterWallPaint = paintType;
        }

        // Returning here keeps the state changes above but makes no scene or material calls.
        if (GalvoviaSettings.IsTesting) {
            return;
        }

        HospitalEnvironmentManager.Instance.OuterWall.GetComponent<UnityEngine.MeshRenderer>().material = PaintDefinition.GetOuterWallDefinition(paintType).GetMaterial();
    }

    public void SetFloorPaint(FloorPaintType paintType, bool preview = false) {
        if (!OwnedFloorPaints.Contains(paintType) && !preview) {
            return;
        }

        if (!preview) {
            CurrentFloorPaint = paintType;
            CurrentPreviewFloorPaint = FloorPaintType.None;
        } else {
            CurrentPreviewFloorPaint = paintType;
        }

        if (GalvoviaSettings.IsTesting) {
            return;
        }

        HospitalEnvironmentManager.Instance.Floor.GetComponent<UnityEngine.MeshRenderer>().material = PaintDefinition.GetFloorDefinition(paintType).GetMaterial();
    }

    /// <summary>
    /// Same ownership and preview rules as the outer wall, but the paint goes to wall corners
    /// instead of a single renderer.
    /// </summary>
    public void SetInnerWallPaint(InnerWallPaintType paintType, bool preview = false) {
        if (!OwnedInnerWallPaints.Contains(paintType) && !preview) {
            return;
        }

        if (!preview) {
            CurrentInnerWallPaint = paintType;
            CurrentPreviewInnerWallPaint = InnerWallPaintType.None;
        } else {
            CurrentPreviewInnerWallPaint = paintType;
        }

        if (GalvoviaSettings.IsTesting) {
            return;
        }

        // Paints every corner of every room in RoomWallManager.WallsPerRoom and skips null entries
        // in the lists.
        foreach (KeyValuePair<long, List<WallCorner>> kV in RoomWallManager.WallsPerRoom) {
            foreach (WallCorner corner in kV.Value) {
                if (corner == null) {
                    continue;
                }
                corner.SetPaint(paintType);
            }
        }
    }

    /// <summary>
    /// Adding a paint that is already owned leaves the HashSet unchanged. With setActive true the
    /// paint is applied at once, which also clears the floor preview.
    /// </summary>
    public void BuyFloorPaint(FloorPaintType paintType, bool setActive = true) {
        OwnedFloorPaints.Add(paintType);
        if (setActive) {
            SetFloorPaint(paintType);
        }
    }

    public void BuyOuterWallPaint(OuterWallPaintType paintType, bool setActive = true) {
        OwnedOuterWallPaints.Add(paintType);
        if (setActive) {
            SetOuterWallPaint(paintType);
        }
    }

    public void BuyInnerWallPaint(InnerWallPaintType paintType, bool setActive = true) {
        OwnedInnerWallPaints.Add(paintType);
        if (setActive) {
            SetInnerWallPaint(paintType);
        }
    }

    public bool IsOuterWallPaintOwned(OuterWallPaintType paintType) {

        // Returns false before the sets exist, so callers can ask before Init without an
        // exception.
        if (OwnedOuterWallPaints == null) {
            return false;
        }

        return OwnedOuterWallPaints.Contains(paintType);
    }

    public bool IsInnerWallPaintOwned(InnerWallPaintType paintType) {

        if (OwnedInnerWallPaints == null) {

            return false;
        }

        return OwnedInnerWallPaints.Contains(paintType);
    }

    public bool IsFloorPaintOwned(FloorPaintType paintType) {

        if (OwnedFloorPaints == null) {
            return false;
        }

        return OwnedFloorPaints.Contains(paintType);
    }

    public bool IsPaintShopUnlocked() {
        // Needs player level 4 or higher: level 3 gives false, level 4 gives true.
        return PlayerProfile.CurrentPlayer.Level >= 4;
    }
}
