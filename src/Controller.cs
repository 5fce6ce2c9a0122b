/*
 * Runs one round of the bottle-flip game: it places the bottle and, in endless and timed modes,
 * the platforms, reacts to each flip result, and keeps score, best score and diamonds in Data.
 * After a successful flip in a platform mode it spawns a platform off-screen, parents everything
 * to the Move object and, when Move reports arrival, shifts the platform roles left and re-enables
 * touch. A failure respawns the bottle, reloads the scene or shows the result panel, depending on
 * mode and score. The gameEnd flag set by the timer is checked at each of these points, so the
 * result panel appears once the current flip settles.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Controller : MonoBehaviour
{
    public GameObject bottlePanel;
    public GameObject resultPanel;
    public GameObject move;
    public GameObject ground;
    public GameObject continueBtn;
    public GameObject replayBtn;
    public GameObject good;
    public GameObject miss;
    public GameObject prefabPlane;
    public GameObject prefabBottle;
    public GameObject countDown;
    public GameObject countDownStart;
    public TimeCountDown timer;
    public SoundManager sound;
    public Text resultScore;
    public Text bestScore;
    public Text diamond;
    public Text gameMode;
    public Texture2D[] grounds;
    public Texture2D[] bottleImages;
    public Vector3[] bottleScale;
    public Color[] colors;

    private Bottle bottleCs;
    private Move moveCs;
    private GameObject genPlaneLeft;
    private GameObject genPlaneRight;
    private GameObject genPlaneAddition;
    private float planeOrgWidth;
    /// <summary>
    /// Width of the next platform as a fraction of the world-space screen width; it shrinks by a
    /// fixed step per success.
    /// </summary>
    private float currPlaneSize = Constants.Value.PLANE_INIT_SIZE;
    private float scr;
    private float screenWidth;
    private float screenHeight;
    private Rect rect1;
    private Rect rect2;
    private Rect rect3;
    private Rect rect4;
    private Rect rect5;
    private Rect rect6;
    /// <summary>
    /// True when the platform the bottle stands on sits in an upper rect; new platforms go in the
    /// opposite row, so heights alternate.
    /// </summary>
    private bool bottleOnTop = false;
    private int successCount = 0;
    private Text successTxt;
    private Text bestTxt;
    /// <summary>
    /// Vector3.zero means no spawn point has been chosen yet; resetBottle then computes one.
    /// </summary>
    private Vector3 bottleLastPos = Vector3.zero;
    private bool gameEnd;
    private int diamondCount;
    private GameObject star;
    private GameObject bottle;
    private bool bottlePanelActive;
    /// <summary>
    /// Static, so it and failCount survive the scene reloads done on failure and on mode change.
    /// </summary>
    private static bool firstShowAds = false;

    void Awake()
    {
        countDown.SetActive(false);
        successTxt = GameObject.Find("score").GetComponent<Text>();
        bestTxt = GameObject.Find("record").GetComponent<Text>();
        // Modes below FREE_STYLE (ENDLESS and TIME_LIMIT) are the ones with platforms; this relies
        // on the enum order.
        if(GameController.gameMode < GameController.GameMode.FREE_STYLE)
        {
		    // Unscaled prefab width in world units, the divisor getPlaneScaleX uses to turn a
		    // screen fraction into a scale.
		    planeOrgWidth = prefabPlane.GetComponent<Renderer>().bounds.extents.x * 2;
		    moveCs = move.GetComponent<Move>();

		    // World-space screen size; the rects and plane widths are derived from it, so it must
		    // be set before initRects.
		    Vector2 right = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width,Screen.height));
		    Vector2 left = Camera.main.ScreenToWorldPoint(Vector2.zero);
		    screenWidth = right.x - left.x;
		    screenHeight = right.y - left.y;

            initRects();

            genPlaneLeft = Instantiate(prefabPlane);
            // initLeftPlane must run before initRightPlane because it decides bottleOnTop, which
            // picks the right plane's row.
            initLeftPlane();

            genPlaneRight = Instantiate(prefabPlane);
            initRightPlane();
        }
        diamondCount = Data.getDiamond();
        diamond.text = diamondCount + "";
        setGroundSprite();

        initBottle();

        if (GameController.gameMode != GameController.GameMode.TIME_LIMIT)
        {
            countDownStart.SetActive(false);
            GameObject.Find("time").SetActive(false);
        }

        bestTxt.text = Data.getBestScore()+"";

        string modeTxt = "ENDLESS MODE";
        if (GameController.gameMode == GameController.GameMode.ENDLESS)
        {
            modeTxt = "ENDLESS MODE";
        }
        else if (GameController.gameMode == GameController.GameMode.FREE_STYLE)
        {
            modeTxt = "FREE MODE";
        }
        else if (GameController.gameMode == GameController.GameMode.TIME_LIMIT)
        {
            modeTxt = "TIMING MODE";
        }
        gameMode.text = modeTxt;
    }

    void initBottle()
    {
        bottle = Instantiate(prefabBottle);
        int pos = Data.getCurBottle();
        // The saved bottle index selects both image and scale, so bottleImages and bottleScale
        // need an entry for every index.
        SpriteUtil.changeSpriteTexture(bottle, bottleImages[pos], bottleScale[pos]);
        bottleCs = bottle.GetComponent<Bottle>();
        bottleCs.controller = this;
        bottleCs.sound = sound;
        star = bottle.transform.GetChild(0).gameObject;
    }

    void Start()
    {
        resetBottle();
        if (GameController.gameMode == GameController.GameMode.TIME_LIMIT)
        {
            // Invoke uses scaled time, so the 3 s delay before the timer starts also halts while
            // the game is paused.
            Invoke("beginTimer", 3);
        }
        Umeng.GA.StartLevel("level" + (successCount + 1));
    }

    void OnDestroy()
    {
        CancelInvoke();
    }

    private void beginTimer()
    {
        timer.begin();
    }

    void Update()
    {
        // The Android back key closes the bottle panel with the same steps as resumeGame.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
        {
            if (bottlePanelActive)
            {
                bottlePanel.SetActive(false);
                timer.resume();
                GameController.bottleTouch = true;
                bottlePanelActive = false;
                GameController.UnPause();
                sound.resume ();
            }
        }
    }

    public void resetBottle()
    {
        if (gameEnd)
        {
            showResultPanel();
        }
        else
        {
            bottle.transform.rotation = Quaternion.AngleAxis(0, Vector3.forward);
            // First placement goes on the ground's centre line in free mode, or onto the left
            // platform, raised by both half heights so the bottle rests on the surface.
            if (bottleLastPos == Vector3.zero)
            {
                Vector3 pos = Vector3.zero;
                if(GameController.gameMode == GameController.GameMode.FREE_STYLE)
                {
                    pos.y = ground.transform.position.y + ground.GetComponent<Renderer>().bounds.extents.y + bottle.GetComponent<Renderer>().bounds.extents.y;
                    bottle.transform.position = pos;
                    bottleLastPos = bottle.transform.position;
                }
                else
                {
                    pos.x = genPlaneLeft.transform.position.x;
                    pos.y = genPlaneLeft.transform.position.y + genPlaneLeft.GetComponent<Renderer>().bounds.extents.y + bottle.GetComponent<Renderer>().bounds.extents.y;
                    bottle.transform.position = pos;
                    bottleLastPos = bottle.transform.position;
                }
            }
            else
            {
                // Later resets reuse the stored spot; onMoveFinish moves it onto the new left
                // platform after each slide, while free mode keeps the first spot.
                bottle.transform.position = bottleLastPos;
            }
            // Clearing velocity and re-enabling touch make the bottle idle again, which timesUp
            // checks through isAcceptTouchEvent.
            bottle.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            bottleCs.acceptTouchEvent(true);
        }
    }

    public void onSingleResult(bool success)
    {
        if (success)
        {
            successCount++;
            Umeng.GA.FinishLevel("level" + successCount);
            Data.saveBestScore(successCount);
            Data.saveLastScore(successCount);
            successTxt.text = successCount + "";
            // The best score is reread from Data after saving rather than set directly.
            bestTxt.text = Data.getBestScore() + "";
            diamondCount++;
            Data.saveDiamond(diamondCount);
            diamond.text = diamondCount + "";
            good.SetActive(true);
            star.SetActive(true);
            Invoke("hidStar", 0.5f);
            // The bottle now stands on the other row, so the next platform must go to the opposite
            // one.
            bottleOnTop = !bottleOnTop;
            if (GameController.gameMode < GameController.GameMode.FREE_STYLE)
            {
                if(gameEnd)
                {
                    showResultPanel();
                }
                else
                {
                    startMove();
                }
            }
            else if(GameController.gameMode == GameController.GameMode.FREE_STYLE)
            {
                bottleCs.acceptTouchEvent(true);
            }
            // Passing true plays the diamond animation on real time, so it runs even while time is
            // paused.
            StartCoroutine(AnimationExt.Play(diamond.gameObject.GetComponent<Animation>(), "deductDiamond", true,null));
        }
        else
        {
            Umeng.GA.FailLevel("level" + (successCount+1));
            if(GameController.gameMode == GameController.GameMode.ENDLESS || GameController.gameMode == GameController.GameMode.FREE_STYLE)
            {
                if(GameController.gameMode == GameController.GameMode.ENDLESS)
                {
                    // Stops the sliding platform the bottle missed and stores its slide level for
                    // onRestart.
                    genPlaneRight.GetComponent<PlaneSlide>().failed();
                }
                // Interstitials show on the first failure since launch and then on every fifth
                // failure after it. For example, failures 1, 6 and 11 show an ad, with failCount
                // counting 0 to 4 between them.
                if (!firstShowAds)
                {
                    firstShowAds = true;
                    Ads.showInterstitial();
                }
                else if (failCount == 4)
                {
                    failCount = 0;
                    Ads.showInterstitial();
                }
                else
                {
                    failCount++;
                }
                // With no score yet the bottle just respawns after 0.5 s; with any score the scene
                // reloads, which rebuilds this component from its defaults.
                if (successCount == 0)
                {
                    Invoke("resetBottle", 0.5f);
                    Dictionary<string, string> dict = new Dictionary<string, string>();
                    dict.Add("level",successCount+"");
                    dict.Add("mode", GameController.gameMode == GameController.GameMode.ENDLESS ? "endless" : "free");
                    Umeng.Analytics.Event("gameFailed", dict);
                }
                else
                {
                    SceneManager.LoadScene("Scene02");
                }
            }
            else if (GameController.gameMode == GameController.GameMode.TIME_LIMIT)
            {
                // Timed mode never reloads: a miss respawns the bottle until the timer has set
                // gameEnd.
                miss.SetActive(true);
                if (gameEnd)
                {
                    showResultPanel();
                }
                else
                {
                    Invoke("resetBottle", 0.5f);
                }
            }
        }
    }
    public void continueInEndless()
    {
        // Continuing costs ENDLESS_CONTINUE_PRICE diamonds; play resumes on the same platforms and
        // the right platform gets its saved slide speed back.
        if(diamondCount >= Constants.Value.ENDLESS_CONTINUE_PRICE)
        {
            sound.playClick();
            diamondCount -= Constants.Value.ENDLESS_CONTINUE_PRICE;
            Data.saveDiamond(diamondCount);
            diamond.text = diamondCount + "";
            resultPanel.SetActive(false);
            resetBottle();
            genPlaneRight.GetComponent<PlaneSlide>().onRestart();
            StartCoroutine(AnimationExt.Play(diamond.gameObject.GetComponent<Animation>(), "deductDiamond", true, null));
            Umeng.Analytics.Event("continueBtn");
        }
        else
        {
            sound.playBuyFail();
        }
    }

    public void onMoveFinish()
    {
        Umeng.GA.StartLevel("level" + (successCount+1));
        // Unparent everything before Move snaps itself back to zero, so the platforms and the
        // bottle keep their slid positions.
        genPlaneLeft.transform.parent = null;
        genPlaneRight.transform.parent = null;
        genPlaneAddition.transform.parent = null;
        bottle.transform.parent = null;
        // Roles rotate: the old left platform is destroyed, right becomes left and the newly
        // spawned platform becomes right, with the names kept in step.
        Destroy(genPlaneLeft);
        genPlaneLeft = genPlaneRight;
        genPlaneLeft.name = "plane_left";
        genPlaneRight = genPlaneAddition;
        genPlaneRight.name = "plane_right";
        // Only once it is the right platform does it measure itself and possibly start sliding,
        // and only in endless mode.
        genPlaneRight.GetComponent<PlaneSlide>().moveFinish();
        bottleLastPos = bottle.transform.position;
        if(!gameEnd)
        {
            bottleCs.acceptTouchEvent(true);
        }
        else
        {
            showResultPanel();
        }
    }

    public void timesUp()
    {
        gameEnd = true;
        // Only an idle bottle ends the game here; a flip still in progress ends it later through
        // the gameEnd checks in its result path.
        if(bottleCs.isAcceptTouchEvent())
        {
            showResultPanel();
        }
    }

    public void showCountDown()
    {
        countDown.SetActive(true);
        sound.playCountDown();
    }

    private void showResultPanel()
    {
        bottleCs.acceptTouchEvent(false);
        resultPanel.SetActive(true);
        resultScore.text = "SCORE:" + successCount;
        bestScore.text = "BEST:" + Data.getBestScore();
        // Continue is offered only in endless mode with a score; otherwise the replay button is
        // re-anchored to the horizontal centre.
        if (GameController.gameMode == GameController.GameMode.ENDLESS && successCount>0)
        {
            continueBtn.SetActive(true);
        }
        else
        {
            continueBtn.SetActive(false);
            setTxtInCenter(replayBtn.GetComponent<RectTransform>());
        }
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("level", successCount + "");
        dict.Add("mode", GameController.gameMode==GameController.GameMode.ENDLESS?"endless":"timeLimit");
        Umeng.Analytics.Event("gameFailed", dict);
        if (GameController.gameMode != GameController.GameMode.ENDLESS)
        {
            Ads.showInterstitial();
        }
    }

    private void startMove()
    {
        // Timed mode shrinks the platform on every success; endless mode stops shrinking once the
        // size is at or below PLANE_ENDLESS_MIN_SIZE.
        if(GameController.gameMode == GameController.GameMode.TIME_LIMIT || currPlaneSize > Constants.Value.PLANE_ENDLESS_MIN_SIZE)
        {
            currPlaneSize -= Constants.Value.PLANE_DECREASE_STEP;
        }
        genPlaneAddition = Instantiate(prefabPlane);
        // Scale is set before placement because setGameObjectInRect reads the renderer bounds to
        // keep the plane inside the rect.
        genPlaneAddition.transform.localScale = new Vector3(getPlaneScaleX(currPlaneSize), 1, 1);
        Rect rect = Rect.zero;
        // The new platform goes to the row opposite the bottle's: with the bottle low (bottleOnTop
        // false), it takes the upper rect5.
        if(bottleOnTop)
        {
            rect = rect6;
        }
        else
        {
            rect = rect5;
        }
        setGameObjectInRect(genPlaneAddition, rect);
        // Everything rides on the Move object, which slides left and calls onMoveFinish when it
        // arrives.
        genPlaneLeft.transform.parent = move.transform;
        genPlaneRight.transform.parent = move.transform;
        genPlaneAddition.transform.parent = move.transform;
        bottle.transform.parent = move.transform;
        moveCs.move();
    }

    /// <summary>
    /// Each rect is a quarter of the screen wide and a ninth high, with its minimum corner at a
    /// screen point: the upper row at 5/9 and the lower row at 3.1/9 of the height. rect1/2 start
    /// at 1/8 of the width for the left platform and rect3/4 at 5/8 for the right. rect5/6 sit half
    /// a screen further right, off-screen, for the next platform.
    /// </summary>
    private void initRects()
    {
        rect1 = Rect.zero;
        rect1.position = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 8f, Screen.height * 5f / 9f));
        rect1.size = new Vector2(screenWidth/4, screenHeight/9);
        rect2 = Rect.zero;
        rect2.position = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 8f, Screen.height * 3.1f/ 9));
        rect2.size = new Vector2(screenWidth / 4, screenHeight / 9);

        rect3 = Rect.zero;
        rect3.position = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width * 5f/8f, Screen.height * 5f / 9f));
        rect3.size = new Vector2(screenWidth / 4, screenHeight / 9);
        rect4 = Rect.zero;
        rect4.position = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width * 5f/8f, Screen.height*3.1f / 9));
        rect4.size = new Vector2(screenWidth / 4, screenHeight / 9);

        rect5 = Rect.zero;
        rect5.position = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width*5f/8f + Screen.width/2f, Screen.height * 5f / 9f));
        rect5.size = new Vector2(screenWidth / 4, screenHeight / 9);
        rect6 = Rect.zero;
        rect6.position = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width*5f/8f + Screen.width/2f, Screen.height*3.1f / 9));
        rect6.size = new Vector2(screenWidth / 4, screenHeight / 9);
    }

    private float getPlaneScaleX(float screenPercent)
    {
        // Example: a screen 10 units wide, a fraction of 0.3 and a prefab width of 2 give scale
        // 1.5, a plane 3 units wide.
        return screenWidth * screenPercent / planeOrgWidth;
    }

    private void initLeftPlane()
    {
        genPlaneLeft.transform.localScale = new Vector3(getPlaneScaleX(Constants.Value.PLANE_INIT_SIZE), 1, 1);
        Rect rect = Rect.zero;
        if (Random.Range(0, 2) == 0)
        {
            rect = rect1;
            bottleOnTop = true;
        }
        else
        {
            rect = rect2;
            bottleOnTop = false;
        }
        setGameObjectInRect(genPlaneLeft, rect);
        genPlaneLeft.name = "plane_left";
    }

    private void initRightPlane()
    {
        genPlaneRight.transform.localScale = new Vector3(getPlaneScaleX(Constants.Value.PLANE_INIT_SIZE), 1, 1);
        Rect rect = Rect.zero;
        if(bottleOnTop)
        {
            rect = rect4;
        }
        else
        {
            rect = rect3;
        }
        setGameObjectInRect(genPlaneRight, rect);
        genPlaneRight.name = "plane_right";
    }

    private void setGameObjectInRect(GameObject obj,Rect rect)
    {
        // Shrinking the rect by the object's half extents on each side keeps the whole object
        // inside while its centre is picked at random; a rect 2.5 wide and a half-width of 0.5
        // leave 1.5 units of centres.
        Vector3 extent = obj.GetComponent<Renderer>().bounds.extents;
        Rect rt = Rect.zero;
        rt.x = rect.x + extent.x;
        rt.y = rect.y + extent.y;
        rt.width = rect.width - extent.x*2;
        rt.height = rect.height - extent.y*2;
        obj.transform.position = new Vector3(Random.Range(rt.xMin, rt.xMax), Random.Range(rt.yMin, rt.yMax));
    }

    private void hidStar()
    {
        star.SetActive(false);
    }

    private void setGroundSprite()
    {
        // One index picks both ground texture and background colour: endless 1, free 4, timed 3,
        // so both arrays need at least five entries.
        int type = 3;
        if(GameController.gameMode == GameController.GameMode.ENDLESS)
        {
            type = 1;
        }
        else if(GameController.gameMode == GameController.GameMode.FREE_STYLE)
        {
            type = 4;
        }
        SpriteUtil.changeSpriteTexture(ground, grounds[type], new Vector3(2, 1, 1));
        Camera.main.backgroundColor = colors[type];
    }

    private static int failCount = 0;

    public void modeChange()
    {
        // Cycles ENDLESS to TIME_LIMIT to FREE_STYLE and back, saves the choice and reloads the
        // scene so Awake rebuilds for the new mode.
        string modeStr = string.Empty;
        if (GameController.gameMode == GameController.GameMode.ENDLESS)
        {
            GameController.gameMode = GameController.GameMode.TIME_LIMIT;
            modeStr = "timeLimit";
        }
        else if (GameController.gameMode == GameController.GameMode.TIME_LIMIT)
        {
            GameController.gameMode = GameController.GameMode.FREE_STYLE;
            modeStr = "free";
        }
        else if (GameController.gameMode == GameController.GameMode.FREE_STYLE)
        {
            GameController.gameMode = GameController.GameMode.ENDLESS;
            modeStr = "endless";
        }
        Data.saveGameMode(GameController.gameMode);
        SceneManager.LoadScene("Scene02");
        Umeng.Analytics.Event("gameMode", modeStr);
    }

    public void bottleChange()
    {
        // Opening the shop freezes play: bottleTouch is turned off, timer and sound are paused and
        // Time.timeScale is set to 0; resumeGame undoes each step.
        GameController.bottleTouch = false;
        sound.playClick();
        timer.pause();
        bottlePanel.SetActive(true);
        bottlePanelActive = true;
        GameController.Pause();
        sound.pause ();
    }

    private void resumeGame()
    {
        bottlePanel.SetActive(false);
        bottlePanelActive = false;
        timer.resume();
        sound.resume ();
        GameController.UnPause();
        GameController.bottleTouch = true;
    }

    public void onBottleClick(int pos)
    {
        Debug.Log(pos + "  " + Data.getCurBottle());
        // There are three cases: the current bottle just closes the panel, an unlocked one becomes
        // current, and a locked one is bought if diamonds allow.
        if(pos == Data.getCurBottle())
        {
            resumeGame();
            return;
        }

        int[] arry = Data.getUnlockedBottle();
        foreach(int p in arry)
        {
            if(p == pos)
            {
                int oldPos = Data.getCurBottle();
                Data.saveCurBottle(pos);
                // Moves the selection marker from the old item to the new one; the item's child
                // index must equal the bottle index.
                changeBottleItemEnable(oldPos,"select",false);
                changeBottleItemEnable(pos,"select",true);
                SpriteUtil.changeSpriteTexture(bottle, bottleImages[pos], bottleScale[pos]);
                resumeGame();
                return;
            }
        }

        // A purchase unlocks the bottle and updates its item (mask and lock hidden, star shown,
        // image swapped), but the panel stays open and the bottle is not selected.
        if(diamondCount >= Constants.Value.BOTTLE_PRICE)
        {
            StartCoroutine(AnimationExt.Play(diamond.gameObject.GetComponent<Animation>(), "deductDiamond", true,null));
            diamondCount -= Constants.Value.BOTTLE_PRICE;
            Data.saveDiamond(diamondCount);
            diamond.text = diamondCount+"";
            sound.playBuySuccess();
            Data.unlockBottle(pos);
            changeBottleItemEnable(pos,"mask",false);
            changeBottleItemEnable(pos,"lock",false);
            changeBottleItemEnable(pos,"star",true);

            Transform t = bottlePanel.transform.FindChild("scroller/Content");
            Transform trans = t.GetChild(pos).FindChild("Panel/Panel");
            GameObject image = trans.Find("Image").gameObject;
            Image image_img = image.GetComponent<Image>();
            image_img.overrideSprite = Resources.Load<Sprite>(BottleChange.bottleSprites[pos]);

        }
        else
        {
            sound.playBuyFail();
        }
    }

    /// <summary>
    /// 改变瓶子item状态
    /// </summary>
    private void changeBottleItemEnable(int pos,string objName,bool enable)
    {
        // Path: scroller/Content, then the child at pos, then Panel/Panel, then the named child.
        Transform t = bottlePanel.transform.FindChild("scroller/Content");
        Transform trans = t.GetChild(pos).FindChild("Panel/Panel");
        trans.Find(objName).gameObject.SetActive(enable);
    }

    private void setTxtPos()
    {
        setTxtInCenter(GameObject.Find("score").GetComponent<RectTransform>());
        setTxtInCenter(GameObject.Find("score_title").GetComponent<RectTransform>());
    }

    private void setTxtInCenter(RectTransform txtRect)
    {
        // Setting both horizontal anchors to 0.5 ties the element to the parent's horizontal
        // centre; the vertical anchors are unchanged.
        Vector2 newMax = txtRect.anchorMax;
        Vector2 newMin = txtRect.anchorMin;
        newMax.x = 0.5f;
        newMin.x = 0.5f;
        txtRect.anchorMax = newMax;
        txtRect.anchorMin = newMin;
    }
}
