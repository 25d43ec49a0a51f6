/*
 * Serializable containers for localization entries: an array of key and value strings.
 */
using UnityEngine;
using UnityEngine.Networking;

[System.Serializable]
public class LocalizationData
{
	public LocalizationItem[] items;
}

[System.Serializable]
public class LocalizationItem
{
	public string key;
	public string value;
}
