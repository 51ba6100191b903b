/*
 * A JSON save record for PaintShop: owned paints per slot as lists and the applied paint per slot.
 * Built from a live instance, or read back through the parameterless constructor. InitPaintShop
 * rebuilds the sets, sets the applied paints and pushes them to the scene. Previews are not saved.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

public class PaintShopContainer {

    [JsonProperty("outer_wall_paints")]
    public List<OuterWallPaintType> OwnedOuterWallPaints;
    [JsonProperty("inner_wall_paints")]
    public List<InnerWallPaintType> OwnedInnerWallPaints;
    [JsonProperty("floor_paints")]
    public List<FloorPaintType> OwnedFloorPaints;

    [JsonProperty("current_outer")]
    public OuterWallPaintType CurrentOuterWallPaint;
    [JsonProperty("current_inner")]
    public InnerWallPaintType CurrentInnerWallPaint;
    [JsonProperty("current_floor")]
    public FloorPaintType CurrentFloorPaint;

    /// <summary>
    /// Used when reading JSON; the fields are filled from the named properties.
    /// </summary>
    [JsonConstructor]
    public PaintShopContainer() { }

    public PaintShopContainer(PaintShop instance) {
        // With a null instance the fields keep their defaults: null lists and default enum values.
        if (instance == null) {
            return;
        }

        SavePaintShop(instance);
    }

    private void SavePaintShop(PaintShop instance) {
        OwnedOuterWallPaints = instance.OwnedOuterWallPaints.ToList();
        OwnedInnerWallPaints = instance.OwnedInnerWallPaints.ToList();
        OwnedFloorPaints = instance.OwnedFloorPaints.ToList();

        CurrentOuterWallPaint = instance.CurrentOuterWallPaint;
        CurrentInnerWallPaint = instance.CurrentInnerWallPaint;
        CurrentFloorPaint = instance.CurrentFloorPaint;
    }

    public void InitPaintShop(PaintShop instance) {
        // Duplicate entries in a saved list collapse into one member of the set.
        instance.OwnedOuterWallPaints = new HashSet<OuterWallPaintType>(OwnedOuterWallPaints);
        instance.OwnedInnerWallPaints = new HashSet<InnerWallPaintType>(OwnedInnerWallPaints);
        instance.OwnedFloorPaints = new HashSet<FloorPaintType>(OwnedFloorPaints);

        // These are assigned directly before the Set calls below, so they keep the saved values
        // even if a saved paint is missing from the owned list; that Set call then returns without
        // changing the scene.
        instance.CurrentOuterWallPaint = CurrentOuterWallPaint;
        instance.CurrentInnerWallPaint = CurrentInnerWallPaint;
        instance.CurrentFloorPaint = CurrentFloorPaint;

        instance.SetOuterWallPaint(CurrentOuterWallPaint);
        instance.SetInnerWallPaint(CurrentInnerWallPaint);
        instance.SetFloorPaint(CurrentFloorPaint);
    }
}
