/*
 * Hides its own game object when disablegameobject is called.
 */
using UnityEngine;

public class InviteRewards : MonoBehaviour {
    
    public void disablegameobject()
    {
        gameObject.SetActive(false);
    }
}
