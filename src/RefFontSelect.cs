/*
 * On its first Update, points the reference font f at a replacement picked from the system
 * language, with elseFont for any language not listed; n keeps later frames from repeating the
 * switch.
 */
using UnityEngine;

public class RefFontSelect : MonoBehaviour {
	public UIFont f;
	public UIFont fontChinese;
	public UIFont fontKO;
	public UIFont fontJA;
	public UIFont fontTH;
	public UIFont elseFont;
	int n;
	void Update () {
		if ( n != 0 )
			return;
		n++;
		SystemLanguage l = Application.systemLanguage;
		if ( l == SystemLanguage.Chinese ) {
			f.replacement = fontChinese;
		}else		if (l == SystemLanguage.Japanese ) {
			f.replacement = fontJA;
		}else if ( l == SystemLanguage.Korean ) {
			f.replacement = fontKO;
		}else if ( l == SystemLanguage.Thai ) {
			f.replacement = fontTH;
		}else{
			f.replacement = elseFont;
		}
	}
}
