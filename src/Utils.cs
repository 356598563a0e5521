using UnityEngine;

public static class Utils {

	/// <summary>
	/// True when the screen's diagonal is at least 6.5 inches. An unknown dpi (0) counts as a
	/// phone.
	/// </summary>
	public static bool isTablet {
		get {
			float dpi = Screen.dpi;
			if (dpi <= 0) {
				return false;
			}
			float w = Screen.width / dpi;
			float h = Screen.height / dpi;
			return Mathf.Sqrt(w * w + h * h) >= 6.5f;
		}
	}
}
