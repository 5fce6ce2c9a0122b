/*
 * Sets up the bottle-choice list once, from saved data, when the object wakes. For each of the
 * first eight entries under scroller/Content, it shows the selection mark on the current bottle.
 * It then shows the matching sprite from bottleSprites, with no mask or lock, for each unlocked
 * index, and hides the star.
 */
using UnityEngine;

public class BottleChange : MonoBehaviour {

    /// <summary>
    /// Must not exceed the number of content children or the length of bottleSprites, or GetChild
    /// or the array index fails.
    /// </summary>
    const int BOTTLE_COUNT = 8;
    public static string[] bottleSprites = {
                                    "Images/bottle/water_bottle",
                                    "Images/bottle/beer",
                                    "Images/bottle/cola",
                                    "Images/bottle/redwine",
                                    "Images/bottle/vodka",
                                    "Images/bottle/bottle6",
                                    "Images/bottle/bottle7",
                                    "Images/bottle/bottle8"
                                };


    void Awake()
    {
        int[] unlocked = Data.getUnlockedBottle();
        int curBottle = Data.getCurBottle();
        Transform contentTransform = gameObject.transform.FindChild("scroller/Content");
        for (int i = 0; i < BOTTLE_COUNT; i++)
        {
            Transform child =  contentTransform.GetChild(i);
            Transform panel = child.FindChild("Panel/Panel");

            // The mark is set before the skip below, so slot 0 can still show as selected.
            panel.Find("select").gameObject.SetActive(i == curBottle);
            // Slot 0 keeps its mask, lock, image and star exactly as the prefab has them.
            if (i == 0)
            {
                continue;
            }

            // Duplicate indices only repeat the same changes.
            foreach(int index in unlocked) {
                if (index == i)
                {
                    panel.Find("mask").gameObject.SetActive(false);
                    panel.Find("lock").gameObject.SetActive(false);

                    GameObject imageObject = panel.Find("Image").gameObject;
                    UnityEngine.UI.Image image = imageObject.GetComponent<UnityEngine.UI.Image>();
                    // overrideSprite changes the displayed image and leaves the Image's own sprite
                    // field unchanged.
                    image.overrideSprite = Resources.Load<Sprite>(bottleSprites[i]);
                }
            }

            panel.Find("star").gameObject.SetActive(false);
        }
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
