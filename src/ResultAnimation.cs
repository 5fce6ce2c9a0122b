/*
 * Offers a method that deactivates this component's own GameObject.
 */
using UnityEngine;

public class ResultAnimation : MonoBehaviour {

    void disAble()
    {
        gameObject.SetActive(false);
    }
}
