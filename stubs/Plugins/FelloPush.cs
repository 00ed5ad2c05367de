// Stand-in for the Fello push/message SDK (FelloPush, Message, CallbackParams): keeps and logs the local notifications scheduled (a tag scheduled twice is queued twice) and a message store, which UpdateMessages fills from the JSON file named by GAME_PUSH_MESSAGES.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

public class FelloPush : MonoBehaviour
{
	public class Notification
	{
		public string tag, message;
		public DateTime date;
	}

	public bool notificationsEnabled;
	public readonly List<Notification> notifications = new List<Notification>();
	readonly List<Message> messages = new List<Message>();

	public void SetNotificationsEnabled(bool enabled)
	{
		notificationsEnabled = enabled;
		Debug.Log("FelloPush notifications enabled: " + enabled);
	}

	public void ScheduleLocalNotification(string message, DateTime date, string tag)
	{
		notifications.Add(new Notification { tag = tag, message = message, date = date });
		Debug.Log("FelloPush schedule " + tag + " at " + date + ": " + message);
	}

	public void CancelLocalNotification(string tag)
	{
		notifications.RemoveAll(n => n.tag == tag);
		Debug.Log("FelloPush cancel " + tag);
	}

	// The service's messages are the array in the file GAME_PUSH_MESSAGES names (none when unset or
	// missing); like the service, it calls back the MessageController object.
	public void UpdateMessages()
	{
		Debug.Log("FelloPush UpdateMessages");
		string path = Environment.GetEnvironmentVariable("GAME_PUSH_MESSAGES");
		if (path != null && File.Exists(path)) StoreMessages(JsonMapper.ToObject<List<Message>>(File.ReadAllText(path)));
		GameObject go = GameObject.Find("MessageController");
		if (go != null) go.SendMessage("onUpdateMessages");
	}

	// What the push service calls to fill the store; a message with a known id replaces the old one in
	// its place and keeps its read mark.
	public void StoreMessages(IEnumerable<Message> received)
	{
		foreach (Message m in received) {
			int i = messages.FindIndex(x => x.message_id == m.message_id);
			if (i < 0) messages.Add(m); else { m.read |= messages[i].read; messages[i] = m; }
		}
	}

	public IList<Message> GetStoredMessages() { return new List<Message>(messages); }

	public int GetUnreadMessageCount() { return messages.FindAll(m => m.read != 1).Count; }

	public Message GetMessage(string messageId) { return messages.Find(m => m.message_id == messageId); }

	public void MarkMessagesRead(List<string> messageIds)
	{
		foreach (Message m in messages) {
			if (messageIds.Contains(m.message_id)) m.read = 1;
		}
	}
}

public class Message
{
	public string message_id;
	public string title;
	public string url;
	public string extra;
	public long delivered_at;
	public int read;
}

public class CallbackParams
{
	public string id;
}
