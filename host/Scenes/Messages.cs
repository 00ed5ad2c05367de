// The news messages in the StageSelect scene: the launcher, list and detail views of
// MessageController, beside the FelloPush object that it finds by name.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Messages(GameObject root)
	{
		Obj("FelloPush", null, typeof(FelloPush));
		var messages = Obj("MessageController").AddComponent<MessageController>();
		messages.MessageListNodePrefab = (RectTransform)Engine.Prefab("Prefabs/Message/MessageListNode", go => {
			go.AddComponent<RectTransform>();
			var button = Rect("Button", go, typeof(Button)).gameObject;
			Rect("Title", button, typeof(Text));
			Rect("Date", button, typeof(Text));
			Rect("Read", button);
		}).transform;
		messages.MessageLauncherTransform = Rect("MessageLauncher", root);
		var open = Rect("Button", Rect("Container", messages.MessageLauncherTransform.gameObject).gameObject, typeof(Button));
		open.GetComponent<Button>().onClick.AddListener(() => messages.OpenView(1));
		Rect("Text", open.gameObject, typeof(Text)).GetComponent<Text>().text = "お知らせ一覧を開く";
		messages.MessageListTransform = View("MessageList", root, messages);
		messages.MessageListContentTransform = Rect("Content", messages.MessageListTransform.gameObject);
		messages.MessageDetailTransform = View("MessageDetail", root, messages);
		Obj("WebView", messages.MessageDetailTransform.gameObject, typeof(WebViewObject));
	}

	static RectTransform Rect(string name, GameObject parent, params System.Type[] components)
	{
		return (RectTransform)Obj(name, parent, components).AddComponent<RectTransform>();
	}

	// a view hidden at first, with its close button stepping back one view
	static RectTransform View(string name, GameObject parent, MessageController messages)
	{
		var view = Rect(name, parent);
		Rect(name + "CloseButton", view.gameObject, typeof(Button)).GetComponent<Button>().onClick.AddListener(messages.CloseView);
		view.gameObject.SetActive(false);
		return view;
	}
}
