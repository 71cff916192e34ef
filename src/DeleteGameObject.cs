/*
 * Removes the GameObject carrying this component from the scene whenever DeleteObj is called.
 */
using UnityEngine;

public class DeleteGameObject : MonoBehaviour {

    public void DeleteObj()
    {
        Destroy(this.gameObject);
    }

}
