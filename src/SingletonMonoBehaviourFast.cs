/*
 * Gives each subclass T one shared instance. The first T to run Awake claims the static field, and
 * later copies remove themselves. When nothing is cached, Instance looks the component up on
 * objects tagged GameController, and returns null with a warning if none has it.
 */
using UnityEngine;

public abstract class SingletonMonoBehaviourFast<T> : MonoBehaviour where T : SingletonMonoBehaviourFast<T>
{
	protected static readonly string[] findTags = new string[]{ "GameController" };

	public static T Instance {
			get {
					if (instance == null) {
							System.Type t = typeof(T);

							foreach (string tag in findTags) {
									GameObject[] objs = GameObject.FindGameObjectsWithTag (tag);
									foreach (GameObject obj in objs) {
											instance = (T)obj.GetComponent (t);
											if (instance != null) {
													return instance;
											}
									}
							}

							Debug.LogWarning (string.Format ("{0} is not found", t.Name));
					}

					return instance;
			}
	}

	protected static T instance;

	protected virtual void Awake ()
	{
		CheckInstance ();
	}

	protected bool CheckInstance ()
	{
			if (instance == null) {
					instance = (T)this;
					return true;
			} else if (Instance == this) {
					return true;
			}
			// Destroys only this component, not its GameObject.
			Destroy (this);
			return false;
	}

}
