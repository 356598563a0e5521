using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

namespace Tests {

	/// <summary>
	/// The screen-support jobs (U1-U5) on the stand-ins' cameras, colliders and widgets, then the
	/// rules they rest on. Each scene is a UI root with its camera on the 720 x 1280 screen, one
	/// unit a pixel, its objects set before Awake as a scene's are.
	/// </summary>
	public class ScreenTests : GameTest {
		const string Long = "The quick brown fox jumps over a dog";
		Transform ui;
		UICamera cam;

		/// <summary>
		/// Sets ui and cam before build runs, so the build can parent its objects to the root and
		/// point its scripts at the camera.
		/// </summary>
		void Scene(Action build) {
			Engine.Build(() => {
				ui = Kit.UIRoot("UI Root").transform;
				cam = Kit.Camera("Camera", ui, Kit.UI, 0);
				build();
			});
		}

		static void Frames(int n) {
			for(int i = 0; i < n; i++) {
				Engine.Frame();
			}
		}

		/// <summary>
		/// Compares vectors to within 1e-3, since positions and sizes are computed in floats.
		/// </summary>
		static void Near(Vector3 expected, Vector3 actual) {
			Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);
		}

		/// <summary>
		/// Compares each channel to three decimals, because a colour that goes through float
		/// conversions does not come back bit for bit.
		/// </summary>
		static void AssertColor(Color expected, Color actual) {
			Assert.Equal(expected.r, actual.r, 3);
			Assert.Equal(expected.g, actual.g, 3);
			Assert.Equal(expected.b, actual.b, 3);
			Assert.Equal(expected.a, actual.a, 3);
		}

		[Fact]
		public void U1_LabelsFormatsDayNamesAndLevelsShowTheirTranslations() {
			UILabel title = null, kept = null, share = null, day = null, points = null;
			UIFont font = null, latin = null;
			Scene(() => {
				// A label's text with a written "\n" finds the key with a line break.
				title = Kit.Label("title", ui, 0, 0, "Blacks Wins !\\n(Time Over)");
				kept = Kit.Label("kept", ui, 0, 0, "share_title");
				kept.GetComponent<TranslationCCText>().translateMe = false;
				share = Kit.Label("share", ui, 0, 0, "");
				// txtFormat fills share from the share_subject text, with Checkers as its
				// parameter.
				txtFormat f = share.gameObject.AddComponent<txtFormat>();
				f.format = "share_subject";
				f.param1 = "Checkers";
				f.lbl = share;
				StatPart bar = Kit.Obj("yesterday", ui).AddComponent<StatPart>();
				// With daysAgo at 1, the bar's label gets yesterday's day name.
				bar.daysAgo = 1;
				bar.label = day = Kit.Label("day", bar.transform, 0, 0, "");
				bar.box1 = Kit.Sprite("won", bar.transform, 0, 0, null);
				bar.box2 = Kit.Sprite("drawn", bar.transform, 0, 0, null);
				bar.box3 = Kit.Sprite("lost", bar.transform, 0, 0, null);
				bar.bg = Kit.Sprite("bg", bar.transform, 0, 0, null);
				eloManager elo = Kit.Obj("rating", ui).AddComponent<eloManager>();
				elo.currentLabel = points = Kit.Label("points", elo.transform, 0, 0, "");
				RefFontSelect fonts = Kit.Obj("fonts", ui).AddComponent<RefFontSelect>();
				fonts.f = font = Kit.Obj("font", ui).AddComponent<UIFont>();
				fonts.elseFont = latin = Kit.Obj("latin", ui).AddComponent<UIFont>();
				fonts.fontChinese = Kit.Obj("chinese", ui).AddComponent<UIFont>();
			});
			Engine.Frame();
			Assert.Equal("Blacks Wins !\n(Time Over)", title.text);
			Assert.Equal("share_title", kept.text);
			Assert.Equal("Have you tried Checkers?", share.text);
			Assert.Equal(DateTime.Now.AddDays(-1).DayOfWeek.ToString(), day.text);
			Assert.Equal(eloManager.eloPoint() + " points", points.text);
			// Levels outside the range map to the ends: -1 gives Easy and 9 gives Master.
			Assert.Equal(new[] { "Easy", "Hard", "Master" }, new[] { eloManager.aiName(-1), eloManager.aiName(2), eloManager.aiName(9) });
			Assert.Equal("Share %1$s", new TranslatedString { key = "share_title" }.str);
			// A key with no translation comes back as itself.
			Assert.Equal("no such key", new TranslatedString { key = "no such key" }.str);
			// The stand-in's system language is English.
			Assert.Same(latin, font.replacement);
		}

		[Fact]
		public void U2_LayoutScriptsFitTheScreenFromCamerasAndWidgets() {
			UIRoot root = null;
			UILabel wide = null, source = null, shadow = null;
			UIAnchor[] anchors = new UIAnchor[3];
			UIPanel panel = null;
			Camera boardCamera = null;
			BoxCollider copy = null;
			UITexture picture = null, same = null, board = null;
			GameObject filled = null, leader = null, follower = null;
			Scene(() => {
				root = ui.GetComponent<UIRoot>();
				// 360 units across the screen, so 640 high: a unit is two pixels.
				ui.gameObject.AddComponent<uiroot2>().minWidth = 360;
				wide = Kit.Label("wide", ui, 0, 0, Long);
				// The line width becomes half of the 360 units across, which is 180.
				wide.gameObject.AddComponent<textMaxWidthPercent>().w = 0.5f;
				GameObject buttons = Kit.Obj("buttons", ui, 0, -200);
				buttons.AddComponent<alignXAnchors>();
				for(int i = 0; i < 3; i++) {
					anchors[i] = Kit.Obj("button" + i, buttons.transform).AddComponent<UIAnchor>();
					anchors[i].side = UIAnchor.Side.Bottom;
				}
				panel = Kit.Obj("panel", ui).AddComponent<UIPanel>();
				clipPercent clip = panel.gameObject.AddComponent<clipPercent>();
				clip.cam = cam;
				clip.top = 0.9f;
				clip.bottom = 0.1f;
				clip.left = 0.1f;
				clip.right = 0.9f;
				UICamera boardCam = Kit.Camera("Board Camera", ui, Kit.Board, 1);
				boardCamera = boardCam.GetComponent<Camera>();
				CameraClipBetween between = boardCam.gameObject.AddComponent<CameraClipBetween>();
				between.cameraRenderTop = between.cameraRenderBottom = cam;
				between.top = Kit.Collider(Kit.Obj("top bar", ui, 0, 220), 360, 120);
				between.bottom = Kit.Collider(Kit.Obj("bottom bar", ui, 0, -260), 360, 120);
				GameObject other = Kit.Obj("other", ui, 100, 100);
				other.transform.localScale = new Vector3(2, 2, 1);
				BoxCollider original = Kit.Collider(other, 50, 20);
				original.center = new Vector3(5, 0, 0);
				GameObject like = Kit.Obj("like", ui, -100, 0);
				copy = Kit.Collider(like, 1, 1);
				like.AddComponent<collidLike>().otherCollider = original;
				picture = Kit.Obj("picture", ui).AddComponent<UITexture>();
				picture.mainTexture = new Texture { width = 300, height = 150 };
				picture.gameObject.AddComponent<proportions>();
				same = Kit.Obj("same", ui).AddComponent<UITexture>();
				same.gameObject.AddComponent<SameTexture>().tex1 = picture;
				GameObject border = Kit.Obj("border", ui, -170, 0);
				border.transform.localScale = new Vector3(10, 640, 1);
				filled = Kit.Obj("filled", ui);
				filled.AddComponent<FillWithMargin>().borderLeft = border.AddComponent<UITexture>();
				source = Kit.Label("source", ui, 0, 0, "Won");
				shadow = Kit.Label("shadow", ui, 1, -1, "");
				shadow.gameObject.AddComponent<LabelShadow>().label = source;
				leader = Kit.Obj("leader", ui, 30, 40);
				follower = Kit.Obj("follower", Kit.Obj("elsewhere", ui, 0, 100).transform, 0, 0);
				follower.transform.localPosition = new Vector3(0, 0, 5);
				follower.AddComponent<sameposition>().g = leader;
				board = Kit.Obj("board", ui).AddComponent<UITexture>();
				board.gameObject.AddComponent<BoardScript>();
			});
			CheckersRules.size = 8;
			// The source's text changes only after two frames, so the next frame shows the shadow
			// following a change rather than its first copy.
			Frames(2);
			source.text = "Lost";
			Engine.Frame();
			Assert.Equal(UIRoot.Scaling.FixedSize, root.scalingStyle);
			Assert.Equal(640, root.manualHeight);
			Assert.Equal(180, wide.lineWidth);
			// alignXAnchors spreads the three buttons a quarter of 360 apart, at x = -90, 0 and
			// 90. The bottom anchor puts each on the root's bottom edge, -320, which is -120 under
			// their parent at -200.
			for(int i = 0; i < 3; i++) {
				Assert.Equal(90f * (i - 1), anchors[i].transform.localPosition.x, 3);
				Assert.Equal(-120f, anchors[i].transform.localPosition.y, 3);
			}
			// Centre, then width and height: the height comes out negative, top above bottom.
			Vector4 c = panel.clipRange;
			// 0.8 of 360 across is 288, and going from 0.9 down to 0.1 of 640 is -512.
			Assert.Equal(new[] { 0f, 0f, 288f, -512f }, new[] { c.x, c.y, c.z, c.w }, (a, b) => Math.Abs(a - b) < 0.01f);
			// From the screen's bottom up to the top bar's lower edge, at 160 of 320.
			Assert.Equal(0.75f, boardCamera.rect.height, 4);
			// The top bar, centred at 220 and 120 high, ends at 160. From -320 up to 160 is 480 of
			// 640, which is 0.75, and the camera starts at the bottom, y 0.
			Assert.Equal(0f, boardCamera.rect.y);
			// collidLike copies the other collider in world terms. The centre 100 + 2 x 5 = 110 is
			// 210 from the copy's object at -100, and 50 x 20 at scale 2 gives 100 x 40.
			Near(new Vector3(210, 100, 0), copy.center);
			Near(new Vector3(100, 40, 0), copy.size);
			// proportions sets the scale from the 300 x 150 texture, keeping its 2 : 1 shape, and
			// is then gone from the object.
			Assert.Equal(new Vector3(100, 50, 1), picture.transform.localScale);
			Assert.Null(picture.GetComponent<proportions>());
			Assert.Same(picture.mainTexture, same.mainTexture);
			Assert.Equal(new Vector3(320, 320, 1), filled.transform.localScale);
			// The shadow takes the source's new text on the frame after the change.
			Assert.Equal("Lost", shadow.text);
			Assert.Equal(leader.transform.position, follower.transform.position);
			// sameposition puts the follower on the leader's world position. The leader's (30, 40)
			// is (30, -60) under a parent at (0, 100), and the follower's own z of 5 goes to 0.
			Near(new Vector3(30, -60, 0), follower.transform.localPosition);
			Assert.Equal(new Rect(0, 0, 0.8f, 0.8f), board.uvRect);
		}

		[Fact]
		public void U3_EffectsPlayOnTheGameClock() {
			Camera camera = null;
			GameObject banner = null, watched = null, still = null;
			UILabel text = null;
			UISprite whitening = null, piece = null, sample = null;
			Transform cross = null;
			BoxCollider collider = null;
			UIDraggablePanel list = null;
			// Any stored sound value other than 0 or 1 mutes.
			PlayerPrefs.SetInt("OnSound", 2);
			Scene(() => {
				camera = cam.GetComponent<Camera>();
				cam.eventReceiverMask = 0;
				cam.gameObject.AddComponent<fuckthecam>().cam = camera;
				banner = Kit.Obj("banner", ui, 0, 500);
				topHide hide = banner.AddComponent<topHide>();
				hide.dt = 1;
				hide.duration = 2;
				hide.scale = Kit.Obj("bar", ui).transform;
				hide.scale.localScale = new Vector3(720, 200, 1);
				AlphaScript fade = Kit.Obj("fade", ui).AddComponent<AlphaScript>();
				fade.originAlpha = 0.2f;
				fade.dec = 1;
				text = Kit.Label("text", fade.transform, 0, 0, "Hello");
				whitening = Kit.Sprite("whitening", ui, 0, 0, null);
				whitening.gameObject.AddComponent<ColorTranslate>();
				cross = Kit.Obj("cross", ui).transform;
				cross.gameObject.AddComponent<Check>().dec = 0.9f;
				collider = Kit.Collider(Kit.Obj("collider", ui), 10, 10);
				collider.gameObject.AddComponent<autodisableCollider>();
				watched = Kit.Obj("watched", ui);
				list = Kit.Obj("list", ui).AddComponent<UIDraggablePanel>();
				list.gameObject.AddComponent<nocollidewhenmove>().g = watched;
				still = Kit.Obj("still", ui);
				still.AddComponent<DONTMOVE>();
				piece = Kit.Sprite("piece", ui, 0, 0, null);
				PieceSprite ps = piece.gameObject.AddComponent<PieceSprite>();
				ps.ui = piece;
				ps.color_ = Piece.Color.Black;
				ps.kind_ = Piece.Kind.Reine;
				sample = Kit.Sprite("sample", ui, 0, 0, null);
				sample.gameObject.AddComponent<exempleEditor>().k = spritekind.Bar;
				Kit.Obj("sound", ui).AddComponent<SoundPreference>();
			});
			// fuckthecam has the camera off before any frame. After the first frame the camera is
			// on and the event mask holds the UI layer alone.
			Assert.False(camera.enabled);
			Engine.Frame();
			float volume = AudioListener.volume, ngui = NGUITools.soundVolume;
			// Both volumes are static, so they are set back to 1 before the asserts, because a
			// failed assert would stop the test and leave later tests muted.
			AudioListener.volume = NGUITools.soundVolume = 1;
			Assert.Equal(0f, volume);
			Assert.Equal(0f, ngui);
			Assert.True(camera.enabled);
			Assert.Equal(1 << Kit.UI, (int)cam.eventReceiverMask);
			Assert.False(collider.enabled);
			Assert.Equal("King_B01", piece.spriteName);
			Assert.Equal("btn_app", sample.spriteName);
			// Moving watched turns the list off for one frame, and the next frame, with watched
			// still, turns it back on.
			watched.transform.localPosition = Vector3.one;
			Engine.Frame();
			Assert.False(list.enabled);
			Engine.Frame();
			Assert.True(list.enabled);
			TextWriter error = Console.Error;
			StringWriter log = new StringWriter();
			Console.SetError(log);
			still.transform.localPosition = Vector3.one;
			Frames(20);
			Console.SetError(error);
			Assert.Contains("UI Root/still moved !", log.ToString());
			// 23 frames have run so far, each taking the alpha 5% of the way from 0 to 1: 1 -
			// 0.95^23.
			Assert.Equal(1 - Math.Pow(0.95, 23), whitening.alpha, 3);
			// 97 more frames make 120 frames, which is two seconds.
			Frames(97);
			// At two seconds: the banner halfway up its slide, the fade halfway from 0.2 to 1,
			// the cross in its wobble (1/12 s into it: 60 degrees x sin(pi/3) x 11/12).
			Assert.Equal(600f, banner.transform.localPosition.y, 0);
			Assert.Equal(0.6f, text.alpha, 2);
			Assert.Equal(360 - 47.63f, cross.localEulerAngles.z, 0);
			// 61 more frames take the time past three seconds: the banner has slid, turned off and
			// gone back to 500, the fade is full and the cross has stopped.
			Frames(61);
			Assert.False(banner.activeSelf);
			Assert.Equal(500f, banner.transform.localPosition.y);
			Assert.Equal(1f, text.alpha);
			Assert.Equal(0f, cross.localEulerAngles.z);
		}

		[Fact]
		public void U4_ObjectsGoWhereThePlatformOrEditionLacksThem() {
			GameObject phones = null, desktop = null, missing = null, available = null, normal = null, edition = null;
			Engine.Build(() => {
				EnableAndroid e = (phones = new GameObject("phones")).AddComponent<EnableAndroid>();
				e.plateforme1 = RuntimePlatform.Android;
				e.plateforme2 = RuntimePlatform.IPhonePlayer;
				e = (desktop = new GameObject("desktop")).AddComponent<EnableAndroid>();
				e.plateforme1 = RuntimePlatform.Android;
				e.plateforme2 = RuntimePlatform.LinuxPlayer;
				e.disableAmazon = true;
				// The array is indexed by the platform's number, so 22 entries reach WP8Player at
				// 21.
				bool[] linux = new bool[22];
				(missing = new GameObject("missing")).AddComponent<AvailableOnPlatform>().available = new bool[22];
				linux[(int)RuntimePlatform.LinuxPlayer] = true;
				(available = new GameObject("available")).AddComponent<AvailableOnPlatform>().available = linux;
				(normal = new GameObject("normal")).AddComponent<Conf>().disableOnOBRETIX = true;
			});
			Assert.False(phones.activeSelf);
			Engine.Frame();
			Assert.True(phones == null && missing == null);
			Assert.True(desktop && available && normal);
			// Outside the OBRETIX edition nothing is removed and neverask4rate is not written.
			Assert.False(PlayerPrefs.HasKey("neverask4rate"));
			Conf.isOBRETIX = true;
			Engine.Build(() => (edition = new GameObject("edition")).AddComponent<Conf>().disableOnOBRETIX = true);
			Engine.Frame();
			// isOBRETIX is static, so it goes back to false before the asserts. In that edition
			// the object is removed and neverask4rate is set to 1.
			Conf.isOBRETIX = false;
			Assert.True(edition == null);
			Assert.Equal(1, PlayerPrefs.GetInt("neverask4rate"));
		}

		[Fact]
		public void U5_ColorHslTurnsRgbIntoHueSaturationLightnessAndBack() {
			Color brown = new Color(0.5f, 0.375f, 0.25f, 0.5f);
			ColorHsl hsl = new ColorHsl(brown);
			// For brown the largest channel is 0.5 and the smallest 0.25. Lightness is (0.5 +
			// 0.25) / 2 = 0.375, saturation is 0.25 / (1 - |2 x 0.375 - 1|) = 1/3, and hue is 60 x
			// (0.375 - 0.25) / 0.25 = 30, the values asserted.
			Assert.Equal(30, hsl.h);
			Assert.Equal(1 / 3f, hsl.s, 4);
			Assert.Equal(0.375f, hsl.l, 4);
			Assert.Equal(0.5f, hsl.a);
			AssertColor(brown, hsl.getRGBColor());
			// No chroma: no saturation, and the grey comes back.
			Assert.Equal(0f, new ColorHsl(Color.gray).s);
			AssertColor(Color.gray, new ColorHsl(Color.gray).getRGBColor());
		}

		// Six halvings between 0 and 96 for the largest scale that keeps the label's far corners
		// inside the camera's sides less the margin, or inside the collider (then times the
		// margin); the last interval's midpoint, rounded up.
		[Theory]
		[InlineData("Play", UIWidget.Pivot.Center, 0f, false, 96f)]
		[InlineData(Long, UIWidget.Pivot.Center, 0f, false, 40f)]
		[InlineData(Long, UIWidget.Pivot.Center, 0.1f, false, 33f)]
		[InlineData(Long, UIWidget.Pivot.Left, 0.1f, false, 16f)]
		[InlineData(Long, UIWidget.Pivot.TopRight, 0.1f, false, 16f)]
		[InlineData("Play", UIWidget.Pivot.Center, 0.9f, true, 72.9f)]
		public void TextScaleFindsTheLargestScaleInsideItsBounds(string text, UIWidget.Pivot pivot, float margin, bool inButton, float scale) {
			UILabel label = null;
			BoxCollider button = null;
			Scene(() => {
				// A 400 x 80 button: the label's corner 1 x 0.5 from its centre fits up to 80.
				button = Kit.Collider(Kit.Obj("button", ui, 0, -300), 400, 80);
				button.enabled = false;
				label = Kit.Label("label", inButton ? button.transform : ui, 0, 0, text);
				label.pivot = pivot;
				TextScale t = label.gameObject.AddComponent<TextScale>();
				t.relativeMargin = margin;
				t.collider = inButton ? button : null;
			});
			Frames(2);
			// Six halvings of 96 leave intervals of 1.5. In the button the fit is 80, which lies
			// in [79.5, 81]; that interval's midpoint, 80.25, rounds up to 81, and 81 x 0.9 =
			// 72.9. "Play" alone fits at 96 itself.
			Near(new Vector3(scale, scale, 1), label.transform.localScale);
			// TextScale reads the disabled collider but leaves it disabled.
			Assert.False(button.enabled);
		}

		// Twenty halvings between 0 and 2000: the sprite's top stays under the top label's lower
		// edge, its sides inside the camera's.
		[Theory]
		[InlineData(400f, 380f)]
		[InlineData(1000f, 720f)]
		public void SpriteSizeBetween1GrowsTheSpriteUpToTheTopLabelOrTheSides(float top, float scale) {
			GameObject holder = null;
			Scene(() => {
				holder = Kit.Obj("holder", ui);
				SpriteSizeBetween1 s = holder.AddComponent<SpriteSizeBetween1>();
				s.cameraRender = cam;
				s.top = Kit.Label("top", ui, 0, top, "Top");
				s.top.transform.localScale = new Vector3(40, 40, 1);
				s.bottom = Kit.Label("bottom", ui, 0, -500, "Bottom");
				s.sprite = Kit.Sprite("sprite", holder.transform, 0, 0, null);
				s.sprite.pivot = UIWidget.Pivot.Bottom;
			});
			// A 40-high label centred at 400 ends at 380, which is the first row's scale. Centred
			// at 1000 the label is off screen, so the camera's 720-pixel width stops the sprite
			// instead. Twenty halvings of 2000 come within 0.002, inside the two decimals
			// asserted.
			Frames(10);
			Assert.Equal(scale, holder.transform.localScale.x, 2);
			Assert.Equal(scale, holder.transform.localScale.y, 2);
		}

		[Fact]
		public void AnimScriptGrowsTowardsTheScaleThatKeepsTheSpriteInsideTheMargin() {
			GameObject logo = null;
			Scene(() => {
				logo = Kit.Obj("logo", ui);
				animScript a = logo.AddComponent<animScript>();
				a.camera = cam;
				a.lenAnim = 1;
				a.relativeMargin = 0.1f;
				a.ObjectSized = Kit.Sprite("picture", logo.transform, 0, 0, null);
				a.ObjectSized.transform.localScale = new Vector3(500, 500, 1);
			});
			Engine.Frame();
			// The first frame starts the growth from a scale of zero.
			Assert.Equal(Vector3.zero, logo.transform.localScale);
			Frames(60);
			// Its corner, 250 pixels out, may reach 288 from the centre: 1.152, to 1/256 below;
			// after one animation length it is e^-0.1 of that.
			Assert.InRange(logo.transform.localScale.x / Math.Exp(-0.1), 1.152 - 1 / 256.0, 1.152);
		}

		// The collider covers the label's text, which lies from the pivot: "Play" is 2 x 1.
		[Theory]
		[InlineData(UIWidget.Pivot.TopLeft, 1, -0.5f)]
		[InlineData(UIWidget.Pivot.Top, 0, -0.5f)]
		[InlineData(UIWidget.Pivot.TopRight, -1, -0.5f)]
		[InlineData(UIWidget.Pivot.Left, 1, 0)]
		[InlineData(UIWidget.Pivot.Center, 0, 0)]
		[InlineData(UIWidget.Pivot.Right, -1, 0)]
		[InlineData(UIWidget.Pivot.BottomLeft, 1, 0.5f)]
		[InlineData(UIWidget.Pivot.Bottom, 0, 0.5f)]
		[InlineData(UIWidget.Pivot.BottomRight, -1, 0.5f)]
		public void TextCollideCentresTheColliderOnTheTextFromEachPivot(UIWidget.Pivot pivot, float x, float y) {
			BoxCollider box = null;
			Scene(() => {
				UILabel label = Kit.Label("label", ui, 0, 0, "Play");
				label.pivot = pivot;
				box = Kit.Collider(label.gameObject, 1, 1);
				label.gameObject.AddComponent<textCollide>();
			});
			Engine.Frame();
			// For TopLeft the text runs right and down from the pivot, so the centre of the 2 x 1
			// box is (1, -0.5). The other pivots mirror this.
			Assert.Equal(new Vector3(2, 1, 0), box.size);
			Assert.Equal(new Vector3(x, y, 0), box.center);
		}

		// The hue from the largest of red, green and blue, and back through the hue's sextant.
		[Theory]
		[InlineData(1f, 0.5f, 0f, 30)]
		[InlineData(0.5f, 1f, 0f, 90)]
		[InlineData(0f, 1f, 0.5f, 150)]
		[InlineData(0f, 0.5f, 1f, 210)]
		[InlineData(0.5f, 0f, 1f, 270)]
		[InlineData(1f, 0f, 0.5f, 330)]
		public void ColorHslFindsTheHueOfEachSextantAndComesBack(float r, float g, float b, int hue) {
			ColorHsl hsl = new ColorHsl(new Color(r, g, b));
			// For (0.5, 1, 0) green is the largest channel, so the hue is 60 x ((0 - 0.5) / 1 + 2)
			// = 90.
			Assert.Equal(hue, hsl.h);
			AssertColor(new Color(r, g, b), hsl.getRGBColor());
		}
	}
}
