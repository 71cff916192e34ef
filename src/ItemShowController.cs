/*
 * Declares a component whose OnEnable callback runs no code.
 */
using UnityEngine;

public class ItemShowController : MonoBehaviour {
	void OnEnable () {
	}

}
