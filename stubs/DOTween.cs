// A small replacement for DOTween (not DOTween itself): DOLocalRotate turns a transform over its duration, frame by frame.
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
	public class DOTweenComponent : MonoBehaviour {
	}

	public static class ShortcutExtensions {

		public static void DOLocalRotate(this Transform target, Vector3 endValue, float duration)
		{
			GameObject host = GameObject.Find("DOTween");
			if(host == null)
			{
				host = new GameObject("DOTween");
				host.AddComponent<DOTweenComponent>();
			}
			host.GetComponent<DOTweenComponent>().StartCoroutine(Rotate(target, endValue, duration));
		}

		static IEnumerator Rotate(Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = target.localEulerAngles;
			for(float t = 0f; t < duration; t += Time.deltaTime)
			{
				target.localEulerAngles = Vector3.Lerp(start, endValue, t / duration);
				yield return null;
			}
			target.localEulerAngles = endValue;
		}
	}
}
