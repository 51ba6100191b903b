using UnityEngine;

/// <summary>
/// A process-wide display mode shared through static state. It starts as Normal.
/// </summary>
public class UIStateManager {

	private static UIDisplayMode displayMode = UIDisplayMode.Normal;

	// define the state as read and write property

	public static UIDisplayMode DisplayMode
	{
		get { return displayMode; }
		set { displayMode = value; }
	}
}
