/*
 * Builds the home scene in code: a Plugin object kept across scene loads, the home layer with its
 * HomeManager and menu buttons, then one layer and one camera for each overlay panel and dialog,
 * each stored in a field of the manager. Camera depths rise in build order, from 0 for the home
 * camera to 9 for the services dialog, so a later panel draws over an earlier one. Buttons and
 * choices get a target object, mostly home, and a method or preference name as a plain string, so
 * the compiler checks none of those names. Panel, Settings, Rules and ServiceButton build the
 * shapes that repeat.
 */
using UnityEngine;

namespace Example {

	public static partial class Scenes {
		/// <summary>
		/// Each panel and dialog below uses one of these both as its own layer and as the layer of
		/// its camera, so the values must stay distinct.
		/// </summary>
		const int HomeLayer = 8, WhatToDo = 9, OnePlayer = 10, TwoPlayers = 11, RulesLayer = 12, SoundAbout = 13, About = 14, Continue = 15, Quit = 16, Services = 17;

		/// <summary>
		/// Home: the menu, the what-to-do choice, the one- and two-player settings, the rules, the
		/// sound and about panels, and the continue, quit and online-services dialogs.
		/// </summary>
		static void Home() {
			Kit.prefabs = null;
			// A Plugin root is made only while PluginScript.Instance is null, and
			// DontDestroyOnLoad keeps it through later loads, so building Home again does not add
			// a second one.
			if(PluginScript.Instance == null) {
				GameObject plugin = Kit.Root("Plugin", 0);
				plugin.AddComponent<PluginScript>();
				plugin.AddComponent<CollectionEventManager>();
				Object.DontDestroyOnLoad(plugin);
			}
			UIRoot root = Kit.UIRoot("UI Root");
			Transform ui = root.transform;
			GameObject home = Kit.Layer("Home", ui, HomeLayer);
			HomeManager h = home.AddComponent<HomeManager>();
			home.AddComponent<SoundPreference>();
			// minWidth takes the screen width at the moment Home is built and is not updated here
			// afterwards.
			root.gameObject.AddComponent<uiroot2>().minWidth = UnityEngine.Screen.width;
			UICamera homeCamera = Kit.Camera("Home Camera", home.transform, HomeLayer, 0);
			Transform t = home.transform;
			// Each menu button uses the same string for its name and its method, with home as its
			// object; they step down by 100 from y 400 to -200, then stand in pairs at x -150 and
			// 150.
			Kit.Button("SetOnePlayer", t, 0, 400, home, "SetOnePlayer");
			Kit.Button("SetTwoPlayers", t, 0, 300, home, "SetTwoPlayers");
			Kit.Button("onClickStats", t, 0, 200, home, "onClickStats");
			Kit.Button("OnClickGameCenter", t, 0, 100, home, "OnClickGameCenter");
			Kit.Button("OnClickSettings", t, 0, 0, home, "OnClickSettings");
			Kit.Button("OnClickNewsletter", t, 0, -100, home, "OnClickNewsletter");
			Kit.Button("onPrivacPolicies", t, 0, -200, home, "onPrivacPolicies");
			Kit.Button("facebook", t, -150, -300, home, "facebook");
			Kit.Button("share", t, 150, -300, home, "share");
			GameObject appOfTheDay = Kit.Button("appofday", t, -150, -400, home, "appofday");
			AppOfTheDay offer = appOfTheDay.AddComponent<AppOfTheDay>();
			offer.spriteButton = appOfTheDay.AddComponent<UITexture>();
			GameObject more = Kit.Obj("moreGames", t, 150, -400);
			Kit.Collider(more, 160, 60);
			more.AddComponent<MoreGamesButton>();
			// The offer that the plugin hands to AppOfTheDayU5 shows on this icon, which opens it.
			GameObject offerU5 = Kit.Button("Clicked", t, 0, -500, null, "Clicked");
			AppOfTheDayU5 u5 = offerU5.AddComponent<AppOfTheDayU5>();
			u5.icons = new[] { offerU5.AddComponent<AppOfTheDayTexture>() };
			offerU5.AddComponent<UnityEngine.UI.RawImage>().enabled = false;

			// Panel depths run 1 here to 6 for About, and the Continue, Quit and Services cameras
			// take 7, 8 and 9.
			GameObject choice = Panel("WhatToDo", ui, WhatToDo, 1);
			h.whatToDo = choice;
			h.settingsHome = choice.AddComponent<SettingsHome>();
			h.settingsHome.toDisable = homeCamera;
			// Panel adds no tween, so this finds one only if Kit.Panel put a TweenPosition on the
			// panel; otherwise tween stays null.
			h.settingsHome.tween = choice.GetComponent<TweenPosition>();
			h.titleWhatToDo = Kit.Label("titleWhatToDo", choice.transform, 0, 300, "");
			// The shadow sits 2 right and 2 down from the title (2,298 against 0,300), and
			// LabelShadow is pointed at the title label.
			Kit.Label("titleWhatToDo.shadow", choice.transform, 2, 298, "").gameObject.AddComponent<LabelShadow>().label = h.titleWhatToDo;
			Kit.Button("GotoInGame", choice.transform, 0, 100, home, "GotoInGame");
			h.settingsHome.loadGame = Kit.Button("OnShowSaved", choice.transform, 0, 0, home, "OnShowSaved");
			Kit.Button("onBackButton", choice.transform, 0, -500, home, "onBackButton");

			h.settingsOnePlayer = Settings("OnePlayerSettings", ui, OnePlayer, 2, home);
			Transform one = h.settingsOnePlayer.transform;
			// The strings after the preference key go in pairs, as Kit.Entry pairs them in Ingame:
			// Easy with 0 up to Master with 3.
			Kit.Choice("onChangeDifficulty", one, 400, home, "difficulty", "Easy", "0", "Medium", "1", "Hard", "2", "Master", "3");
			Kit.Choice("OnChangePlayAs", one, 320, home, "playAs", "White", "0", "Black", "1", "Random", "2");
			// Both settings panels name the same pawnPosition key but separate board size keys,
			// boardSize1 and boardSize2, and their size lists start at 6 and at 8.
			Kit.Choice("onChangePawnPosition", one, 240, home, "pawnPosition", "Blacks", "Blacks", "Whites", "Whites");
			Kit.Choice("onChangeBoardSize", one, 160, home, "boardSize1", "6", "6", "8", "8", "10", "10");
			// Rules gives both panels the same three checkbox keys.
			Rules(one, home);
			h.settingsTwoPlayers = Settings("TwoPlayersSettings", ui, TwoPlayers, 3, home);
			Transform two = h.settingsTwoPlayers.transform;
			Kit.Choice("onChangeGameTimer", two, 400, home, "gameTimer", "5", "5", "10", "10", "1", "1", "3", "3", "Off", "Off");
			Kit.Choice("OnChangeTimerMoves", two, 320, home, "timerMoves", "5", "5", "10", "10", "Off", "Off");
			Kit.Choice("onChangePawnPosition", two, 240, home, "pawnPosition", "Blacks", "Blacks", "Whites", "Whites");
			Kit.Choice("onChangeBoardSize", two, 160, home, "boardSize2", "8", "8", "10", "10", "6", "6");
			Rules(two, home);

			h.rulesGameObject = Settings("Rules", ui, RulesLayer, 4, home);
			Kit.Label("RulesText", h.rulesGameObject.transform, 0, 300, "Men move one square forward and take by jumping; a man on the far row becomes a king.");
			h.settingsSoundAbout = Panel("SoundAbout", ui, SoundAbout, 5).AddComponent<SettingsHome>();
			h.settingsSoundAbout.toDisable = homeCamera;
			h.settingsSoundAbout.tween = h.settingsSoundAbout.GetComponent<TweenPosition>();
			Kit.Checkbox("OnSound", h.settingsSoundAbout.transform, 0, 200, home, "OnSound", true);
			Kit.Button("onAbout", h.settingsSoundAbout.transform, 0, 100, home, "onAbout");
			Kit.Button("onBackButton", h.settingsSoundAbout.transform, 0, -500, home, "onBackButton");
			h.aboutGameObject = Panel("About", ui, About, 6);
			SettingsHome about = h.aboutGameObject.AddComponent<SettingsHome>();
			about.toDisable = homeCamera;
			about.tween = h.aboutGameObject.GetComponent<TweenPosition>();
			Kit.Label("AboutText", h.aboutGameObject.transform, 0, 300, "Checkers");
			Kit.Button("onBackButton", h.aboutGameObject.transform, 0, -500, home, "onBackButton");

			GameObject cont = Kit.Layer("Continue", ui, Continue);
			h.continuer = cont.AddComponent<dialogContinue>();
			h.continuer.mycam = Kit.Camera("Continue Camera", ui, Continue, 7);
			// The fade starts disabled, goes from alpha 1 to 0 in 0.3 seconds once run, and when
			// it finishes calls hide_continue_last_game_aux on the dialog object.
			TweenAlpha fade = cont.AddComponent<TweenAlpha>();
			fade.enabled = false;
			fade.from = 1;
			fade.to = 0;
			fade.duration = 0.3f;
			fade.eventReceiver = cont;
			fade.callWhenFinished = "hide_continue_last_game_aux";
			h.continuer.tw = fade;
			Kit.Label("ContinueTitle", cont.transform, 0, 100, "Continue the last game?");
			Kit.Button("continue_last_game", cont.transform, -100, 0, cont, "continue_last_game");
			Kit.Button("hide_continue_last_game", cont.transform, 100, 0, cont, "hide_continue_last_game");

			// QuitDialog, in Ingame, is built here with quit true and depth 8; Ingame's leave
			// dialog passes false.
			dialogQuit quit = QuitDialog("Quit", ui, Quit, 8, true, "QuitTitle", "Quit?");
			h.back = quit.gameObject;
			// Home opens it off screen; its anchor brings it to the middle.
			h.back.AddComponent<UIAnchor>().uiCamera = quit.mycam.GetComponent<Camera>();

			GameObject services = Kit.Layer("PlayServices", ui, Services);
			services.SetActive(false);
			dialogPlayServices d = services.AddComponent<dialogPlayServices>();
			h.playServices = d;
			d.mycam = Kit.Camera("Services Camera", ui, Services, 9);
			d.tw = services.AddComponent<TweenScale>();
			d.tw.enabled = false;
			d.gray = Color.gray;
			d.connect = new TranslatedString { key = "Sign in" };
			d.disconnect = new TranslatedString { key = "Sign out" };
			// ServiceButton returns each button's label: the achievements and leaderboards labels
			// get fixed text, and the connection label starts empty.
			d.connection = ServiceButton("OnSignInSignOut", services, 200);
			d.achievments = ServiceButton("OnAchievments", services, 100);
			d.leaderboards = ServiceButton("OnLeaderboards", services, 0);
			d.achievments.text = "Achievements";
			d.leaderboards.text = "Leaderboards";
			Kit.Sprite("Status", services.transform, 0, 300, "Status").gameObject.AddComponent<playservicesStatusColor>();
			Kit.Button("hide", services.transform, 0, -100, services, "hide");
		}

		/// <summary>
		/// Makes a Kit panel on the layer and a camera named after it at the given depth; unlike
		/// Settings, it adds no script and no back button.
		/// </summary>
		static GameObject Panel(string name, Transform ui, int layer, float depth) {
			GameObject g = Kit.Panel(name, ui, layer);
			Kit.Camera(name + " Camera", ui, layer, depth);
			return g;
		}

		/// <summary>A settings panel that mutes the other cameras while it is open.</summary>
		static SettingsScript Settings(string name, Transform ui, int layer, float depth, GameObject home) {
			// The panel and its camera share one layer, and the back button is aimed at home at y
			// -500, like the other back buttons.
			GameObject g = Kit.Panel(name, ui, layer);
			SettingsScript s = g.AddComponent<SettingsScript>();
			s.mycam = Kit.Camera(name + " Camera", ui, layer, depth);
			s.tween = g.GetComponent<TweenPosition>();
			Kit.Button("onBackButton", g.transform, 0, -500, home, "onBackButton");
			return s;
		}

		/// <summary>The rule checkboxes, play and the rules of a settings panel.</summary>
		static void Rules(Transform panel, GameObject home) {
			// All three rule checkboxes start unchecked, 80 apart from y 60 down to -100, above
			// the play and rules buttons.
			Kit.Checkbox("OnBackwardCaptures", panel, 0, 60, home, "backwardCaptures", false);
			Kit.Checkbox("OnLongDames", panel, 0, -20, home, "longDames", false);
			Kit.Checkbox("OnMustCapture", panel, 0, -100, home, "mustCapture", false);
			Kit.Button("onPlay", panel, 0, -200, home, "onPlay");
			Kit.Button("onRules", panel, 0, -300, home, "onRules");
		}

		static UILabel ServiceButton(string name, GameObject dialog, float y) {
			// The button's object is the dialog and its method is its own name; TextScale gets the
			// button's BoxCollider and a relative margin of 0.9.
			GameObject b = Kit.Button(name, dialog.transform, 0, y, dialog, name);
			UILabel l = Kit.Label(name + ".label", b.transform, 0, 0, "");
			TextScale fit = l.gameObject.AddComponent<TextScale>();
			fit.collider = b.GetComponent<BoxCollider>();
			fit.relativeMargin = 0.9f;
			return l;
		}
	}
}
