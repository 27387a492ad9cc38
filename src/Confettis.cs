/*
 * Plays a fixed confetti sequence. EmitConfettis starts the Emits coroutine, which fires
 * 10-particle bursts from three particle systems in turn. The bursts are separated by 0.5 or 0.25
 * second waits, about 6.5 seconds in total.
 */
using UnityEngine;
using System.Collections;

public class Confettis : MonoBehaviour {

	/// <summary>
	/// Must hold at least three systems, since Emits indexes 0 to 2 directly.
	/// </summary>
	[SerializeField] private ParticleSystem[] particles;

	public void EmitConfettis()
	{
		// The coroutine is started by name, so renaming Emits breaks this call without a compile
		// error. Each call starts another sequence, which overlaps any sequence still running.
		StartCoroutine ("Emits");
	}

	IEnumerator Emits()
	{
		particles [0].Emit (10);
		yield return new WaitForSeconds (0.5f);
		particles [1].Emit (10);
		yield return new WaitForSeconds (0.5f);
		particles [2].Emit (10);
		yield return new WaitForSeconds (0.5f);
		particles [0].Emit (10);
		yield return new WaitForSeconds (0.25f);
		particles [2].Emit (10);
		particles [0].Emit (10);
		yield return new WaitForSeconds (0.25f);
		particles [1].Emit (10);
		yield return new WaitForSeconds (0.5f);
		particles [2].Emit (10);
		yield return new WaitForSeconds (0.5f);
		particles [0].Emit (10);
		yield return new WaitForSeconds (0.25f);
		particles [2].Emit (10);
		particles [0].Emit (10);
		yield return new WaitForSeconds (0.5f);
		particles [1].Emit (10);
		yield return new WaitForSeconds (0.5f);
		particles [2].Emit (10);
		yield return new WaitForSeconds (0.5f);
		particles [0].Emit (10);
		yield return new WaitForSeconds (0.25f);
		particles [2].Emit (10);
		particles [0].Emit (10);
		yield return new WaitForSeconds (0.25f);
		particles [1].Emit (10);
		yield return new WaitForSeconds (0.5f);
		particles [2].Emit (10);
		yield return new WaitForSeconds (0.5f);
		particles [0].Emit (10);
		yield return new WaitForSeconds (0.25f);
		particles [2].Emit (10);
	}
}
