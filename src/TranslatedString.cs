/// <summary>
/// A text set by its translation key; str is the translation for the system language.
/// </summary>
[System.Serializable]
public class TranslatedString {
	public string key;

	public string str {
		get {
			return TextManager.translate[key];
		}
	}
}
