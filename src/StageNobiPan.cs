using UnityEngine;

public class StageNobiPan : BaseStageItem
{
	/// <summary>
	/// Empty, so nothing is drawn when the stage starts.
	/// </summary>
	void Start ()
    {
	}

    //長パンを描く
    void DrawNobiPan() {

        // The loop has no body and DrawNobiPan is never called.
        foreach (Transform t in this.transform) {
        }
    }
}
