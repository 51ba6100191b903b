/*
 * Fills an illness statistics row. After the base class sets the name and portrait, it looks up
 * the illness stats and, when they exist, writes the admitted, cured, died and success rate texts.
 * GetStats returns null until data is set and the stats manager is initialised, and the early
 * return on null keeps the text helpers from reading missing stats.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class IllnessStatsListItem : IllnessListItem
{
    public TextMeshProUGUI AdmittedText;
    public TextMeshProUGUI CuredText;
    public TextMeshProUGUI DiedText;
    public TextMeshProUGUI SuccessRate;
    public Image ItemBg1;       //lighter grey
    public Image ItemBg2;       //darker grey

    

    /// <summary>
    /// Mode 0 shows ItemBg1 and any odd value shows ItemBg2; the controller passes dataIndex % 2,
    /// so rows alternate.
    /// </summary>
    public void SetBackground(int mode)
    {
        bool isDarkImage = mode % 2 == 0;
        ItemBg1.gameObject.SetActive(isDarkImage);
        ItemBg2.gameObject.SetActive(!isDarkImage);
    }

    public override void Refresh(IllnessListData data)
    {
        base.Refresh(data);

        IllnessStats stats = GetStats();
        if (stats == null)
        {
            return;
        }

        RefreshAdmittedText();
        RefreshCuredText();
        RefreshDiedText();
        RefreshSuccessPercentageText();
    }

    void RefreshAdmittedText()
    {
        if (AdmittedText != null)
        {
            IllnessStats stats = GetStats();
            AdmittedText.text = stats.GetTotalAdmittedNotPresent().ToString();
        }
    }

    void RefreshCuredText()
    {
        if (CuredText != null)
        {
            IllnessStats stats = GetStats();
            CuredText.text = stats.PatientsCured.ToString();
        }
    }

    void RefreshDiedText()
    {
        if (DiedText != null) 
        {
            IllnessStats stats = GetStats();
            DiedText.text = stats.PatientsDied.ToString();
        }
    }

    void RefreshSuccessPercentageText()
    {
        if (SuccessRate != null)
        {
            string successPercentage;

            IllnessStats stats = GetStats();
            float successRate = stats.GetSuccessRate();

            // A NaN rate shows N/A; otherwise P0 turns a rate of 0.5 into a whole percentage, 50
            // with a percent sign in the current culture's format.
            if (float.IsNaN(successRate))
            {
                successPercentage = "N/A";
            }
            else
            {
                successPercentage = successRate.ToString("P0");
            }

            // The thresholds pick the colour: 0.8 and up is green, 0.45 to below 0.8 is white, 0.2
            // to below 0.45 is yellow, and anything lower is red. NaN fails every comparison, so
            // N/A stays red.
            string hex = Constants.HexColorRed;
            if (successRate >= 0.8f)
            {
                hex = Constants.HexColorGreen;
            }
            else if (successRate >= 0.45f)
            {
                hex = Constants.HexColorWhite;
            }
            else if (successRate >= 0.2f)
            {
                hex = Constants.HexColorYellow;
            }
            
            SuccessRate.text = UIUtil.GetColoredText(hex, successPercentage);
        }
    }

    public IllnessStats GetStats()
    {
        if (data == null)
        {
            return null;
        }

        if (!PlayerStatsManager.Initialized)
        {
            return null;
        }

        IllnessStats stats = PlayerStatsManager.GetIllnessStats(data.IllnessType);
        return stats;
    }
}
