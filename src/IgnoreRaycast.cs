using UnityEngine;
using UnityEngine.UI;

public class IgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter
{
	// Implementation of 'ICanvasRaycastFilter.IsRaycastLocationValid'
	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
	{
		return false; //Ignore all raycasts.
	}
}
