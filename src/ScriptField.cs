using UnityEngine;
using System;
using System.Reflection;

/// <summary>
/// Names one field of a behaviour: mb is the behaviour, field the field's name, and f the field's
/// value, read by reflection each time. As Unity does for serialized fields, a field of a
/// [Serializable] class that holds null gets a new value. A preference value without a key takes
/// the field's name as its key.
/// </summary>
[Serializable]
public class ScriptField<T> {
	public MonoBehaviour mb;
	public string field;

	public T f {
		get {
			if (mb == null) {
				throw new InvalidOperationException("ScriptField: no behaviour for the field " + this.field);
			}
			FieldInfo fi = null;
			for (Type t = mb.GetType(); t != null && fi == null; t = t.BaseType) {
				fi = t.GetField(this.field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			}
			if (fi == null) {
				throw new InvalidOperationException("ScriptField: " + mb.GetType().Name + " has no field " + this.field);
			}
			object v = fi.GetValue(mb);
			Type ft = fi.FieldType;
			if (v == null && ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false)
					&& ft.GetConstructor(Type.EmptyTypes) != null) {
				v = Activator.CreateInstance(ft);
				fi.SetValue(mb, v);
			}
			PlayerPreferenceValue p = v as PlayerPreferenceValue;
			if (p != null && string.IsNullOrEmpty(p.key)) {
				p.key = this.field;
			}
			return (T)v;
		}
	}
}

[Serializable]
public class ScriptFieldPlayerPreference : ScriptField<PlayerPreference> {
}

[Serializable]
public class ScriptFieldPlayerPreferenceBool : ScriptField<PlayerPreferenceBool> {
}

[Serializable]
public class ScriptFieldPlayerPreferenceDateTime : ScriptField<PlayerPreferenceDateTime> {
}

[Serializable]
public class ScriptFieldPlayerPreferenceTransaction : ScriptField<PlayerPreferenceTransaction> {
}

[Serializable]
public class ScriptFieldPlayerPreferenceArrayInt : ScriptField<PlayerPreferenceIntArray> {
}

[Serializable]
public class ScriptFieldPlayerPreferenceArrayBool : ScriptField<PlayerPreferenceBoolArray> {
}

[Serializable]
public class ScriptFieldPlayerPreferenceArray2DInt : ScriptField<PlayerPreferenceIntArray2D> {
}

[Serializable]
public class ScriptFieldPlayerPreferenceArray2DBool : ScriptField<PlayerPreferenceBoolArray2D> {
}

[Serializable]
public class ScriptFieldIntObservable : ScriptField<IntObservable> {
}
