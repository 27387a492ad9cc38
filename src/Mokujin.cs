/*
 * Copies sprites into the renderers by index, so sps needs at least mySPR.Length entries.
 */
using UnityEngine;

public class Mokujin : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer[] mySPR;

	public void setMokujinType(Sprite[] sps){
		for(int i = 0; i < mySPR.Length; i++){
			mySPR[i].sprite = sps[i];
		}

	}
}
