/*
 * Controls one letter tile inside a WordContainer and runs the reward effects once its word is
 * solved. In a solved coin word each tile's coin slides to the container's centre; the last tile
 * to arrive shows the glowing total and flies it to the HUD, where the chips are added. A timed
 * word removes its timer and updates the timed-word counts, and a silkworm word flies its silkworm
 * to the HUD icon or steps it from tile to tile. The counts live on the GameControll component of
 * GameManager.instance.puzzleManager and are copied into Data.Instance and the cloud save after
 * each change.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WordScript : MonoBehaviour
{
    public RectTransform bgRext;
    public RectTransform txtRect;
    public GameObject particelEffect;
    public TextMeshProUGUI letterText;
    public GameObject wordCoin;
    public GameObject coinWords;
    public GameObject silkwormwords;
    public float totalWidth;
    public float toMoveCenter;
    public bool isEmpty;
    public int totalLetters;
    public bool wordSelected;
    public RuntimeAnimatorController glowAnim;
    public GameObject timer;
    public Image hintBorder;
    /// <summary>
    /// Set on every tile of a word once any tile holds the timed letter.
    /// </summary>
    bool containsTimedLetter = false;
    /// <summary>
    /// The timed letter is cached once in Start and stays empty if no puzzle manager exists at that
    /// moment.
    /// </summary>
    string currentTimedLetter = string.Empty;

    public void addCoinWords()
    {
        coinWords.SetActive(true);
    }
      public void addsilkwormWords()
    {
        silkwormwords.SetActive(true);
    }


    public void addTimertoWords()
    {
        timer.SetActive(true);
    }

    public void setScaleAfterAnim()
    {
        // Copying the background's anchors and zeroing the offsets makes the text rect fill
        // exactly the area of the background.
        txtRect.anchorMax = bgRext.anchorMax;
        txtRect.anchorMin = bgRext.anchorMin;
        txtRect.offsetMin = Vector3.zero;
        txtRect.offsetMax = Vector3.zero;
    }
    private void Start()
    {
        // The timed letter is read only when a puzzle is loaded, since GameControll is found
        // through puzzleManager.
        if (GameManager.instance.puzzleManager != null)
        {
            currentTimedLetter = GameManager.instance.puzzleManager.GetComponent<GameControll>().timedletter;
        }
    }

    /// <summary>
    /// Entry point once the tile's word is solved; the coin, timer and silkworm branches are
    /// checked separately, so one tile can trigger more than one of them.
    /// </summary>
    public void startCoinAnimation()
    {
        // The container re-checks for the timed letter before its containsTimedLetter flag is read
        // in the next condition.
        this.gameObject.transform.parent.GetComponent<WordContainer>().checkIsTimedLetterWord();
        if (coinWords.activeInHierarchy && !transform.parent.GetComponent<WordContainer>().containsTimedLetter)
        {
            coinWords.GetComponent<CoinClaim>().coinImage.SetActive(true);
            coinWords.GetComponent<Animator>().Play("CoinRaise");
            // The 0.5 s delay lets the CoinRaise animation play before moveToCenter slides the
            // coin.
            Invoke("moveToCenter", 0.5f);
        }
        else
        { 
            // Otherwise, if this tile holds the timed letter, the coins on all the word's tiles
            // are hidden.
            checkCoinWordHasTimedLetter();
        }

        // The timer is claimed only while time is left and no hint is showing on the timed words;
        // one fewer timed word remains, and that count is saved locally and to the cloud.
        if (timer.activeInHierarchy && !GameManager.instance.isTimerEnd && !GameManager.instance.puzzleManager.GetComponent<GameControll>().showhintonTimedWords)
        {
            GameObject _timerImg = timer.GetComponent<TimedWords>().TimerImg;
            GameManager.instance.puzzleManager.GetComponent<GameControll>().timerWordsCount--;
            GameManager.instance.puzzleManager.GetComponent<GameControll>().timedWord = string.Empty;
            Data.Instance.m_timedwordcount = GameManager.instance.puzzleManager.GetComponent<GameControll>().timerWordsCount;
            Google.CloudSave.Instance.Data.timeWordsCount = Data.Instance.m_timedwordcount;
            Destroy(_timerImg.gameObject);

        }

        // Claiming a silkworm raises the collected count by one, lowers the remaining count by
        // one, reports a reward of 7 to analytics and saves both counts;
        // GameControll.CheckNextSilkWormWord runs between those saves.
        if (silkwormwords.activeInHierarchy && !GameManager.instance.puzzleManager.GetComponent<GameControll>().showhintonSilkworm)
        {
            GameObject _silkwormImg = silkwormwords.GetComponent<SilkWormClaim>().SilkwormImage;
            GameManager.instance.puzzleManager.GetComponent<GameControll>().collectedsilkwormcount++;
            Data.Instance.m_collectedsilkwormwordcount = GameManager.instance.puzzleManager.GetComponent<GameControll>().collectedsilkwormcount;
            Dictionary<string, object> dicParams = new Dictionary<string, object>();
            dicParams.Add("levelNo", GameManager.instance.playingLevel);
            if (!string.IsNullOrEmpty(GameManager.instance.currentClusterDisplayName))
            {
                dicParams.Add("clusterName", GameManager.instance.currentClusterDisplayName);
            }
            dicParams.Add("score", Data.Instance.m_Chips);
            dicParams.Add("reward", 7);
            dicParams.Add("Silkwormss_count", GameManager.instance.silkwormwords);
            AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.SILKWORMWORD_COMPLETE, dicParams);
            Google.CloudSave.Instance.Data.collectedSilkwormWordCount = Data.Instance.m_collectedsilkwormwordcount;
            GameManager.instance.puzzleManager.GetComponent<GameControll>().silkwormwordscount--;
            Data.Instance.m_silkwormwordcount = GameManager.instance.puzzleManager.GetComponent<GameControll>().silkwormwordscount;
            GameManager.instance.puzzleManager.GetComponent<GameControll>().CheckNextSilkWormWord();
            Google.CloudSave.Instance.Data.silkwormCount = Data.Instance.m_silkwormwordcount;
            GameManager.instance.puzzleManager.GetComponent<GameControll>().collectedsilkwormtext.text = GameManager.instance.puzzleManager.GetComponent<GameControll>().collectedsilkwormcount.ToString();
            Data.Instance.m_collectedsilkwormwordcount = GameManager.instance.puzzleManager.GetComponent<GameControll>().collectedsilkwormcount;
            Google.CloudSave.Instance.Data.collectedSilkwormWordCount = Data.Instance.m_collectedsilkwormwordcount;

            // The silkworm image and the child at index 0 of its parent both fly to the HUD
            // silkworm over 0.5 s, and removesilkworm runs when the image arrives.
            _silkwormImg.transform.DOMove(GameManager.instance.puzzleManager.GetComponent<GameControll>().silkworm.transform.position, 0.5f).SetEase(Ease.InCubic).OnComplete(removesilkworm);
            GameObject _silkwormImgFly = _silkwormImg.transform.parent.transform.GetChild(0).gameObject;
            _silkwormImgFly.transform.DOMove(GameManager.instance.puzzleManager.GetComponent<GameControll>().silkworm.transform.position, 0.5f).SetEase(Ease.InCubic);
        }
    }

    public void addPartiles()
    {
        // Particles play only for a tile that is not already selected.
        if (!wordSelected)
        {
            particelEffect.GetComponent<ParticleSystem>().Play();

        }
    }

    public void moveToCenter()
    {
        if (coinWords.activeInHierarchy)
        {
            WordContainer _wordContainer = this.gameObject.transform.parent.transform.GetComponent<WordContainer>();
            GameObject _coin = coinWords.GetComponent<CoinClaim>().coinImage;
            Vector3 _centerPoint = _coin.GetComponent<RectTransform>().transform.position;
            
            // Only x is replaced, so the coin slides sideways to the container's centre line and
            // keeps its own height.
            _centerPoint.x = _wordContainer.centerPoint;
            // The very short 0.02 s tween then calls comppletedMovemnt, which counts this tile as
            // arrived.
            _coin.transform.DOMove(_centerPoint, 0.02f).SetEase(Ease.InCubic).OnComplete(comppletedMovemnt);
        }
        
    }

    public void moveSilkwormtonextletter()
    {
        int _currentSibilingIndex = transform.GetSiblingIndex();
        if (silkwormwords.activeInHierarchy == true && silkwormwords != null)
        {
            // Steps to the next tile when this is not the last letter; on the last letter the
            // silkworm word ends instead.
            if (_currentSibilingIndex < (transform.parent.GetComponent<WordContainer>().totalLetters - 1))
            {
                WordContainer _wordContainer = this.gameObject.transform.parent.transform.GetComponent<WordContainer>();
                
                GameObject _silkwormImg = silkwormwords.GetComponent<SilkWormClaim>().SilkwormImage;
               
                GameObject _nextSilkwormImg = transform.parent.GetChild(_currentSibilingIndex + 1).GetComponent<WordScript>().silkwormwords.GetComponent<SilkWormClaim>().SilkwormImage;
                
                Vector3 _nextsilkwormPos = _nextSilkwormImg.transform.position;
                // The shared index moves forward before the 0.05 s tween starts, and
                // silkwormtoreward drops by one for each step.
                GameManager.instance.puzzleManager.GetComponent<GameControll>().currentsilkwormwordindex = _currentSibilingIndex + 1;
                _silkwormImg.transform.DOMove(_nextsilkwormPos, 0.05f).SetEase(Ease.InCubic).OnComplete(OncompletedMovement);
                _wordContainer.silkwormtoreward--;
            }
            else
            {
                // On the last letter the silkworm is hidden, the remaining count drops and is
                // saved, all silkworm indices are reset, and GameControll checks for the next
                // silkworm word.
                silkwormwords.SetActive(false);
                
                GameManager.instance.puzzleManager.GetComponent<GameControll>().silkwormwordscount--;
                Data.Instance.m_silkwormwordcount = GameManager.instance.puzzleManager.GetComponent<GameControll>().silkwormwordscount;
                GameManager.instance.puzzleManager.GetComponent<GameControll>().silkwormrefe = string.Empty;
                GameManager.instance.puzzleManager.GetComponent<GameControll>().currentsilkwormwordindex = 0;
                GameManager.instance.puzzleManager.GetComponent<GameControll>().updatedsilkwormindex = 0;
                GameManager.instance.puzzleManager.GetComponent<GameControll>().CheckNextSilkWormWord();
            }
        }
    }

    /// <summary>
    /// Runs after a step tween and hides this tile's silkworm while showing the next tile's, so the
    /// silkworm shows on one tile at a time; the caller in this file starts it only when a next
    /// sibling exists, which the GetChild(index + 1) call needs.
    /// </summary>
    public void OncompletedMovement()
    {
        int _currentSibilingIndex = transform.GetSiblingIndex();
        WordContainer _wordContainer = this.gameObject.transform.parent.transform.GetComponent<WordContainer>();
        
        silkwormwords.SetActive(false);
        GameObject _nextSilkWormImg = transform.parent.GetChild(_currentSibilingIndex + 1).GetComponent<WordScript>().silkwormwords;
        _nextSilkWormImg.SetActive(true);

        
        if (_wordContainer.silkwormtoreward <= 0)
        {
            return;
        }

    }

    
    public void comppletedMovemnt()
    {
        WordContainer _wordContainer = this.gameObject.transform.parent.transform.GetComponent<WordContainer>();

        // The first tile to arrive finds wordsToReward at zero or below and stores the word
        // length; for a 5-letter word it stores 5, then totalLetters counts down from 5 to 0.
        if (_wordContainer.wordsToReward <= 0)
        {
            _wordContainer.wordsToReward = _wordContainer.totalLetters;
        }
        _wordContainer.totalLetters--;
        // Only the last tile to arrive keeps its coin and shows the glow; the coin of every
        // earlier tile is destroyed.
        if (_wordContainer.totalLetters <= 0)
        {
            addGlowCoin();
        }
        else
        {
            Destroy(coinWords);
        }
    }
   
    void addGlowCoin()
    {
        GameObject _coin = coinWords.GetComponent<CoinClaim>().coinImage;
        // The glow object is the first child of the coin's parent and is placed on the coin before
        // the glow animation plays.
        GameObject _coinGlow = _coin.transform.parent.transform.GetChild(0).gameObject;
        _coinGlow.transform.position = _coin.transform.position;
        WordContainer _wordContainer = this.gameObject.transform.parent.transform.GetComponent<WordContainer>();
        // The reward shown is 4 coins per letter, so a 5-letter word shows 20.
        coinWords.GetComponent<CoinClaim>().coinText.text = (_wordContainer.wordsToReward*4).ToString();
        // Rebind resets the Animator so CoinGlow starts from a fresh state after CoinRaise.
        coinWords.gameObject.GetComponent<Animator>().Rebind();
        coinWords.gameObject.GetComponent<Animator>().Play("CoinGlow");
       
        // After 0.3 s for the glow, the coin flies to the HUD.
        Invoke("moevToBuhAfterAnim", 0.3f);
    }
    void removeCoin()
    {
        if (coinWords != null)
        {
            WordContainer _wordContainer = this.gameObject.transform.parent.transform.GetComponent<WordContainer>();
            // Adds the same wordsToReward * 4 shown on the coin, animating the HUD coin text over
            // 0.5 s.
            Globals.Instance.UpdateChips(_wordContainer.wordsToReward*4, Data.Instance.m_Chips,
               0.5f, GameManager.instance.puzzleManager.GetComponent<GameControll>().coinsText);
            
            GameManager.instance.puzzleManager.GetComponent<GameControll>().HudCoin.GetComponent<Animator>().Play("ClaimBounce");
            GameManager.instance.puzzleManager.GetComponent<GameControll>().playBounceAnimationAfterCoinsCollection();
            Destroy(coinWords);

            // Coin-word hint state is cleared once the reward is paid.
            GameManager.instance.puzzleManager.GetComponent<GameControll>().shownHintOncoin = false;
            GameManager.instance.puzzleManager.GetComponent<GameControll>().HintShownCoins = 0;
            _wordContainer.HintUsedCoinWords = 0;
            Dictionary<string, object> dicParams = new Dictionary<string, object>();
            dicParams.Add("levelNo", GameManager.instance.playingLevel);
            dicParams.Add("clusterName", GameManager.instance.currentClusterDisplayName);
            dicParams.Add("score", Data.Instance.m_Chips);
            dicParams.Add("reward", _wordContainer.wordsToReward * 4);
            AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.COIN_WORD_COMPLETE, dicParams);

        }
    }
    public void checkCoinWordHasTimedLetter()
    {
        if (coinWords != null)
        {
            // Compares the tile's whole text with the timed letter, so only an exact match counts.
            if (letterText.text == currentTimedLetter)
            {
                GameObject _parentGo = transform.parent.gameObject;
                WordScript[] allwordScript = _parentGo.GetComponentsInChildren<WordScript>();
                for (int i = 0; i < allwordScript.Length; i++)
                {
                    // This tile is included too, since GetComponentsInChildren searches the whole
                    // container.
                    allwordScript[i].coinWords.gameObject.SetActive(false);
                    allwordScript[i].containsTimedLetter = true;
                }
               
            }
        }
    }

    void removesilkworm()
    {
        if (silkwormwords != null)
        {
            // The Animator is enabled before ClaimBounceForSilkWorm plays, and the silkworm state
            // on GameControll is then cleared for the next silkworm word.
            GameManager.instance.puzzleManager.GetComponent<GameControll>().silkworm.GetComponent<Animator>().enabled = true;
            GameManager.instance.puzzleManager.GetComponent<GameControll>().silkworm.GetComponent<Animator>().Play("ClaimBounceForSilkWorm");
            Destroy(silkwormwords);
            GameManager.instance.puzzleManager.GetComponent<GameControll>().silkwormword = string.Empty;
            GameManager.instance.puzzleManager.GetComponent<GameControll>().silkwormrefe = string.Empty;
            GameManager.instance.puzzleManager.GetComponent<GameControll>().currentsilkwormwordindex = 0;
            GameManager.instance.puzzleManager.GetComponent<GameControll>().showhintonSilkworm = false;
        }
    }
    void removetimer()
    {
        if (timer != null)
        {
            // A claimed timer pays a fixed 10 chips and bounces the HUD coin.
            Globals.Instance.UpdateChips(10, Data.Instance.m_Chips, 0.5f, GameManager.instance.puzzleManager.GetComponent<GameControll>().coinsText);
            GameManager.instance.puzzleManager.GetComponent<GameControll>().HudCoin.GetComponent<Animator>().Play("ClaimBounce");
            GameManager.instance.puzzleManager.GetComponent<GameControll>().playBounceAnimationAfterCoinsCollection();
            Destroy(timer);
            GameManager.instance.puzzleManager.GetComponent<GameControll>().showhintonTimedWords = false;

        }
    }

    public void moevToBuhAfterAnim()
    {
        GameObject _coin = coinWords.GetComponent<CoinClaim>().coinImage;

        // The coin and its glow fly to the HUD coin together in 0.25 s, and removeCoin runs when
        // the coin arrives.
        _coin.transform.DOMove(GameManager.instance.puzzleManager.GetComponent<GameControll>().HudCoin.transform.position, 0.25f).SetEase(Ease.InCubic).OnComplete(removeCoin);
        GameObject _coinGlow = _coin.transform.parent.transform.GetChild(0).gameObject;
        _coinGlow.transform.DOMove(GameManager.instance.puzzleManager.GetComponent<GameControll>().HudCoin.transform.position, 0.25f).SetEase(Ease.InCubic);
    }
}
