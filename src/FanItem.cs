/*
 * Stage item type for fans, with no behaviour of its own.
 */
using UnityEngine;

public class FanItem : BaseStageItem {
	
}
