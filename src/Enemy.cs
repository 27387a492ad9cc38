/*
 * Runs one pooled target that is either a roaming enemy or a dummy, depending on the enemy flag.
 * Entry places it with a random facing. An enemy then loops between a two-second DOTween move to a
 * random point inside GameManager's bounds and NextMove, which starts the next move after a frame.
 * OnDamage halts that loop, and OnAnimation plays the hit clip, deactivates the object, then asks
 * for a rebirth or reports a tutorial knock.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Enemy : MonoBehaviour
{
	[SerializeField]
	private int id;

	[SerializeField]
	private bool animeFlag;

	[SerializeField]
	private bool tweenFlag;

	[SerializeField]
	private bool enemy, tutorial;


	[SerializeField]
	private Animation myAnime;

	[SerializeField]
	private BoxCollider2D myBox;
	[SerializeField]
	private Transform myTrans;

	[SerializeField]
	private AnimationClip damageClip;

	/// <summary>
	/// The tutorial flag is set even when the entry below is refused.
	/// </summary>
	public void OnActiveEntryTMokujin(Vector3 vec){
		tutorial = true;
		OnActiveEntryMokujin(vec);
	}


	public bool OnActiveEntryMokujin(Vector3 vec){
		// Refuses an object that is already shown or flagged as an enemy, and returns whether the
		// dummy was placed.
		if(gameObject.activeSelf || enemy) return false;

		gameObject.SetActive(true);
		myBox.enabled = true;
		myTrans.localPosition = vec;

		if(Random.Range(0,2) == 1){
			myTrans.setScaleX(-1);
		}else{
			myTrans.setScaleX(1);
		}
		OnEntry();
		return true;
	}

	public bool OnActiveEntryEnemy(Vector3 vec){
		// Unlike the dummy path, this leaves activation to OnEntry, which activates only enemies.
		if(gameObject.activeSelf) {
			Debug.Log("ERROR ERROR ERROR");
			return false;
		}

		if(Random.Range(0,2) == 1){
			myTrans.setScaleX(-1);
		}else{
			myTrans.setScaleX(1);
		}
		myTrans.localPosition = vec;
		OnEntry();
		return true;
	}

	private void OnEnemyMove(){

		if(tweenFlag) return;
		tweenFlag = true;

		float nextX = Random.Range(SingletonMonoBehaviourFast<GameManager>.Instance.X_L, SingletonMonoBehaviourFast<GameManager>.Instance.X_R);
		float nextY = Random.Range(SingletonMonoBehaviourFast<GameManager>.Instance.Y_B, SingletonMonoBehaviourFast<GameManager>.Instance.Y_T);

		if(nextX > myTrans.position.x){
			myTrans.setScaleX(-1);
		}else{
			myTrans.setScaleX(1);
		}

		myAnime.Play("ninja_run");
		// The target z equals the target y. OnVanish and OnDamage kill the tween by this id, so
		// each instance needs a distinct id.
		myTrans.DOMove(new Vector3(nextX, nextY, nextY), 2f).SetEase(Ease.Linear).OnComplete(OnMoveComplete).SetId("enemymove" + id);
	}

	public void OnMoveComplete(){
		StartCoroutine("NextMove");
	}

	private IEnumerator NextMove(){
		// tweenFlag is cleared before OnEnemyMove so that its guard does not block the next move.
		tweenFlag = false;
		myAnime.Play("ninja_wait");
		yield return new WaitForEndOfFrame();
	
		OnEnemyMove();
	}

	private void OnEntry(){

		if(enemy){
			myBox.enabled = true;
			gameObject.SetActive(true);
			SingletonMonoBehaviourFast<GameManager>.Instance.eManager.SmokeEffect(myTrans.position);
			OnMoveComplete();
		}else{
			myAnime.Play("mokujin_entry");
		}
	
	}

	public void OnVanish(){

		if(tweenFlag){
			DOTween.Kill("enemymove" + id);
		}

		SingletonMonoBehaviourFast<GameManager>.Instance.eManager.SmokeEffect(myTrans.position);
		if(animeFlag){
			// Stopping OnAnimation here skips the gauge, rebirth and tutorial steps.
			StopCoroutine("OnAnimation");
			animeFlag = false;
		}
		gameObject.SetActive(false);
	}

	public Vector3 OnDamage(){

		// An enemy loses its running tween; otherwise a pending NextMove is stopped.
		if(enemy && tweenFlag){
			DOTween.Kill("enemymove" + id);
		}else{
			StopCoroutine("NextMove");
		}

		AnimationStart(damageClip.name);
		SingletonMonoBehaviourFast<GameManager>.Instance.ImpactSE();
		Vector3 point = myTrans.position;
		SingletonMonoBehaviourFast<GameManager>.Instance.showEnemyKnockEffect(point);
		return point;
	}

	private void AnimationStart(string name){
		// A second hit while the clip runs still plays the sound and knock effect in OnDamage, but
		// it counts no new combo.
		if(animeFlag) return;
		animeFlag = true;
		StartCoroutine("OnAnimation", name);
	}

	private IEnumerator OnAnimation(string name){
		myAnime.Play(name);	
		SingletonMonoBehaviourFast<GameManager>.Instance.comboManager.combo();

		while(myAnime.isPlaying){
			yield return new WaitForEndOfFrame();
		}
		
		SingletonMonoBehaviourFast<GameManager>.Instance.spGaugeUP();
		yield return new WaitForEndOfFrame();
		
		animeFlag = false;
		gameObject.SetActive(false);

		// Only enemies are reborn, by id. A tutorial dummy reports its knock once and then clears
		// the flag.
		if(enemy){
			SingletonMonoBehaviourFast<GameManager>.Instance.objManager.RebornEnemy(id);
		}

		if(tutorial){
			SingletonMonoBehaviourFast<GameManager>.Instance.stManager.MokujinKnock();
			tutorial = false;
		}
	}
	
}
