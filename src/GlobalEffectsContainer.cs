/*
 * Saves the list of global timed booster slots and restores them by position. Saving wraps each
 * live slot in a slot container. Loading applies saved entry i to live slot i.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class GlobalEffectsContainer : DataContainer
{
    [JsonProperty("global_boosters")]
    public List<GlobalBoosterSlotContainer> GlobalBoosterSlots;


    public GlobalEffectsContainer(HospitalGlobalEffects globalEffects)
    {      
        if (globalEffects == null)
        {
            return;
        }

        if (globalEffects.TimedBoosterSlots != null)
        {
            var slotList = globalEffects.TimedBoosterSlots.BoosterSlots;
            // Expects BoosterSlots to be non-null whenever TimedBoosterSlots is.
            GlobalBoosterSlots = new List<GlobalBoosterSlotContainer>(slotList.Count);
            for (int i = 0; i < slotList.Count; i++)
            {
                var slot = slotList[i];
                GlobalBoosterSlots.Add(new GlobalBoosterSlotContainer(slot));
            }
        }
    }

    public void InitGlobalEffects(HospitalGlobalEffects globalEffects)
    {
        if (globalEffects == null)
        {
            return;
        }
        
        if (GlobalBoosterSlots != null)
        {
            var slotComponent = globalEffects.TimedBoosterSlots; 
            for (int i = 0; i < GlobalBoosterSlots.Count; i++)
            {               
                GlobalTimedBoosterSlot slot = null;
                // When the save holds more entries than there are live slots, new slots are added.
                // For example, three saved entries with one live slot reuse slot 0 and make two
                // AddNewSlot calls. Live slots beyond the saved count keep their current state.
                if (i >= slotComponent.BoosterSlots.Count)
                {
                    slot = slotComponent.AddNewSlot();
                }
                else
                {
                    slot = slotComponent.BoosterSlots[i];
                }
                // A null slot is skipped, so that saved entry is not applied.
                if (slot != null)
                {
                    GlobalBoosterSlots[i].InitSlot(slot);
                }
            }
        }
    }
}
