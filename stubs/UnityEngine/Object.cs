// Stands in for the Unity engine's object model: Object, Component, Behaviour, GameObject and Transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal string _name = "";
		internal bool _destroyed;

		public string name
		{
			get { Component c = this as Component; return c != null ? c._go._name : _name; }
			set { Component c = this as Component; if (c != null) c._go._name = value; else _name = value; }
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x._destroyed;
			bool yNull = (object)y == null || y._destroyed;
			if (xNull || yNull) return xNull && yNull;
			return (object)x == (object)y;
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static Object Instantiate(Object original)
		{
			return EngineLoop.Instantiate(original);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)EngineLoop.Instantiate(original);
		}

		public static void Destroy(Object obj)
		{
			EngineLoop.Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// Unity applies DontDestroyOnLoad only to root GameObjects and warns otherwise; this
			// stub marks any GameObject, child or not, and silently ignores a target that is
			// neither a GameObject nor a Component.
			GameObject go = target as GameObject ?? (target as Component)?._go;
			if (go != null) go._dontDestroy = true;
		}

		internal Object CloneAsset()
		{
			Object o = (Object)MemberwiseClone();
			o._name = _name + "(Clone)";
			return o;
		}
	}

	public class Component : Object
	{
		internal GameObject _go;

		public GameObject gameObject { get { return _go; } }

		public Transform transform { get { return _go._transform; } }

		public T GetComponent<T>()
		{
			return _go.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return _go.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				EngineLoop.EnabledChanged(this);
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal readonly Transform _transform;
		internal bool _activeSelf = true;
		internal bool _live;          // in the running world (not a prefab asset, not being built)
		internal bool _template;      // part of a prefab asset: never live
		internal bool _dontDestroy;

		public GameObject(string name) : this(name, null)
		{
			EngineLoop.MakeLive(this);
		}

		internal GameObject(string name, GameObject parent)
		{
			_name = name;
			_transform = new Transform();
			_transform._go = this;
			_components.Add(_transform);
			if (parent != null)
			{
				_template = parent._template;
				_transform._parent = parent._transform;
				parent._transform._children.Add(_transform);
			}
		}

		public Transform transform { get { return _transform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = _transform; t != null; t = t._parent)
					if (!t._go._activeSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool before = activeInHierarchy;
			_activeSelf = value;
			EngineLoop.ActiveChanged(this, before);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)EngineLoop.AddComponent(this, typeof(T));
		}

		// A component that a prefab would have carried is added when it is asked for.
		public T GetComponent<T>()
		{
			for (int i = 0; i < _components.Count; i++)
				if (_components[i] is T t && !_components[i]._destroyed) return t;
			// Where Unity returns null, this stub adds a new component of any concrete Component
			// type that is asked for.
			Type type = typeof(T);
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return default(T);
			return (T)(object)EngineLoop.AddComponent(this, type);
		}

		public T GetComponentInChildren<T>()
		{
			// Unity's parameterless GetComponentInChildren searches only active objects and
			// returns null when none match; this stub falls back to inactive ones and then to
			// GetComponent, which may add a component.
			T found = Search<T>(this, true);
			if (found == null) found = Search<T>(this, false);
			return found != null ? found : GetComponent<T>();
		}

		static T Search<T>(GameObject go, bool activeOnly)
		{
			if (activeOnly && !go.activeInHierarchy) return default(T);
			for (int i = 0; i < go._components.Count; i++)
				if (go._components[i] is T t && !go._components[i]._destroyed) return t;
			foreach (Transform child in go._transform._children)
			{
				T t = Search<T>(child._go, activeOnly);
				if (t != null) return t;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (go._destroyed || (!includeInactive && !go.activeInHierarchy)) return;
			for (int i = 0; i < go._components.Count; i++)
				if (go._components[i] is T t && !go._components[i]._destroyed) list.Add(t);
			foreach (Transform child in go._transform._children)
				Collect(child._go, includeInactive, list);
		}
	}

	public class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		internal Vector3 _localPosition;
		internal Vector3 _localScale = Vector3.one;
		internal Vector3 _localEulerAngles;

		public Transform parent
		{
			get { return _parent; }
			set { EngineLoop.SetParent(this, value); }
		}

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }

		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 localEulerAngles { get { return _localEulerAngles; } set { _localEulerAngles = value; } }

		public Quaternion localRotation
		{
			get { return Quaternion.Euler(_localEulerAngles.x, _localEulerAngles.y, _localEulerAngles.z); }
			set { _localEulerAngles = value.ToEuler(); }
		}
	}
}
