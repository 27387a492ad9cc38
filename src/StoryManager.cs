/*
 * Drives the story screens: a character detail scroll, the prologue and ending text animations,
 * and talk scenes made of alternating left and right speech lines. A talk scene starts with
 * startStory, shows a title, and advances one line per NextTalk. When the lines run out, it
 * reports the end to the GameManager according to the story number. animeFlag is the shared lock:
 * coroutines set it while something animates, and NextTalk and the detail panel ignore input until
 * it is cleared. Gimmicks are talk indices at which stories 0 and 8 trigger events, some of which
 * pause the scene until a public callback such as MokujinKnock or GetHanzo resumes it.
 */
using UnityEngine;
using System.Collections;

public class StoryManager : MonoBehaviour {
	[SerializeField]
	private GameObject background;
	[SerializeField]
	private GameObject black;


	[SerializeField]
	private bool animeFlag;
	[SerializeField]
	private Animation scrollAnime;
	[SerializeField]
	private GameObject scroller;
	[SerializeField]
	private int select;

	[SerializeField]
	private UISprite charaL;
	[SerializeField]
	private UISprite charaL2;
	[SerializeField]
	private UISprite charaR;
	[SerializeField]
	private GameObject balloonL;
	[SerializeField]
	private GameObject balloonR;
	[SerializeField]
	private Transform smokeL;
	[SerializeField]
	private Transform smokeR;
	[SerializeField]
	private UILabel textL;
	[SerializeField]
	private UILabel textR;


	[SerializeField]
	private UILabel detail;
	[SerializeField]
	private UILabel detailName;
	[SerializeField]
	[Multiline]
	private string[] detailText;
	[Multiline][SerializeField]
	private string[] nameText;
	[SerializeField]
	[Multiline]
	private string[] charaSPName;

	[SerializeField]
	private Animation storyAnime;
	[SerializeField]
	private UILabel storyLabel;

	[Multiline][SerializeField]
	private string prologue;

	[Multiline][SerializeField]
	private string ending;

	[SerializeField]
	private GameObject storyTitle;
	[SerializeField]
	private UILabel storyNumLabel;
	[SerializeField]
	private string[] storyNumText;


	[SerializeField]
	private int sNumber;
	[SerializeField]
	private int sMax;
	[SerializeField]
	private int selectNum;
	[SerializeField]
	private int nowGimmick;
	[SerializeField]
	private int debugNum;
	private delegate void OnGimmick();

	[SerializeField]
	private bool gimmickFlag;
	[SerializeField]
	private bool skipPrologue;
	[SerializeField]
	private bool skipEnding;
	[SerializeField]
	private bool choicesFlag;


	[SerializeField]
	private StoryData tempSt;
	[SerializeField]
	private StoryData[] storys;
	[SerializeField]
	private int[] gimmickNums;


	[SerializeField]
	private GameObject finger;
	[SerializeField]
	private GameObject nextBtn;
	[SerializeField]
	private GameObject choices;

	private OnGimmick onGimmick;


	public void DetailUIOpen( string num ){
		// The number arrives from the UI as a string. A true entry in bookLocks means the detail
		// is locked, and nothing opens.
		if( SingletonMonoBehaviourFast<GameManager>.Instance.bookLocks[int.Parse( num )] ){
			return;
		}
		if( animeFlag ){
			return;
		}
		select = int.Parse( num );

		gameObject.SetActive( true );
		charaR.gameObject.SetActive( false );
		background.SetActive( true );
		StartCoroutine( "ShowDetail" );
	}

	public void DetailUIClose(){
		if( animeFlag ){
			return;
		}
		scroller.SetActive( false );
		gameObject.SetActive( false );
	}

	private IEnumerator ShowDetail(){
		animeFlag = true;
		yield return new WaitForEndOfFrame();
		charaL.gameObject.SetActive( true );
		// charaSPName, nameText and detailText are parallel arrays indexed by the same selection.
		charaL.spriteName = charaSPName[select];
		charaL.MakePixelPerfect();
		detailName.text = nameText[select];
		detail.text = detailText[select];

		scrollAnime.Play( "showScroller2" );
		while( scrollAnime.isPlaying ){
			yield return new WaitForEndOfFrame();
		}
		animeFlag = false;
		yield break;
	}


	public void OnPrologue(){
		// Skipping jumps straight to talk scene 0, the same place the prologue animation leads to
		// when it ends.
		if( skipPrologue ){
			startStory( 0 );
			background.SetActive( false );
			return;
		}
		charaL.gameObject.SetActive( false );
		charaR.gameObject.SetActive( false );
		storyLabel.fontSize = 48;
		storyLabel.text = prologue;
		StartCoroutine( "AnimationEnd", "story0" );
	}

	public void OnEnding(){
		storyLabel.fontSize = 44;
		storyLabel.text = ending;
		StartCoroutine( "AnimationEnd", "story7" );
	}

	private IEnumerator AnimationEnd( string anime ){
		animeFlag = true;
		yield return new WaitForEndOfFrame();
		storyAnime.Play( anime );
		while( storyAnime.isPlaying ){
			yield return new WaitForEndOfFrame();
		}
		animeFlag = false;
		// Only "story0" leads into the first talk scene. Any other animation name is treated as
		// the ending and closes the screen before the end dialog.
		if( anime == "story0" ){
			Debug.Log( "END : PROLOGUE" );
			startStory( 0 );
			background.SetActive( false );
		}else{
			Debug.Log( "END : ENDING" );
			gameObject.SetActive( false );
			SingletonMonoBehaviourFast<GameManager>.Instance.dManager.OnEndDialog();
		}
		yield break;
	}


	public void startStory( int num ){
		Debug.Log( "Story Start : " + num );
		GoogleAnalytics.Client.SendScreenHit("Story Screen");

		gameObject.SetActive( true );
		background.SetActive( true );
		black.SetActive( true );
		selectNum = num;
		tempSt = storys[num];
		// gimmickNums lists talk indices in the order they must occur. speakerL sets the line
		// count, so talk needs at least as many entries.
		gimmickFlag = tempSt.gimmickNums.Length > 0 ? true : false;
		gimmickNums = tempSt.gimmickNums;
		nowGimmick = 0;
		sNumber = 0;
		sMax = tempSt.speakerL.Length;

		// Both characters start hidden, and the first line for each side brings that character in
		// with smoke.
		charaL.spriteName = "talk_1";
		charaR.spriteName = "talk_2";
		charaL.MakePixelPerfect();
		charaR.MakePixelPerfect();

		charaL.gameObject.SetActive( false );
		charaR.gameObject.SetActive( false );
		showStoryTitle();
	}

	private void showStoryTitle(){
		storyTitle.SetActive( true );
		storyNumLabel.text = storyNumText[selectNum];
	}

	public void hideStoryTitle(){
		black.SetActive( false );
		storyTitle.SetActive( false );
		nextBtn.SetActive( true );
		NextTalk();
	}


	public void NextTalk( ){
		if( animeFlag ){
			return;
		}
		// Story 0 ends the tutorial, story 9 plays the ending animation, and story 8 passes on the
		// choice made in its last gimmick. Every other story simply ends.
		if( sNumber >= sMax ){
			if( selectNum == 0 ){
				Debug.Log( "Tutorial Talk End" );

				SingletonMonoBehaviourFast<GameManager>.Instance.TutorialEnd();
				balloonL.SetActive( false );
				balloonR.SetActive( false );
				nextBtn.SetActive( false );
				gameObject.SetActive( false );
			}else if( selectNum == 9) {
				Debug.Log( "Ending Talk End" );
				balloonL.SetActive( false );
				balloonR.SetActive( false );
				charaL.gameObject.SetActive( false );
				charaR.gameObject.SetActive( false );
				nextBtn.SetActive( false );
				OnEnding();
			}else {
				if( selectNum == 8 ){
					SingletonMonoBehaviourFast<GameManager>.Instance.NextStoryEnd( choicesFlag );
					SingletonMonoBehaviourFast<GameManager>.Instance.ChangeAddMoney();
				}else{
					SingletonMonoBehaviourFast<GameManager>.Instance.NextStoryEnd();
				}
				balloonL.SetActive( false );
				balloonR.SetActive( false );
				nextBtn.SetActive( false );
				gameObject.SetActive( false );
			}
		}else{
			// A true speakerL entry means the left character speaks. If that character is not on
			// screen yet, the coroutine shows it and its balloon after the smoke, but the text is
			// set right away.
			if( tempSt.speakerL[sNumber] ){
				balloonR.SetActive( false );
				if( !charaL.gameObject.activeSelf ){
					StartCoroutine( "showCharaL" );
				}else{
					balloonL.SetActive( true );
				}
				textL.text = tempSt.talk[sNumber];
			}else{
				balloonL.SetActive( false );
				if( !charaR.gameObject.activeSelf ){
					StartCoroutine( "showCharaR" );
				}else{
					balloonR.SetActive( true );
				}
				textR.text = tempSt.talk[sNumber];
			}

			// When the current index equals hideNumL, the left character leaves after 1 s, and
			// hideCharaL then advances to the next line by itself.
			if( tempSt.hideNumL == sNumber ){
				StartCoroutine( "hideCharaL" );
			}

			// Checked against the index of the line just shown, before that index is incremented.
			if( gimmickFlag ){
				gimmick();
			}

			sNumber++;
		}
	}


	private IEnumerator showCharaL(){
		animeFlag = true;
		SingletonMonoBehaviourFast<GameManager>.Instance.dManager.ShowSmoke( smokeL.position, 3 );
		yield return new WaitForSeconds( 0.5f );
		charaL.gameObject.SetActive( true );
		yield return new WaitForSeconds( 0.1f );
		balloonL.SetActive( true );
		animeFlag = false;
		yield break;
	}

	private IEnumerator showCharaR(){
		animeFlag = true;
		SingletonMonoBehaviourFast<GameManager>.Instance.dManager.ShowSmoke( smokeR.position, 3 );
		yield return new WaitForSeconds( 0.5f );
		charaR.gameObject.SetActive( true );
		yield return new WaitForSeconds( 0.1f );
		balloonR.SetActive( true );
		animeFlag = false;
		yield break;
	}

	private IEnumerator hideCharaL(){
		animeFlag = true;
		yield return new WaitForSeconds( 1.0f );
		balloonL.SetActive( false );
		SingletonMonoBehaviourFast<GameManager>.Instance.dManager.ShowSmoke( smokeL.position, 3 );
		charaL.gameObject.SetActive( false );
		yield return new WaitForSeconds( 0.5f );
		animeFlag = false;
		NextTalk();
		yield break;
	}


	public void gimmick(){
		// Once every gimmick has been used, there is nothing more to trigger.
		if( gimmickNums.Length <= nowGimmick ){
			return;
		}
		if( gimmickNums[nowGimmick] == sNumber  ){
			Debug.Log( "Gimmick ON" );
			// Locks NextTalk until the gimmick's coroutine or its resuming callback clears
			// animeFlag.
			animeFlag = true;
			if( selectNum == 0 ){
				// In story 0, gimmicks 0 and 1 call ShowDebt and MokjinTutorialStart after 1 s.
				// Gimmicks 2 and 3 hide the next button and wait for MokujinKnock or EnemyKnock.
				switch( nowGimmick ){
					case 0:
						onGimmick = SingletonMonoBehaviourFast<GameManager>.Instance.ShowDebt;
						StartCoroutine( "delayGimmick", 1.0f );
					break;
					case 1:
						onGimmick = SingletonMonoBehaviourFast<GameManager>.Instance.objManager.MokjinTutorialStart;
						StartCoroutine( "delayGimmick", 1.0f );
					break;
					case 2:
						nextBtn.SetActive( false );
						StartCoroutine( "ShowFinger" );
					break;
					case 3:
						nextBtn.SetActive( false );
						StartCoroutine( "ShowEnemyAttack" );
					break;
				}
			}else if( selectNum == 8 ) {
				// In story 8, the order is Attack, then Escape, then the choice panel, which waits
				// for GetHanzo or SellHanzo.
				switch ( nowGimmick ){
					case 0:
						nextBtn.SetActive( false );
						StartCoroutine( "Attack" );
						break;
					case 1:
						StartCoroutine( "Escape" );
						break;
					case 2:
						balloonL.SetActive( false );
						choices.SetActive( true );
						break;
				}
			}
			// Advances even when the story number has no matching case.
			nowGimmick++;
		}
	}

	private IEnumerator Attack(){
		yield return new WaitForSeconds( 0.5f );
		balloonR.SetActive( false );
		SingletonMonoBehaviourFast<GameManager>.Instance.dManager.ShowSmoke( smokeR.position, 3 );
		charaR.gameObject.SetActive( false );
		yield return new WaitForSeconds( 0.5f );
		charaL2.gameObject.SetActive( true );
		storyAnime.Play( "attack" );
		yield return new WaitForEndOfFrame();
		while( storyAnime.isPlaying ){
			yield return new WaitForEndOfFrame();
		}
		// Undoes the red tint set by HanzoDamage, then advances the talk without waiting for
		// input.
		charaL.color = Color.white;
		animeFlag = false;
		NextTalk();
		yield break;
	}

	private IEnumerator Escape(){
		yield return new WaitForSeconds( 1.0f );
		charaL2.gameObject.SetActive( false );
		SingletonMonoBehaviourFast<GameManager>.Instance.dManager.ShowSmoke( smokeR.position, 3 );
		yield return new WaitForEndOfFrame();
		charaR.gameObject.SetActive( true );
		animeFlag = false;
		NextTalk();
		// The next button, hidden by Attack, returns only 1 s after the line advances.
		yield return new WaitForSeconds( 1.0f );
		nextBtn.SetActive( true );
		yield break;
	}

	private IEnumerator ShowFinger(){
		yield return new WaitForSeconds( 1.0f );
		charaL.gameObject.SetActive( false );
		charaR.gameObject.SetActive( false );
		yield return new WaitForSeconds( 0.5f );
		finger.SetActive( true );
		yield break;
	}

	private IEnumerator ShowEnemyAttack(){
		yield return new WaitForSeconds( 1.0f );
		charaL.gameObject.SetActive( false );
		charaR.gameObject.SetActive( false );
		yield return new WaitForSeconds( 0.5f );
		SingletonMonoBehaviourFast<GameManager>.Instance.objManager.EATutorialStart();
		yield break;
	}


	/// <summary>
	/// Resumes story 0 after gimmick 2 by clearing the lock and showing the next line.
	/// </summary>
	public void MokujinKnock(){
		animeFlag = false;
		finger.SetActive( false );
		NextTalk();
		nextBtn.SetActive( true );
	}

	public void EnemyKnock(){
		animeFlag = false;
		NextTalk();
		nextBtn.SetActive( true );
		SingletonMonoBehaviourFast<GameManager>.Instance.ChangeBGM( GameManager.PlayAudio.op, true );
	}

	public void GetHanzo(){
		animeFlag = false;
		// Stored here and read by NextTalk when story 8 ends.
		choicesFlag = true;
		NextTalk();
		nextBtn.SetActive( true );
		choices.SetActive( false );
	}

	public void SellHanzo(){
		animeFlag = false;
		choicesFlag = false;
		NextTalk();
		nextBtn.SetActive( true );
		choices.SetActive( false );
	}


	/// <summary>
	/// Runs the delegate set by gimmick after the delay, then clears both the delegate and the
	/// lock. onGimmick must be set before this starts.
	/// </summary>
	private IEnumerator delayGimmick( float delay ){
		yield return new WaitForSeconds( delay );
		onGimmick();
		onGimmick = null;
		animeFlag = false;
		yield break;
	}

	public void HanzoDamage(){
		charaL.color = Color.red;
	}
}
