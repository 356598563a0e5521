/*
 * Drives the game's service code (sign-in dialog, cloud save, achievements, ad banners, offer of
 * the day, analytics, A/B groups, billing) through real scene objects and engine frames, then
 * checks the messages the plugin records in PluginScript.sent. Each test builds its scene with
 * Engine.Build, usually with Plugin() first so that CollectionEventManager can receive callbacks.
 * Time passes only through Run, at 60 frames per second, or through Until, which waits on
 * background downloads. The static state the tests share (the sent list, the loaded achievement
 * steps, the offer variable) is cleared in the constructor, because xUnit makes a new instance for
 * every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using AndroidPlugin;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests {

	/// <summary>
	/// The services (jobs P1-P7) through the game's own code and the plugin stand-in, whose
	/// printed messages PluginScript.sent keeps.
	/// </summary>
	public class ServiceTests : GameTest {
		/// <summary>A behaviour holding one preference value of each kind, as a scene's would.</summary>
		public class Prefs : MonoBehaviour {
			/// <summary>
			/// The cloud entries and achievement observers reach these fields by name, through
			/// ScriptField* objects that pair this behaviour with a field string, so renaming a
			/// field breaks the bindings that use its name.
			/// </summary>
			public PlayerPreference wins;
			public PlayerPreferenceBool sound;
			public PlayerPreferenceDateTime day;
			public PlayerPreferenceTransaction coins;
			public PlayerPreferenceIntArray scores;
			public PlayerPreferenceBoolArray seen;
			public PlayerPreferenceIntArray2D grid;
			public PlayerPreferenceBoolArray2D marks;
		}

		/// <summary>
		/// xUnit runs this before every test; without it, messages and achievement steps left by an
		/// earlier test would show up in the Sent assertions and the step dictionary.
		/// </summary>
		public ServiceTests() {
			PluginScript.ResetStandIn();
			CollectionEventManager.achievments_step.Clear();
			Environment.SetEnvironmentVariable("CHECKERS_APP_OF_THE_DAY", null);
		}

		/// <summary>The plugin's object of the first scene, with the game's callback receiver, kept across scenes.</summary>
		static PluginScript Plugin(params PluginProps.Achievement[] achievements) {
			GameObject g = new GameObject("Plugin");
			PluginScript p = g.AddComponent<PluginScript>();
			p.listAchievements.AddRange(achievements);
			g.AddComponent<CollectionEventManager>();
			// Kept across scene loads, so P3's load of "ingame" still has a receiver for plugin
			// callbacks.
			Object.DontDestroyOnLoad(g);
			return p;
		}

		/// <summary>
		/// The parent is set before SetActive, so a child created inactive under an active parent
		/// starts closed and its OnEnable does not run until a test opens it.
		/// </summary>
		static GameObject Obj(string name, GameObject parent = null, bool active = true) {
			GameObject g = new GameObject(name);
			if(parent != null) {
				g.transform.parent = parent.transform;
			}
			g.SetActive(active);
			return g;
		}

		/// <summary>Home with its camera and its panels, closed.</summary>
		static HomeManager Home() {
			GameObject g = Obj("Home");
			HomeManager h = g.AddComponent<HomeManager>();
			GameObject cam = Obj("Camera", g);
			cam.AddComponent<Camera>().cullingMask = 1 << 9;
			cam.AddComponent<UICamera>();
			// Every panel starts inactive, so HomeManager finds all dialogs closed when its first
			// frame runs.
			h.settingsHome = Obj("settingsHome", g, false).AddComponent<SettingsHome>();
			h.settingsSoundAbout = Obj("settingsSoundAbout", g, false).AddComponent<SettingsHome>();
			h.settingsOnePlayer = Obj("settingsOnePlayer", g, false).AddComponent<SettingsScript>();
			h.settingsTwoPlayers = Obj("settingsTwoPlayers", g, false).AddComponent<SettingsScript>();
			h.rulesGameObject = Obj("rules", g, false).AddComponent<SettingsScript>();
			h.aboutGameObject = Obj("about", g, false);
			h.back = Obj("back", g, false);
			return h;
		}

		static Cloud NewCloud(Prefs prefs) {
			Cloud c = Obj("Cloud").AddComponent<Cloud>();
			// Cloud's public generic fields (its lists) are filled by reflection with empty
			// instances, so the Add calls below and any other list Cloud reads are never null.
			foreach(FieldInfo f in typeof(Cloud).GetFields()) {
				if(f.FieldType.IsGenericType) {
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
				}
			}
			// Only two entries are registered, sound and wins, so with the version block the
			// serialised state is 114 bytes long.
			c.version = new Cloud.DataVersion();
			c.preferencesBool.Add(new Cloud.PlayerPreferenceBoolData { pref = new ScriptFieldPlayerPreferenceBool { mb = prefs, field = "sound" } });
			c.preferencesInt.Add(new Cloud.PlayerPreferenceIntData { pref = new ScriptFieldPlayerPreference { mb = prefs, field = "wins" } });
			return c;
		}

		/// <summary>A cloud state as Cloud lays it out: per entry the key's length, the key, the content's length, the content.</summary>
		static byte[] State(params (string key, byte[] content)[] entries) {
			// Each key character is written as one byte and each length as a 4-byte int in
			// platform byte order. For example, sound's entry is 4 + 36 key bytes + 4 + 1 content
			// byte = 45 bytes.
			List<byte> b = new List<byte>();
			foreach((string key, byte[] content) in entries) {
				b.AddRange(BitConverter.GetBytes(key.Length));
				foreach(char c in key) {
					b.Add((byte)c);
				}
				b.AddRange(BitConverter.GetBytes(content.Length));
				b.AddRange(content);
			}
			return b.ToArray();
		}

		static void Run(float seconds) {
			// 60 frames per simulated second, so Run(1.5f) runs 90 frames.
			for(int i = 0; i < seconds * 60; i++) {
				Engine.Frame();
			}
		}

		/// <summary>Frames with a short sleep until done (a WWW completes in the background), two seconds at most.</summary>
		static void Until(Func<bool> done) {
			// At most 400 rounds of 5 ms sleep plus one frame; the final assert fails the test if
			// the condition never becomes true.
			for(int i = 0; i < 400 && !done(); i++) {
				Thread.Sleep(5);
				Engine.Frame();
			}
			Assert.True(done());
		}

		/// <summary>
		/// Filters by prefix and keeps order, so assertions can check both which messages were sent
		/// and the order they came in.
		/// </summary>
		static List<string> Sent(string start) {
			return PluginScript.sent.FindAll(s => s.StartsWith(start));
		}

		[Fact]
		public void P1_TheServicesDialogSignsInAndOutAndOpensOnlyWhenSignedIn() {
			HomeManager home = null;
			dialogPlayServices dialog = null;
			UISprite button = null;
			Engine.Build(() => {
				Plugin();
				home = Home();
				button = Obj("OnClickGameCenter", home.gameObject).AddComponent<UISprite>();
				button.gameObject.AddComponent<playservicesStatusColor>();
				GameObject d = Obj("PlayServices", null, false);
				dialog = home.playServices = d.AddComponent<dialogPlayServices>();
				dialog.tw = d.AddComponent<TweenScale>();
				dialog.tw.enabled = false;
				dialog.connection = Obj("connection", d).AddComponent<UILabel>();
				dialog.achievments = Obj("achievments", d).AddComponent<UILabel>();
				dialog.leaderboards = Obj("leaderboards", d).AddComponent<UILabel>();
				foreach(UILabel l in d.GetComponentsInChildren<UILabel>(true)) {
					l.gameObject.AddComponent<TextScale>();
				}
				dialog.gray = Color.gray;
				dialog.connect = new TranslatedString { key = "Sign in" };
				dialog.disconnect = new TranslatedString { key = "Sign out" };
			});
			// During the first home frames the game tries its automatic sign-in once; the status
			// button then turns the signed-in green.
			Run(1);
			Assert.True(GameServices.isSignedIn());
			Assert.Equal(new Color(157 / 255f, 1, 137 / 255f, 1), button.color);

			// Opening the dialog starts its scale tween; 1.5 seconds lets it finish and refresh
			// its labels.
			home.OnClickGameCenter();
			Run(1.5f);
			Assert.Equal("Sign out", dialog.connection.text);
			Assert.Equal(Color.white, dialog.achievments.color);
			// While signed in, each button sends one call; the third call signs out, which turns
			// the labels gray and resets the button colour.
			dialog.SendMessage("OnAchievments");
			dialog.SendMessage("OnLeaderboards");
			dialog.SendMessage("OnSignInSignOut");
			Run(1);
			Assert.False(GameServices.isSignedIn());
			Assert.Equal("Sign in", dialog.connection.text);
			Assert.Equal(Color.gray, dialog.leaderboards.color);
			Assert.Equal(Color.white, button.color);
			// These two calls come after sign-out, so they must send nothing; the expected list
			// below has only one show call for each.
			dialog.SendMessage("OnAchievments");
			dialog.SendMessage("OnLeaderboards");

			// Home tries the automatic sign-in once per install: a later home leaves it signed out.
			Object.DestroyImmediate(home.gameObject);
			// A second home in the same install must not sign in again, so signOut stays the last
			// GameServices message.
			Engine.Build(() => Home());
			Run(1);
			Assert.Equal(new[] { "GameServices.signIn", "GameServices.Achievements.show", "GameServices.Leaderboards.showAll",
				"GameServices.signOut" }, Sent("GameServices"));
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void P2_CloudMergesOnSignInSendsAChangeAfterThePauseAndResolvesAConflict() {
			Prefs prefs = null;
			Engine.Build(() => {
				Plugin();
				prefs = Obj("Prefs").AddComponent<Prefs>();
				NewCloud(prefs);
			});
			Cloud.PlayerPreferenceIntData wins = Cloud.I.preferencesInt[0];
			Cloud.PlayerPreferenceBoolData sound = Cloud.I.preferencesBool[0];
			// The local wins (3) is lower than the cloud's 7, so the merge that follows sign-in
			// takes the cloud value.
			wins.pref.f.val = 3;
			// Another device left 7 wins and the sound on in the cloud.
			GameServices.AppState.updateImmediate(0, State(("PlayerPreferenceIntData/Prefs/wins", BitConverter.GetBytes(7)),
				("PlayerPreferenceBoolData/Prefs/sound", new byte[] { 1 })));
			// Clearing the list here drops the updateImmediate message of the setup, so only the
			// game's own uploads are counted.
			PluginScript.sent.Clear();
			GameServices.signIn();
			// Three seconds cover sign-in and the merge, and no upload has been sent yet: the
			// upload waits about ten seconds.
			Run(3);
			Assert.Equal(7, wins.pref.f.val);
			Assert.True(sound.pref.f.val);
			Assert.Empty(Sent("GameServices.AppState.update"));
			Run(10);
			// 114 bytes is the version block (23) plus sound (45) plus wins (46), the layout the
			// buffer theory below checks.
			string full = "GameServices.AppState.updateImmediate 0 (114 bytes)";
			Assert.Equal(new[] { full }, Sent("GameServices.AppState.update"));

			wins.pref.f.val = 9;
			// Nine seconds after the change, nothing new has gone out; two more seconds send a
			// second full state, so the delay is between 9 and 11 seconds.
			Run(9);
			Assert.Single(Sent("GameServices.AppState.update"));
			Run(2);
			Assert.Equal(new[] { full, full }, Sent("GameServices.AppState.update"));

			// On a conflict the game merges the server's data (wins 12, higher than the local 9),
			// then resolves the conflict against version "v2" by sending its whole merged state.
			Object.FindObjectOfType<CollectionEventManager>().GameServices_onStateConflict(0, "v2", null,
				State(("PlayerPreferenceIntData/Prefs/wins", BitConverter.GetBytes(12))));
			Assert.Equal(12, wins.pref.f.val);
			Assert.Equal("GameServices.AppState.resolve 0 version v2 (114 bytes)", PluginScript.sent[PluginScript.sent.Count - 1]);
			wins.pref.f.val = 0;
			// Loading slot 0 brings back 12 after the local value was cleared, which shows the
			// resolved bytes were stored as the slot's state.
			GameServices.AppState.load(0);
			Assert.Equal(12, wins.pref.f.val);
			Assert.Empty(Engine.errors);
		}

		/// <summary>
		/// A buffer of Version (23 bytes), sound (45: ends at 68) and wins (46: ends at 114), set to
		/// LENGTH (cut short or padded with zeros), with 1000 written at POKE: only the entries read
		/// whole before a cut or a bad length are merged.
		/// </summary>
		[Theory]
		[InlineData(114, -1, true, 9)]
		[InlineData(122, -1, true, 9)]
		[InlineData(113, -1, true, 5)]
		[InlineData(68, -1, true, 5)]
		[InlineData(67, -1, false, 5)]
		[InlineData(3, -1, false, 5)]
		[InlineData(114, 68, true, 5)]
		[InlineData(114, 0, false, 5)]
		public void CloudMergesTheEntriesReadWholeFromItsBuffer(int length, int poke, bool sound, int wins) {
			Prefs prefs = null;
			// No Plugin here: DataCloud is called directly, so no sign-in or service callback is
			// involved.
			Engine.Build(() => NewCloud(prefs = Obj("Prefs").AddComponent<Prefs>()));
			Engine.Frame();
			Cloud.I.preferencesBool[0].pref.f.val = true;
			Cloud.I.preferencesInt[0].pref.f.val = 9;
			// The private data property serialises the current preferences: sound true and wins 9
			// give the full 114-byte buffer.
			byte[] b = (byte[])typeof(Cloud).GetProperty("data", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Cloud.I);
			Assert.Equal(114, b.Length);
			// Shrinking cuts entries off the end; growing pads with zeros after wins. For example,
			// 113 bytes leaves wins one byte short, so only sound merges and wins stays 5.
			Array.Resize(ref b, length);
			if(poke >= 0) {
				// Writing 1000 over a length field makes it run past the buffer. At offset 68 it
				// hits wins' key length, so wins is dropped; at 0 it hits the version block, so
				// nothing merges.
				BitConverter.GetBytes(1000).CopyTo(b, poke);
			}
			// The local values are changed after serialising, so a merged entry shows as true/9
			// and a skipped one stays false/5.
			Cloud.I.preferencesBool[0].pref.f.val = false;
			Cloud.I.preferencesInt[0].pref.f.val = 5;
			Cloud.I.DataCloud(b);
			Assert.Equal(sound, Cloud.I.preferencesBool[0].pref.f.val);
			Assert.Equal(wins, Cloud.I.preferencesInt[0].pref.f.val);
		}

		/// <summary>
		/// Each resolver merges the cloud's value into the local one; CUT bytes are taken off the end
		/// of the cloud's content. Bools are 0/1, dates days, coins balance * 10 + spent; the arrays
		/// are 2 long (cell 1) and the grids 2 x 2 (cell 1,1).
		/// </summary>
		[Theory]
		[InlineData("bool", 0, 0, 1, 0, 1)]
		[InlineData("bool", 1, 1, 0, 0, 0)]
		[InlineData("bool", 0, 0, 1, 1, 0)]
		[InlineData("int", 0, 3, 7, 0, 7)]
		[InlineData("int", 1, 3, 7, 0, 3)]
		[InlineData("int", 0, 3, 7, 1, 3)]
		[InlineData("date", 0, 3, 7, 0, 7)]
		[InlineData("date", 1, 3, 7, 0, 3)]
		[InlineData("date", 0, 3, 7, 1, 3)]
		[InlineData("coins", 0, 51, 34, 0, 34)]
		[InlineData("coins", 0, 51, 42, 0, 42)]
		[InlineData("coins", 0, 42, 51, 0, 42)]
		[InlineData("coins", 0, 51, 34, 1, 51)]
		[InlineData("ints", 0, 3, 7, 0, 7)]
		[InlineData("ints", 1, 3, 7, 0, 3)]
		[InlineData("ints", 0, 3, 7, 4, 3)]
		[InlineData("bools", 0, 0, 1, 0, 1)]
		[InlineData("bools", 1, 1, 0, 0, 0)]
		[InlineData("bools", 0, 0, 1, 1, 0)]
		[InlineData("grid", 0, 3, 7, 0, 7)]
		[InlineData("grid", 1, 3, 7, 0, 3)]
		[InlineData("grid", 0, 3, 7, 4, 3)]
		[InlineData("marks", 0, 0, 1, 0, 1)]
		[InlineData("marks", 1, 1, 0, 0, 0)]
		[InlineData("marks", 0, 0, 1, 1, 0)]
		public void EachResolverMergesTheCloudValue(string kind, int solve, int local, int cloud, int cut, int expected) {
			Prefs p = Obj("Prefs").AddComponent<Prefs>();
			DateTime day0 = new DateTime(2020, 1, 1);
			Cloud.Data d;
			Action<int> set;
			Func<int> get;
			// Each case binds one resolver to a Prefs field and maps its value to an int. In the
			// rows, resolver 0 gives the larger value (or true, or the later day) and resolver 1
			// the smaller. For coins, the side with the larger spent part wins: local 51 and cloud
			// 34 give 34, because spent 4 > 1.
			switch(kind) {
			case "bool":
				var b = new Cloud.PlayerPreferenceBoolData { pref = new ScriptFieldPlayerPreferenceBool { mb = p, field = "sound" }, solve = (Cloud.PlayerPreferenceBoolData.resolver)solve };
				set = v => b.pref.f.val = v == 1;
				get = () => b.pref.f.val ? 1 : 0;
				d = b;
				break;
			case "int":
				var i = new Cloud.PlayerPreferenceIntData { pref = new ScriptFieldPlayerPreference { mb = p, field = "wins" }, solve = (Cloud.PlayerPreferenceIntData.resolver)solve };
				set = v => i.pref.f.val = v;
				get = () => i.pref.f.val;
				d = i;
				break;
			case "date":
				var t = new Cloud.PlayerPreferenceDateTimeData { pref = new ScriptFieldPlayerPreferenceDateTime { mb = p, field = "day" }, solve = (Cloud.PlayerPreferenceDateTimeData.resolver)solve };
				set = v => t.pref.f.val = day0.AddDays(v);
				get = () => (t.pref.f.val - day0).Days;
				d = t;
				break;
			case "coins":
				var c = new Cloud.PlayerPreferenceTransactionData { pref = new ScriptFieldPlayerPreferenceTransaction { mb = p, field = "coins" } };
				// unsafeForce sets balance and spent directly: 34 becomes balance 3, spent 4.
				set = v => c.pref.f.unsafeForce(v / 10, v % 10);
				get = () => c.pref.f.val * 10 + c.pref.f.spent;
				d = c;
				break;
			case "ints":
				var a = new Cloud.PlayerPreferenceArrayInt { pref = new ScriptFieldPlayerPreferenceArrayInt { mb = p, field = "scores" }, solve = (Cloud.PlayerPreferenceArrayInt.resolver)solve, size = 2 };
				set = v => a.pref.f[1] = v;
				get = () => a.pref.f[1];
				d = a;
				break;
			case "bools":
				var s = new Cloud.PlayerPreferenceArrayBool { pref = new ScriptFieldPlayerPreferenceArrayBool { mb = p, field = "seen" }, solve = (Cloud.PlayerPreferenceArrayBool.resolver)solve, size = 2 };
				set = v => s.pref.f[1] = v == 1;
				get = () => s.pref.f[1] ? 1 : 0;
				d = s;
				break;
			case "grid":
				var g = new Cloud.PlayerPreferenceArray2DInt { pref = new ScriptFieldPlayerPreferenceArray2DInt { mb = p, field = "grid" }, solve = (Cloud.PlayerPreferenceArray2DInt.resolver)solve, sizeX = 2, sizeY = 2 };
				set = v => g.pref.f[1, 1] = v;
				get = () => g.pref.f[1, 1];
				d = g;
				break;
			default:
				var m = new Cloud.PlayerPreferenceArray2DBool { pref = new ScriptFieldPlayerPreferenceArray2DBool { mb = p, field = "marks" }, solve = (Cloud.PlayerPreferenceArray2DBool.resolver)solve, sizeX = 2, sizeY = 2 };
				set = v => m.pref.f[1, 1] = v == 1;
				get = () => m.pref.f[1, 1] ? 1 : 0;
				d = m;
				break;
			}
			set(cloud);
			// The cloud's value is serialised first, through the same field the local value uses
			// afterwards; the bytes are the only copy of the cloud value.
			byte[] bytes = new byte[d.length()];
			d.fill(bytes, 0);
			// A cut of 1 byte (scalars) or 4 bytes (one int cell of an array or grid) leaves the
			// content incomplete; every such row expects the local value to stay unchanged.
			Array.Resize(ref bytes, bytes.Length - cut);
			set(local);
			// The null third argument stands for the conflict's other version in these direct
			// calls.
			d.sync(bytes, 0, null);
			Assert.Equal(expected, get());
		}

		/// <summary>A grid saved 2 x 3 in the cloud merges into a local 2 x 2 grid cell by cell: cell 1,0 stays in its row.</summary>
		[Theory]
		[InlineData("grid")]
		[InlineData("marks")]
		public void AGridSavedWithMoreColumnsMergesEachCellInItsPlace(string kind) {
			Prefs p = Obj("Prefs").AddComponent<Prefs>();
			Cloud.Data cloud, local;
			Action<int> set;
			Func<int> get;
			if(kind == "grid") {
				var g = new ScriptFieldPlayerPreferenceArray2DInt { mb = p, field = "grid" };
				// Both entries share one field, so the cloud buffer is written from a 2 x 3 layout
				// and read back as 2 x 2 over the same data.
				cloud = new Cloud.PlayerPreferenceArray2DInt { pref = g, sizeX = 2, sizeY = 3 };
				local = new Cloud.PlayerPreferenceArray2DInt { pref = g, sizeX = 2, sizeY = 2 };
				set = v => g.f[1, 0] = v;
				get = () => g.f[1, 0];
			} else {
				var m = new ScriptFieldPlayerPreferenceArray2DBool { mb = p, field = "marks" };
				cloud = new Cloud.PlayerPreferenceArray2DBool { pref = m, sizeX = 2, sizeY = 3 };
				local = new Cloud.PlayerPreferenceArray2DBool { pref = m, sizeX = 2, sizeY = 2 };
				set = v => m.f[1, 0] = v == 1;
				get = () => m.f[1, 0] ? 1 : 0;
			}
			set(1);
			// Cell 1,0 is set only for the fill; after it is cleared, getting 1 back means sync
			// found the cell by row and column in the 2 x 3 buffer, not by its position in the 2 x
			// 2 array.
			byte[] bytes = new byte[cloud.length()];
			cloud.fill(bytes, 0);
			set(0);
			local.sync(bytes, 0, null);
			Assert.Equal(1, get());
		}

		[Fact]
		public void P3_AchievementsFollowPreferencesTheLoadedStepsAndAFinishedGame() {
			Prefs prefs = null;
			Engine.Build(() => {
				Plugin(new PluginProps.Achievement { idAndroid = "CgkWins", idIOS = "Wins" });
				prefs = Obj("Prefs").AddComponent<Prefs>();
				AchievmentPlayerPref a = Obj("Achievements").AddComponent<AchievmentPlayerPref>();
				a.observers = new List<AchievmentPlayerPref.A> { new AchievmentPlayerPref.A { achievment = "Wins", maximum = 10, incremental = true,
					preference = new ScriptFieldIntObservable { mb = prefs, field = "wins" } } };
				a.observersArrayInt = new List<AchievmentPlayerPref.B> { new AchievmentPlayerPref.B { achievment = "Stars", maximum = 3, index = 1,
					preference = new ScriptFieldPlayerPreferenceArrayInt { mb = prefs, field = "scores" } } };
				a.observersArray2DInt = new List<AchievmentPlayerPref.C>();
			});
			// The service holds 2 steps of Wins from another device.
			PluginScript.Instance.submitAchievementIncrement("Wins", 2);
			// Sign-in makes the game load achievements on a later frame; clearing after it keeps
			// only the load and its callback.
			GameServices.signIn();
			PluginScript.sent.Clear();
			Engine.Frame();
			// Wins 5 against the 2 steps already loaded leaves 3 to send; scores[1] = 3 reaches
			// Stars' maximum, so Stars is unlocked whole.
			prefs.wins.val = 5;
			prefs.scores[0] = 9;
			prefs.scores[1] = 3;
			// The first 5.1 seconds cover the load and its callback; submissions go out only in
			// the next 5.1 seconds.
			Run(5.1f);
			Assert.Equal(new[] { "GameServices.Achievements.load", "callback GameServices_onAchievementsLoaded" }, PluginScript.sent);
			Assert.Equal(2, CollectionEventManager.achievments_step["Wins"]);
			Run(5.1f);
			Assert.Equal(new[] { "submitAchievementIncrement Wins 3", "submitAchievement Stars" }, Sent("submit"));

			PluginScript.sent.Clear();
			// With 9 games already done, finishing one more reaches 10, which is why the 10-win
			// achievement is submitted with a total score of 10.
			PlayerPrefs.SetInt("NGameDone", 9);
			Scenes.Register();
			Application.LoadLevel("ingame");
			Run(0.5f);
			// Ending the game by time-out is enough to count it as finished and trigger both
			// submissions.
			Object.FindObjectOfType<CheckersRules>().timeOver();
			Assert.Equal(new[] { "submitScore com.renrivan.game.Checkers2.TotalScore 10", "submitAchievement com.renrivan.game.Checkers2.GameWin10" }, Sent("submit"));
			Assert.Empty(Engine.errors);
		}

		/// <summary>An incremental achievement (maximum 5) sends only the steps past the synchronised value (-1: none loaded).</summary>
		[Theory]
		[InlineData(1, 1, 3, 2)]
		[InlineData(1, 3, 2, 0)]
		[InlineData(10, 0, 35, 3)]
		[InlineData(1, 2, 9, 3)]
		[InlineData(1, -1, 3, 0)]
		public void AnIncrementalAchievementSendsTheStepsPastTheSynchronisedValue(int step, int synced, int value, int steps) {
			Engine.Build(() => {
				Plugin();
				AchievmentPlayerPref a = Obj("Achievements").AddComponent<AchievmentPlayerPref>();
				a.observers = new List<AchievmentPlayerPref.A>();
				a.observersArrayInt = new List<AchievmentPlayerPref.B>();
				a.observersArray2DInt = new List<AchievmentPlayerPref.C>();
			});
			Engine.Frame();
			if(synced >= 0) {
				// A negative row leaves the dictionary empty, so the achievement has no loaded
				// value and the rows expect nothing to be sent.
				CollectionEventManager.achievments_step["Wins"] = synced;
			}
			// This callback marks the achievements as loaded; the empty list adds no steps, so
			// only the value written above counts.
			Object.FindObjectOfType<CollectionEventManager>().GameServices_onAchievementsLoaded(0, new List<GameServices.Achievements.Achievement>());
			// Steps are value / step, capped at the maximum 5, minus the synchronised value. For
			// example, 35 / 10 = 3 minus 0 gives 3, and 9 capped to 5 minus 2 gives 3; the row
			// with value 2 and synced 3 sends nothing.
			new AchievmentPlayerPref.A { achievment = "Wins", maximum = 5, incremental = true, step = step }.onchange(value);
			Run(5.1f);
			// Sending waits a few seconds, so 5.1 seconds are run before checking.
			Assert.Equal(steps == 0 ? new string[0] : new[] { "submitAchievementIncrement Wins " + steps }, Sent("submit"));
		}

		[Fact]
		public void P4_BannersFollowPanelsAndDialogsAndMoreGamesShowsOneInterstitial() {
			GameObject panel = null, dialog = null, above = null;
			Camera screen = null, clip = null;
			inGameZalriviaAndAds zalrivia = null;
			MoreGamesButton more = null;
			Engine.Build(() => {
				Plugin();
				panel = Obj("Settings", null, false);
				// The hider hides banner 0 while its panel is open. The shower shows banner 1
				// while its dialog is open and shows banner 0 again when the dialog closes.
				panel.AddComponent<AdsHider>().adsIndex = 0;
				dialog = Obj("Rate Dialog", null, false);
				AdsShower shower = dialog.AddComponent<AdsShower>();
				shower.adsIndex = 1;
				shower.showAtExitIndex = 0;
				zalrivia = Obj("Ingame").AddComponent<inGameZalriviaAndAds>();
				more = Obj("MoreGames").AddComponent<MoreGamesButton>();
				screen = Obj("UI Camera").AddComponent<Camera>();
				clip = Obj("Clip Camera").AddComponent<Camera>();
				above = Obj("Above the banner");
				AdsSize size = Obj("Game Screen").AddComponent<AdsSize>();
				size.audessus = above;
				size.camera = screen.gameObject.AddComponent<UICamera>();
				size.clipCamera = clip.gameObject.AddComponent<UICamera>();
			});
			Engine.Frame();
			// On its first frame AdsSize keeps the bottom tenth of the screen for the banner: the
			// clip camera starts at 0.1 of the height, and the marked object sits at the banner's
			// top edge before AdsSize removes itself.
			Assert.Equal(new Rect(0, 0.1f, 1, 0.9f), clip.rect);
			Assert.Equal(screen.ViewportToWorldPoint(new Vector2(0.5f, 0.1f)), above.transform.position);
			Assert.Null(Object.FindObjectOfType<AdsSize>());

			panel.SetActive(true);
			Engine.Frame();
			// With skip set, the hider's next toggle is not reported, so the expected list has
			// fewer hide/show pairs than panel changes.
			panel.GetComponent<AdsHider>().skip = true;
			panel.SetActive(false);
			panel.SetActive(true);
			panel.SetActive(false);
			dialog.SetActive(true);
			dialog.SetActive(false);
			// The list opening must set zalriviaIsOpen; the expected messages show the banner
			// being hidden while it is open and shown again when it closes.
			zalrivia.SendMessage("ZALRIVIAListOpen");
			Assert.True(zalrivia.zalriviaIsOpen);
			zalrivia.SendMessage("ZALRIVIAListClose");
			more.SendMessage("OnClick");
			more.SendMessage("OnClick");
			// Of the two more-games clicks, only the first also shows an interstitial.
			Assert.Equal(new[] { "hidePub 0", "hidePub 0", "hidePub 0", "showPub 0", "hidePub 0", "showPub 1", "hidePub 1", "showPub 0",
				"hidePub 0", "showPub 0", "showMoreGames", "InterstitielShow", "showMoreGames" }, PluginScript.sent);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void P5_TheOfferOfTheDayShowsItsIconOpensItsLinkAndHidesOnAFailedIcon() {
			string icon = Path.Combine(data, "icon.png");
			byte[] png = new byte[24];
			new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }.CopyTo(png, 0);
			// The 24 bytes are a PNG signature start plus the width and height fields of the
			// header chunk, enough for the texture to load 48 wide and 32 high, as the asserts
			// check.
			png[19] = 48;
			png[23] = 32;
			File.WriteAllBytes(icon, png);
			// The offer is four '§'-separated parts: a name, the icon's file URL, the id 42 and
			// the link.
			string offer = "offer§" + new Uri(icon).AbsoluteUri + "§42§https://apps.example/friend";
			Environment.SetEnvironmentVariable("CHECKERS_APP_OF_THE_DAY", offer);
			HomeManager home = null;
			AppOfTheDay button = null;
			RawImage image = null;
			Engine.Build(() => {
				Plugin();
				home = Home();
				button = Obj("appofday", home.gameObject).AddComponent<AppOfTheDay>();
				button.spriteButton = button.gameObject.AddComponent<UITexture>();
				AppOfTheDayU5 u5 = Obj("AppOfTheDayU5").AddComponent<AppOfTheDayU5>();
				image = Obj("Icon").AddComponent<RawImage>();
				u5.icons = new[] { image.gameObject.AddComponent<AppOfTheDayTexture>() };
			});
			Run(1.1f);
			// The icon downloads in the background after the offer arrives, so the test waits on
			// the texture, not a fixed number of frames.
			Until(() => image.texture != null);
			Assert.True(image.enabled);
			Assert.Equal(48, image.texture.width);
			// The plugin's answer goes to AppOfTheDayU5 alone (CollectionEventManager); home's
			// AppOfTheDay takes the offer as its AppOfTheDayReady message.
			button.SendMessage("AppOfTheDayReady", offer);
			// Home's button downloads its own texture from the same offer, so it waits separately.
			Until(() => button.spriteButton.mainTexture != null);
			Assert.Equal(32, button.spriteButton.mainTexture.height);

			// Opening a link only prints "open url:" to the console here, so stdout is captured
			// and restored in finally, even if a click throws.
			StringWriter output = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(output);
			try {
				home.appofday();
				Object.FindObjectOfType<AppOfTheDayU5>().Clicked();
			} finally {
				Console.SetOut(console);
			}
			// Both entry points, home's appofday and the U5 click, log the click with id 42 and
			// open the same link.
			Assert.Equal(2, Sent("Zalrivia.logAppOfDayClick 42").Count);
			Assert.Equal("open url: https://apps.example/friend\nopen url: https://apps.example/friend\n", output.ToString().Replace("\r", ""));

			// An icon URL that points to no file fails to download, and the button deactivates
			// itself instead of showing an empty image.
			button.SendMessage("AppOfTheDayReady", "offer§" + new Uri(icon + ".missing").AbsoluteUri + "§43§https://apps.example/other");
			Until(() => !button.gameObject.activeSelf);
			Assert.Empty(Engine.errors);
		}

		/// <summary>An offer is four parts split at '§': the icon, the id and the link; any other count, or the link "null", gives nothing to open.</summary>
		[Theory]
		[InlineData("x§file:///none.png§42§http://apps.example/a", true)]
		[InlineData("file:///none.png§42§http://apps.example/a", false)]
		[InlineData("x§file:///none.png§42§http://apps.example/a§y", false)]
		[InlineData("x§file:///none.png§42§null", false)]
		public void AnOfferOfFourPartsGivesTheLinkThatAClickOpens(string offer, bool opens) {
			AppOfTheDayU5 u5 = null;
			Engine.Build(() => {
				Plugin();
				u5 = Obj("AppOfTheDayU5").AddComponent<AppOfTheDayU5>();
				u5.icons = new AppOfTheDayTexture[0];
			});
			// No icons are attached, so only the parsing and the click are tested: the click logs
			// id 42 only if the offer parsed into four parts with a real link.
			u5.AppOfTheDayReady(offer);
			u5.Clicked();
			Assert.Equal(opens ? 1 : 0, Sent("Zalrivia.logAppOfDayClick 42").Count);
		}

		[Fact]
		public void P6_AnalyticsTrackPagesUnderTheVersionCountRatePromptsAndKeepTheGroup() {
			Engine.Build(() => Plugin());
			// Pages and achievements are tracked under the version prefix. The rate-prompt events
			// carry a running count (001, 002, 003) across home and in-game prompts, plus the
			// "never" flag passed to each answer.
			Common.track("/Home");
			Common.achievement("Share");
			CommonAnalytics.ShowAsk4RateHome();
			CommonAnalytics.Ask4RateNo(false);
			CommonAnalytics.ShowAsk4RateIngame();
			CommonAnalytics.Ask4RateYes(true);
			// The first build draws group 2 (its only weight) and stores it. The second build,
			// whose weights allow only group 0, still reports group 2, because a stored group is
			// reused.
			foreach(int[] weights in new[] { new[] { 0, 0, 1 }, new[] { 1, 0, 0 } }) {
				Engine.Build(() => {
					ABTesting ab = Obj("ABTesting").AddComponent<ABTesting>();
					ab.ngroups = 3;
					ab.repartitions = weights;
					ab.version = "7";
				});
			}
			Assert.Equal(new[] { "track /Checkers_version_2/Home", "submitAchievement Share", "track /Checkers_version_2/achievment/Share",
				"track Ask4Rate/Home/001", "track Ask4Rate/Home/NO/002/never_False", "track Ask4Rate/Ingame/002", "track Ask4Rate/Ingame/YES/003/never_True",
				"track ABTesting/group2/version7", "track ABTesting/group2/version7" }, PluginScript.sent);
		}

		/// <summary>The group is drawn by weight: only a group with weight can come out (all weights 0: group 0).</summary>
		[Theory]
		[InlineData(new[] { 4, 0 }, 0)]
		[InlineData(new[] { 0, 4 }, 1)]
		[InlineData(new[] { 0, 0, 2 }, 2)]
		[InlineData(new[] { 0, 0 }, 0)]
		public void TheGroupIsDrawnByWeight(int[] weights, int group) {
			ABTesting ab = null;
			Engine.Build(() => {
				Plugin();
				ab = Obj("ABTesting").AddComponent<ABTesting>();
				ab.ngroups = weights.Length;
				ab.repartitions = weights;
			});
			// The drawn group is also stored under "abtesting_group", which is what later builds
			// read back.
			Assert.Equal(group, ab.group);
			Assert.Equal(group, PlayerPrefs.GetInt("abtesting_group", -1));
		}

		[Fact]
		public void P7_BillingCallbacksReachTheStoreAsBoughtFailedOrRefunded() {
			CollectionEventManager events = null;
			Engine.Build(() => events = Plugin().GetComponent<CollectionEventManager>());
			// Each billing callback reaches the store as one transaction message: success true for
			// a purchase, false for a failure or a refund, with the item name kept.
			events.Inapp_onItemPurchaseOK("coins100");
			events.Inapp_onItemPurchaseNOK("coins200");
			events.Inapp_onItemPurchaseRefunded("coins100");
			Assert.Equal(new[] { "transaction True InAppBuyed coins100", "transaction False InAppFailed coins200",
				"transaction False InAppRefound coins100" }, PluginScript.sent);
		}
	}
}
