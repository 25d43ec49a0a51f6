/*
 * Checks whether a placed word contains the puzzle's timed letter, and if so shows a coin image
 * over each of its letters. Start reads the timed letter and the active timer from GameControll's
 * connecting panel, spells the word from its child WordScript letters, then runs the check. Update
 * does the coin setup once and then keeps the average x position of those images in centerPoint
 * every frame.
 */
using UnityEngine;
using TMPro;

public class WordContainer : MonoBehaviour
{
    public Vector3 centerPosition;
    public int totalLetters;
    public int wordsToReward;
    public float centerPoint;
    public int HintUsedCoinWords;
    public int silkwormtoreward;
    private string currentTimedLetter=string.Empty; 
    public string wordFormed=string.Empty;
    public bool containsTimedLetter;
    bool hasTimedLetter;
    bool coinsShown;
    TimedLetters timer;

    // Start is called before the first frame update
    void Start()
    {
        currentTimedLetter = GameManager.instance.puzzleManager.GetComponent<GameControll>().timedletter;
        GameObject connectionContainer = GameManager.instance.puzzleManager.GetComponent<GameControll>().connectingPanel;
        var timedLetterScripts= connectionContainer.GetComponentsInChildren<TimedLetters>();
        for (int i = 0; i < timedLetterScripts.Length; i++)
        {
            if (timedLetterScripts[i].gameObject.activeInHierarchy)
            {
                // If several timers are active, the last one found is kept.
                timer = timedLetterScripts[i].GetComponentInChildren<TimedLetters>();
            }
            }
        var wordscripts= gameObject.GetComponentsInChildren<WordScript>();
        // Needs at least totalLetters child WordScript components, read in hierarchy order; fewer
        // throws an index error.
        for (int i = 0; i < totalLetters; i++)
        {
            wordFormed += wordscripts[i].letterText.text; 
        }
        checkIsTimedLetterWord();
    }

    // Update is called once per frame
    void Update()
    {
        var wordscripts = gameObject.GetComponentsInChildren<WordScript>();
        // coinsShown limits the coin images and addCoinWords calls to the first frame after
        // the word qualifies.
        if (hasTimedLetter&&!coinsShown)
        {
            for (int i = 0; i < totalLetters; i++)
            {
                GameObject obj =wordscripts[i].coinWords.GetComponent<CoinClaim>().coinImage;
                obj.SetActive( true);
                obj = null;
                wordscripts[i].addCoinWords();
            }
            coinsShown = true;
        }
        if (hasTimedLetter)
        {
            float xSum = 0;
            for (int i = 0; i < totalLetters; i++)
            {
                if (wordscripts[i] != null && wordscripts[i].coinWords != null)
                {
                    GameObject obj = wordscripts[i].coinWords.GetComponent<CoinClaim>().coinImage;
                    if (obj != null)
                    {                   
                        xSum = xSum + obj.GetComponent<RectTransform>().transform.position.x;
                     obj = null;
                       
                    }
                }
            }
            // Divides by totalLetters even when some images are skipped; x positions 10, 20 and 30
            // over three letters give 20.
            centerPoint =xSum / totalLetters;
        }
        
    }

    public void checkIsTimedLetterWord() {
        for (int i = 0; i < wordFormed.Length; i++)
        {
            if (wordFormed[i].ToString() == currentTimedLetter)
            {
                hasTimedLetter = true;
                // containsTimedLetter is set only once the timer has run out, while
                // hasTimedLetter needs just a matching letter.
                if (timer.timerleft <= 0){
                    containsTimedLetter = true;
                }
            }
        }
    }
}
