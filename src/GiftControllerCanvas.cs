/*
 * Declares a component with no fields or methods of its own.
 */
using UnityEngine;

public class GiftControllerCanvas : MonoBehaviour {

}
