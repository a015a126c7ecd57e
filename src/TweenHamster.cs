/*
 * Turns the object half a turn about Y at random intervals, forever, with a DOTween rotation
 * started from a coroutine in Start.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class TweenHamster : MonoBehaviour
{
    [SerializeField] private float maxWaitTime = 5f;
    [SerializeField] private float tweenTime = 0.1f;

    // Start is called before the first frame update
    private void Start()
    {
        StartCoroutine(TurnCoroutine());
    }

    #region Coroutine
    private IEnumerator TurnCoroutine()
    { //時差で回転させる

        while (true)
        {
            // With the defaults this waits between 0.1 and 5.1 seconds, since Random.value lies
            // between 0 and 1.
            yield return new WaitForSeconds(tweenTime + maxWaitTime * Random.value);

            int sign = Random.value < 0.5f ? -1 : 1;
            var rot = transform.rotation.eulerAngles;
            transform.DOLocalRotate(rot + sign * new Vector3(0f, 180f, 0f), tweenTime);

            // X is set back to 0 every time a turn starts.
            transform.position = new Vector3(0f, transform.position.y, transform.position.z);
        }
    }
    #endregion Coroutine

    // Update is called once per frame
    private void Update()
    {

    }
}
