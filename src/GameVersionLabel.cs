/*
 * At Start, writes AppUtil's game version code into this object's TMP_Text, if it has one.
 */
using TMPro;
using UnityEngine;


public class GameVersionLabel : MonoBehaviour
{
    void Start()
    {
        TMP_Text textMeshPro = GetComponent<TMP_Text>();

        if (textMeshPro != null)
        {
            textMeshPro.text = AppUtil.GetGameVersionCode();
        }
    }
}
