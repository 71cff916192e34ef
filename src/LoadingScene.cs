/*
 * Loads the "Begin" scene as soon as this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class LoadingScene : MonoBehaviour
{	
	void Start ()
	{
		SceneManager.LoadScene("Begin");
	}
}
