// Stand-in of uGUI (UnityEngine.UI) and UnityEvent: Graphic, Image, Text, Selectable, Button, Slider.
// A Button holds its onClick listeners as a scene or prefab would; Host.Tap invokes them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		/// <summary>A listener stored in a scene or prefab: a component, a method and at most one argument.</summary>
		public class Persistent
		{
			public Object target;
			public MethodInfo method;
			public object argument;
		}
		public readonly List<Persistent> persistent = new List<Persistent>();
		readonly List<UnityAction> runtime = new List<UnityAction>();

		public void AddListener(UnityAction call) { runtime.Add(call); }
		public void Invoke()
		{
			foreach (Persistent p in persistent.ToArray())
				if (!(p.target == null)) p.method.Invoke(p.target, p.method.GetParameters().Length == 0 ? null : new[] { p.argument });
			foreach (UnityAction a in runtime.ToArray()) a();
		}

		internal UnityEvent CloneFor(Dictionary<Object, Object> map)
		{
			var copy = (UnityEvent)Activator.CreateInstance(GetType());
			foreach (Persistent p in persistent)
				copy.persistent.Add(new Persistent { target = (Object)Host.CopyValue(p.target, map), method = p.method, argument = Host.CopyValue(p.argument, map) });
			return copy;
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public void SetNativeSize() { }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		public float value;
	}
}
