/*
 * Holds a localization key; its Start method is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
	public string key;

	void Start()
	{
	}
}
