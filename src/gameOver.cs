/*
 * Fills the game-over score texts each time the panel is enabled and stores PlayerController.Score
 * as the best score in PlayerPrefs when it is not lower. It also drives a share animation:
 * ShareButtonClicked fires one of two triggers depending on the animator's current state, and
 * isShareIconsOpend reports whether that state counts as open.
 */
using UnityEngine;
using UnityEngine.UI;

public class gameOver : MonoBehaviour {
	
	/// <summary>
	/// Set to true when this run beats the saved best; this class never clears it.
	/// </summary>
	[System.NonSerialized]
	public bool isScoreUpdated;
	
	public Text[] BestScoreText;
	public Text[] ScoreText;

	public Animator shareAnimCtrl;
	public string[] shareAnimStateString;
	public string[] shareAnimTrigger;
	
	int[] shareAnimStateHash;
	

	// Use this for initialization
	void OnEnable () {

		// Starts at index 1, so element 0 of each text array is left unchanged.
		for (int i=1; i<BestScoreText.Length; ++i) {
			int prev = PlayerPrefs.GetInt("Score");
			if (prev < PlayerController.Score) isScoreUpdated = true;
			
			// Equal scores take the else branch and store the same value again.
			if(prev > PlayerController.Score)
			{
				BestScoreText [i].text	= string.Empty + prev;
			}else{
				BestScoreText [i].text	= string.Empty + PlayerController.Score;
				PlayerPrefs.SetInt("Score",PlayerController.Score);
			}
		}

		for (int i=1; i<ScoreText.Length; ++i) {
			ScoreText [i].text = string.Empty+PlayerController.Score;
		}
		
		//-----share anim
		shareAnimStateHash = new int[shareAnimStateString.Length];
		// Hashes are rebuilt on every enable; the share methods read indexes 0 to 3, so at least
		// four state names are needed.
		for(int i=0; i<shareAnimStateString.Length; i++)
		{
			shareAnimStateHash[i] = Animator.StringToHash(shareAnimStateString[i]);
		}
		
	}

	// Update is called once per frame
	void Update () {
	
	}
	
	//=== share anim ===
	public void ShareButtonClicked()
	{
		AnimatorStateInfo stateInfo = shareAnimCtrl.GetCurrentAnimatorStateInfo(0);
		
		// States 0 and 3 fire the first trigger and states 1 and 2 the second; in any other state
		// nothing happens.
		if(stateInfo.nameHash == shareAnimStateHash[0] || stateInfo.nameHash == shareAnimStateHash[3])
		{
			shareAnimCtrl.SetTrigger(shareAnimTrigger[0]);
		}else if(stateInfo.nameHash == shareAnimStateHash[1] || stateInfo.nameHash == shareAnimStateHash[2])
		{
			shareAnimCtrl.SetTrigger(shareAnimTrigger[1]);
		}
	}

	public bool isShareIconsOpend()
	{
		AnimatorStateInfo stateInfo = shareAnimCtrl.GetCurrentAnimatorStateInfo(0);
		
		// Only states 1 and 2 count as open; every other state returns false.
		if(stateInfo.nameHash == shareAnimStateHash[1] || stateInfo.nameHash == shareAnimStateHash[2])
		{
			return true;
		}
		
		return false;
	}

}
