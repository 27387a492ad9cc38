/*
 * Drives a weapon picker with two paged grids, one for main and one for sub weapons, laid out
 * three items per page. Start reads the equipped weapons from GameManager, marks them and opens
 * the main grid. OnEnable hides level-limit overlays as the level rises. OnSelectWeapon only moves
 * the selection mark and detail text, and OnSetWeapon commits the choice to GameManager. The arrow
 * buttons and drags both keep tempNum, the page the shared grid field centers on, in step.
 */
using UnityEngine;
using System.Collections;

public class Weapon : MonoBehaviour
{
	private enum weaponType
	{
		main = 0,
		sub = 1,
		none
	}

	[SerializeField] private weaponType wType = weaponType.none;

	[SerializeField] private bool debug = false;

	[SerializeField] private int mPageMax;
	[SerializeField] private int sPageMax;
	[SerializeField] private int pageMax;
	/// <summary>
	/// Last level seen by OnEnable; the overlays are recounted only when GameManager's level
	/// differs from it.
	/// </summary>
	[SerializeField] private int tempLv;

	[SerializeField] private UIScrollView scroll;
	[SerializeField] private UICenterOnChild mGrid;
	[SerializeField] private UICenterOnChild sGrid;
	[SerializeField] private UICenterOnChild grid;
	[SerializeField] private GameObject arrowL;
	[SerializeField] private GameObject arrowR;
	[SerializeField] private BoxCollider mBox;
	[SerializeField] private BoxCollider sBox;
	[SerializeField] private UIButton mBtn;
	[SerializeField] private UIButton sBtn;
	[SerializeField] private string tempCenter;

	[SerializeField] private int tempNum;
	[SerializeField] private int mainNum;
	[SerializeField] private int subNum;
	[SerializeField] private Transform mSelect;
	[SerializeField] private Transform mSelected;
	[SerializeField] private Transform sSelect;
	[SerializeField] private Transform sSelected;

	[SerializeField] private GameObject[] mLocks;
	[SerializeField] private GameObject[] mLimits;
	[SerializeField] private GameObject[] sLocks;
	[SerializeField] private GameObject[] sLimits;

	[SerializeField] private int[] mLimitLv;
	[SerializeField] private int[] sLimitLv;

	/// <summary>
	/// Count of level-limit overlays hidden so far. It only grows, and a weapon index at or above
	/// it cannot be picked.
	/// </summary>
	[SerializeField] private int mRelease;
	[SerializeField] private int sRelease;

	[SerializeField, Multiline] private string[] mDetail;
	[SerializeField, Multiline] private string[] sDetail;
	[SerializeField] private UILabel detailLabel;

	// Use this for initialization
	void Start ()
	{
		mainNum = GameManager.Instance.myMainWeapon;
		subNum = GameManager.Instance.mySubWeapon;

		// Each grid child is a page, so the highest page index is the child count minus one.
		mPageMax = this.mGrid.transform.childCount - 1;
		sPageMax = this.sGrid.transform.childCount - 1;

		mGrid.onFinished = OnScrollFinishedMain;
		sGrid.onFinished = OnScrollFinishedSub;

		for (int i = 1; i < mLimits.Length; i++) {
			// Shows a two-digit level with two sprites: for a limit of 25, child 0 gets the "5"
			// sprite and child 1 gets the "2" sprite. Index 0 is skipped.
			mLimits [i].transform.GetChild (0).GetComponent<UISprite> ().spriteName = "accessory_icon_lvlimit_" + (mLimitLv [i] % 10);
			mLimits [i].transform.GetChild (1).GetComponent<UISprite> ().spriteName = "accessory_icon_lvlimit_" + (mLimitLv [i] / 10);
		}
		for (int i = 1; i < sLimits.Length; i++) {
			sLimits [i].transform.GetChild (0).GetComponent<UISprite> ().spriteName = "accessory_icon_lvlimit_" + (sLimitLv [i] % 10);
			sLimits [i].transform.GetChild (1).GetComponent<UISprite> ().spriteName = "accessory_icon_lvlimit_" + (sLimitLv [i] / 10);
		}

		// Weapon n sits on page n / 3 at slot n % 3, so weapon 7 is on page 2, slot 1.
		setMarkPosition (mSelect, mGrid.transform.GetChild (mainNum / 3).GetChild (mainNum % 3));
		setMarkPosition (sSelect, sGrid.transform.GetChild (subNum / 3).GetChild (subNum % 3));
		setMarkPosition (mSelected, mSelect);
		setMarkPosition (sSelected, sSelect);
		AnLockConfirm ();
		OnMainWeapon ();
	}

	public void AnLockConfirm ()
	{
		// The loop length comes from GameManager's flags, so mLocks must have at least that many
		// entries. In debug mode all locks are hidden.
		for (int i = 0; i < GameManager.Instance.mWeaponLocks.Length; i++) {
			if (debug) {
				mLocks [i].SetActive (false);
			} else {
				mLocks [i].SetActive (GameManager.Instance.mWeaponLocks [i]);
			}
		}
		for (int i = 0; i < GameManager.Instance.sWeaponLocks.Length; i++) {
			if (debug) {
				sLocks [i].SetActive (false);
			} else {
				sLocks [i].SetActive (GameManager.Instance.sWeaponLocks [i]);
			}
		}
	}

	void OnEnable ()
	{
		if (tempLv != GameManager.Instance.myLevel) {
			tempLv = GameManager.Instance.myLevel;

			int mCount = 0;
			int sCount = 0;

			foreach (int mLv in mLimitLv) {
				if (tempLv >= mLv) {
					mCount++;
				}
			}

			foreach (int sLv in sLimitLv) {
				if (tempLv >= sLv) {
					sCount++;
				}
			}

			// Overlays from mRelease up to mCount are hidden, so the hidden ones are always the
			// first mCount entries. Example: limits {1, 5, 10} at level 6 give mCount 2 and hide
			// overlays 0 and 1.
			if (mRelease < mCount) {
				for (int i = mRelease; i < mCount; i++) {
					mLimits [i].SetActive (false);
					Debug.Log ("Main Limit Release : " + i);
				}
				mRelease = mCount;
			}
			if (sRelease < sCount) {
				for (int i = sRelease; i < sCount; i++) {
					sLimits [i].SetActive (false);
					Debug.Log ("Sub Limit Release : " + i);
				}
				sRelease = sCount;
			}
		}
	}

	public void OnMainWeapon ()
	{
		tempNum = 0;
		pageMax = mPageMax;
		grid = mGrid;
		mGrid.gameObject.SetActive (true);
		sGrid.gameObject.SetActive (false);
		// Started by name, so the string must match the ScrollMomve spelling. tempNum is reset
		// first, so the newly shown grid scrolls back to page 0.
		StartCoroutine ("ScrollMomve");
		mBox.enabled = false;
		sBox.enabled = true;
		mBtn.OnEnabled ();
		sBtn.OnEnabled ();

		detailLabel.text = mDetail [mainNum];
		wType = weaponType.main;
	}

	public void OnSubWeapon ()
	{
		tempNum = 0;
		pageMax = sPageMax;
		grid = sGrid;
		mGrid.gameObject.SetActive (false);
		sGrid.gameObject.SetActive (true);
		StartCoroutine ("ScrollMomve");
		mBox.enabled = true;
		sBox.enabled = false;
		mBtn.OnEnabled ();
		sBtn.OnEnabled ();

		detailLabel.text = sDetail [subNum];
		wType = weaponType.sub;
	}

	public void OnSelectWeapon (Transform tr, string num)
	{
		// int.Parse throws if num is not an integer.
		int number = int.Parse (num);

		if (wType == weaponType.main) {
			if (!debug) {
				// Outside debug mode, a weapon still under its level limit is ignored. A locked
				// weapon is passed to confirmBuyItem, with true for main and false for sub,
				// instead of being selected.
				if (mRelease <= number) {
					return;
				}

				if (GameManager.Instance.mWeaponLocks [number]) {
					GameManager.Instance.confirmBuyItem (number, true);
					return;
				}
			}

			if (mainNum == number) {
				return;
			}

			// Only the pending choice changes here; GameManager is not told until OnSetWeapon.
			mainNum = number;
			mSelect.positionX (tr.position.x);
			detailLabel.text = mDetail [number];
		} else {
			if (!debug) {
				if (sRelease <= number) {
					return;
				}

				if (GameManager.Instance.sWeaponLocks [number]) {
					GameManager.Instance.confirmBuyItem (number, false);
					return;
				}
			}

			if (subNum == number) {
				return;
			}

			subNum = number;
			sSelect.positionX (tr.position.x);
			detailLabel.text = sDetail [number];
		}
	}

	public void OnSetWeapon ()
	{
		if (wType == weaponType.main) {
			setMarkPosition (mSelected, mSelect);
			GameManager.Instance.ChangeMainWeapon (mainNum);
		} else {
			setMarkPosition (sSelected, sSelect);
			GameManager.Instance.ChangeSubWeapon (subNum);
		}
	}

	void setMarkPosition (Transform mark, Transform parent)
	{
		mark.positionX (parent.position.x);
	}

	public void OnLeft ()
	{
		if (tempNum == 0) {
			return;
		}

		tempNum--;
		StartCoroutine ("ScrollMomve");
	}

	public void OnRight ()
	{
		if (tempNum == pageMax) {
			return;
		}

		tempNum++;
		StartCoroutine ("ScrollMomve");
	}

	IEnumerator ScrollMomve ()
	{
		// Centering waits for the end of the frame, after the grid activation that OnMainWeapon or
		// OnSubWeapon does in the same frame.
		yield return new WaitForEndOfFrame ();
		grid.CenterOn (grid.transform.GetChild (tempNum));
	}

	// drag Drop
	void OnScrollFinishedMain ()
	{
		// After a drag, the centered page's name syncs tempNum and the arrows, and tempCenter
		// skips repeats of the same page. The main grid handles three pages, "0" to "2".
		string selectName = grid.centeredObject.name;

		if (tempCenter.Equals (selectName)) {
			return;
		}

		tempCenter = selectName;

		switch (selectName) {
		case "0":
			tempNum = 0;
			arrowL.SetActive (false);
			arrowR.SetActive (true);
			break;
		case "1":
			tempNum = 1;
			arrowL.SetActive (true);
			arrowR.SetActive (true);
			break;
		case "2":
			tempNum = 2;
			arrowL.SetActive (true);
			arrowR.SetActive (false);
			break;
		}
	}

	void OnScrollFinishedSub ()
	{
		string selectName = grid.centeredObject.name;

		if (tempCenter.Equals (selectName)) {
			return;
		}

		tempCenter = selectName;

		// The sub grid handles only two pages, so page 1 already hides the right arrow.
		switch (selectName) {
		case "0":
			tempNum = 0;
			arrowL.SetActive (false);
			arrowR.SetActive (true);
			break;
		case "1":
			tempNum = 1;
			arrowL.SetActive (true);
			arrowR.SetActive (false);
			break;
		}
	}
}
