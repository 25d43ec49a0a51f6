/*
 * Deactivates the touch object on the puzzle manager's GameControll component.
 */
using UnityEngine;

public class MotoPatch : MonoBehaviour {
    
    public void TouchesDisable()
    {
        GameManager.instance.puzzleManager.GetComponent<GameControll>().touch.SetActive(false);
    }
}
