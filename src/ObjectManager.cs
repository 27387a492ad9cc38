/*
 * Runs the home-screen battle loop. A repeating poll reads taps and drags to lock onto targets,
 * while a one-shot timer spawns waves from targetEnemyList. StartUpdate starts the poll and, when
 * no targets are live, calls CountStart, which schedules OnOutbreak after outBreakTime seconds.
 * OnOutbreak either spawns a small wave or, once enemyAttackFlag is set, begins a timed attack run
 * through a chain of coroutines that ends by restarting the loop. The active counter, totalCount
 * and the main, sub and special flags are shared by all of these; getNextEnemy and SPAttackDamage
 * lower active and rearm the timer when it reaches zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectManager : MonoBehaviour {
	[SerializeField] private Camera mainCamera;
	[SerializeField] private Camera subCamera;
	[SerializeField] private Animation camAnime;
	[SerializeField] public Player player;

	[SerializeField] private GameObject homeObj;
	[SerializeField] private GameObject raceObj;
	[SerializeField] public GameObject intensiveLine;

	[SerializeField] private int adCount = 0;
	[SerializeField] public bool enemyAttackFlag = false;
	[SerializeField] private bool startFlag = false;
	[SerializeField] private bool tutorialFlag = false;

	[SerializeField] private int enemyAttackTime = 15;
	[SerializeField] private UISprite EATime1;
	[SerializeField] private UISprite EATime10;

	[SerializeField] private int totalCount;
	[SerializeField] private int outBreakMax;
	[SerializeField] private int active;
	[SerializeField] private List<Enemy> targetEnemyList = new List<Enemy>();

	[SerializeField] private int outBreakTime;
	[SerializeField] private Vector3[] appearVecs;

	[SerializeField] private Mokujin[] mokujins;

	[SerializeField] public Sprite[] type1;
	[SerializeField] public Sprite[] type2;
	[SerializeField] public Sprite[] type3;
	[SerializeField] public Sprite[] type4;
	[SerializeField] public Sprite[] type5;

	//LockOn
	[SerializeField] private Vector3 mousePoint;
	[SerializeField] public bool mainFlag = false;
	[SerializeField] public bool subFlag = false;
	[SerializeField] public bool spFlag = false;
	[SerializeField] private List<int> mainLockOn = new List<int>();
	[SerializeField] private List<int> subLockOn = new List<int>();
	[SerializeField] private string subTargetEnemy;
	[SerializeField] private float frameLate;

	//Scroll
	[SerializeField] private SpriteRenderer scroll_L;
	[SerializeField] private SpriteRenderer scroll_R;
	[SerializeField] private Sprite[] LeftSP;
	[SerializeField] private Sprite[] RightSP;

	void Start(){
		// Random.Range with integer bounds excludes the upper bound, so any index of RightSP can
		// be picked; the array must hold at least one sprite.
		scroll_R.sprite = RightSP[Random.Range(0, RightSP.Length)];
	}

	//States
	public void ObjStart(){
		OnMokujinTypeChange(false);
		StartUpdate(true);
		mokujins[0].transform.position = SingletonMonoBehaviourFast<GameManager>.Instance.changePosi;
		OnSkillChange();
	}

	public void MokjinTutorialStart(){
		mainFlag = true;
		SingletonMonoBehaviourFast<GameManager>.Instance.SmokeSE();
		StartUpdate(false);
		// The poll starts without arming a wave, and only the first list entry is brought in.
		// mainFlag is set first so taps cannot select that entry as a sub target.
		targetEnemyList[0].OnActiveEntryTMokujin(new Vector3(0, -1, -100));
	}

	public void EATutorialStart(){
		enemyAttackFlag = true;
		tutorialFlag = true;
		OnOutbreak();
	}


	public void StartUpdate(bool countFlag){
		// The early return also skips the countdown below, so countFlag only takes effect when the
		// poll was not already running.
		if(IsInvoking("OnTapObject")){
			return;
		}else{
			InvokeRepeating("OnTapObject", 0, frameLate);
		}
		if(countFlag && active < 1){
			if(active < 0){
				Debug.Log("UNDER ZERO UNDER ZERO");
			}
			CountStart();
		}
	}

	public void StopUpdate(){
		// Cancelling OnOutbreak as well means a pending wave never fires while the loop is
		// stopped.
		CancelInvoke("OnOutbreak");
		CancelInvoke("OnTapObject");
	}

	public void ShowRaceObj(){
		player.OnHide();
		StopUpdate();
		// The race object appears at once, but the home object stays visible for one more second
		// before HideDelay turns it off.
		Invoke("HideDelay", 1.0f);
		raceObj.SetActive(true);
	}

	private void HideDelay(){
		homeObj.SetActive(false);
	}

	public void HideRaceObj(){
		homeObj.SetActive(true);
		raceObj.SetActive(false);
		player.OnShow();
		StartUpdate(true);
	}


	/// <summary>
	/// Collider names are parsed as integers and used as indices into targetEnemyList, so every
	/// tappable collider must be named by its list index.
	/// </summary>
	private void OnTapObject(){
		if(Input.GetMouseButtonDown(0))
		{
			Debug.Log("Down");
			mousePoint = Input.mousePosition;
			// The press records the screen point, later used as the drag origin, and the name of
			// the collider under it as a candidate for a tap selection.
			Collider2D targetColider = Physics2D.OverlapPoint(mainCamera.ScreenToWorldPoint(mousePoint));
			if(targetColider && mainFlag == false){
				subTargetEnemy = targetColider.name;
			}
		}
		if(Input.GetMouseButtonUp(0)){
			Debug.Log("UP");
			Collider2D targetColider = Physics2D.OverlapPoint(mainCamera.ScreenToWorldPoint(Input.mousePosition));
			// A tap counts only if the release lands on the same collider name as the press. The
			// collider is disabled so it cannot be queued twice, and the return skips the drag
			// check for this tick.
			if(targetColider && mainFlag == false && targetColider.name == subTargetEnemy){
				subFlag = true;
				targetColider.enabled = false;
				subLockOn.Add(int.Parse(targetColider.name));
				player.OnAttackReady(false);
				return;
			}
		}
		if(Input.GetMouseButton(0)){
			// 80 is a screen-pixel distance from the press point. Beyond it, every collider under
			// the pointer joins the main queue, and because each is disabled once added, later
			// ticks of the same drag add only new ones.
			if(Vector2.Distance(mousePoint, Input.mousePosition) > 80f){
				if(!subFlag){
					Collider2D[] targetCollider = Physics2D.OverlapPointAll(mainCamera.ScreenToWorldPoint(Input.mousePosition));
					if(targetCollider.Length > 0){
						mainFlag = true;
						foreach(Collider2D col in targetCollider){
							mainLockOn.Add(int.Parse(col.name));
							col.enabled = false;
						}
						player.OnAttackReady(true);
					}
				}
			}
		}
	}

	private void CountStart(){
		if(IsInvoking("OnOutbreak")){
			return;
		}
		Debug.Log("CountStart");
		Invoke("OnOutbreak", outBreakTime);
	}

	private void OnOutbreak(){
		Debug.Log("OnOutbreak");
		if(enemyAttackFlag){
			// startFlag keeps a second attack from starting while one runs, and an active race
			// object also aborts it. Neither path rearms the timer.
			if(startFlag){
				return;
			}
			if(raceObj.activeSelf){
				return;
			}
			startFlag = true;
			StartCoroutine("OnReadyEnemyAttack");
		}else{
			// Random.Range(2, 6) yields 2 to 5, so a wave has two to five targets, or always five
			// when nonConsumeItem3 is set. The targets are taken from indices 0 up to createCount
			// minus one.
			int createCount = SingletonMonoBehaviourFast<GameManager>.Instance.nonConsumeItem3 ? 5 : Random.Range(2, 6);
			active = createCount;
			SingletonMonoBehaviourFast<GameManager>.Instance.SmokeSE();
			for(int i=0; i<createCount; i++){
				// totalCount % 7 picks the spawn point, so appearVecs needs seven entries. After 9
				// spawns the next target uses slot 2, and a failed entry leaves that slot for the
				// next target. active is set to createCount whether or not each entry succeeds.
				if(targetEnemyList[i].OnActiveEntryMokujin(appearVecs[totalCount % 7])){
					totalCount += 1;
				}
			}

			// Passing 100 spawns switches the next outbreak to the attack branch and skips the ad
			// counter for this wave.
			if(totalCount > 100){
				enemyAttackFlag = true;
				return;
			}
			// adCount is tested before it is incremented, so the ninth wave resets it and may show
			// an ad; from then on, every eighth wave passes the check.
			if(adCount > 7){
				adCount = 0;
				if(SingletonMonoBehaviourFast<GameManager>.Instance.isReadyUnityAdsNonRandom()){
					SingletonMonoBehaviourFast<GameManager>.Instance.uiManager.OnShowAdHanzo();
				}
			}
			adCount += 1;
		}
	}

	IEnumerator OnReadyEnemyAttack(){
		// Polls once a second until the UI reports closed, so the attack intro never appears over
		// an open screen.
		while(SingletonMonoBehaviourFast<GameManager>.Instance.uiManager.OnCheckCloseUI() == false){
			yield return new WaitForSeconds(1f);
		}

		SingletonMonoBehaviourFast<GameManager>.Instance.ChangeBGM(GameManager.PlayAudio.fever, true);
		yield return new WaitForFixedUpdate();
		SingletonMonoBehaviourFast<GameManager>.Instance.uiManager.HideUIButtons(SingletonMonoBehaviourFast<GameManager>.Instance.mySkill != 0);
		SingletonMonoBehaviourFast<GameManager>.Instance.dManager.ShowEACutIn();

	}

	public void StartEnemyAttack(){
		Debug.Log("StartEnemyAttack");
		StartCoroutine("OnWaitStartEnemyAttack");
	}

	IEnumerator OnWaitStartEnemyAttack(){
		int createCount = 6;
		active = 6;
		// Indices 5 through 10 are the six attack enemies. createCount counts successful entries,
		// so the 0.15-second gap is skipped after the sixth.
		for(int i=5; i<11; i++){
			if(targetEnemyList[i].OnActiveEntryEnemy(appearVecs[totalCount % 7])){
				totalCount += 1;
				createCount -= 1;
				if(createCount == 0){
					continue;
				}
				yield return new WaitForSeconds(0.15f);
			}
		}

		intensiveLine.SetActive(true);
		StartCoroutine("OnWaitEndEnemyAttack");
	}

	IEnumerator OnWaitEndEnemyAttack(){
		// The counter is lowered before display, so the digits show 14 down to 0 over fifteen
		// seconds. For 12, the ones sprite gets 2 (12 % 10) and the tens sprite gets 1 (12 / 10).
		while(enemyAttackTime > 0){
			enemyAttackTime -= 1;
			EATime1.spriteName = "game_conbo_" + (enemyAttackTime % 10).ToString();
			EATime10.spriteName = "game_conbo_" + (enemyAttackTime / 10).ToString();
			yield return new WaitForSeconds(1f);
		}
		// Clearing startFlag first makes RebornEnemy skip its spawn, as does any OnCreateEnemy
		// still waiting.
		startFlag = false;
		StopCoroutine("OnCreateEnemy");
		StopUpdate();
		intensiveLine.SetActive(false);
		SingletonMonoBehaviourFast<GameManager>.Instance.dManager.EndEACutIn();
		SingletonMonoBehaviourFast<GameManager>.Instance.ChangeBGM(GameManager.PlayAudio.home, true);

		// Waits for any lock-on or special attack still moving, then removes the remaining attack
		// enemies one by one.
		while(OnMoveCheck()){
			yield return new WaitForSeconds(0.1f);
		}
		for(int i=5; i<11; i++){
			if(targetEnemyList[i].gameObject.activeSelf){
				targetEnemyList[i].OnVanish();
				yield return new WaitForSeconds(0.1f);
			}
		}
		intensiveLine.SetActive(false);
		enemyAttackFlag = false;
		active = 0;
		totalCount = 0;
		enemyAttackTime = 15;
		if(tutorialFlag){
			tutorialFlag = false;
			SingletonMonoBehaviourFast<GameManager>.Instance.stManager.EnemyKnock();
		}else{
			StartUpdate(true);
			SingletonMonoBehaviourFast<GameManager>.Instance.uiManager.ShowUIButtons(SingletonMonoBehaviourFast<GameManager>.Instance.mySkill != 0);
		}
	}

	public void RebornEnemy(int num){
		if(startFlag==false){
			return;
		}
		StartCoroutine("OnCreateEnemy", num);
	}

	/// <summary>
	/// startFlag is checked again after the two-second wait because the attack may have ended
	/// meanwhile.
	/// </summary>
	IEnumerator OnCreateEnemy(int num){
		yield return new WaitForSeconds(2f);
		if(startFlag && targetEnemyList[num].OnActiveEntryEnemy(appearVecs[totalCount % 7])){
			active += 1;
			totalCount += 1;
		}
	}


	public Vector3 getMainTarget(){
		// Returns the first queued main target; the queue must not be empty.
		return targetEnemyList[mainLockOn[0]].transform.position;
	}

	public Vector3 getSubTarget(){
		return targetEnemyList[subLockOn[0]].transform.position;
	}

	public bool getNextEnemy(bool main){
		// Each hit lowers active by one. The first queued target takes damage and is dropped, and
		// true means another target remains in that queue.
		active -= 1;
		if(main){
			SingletonMonoBehaviourFast<GameManager>.Instance.eManager.AttackEffect(targetEnemyList[mainLockOn[0]].OnDamage());
			mainLockOn.RemoveAt(0);
			if(mainLockOn.Count > 0){
				return true;
			}else{
				mainFlag = false;
			}
		}else{
			SingletonMonoBehaviourFast<GameManager>.Instance.eManager.AttackEffect(targetEnemyList[subLockOn[0]].OnDamage());
			subLockOn.RemoveAt(0);
			if(subLockOn.Count > 0){
				return true;
			}else{
				subFlag = false;
			}
		}
		// Once a queue empties and no targets are live, the next wave is scheduled; false tells
		// the caller this queue is finished.
		if(active == 0){
			CountStart();
		}
		return false;
	}



	public bool OnMoveCheck(){
		return (mainFlag || subFlag || spFlag);
	}

	public bool OnSPAttackReady(){
		// Stops the poll and the wave timer until SPAttackDamage restarts them.
		if(active > 0 && (mainFlag == false && subFlag == false)){
			Debug.Log("OnSPAttackReady");
			StopUpdate();
			spFlag = true;
			return true;
		}
		return false;
	}

	public void OnSPAttack(){
		player.OnSPAttackReady();
	}

	public void OnSPAttackEnd(){
		StartCoroutine("SPAttackDamage");
	}

	IEnumerator SPAttackDamage(){
		foreach(Enemy enemy in targetEnemyList){
			if(enemy.gameObject.activeInHierarchy){
				SingletonMonoBehaviourFast<GameManager>.Instance.eManager.DamageEffect(enemy.OnDamage());
				yield return new WaitForSeconds(0.125f);
			}
		}

		yield return new WaitForEndOfFrame();
		// active is zeroed before StartUpdate(true) so that the check there arms a new wave.
		active = 0;
		StartUpdate(true);
		spFlag = false;
	}


	//DressedMode
	public void OnDressedMode(bool equip){
		camAnime.Play("camZoom");
		if(equip){
			player.OnHide();
			mokujins[0].gameObject.SetActive(true);
			SingletonMonoBehaviourFast<GameManager>.Instance.eManager.SmokeEffect(mokujins[0].transform.position);
		}else{
			player.OnDressedMode();
		}
	}

	public void OnDressedModeEnd(bool equip){
		subCamera.orthographicSize = 1;
		subCamera.rect = new Rect(0, 0, 1, 1);
		if(equip){
			player.OnShow();
			mokujins[0].gameObject.SetActive(false);
		}else{
			player.OnMoveComplete();
		}
		StartUpdate(true);
	}


	public void OnMainWeaponChange(){
		SingletonMonoBehaviourFast<GameManager>.Instance.eManager.SmokeEffect(player.transform.position);
		player.OnChangeMain();
	}

	public void OnSubWeaponChange(){
		SingletonMonoBehaviourFast<GameManager>.Instance.eManager.SmokeEffect(player.transform.position);
		player.OnChangeSub();
	}

	public void OnAccessoryChange(){
		SingletonMonoBehaviourFast<GameManager>.Instance.eManager.SmokeEffect(player.transform.position);
		player.OnChangeAccess();
	}

	public void OnHengeChange(){
		SingletonMonoBehaviourFast<GameManager>.Instance.eManager.SmokeEffect(player.transform.position);
		player.OnHenge();
	}

	public void OnSkillChange(){
		scroll_L.sprite = LeftSP[SingletonMonoBehaviourFast<GameManager>.Instance.mySkill];
	}

	public void OnMokujinTypeChange(bool smoke){
		if(smoke){
			SingletonMonoBehaviourFast<GameManager>.Instance.eManager.SmokeEffect(mokujins[0].transform.position);
		}
		Sprite[] types = null;
		// myMokujin values 0 to 4 pick type1 to type5. Any other value leaves types null, and that
		// null is still passed to every Mokujin.
		switch(SingletonMonoBehaviourFast<GameManager>.Instance.myMokujin){
		case 0:
			types = type1;
			break;
		case 1:
			types = type2;
			break;
		case 2:
			types = type3;
			break;
		case 3:
			types = type4;
			break;
		case 4:
			types = type5;
			break;
		default:
			break;
		}
		foreach(Mokujin mokujin in mokujins){
			mokujin.setMokujinType(types);
		}
		types = null;
	}
}
