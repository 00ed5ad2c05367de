/*
 * Drives a three-step message UI as a stack position held in currentIndex: the launcher, the list
 * and the detail view. Moving forward closes each view and opens the next one step at a time, and
 * CloseView steps back one. The list is rebuilt from FelloPush's stored messages, and a list
 * button opens that message's URL in a web view and marks it read. FelloPush is found in Start, so
 * the view methods need Start to have run.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;
using System.Linq;

public class MessageController : MonoBehaviour {

	/// <summary>
	/// The entry order in viewStates must match these index constants, since OpenView and CloseView
	/// step by index.
	/// </summary>
	private class ViewState {

		public static int IndexLauncher = 0;
		public static int IndexList     = 1;
		public static int IndexDetail   = 2;

		/// <summary>
		/// Names of parameterless methods on this class, which are run by name through Invoke.
		/// </summary>
		public string OpenMethod { get; set; }
		public string CloseMethod { get; set; }
		public bool Enabled { get; set; }
		public ViewState(string open, string close, bool enabled) {
			OpenMethod = open;
			CloseMethod = close;
			Enabled = enabled;
		}
	}

	[SerializeField]
	public RectTransform MessageListNodePrefab;
	public RectTransform MessageLauncherTransform;
	public RectTransform MessageListTransform;
	public RectTransform MessageDetailTransform;
	public RectTransform MessageListContentTransform;

	private List<ViewState> viewStates;

	private FelloPush fello;
	private int currentIndex = 0;
	private string currentMessageId;

    public MessageController()
    {
		var states = new List<ViewState>();
		states.Add(new ViewState("OpenLauncher", "CloseLauncher", true)); // ゲームラウンチャー
		states.Add(new ViewState("OpenList", "CloseList", true));         // リスト
		states.Add(new ViewState("OpenDetail", "CloseDetail", true));     // 詳細
		this.viewStates = states;
    }

	// Use this for initialization
	void Start () {
		fello = GameObject.Find("FelloPush").GetComponent<FelloPush>();
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void OpenView(int index) {
		// Only the list (1) and the detail view (2) are accepted; the launcher is reached through
		// CloseView.
		if (index <= 0 || index >= viewStates.Count) {
			throw new System.ArgumentException("view index out of range", "index");
		}

		// ターゲットが同じ場合は何もしない
		if( currentIndex == ViewState.IndexLauncher && index == ViewState.IndexLauncher) return;
		if( currentIndex == viewStates.Count && index == viewStates.Count) return;

		// For example, from the launcher, OpenView(2) closes the launcher, opens the list, closes
		// the list and opens the detail view. If index is not above currentIndex, the loop does
		// nothing and only currentIndex changes.
		for (int i = currentIndex; i < index; i++) {
			var from = viewStates[i];
			var to = viewStates[i+1];
			Invoke(from.CloseMethod, 0);
			Invoke(to.OpenMethod, 0);
		}
		currentIndex = index;
	}

	public void OpenViewForDetail(string messageId) {
		this.currentMessageId = messageId;
		// When the detail view is already open, OpenView takes no step, so OpenDetail is invoked
		// here to show the new message. currentMessageId is set first because OpenDetail reads it.
		if (currentIndex == ViewState.IndexDetail) Invoke("OpenDetail", 0);
		OpenView(ViewState.IndexDetail);
	}

	public void CloseView() {
		if (currentIndex <= ViewState.IndexLauncher) { return; }
		var from = viewStates[currentIndex];
		var to = viewStates[currentIndex-1];
		Invoke(from.CloseMethod, 0);
		Invoke(to.OpenMethod, 0);
		currentIndex--;
	}

	private void OpenLauncher()
	{
		MessageLauncherTransform.gameObject.SetActive(true);

	}

	private void CloseLauncher()
	{
		MessageLauncherTransform.gameObject.SetActive(false);
	}

	private void OpenList() {
		MessageListTransform.gameObject.SetActive(true);
		ReloadMessages();
		fello.UpdateMessages();
	}

	private void ReloadMessages() {
		// リストの配下を一旦削除する
		foreach (RectTransform child in MessageListContentTransform) {
			// Destroy takes effect at the end of the frame, so the removed nodes still exist while
			// the new ones are added.
			Destroy(child.gameObject);
		}

		// 実データと生成したPrefabを一致させる
		IList<Message> messages = fello.GetStoredMessages();

		Debug.Log(JsonMapper.ToJson(messages));
		foreach (Message message in messages) {

			var messageId = message.message_id;
			var title = message.title;
			var url = message.url;
			var extra = message.extra;
			var dateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
			// delivered_at is read as seconds since the Unix epoch and shown in local time; for
			// example, 0 under UTC+9 becomes 1970/1/1 9:00:00.
			var date = dateTime.AddSeconds(message.delivered_at).ToLocalTime().ToString("yyyy/M/d H:mm:ss");
			var read = message.read == 1;

			RectTransform messageListNode = Instantiate(MessageListNodePrefab);
			
			messageListNode.GetComponentInChildren<UnityEngine.UI.Button>().onClick.AddListener(
				() => {
				// Captures the per-iteration messageId, so each button opens its own message.
				OpenViewForDetail(messageId);
				});

			messageListNode.Find("Button/Title").gameObject.GetComponent<UnityEngine.UI.Text>().text = title;
			messageListNode.Find("Button/Date").gameObject.GetComponent<UnityEngine.UI.Text>().text = date;
			// The unread marker is shown unless read equals 1.
			messageListNode.Find("Button/Read").gameObject.SetActive(!read);
			messageListNode.SetParent(MessageListContentTransform, false);
		}

		int unreadCount = fello.GetUnreadMessageCount();
		SetUnreadCount(unreadCount);
	}

	public void SetUnreadCount(int unreadCount) {
		string defaultMessage = "お知らせ一覧を開く";
		var buttonText = MessageLauncherTransform.Find("Container/Button/Text").gameObject;
		// For example, 3 unread gives the default text followed by " (未読 3 件)".
		if (unreadCount == 0) {
			buttonText.GetComponent<UnityEngine.UI.Text>().text = defaultMessage;
		} else {
			buttonText.GetComponent<UnityEngine.UI.Text>().text = defaultMessage + " (未読 " + unreadCount + " 件)";
		}
	}

	private void CloseList() {
		MessageListTransform.gameObject.SetActive(false);

		// リストの配下を一旦削除する
		foreach (RectTransform child in MessageListContentTransform) {
			Destroy(child.gameObject);
		}
	}

	private void OpenDetail() {

		// With no selected id, the detail panel stays hidden.
		if (currentMessageId == null || currentMessageId.Equals(string.Empty)) {
			return;
		}

		MessageDetailTransform.gameObject.SetActive(true);

		var message = fello.GetMessage(currentMessageId);

		var webViewObject = MessageDetailTransform.gameObject.GetComponentInChildren<WebViewObject>();
		webViewObject.Init((string msg) => {
			Debug.Log(msg);
		});
		webViewObject.SetMargins(10, 100, 10, 10);
		webViewObject.LoadURL(message.url);
		webViewObject.SetVisibility(true);

		fello.MarkMessagesRead(new List<string>{currentMessageId});
		fello.UpdateMessages();
	}

	private void CloseDetail() {
		// The web view is hidden first, and then its panel is deactivated.
		MessageDetailTransform.gameObject.GetComponentInChildren<WebViewObject>().SetVisibility(false);
		MessageDetailTransform.gameObject.SetActive(false);
	}



	public void onLaunchFromNotification(string param) {
		Debug.Log("MessageController onLaunchFromNotification:" + param);
	}

	public void onLaunchFromMessage(string param) {
		Debug.Log("MessageController onLaunchFromMessage:" + param);

		// The parameter is JSON whose id field names the message. FelloPush is looked up again by
		// object name here rather than taken from the field.
		CallbackParams callbackParams = JsonMapper.ToObject<CallbackParams>(param);
		var message_id = callbackParams.id;

		FelloPush fello = GameObject.Find("FelloPush").GetComponent<FelloPush>();
		fello.MarkMessagesRead(new List<string>{message_id});
		Message message = fello.GetMessage(message_id);
		OpenViewForDetail(message.message_id);
	}

	public void onUpdateMessages() {
		Debug.Log("MessageController onUpdateMessages");
		ReloadMessages();
	}
}
