/*
 * Three methods each play one named state on the Siccor animator when called.
 */
using UnityEngine;

public class Siccoranim : MonoBehaviour
{
    public Animator Siccor;
    public Animator siccorPanel;

    public void AtEnd()
    {
        Siccor.Play("reverseBackanim");
    }


    public void AtEndAfterFlip()
    {
       Siccor.Play("ReverseAnim");
    }


    public void startanimation()
    {
        Siccor.Play("Siccoranim");
    }
}
