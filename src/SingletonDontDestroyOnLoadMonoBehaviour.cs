/*
 * Singleton base whose instance also survives scene loads, after the base class's duplicate check.
 */
using UnityEngine;

public class SingletonDontDestroyOnLoadMonoBehaviour<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
{
    override protected void Awake() {
        base.Awake();

        DontDestroyOnLoad(gameObject);
        Debug.Log("DontDestroyOnLoad: " + gameObject.name);
    }
}
