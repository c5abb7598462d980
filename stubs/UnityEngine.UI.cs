// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events) and its ad service (UnityEngine.Advertisements),
// written from what the scripts of src/ call. No ad network here: in test mode an ad is ready and always finishes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke() => calls.ToList().ForEach(c => c());

		// A clone's listeners call the clone's own components, as Unity's serialized listeners do.
		internal UnityEvent Remap(Dictionary<Object, Object> map)
		{
			var e = new UnityEvent();
			foreach (var c in calls) e.AddListener(c.Target is Object t && map.TryGetValue(t, out var n) ? (UnityAction)c.Method.CreateDelegate(typeof(UnityAction), n) : c);
			return e;
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text;
	}

	public class Image : Graphic
	{
		public Sprite sprite, overrideSprite;
	}

	public class RawImage : Graphic { }

	public class Button : Behaviour
	{
		public bool interactable = true;
		public Events.UnityEvent onClick = new Events.UnityEvent();
		internal override void Remap(Dictionary<Object, Object> map) => onClick = onClick.Remap(map);
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool testMode;
		public static bool isInitialized { get; private set; }
		public static bool isShowing => false;

		public static void Initialize(string gameId, bool testMode)
		{
			isInitialized = true;
			Advertisement.testMode = testMode;
		}

		public static bool isReady(string placementId) => isInitialized && testMode;
		public static void Show(string placementId, ShowOptions options) => options.resultCallback(ShowResult.Finished);
	}
}
