/*
 * Builds a screen-sized GUI style, right-aligned in dark blue, whose font scales with screen
 * height (1080 pixels gives 27).
 */
using UnityEngine;

public class DebugText : MonoBehaviour 
{
	// Update is called once per frame
	void Update () 
    {
	}

    private void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h);
        style.alignment = TextAnchor.UpperRight;
        style.fontSize = h * 2 / 80;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
    }
}
