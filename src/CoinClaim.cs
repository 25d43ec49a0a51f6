/*
 * Only holds inspector references to a coin image and its text fields.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class CoinClaim : MonoBehaviour
{

    public GameObject coinImage;
    public RectTransform coinimage;
    public TextMeshProUGUI coinText;
    public Text coinT;
}
