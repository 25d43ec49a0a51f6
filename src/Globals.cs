/*
 * The one coin mutator. UpdateChips adds the amount to the balance at once, in Data and in the
 * saved record, then counts the given label from the old balance to the new one over the given
 * seconds on GameManager's coroutines.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class Globals
{
    private static Globals instance;

    public static Globals Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Globals();
            }
            return instance;
        }
    }

    public void UpdateChips(int amount, int current, float seconds, TextMeshProUGUI label = null)
    {
        Data.Instance.m_Chips += amount;
        Google.CloudSave.Instance.Data.chips = Data.Instance.m_Chips;
        Google.CloudSave.Instance.SaveData();
        if (label != null)
        {
            GameManager.instance.StartCoroutine(CountLabel(label, current, current + amount, seconds));
        }
    }

    private IEnumerator CountLabel(TextMeshProUGUI label, int from, int to, float seconds)
    {
        for (float t = 0f; t < seconds; t += Time.deltaTime)
        {
            if (label == null)
            {
                yield break;
            }
            label.text = Mathf.RoundToInt(Mathf.Lerp(from, to, t / seconds)).ToString();
            yield return null;
        }
        if (label != null)
        {
            label.text = to.ToString();
        }
    }
}
