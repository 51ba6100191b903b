/*
 * Carries a VIP patient's crossing and beauty numbers and tutorial flag through the save, copying
 * the same five fields from live VIP data into the record and back again. A null source or target
 * leaves the other side unchanged.
 */
using Newtonsoft.Json;

public class PatientVipDataContainer
{
	[JsonProperty("cells")]
	public int CellsCrossed;
	[JsonProperty("total_beauty")]
	public int TotalBeauty;
	[JsonProperty("filthy_cells")]
	public int FilthyCellsCrossed;
	[JsonProperty("beauty_bonus")]
	public float BeautyBonus;
	[JsonProperty("is_tutorial_vip")]
	public bool IsTutorialVip = false;

	[JsonConstructor]
	public PatientVipDataContainer()
	{

	}

	public PatientVipDataContainer(PatientVipData vipData)
	{
		if (vipData == null) return;
		CellsCrossed = vipData.CellsCrossed;
		TotalBeauty = vipData.TotalBeauty;
		FilthyCellsCrossed = vipData.FilthyCellsCrossed;
		BeautyBonus = vipData.BeautyBonus;

		IsTutorialVip = vipData.IsTutorialVip;
	}

	public void InitVipData(PatientVipData vipData)
	{
		if (vipData == null) return;
		vipData.CellsCrossed = CellsCrossed;
		vipData.TotalBeauty = TotalBeauty;
		vipData.FilthyCellsCrossed = FilthyCellsCrossed;
		vipData.BeautyBonus = BeautyBonus;

		vipData.IsTutorialVip = IsTutorialVip;
	}
}
