using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {

	/// <summary>
	/// Two small PNG images written by Server; the banner tests tell them apart by the widths they
	/// assert.
	/// </summary>
	const string PngA = "iVBORw0KGgoAAAANSUhEUgAAAAQAAAACCAIAAADwyuo0AAAAEElEQVR42mNocFCAIwZkDgBeGgcBJS3fugAAAABJRU5ErkJggg==";
	const string PngB = "iVBORw0KGgoAAAANSUhEUgAAAAIAAAADCAIAAAA2iEnWAAAAEElEQVR42mNocFAAIgYUCgA5dQVBAjowcAAAAABJRU5ErkJggg==";
	/// <summary>
	/// Short state names given as shareAnimStateString; index 0 is closed, 1 opening, 2 opened and
	/// 3 closing.
	/// </summary>
	static readonly string[] States = { "Closed", "OpenStart", "Opened", "CloseStart" };

	/// <summary>
	/// xUnit makes a new instance per test, so this runs before every test: it empties the object
	/// and routine lists, resets Time.time and points PlayerPrefs at an empty folder.
	/// </summary>
	public GameTests()
	{
		Engine.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory().CreateSubdirectory("data").FullName;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		StartButtonScript.gamePlayed = false;
	}

	/// <summary>
	/// The parent is attached before SetActive, so an object made active under an inactive parent
	/// stays out of the hierarchy and gets no Awake yet.
	/// </summary>
	static GameObject Obj(string name, bool active, GameObject parent = null)
	{
		var obj = new GameObject(name);
		if(parent != null) obj.transform.SetParent(parent.transform);
		obj.SetActive(active);
		return obj;
	}

	static void Run(float seconds)
	{
		// Steps 1/60 s frames until the summed time reaches seconds, about 60 frames per simulated
		// second.
		for(float t = 0f; t < seconds; t += 1f / 60) Engine.Frame(1f / 60);
	}

	/// <summary>
	/// The menu behaviour is added to an active object, so its Awake and OnEnable run before the
	/// fields below are set; Start waits for the first Engine.Frame. HowToImage sits inside the
	/// hidden Game object.
	/// </summary>
	static StartButtonScript Menu()
	{
		var audio = Obj("Audiomanager", true);
		audio.AddComponent<AudioSource>();
		audio.AddComponent<Soundmanager>();
		Obj("Banner", true).AddComponent<BannerCtrl>();
		var menu = Obj("Menu", true).AddComponent<StartButtonScript>();
		menu.FirstShownObjects = new[] { Obj("Title", true, menu.gameObject) };
		Obj("HowTo", false, menu.gameObject);
		menu.FirstHiddenObjects = new[] { Obj("Game", false) };
		menu.howToImage = Obj("HowToImage", false, menu.FirstHiddenObjects[0]);
		return menu;
	}

	/// <summary>
	/// The panel starts inactive; the Text components are created bare, attached to no object, and
	/// only their text is checked.
	/// </summary>
	static gameOver Results()
	{
		var panel = Obj("GameOver", false);
		var over = panel.AddComponent<gameOver>();
		over.BestScoreText = new[] { new Text(), new Text() };
		over.ScoreText = new[] { new Text(), new Text() };
		over.shareAnimCtrl = panel.AddComponent<Animator>();
		over.shareAnimStateString = States;
		over.shareAnimTrigger = new[] { "Open", "Close" };
		return over;
	}

	static string Server(bool awake, string nameA = "a.png", string fileA = "a.png")
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllBytes(dir + "/a.png", Convert.FromBase64String(PngA));
		File.WriteAllBytes(dir + "/b.png", Convert.FromBase64String(PngB));
		File.WriteAllText(dir + "/c.txt", "no image");
		string entry = "{{\"name\":\"{0}\",\"textureUrl\":\"file://" + dir + "/{1}\",\"transitionUrlAndroid\":\"https://{0}/\",\"transitionUrlIOS\":\"\",\"awake\":" + (awake ? "true" : "false") + ",\"count\":2}}";
		File.WriteAllText(dir + "/list.json", "[" + string.Format(entry, nameA, fileA) + "," + string.Format(entry, "b.png", "b.png") + "]");
		return "file://" + dir + "/list.json";
	}

	/// <summary>
	/// jsonLink is set while the object is still inactive, then activation and one simulated second
	/// let the banner load its list and image.
	/// </summary>
	static WWWCacheTexture Banner(string listUrl, GameObject obj)
	{
		var banner = obj.AddComponent<WWWCacheTexture>();
		typeof(WWWCacheTexture).GetField("jsonLink", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(banner, listUrl);
		obj.SetActive(true);
		Run(1f);
		return banner;
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(5, false)]
	public void StartShowsTheRoundAndTheHowToImageWhileNoBestScore(int best, bool howTo)
	{
		PlayerPrefs.SetInt("Score", best);
		var menu = Menu();
		menu.startBtnClicked();
		Assert.True(menu.FirstHiddenObjects[0].activeSelf);
		Assert.False(menu.FirstShownObjects[0].activeSelf);
		Assert.True(GameObject.Find("Audiomanager").GetComponent<AudioSource>().isPlaying);
		Assert.False(BannerCtrl.component.gameObject.activeSelf);
		Assert.Equal(howTo, menu.howToImage.activeSelf);
	}

	[Fact]
	public void HowToPageOpensAndBackClosesItThenQuits()
	{
		var menu = Menu();
		bool quit = false;
		Action onQuit = () => quit = true;
		Application.quitting += onQuit;
		menu.ShowHideHowTo();
		Assert.Null(GameObject.Find("Title"));
		Assert.NotNull(GameObject.Find("HowTo"));
		Engine.Frame(0.1f, KeyCode.Escape);
		Assert.NotNull(GameObject.Find("Title"));
		Assert.Null(GameObject.Find("HowTo"));
		Assert.False(quit);
		Engine.Frame(0.1f, KeyCode.Escape);
		Application.quitting -= onQuit;
		Assert.True(quit);
	}

	[Fact]
	public void RetryStartsTheRoundByItselfAndBackDoesNothing()
	{
		StartButtonScript.gamePlayed = true;
		Application.targetFrameRate = 0;
		var menu = Menu();
		bool quit = false;
		Action onQuit = () => quit = true;
		Application.quitting += onQuit;
		Engine.Frame(0.1f, KeyCode.Escape);
		Application.quitting -= onQuit;
		Assert.False(quit);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.True(menu.FirstHiddenObjects[0].activeSelf);
		Assert.True(menu.howToImage.activeSelf);
		menu.ShowHideHowTo();
		Assert.False(menu.howToImage.activeSelf);
		Assert.Null(GameObject.Find("HowTo"));
	}

	[Theory]
	[InlineData(3, 7, 7, true)]
	[InlineData(9, 2, 9, false)]
	public void TimeOverOpensTheResultsAndKeepsTheBest(int previous, int score, int best, bool updated)
	{
		PlayerPrefs.SetInt("Score", previous);
		PlayerController.Score = score;
		var over = Results();
		var timeOver = Obj("TimeOver", true).AddComponent<TimeOverSctipt>();
		timeOver.gameOverPanel = over.gameObject;
		timeOver.ActiveGameOverPanel();
		timeOver.UnenableGameobject();
		Assert.True(over.gameObject.activeSelf);
		Assert.False(timeOver.gameObject.activeSelf);
		Assert.Equal(best.ToString(), over.BestScoreText[1].text);
		Assert.Equal(score.ToString(), over.ScoreText[1].text);
		Assert.Equal(best, PlayerPrefs.GetInt("Score"));
		Assert.Equal(updated, over.isScoreUpdated);
	}

	[Theory]
	[InlineData(0, "Open", false)]
	[InlineData(3, "Open", false)]
	[InlineData(1, "Close", true)]
	[InlineData(2, "Close", true)]
	public void ShareButtonOpensOrClosesByTheState(int state, string trigger, bool open)
	{
		var over = Results();
		over.gameObject.SetActive(true);
		over.shareAnimCtrl.Play(States[state]);
		over.ShareButtonClicked();
		Assert.Equal(trigger, over.shareAnimCtrl.trigger);
		Assert.Equal(open, over.isShareIconsOpend());
	}

	[Fact]
	public void ShareClipEventsPlayThePanelAndSwapTheSprite()
	{
		var share = Obj("ShareButton", true).AddComponent<shareScript>();
		share.shareButton = share.gameObject.AddComponent<Image>();
		share.shareButtonSprites = new[] { new Sprite(), new Sprite() };
		share.panelAnim = Obj("SharePanel", true).AddComponent<Animator>();
		share.shareOpenStart();
		Assert.Equal(Animator.StringToHash("HideAnim1"), share.panelAnim.GetCurrentAnimatorStateInfo(0).nameHash);
		share.shareOpenComplete();
		Assert.Same(share.shareButtonSprites[1], share.shareButton.sprite);
		share.shareCloseStart();
		Assert.Equal(Animator.StringToHash("HideAnim2"), share.panelAnim.GetCurrentAnimatorStateInfo(0).nameHash);
		share.shareCloseComplete();
		Assert.Same(share.shareButtonSprites[0], share.shareButton.sprite);
	}

	[Fact]
	public void HamsterTurnsHalfRoundAndStaysAtXZero()
	{
		var hamster = Obj("Hamster", true);
		hamster.transform.position = new Vector3(2f, 1f, 0f);
		hamster.AddComponent<TweenHamster>();
		bool turned = false;
		for(int i = 0; i < 400 && !turned; i++)
		{
			Engine.Frame(1f / 60);
			turned = hamster.transform.position.x == 0f && Math.Abs(hamster.transform.localEulerAngles.y) % 360f == 180f;
		}
		Assert.True(turned);
	}

	[Fact]
	public void BannerShowsTheListedImageAndMovesOnAfterItsLaunchCount()
	{
		string list = Server(true);
		var image = Obj("Banner", false).AddComponent<Image>();
		var banner = Banner(list, image.gameObject);
		Assert.Equal(4, image.sprite.texture.width);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "a.png")));
		Assert.Equal("https://a.png/", banner.transitionLink);
		Assert.Equal(1, PlayerPrefs.GetInt("AwakeCount"));
		image = Obj("Banner", false).AddComponent<Image>();
		Banner(list, image.gameObject);
		Assert.Equal(2, image.sprite.texture.width);
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentIndex"));
		Assert.Equal(0, PlayerPrefs.GetInt("AwakeCount"));
	}

	[Fact]
	public void TimeBannerShowsTheNextAfterItsCountInSeconds()
	{
		var image = Obj("Banner", false).AddComponent<Image>();
		Banner(Server(false), image.gameObject);
		Assert.Null(image.sprite);
		Run(1.5f);
		Assert.Equal(2, image.sprite.texture.width);
		Run(2.5f);
		Assert.Equal(4, image.sprite.texture.width);
	}

	[Theory]
	[InlineData("../outside.png", "a.png")]
	[InlineData("c.png", "c.txt")]
	public void BannerAppliesNothingOutsideItsFolderOrThatIsNoImage(string name, string file)
	{
		var image = Obj("Banner", false).AddComponent<Image>();
		var banner = Banner(Server(true, name, file), image.gameObject);
		Assert.Null(image.sprite);
		Assert.DoesNotContain(name, banner.transitionLink);
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "../outside.png")));
	}

	[Fact]
	public void BannerWithoutItsListShowsNothingWhenShownAgain()
	{
		var image = Obj("Banner", false).AddComponent<Image>();
		Banner("file:///nowhere/list.json", image.gameObject);
		image.gameObject.SetActive(false);
		image.gameObject.SetActive(true);
		Run(1f);
		Assert.Null(image.sprite);
	}

	[Fact]
	public void BannerTapOpensTheLinkOnlyWhenOnline()
	{
		var banner = Banner(Server(true), Obj("Banner", false));
		var console = new StringWriter();
		Console.SetOut(console);
		banner.OpenTransitionURL();
		Application.internetReachability = NetworkReachability.NotReachable;
		banner.OpenTransitionURL();
		Assert.Equal("https://a.png/" + Environment.NewLine, console.ToString());
	}

	[Fact]
	public void BannerWithoutImageDrawsOnTheSpriteRendererElseTheRenderer()
	{
		string list = Server(true);
		var spriteRenderer = Obj("Banner", false).AddComponent<SpriteRenderer>();
		Banner(list, spriteRenderer.gameObject);
		Assert.Equal(4, spriteRenderer.sprite.texture.width);
		var renderer = Obj("Banner", false).AddComponent<Renderer>();
		Banner(list, renderer.gameObject);
		Assert.Equal(2, renderer.material.mainTexture.width);
	}
}
