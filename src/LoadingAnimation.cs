using UnityEngine;
using UnityEngine.UI;

public class LoadingAnimation : MonoBehaviour
{
		[SerializeField]
	private
		TypewriterEffect typeWriterEffect;

		// Use this for initialization
		void Start ()
		{
				
		}
	
		// Update is called once per frame
		void Update ()
		{

				// Restarts the typewriter whenever it finishes, so the loading text loops while
				// this object is active.
				if (!typeWriterEffect.isActive) {
						typeWriterEffect.ResetToBeginning ();
				}

		}


}
