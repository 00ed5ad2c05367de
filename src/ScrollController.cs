/*
 * Fills this transform with 15 activated prefab instances, labelled item:0 to item:14 through each
 * one's first child Text.
 */
using UnityEngine;

public class ScrollController : MonoBehaviour {

    [SerializeField] private RectTransform prefab;

	private void Start() {
		for (int i = 0; i < 15; i++) {
			RectTransform item = Instantiate(this.prefab);
			item.SetParent(transform, false);
			item.gameObject.SetActive(true);
			
			UnityEngine.UI.Text text = item.GetComponentInChildren<UnityEngine.UI.Text>();
			text.text = "item:" + i.ToString();
		}
	}
}
