/*
 * Scrolls two backgrounds right in a loop, resetting every tileSizeX units, by repositioning them
 * from their start points every 0.017 s.
 */
using UnityEngine;

public class BacksScroll : MonoBehaviour
{

	[SerializeField]
	private Transform bg1;
	[SerializeField]
	private Transform bg2;
	[SerializeField]
	private float tileSizeX;
	
	[SerializeField]
	private float speed;
	
	[SerializeField]
	private Vector3 moveAmount;
	[SerializeField]
	private Vector3 startBg1, startBg2;


	private void Start(){
		startBg1 = bg1.position;
		startBg2 = bg2.position;

		StartMove();
	}

	public void StartMove(){
		InvokeRepeating("Move", 0.017f, 0.017f);
	}

	public void StopMove(){
		CancelInvoke("Move");
	}

	private void Move(){
		// The offset depends only on Time.time: speed 2, tileSizeX 10 and time 6 s give 12 mod 10
		// = 2.
		moveAmount = Vector3.right * Mathf.Repeat(Time.time * speed, tileSizeX);
		bg1.position = startBg1 + moveAmount;
		bg2.position = startBg2 + moveAmount;
	}
}
