/*
 * In Start, times a loop that counts the serialized count down to zero, then logs the elapsed real
 * seconds to five decimals.
 */
using UnityEngine;

public class test : MonoBehaviour
{
	private enum testEnum
	{
		none1, none2, none3
	};

	[SerializeField] private int count;
	[SerializeField] private int num;
	[SerializeField] private string text;
	// Use this for initialization
	void Start ()
	{
		float mil = Time.realtimeSinceStartup;
		while (count > 0) {
			count--;
		}
		mil = Time.realtimeSinceStartup - mil;
		Debug.Log ("check time : " + mil.ToString ("0.00000"));
	}
}
