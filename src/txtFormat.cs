/*
 * At Start, fills a label with a translated format string, replacing %1$s, %2$s and %3$s with
 * translations of the matching params. It also offers timerMinutes for mm:ss text.
 */
using UnityEngine;

public class txtFormat : MonoBehaviour {
    public string format;
    public string param1, param2, param3;
    public UILabel lbl;

    public static string timerMinutes(float s) {
        return timerMinutes((int)Mathf.Round(s));
    }
    /// <summary>
    /// For example, 125 seconds gives 02:05; minutes have no cap, so 6000 gives 100:00, and the
    /// float overload rounds first, so 59.6 gives 01:00.
    /// </summary>
    public static string timerMinutes(int secondes) {
        int minutes = secondes / 60;
        secondes = secondes % 60;
        return ((minutes < 10) ? "0" : "") + minutes + ":" + ((secondes < 10) ? "0" : "") + secondes;
    }

    public void Start() {
        string s = TextManager.translate[format];
        if (param1 != null )
            s = s.Replace ("%1$s", TextManager.translate [param1]);
		if (param2 != null)
			s = s.Replace ("%2$s", TextManager.translate [param2]);
		if (param3 != null)
			s = s.Replace ("%3$s", TextManager.translate [param3]);
        if ( lbl != null )
            lbl.text = s;
    }
}
