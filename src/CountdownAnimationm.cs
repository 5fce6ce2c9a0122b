/*
 * Counts a Text down by one on each countDown call, can show "go" at zero, and hides the object
 * once the count drops below zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountdownAnimationm : MonoBehaviour {

    public bool showGo;

    private Text text;

    public int countdown = 10;

    // Use this for initialization
    void Awake () {
        text = GetComponent<Text>();
    }
	
	void Start () {
    }

    void Update()
    {
    }

    public void countDown()
    {
        countdown--;
        if (countdown < 0)
        {
            gameObject.SetActive(false);
        }
        if (showGo && countdown == 0)
        {
            text.text = "go";
        }
        else
        {
            text.text = countdown + "";
        }
    }
}
