/*
 * Moves the title screen into play, either from the start button or at once in Start when the
 * static gamePlayed flag is set. It swaps two object groups, starts music and hides the banner.
 * Escape toggles the how-to panel or quits, but only before a game has been played.
 */
using UnityEngine;

public class StartButtonScript : MonoBehaviour {

	public GameObject[] FirstHiddenObjects;
	public GameObject[] FirstShownObjects;

	public GameObject[] leftRightInputBtns;

	public GameObject howToImage;

	public static bool gamePlayed = false;

	bool     howToShown;
	
	Soundmanager _snd_mngr;
	Soundmanager Snd_mngr{
		get{
			// Found by object name on first use and cached for later calls.
			if(_snd_mngr == null){
				_snd_mngr = GameObject.Find("Audiomanager").GetComponent<Soundmanager>();
			}
			return _snd_mngr;
		}
	}

	void Start()
	{
		Application.targetFrameRate = 60;
		if(gamePlayed)
		{
			startBtnClicked();
		}
	}


	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(gamePlayed) return;
			if(howToShown)
			{
				ShowHideHowTo();
			}
			else
			{
				Application.Quit();
			}
		}
	}

	public void startBtnClicked()
	{
		foreach(GameObject obj in FirstHiddenObjects)
		{
			obj.SetActive(true);
		}

	
		Snd_mngr.PlayMusic();

		foreach(GameObject obj in FirstShownObjects)
		{
			obj.SetActive(false);
		}

		BannerCtrl.component.HideBanner();

		// A stored Score of 0, which is also the default when none is saved, is taken as a first
		// play, so the how-to image is shown.
		if(PlayerPrefs.GetInt("Score") == 0)
		{
			howToImage.SetActive(true);
		}
	}

	public void ShowHideHowTo()
	{
		if(!gamePlayed)
		{
			howToShown = !howToShown;
			// Flips each direct child's active state, so a second call restores the first layout.
			foreach(Transform t in this.transform)
			{
				t.gameObject.SetActive(!t.gameObject.activeSelf);
			}
		}else
		{
			howToImage.SetActive(false);
		}
	}
}
