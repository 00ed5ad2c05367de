// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.Events, UnityEngine.SceneManagement, UnityEngine.EventSystems):
// Text, Image, Button with its click event; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void RemoveListener(UnityAction call) => calls.Remove(call);
		public void Invoke()
		{
			foreach (var c in calls.ToArray()) c();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text { get; set; }
	}

	public class Image : MonoBehaviour
	{
		public float fillAmount { get; set; } = 1;
	}

	public class Button : MonoBehaviour
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		/// <summary>
		/// Nothing here clicks the button: onClick fires only when code calls Invoke, with no
		/// interactable check, unlike Unity's pointer-driven Button.
		/// </summary>
		public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour { }
}
