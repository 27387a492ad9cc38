/*
 * A dummy that waits hidden until OnEntry shows it, loses hp on each OnDamage, and tells the
 * caller whether it still stands. The damage clip returns to the wait clip, while the goaway clip
 * ends by deactivating the whole object.
 */
using System.Collections;
using UnityEngine;

public class RaceMokujin : MonoBehaviour {

    [SerializeField] private SpriteRenderer[] mySPR;
    [SerializeField] private GameObject myObj;
    [SerializeField] private Animation myAnime;

    [SerializeField] private AnimationClip damageClip;
    [SerializeField] private AnimationClip goawayClip;

    [SerializeField] private int hp;

    /// <summary>
    /// Re-enabling resets hp to 2 and hides the visible part.
    /// </summary>
    private void OnEnable() {
        setting(1);
    }

    /// <summary>
    /// hp is num plus one, so setting(1) gives 2.
    /// </summary>
    public void setting( int num ) {
        hp = num + 1;
        myObj.SetActive(false);
    }

    /// <summary>
    /// sps needs at least as many entries as mySPR.
    /// </summary>
    public void setMokujinType( Sprite[] sps ) {
        for (int i = 0; i < mySPR.Length; i ++) {
            mySPR[i].sprite = sps[i];
        }
    }

    public void OnEntry() {
        myObj.SetActive(true);
        myAnime.Play("mokujin_entry");
    }

    /// <summary>
    /// Returns true while hp stays above zero; for example, hp 2 and damage 1 leaves 1, so the
    /// horse keeps slashing.
    /// </summary>
    public bool OnDamage(int damage) {
        hp -= damage;
        GameManager.Instance.ImpactSE();
        GameManager.Instance.eManager.AttackEffect(myObj.transform.position);

        if (hp <= 0) {
            StartCoroutine("OnGoawayAnime");
            return false;
        } else {
            StartCoroutine("OnDamageAnime");
            return true;
        }
    }

    private IEnumerator OnDamageAnime() {
        myAnime.Play("mokujin_damage");

        while (myAnime.isPlaying) {
            yield return new WaitForEndOfFrame();
        }

        myAnime.Play("mokujin_wait");
    }

    private IEnumerator OnGoawayAnime() {
        myAnime.Play("mokujin_goaway");

        while (myAnime.isPlaying) {
            yield return new WaitForEndOfFrame();
        }

        gameObject.SetActive(false);
    }
}
