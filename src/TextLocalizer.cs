/*
 * Fills the TextMeshPro text on its own GameObject with the localized string for LocalizationKey
 * at start. A validity check logs a missing key together with the object's place in the hierarchy,
 * and otherwise refreshes the text.
 */
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;

public class TextLocalizer : MonoBehaviour
{
    private static string TopParentName = "UI Container";
    public string LocalizationKey;

    private void Start()
    {
        if (Application.isPlaying)
            UpdateText();
    }

    private void OnValidate()
    {
    }

    public bool CheckValidity()
    {
        if (!LocalizationManager.DoesKeyExist(LocalizationKey))
        {
            string parentElements = GetParentChain();
            Debug.LogError("Could not find localization key: " + LocalizationKey + " on object " + parentElements);
            return false;
        }

        UpdateText();
        return true;
    }

    private string GetParentChain()
    {
        List<string> parentElements = new List<string>();
        parentElements.Add(gameObject.name);
        Transform parent = gameObject.transform.parent;
        while (true)
        {
            parentElements.Add("->");
            parentElements.Add(parent.name);

            parent = parent.transform.parent;

            if (parent == null)
                break;
        }

        //Remove the two topmost parents, because they will always be the same
        parentElements.RemoveRange(parentElements.Count - 4, 4);
        // Reversing puts the outermost remaining parent first; for Button under Panel under Canvas
        // under UI Container the result is Panel->Button.
        parentElements.Reverse();

        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < parentElements.Count; i++)
            builder.Append(parentElements[i]);

        return builder.ToString();
    }

    public void UpdateText()
    {
        var txt = LocalizationManager.GetText(LocalizationKey);

        var tmpProComp = GetComponent<TMP_Text>();
        // Without a TMP_Text on the same GameObject the text is looked up but not applied.
        if (tmpProComp != null)
            tmpProComp.text = txt;
    }
}
