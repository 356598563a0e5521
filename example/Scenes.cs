/*
 * Register maps each scene name to the method that builds it, through Engine.RegisterScene.
 * Loading builds the first scene: a UI root, one camera on the UI layer, an object carrying
 * LoadSceneScript and, while Cloud.I is null, a new Cloud.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Example {

	/// <summary>The builders of the scenes that the game loads, each creating what its scripts use.</summary>
	public static partial class Scenes {
		public static void Register() {
			Engine.RegisterScene("Loading", Loading);
			Engine.RegisterScene("ingame", Ingame);
			Engine.RegisterScene("home", Home);
			Engine.RegisterScene("sceneLoadGame", SavedGames);
			Engine.RegisterScene("stats", Stats);
		}

		/// <summary>The first scene: it goes on to the scene asked for, home at start.</summary>
		static void Loading() {
			// Cleared so that the next Kit.Prefab call makes a new inactive holder instead of
			// reusing the last one.
			Kit.prefabs = null;
			UIRoot root = Kit.UIRoot("UI Root");
			Kit.Camera("Camera", root.transform, Kit.UI, 0);
			Kit.Obj("Loading", root.transform).AddComponent<LoadSceneScript>();
			if(Cloud.I == null) {
				// Each list and the version start as empty objects, not null.
				Cloud c = Kit.Root("Cloud", 0).AddComponent<Cloud>();
				c.preferencesBool = new List<Cloud.PlayerPreferenceBoolData>();
				c.preferencesInt = new List<Cloud.PlayerPreferenceIntData>();
				c.preferencesTransactions = new List<Cloud.PlayerPreferenceTransactionData>();
				c.preferencesDateTime = new List<Cloud.PlayerPreferenceDateTimeData>();
				c.preferenceArrayInt = new List<Cloud.PlayerPreferenceArrayInt>();
				c.preferenceArrayBool = new List<Cloud.PlayerPreferenceArrayBool>();
				c.preferenceArray2DInt = new List<Cloud.PlayerPreferenceArray2DInt>();
				c.preferenceArray2DBool = new List<Cloud.PlayerPreferenceArray2DBool>();
				c.dataBehaviour = new List<Cloud.DataBehaviour>();
				c.dataProviders = new List<Cloud.DataProvider>();
				c.version = new Cloud.DataVersion();
			}
		}
	}
}
