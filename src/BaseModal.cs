/*
 * Base behaviour for popup modals. Unity's Start sizes and shows a shared ScreenCover, disables
 * the touch canvas, runs the onStartedOpen delegates and plays a scale-in tween. Close plays a
 * scale-out tween that ends by calling OnCompleteClosed. That method runs the onCompleteClosed
 * delegates, unregisters the modal from ModalManager, hides the cover, restores touch and destroys
 * the object. Subclasses call base.Start first and may override Open and Close.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseModal : MonoBehaviour {

	public string parentLayerName;
	public List<EventDelegate> onCompleteClosed = new List<EventDelegate>();
	public List<EventDelegate> onStartedOpen = new List<EventDelegate>();
	private List<EventDelegate> m_Temp;
	public bool isClosed = false;

	protected void Start () {
		CreateBackgroundTexture();
		OnStartedOpen();
		Open();
	}

	protected void OnDestroy() {
		Debug.Log(string.Format("{0} is Destroy",gameObject.name));
	}

	private void CreateBackgroundTexture() {
		// The cover is found by name under the modal's parent, so modals in the same layer reuse
		// one ScreenCover.
		Transform screenCoverTransform = transform.parent.Find("ScreenCover");
		if(null == screenCoverTransform) {
			GameObject screenCover = NGUITools.AddChild(transform.parent.gameObject, Resources.Load<GameObject>("Prefabs/BGTexture/ScreenCover"));
			screenCover.gameObject.name = "ScreenCover";
			screenCoverTransform = screenCover.transform;
		} else {
			// すでに存在している場合は処理なし
		}
		// madlibのマルチデバイスの画面の調整をできるようにする
		float screenCoverScale = (float)(Screen.height * MadRootNodeScale.manualWidth) / (float)(Screen.width * MadRootNodeScale.manualHeight);
		// Both sides grow by the same factor only when the screen is relatively taller than the
		// design size. For example, a 640x960 design on a 1080x1920 screen gives
		// 1920*640/(1080*960) ≈ 1.185, so the cover becomes 758x1137. Otherwise the cover keeps
		// the design size.
		int screenCoverWidth = (screenCoverScale > 1f) ? (int)(MadRootNodeScale.manualWidth * screenCoverScale) : MadRootNodeScale.manualWidth;
		int screenCoverHeight = (screenCoverScale > 1f) ? (int)(MadRootNodeScale.manualHeight * screenCoverScale) : MadRootNodeScale.manualHeight;
		screenCoverTransform.gameObject.GetComponent<UIWidget>().width = screenCoverWidth;
		screenCoverTransform.gameObject.GetComponent<UIWidget>().height = screenCoverHeight;
		screenCoverTransform.gameObject.SetActive(true);
	}

	/// <summary>背景をactiveをfalse</summary>
	private void BackgroundTextureActiveOff() {
		Transform screenCoverTransform = transform.parent.Find("ScreenCover");
		if(null != screenCoverTransform) {
			screenCoverTransform.gameObject.SetActive(false);
		}
	}

	public virtual void Open() {
		iTween.ScaleFrom(gameObject, iTween.Hash("x", 0.5f, "y", 0.5f,"time", 0.2f,"easeType", iTween.EaseType.linear));
	}

	public virtual void Close() {
		// iTween sends OnCompleteClosed to this object when the 0.2 s shrink ends; isClosed is set
		// at once, before that.
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0.5f, "y", 0.5f,"time", 0.2f,"easeType", iTween.EaseType.linear, "oncomplete", "OnCompleteClosed", "oncompletetarget", gameObject));
		isClosed = true;
	}

	/// <summary>モーダルを開く開始ライフイベント（Completeじゃないよ）</summary>
	private void OnStartedOpen(){

		// Touch input stays off until OnCompleteClosed switches it back on.
		SingletonMonoBehaviour<TouchController>.Instance.SwitchCanvasActive(false);

		if(onStartedOpen != null)
		{
			// The list is swapped for an empty one before executing, so delegates added during the
			// callbacks land in the new list instead of the one being run.
			m_Temp = onStartedOpen;
			// ここでリセットするから開始時には何もない状態になる
			onStartedOpen = new List<EventDelegate>();
			// デリゲート処理実行
			EventDelegate.Execute(m_Temp);
			// 一度きりかどうか判別
			for(int n = 0; n < m_Temp.Count; n++) {
				EventDelegate ed = m_Temp[n];
				// Only non-oneShot delegates are put back, so oneShot ones fire a single time.
				if(ed != null && !ed.oneShot) {
					EventDelegate.Add(onStartedOpen, ed, ed.oneShot);
				}
			}
			m_Temp = null;
		}
	}

	/// <summary>モーダル消すコールバック</summary>
	protected void OnCompleteClosed() {
		if(onCompleteClosed != null)
		{
			m_Temp = onCompleteClosed;
			// ここでリセットするから開始時には何もない状態になる
			onCompleteClosed = new List<EventDelegate>();
			// デリゲート処理実行
			EventDelegate.Execute(m_Temp);
			// 一度きりかどうか判別
			for(int n = 0; n < m_Temp.Count; n++) {
				EventDelegate ed = m_Temp[n];
				if(ed != null && !ed.oneShot) {
					EventDelegate.Add(onCompleteClosed, ed, ed.oneShot);
				}
			}
			m_Temp = null;
		}
		
		// モーダルマネージャーのリストから削除
		SingletonMonoBehaviour<ModalManager>.Instance.RemoveModal(gameObject.name);
		// モーダルのパネルを非アクティブにする
		gameObject.SetActive(false);
		// ScreenCoverを非アクティブにする
		BackgroundTextureActiveOff();
		SingletonMonoBehaviour<TouchController>.Instance.SwitchCanvasActive(true);
		// モーダルを消す
		Destroy(gameObject);
	}
}
