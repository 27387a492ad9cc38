// Stand-in for NGUI: the widgets that the game's scripts call, with no rendering. The start's
// `show` command prints the text of each active UILabel.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public int fontSize;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
	public float fillAmount;
	public Color color = Color.white;
	public void MakePixelPerfect() { }
}

public class UIInput : MonoBehaviour
{
	public string value;
}

/// <summary>The button takes its enabled look from its collider.</summary>
public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;

	public void OnEnabled()
	{
		Collider box = GetComponent<Collider>();
		isEnabled = box == null || box.enabled;
	}
}

public class UIScrollView : MonoBehaviour { }

/// <summary>CenterOn centres that child at once: centeredObject becomes it and onFinished is called.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public Action onFinished;
	public GameObject centeredObject;

	public void CenterOn(Transform target)
	{
		centeredObject = target.gameObject;
		if (onFinished != null) onFinished();
	}
}

/// <summary>Reposition lays the active children out in sibling order, cellWidth apart.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 1f;

	public void Reposition()
	{
		int i = 0;
		for (int n = 0; n < transform.childCount; n++)
		{
			Transform t = transform.GetChild(n);
			if (t.gameObject.activeSelf) t.localPosition = new Vector3(cellWidth * i++, 0f, 0f);
		}
	}
}

public class TweenScale : MonoBehaviour { }

public static class NGUITools
{
	public static float soundVolume = 1f;
}
