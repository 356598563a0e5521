using System.Collections.Generic;
using UnityEngine;

namespace Example {

	/// <summary>The builders of the scenes that the game loads, each creating what its scripts use.</summary>
	public static partial class Scenes {
		public static void Register() {
			Engine.RegisterScene("Loading", Loading);
			Engine.RegisterScene("ingame", Ingame);
			Engine.RegisterScene("home", Home);
		}

		/// <summary>The first scene: it goes on to the scene asked for, home at start.</summary>
		static void Loading() {
			Kit.prefabs = null;
			UIRoot root = Kit.UIRoot("UI Root");
			Kit.Camera("Camera", root.transform, Kit.UI, 0);
			Kit.Obj("Loading", root.transform).AddComponent<LoadSceneScript>();
		}
	}
}
