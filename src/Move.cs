/*
 * After move() is called, slides its children left at MOVE_SPEED world units per scaled second
 * until its x reaches the screen's left edge. It then notifies the Controller, which unparents
 * them, and snaps back to the origin.
 */
using UnityEngine;

public class Move : MonoBehaviour {

	public Controller controller;

	private bool canMove;
	private float destX;

	// Use this for initialization
	void Start () {
		destX = Camera.main.ScreenToWorldPoint(Vector3.zero).x;
	}
	
	// Update is called once per frame
	void Update () {

		if(canMove)
		{
			Vector3 p = new Vector3 (transform.position.x - Constants.Value.MOVE_SPEED*Time.deltaTime,  transform.position.y, transform.position.z);

			transform.position = p;

			if(p.x <= destX)
			{
				p.x = destX;
				canMove = false;
				controller.onMoveFinish ();
				transform.position = Vector3.zero;
			}
		}
	}

	public void move()
	{
		canMove = true;
	}

	public void resetPos()
	{
		transform.position = Vector3.zero;
	}
}
