/*
 * Serializable structs that each wrap one array of Unity asset references (sprites, animator
 * controllers, prefabs, text assets) so Unity can store them in fields.
 */
using System;

using UnityEngine;
using UnityEngine.Serialization;



[Serializable]
public struct SpriteResource
{
    public Sprite[] sprites;

}

[Serializable]
public struct AnimatorControllerResource
{
    public RuntimeAnimatorController[] animatorControllers;

}

[Serializable]
public struct PrefabResource
{
    public GameObject[] prefabs;

}

[Serializable]
public struct TextAssetResource
{
    public TextAsset[] textAssets;

}
