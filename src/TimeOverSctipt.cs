using UnityEngine;

public class TimeOverSctipt : MonoBehaviour {

	public GameObject gameOverPanel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ActiveGameOverPanel()
	{
		gameOverPanel.SetActive(true);
	}

	/// <summary>
	/// Deactivating also stops Update and coroutines on this object.
	/// </summary>
	public void UnenableGameobject()
	{
		gameObject.SetActive(false);
	}
}
