/*
 * Forwards a call to the map controller's icon bounce and reports this object's name.
 */
using UnityEngine;

public class PathAnimation : MonoBehaviour {

    public PathAnimation() { }

    public void MapIconAnimationAfterPath() {
        GameManager.instance.mapObjectins.GetComponent<MapController>().AnimatingMapIconBounce();
    }


    public string GetPathname()
    { return this.name; }

}
