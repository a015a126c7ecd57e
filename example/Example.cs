// The host's part, which Unity plays in the game: builds the scene, runs the frames and plays the taps,
// keys and animation events typed on standard input, one command a line, printing a status line after each.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Example {

	/// <summary>
	/// Creates the object inactive so that, in this host, AddComponent runs no Awake or OnEnable
	/// yet; they run when Main activates the object, after its fields are filled in. A parent given
	/// here is attached before any activation.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null)
	{
		var obj = new GameObject(name);
		obj.SetActive(false);
		if(parent != null) obj.transform.SetParent(parent.transform);
		return obj;
	}

	static void Main(string[] args)
	{
		// args[0] is required: the folder is created if needed and becomes persistentDataPath,
		// where PlayerPrefs keeps its file, so best score and banner counters carry over between
		// runs that share it.
		Directory.CreateDirectory(args[0]);
		Application.persistentDataPath = Path.GetFullPath(args[0]);
		bool quit = false;
		// Application.Quit, for example from Escape on the menu, ends the command loop after the
		// current command's status line.
		Application.quitting += () => quit = true;

		var audio = Obj("Audiomanager");
		var music = audio.AddComponent<AudioSource>();
		audio.AddComponent<Soundmanager>();
		var menuObj = Obj("Menu");
		var title = Obj("Title", menuObj);
		var howTo = Obj("HowTo", menuObj);
		var game = Obj("Game");
		var hamster = Obj("Hamster", game);
		hamster.AddComponent<TweenHamster>();
		var timeOverObj = Obj("TimeOver", game);
		var timeOver = timeOverObj.AddComponent<TimeOverSctipt>();
		var howToImage = Obj("HowToImage", game);
		var bannerObj = Obj("Banner");
		var bannerImage = bannerObj.AddComponent<Image>();
		var banner = bannerObj.AddComponent<WWWCacheTexture>();
		bannerObj.AddComponent<BannerCtrl>();
		// An optional second argument replaces the banner's private jsonLink by reflection; it is
		// set while the object is still inactive, before the banner is ever activated.
		if(args.Length > 1) typeof(WWWCacheTexture).GetField("jsonLink", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(banner, args[1]);

		var results = Obj("GameOver");
		var shareButtonObj = Obj("ShareButton", results);
		var sharePanel = Obj("SharePanel", results);
		var share = shareButtonObj.AddComponent<shareScript>();
		share.shareButton = shareButtonObj.AddComponent<Image>();
		// Two distinct 1x1 sprites; the status line prints which one the share button shows as its
		// index in this array, 0 while closed and 1 after the open-complete event.
		share.shareButtonSprites = new[] { Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero), Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero) };
		share.shareButton.sprite = share.shareButtonSprites[0];
		share.panelAnim = sharePanel.AddComponent<Animator>();
		var shareAnim = shareButtonObj.AddComponent<Animator>();
		var over = results.AddComponent<gameOver>();
		over.BestScoreText = new[] { results.AddComponent<Text>(), results.AddComponent<Text>() };
		over.ScoreText = new[] { results.AddComponent<Text>(), results.AddComponent<Text>() };
		over.shareAnimCtrl = shareAnim;
		// State names in the order closed, opening, opened, closing; the tests use the same order,
		// where the two middle states count as open and make a click set Close.
		over.shareAnimStateString = new[] { "ShareClosed", "ShareOpenStart", "ShareOpened", "ShareCloseStart" };
		over.shareAnimTrigger = new[] { "Open", "Close" };
		// Starts the button's animator in the closed state, so the first share command opens.
		shareAnim.Play("ShareClosed");
		timeOver.gameOverPanel = results;

		var menu = menuObj.AddComponent<StartButtonScript>();
		menu.FirstShownObjects = new[] { title };
		menu.FirstHiddenObjects = new[] { game };
		menu.howToImage = howToImage;

		// Activates these in this order, which runs their Awake and OnEnable in this order; Game,
		// HowTo, HowToImage and GameOver stay inactive, so Hamster and TimeOver are on but stay
		// out of the hierarchy until Game is shown.
		foreach(var obj in new[] { audio, menuObj, title, hamster, timeOverObj, bannerObj, shareButtonObj, sharePanel }) obj.SetActive(true);
		// Fixed order in which the status line names every object that is active in the hierarchy.
		var scene = new[] { audio, menuObj, title, howTo, game, hamster, timeOverObj, howToImage, bannerObj, results, shareButtonObj, sharePanel };

		// Prints active objects, music state, best and current score texts, share state with the
		// sprite index (or - while the results are hidden), banner texture size and link, and the
		// hamster's yaw.
		Action status = () => {
			// The banner size reads none until the banner assigns a sprite.
			var texture = bannerImage.sprite == null ? null : bannerImage.sprite.texture;
			Console.WriteLine("active: {0} | music: {1} | best: {2} score: {3} | share: {4} | banner: {5} {6} | hamster y: {7}",
				string.Join(" ", scene.Where(o => o.activeInHierarchy).Select(o => o.name)),
				music.isPlaying ? "playing" : "off",
				over.BestScoreText[1].text, over.ScoreText[1].text,
				results.activeInHierarchy ? (over.isShareIconsOpend() ? "open" : "closed") + ", sprite " + Array.IndexOf(share.shareButtonSprites, share.shareButton.sprite) : "-",
				texture == null ? "none" : texture.width + "x" + texture.height, banner.transitionLink,
				hamster.transform.localEulerAngles.y);
		};

		// A zero-length first frame runs every active behaviour's Start and first Update before
		// any command is read.
		Engine.Frame(0f);
		status();
		string line;
		while(!quit && (line = Console.ReadLine()) != null)
		{
			// Arguments follow single spaces, as in wait 2; a command that needs one and lacks it
			// throws.
			string[] command = line.Split(' ');
			// Frame length follows targetFrameRate, read anew for each command: at 60, one frame
			// is 1/60 s and wait 2 runs 120 frames.
			float frameTime = 1f / Application.targetFrameRate;
			switch(command[0])
			{
			case "start": menu.startBtnClicked(); break;
			case "howto": menu.ShowHideHowTo(); break;
			// Escape is reported as released for this one frame only.
			case "back": Engine.Frame(frameTime, KeyCode.Escape); break;
			case "wait":
				for(int i = 0; i < float.Parse(command[1]) * Application.targetFrameRate; i++) Engine.Frame(frameTime);
				break;
			case "score": PlayerController.Score = int.Parse(command[1]); break;
			case "timeover":
				// Opens the results first, then the time-over object hides itself, in the same
				// order as the tests.
				timeOver.ActiveGameOverPanel();
				timeOver.UnenableGameobject();
				break;
			case "share":
				// Sets Open or Close on the button's animator; this host plays no clips, so the
				// branches below play each state and fire the clip events by hand.
				over.ShareButtonClicked();
				if(shareAnim.trigger == "Open")
				{
					shareAnim.Play("ShareOpenStart");
					share.shareOpenStart();
					shareAnim.Play("ShareOpened");
					share.shareOpenComplete();
				}
				else if(shareAnim.trigger == "Close")
				{
					shareAnim.Play("ShareCloseStart");
					share.shareCloseStart();
					shareAnim.Play("ShareClosed");
					share.shareCloseComplete();
				}
				// Cleared so that a later share does not act on a stale trigger.
				shareAnim.trigger = null;
				break;
			case "banner": banner.OpenTransitionURL(); break;
			// While offline, a banner tap opens nothing, as the tests show.
			case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
			case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
			// Unknown lines are reported, and the status line is still printed.
			default: Console.WriteLine("unknown command: " + line); break;
			}
			status();
		}
	}
}
