/*
 * Generic singleton base for components: Instance finds and caches the scene's T, and Awake
 * destroys the GameObject of any other copy.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance {
		get {
			if (SingletonMonoBehaviour<T>.instance == null) {
				// Each T has its own cache; if none is found, an error is logged and null is
				// returned.
				SingletonMonoBehaviour<T>.instance = (T)FindObjectOfType (typeof(T));
				if (SingletonMonoBehaviour<T>.instance == null) {
					Debug.LogError (typeof(T) + "is nothing");
				}
			}
			return SingletonMonoBehaviour<T>.instance;
		}
	}


	virtual protected void Awake() {
        CheckInstance();
	}

	protected bool CheckInstance() {
		if (this == SingletonMonoBehaviour<T>.Instance) {
			return true;
		}
		Destroy(this.gameObject);
		return false;
	}
}
