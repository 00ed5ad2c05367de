/*
 * Singleton that opens and closes modals by ModalType and tracks the open instances by name. Open
 * stores optional start and close callbacks per modal name. If no modal of that name exists, it
 * loads the prefab, finds or creates its parent layer, and instantiates the prefab. Each stored
 * callback is wrapped into the instance's BaseModal delegate lists, which consume the callback
 * when it fires. BaseModal calls RemoveModal when it finishes closing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ModalManager : SingletonMonoBehaviour<ModalManager> {
	/// <summary>
	/// Open instances, matched by GameObject name; one per modal name.
	/// </summary>
	public List<GameObject> modals = new List<GameObject>();

	public bool isAnyActive
	{
		get{
			bool isAnyActive = false;
			// True when any tracked modal's own GameObject is active.
			GameObject modal = modals.FirstOrDefault<GameObject>(obj => obj.activeSelf);

			if(modal != null)
			{
				isAnyActive = true;
			}

			return isAnyActive;
		}
	}
	
	private void Start () {
	}
	
	private void Update () {
	}

	/// <summary>
	/// Callbacks waiting for the next instance of a modal, at most one per name until it fires.
	/// </summary>
	private Dictionary<string, onComplete> onCompleteStartedOpenDic = new Dictionary<string, onComplete>();
	private Dictionary<string, onComplete> onCompleteClosedDic = new Dictionary<string, onComplete>();
	public delegate void onComplete();

	/// <summary>モダールを開く</summary>
	public GameObject Open(Modal.ModalType modalType, onComplete onCompleteStartedOpen = null, onComplete onCompleteClosed = null){

		//ModalType(Enum型)から、モデール名（文字列）を取得する
		string modalName = Modal.GetModalName(modalType);

		// モーダルの開始ライフイベントで処理するコールバック
		if(onCompleteStartedOpen != null && !onCompleteStartedOpenDic.ContainsKey(modalName)) {
			onCompleteStartedOpenDic.Add(modalName, onCompleteStartedOpen);
		}
		
		// モーダルが消えた後のコールバック
		if(onCompleteClosed != null && !onCompleteClosedDic.ContainsKey(modalName)) {
			onCompleteClosedDic.Add(modalName, onCompleteClosed);
		}
		
		GameObject result = null;
		
		// If an instance with this name is tracked, nothing is created and null is returned.
		if(GetModal(modalName) == null)
		{
			result = SearchParent(modalName);

		} else {
			Debug.LogError("モーダルが既に存在してます");
		}

		return result;
	}

	/// <summary>モダールを閉じる</summary>
	public void Close(Modal.ModalType modalType) {
		
		//ModalType(Enum型)から、モデール名（文字列）を取得する
		string modalName = Modal.GetModalName(modalType);

		GameObject modalObj = GetModal(modalName);
		if(modalObj != null)
		{
			modalObj.GetComponent<BaseModal>().Close();
		} else {
			Debug.LogError("モーダルが存在しません");
		}
	}

	/// <summary>モダールオブジェクトの取得（null の可能性あり）</summary>
	public GameObject GetModal(string modalName){
		GameObject modal = null;

		try {
			// Unity throws here when an entry has been destroyed; the catch prunes destroyed
			// entries and looks again.
			modal = modals.Find(obj => obj.name == modalName);
		} catch(MissingReferenceException) {
			Debug.LogWarning("destroy済みのモーダルを参照");
			modals.RemoveAll(obj => obj == null);
			modal = modals.Find(obj => obj.name == modalName);
		}

		return modal;
	}
	
	/// <summary>親レイヤーの検索</summary>
	private GameObject SearchParent(string modalName){
		GameObject newModal = Resources.Load(string.Format("Prefabs/Modal/{0}", modalName)) as GameObject;
		string parentLayerName = newModal.GetComponent<BaseModal>().parentLayerName;
		//Modalでparent指定なければParentLayerにしときな
		if(parentLayerName == null)
		{
			// Modals that name no layer go into a layer called ModalLayer.
			parentLayerName = "ModalLayer";
		}

		GameObject parent = GameObject.Find(parentLayerName);

		if(parent == null)
		{
			//parentがnullだったらparent作るよ
			parent = CreateParent(parentLayerName);
		}
		
		return AddModal(parent, newModal, newModal.name);
	}
	
	/// <summary>親レイヤーの作成</summary>
	private GameObject CreateParent(string parentLayerName) {
		// タッチブロックのObject取得
		GameObject parent = FindObjectOfType<UIRoot>().gameObject;
		// Only enabled panels count. With depths 0, 3 and 5 the maximum is 5, so the new layer is
		// shifted by 15, above all of them.
		UIPanel[] parentPanels = System.Array.FindAll(parent.gameObject.GetComponentsInChildren<UIPanel>(), obj => obj.enabled);
		int maxDepth = 0;
		foreach(var p in parentPanels) {
			maxDepth = Mathf.Max(maxDepth, p.depth);
		}
		GameObject addedParent = NGUITools.AddChild<UIPanel>(parent).gameObject;
		
		addedParent.name = parentLayerName;
		// Modalのdepthがタッチブロックより下になると、回転しながら押せるようになるので10のdepthを確保
		NGUITools.AdjustDepth(addedParent, maxDepth + 10);

		return addedParent;
	}

	/// <summary>モーダルの追加</summary>
	private GameObject AddModal(GameObject parentObj, GameObject modalObj, string modalName) {
		GameObject modal = NGUITools.AddChild(parentObj, modalObj);

		//モーダル開始時処理とモーダル終了後処理をコールバック登録
		var modalComponent = modal.GetComponent<BaseModal>();
		if(onCompleteStartedOpenDic.ContainsKey(modalName)) {
			// The wrapper runs the stored callback, then deletes its dictionary entry so a later
			// Open can register a new one.
			EventDelegate.Add(modalComponent.onStartedOpen, delegate {
				onCompleteStartedOpenDic[modalName]();
				// 一度使用したら消す (この消す処理が大分後ろの方だと複数回呼ばれる？)
				onCompleteStartedOpenDic.Remove(modalName);
			});
		}
		if(onCompleteClosedDic.ContainsKey(modalName)) {
			EventDelegate.Add(modalComponent.onCompleteClosed, delegate {
				onCompleteClosedDic[modalName]();
				// 一度使用したら消す (この消す処理が大分後ろの方だと複数回呼ばれる？)
				onCompleteClosedDic.Remove(modalName);
			});
		}
		// NGUITools.AddChild instantiates the prefab, so the instance is renamed here; GetModal
		// and RemoveModal match on this name.
		modal.gameObject.name = modalName;
		//PrefabとしてプロジェクトにあるModalObjをInstanceとして親モーダルオブジェクト（NGUI）に登録して、
		//InstanceのNameをPrefabのNameと同じにして、。。
		
		//mdoalsリストに保存
		modals.Add(modal.gameObject);

		return modal;
	}

	/// <summary>モーダルの削除</summary>
	public void RemoveModal(string modalName) {
		// Only the first entry with this name is removed; an unknown name does nothing.
		var modal = modals.Find(obj => obj.name == modalName);
		if(modal != null) {
			modals.Remove(modal);
		}
	}


}
