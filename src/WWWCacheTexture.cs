/*
 * Shows one image from a list that is downloaded as JSON. The current entry comes from a saved
 * index that advances either after a set number of launches or after a set number of seconds. Each
 * entry's image file is cached under persistentDataPath, so it is downloaded only when no copy is
 * stored yet. The texture goes onto an Image, a SpriteRenderer or a Renderer on the same object,
 * and OpenTransitionURL opens the current link. The AwakeCount and CurrentIndex PlayerPrefs keys
 * keep progress across restarts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.IO;
using LitJson;

public class WWWCacheTexture : MonoBehaviour {
	[UnityEngine.SerializeField]
	private string defaultTLinkAndroid
	= "https://play.google.com/store/apps/developer?id=Lanrovik+Inc.";

	[UnityEngine.SerializeField]
	private string defaultTLinkIOS
	= "https://itunes.apple.com/jp/developer/lanrovik-inc./id000000000";

	[UnityEngine.SerializeField]
	private string jsonLink
	= "http://banners.example/000_Original/001_BannerData.txt";

	/// <summary>
	/// Size used both for the new Texture2D and for the sprite rectangle cut in ApplyTexture.
	/// </summary>
	[UnityEngine.SerializeField]
	private int originalPixelWidth = 980;

	[UnityEngine.SerializeField]
	private int originalPixelHeight = 195;

	/// <summary>
	/// PlayerPrefs keys: launches counted toward the current entry, and that entry's index.
	/// </summary>
	private const string AwakeCount = "AwakeCount";
	private const string CurrentIndex = "CurrentIndex";
	
	private List<CacheData> dataList;
	private string textureName;
	private TexCall texCall;
	private string textureLink;
	private string texturePath;
	private int count;
	private IEnumerator sCoroutine;
	private IEnumerator lCoroutine;
	private Texture2D appliedTexture;
	private Sprite appliedSprite;

	/// <summary>
	/// Whether the current entry advances by launch count (awake true) or by elapsed seconds.
	/// </summary>
	private enum TexCall {
		AwakeCount,
		Time
	}

	/// <summary>
	/// One JSON entry, whose field names must match the keys LitJson maps onto them; count is a
	/// launch threshold or a number of seconds, depending on awake.
	/// </summary>
	public class CacheData {
		public string name;
		public string textureUrl;
		public string transitionUrlAndroid;
		public string transitionUrlIOS;
		public bool awake;
		public int count;
	}

	public string transitionLink {get;private set;}

	/// <summary>
	/// Both enumerators are created once here so that OnEnable and OnDisable start and stop the
	/// same instances.
	/// </summary>
	void Awake() {
		transitionLink = defaultTLinkAndroid;
		sCoroutine = StartLoad();
		lCoroutine = LoadTexture();
	}

	/// <summary>
	/// Until the list has arrived, the download step runs; after that, the texture step runs.
	/// </summary>
	void OnEnable() {
		if (dataList == null) StartCoroutine(sCoroutine);
		else StartCoroutine(lCoroutine);
	}

	void OnDisable() {
		if (dataList == null) StopCoroutine(sCoroutine);
		else StopCoroutine(lCoroutine);
	}

	/// <summary>
	/// On a network error the coroutine ends with dataList still null, so LoadTexture never runs.
	/// </summary>
	private IEnumerator StartLoad() {
		CacheData[] jsonData = null;
		using (var www = new WWW(jsonLink)) {
			yield return www;
			if (www.error == null)
				jsonData = JsonMapper.ToObject<CacheData[]>(www.text);
		}
		if (jsonData == null) yield break;

		dataList = new List<CacheData>();
		dataList.AddRange(jsonData);
		StartCoroutine(LoadTexture());
	}

	private IEnumerator LoadTexture() {
		int index = PlayerPrefs.GetInt(CurrentIndex);
		// A saved index at or past the list length starts again at 0.
		if (index >= dataList.Count) index = 0;
		count = dataList[index].count;
		texCall = dataList[index].awake?TexCall.AwakeCount:TexCall.Time;

		if (texCall==TexCall.AwakeCount) {
			// With count 3, the first two launches store 1 and 2; the third reaches 3, moves to
			// the next entry and resets the counter to 0.
			int awakeCount = PlayerPrefs.GetInt(AwakeCount) + 1;
			if (awakeCount >= count) {
				if (++index >= dataList.Count) index = 0;
				PlayerPrefs.SetInt(CurrentIndex, index);
				PlayerPrefs.SetInt(AwakeCount, 0);
			} else {
				PlayerPrefs.SetInt(AwakeCount, awakeCount);
			}
		} else {
			// A timed entry stays for count seconds before the index moves on.
			yield return new WaitForSeconds(count);
			if (++index >= dataList.Count) index = 0;
			PlayerPrefs.SetInt(CurrentIndex, index);
		}

		// texCall is recomputed for the entry just chosen, and it decides whether the coroutine
		// reschedules itself at the end.
		texCall = dataList[index].awake?TexCall.AwakeCount:TexCall.Time;
		textureName = dataList[index].name;
		textureLink = dataList[index].textureUrl;
		texturePath = Application.persistentDataPath + "/" + textureName;
		// Stops if the entry name resolves outside persistentDataPath, for example a name
		// containing ../ parts.
		if (!IsInsideFolder(texturePath, Application.persistentDataPath)) yield break;

		// Downloads only when no cached file exists and the device reports some network; a failed
		// download writes nothing.
		if (!File.Exists(texturePath) && Application.internetReachability != NetworkReachability.NotReachable) {
			using (var www = new WWW(textureLink)) {
				yield return www;
				if(www.error == null)
				File.WriteAllBytes(texturePath, www.bytes);
			}
		}
		yield return new WaitForSeconds(0.2f);

		// With no cached or freshly written file, the coroutine ends and the current image stays.
		if (!File.Exists(texturePath)) yield break;
		byte[] imageBytes = File.ReadAllBytes(texturePath);
		Texture2D texture = new Texture2D(originalPixelWidth, originalPixelHeight);
		if (!texture.LoadImage(imageBytes)) yield break;
		ApplyTexture(texture);

		transitionLink = dataList[index].transitionUrlAndroid;
		// With a single entry, or with a launch-counted entry, nothing is rescheduled, so the
		// index next moves only on a later run.
		if (dataList.Count >= 2 && texCall == TexCall.Time)	StartCoroutine(LoadTexture());
	}

	/// <summary>
	/// Both paths are resolved to full form and path must start with the folder plus one separator,
	/// so /data/x/a.png matches /data/x but /data/x2/a.png does not.
	/// </summary>
	private static bool IsInsideFolder(string path, string folder) {
		string full = Path.GetFullPath(path);
		string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		return full.StartsWith(root, System.StringComparison.Ordinal);
	}

	/// <summary>
	/// The previously applied sprite and texture are destroyed first, so only the newest pair is
	/// kept.
	/// </summary>
	private void ApplyTexture (Texture2D texture) {
		Destroy(appliedSprite);
		Destroy(appliedTexture);
		appliedTexture = texture;
		var img = GetComponent<Image>();
		if (img) {
			// Image sprites pivot at the bottom-left corner, while the SpriteRenderer branch
			// pivots at the centre.
			img.sprite = appliedSprite = Sprite.Create(texture,
				new Rect(0, 0, originalPixelWidth, originalPixelHeight),
				Vector2.zero);
			return;
		}

		var sr = GetComponent<SpriteRenderer>();
		if (sr) {
			
			sr.sprite = appliedSprite = UnityEngine.Sprite.Create(texture,new Rect (0, 0, originalPixelWidth, originalPixelHeight), new Vector2 (0.5f, 0.5f));
			return;
		}

		var renderer = GetComponent<Renderer>();
		if (renderer) {
			// Renderer.material gives this renderer its own material instance, so other objects
			// sharing the material keep their texture.
			GetComponent<Renderer>().material.mainTexture = texture;

			return;
		}
	}
	

	/// <summary>
	/// Does nothing when the device reports no network.
	/// </summary>
	public void OpenTransitionURL() {
		if (Application.internetReachability != NetworkReachability.NotReachable)
			Application.OpenURL(transitionLink);
	
	}

	/// <summary>
	/// Asks Unity to unload assets no longer referenced once this object goes away.
	/// </summary>
	void OnDestroy() {
		Resources.UnloadUnusedAssets();
	}
}
