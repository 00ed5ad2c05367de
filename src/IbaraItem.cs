/*
 * Stage item type for thorns, with no behaviour of its own.
 */
using UnityEngine;

public class IbaraItem : BaseStageItem {
	
}
