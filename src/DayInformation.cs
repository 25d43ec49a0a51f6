/*
 * Holds one calendar day cell's UI objects, which DailyRewardClaim reads and toggles.
 */
using TMPro;
using UnityEngine;

public class DayInformation : MonoBehaviour
{
    public GameObject TodayImg;
    public GameObject CheckMarkImg;
    public GameObject CoinTextImg;
    public GameObject PixelDustFx;
    public TextMeshProUGUI cointext;
}
