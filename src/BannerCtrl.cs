/*
 * Publishes the last awoken banner statically; HideBanner deactivates its object.
 */
using UnityEngine;

public class BannerCtrl : MonoBehaviour {

	public static BannerCtrl component;

	void Awake()
	{
		component = this;
	}

	public void HideBanner()
	{
		gameObject.SetActive(false);
	}
}
