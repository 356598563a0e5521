using UnityEngine;
using System;

/// <summary>
/// An int that tells its observers its new value each time it changes.
/// </summary>
public interface IntObservable {
	void addObserver(Action<int> observer);
}

/// <summary>
/// A value kept in PlayerPrefs under key (cells of arrays under key_i or key_i_j). Reads and writes
/// go straight to PlayerPrefs; a write that changes the value tells the addOnChange listeners.
/// </summary>
[Serializable]
public abstract class PlayerPreferenceValue {
	public string key;

	[NonSerialized]
	Action changed;

	public void addOnChange(Action onchange) {
		changed += onchange;
	}

	protected void notify() {
		if (changed != null) {
			changed();
		}
	}

	protected string cell(int i) {
		return key + "_" + i;
	}

	protected string cell(int i, int j) {
		return key + "_" + i + "_" + j;
	}
}

/// <summary>
/// An int preference.
/// </summary>
[Serializable]
public class PlayerPreference : PlayerPreferenceValue, IntObservable {
	[NonSerialized]
	Action<int> observers;

	public int val {
		get {
			return PlayerPrefs.GetInt(key);
		}
		set {
			if (value == val) {
				return;
			}
			PlayerPrefs.SetInt(key, value);
			notify();
			if (observers != null) {
				observers(value);
			}
		}
	}

	public void addObserver(Action<int> observer) {
		observers += observer;
	}
}

/// <summary>
/// A bool preference, kept as 1 or 0.
/// </summary>
[Serializable]
public class PlayerPreferenceBool : PlayerPreferenceValue {
	public bool val {
		get {
			return PlayerPrefs.GetInt(key) != 0;
		}
		set {
			if (value == val) {
				return;
			}
			PlayerPrefs.SetInt(key, value ? 1 : 0);
			notify();
		}
	}
}

/// <summary>
/// A date, kept as DateTime.ToBinary in two ints (key_hi, key_lo). Unset, it is DateTime.MinValue.
/// </summary>
[Serializable]
public class PlayerPreferenceDateTime : PlayerPreferenceValue {
	public DateTime val {
		get {
			if (!PlayerPrefs.HasKey(key + "_hi")) {
				return DateTime.MinValue;
			}
			long b = ((long)PlayerPrefs.GetInt(key + "_hi") << 32) | (uint)PlayerPrefs.GetInt(key + "_lo");
			try {
				return DateTime.FromBinary(b);
			} catch (ArgumentException) {
				return DateTime.MinValue;
			}
		}
		set {
			if (value.ToBinary() == val.ToBinary()) {
				return;
			}
			long b = value.ToBinary();
			PlayerPrefs.SetInt(key + "_hi", (int)(b >> 32));
			PlayerPrefs.SetInt(key + "_lo", (int)b);
			notify();
		}
	}
}

/// <summary>
/// A balance (val) and what has been spent from it (spent), kept under key and key_spent.
/// unsafeForce replaces both at once, as a cloud merge does.
/// </summary>
[Serializable]
public class PlayerPreferenceTransaction : PlayerPreferenceValue {
	public int val {
		get {
			return PlayerPrefs.GetInt(key);
		}
	}

	public int spent {
		get {
			return PlayerPrefs.GetInt(key + "_spent");
		}
	}

	public void unsafeForce(int val, int spent) {
		if (val == this.val && spent == this.spent) {
			return;
		}
		PlayerPrefs.SetInt(key, val);
		PlayerPrefs.SetInt(key + "_spent", spent);
		notify();
	}
}

/// <summary>
/// Ints by index, each kept under key_i. onchange hears (index, new value).
/// </summary>
[Serializable]
public class PlayerPreferenceIntArray : PlayerPreferenceValue {
	[field: NonSerialized]
	public event Action<int, int> onchange;

	public int this[int i] {
		get {
			return PlayerPrefs.GetInt(cell(i));
		}
		set {
			if (value == this[i]) {
				return;
			}
			PlayerPrefs.SetInt(cell(i), value);
			notify();
			if (onchange != null) {
				onchange(i, value);
			}
		}
	}
}

/// <summary>
/// Bools by index, each kept as 1 or 0 under key_i.
/// </summary>
[Serializable]
public class PlayerPreferenceBoolArray : PlayerPreferenceValue {
	public bool this[int i] {
		get {
			return PlayerPrefs.GetInt(cell(i)) != 0;
		}
		set {
			if (value == this[i]) {
				return;
			}
			PlayerPrefs.SetInt(cell(i), value ? 1 : 0);
			notify();
		}
	}
}

/// <summary>
/// Ints by two indexes, each kept under key_i_j. onchange hears (i, j, new value).
/// </summary>
[Serializable]
public class PlayerPreferenceIntArray2D : PlayerPreferenceValue {
	[field: NonSerialized]
	public event Action<int, int, int> onchange;

	public int this[int i, int j] {
		get {
			return PlayerPrefs.GetInt(cell(i, j));
		}
		set {
			if (value == this[i, j]) {
				return;
			}
			PlayerPrefs.SetInt(cell(i, j), value);
			notify();
			if (onchange != null) {
				onchange(i, j, value);
			}
		}
	}
}

/// <summary>
/// Bools by two indexes, each kept as 1 or 0 under key_i_j.
/// </summary>
[Serializable]
public class PlayerPreferenceBoolArray2D : PlayerPreferenceValue {
	public bool this[int i, int j] {
		get {
			return PlayerPrefs.GetInt(cell(i, j)) != 0;
		}
		set {
			if (value == this[i, j]) {
				return;
			}
			PlayerPrefs.SetInt(cell(i, j), value ? 1 : 0);
			notify();
		}
	}
}
