/*
 * Sits on a letter wheel (panel_3 ... panel_8_1) whose children are the letter tiles. It gives each
 * tile's WordManager the point that the traced line joins (calclateLinePos, after the tiles are
 * laid out or shuffled) and shows or hides the tutorial connector of the tile with a given letter.
 */
using UnityEngine;

public class UILineConnector : MonoBehaviour
{
    public void calclateLinePos()
    {
        foreach (Transform tile in transform)
        {
            WordManager manager = tile.GetComponent<WordManager>();
            if (manager != null)
            {
                manager.CnPosition = tile.position;
                manager.Wposition = tile.localPosition;
            }
        }
    }

    public void enableConnector(string letter)
    {
        SetConnector(letter, true);
    }

    public void disableConnector(string letter)
    {
        SetConnector(letter, false);
    }

    void SetConnector(string letter, bool on)
    {
        Transform tile = transform.Find(letter);
        if (tile != null)
        {
            Transform connector = tile.Find("Connector");
            if (connector != null)
            {
                connector.gameObject.SetActive(on);
            }
        }
    }
}
