/*
 * Runs one racer along x for a race. SetInitRaceInfo records the start position and absolute
 * finish x. SetParam resets the position and rolls the run time and bomb ability. OnStart then
 * begins a linear DOTween move after a short random delay. Any trigger contact pauses the move: a
 * bomb plays a beaten clip, and any other collider starts a slash loop against its RaceMokujin;
 * both resume the same tween afterwards. Reaching the finish reports the lane through onFinish and
 * carries the racer 10 units further.
 */
using DG.Tweening;
using UnityEngine;

public class Horse : MonoBehaviour {
    public delegate void OnFinish (int n);

    [SerializeField] public int chara;
    [SerializeField] public int lane;

    [SerializeField] private Transform myTrans;

    [SerializeField] private Vector3 defPosi;
    [SerializeField] private float finishPosiX;
    [SerializeField] private float time;

    public OnFinish onFinish;

    [SerializeField] private RaceMokujin target;

    [SerializeField] private bool animeFlag;
    [SerializeField] private bool tweenFlag;
    [SerializeField] private bool bomerFlag;
    [SerializeField] private bool bombFlag;

    [SerializeField] private Animation myAnime;
    [SerializeField] private Animation bomAnime;

    [SerializeField] private int myAT;
    [SerializeField] private int speed;
    [SerializeField] private float myST;

    [SerializeField] private float[] mySP;

    /// <summary>
    /// finishX is a distance from the start, so a racer at x -5 with finishX 20 finishes at x 15.
    /// The callback is stored only while onFinish is still null, so the first one passed is kept.
    /// </summary>
    public void SetInitRaceInfo(float finishX, OnFinish finish) {
        defPosi = myTrans.position;
        finishPosiX = finishX + myTrans.position.x;

        if (onFinish == null) {
            onFinish = finish;
        }
    }

    /// <summary>
    /// Reads defPosi, which SetInitRaceInfo fills. speed is a random index into mySP and time is
    /// the tween duration; with mySP {0, 0.5, 1} and index 2 the run lasts 11 seconds.
    /// </summary>
    public void SetParam() {
        myTrans.position = defPosi;
        speed = Random.Range(0, mySP.Length);
        time = 10.0f + mySP[speed];

        if (bomerFlag) {
            // The integer range yields 0 to 4, so three of five rolls (60%) allow a bomb throw.
            bombFlag = Random.Range(0, 5) < 3;
        }
    }

    public void OnStart() {
        // The random 0.25 to 0.5 second delay staggers the racers' starts.
        Invoke("OnDushStart", Random.Range(0.25f, 0.5f));
    }

    public void OnDushStart()
    {
        // Keeps a repeated call from stacking a second tween on the same transform.
        if (tweenFlag) {
            return;
        }

        tweenFlag = true;
        myAnime.Play("ninja_run");
        myTrans.DOMoveX(finishPosiX, time).SetEase(Ease.Linear).OnComplete(() => OnRaceEnd());
    }

    /// <summary>
    /// DOPause and DOPlay act on the tweens of this transform, so the race tween keeps its
    /// remaining time instead of restarting.
    /// </summary>
    public void OnDushPause() {
        tweenFlag = false;
        myTrans.DOPause();
        myAnime.Play("ninja_wait");
    }

    public void OnDushResume() {
        tweenFlag = true;
        myTrans.DOPlay();
        myAnime.Play("ninja_run");
    }

    public void OnRaceEnd() {
        Debug.Log(string.Format("End Number : {0} _ Speed : {1}", chara, speed));
        tweenFlag = false;
        // Reports the lane index, not chara.
        onFinish(lane);
        // Relative move: 10 units past the current x over 3 seconds.
        myTrans.DOMoveX(10.0f, 3.0f).SetEase(Ease.Linear).SetRelative();
    }

    public float getRemainingDistance() {
        return finishPosiX - myTrans.position.x;
    }

    /// <summary>
    /// Every trigger pauses the run first; both coroutines end in OnDushResume.
    /// </summary>
    private void OnTriggerEnter(Collider other) {
        OnDushPause();

        if (other.tag.Equals("Bomb")) {
            other.gameObject.SetActive(false);
            GameManager.Instance.eManager.SmokeEffectBlack(myTrans.position);
            StartCoroutine("Bomb");
        } else {
            target = other.GetComponent<RaceMokujin>();
            StartCoroutine("Battle");
        }
    }

    public void throwBomb() {
        if (bombFlag) {
            StartCoroutine("throwBombAnime");
        }
    }

    private System.Collections.IEnumerator throwBombAnime() {
        yield return new WaitForEndOfFrame();
        myAnime.Play("enemy_throw");

        while (myAnime.isPlaying) {
            yield return new WaitForEndOfFrame();
        }

        bomAnime.gameObject.SetActive(true);
        // The integer range 1 to 3 picks clip bomb1, bomb2 or bomb3.
        bomAnime.Play("bomb" + Random.Range(1, 4));
        yield return new WaitForEndOfFrame();
        myAnime.Play("ninja_wait");
    }

    private System.Collections.IEnumerator Bomb() {
        yield return new WaitForEndOfFrame();
        myAnime.Play("ninja_beaten");

        while (myAnime.isPlaying) {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.5f);
        myAnime.Play("ninja_wait");
        yield return new WaitForEndOfFrame();

        OnDushResume();
    }

    /// <summary>
    /// Slashes until OnDamage returns false, meaning the dummy's hp fell to zero or below. Each
    /// round waits 0.4 seconds into the swing before dealing myAT, then waits for the clip to end
    /// and 0.5 seconds more.
    /// </summary>
    private System.Collections.IEnumerator Battle() {
        yield return new WaitForEndOfFrame();

        target.OnEntry();

        yield return new WaitForSeconds(1.0f);

        bool knockDown = true;

        while (knockDown) {
            myAnime.Play("ninja_slash01");
            yield return new WaitForSeconds(0.4f);

            knockDown = target.OnDamage(myAT);

            while (myAnime.isPlaying) {
                yield return new WaitForEndOfFrame();
            }

            myAnime.Play("ninja_wait");
            yield return new WaitForSeconds(0.5f);
        }

        OnDushResume();
    }
}
