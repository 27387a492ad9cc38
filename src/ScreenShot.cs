using UnityEngine;

public class ScreenShot : MonoBehaviour
{
	[SerializeField] private string Filename;

	// Use this for initialization
	void Start ()
	{
		// Captures once when the object starts. The file is written after the frame renders.
		Application.CaptureScreenshot (Filename);
	}
}
