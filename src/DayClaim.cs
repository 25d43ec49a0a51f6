using System;
using UnityEngine;

public class DayClaim : MonoBehaviour
{
    public GameObject Day;
    void Awake()
    {
        //Find Today Date
        DateTime gameStartOldDate = System.Convert.ToDateTime(Google.CloudSave.Instance.Data.gameInstalleddate);
        DateTime newDate = GameManager.instance.getTodaysDate();
        //how much day landed on calendar by subtracting dates
        TimeSpan diffr = newDate.Subtract(gameStartOldDate);
        //assign current day at awake state
        Day = gameObject.transform.GetChild(diffr.Days - 1).gameObject;
    } 
}
