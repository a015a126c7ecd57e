/*
 * Holds the round's score in one static field that any script can read or set.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

	public static int Score;
}
