using UnityEngine;

/// <summary>
/// On click, disables the GameObject this is attached to.
/// </summary>
public class OnClickDisableObj : MonoBehaviour
{
    public OnClickDisableObj()
    { }

    private void OnClick()
    {
        // Once inactive, the object gets no further clicks until something reactivates it.
        this.gameObject.SetActive(false);
    }
}
