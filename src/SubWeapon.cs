/*
 * Throws the sub-weapon from its current spot to a target, then hides it and returns it to its
 * local origin for the next throw.
 */
using DG.Tweening;
using UnityEngine;

public class SubWeapon : MonoBehaviour {
    [SerializeField] private SpriteRenderer weapon1;
    [SerializeField] private SpriteRenderer weapon2;
    [SerializeField] private Transform myTrans;
    [SerializeField] private float speed;
    [SerializeField] private Vector3 fixPosi;

    private void Start() {
        OnChangeSubWeapon();
    }

    public void OnChangeSubWeapon() {
    }

    public void OnThrowAttack(Vector3 target) {
        Vector2 current = myTrans.position;
        // The duration scales with distance, and z is ignored. With speed 2, maxDistance 10 and
        // distance 5, the throw takes 1 second.
        float distance = Vector2.Distance(current, target) / GameManager.Instance.maxDistance;

        gameObject.SetActive(true);

        myTrans.DOMove(target + fixPosi, speed * distance).SetEase(Ease.Linear).OnComplete(()=> OnMoveComplete());
    }

    private void OnMoveComplete() {
        gameObject.SetActive(false);
        myTrans.localPosition = Vector3.zero;
    }
}
