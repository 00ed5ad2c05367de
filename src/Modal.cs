/*
 * Maps each ModalType to one name. That name serves as the prefab path under
 * Resources/Prefabs/Modal and as the instance name, which ModalManager uses to load, find and
 * remove modals.
 */
using UnityEngine;

public class Modal {
	public enum ModalType {
		Present,
		LoginBonus,
		Gacha,
		CheckDrawGacha,
		Settings,
		NewAreaReleased,
		NewCharacterGet,
		Error,
	}

	public static string GetModalName(ModalType modalType) {
		string result = null;

		switch (modalType) {
		case ModalType.Present:
			result = "PresentModal";
			break;
		case ModalType.LoginBonus:
			result = "LoginBonusModal";
			break;
		case ModalType.Gacha:
			result = "GachaModal";
			break;
		case ModalType.CheckDrawGacha:
			result = "CheckDrawGachaModal";
			break;
		case ModalType.Settings:
			result = "SettingsModal";
			break;
		case ModalType.NewAreaReleased:
			result = "NewAreaReleasedModal";
			break;
		case ModalType.NewCharacterGet:
			result = "NewCharacterGetModal";
			break;
		case ModalType.Error:
			result = "ErrorModal";
			break;
		default:
			// A value outside the enum yields null.
			result = null;
			break;
		}

		return result;
	}
}
