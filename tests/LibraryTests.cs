/*
 * Exercises two helper libraries under a fresh Play: PlayerPrefsX round trips for arrays and
 * vectors, and the Transform extensions that set one axis.
 */
using UnityEngine;
using Xunit;

public class LibraryTests
{
	[Fact]
	public void PlayerPrefsXKeepsArraysAndVectors()
	{
		using (new Play())
		{
			PlayerPrefsX.SetIntArray("i", 1, 2, 3);
			PlayerPrefsX.SetBoolArray("b", true, false);
			PlayerPrefsX.SetStringArray("s", "a b", "c");
			PlayerPrefsX.SetVector3("v", new Vector3(1f, 2f, 3f));
			PlayerPrefsX.SetVector2("w", new Vector3(4f, 5f, 6f));
			Assert.Equal(new[] { 1, 2, 3 }, PlayerPrefsX.GetIntArray("i"));
			Assert.Equal(new[] { true, false }, PlayerPrefsX.GetBoolArray("b", true, 5));
			Assert.Equal(new[] { "a b", "c" }, PlayerPrefsX.GetStringArray("s"));
			Assert.Equal(3f, PlayerPrefsX.GetVector3("v").z);
			Assert.Equal(1f, PlayerPrefsX.GetVector2("w", Vector3.zero).z);
			// A missing key gives the default repeated the given number of times; an empty
			// SetIntArray returns false and keeps the stored array.
			Assert.Equal(new[] { 7, 7 }, PlayerPrefsX.GetIntArray("none", 7, 2));
			Assert.False(PlayerPrefsX.SetIntArray("i"));
			Assert.Equal(3, PlayerPrefsX.GetIntArray("i").Length);
		}
	}

	[Fact]
	public void TransformExtensionEditsOneAxisThroughTheParent()
	{
		using (new Play())
		{
			Transform parent = Scene.Obj("p", null, true, 1f, 1f).transform;
			parent.localScale = new Vector3(2f, 2f, 1f);
			Transform t = Scene.Obj("c", parent).transform;
			// A world x of 5 lands as local x 2 under the parent made above with scale 2.
			t.positionX(5f);
			Assert.Equal(2f, t.localPosition.x);
			t.setScaleX(-1f);
			t.setScaleKeepDirectionX(3f);
			Assert.Equal(new Vector3(-3f, 3f, 1f), t.localScale);
			t.setDirectionX(false);
			Assert.Equal(3f, t.localScale.x);
		}
	}
}
