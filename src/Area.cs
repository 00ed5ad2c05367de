/*
 * Turns an area panel's released title or its unreleased title on, never both, and names an area
 * by its number; getName(2) gives "エリア2".
 */
using UnityEngine;
using MadLevelManager;

/// <summary>
/// ステージセレクトのエリアパネル
/// </summary>
public class Area : MonoBehaviour {
	public MadSprite title;
	public MadSprite unreleasedTitle;

	public void SetRelease(bool isReleased) {
		title.gameObject.SetActive(isReleased);
		unreleasedTitle.gameObject.SetActive(!isReleased);
	}

	public static string getName(int area) {
		return "エリア" + area;
	}
}
