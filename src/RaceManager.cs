/*
 * Runs one race: it builds the track from repeated course pieces, brings the horses in one by one,
 * plays a countdown, then starts the horses and tracks standings until all have finished. Horses
 * report each finish through the setRank callback handed to them in Start. That callback records
 * the finishing order and, when the player's lane arrives, switches to the goal sequence. While
 * racing, a repeating checkRank updates the rank icons and turns cheer-button taps into effects.
 * The expected order is OnSetting, then OnStartAnimation from the start button, then ShowResult
 * from the goal button.
 */
using UnityEngine;
using System.Collections;

using System.Linq;
using System.Collections.Generic;

public class RaceManager : MonoBehaviour {

	[SerializeField]
	private Confettis particle;
	[SerializeField]
	private Animation uiAnime;
	[SerializeField]
	private GameObject black;
	[SerializeField]
	private GameObject startBtn;
	[SerializeField]
	private GameObject goalBtn;
	[SerializeField]
	private GameObject yellBtn;
	[SerializeField]
	private UISprite[] icons;

	[SerializeField]
	private UIGrid courseGrid;

	[SerializeField]
	private CourseParts[] courses;

	[SerializeField]
	private int count;
	[SerializeField]
	private Transform myTrans;
	[SerializeField]
	private Transform gridTrans;
	[SerializeField]
	private Transform camera;
	[SerializeField]
	private Transform start;
	[SerializeField]
	private Transform finish;


	[SerializeField]
	private Horse[] horse;
	[SerializeField]
	private List<Horse> horseList;
	[SerializeField]
	private GameObject courseParts;
	[SerializeField]
	private int[] correspNum;

	[SerializeField]
	private int myRank;
	[SerializeField]
	private int LaneNum;
	[SerializeField]
	private int goalCount;
	[SerializeField]
	private int tapCount;
	[SerializeField]
	private int[] ranks;

	// Use this for initialization
	void Start () {
		// Three of the count slots are not generated pieces, so with count 10 seven pieces are
		// built. The finish is then moved to sibling index count so it sits after them before the
		// grid lays them out.
		courses = new CourseParts[count - 3];
		for( int i = 0; i < count - 3; i++ ){
			Transform course = Instantiate( courseParts ).transform;
			courses[i] = course.GetComponent<CourseParts>();
			course.parent = gridTrans;
			course.name = "course" + i;
			course.setScaleXYZ( 1f );
		}
		finish.SetSiblingIndex( count );
		courseGrid.Reposition();
		foreach( Horse h in horse ){
			h.SetInitRaceInfo( finish.position.x, setRank );
		}
	}

	public void OnSetting( int num ){
		camera.position = Vector3.zero;

		LaneNum = num;
		goalCount = 0;
		foreach( Horse h in horse ){
			h.SetParam();
		}

		// Places four markers, numbered 0 to 3, each on a random piece. The int Random.Range
		// excludes its upper bound, so indices run from 1 to courses.Length - 1 and piece 0 is
		// never picked. The same piece can be picked more than once.
		for( int i = 0; i < 4; i++ ){
			for( int j = 1; j > 0; j-- ){
				int n = UnityEngine.Random.Range( 1, courses.Length );
				courses[n].OnSettingMokujin( i );
			}
		}

		StartCoroutine( "OnAppear" );
	}


	private IEnumerator OnAppear(){
		yield return new WaitForSeconds( 1.2f );
		foreach( Horse h in horse ){
			SingletonMonoBehaviourFast<GameManager>.Instance.eManager.SmokeEffect( h.transform.position );
			yield return new WaitForSeconds( 0.2f );
			h.gameObject.SetActive( true );
			yield return new WaitForSeconds( 0.5f );
		}

		// LaneNum indexes the horse array directly, so the camera follows the player's horse from
		// here until setRank detaches it.
		camera.parent = horse[LaneNum].transform;
		yield return new WaitForEndOfFrame();
		startBtn.SetActive( true );
	}



	public void OnStartAnimation(){
		startBtn.SetActive( false );
		StartCoroutine( "StartAnimation" );
	}

	private IEnumerator StartAnimation(){
		int count = 0;
		uiAnime.Play( "countDown" );
		yield return new WaitForEndOfFrame();
		while( uiAnime.isPlaying ){
			// This local count shadows the field. The check matches on the 21st frame of the
			// countdown, so horse[1] throws once, partway through.
			if( count++ == 20 ){
				Debug.Log( "Count1" );
				horse[1].throwBomb();
			}
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForEndOfFrame();
		OnRaceStart();
		yield break;
	}

	public void OnRaceStart(){
		Debug.Log( "OnRaceStart");
		foreach( Horse h in horse ){
			h.OnStart();
		}

		// The first standings update comes after 1 s, then one every 1.5 s, until setRank cancels
		// it at the player's finish.
		InvokeRepeating( "checkRank", 1f, 1.5f );

		yellBtn.SetActive( true );
		SingletonMonoBehaviourFast<GameManager>.Instance.PlayBGM();
	}

	private void checkRank(){

		// Sorting by ascending remaining distance puts the leader first, so icons[0] shows the
		// leader. icons needs at least as many entries as horseList.
		var dis = from h in horseList orderby h.getRemainingDistance() select h;

		int i = 0;
		foreach( Horse h in dis ) {
			icons[i++].spriteName = "icon" + h.chara;
		}

		// Three or more taps within one 1.5 s interval trigger the cheer and the speed lines. Every
		// interval clears the count when it fires, so taps don't build up across intervals.
		if( tapCount >= 3 ){
			SingletonMonoBehaviourFast<GameManager>.Instance.CheerSE();
			SingletonMonoBehaviourFast<GameManager>.Instance.objManager.intensiveLine.SetActive( true );
		}else{
			SingletonMonoBehaviourFast<GameManager>.Instance.objManager.intensiveLine.SetActive( false );
		}
		tapCount = 0;
	}

	public void tapYaleButton(){
		tapCount++;
	}


	public void OnGoalAnimation(){
		yellBtn.SetActive( false );
		SingletonMonoBehaviourFast<GameManager>.Instance.objManager.intensiveLine.SetActive( false );
		StartCoroutine( "GoalAnimation" );
	}

	private IEnumerator GoalAnimation(){
		particle.EmitConfettis();
		uiAnime.Play( "goal" );
		yield return new WaitForEndOfFrame();
		while( uiAnime.isPlaying ){
			yield return new WaitForEndOfFrame();
		}
		black.SetActive( true );
		// Waits until four horses have reported through setRank, so the goal button appears only
		// after the whole field is in.
		while( goalCount != 4 ){
			yield return new WaitForEndOfFrame();
		}
		goalBtn.SetActive( true );
		yield break;
	}

	public void setRank( int lane ){
		// ranks holds lanes in finishing order. goalCount is incremented before myRank is taken,
		// so ranks are 1-based: if the player is the third to finish, goalCount becomes 3 and
		// myRank is 3.
		ranks[goalCount] = lane;
		goalCount++;
		if ( LaneNum == lane ){
			myRank = goalCount;
			camera.parent = myTrans;
			OnGoalAnimation();
			CancelInvoke( "checkRank" );
		}
	}

	public void ShowResult(){
		foreach( Horse h in horse ){
			h.gameObject.SetActive( false );
		}
		black.SetActive( false );
		goalBtn.SetActive( false );
		SingletonMonoBehaviourFast<GameManager>.Instance.uiManager.ShowResult( myRank, ranks );
	}
}
