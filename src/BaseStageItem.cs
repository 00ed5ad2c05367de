/*
 * Base for stage items, which report false from IsStageTrigger so that item actions skip them.
 */
using UnityEngine;

public class BaseStageItem : BaseColoGameObject {
	
	public override bool IsStageTrigger()
	{
		return false;
	}
}
