using UnityEngine;

/// <summary>
/// Disable gameobject in Hierachy
/// </summary>
public class DisableGameObject : MonoBehaviour {
    /// <summary>
    /// Public so it can be called from an animation event or a UI event without a script reference.
    /// </summary>
    public void SetActiveFalse()
    {
        this.gameObject.SetActive(false);
    }
}
