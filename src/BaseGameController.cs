/*
 * Base behaviour whose virtual Awake asks Unity for a 60 frames-per-second target.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseGameController : MonoBehaviour {

  public BaseGameController () {}

  // Use this for initialization
  protected virtual void Awake () {
    Application.targetFrameRate = 60;
  }
}
