/*
 * Turns a press-and-release drag into a throw of a 2D physics bottle, spins it during flight, and
 * judges how it lands. Update reads the press and release, derives a force from the drag vector
 * and the hold time, sets canRotate and schedules setCheckResultStatus for 0.3 s later.
 * FixedUpdate rotates the bottle while canRotate holds, and any collision clears it and records
 * the name of the object hit. Once the bottle is at rest with checking enabled, checkResult
 * reports to controller.onSingleResult. Throws stay blocked until other code calls
 * acceptTouchEvent(true).
 */
using UnityEngine;
using System;
using System.Diagnostics;

public class Bottle : MonoBehaviour {

    public Controller controller;

    public SoundManager sound;

    /// <summary>
    /// Degrees turned per physics step, read from ROTATE_STEP.
    /// </summary>
    private int rotateStep = 0;

    private Vector3 touchBegin;
    private Vector3 touchEnd;
    private bool canRotate = false;
    private bool canCheckResult = false;
    private bool moveRight;
    private Rigidbody2D rigid;
    private Stopwatch stopWatch;

    /// <summary>
    /// Name of the most recent object hit; checkResult compares it with "plane_right" or "ground".
    /// </summary>
    private string lastCollisonName;

    /// <summary>
    /// World y of the bottom edge of the screen; dropping to it or below counts as a failure.
    /// </summary>
    private float minY;

    /// <summary>
    /// Makes the fall-out failure fire once per throw; it is reset on the next press.
    /// </summary>
    private bool failed = false;

    private bool touchDown = false;

    /// <summary>
    /// Degrees turned in the current flip; divided by 90 it picks the ROTATE_STEP entry.
    /// </summary>
    private int totalRotate = 0;

    /// <summary>
    /// Limits the camera shake to the first ground hit, until acceptTouchEvent resets it.
    /// </summary>
    private bool singleShaked = false;

    private bool acceptTouch = true;

    void Awake()
    {
        stopWatch = new Stopwatch();
        rigid = GetComponent<Rigidbody2D>();
    }
    // Use this for initialization
    void Start () {
        // Screen point (0,0) is the bottom-left corner, so its world y is the lowest visible y.
        minY = Camera.main.ScreenToWorldPoint(Vector3.zero).y;
        if (GameController.gameMode == GameController.GameMode.TIME_LIMIT)
        {
            acceptTouch = false;
            // In TIME_LIMIT mode, touches are held off for 3 seconds; OnDestroy cancels this
            // pending call.
            Invoke("begin",3f);
        }
	}

    void OnDestroy()
    {
        CancelInvoke();
    }
    private void begin()
    {
        acceptTouch = true;
    }
 
    // Update is called once per frame
    void Update () {

        // canCheckResult is set only 0.3 s after a throw, so a bottle still resting before launch
        // is not judged.
        if (canCheckResult && rigid.velocity == Vector2.zero)
        {
            checkResult();
        }

        // When bottleTouch is off, a pending press is dropped, so its release cannot throw.
        if (!GameController.bottleTouch)
        {
            touchDown = false;
        }

        if (GameController.bottleTouch && acceptTouch && Input.GetMouseButtonDown(0))
        {
            UnityEngine.Debug.Log("actionDown");
            touchDown = true;
            failed = false;
            touchBegin = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            stopWatch.Reset();
            stopWatch.Start();
        }

        if (GameController.bottleTouch && touchDown && acceptTouch && Input.GetMouseButtonUp(0))
        {
            UnityEngine.Debug.Log("actionUp");
            touchDown = false;
            touchEnd = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The horizontal drag is halved, so a drag of (4, 3) becomes (2, 3).
            Vector2 direction = new Vector2((touchEnd.x - touchBegin.x) / 2f, touchEnd.y - touchBegin.y);

            float iniForce = Vector2.Distance(Vector2.zero, direction);
            // Drags of length 0.5 or less are ignored and leave acceptTouch on.
            if (iniForce <= 0.5f)
            {
                return;
            }

            // Short drags are scaled up to length 2, so (0.6, 0.8) with length 1 becomes (1.2,
            // 1.6).
            if(iniForce < 2)
            {
                direction *= 2f / iniForce;
                iniForce = 2f;
            }

            moveRight = (direction.x > 0);
            
            stopWatch.Stop();

            // A longer hold gives a larger divisor and a weaker throw: 140 ms gives 40, and 740 ms
            // gives 100.
            float count = (stopWatch.ElapsedMilliseconds+260f) * 0.1f;

            direction /= count;
   
            float force = Vector2.Distance(Vector2.zero, direction);
            // Scales the vector down to BOTTLE_MAX_FORCE without changing its direction.
            if (force > Constants.Value.BOTTLE_MAX_FORCE)
            {
                direction *= Constants.Value.BOTTLE_MAX_FORCE / force;
            }

            // Modes ordered before FREE_STYLE get the full throw and the scripted flip; FREE_STYLE
            // throws straight up only.
            if (GameController.gameMode < GameController.GameMode.FREE_STYLE)
            {
                GetComponent<Rigidbody2D>().AddForce(direction);
                canRotate = true;
            }
            else if (GameController.gameMode == GameController.GameMode.FREE_STYLE)
            {
                direction.x = 0;
                GetComponent<Rigidbody2D>().AddForce(direction);
                canRotate = true;
            }

            totalRotate = 0;

            acceptTouch = false;
            // The delay lets the bottle leave its resting velocity before Update starts checking
            // it.
            Invoke("setCheckResultStatus", 0.3f);
			
			sound.playFly ();
        }

        // Falling below the screen fails the round even if no throw or landing check happened.
        if (!failed)
        {
            if (transform.position.y <= minY)
            {
                failed = true;
				sound.playFail ();
                controller.onSingleResult(false);
            }
        }
    }

    void FixedUpdate()
    {
        if (canRotate)
        {
            if (GameController.gameMode < GameController.GameMode.FREE_STYLE)
            {
                // Each quarter turn picks its own step, so 0–89° uses index 0 and 270–359° uses
                // index 3. ROTATE_STEP therefore needs at least four entries.
                rotateStep = Constants.Value.ROTATE_STEP[totalRotate / 90];
                transform.Rotate(0, 0, moveRight ? rotateStep : -rotateStep);
                totalRotate += rotateStep;
                if (totalRotate >= 360)
                {
                    // The final step can overshoot 360°, so the bottle is snapped exactly upright.
                    transform.rotation = Quaternion.AngleAxis(0,Vector3.forward);
                    canRotate = false;
                }
            }
            else if (GameController.gameMode == GameController.GameMode.FREE_STYLE)
            {
                // FREE_STYLE spins at a fixed 7° per physics step until a collision clears
                // canRotate.
                transform.Rotate(0, 0, 7f);
            }
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Any contact stops the scripted flip, so the bottle lands at whatever angle it has
        // reached.
        canRotate = false;
        lastCollisonName = collision.gameObject.name;
        if (GameController.gameMode < GameController.GameMode.TIME_LIMIT)
        {
            if (collision.gameObject.name.Equals("ground")&&!singleShaked)
            {
                Camera.main.GetComponent<CameraShake>().startShake(0.05f);
                singleShaked = true;
            }
        }
        else if (GameController.gameMode == GameController.GameMode.FREE_STYLE)
        {
            // Zeroing the velocity makes Update see the bottle at rest and judge it right away.
            rigid.velocity = Vector2.zero;
        }
    }

    private void checkResult()
    {
        bool isSuccess = false;
        string checkWord = "plane_right";

        if(GameController.gameMode < GameController.GameMode.FREE_STYLE)
        { 
            checkWord = "plane_right";

            // eulerAngles.z lies in [0, 360), so success needs the plate hit last and a tilt
            // within 1° of upright. For example, 359.5 passes and 2 fails.
            if (lastCollisonName == checkWord && ((transform.eulerAngles.z % 360) <= 1 || (transform.eulerAngles.z % 360) >= 359))
            {
                isSuccess = true;
				sound.playSuccess ();
            }
            else {  //没有立稳在盘子上 触发失败的音效
                sound.playFail();
            }
            canCheckResult = false;  //保证这个判断只做一次
            controller.onSingleResult(isSuccess);
        }
        else if (GameController.gameMode == GameController.GameMode.FREE_STYLE)
        {
            checkWord = "ground";

            if (lastCollisonName == checkWord)
            {
                // The bottle is judged only on the ground near a multiple of 90°. Otherwise
                // canCheckResult stays on and the check repeats while the bottle is at rest.
                if ((transform.eulerAngles.z % 90) <= 1 || (transform.eulerAngles.z % 90) >= 89)
                {
                    // Upright scores a success, while 90°, 180° or 270° scores a failure.
                    if ((transform.eulerAngles.z % 360) <= 1 || (transform.eulerAngles.z % 360) >= 359)
                    {
                        isSuccess = true;
						sound.playSuccess ();
                    }
                    else
                    {
						sound.playFail ();
                    }

                    canCheckResult = false;
                    controller.onSingleResult(isSuccess);
                }
            }
        }
    }

    private void setCheckResultStatus()
    {
        canCheckResult = true;
    }

    public void acceptTouchEvent(bool accept)
    {
        // Called between rounds; it also clears the shake flag and any pending press.
        singleShaked = false;
        acceptTouch = accept;
        touchDown = false;
    }

    public bool isAcceptTouchEvent()
    {
        return acceptTouch;
    }
}
