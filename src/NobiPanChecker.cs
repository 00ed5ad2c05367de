/*
 * Latches true when a collider tagged Game_DrawCenterPoint leaves this trigger; it stays true
 * until ResetState, which ColoPanGenerator calls on each press.
 */
using UnityEngine;

public class NobiPanChecker : MonoBehaviour {

  bool isNobiPan = false;

  public bool IsNobiPan () {
    return this.isNobiPan;
  }

  public void ResetState () {
    this.isNobiPan = false;
  }
  public void OnTriggerEnter2D(Collider2D col) {
  }
  private void OnTriggerStay2D(Collider2D col) {
  }
  void OnTriggerExit2D(Collider2D col) {
  	Debug.Log("on3");

  	if(col.gameObject.tag == "Game_DrawCenterPoint") {
  		isNobiPan = true;
  	}
  }
 }
