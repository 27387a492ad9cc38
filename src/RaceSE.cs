/*
 * Gives other components parameterless public methods, each forwarding to one GameManager.Instance
 * method.
 */
using UnityEngine;

public class RaceSE : MonoBehaviour {

	public void count1()
	{
		GameManager.Instance.CountSE1 ();
	}

	public void count2()
	{
		GameManager.Instance.CountSE2 ();
	}

	public void count3()
	{
		GameManager.Instance.CountSE3 ();
	}

	public void RStart()
	{
		GameManager.Instance.RaceStartSE ();
	}

	public void RFinish()
	{
		GameManager.Instance.RaceFinishSE ();
	}
}
