/*
 * Drives the hero through a wandering loop: it picks a random point inside GameManager bounds,
 * tweens there in 3 seconds under the id "randommove", waits 1.25 seconds through Invoke and
 * repeats. Attack entry points break the loop, killing the tween or cancelling the pending Invoke
 * depending on tweenFlag. They then chain clips through the OnAnimation coroutine, whose switch on
 * the finished clip name picks the next step. Normal attacks keep asking objManager for another
 * enemy and resume wandering when none is left. animeFlag blocks overlapping attacks and spFlag
 * marks a special move. The remaining methods apply equipment and transformation sprites chosen by
 * GameManager indices.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class Player : MonoBehaviour {
    /// <summary>
    /// True from the start of a wandering tween until its completion. The interrupting methods use
    /// it to choose between killing the tween and cancelling the delayed OnRandomMove.
    /// </summary>
    [SerializeField] private bool tweenFlag;
    /// <summary>
    /// Set while an attack chain runs; OnAttackReady, OnSPAttackReady and OnDressedMode return
    /// early while it is true.
    /// </summary>
    [SerializeField] private bool animeFlag;
    /// <summary>
    /// Marks a special move. It changes where OnAppear places the hero and which clips OnAttack
    /// plays, and OnShow reads it to restart the move.
    /// </summary>
    [SerializeField] private bool spFlag;
    [SerializeField] private string moveStyle;

    [SerializeField] private Animation myAnime;
    [SerializeField] private Transform myTrans;
    [SerializeField] private float directionX;
    [SerializeField] private Vector3 targetPosition;
    /// <summary>
    /// Offsets added to the target position so the hero appears beside it: diffL when the hero
    /// stands at or left of the target, diffR otherwise.
    /// </summary>
    [SerializeField] private Vector3 diffL;
    [SerializeField] private Vector3 diffR;
    [SerializeField] private SubWeapon subWeapon;
    [SerializeField] private MyMain mymain;
    [SerializeField] private MySub mysub;
    [SerializeField] private MyAccessory myaccess;
    [SerializeField] private MyHenge myhenge;

    [SerializeField] private GameObject eyeObj;
    [SerializeField] private GameObject body_accessoryObj;
    [SerializeField] private GameObject head_f_accessoryObj;
    [SerializeField] private GameObject head_s_accessoryObj;
    [SerializeField] private SpriteRenderer katana_arm;
    [SerializeField] private SpriteRenderer katana;
    [SerializeField] private SpriteRenderer knife1;
    [SerializeField] private SpriteRenderer knife2;

    [SerializeField] private SpriteRenderer head;
    [SerializeField] private SpriteRenderer tail;
    [SerializeField] private SpriteRenderer muffler;
    [SerializeField] private SpriteRenderer body_accessorySP;
    [SerializeField] private SpriteRenderer body;
    [SerializeField] private SpriteRenderer hip;
    [SerializeField] private SpriteRenderer armL;
    [SerializeField] private SpriteRenderer armR;
    [SerializeField] private SpriteRenderer fArmL;
    [SerializeField] private SpriteRenderer fArmR;
    [SerializeField] private SpriteRenderer kneeL;
    [SerializeField] private SpriteRenderer kneeR;
    [SerializeField] private SpriteRenderer thighL;
    [SerializeField] private SpriteRenderer thighR;

    /// <summary>
    /// Indexed by transformation: henge_heads runs frog 0 to raccoon 5, and henge_tails runs fox 0
    /// to raccoon 4 because frog has no tail.
    /// </summary>
    [SerializeField] private Sprite[] henge_heads;
    [SerializeField] private Sprite[] henge_tails;
    [SerializeField] private Sprite[] mains;
    [SerializeField] private Sprite[] subs;
    /// <summary>
    /// In each accessory set, indices 0 to 9 are body parts and 10 is the head. Index 11 is the
    /// muffler in sets 0 and 5 and the body accessory sprite in sets 2 and 4.
    /// </summary>
    [SerializeField] private Sprite[] accessory0;
    [SerializeField] private Sprite[] accessory1;
    [SerializeField] private Sprite[] accessory2;
    [SerializeField] private Sprite[] accessory3;
    [SerializeField] private Sprite[] accessory4;
    [SerializeField] private Sprite[] accessory5;

    /// <summary>
    /// OnHenge reads myaccess before OnChangeAccess updates it. Each Accessory method sets the head
    /// again when the form is normal, so the final head matches the accessory.
    /// </summary>
    private void Start() {
        OnChangeMain();
        OnChangeSub();
        OnHenge();
        OnChangeAccess();
        OnRandomMove();
    }

    /// <summary>
    /// The guard keeps a second move tween from starting while one runs.
    /// </summary>
    private void OnRandomMove() {
        if (tweenFlag)  {
            return;
        }

        tweenFlag = true;
        float x = Random.Range(GameManager.Instance.X_L, GameManager.Instance.X_R);
        float y = Random.Range(GameManager.Instance.Y_B, GameManager.Instance.Y_T);

        // Faces toward the chosen x before moving.
        if (x > myTrans.position.x)
            myTrans.setScaleX(-1);
        else
            myTrans.setScaleX(1);

        Vector2 current = new Vector2(myTrans.position.x, myTrans.position.y);
        float distance = Vector2.Distance(current, new Vector2(x, y));

        // The duration is fixed, so longer trips use the run clip. With maxDistance 10, a 4 unit
        // trip gives 0.4 and walks, while a 6 unit trip gives 0.6 and runs.
        if (distance / GameManager.Instance.maxDistance < 0.5f)
            myAnime.Play("ninja_walk");
        else
            myAnime.Play("ninja_run");

        // z is set to the target y, so depth follows height on screen. The id lets other methods
        // kill this tween by name.
        myTrans.DOMove(new Vector3(x, y, y), 3.0f).SetEase(Ease.Linear).OnComplete(()=> OnMoveComplete()).SetId("randommove");
    }

    /// <summary>
    /// Also reached from OnSPAttackComplete and OnShow to restart wandering after the 1.25 second
    /// pause.
    /// </summary>
    public void OnMoveComplete() {
        tweenFlag = false;
        Invoke("OnRandomMove", 1.25f);
    }

    /// <summary>
    /// main true starts the slash chain and false the throw chain. animeFlag stays set until the
    /// chain finishes.
    /// </summary>
    public void OnAttackReady(bool main) {
        if (animeFlag) {
            return;
        }

        animeFlag = true;

        if (tweenFlag) {
            DOTween.Kill("randommove");
        }
        else {
            CancelInvoke("OnRandomMove");
        }

        directionX = myTrans.localScale.x;

        if (main) {
            OnSlashAttack();
        }
        else {
            OnThrowAttack();
        }
    }

    /// <summary>
    /// Same interruption as OnAttackReady, but it sets spFlag so the disappear and appear steps
    /// follow the special path.
    /// </summary>
    public void OnSPAttackReady() {
        if (animeFlag) {
            return;
        }

        animeFlag = true;
        spFlag = true;

        if (tweenFlag) {
            DOTween.Kill("randommove");
        }
        else {
            CancelInvoke("OnRandomMove");
        }

        directionX = myTrans.localScale.x;
        OnSPAttack();
    }

    private void OnSPAttack() {
        StartCoroutine("OnAnimation", "ninja_disappeared");
    }

    /// <summary>
    /// Stores the target before disappearing so that OnAppear can place the hero beside it.
    /// </summary>
    private void OnSlashAttack() {
        targetPosition = GameManager.Instance.objManager.getMainTarget();
        GameManager.Instance.AttackSE();
        StartCoroutine("OnAnimation", "ninja_disappeared");
    }

    /// <summary>
    /// Turns toward the target and launches the sub-weapon at once; the throw clip plays alongside
    /// its flight.
    /// </summary>
    private void OnThrowAttack() {
        Vector3 target = GameManager.Instance.objManager.getSubTarget();

        if (myTrans.position.x <= target.x) {
            myTrans.setScaleX(-1);
        }
        else {
            myTrans.setScaleX(1);
        }

        subWeapon.OnThrowAttack(target);
        GameManager.Instance.AttackSE();
        StartCoroutine("OnAnimation", "ninja_throw");
    }

    /// <summary>
    /// Plays the clip, checks at each end of frame until it stops, then chooses the next step by
    /// clip name. Slash path: disappeared, then OnAppear, appear, OnAttack, one of the slash clips,
    /// and OnAttackComplete(true). Special path: disappeared, appear, a hissatu clip, then the
    /// default case, which runs OnSPAttackComplete. Any clip name not listed also reaches the
    /// default case.
    /// </summary>
    private System.Collections.IEnumerator OnAnimation(string name)
    {
        myAnime.Play(name);

        while (myAnime.isPlaying) {
            yield return new WaitForEndOfFrame();
        }

        switch (name) {
            case "ninja_disappeared":
                GameManager.Instance.TelepoSE();
                OnAppear();
                break;
            case "ninja_appear":
                OnAttack();
                break;
            case "ninja_throw":
                GameManager.Instance.SubWeaponSE();
                OnAttackComplete(false);
                break;
            case "ninja_slash01":
                GameManager.Instance.Slash1SE();
                OnAttackComplete(true);
                break;
            case "ninja_slash02":
                GameManager.Instance.Slash2SE();
                OnAttackComplete(true);
                break;
            case "ninja_slash03":
                GameManager.Instance.Slash3SE();
                OnAttackComplete(true);
                break;
            default:
                OnSPAttackComplete();
                break;
        }
    }

    /// <summary>
    /// For a special move the hero reappears at the world origin and faces targetPosition, which
    /// only OnSlashAttack assigns.
    /// </summary>
    private void OnAppear() {
        if (spFlag) {
            myTrans.position = Vector3.zero;

            if (myTrans.position.x <= targetPosition.x) {
                myTrans.setScaleX(-1);
            }
            else {
                myTrans.setScaleX(1);
            }

        } else {
            // Stands on the near side of the target and faces it: left of it with diffL, right of
            // it with diffR.
            if (myTrans.position.x <= targetPosition.x) {
                myTrans.position = targetPosition + diffL;
                myTrans.setScaleX(-1);
            }
            else {
                myTrans.position = targetPosition + diffR;
                myTrans.setScaleX(1);
            }
        }

        StartCoroutine("OnAnimation", "ninja_appear");
    }

    /// <summary>
    /// skillNum 1 selects the katon special, and any other value selects oiroke. The integer range
    /// 1 to 3 picks slash01, slash02 or slash03.
    /// </summary>
    private void OnAttack() {
        if (spFlag) {
            if (GameManager.Instance.skillNum == 1) {
                GameManager.Instance.KatonSE();
                StartCoroutine("OnAnimation", "ninja_hissatu_katon");
            }
            else {
                GameManager.Instance.OirokeSE();
                StartCoroutine("OnAnimation", "ninja_hissatu_oiroke");
            }
        } else {
            StartCoroutine("OnAnimation", "ninja_slash0" + Random.Range(1, 4));
        }
    }

    /// <summary>
    /// While objManager reports another enemy, the same attack kind repeats without clearing
    /// animeFlag. Once none is left, both flags clear, local y times 100 is passed to
    /// localPositionZ (local y 0.5 gives 50), and wandering restarts at once without the 1.25
    /// second pause.
    /// </summary>
    private void OnAttackComplete(bool main) {
        if (GameManager.Instance.objManager.getNextEnemy(main)) {
            if (main) {
                OnSlashAttack();
            }
            else  {
                OnThrowAttack();
            }
        } else {
            tweenFlag = false;
            animeFlag = false;
            myTrans.localPositionZ(myTrans.localPosition.y * 100);
            OnRandomMove();
        }
    }

    /// <summary>
    /// Wandering restarts through OnMoveComplete, so after a special the hero waits 1.25 seconds.
    /// objManager is told afterwards.
    /// </summary>
    private void OnSPAttackComplete() {
        animeFlag = false;
        spFlag = false;
        OnMoveComplete();
        GameManager.Instance.objManager.OnSPAttackEnd();
    }

    /// <summary>
    /// Wandering resumes through the delayed path, so the hero stands still for 1.25 seconds after
    /// showing. A special move that hiding stopped, or that could not start while hidden, starts
    /// again instead and resumes wandering when it ends.
    /// </summary>
    public void OnShow() {
        gameObject.SetActive(true);
        if (spFlag)
            OnSPAttack();
        else
            OnMoveComplete();
    }

    /// <summary>
    /// Stops wandering before deactivating; Unity also halts this object's coroutines when it is
    /// deactivated. tweenFlag is left as it was, and the OnMoveComplete call in OnShow clears it.
    /// </summary>
    public void OnHide() {
        if (tweenFlag) {
            DOTween.Kill("randommove");
        }
        else {
            CancelInvoke("OnRandomMove");
        }

        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Moves the hero to changePosi and plays the disappear and appear clips. Neither flag is set,
    /// and wandering stays stopped until OnMoveComplete runs again.
    /// </summary>
    public void OnDressedMode() {
        if (animeFlag) {
            return;
        }

        if (tweenFlag) {
            DOTween.Kill("randommove");
        }
        else {
            CancelInvoke("OnRandomMove");
        }

        myTrans.position = GameManager.Instance.changePosi;

        StartCoroutine("DressModeChange");
    }

    private System.Collections.IEnumerator DressModeChange() {
        myAnime.Play("ninja_disappeared");

        while(myAnime.isPlaying) {
            yield return new WaitForEndOfFrame();
        }

        myAnime.Play("ninja_appear");

        while(myAnime.isPlaying) {
            yield return new WaitForEndOfFrame();
        }

        myAnime.Play("ninja_wait");
    }

    /// <summary>
    /// One GameManager index sets both the enum value and the sprite, so it must fall inside mains.
    /// Both katana renderers get the same sprite.
    /// </summary>
    public void OnChangeMain() {
        mymain = (MyMain) GameManager.Instance.myMainWeapon;
        katana.sprite = mains[GameManager.Instance.myMainWeapon];
        katana_arm.sprite = mains[GameManager.Instance.myMainWeapon];
    }

    public void OnChangeSub() {
        mysub = (MySub) GameManager.Instance.mySubWeapon;
        knife1.sprite = subs[GameManager.Instance.mySubWeapon];
        knife2.sprite = subs[GameManager.Instance.mySubWeapon];
    }

    /// <summary>
    /// An index outside 0 to 5 matches no case and leaves the current sprites in place.
    /// </summary>
    public void OnChangeAccess() {
        myaccess = (MyAccessory) GameManager.Instance.myAccessory;

        switch (myaccess) {
            case MyAccessory.normal:
                Accessory0();
                break;
            case MyAccessory.samurai:
                Accessory1();
                break;
            case MyAccessory.gama:
                Accessory2();
                break;
            case MyAccessory.fox:
                Accessory3();
                break;
            case MyAccessory.oni:
                Accessory4();
                break;
            case MyAccessory.hanzo:
                Accessory5();
                break;
        }
    }

    /// <summary>
    /// The normal form restores the eyes, takes the head from getHeadSP, hides the tail, and shows
    /// the samurai or fox head piece when that accessory is worn. Every other form hides the eyes
    /// and the fox head piece, and every form except frog shows a tail.
    /// </summary>
    public void OnHenge() {
        myhenge = (MyHenge) GameManager.Instance.myHenge;

        switch (myhenge) {
            case MyHenge.normal:
                eyeObj.SetActive(true);
                head.sprite = getHeadSP();
                tail.gameObject.SetActive(false);
                if (myaccess == MyAccessory.samurai)
                    head_s_accessoryObj.SetActive(true);
                if (myaccess == MyAccessory.fox)
                    head_f_accessoryObj.SetActive(true);
                break;
            case MyHenge.flog:
                eyeObj.SetActive(false);
                head.sprite = henge_heads[0];
                tail.gameObject.SetActive(false);
                if (myaccess == MyAccessory.fox)
                    head_f_accessoryObj.SetActive(false);
                break;
            case MyHenge.fox:
                eyeObj.SetActive(false);
                head.sprite = henge_heads[1];
                tail.sprite = henge_tails[0];
                tail.gameObject.SetActive(true);
                if (myaccess == MyAccessory.fox)
                    head_f_accessoryObj.SetActive(false);
                break;
            case MyHenge.mouse:
                eyeObj.SetActive(false);
                head.sprite = henge_heads[2];
                tail.sprite = henge_tails[1];
                tail.gameObject.SetActive(true);
                if (myaccess == MyAccessory.fox)
                    head_f_accessoryObj.SetActive(false);
                break;
            case MyHenge.neko:
                eyeObj.SetActive(false);
                head.sprite = henge_heads[3];
                tail.sprite = henge_tails[2];
                tail.gameObject.SetActive(true);
                if (myaccess == MyAccessory.fox)
                    head_f_accessoryObj.SetActive(false);
                break;
            case MyHenge.panda:
                eyeObj.SetActive(false);
                head.sprite = henge_heads[4];
                tail.sprite = henge_tails[3];
                tail.gameObject.SetActive(true);
                if (myaccess == MyAccessory.fox)
                    head_f_accessoryObj.SetActive(false);
                break;
            case MyHenge.raccoon:
                eyeObj.SetActive(false);
                head.sprite = henge_heads[5];
                tail.sprite = henge_tails[4];
                tail.gameObject.SetActive(true);
                if (myaccess == MyAccessory.fox)
                    head_f_accessoryObj.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Uses the same head choice as the Accessory methods: samurai and fox share the base head. The
    /// final return covers values outside the enum.
    /// </summary>
    private Sprite getHeadSP() {
        switch (myaccess) {
            case MyAccessory.normal:
            case MyAccessory.samurai:
            case MyAccessory.fox:
                return accessory0[10];
            case MyAccessory.gama:
                return accessory2[10];
            case MyAccessory.oni:
                return accessory4[10];
            case MyAccessory.hanzo:
                return accessory5[10];
        }
        return accessory0[10];
    }

    /// <summary>
    /// The head is replaced only in the normal form, so a transformed head survives an accessory
    /// change.
    /// </summary>
    private void Accessory0() {
        body.sprite = accessory0[0];
        hip.sprite = accessory0[1];
        armL.sprite = accessory0[2];
        armR.sprite = accessory0[3];
        fArmL.sprite = accessory0[4];
        fArmR.sprite = accessory0[5];
        kneeL.sprite = accessory0[6];
        kneeR.sprite = accessory0[7];
        thighL.sprite = accessory0[8];
        thighR.sprite = accessory0[9];
        muffler.sprite = accessory0[11];

        body_accessoryObj.SetActive(false);
        head_f_accessoryObj.SetActive(false);
        head_s_accessoryObj.SetActive(false);

        if (myhenge == MyHenge.normal) {
            head.sprite = accessory0[10];
        }
    }

    /// <summary>
    /// Keeps the base muffler and head and shows the samurai head piece.
    /// </summary>
    private void Accessory1()
    {
        body.sprite = accessory1[0];
        hip.sprite = accessory1[1];
        armL.sprite = accessory1[2];
        armR.sprite = accessory1[3];
        fArmL.sprite = accessory1[4];
        fArmR.sprite = accessory1[5];
        kneeL.sprite = accessory1[6];
        kneeR.sprite = accessory1[7];
        thighL.sprite = accessory1[8];
        thighR.sprite = accessory1[9];
        muffler.sprite = accessory0[11];

        body_accessoryObj.SetActive(false);
        head_f_accessoryObj.SetActive(false);
        head_s_accessoryObj.SetActive(true);

        if (myhenge == MyHenge.normal) {
            head.sprite = accessory0[10];
        }
    }

    /// <summary>
    /// Shows the body accessory using sprite index 11 of this set.
    /// </summary>
    private void Accessory2()
    {
        body.sprite = accessory2[0];
        hip.sprite = accessory2[1];
        armL.sprite = accessory2[2];
        armR.sprite = accessory2[3];
        fArmL.sprite = accessory2[4];
        fArmR.sprite = accessory2[5];
        kneeL.sprite = accessory2[6];
        kneeR.sprite = accessory2[7];
        thighL.sprite = accessory2[8];
        thighR.sprite = accessory2[9];
        muffler.sprite = accessory0[11];

        body_accessoryObj.SetActive(true);
        body_accessorySP.sprite = accessory2[11];
        head_f_accessoryObj.SetActive(false);
        head_s_accessoryObj.SetActive(false);

        if (myhenge == MyHenge.normal) {
            head.sprite = accessory2[10];
        }
    }

    /// <summary>
    /// Shows the fox head piece only in the normal form. In other forms the piece is left
    /// untouched, and OnHenge hides it there.
    /// </summary>
    private void Accessory3()
    {
        body.sprite = accessory3[0];
        hip.sprite = accessory3[1];
        armL.sprite = accessory3[2];
        armR.sprite = accessory3[3];
        fArmL.sprite = accessory3[4];
        fArmR.sprite = accessory3[5];
        kneeL.sprite = accessory3[6];
        kneeR.sprite = accessory3[7];
        thighL.sprite = accessory3[8];
        thighR.sprite = accessory3[9];
        muffler.sprite = accessory0[11];

        body_accessoryObj.SetActive(false);
        head_s_accessoryObj.SetActive(false);

        if (myhenge == MyHenge.normal) {
            head.sprite = accessory0[10];
            head_f_accessoryObj.SetActive(true);
        }
    }

    private void Accessory4()
    {
        body.sprite = accessory4[0];
        hip.sprite = accessory4[1];
        armL.sprite = accessory4[2];
        armR.sprite = accessory4[3];
        fArmL.sprite = accessory4[4];
        fArmR.sprite = accessory4[5];
        kneeL.sprite = accessory4[6];
        kneeR.sprite = accessory4[7];
        thighL.sprite = accessory4[8];
        thighR.sprite = accessory4[9];
        muffler.sprite = accessory0[11];

        body_accessoryObj.SetActive(true);
        body_accessorySP.sprite = accessory4[11];
        head_f_accessoryObj.SetActive(false);
        head_s_accessoryObj.SetActive(false);

        if (myhenge == MyHenge.normal) {
            head.sprite = accessory4[10];
        }
    }

    /// <summary>
    /// Unlike the other sets, this one supplies its own muffler from index 11.
    /// </summary>
    private void Accessory5()
    {
        body.sprite = accessory5[0];
        hip.sprite = accessory5[1];
        armL.sprite = accessory5[2];
        armR.sprite = accessory5[3];
        fArmL.sprite = accessory5[4];
        fArmR.sprite = accessory5[5];
        kneeL.sprite = accessory5[6];
        kneeR.sprite = accessory5[7];
        thighL.sprite = accessory5[8];
        thighR.sprite = accessory5[9];
        muffler.sprite = accessory5[11];

        body_accessoryObj.SetActive(false);
        head_f_accessoryObj.SetActive(false);
        head_s_accessoryObj.SetActive(false);

        if (myhenge == MyHenge.normal) {
            head.sprite = accessory5[10];
        }
    }

    /// <summary>
    /// Cast from GameManager integers, so the declaration order must match those indices.
    /// </summary>
    private enum MyMain {
        main1,
        main2,
        main3,
        main4,
        main5,
        main6,
        main7
    };

    private enum MySub {
        sub1,
        sub2,
        sub3,
        sub4,
        sub5,
        sub6,
        sub7
    };

    private enum MyAccessory {
        normal,
        samurai,
        gama,
        fox,
        oni,
        hanzo
    }

    /// <summary>
    /// The order fixes the henge_heads and henge_tails indices used in OnHenge.
    /// </summary>
    private enum MyHenge {
        normal,
        flog,
        fox,
        mouse,
        neko,
        panda,
        raccoon
    }
}
