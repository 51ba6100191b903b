/*
 * Saves a corridor prop by packing its type, model variation, stored money and stored filth into
 * the compact Prp array. The named fields are cleared so they are omitted from the save.
 * UpdateLoadedContainer converts in either direction, and CreatePropFromContainer calls it before
 * asking Hospital to place the prop.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

public class PropContainer : GridItemContainer
{
	[JsonProperty ("prop_type", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public PropType PropType;
	[JsonProperty ("model_variation", NullValueHandling = NullValueHandling.Ignore)]
	public int? ModelVariation;
	[JsonProperty ("stored_money", NullValueHandling = NullValueHandling.Ignore)]
	public int? StoredMoney;
	[JsonProperty ("stored_filth", NullValueHandling = NullValueHandling.Ignore)]
	public int? StoredFilth;

	[JsonProperty ("prp")]
	public int[] Prp;

	public PropContainer ()
	{

	}

	public PropContainer(Prop prop) : base(prop)
	{
		if (prop == null)
		{
			return;
		}
		ItemId = prop.ItemId;
		// The named fields are reset so that only Prp carries these values.
		PropType = PropType.Invalid;
		StoredMoney = null;
		StoredFilth = null;
		ModelVariation = null;
		Prp = new int[4];
		Prp [0] = (int)prop.PropType;
		Prp [1] = prop.ModelVariation;
		Prp [2] = prop.StoredMoney;
		Prp [3] = prop.StoredFilth;
	}

	public Prop CreatePropFromContainer()
	{
		UpdateLoadedContainer ();
		Prop prop = Hospital.CreateProp (PropType, new UnityEngine.Vector2 (GridX ?? 0, GridY ?? 0), (ItemRotation)Rotation.GetValueOrDefault(), ModelVariation ?? 0, ItemId);
		prop.StoredMoney = StoredMoney ?? 0;
		prop.StoredFilth = StoredFilth ?? 0;
		return prop;
	}

	public override void UpdateLoadedContainer ()
	{
		base.UpdateLoadedContainer ();
		if (Prp == null) {
			// Data without Prp is packed from the named fields, so both forms read the same
			// afterwards.
			Prp = new int[4];
			Prp [0] = (int)PropType;
			Prp [1] = ModelVariation ?? 0;
			Prp [2] = StoredMoney ?? 0;
			Prp [3] = StoredFilth ?? 0;
		} else {
			PropType = (PropType)Prp [0];
			ModelVariation = Prp [1];
			StoredMoney = Prp [2];
			// A three-element Prp leaves stored filth null, which CreatePropFromContainer turns
			// into 0.
			if (Prp.Length >= 4) {
				StoredFilth = Prp [3];
			} else {
				StoredFilth = null;
			}
		}
	}

	public override void PrepareContainerForSave ()
	{
		base.PrepareContainerForSave ();
		PropType = PropType.Invalid;
		StoredMoney = null;
		StoredFilth = null;
		ModelVariation = null;
	}
}
