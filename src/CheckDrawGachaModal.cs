/*
 * Confirmation modal for a gacha draw: submit plays a sound, asks the lazily found GachaController
 * to draw, then closes the modal.
 */
using UnityEngine;

public class CheckDrawGachaModal : BaseModal {

	private GachaController _gachaController;
	public GachaController gachaController {
		get {
			if(_gachaController == null)
			{
				_gachaController = FindObjectOfType<GachaController>();
			}
			return _gachaController;
		}
		
		private set {
			_gachaController = value;
		}
	}

	private void Start () {
		base.Start();
	}
	
	private void Update () {
	}

	public void OnClickSubmit() {
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_submit");
		gachaController.Draw();
		Close();
	}

}
