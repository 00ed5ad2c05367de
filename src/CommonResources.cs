using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Master data asset, loaded from Resources/CommonResources.
/// </summary>
public class CommonResources : ScriptableObject {
	public List<CharacterList> characterList = new List<CharacterList>();
	public List<PurchaseList> purchaseList = new List<PurchaseList>();
	public List<AtlasList> atlasList = new List<AtlasList>();
}
