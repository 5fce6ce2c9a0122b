/*
 * Makes a platform swing sideways in endless mode once platforms have shrunk enough. A static
 * slideCount shared by all platforms raises the speed for each new sliding platform; a failure
 * saves and clears it, and a continue restores it.
 */
using UnityEngine;

public class PlaneSlide : MonoBehaviour
{
    /// <summary>
    /// Stays at -1 until the first platform starts sliding, so that platform uses the initial
    /// speed.
    /// </summary>
    private static int slideCount = -1;

    private float planeHalfWidth = 0;
    private float slideMin = 0;
    private float slideMax = 0;
    private bool slide = false;
    private Vector3 pos;
    private float initX;
    private float time = 0;
    private int preSlideCount = 0;
    
    void Start()
    {
    }

    void Update()
    {
        if(slide)
        {
            pos = transform.position;
            time += Time.deltaTime;
            // The amplitude is half the free room in the right half of the screen; a right half of
            // 5 units and a plane 1 unit wide give ±2 around initX.
            pos.x = initX + Mathf.Sin(time * (Constants.Value.PLANE_ENDLESS_SLIDE_INIT_SPEED + slideCount * Constants.Value.PLANE_ENDLESS_SLIDE_SPEED_INSCREASE)) * (slideMax - slideMin - planeHalfWidth * 2) / 2;
            transform.position = pos;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Any 2D collision with the platform stops the motion.
        slide = false;
    }

    public void moveFinish()
    {
        if(GameController.gameMode == GameController.GameMode.ENDLESS)
        {
            planeHalfWidth = GetComponent<Renderer>().bounds.extents.x;
            slideMin = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2f, 0, 0)).x;
            slideMax = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
            initX = transform.position.x;
            checkStatus(true);
        }
    }

    private void checkStatus(bool upSpeed = false)
    {
        Vector2 right = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
        Vector2 left = Camera.main.ScreenToWorldPoint(Vector2.zero);
        float screenWidth = right.x - left.x;
        
        if (planeHalfWidth*2 <= screenWidth*Constants.Value.PLANE_ENDLESS_SIZE_TO_START_SLIDE)
        {
            if(upSpeed)
            {
                slideCount++;
            }
            slide = true;
        }
    }

    public void failed()
    {
        preSlideCount = slideCount;
        slideCount = -1;
        slide = false;
    }

    public void onRestart()
    {
        slideCount = preSlideCount;
        checkStatus();
    }
}
