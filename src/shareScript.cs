/*
 * Four handlers for opening and closing: each start plays a named animation on the panel, and each
 * completion swaps the share button sprite, using index 1 when open and 0 when closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class shareScript : MonoBehaviour {
	

	public Image shareButton;
	public Sprite[] shareButtonSprites;
	public Animator panelAnim;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void shareOpenStart()
	{
		panelAnim.Play("HideAnim1");
	}
	public void shareOpenComplete()
	{
		shareButton.sprite = shareButtonSprites[1];
	}
	public void shareCloseStart()
	{
		panelAnim.Play("HideAnim2");
	}
	public void shareCloseComplete()
	{
		shareButton.sprite = shareButtonSprites[0];
	}
	
}
