// Stands in for the Unity player loop: frames, the script life cycle, coroutines, scenes built from classes, prefabs and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class EngineLoop
	{
		/// <summary>
		/// Each Step adds exactly this much game time, so 20 frames make one game second whatever
		/// real time passes; in Unity a frame's length varies with the machine.
		/// </summary>
		public const float FrameTime = 0.05f;

		/// <summary>Where the engine's messages go (script exceptions, as Unity's console shows them).</summary>
		public static Action<string> Log;

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;

		const int ArrayLength = 9;          // the largest table (nine seats)
		const int AssetArrayLength = 32;    // blank sound and picture tables indexed by the scripts' enums (SoundManager has 19 sounds)
		// Arrays whose prefab holds another count: FindRoom's pool of five recycled room cards (its comments count slots
		// 0 to 4), a card's five-seat layout, and the spin wheel's twelve pans (30 degrees each, SpinScene.GetWheelDegree).
		static readonly Dictionary<string, int> PrefabArrayLength = new Dictionary<string, int>
		{
			{ "FindRoom._rp", 5 }, { "RoomPref._playerObj5", 5 }, { "RoomPref._nick5", 5 }, { "SpinScene._pans", 12 },
		};
		// Fields whose prefab object sits inside another field's (or, with no parent, is only laid out): the rank lists'
		// one-column grids inside their scroll views (LeaguePopup's 330 below it, the offset LeaguePopupObj takes off its
		// rows' y); a room card's five- and nine-seat players and nicks inside the layout objects RoomPref switches on and
		// off, and a seat's "play" label inside the button RoomPref switches off; the spin's limit message inside the
		// table ShowMsg switches on; the friend lists' grids in four columns 400 apart, as Friend.Update places rows.
		static readonly Dictionary<string, (string parent, float y, Action<Component> set)> PrefabPlace = new Dictionary<string, (string, float, Action<Component>)>
		{
			{ "League._grid", ("_sv", 0f, g => ((UIGrid)g).maxPerLine = 1) },
			{ "LeaguePopup._grid", ("_scrollView", -330f, g => ((UIGrid)g).maxPerLine = 1) },
			{ "RoomPref._playerObj5", ("_player5", 0f, null) }, { "RoomPref._nick5", ("_player5", 0f, null) },
			{ "RoomPref._playerObj9", ("_player9", 0f, null) }, { "RoomPref._nick9", ("_player9", 0f, null) },
			{ "PlayerObj._lbPlay", ("_playBG", 0f, null) },
			{ "Friend._gridFriend", (null, 0f, g => { ((UIGrid)g).maxPerLine = 4; ((UIGrid)g).cellWidth = 400f; }) },
			{ "Friend._gridRequest", (null, 0f, g => { ((UIGrid)g).maxPerLine = 4; ((UIGrid)g).cellWidth = 400f; }) },
			{ "SpinScene._msg", ("_msgTable", 0f, null) },
		};
		const int RequestWaitMs = 5000;     // real time the frames wait for one web answer

		internal static int _frame;
		internal static float _time;
		static bool _inFrame;
		static bool _inEndOfFrame;
		static string _pendingScene;
		internal static string _sceneName = "";

		static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly List<MonoBehaviour> _updaters = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> _toStart = new List<MonoBehaviour>();
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly List<Invocation> _invokes = new List<Invocation>();
		static readonly List<Object> _toDestroy = new List<Object>();
		static readonly Dictionary<string, Object> _resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
		static readonly List<Request> _requests = new List<Request>();

		internal interface IWait
		{
			bool Done { get; }
		}

		class Invocation
		{
			public MonoBehaviour Target;
			public MethodInfo Method;
			public float Time;
		}

		class Request
		{
			public Task Task;
			public int BudgetMs = RequestWaitMs;
		}

		// ---------------------------------------------------------------- the loop

		public static void Reset()
		{
			_pendingScene = null;
			_toDestroy.Clear();
			// OnDestroy handlers may make new managers; those go too.
			for (int round = 0; round < 3 && _objects.Any(o => !o._destroyed); round++)
				foreach (GameObject go in _objects.ToArray())
					if (!go._destroyed && go._transform._parent == null) DestroyNow(go);
			foreach (GameObject go in _objects) MarkDestroyed(go);
			_objects.Clear();
			_updaters.Clear();
			_toStart.Clear();
			_coroutines.Clear();
			_invokes.Clear();
			_toDestroy.Clear();
			_resources.Clear();
			_requests.Clear();
			_frame = 0;
			_time = 0f;
			_sceneName = "";
			QuitRequested = false;
		}

		public static void Step()
		{
			_inFrame = true;
			try
			{
				_frame++;
				_time = (float)(_frame * (double)FrameTime);
				if (_pendingScene != null)
				{
					string scene = _pendingScene;
					_pendingScene = null;
					LoadScene(scene);
				}

				// Start before the first Update.
				if (_toStart.Count > 0)
				{
					MonoBehaviour[] starting = _toStart.ToArray();
					_toStart.Clear();
					foreach (MonoBehaviour mb in starting)
					{
						if (mb._destroyed || mb._started) continue;
						if (!mb._enabled || !mb._go.activeInHierarchy) { _toStart.Add(mb); continue; }
						mb._started = true;
						if (mb._hooks.Start != null)
						{
							object r = Call(mb._hooks.Start, mb);
							if (r is IEnumerator e) StartCoroutine(mb, e);
						}
					}
				}

				MonoBehaviour[] updaters = _updaters.ToArray();
				foreach (MonoBehaviour mb in updaters)
					if (!mb._destroyed && mb._started && mb._onEnabled) Call(mb._hooks.Update, mb);

				foreach (Coroutine c in _coroutines.ToArray())
				{
					if (c._done || c._endOfFrame || _frame < c._resumeFrame) continue;
					if (c._waitFor != null) continue;
					if (c._async != null && !c._async.Done) continue;
					if (_time + 0.0001f < c._resumeTime) continue;
					Advance(c);
				}
				foreach (Invocation inv in _invokes.ToArray())
				{
					if (inv.Target._destroyed) { _invokes.Remove(inv); continue; }
					if (_time + 0.0001f < inv.Time) continue;
					_invokes.Remove(inv);
					try { inv.Method.Invoke(inv.Target, null); }
					catch (TargetInvocationException e) { LogException(e.InnerException); }
				}
				DestroyPending();

				_inEndOfFrame = true;
				foreach (Coroutine c in _coroutines.ToArray())
					if (!c._done && c._endOfFrame && _frame >= c._resumeFrame) Advance(c);
				_inEndOfFrame = false;
				DestroyPending();

				_coroutines.RemoveAll(c => c._done);
				_objects.RemoveAll(o => o._destroyed);
				_updaters.RemoveAll(m => m._destroyed);
			}
			finally
			{
				_inFrame = false;
				_inEndOfFrame = false;
			}
			WaitForRequests();
			Thread.Sleep(2);
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) Step();
		}

		public static bool RunUntil(Func<bool> done, float gameSeconds = 30f)
		{
			int frames = (int)Math.Ceiling(gameSeconds / FrameTime);
			for (int i = 0; i < frames; i++)
			{
				if (done()) return true;
				Step();
			}
			return done();
		}

		// A frame waits for web answers in flight, so they come before game-time timeouts.
		static void WaitForRequests()
		{
			// Unity's frames never wait on the network; here a frame blocks until one request
			// finishes or the smallest remaining budget runs out, and a request drops out once
			// done or once its waits sum to its budget (5000 ms by default, 1000 ms for a SmartFox
			// send): a send waited on for 600 ms and then 400 ms is at 0 and stops holding frames.
			_requests.RemoveAll(r => r.Task.IsCompleted || r.BudgetMs <= 0);
			if (_requests.Count == 0) return;
			Stopwatch sw = Stopwatch.StartNew();
			Task.WaitAny(_requests.Select(r => r.Task).ToArray(), _requests.Min(r => r.BudgetMs));
			int spent = (int)sw.ElapsedMilliseconds;
			foreach (Request r in _requests) r.BudgetMs -= spent;
		}

		internal static void AddRequest(Task task, int budgetMs = RequestWaitMs)
		{
			_requests.Add(new Request { Task = task, BudgetMs = budgetMs });
		}

		// ---------------------------------------------------------------- finding

		public static GameObject Find(string name)
		{
			foreach (GameObject go in _objects)
				if (!go._destroyed && go._name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static T FindComponent<T>() where T : Component
		{
			T inactive = null;
			foreach (GameObject go in _objects)
			{
				if (go._destroyed) continue;
				foreach (Component c in go._components)
				{
					if (!(c is T t) || c._destroyed) continue;
					if (go.activeInHierarchy) return t;
					if (inactive == null) inactive = t;
				}
			}
			return inactive;
		}

		public static IEnumerable<GameObject> AllObjects
		{
			get { return _objects.Where(o => !o._destroyed).ToList(); }
		}

		internal static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			List<T> list = new List<T>();
			IEnumerable<GameObject> all = _objects.Concat(_resources.Values.OfType<GameObject>().SelectMany(p => p.GetComponentsInChildren<Transform>(true).Select(t => t._go)));
			foreach (GameObject go in all)
			{
				if (go._destroyed) continue;
				if (go is T g) list.Add(g);
				foreach (Component c in go._components)
					if (c is T t && !c._destroyed) list.Add(t);
			}
			list.AddRange(_resources.Values.OfType<T>().Where(o => !(o is GameObject) && !o._destroyed));
			return list.ToArray();
		}

		// ---------------------------------------------------------------- life cycle

		internal sealed class Hooks
		{
			/// <summary>
			/// Only these six messages are sent; Unity also sends others, such as LateUpdate,
			/// FixedUpdate and OnApplicationQuit, which scripts here never receive.
			/// </summary>
			public Action<MonoBehaviour> Awake, OnEnable, Update, OnDisable, OnDestroy;
			public Func<MonoBehaviour, object> Start;
		}

		static readonly Dictionary<Type, Hooks> _hooks = new Dictionary<Type, Hooks>();

		// The scripts' message methods are found by name, as Unity does, once per class.
		static Hooks HooksOf(Type type)
		{
			Hooks h;
			if (_hooks.TryGetValue(type, out h)) return h;
			h = new Hooks();
			h.Awake = HookOf(type, "Awake");
			h.OnEnable = HookOf(type, "OnEnable");
			h.Update = HookOf(type, "Update");
			h.OnDisable = HookOf(type, "OnDisable");
			h.OnDestroy = HookOf(type, "OnDestroy");
			MethodInfo start = Method(type, "Start");
			if (start != null)
			{
				string name = start.ReturnType == typeof(void) ? nameof(WrapVoid) : nameof(WrapFunc);
				Type[] args = start.ReturnType == typeof(void) ? new[] { start.DeclaringType } : new[] { start.DeclaringType, start.ReturnType };
				h.Start = (Func<MonoBehaviour, object>)typeof(EngineLoop).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static)
					.MakeGenericMethod(args).Invoke(null, new object[] { start });
			}
			_hooks[type] = h;
			return h;
		}

		static MethodInfo Method(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) return m;
			}
			return null;
		}

		static Action<MonoBehaviour> HookOf(Type type, string name)
		{
			MethodInfo m = Method(type, name);
			if (m == null) return null;
			if (m.ReturnType != typeof(void))
			{
				Func<MonoBehaviour, object> f = (Func<MonoBehaviour, object>)typeof(EngineLoop).GetMethod(nameof(WrapFunc), BindingFlags.NonPublic | BindingFlags.Static)
					.MakeGenericMethod(m.DeclaringType, m.ReturnType).Invoke(null, new object[] { m });
				return mb => f(mb);
			}
			Func<MonoBehaviour, object> v = (Func<MonoBehaviour, object>)typeof(EngineLoop).GetMethod(nameof(WrapVoid), BindingFlags.NonPublic | BindingFlags.Static)
				.MakeGenericMethod(m.DeclaringType).Invoke(null, new object[] { m });
			return mb => v(mb);
		}

		static Func<MonoBehaviour, object> WrapVoid<T>(MethodInfo m) where T : MonoBehaviour
		{
			Action<T> a = (Action<T>)Delegate.CreateDelegate(typeof(Action<T>), m);
			return mb => { a((T)mb); return null; };
		}

		static Func<MonoBehaviour, object> WrapFunc<T, R>(MethodInfo m) where T : MonoBehaviour
		{
			Func<T, R> f = (Func<T, R>)Delegate.CreateDelegate(typeof(Func<T, R>), m);
			return mb => f((T)mb);
		}

		static void Call(Action<MonoBehaviour> a, MonoBehaviour mb)
		{
			if (a == null) return;
			try { a(mb); }
			catch (Exception e) { LogException(e); }
		}

		static object Call(Func<MonoBehaviour, object> f, MonoBehaviour mb)
		{
			try { return f(mb); }
			catch (Exception e) { LogException(e); return null; }
		}

		// A script's exception is shown and the frame goes on, as in Unity.
		internal static void LogException(Exception e)
		{
			Log?.Invoke(e.ToString());
		}

		// The object and its children join the world; the active ones wake.
		internal static void MakeLive(GameObject root)
		{
			Register(root);
			if (root.activeInHierarchy) Enable(root);
		}

		static void Register(GameObject go)
		{
			go._live = true;
			_objects.Add(go);
			foreach (Component c in go._components)
				if (c is MonoBehaviour mb) RegisterBehaviour(mb);
			foreach (Transform child in go._transform._children.ToArray())
				Register(child._go);
		}

		static void RegisterBehaviour(MonoBehaviour mb)
		{
			mb._hooks = HooksOf(mb.GetType());
			if (mb._hooks.Update != null) _updaters.Add(mb);
			_toStart.Add(mb);
		}

		// go has just become active in the hierarchy.
		static void Enable(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb._destroyed) continue;
				if (!go.activeInHierarchy || go._destroyed) return;
				Wake(mb);
			}
			foreach (Transform child in go._transform._children.ToArray())
			{
				if (!go.activeInHierarchy || go._destroyed) return;
				if (child._go._activeSelf && !child._go._destroyed) Enable(child._go);
			}
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb._awoken)
			{
				mb._awoken = true;
				Call(mb._hooks.Awake, mb);
			}
			if (mb._enabled && !mb._onEnabled && !mb._destroyed && mb._go.activeInHierarchy)
			{
				mb._onEnabled = true;
				Call(mb._hooks.OnEnable, mb);
			}
		}

		// go has just become inactive in the hierarchy: OnDisable, and its coroutines stop.
		static void Disable(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
			{
				if (!(c is MonoBehaviour mb)) continue;
				mb.StopAllCoroutines();
				if (mb._onEnabled)
				{
					mb._onEnabled = false;
					Call(mb._hooks.OnDisable, mb);
				}
			}
			foreach (Transform child in go._transform._children.ToArray())
				if (child._go._activeSelf) Disable(child._go);
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (!go._live || go._destroyed) return;
			bool now = go.activeInHierarchy;
			if (now && !wasActive) Enable(go);
			else if (!now && wasActive) Disable(go);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb._awoken || mb._destroyed || !mb._go._live || !mb._go.activeInHierarchy) return;
			if (mb._enabled && !mb._onEnabled)
			{
				mb._onEnabled = true;
				Call(mb._hooks.OnEnable, mb);
			}
			else if (!mb._enabled && mb._onEnabled)
			{
				mb._onEnabled = false;
				Call(mb._hooks.OnDisable, mb);
			}
		}

		internal static void SetParent(Transform t, Transform parent)
		{
			if (t._parent == parent) return;
			GameObject go = t._go;
			bool wasActive = go.activeInHierarchy;
			bool dontDestroy = Root(go)._dontDestroy;
			if (t._parent != null) t._parent._children.Remove(t);
			t._parent = parent;
			if (parent != null) parent._children.Add(t);
			else go._dontDestroy = dontDestroy;
			ActiveChanged(go, wasActive);
		}

		static GameObject Root(GameObject go)
		{
			Transform t = go._transform;
			while (t._parent != null) t = t._parent;
			return t._go;
		}

		// ---------------------------------------------------------------- components

		internal static Component AddComponent(GameObject go, Type type)
		{
			List<Type> path = new List<Type>();
			for (Transform t = go._transform; t != null; t = t._parent)
				foreach (Component c in t._go._components) path.Add(c.GetType());
			int children = go._transform._children.Count;
			Component added = CreateComponent(go, type, path);
			if (!go._live) return added;
			foreach (Transform child in go._transform._children.Skip(children).ToArray())
				Register(child._go);
			if (added is MonoBehaviour mb)
			{
				RegisterBehaviour(mb);
				if (go.activeInHierarchy) Wake(mb);
			}
			if (go.activeInHierarchy)
				foreach (Transform child in go._transform._children.Skip(children).ToArray())
					if (child._go._activeSelf) Enable(child._go);
			return added;
		}

		static Component CreateComponent(GameObject go, Type type, List<Type> path)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c._go = go;
			go._components.Add(c);
			path.Add(type);
			Fill(c, path);
			path.RemoveAt(path.Count - 1);
			return c;
		}

		sealed class FillField
		{
			public FieldInfo Field;
			public Type Element;
			public bool IsArray;
		}

		static readonly Dictionary<Type, FillField[]> _fillFields = new Dictionary<Type, FillField[]>();

		// Public fields of engine object types that a prefab would have set; the scripts' own classes only
		// (the stand-ins set their own references).
		static FillField[] FillFieldsOf(Type type)
		{
			FillField[] fields;
			if (_fillFields.TryGetValue(type, out fields)) return fields;
			List<FillField> list = new List<FillField>();
			if (type.Assembly != typeof(EngineLoop).Assembly)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					if (f.IsInitOnly) continue;
					bool isArray = f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1;
					Type element = isArray ? f.FieldType.GetElementType() : f.FieldType;
					if (!typeof(Object).IsAssignableFrom(element) || element.IsAbstract) continue;
					list.Add(new FillField { Field = f, Element = element, IsArray = isArray });
				}
			}
			fields = list.ToArray();
			_fillFields[type] = fields;
			return fields;
		}

		// Each null field gets a new child object named after it (arrays: one child per element), never
		// round a cycle: a field whose class is already on the path of creation stays null.
		static void Fill(Component c, List<Type> path)
		{
			// Unity leaves a reference that no scene or prefab assigned as null; here such a field
			// of a script's class gets an object built on the spot, so code that would find null
			// in Unity finds an object here (except where the cycle rule keeps it null).
			foreach (FillField f in FillFieldsOf(c.GetType()))
			{
				if (f.Field.GetValue(c) != null) continue;
				bool isComponent = typeof(Component).IsAssignableFrom(f.Element);
				if (isComponent && path.Contains(f.Element)) continue;
				GameObject owner = c._go;
				(string parent, float y, Action<Component> set) place;
				bool placed = PrefabPlace.TryGetValue(c.GetType().Name + "." + f.Field.Name, out place);
				if (placed && place.parent != null)
				{
					FieldInfo pf = c.GetType().GetField(place.parent);
					if (pf.GetValue(c) == null) pf.SetValue(c, Make(c._go, pf.FieldType, pf.Name, path));
					object p = pf.GetValue(c);
					owner = p is GameObject pg ? pg : ((Component)p)._go;
				}
				if (!f.IsArray)
				{
					Object made = Make(owner, f.Element, f.Field.Name, path);
					if (placed && made is Component mc)
					{
						mc.transform.localPosition = new Vector3(0f, place.y, 0f);
						if (place.set != null) place.set(mc);
					}
					f.Field.SetValue(c, made);
					continue;
				}
				bool isAsset = !isComponent && f.Element != typeof(GameObject);
				int length;
				// An array Unity would size from the prefab gets a fixed length here: the count
				// PrefabArrayLength names, else 32 for asset elements such as AudioClip, else 9; a
				// public Collider[] _x named in neither table gets nine objects, _x0 to _x8.
				if (!PrefabArrayLength.TryGetValue(c.GetType().Name + "." + f.Field.Name, out length)) length = isAsset ? AssetArrayLength : ArrayLength;
				Array array = Array.CreateInstance(f.Element, length);
				for (int i = 0; i < array.Length; i++)
					array.SetValue(Make(owner, f.Element, f.Field.Name + i, path), i);
				f.Field.SetValue(c, array);
			}
		}

		static Object Make(GameObject parent, Type type, string name, List<Type> path)
		{
			if (type == typeof(GameObject)) return new GameObject(name, parent);
			if (typeof(Component).IsAssignableFrom(type))
			{
				// A widget sits in a group of its own, as in a scene, so that what the scripts do to its parent
				// (switch it off, rename it) stays with that widget.
				if (type.Assembly == typeof(EngineLoop).Assembly) parent = new GameObject(name + "_group", parent);
				GameObject child = new GameObject(name, parent);
				if (type == typeof(Transform)) return child._transform;
				return CreateComponent(child, type, path);
			}
			Object asset = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			asset._name = name;
			return asset;
		}

		// ---------------------------------------------------------------- destroying

		internal static void Destroy(Object obj)
		{
			if ((object)obj == null || obj._destroyed) return;
			// Outside Step the object goes at once, while Unity's Destroy always waits for the
			// current Update loop to end; inside a frame it goes at the next DestroyPending, after
			// the invokes or after the end-of-frame coroutines.
			if (_inFrame) { if (!_toDestroy.Contains(obj)) _toDestroy.Add(obj); }
			else DestroyNow(obj);
		}

		static void DestroyPending()
		{
			while (_toDestroy.Count > 0)
			{
				Object o = _toDestroy[0];
				_toDestroy.RemoveAt(0);
				DestroyNow(o);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj._destroyed) return;
			if (obj is GameObject go)
			{
				if (go._live && go.activeInHierarchy) Disable(go);
				CallOnDestroy(go);
				if (go._transform._parent != null) go._transform._parent._children.Remove(go._transform);
				go._transform._parent = null;
				MarkDestroyed(go);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform here takes its whole object with it; Unity refuses with
				// an error and keeps both.
				if (c is Transform) { DestroyNow(c._go); return; }
				if (c is MonoBehaviour mb)
				{
					mb.StopAllCoroutines();
					if (mb._onEnabled) { mb._onEnabled = false; Call(mb._hooks.OnDisable, mb); }
					if (mb._awoken) Call(mb._hooks.OnDestroy, mb);
				}
				c._destroyed = true;
				c._go._components.Remove(c);
			}
			else obj._destroyed = true;
		}

		static void CallOnDestroy(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
				if (c is MonoBehaviour mb && mb._awoken && !mb._destroyed)
				{
					mb.StopAllCoroutines();
					Call(mb._hooks.OnDestroy, mb);
				}
			foreach (Transform child in go._transform._children.ToArray())
				CallOnDestroy(child._go);
		}

		static void MarkDestroyed(GameObject go)
		{
			go._destroyed = true;
			foreach (Component c in go._components)
			{
				c._destroyed = true;
				if (c is MonoBehaviour mb) mb.StopAllCoroutines();
			}
			foreach (Transform child in go._transform._children)
				MarkDestroyed(child._go);
		}

		// ---------------------------------------------------------------- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner._go._live && !owner._go.activeInHierarchy)
			{
				Log?.Invoke("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { _owner = owner, _routine = routine };
			if (owner._coroutines == null) owner._coroutines = new List<Coroutine>();
			owner._coroutines.Add(c);
			_coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			if (c._done) return;
			c._waitFor = null;
			c._async = null;
			c._endOfFrame = false;
			c._resumeTime = 0f;
			object y;
			try
			{
				if (!c._routine.MoveNext())
				{
					Finish(c);
					return;
				}
				y = c._routine.Current;
			}
			catch (Exception e)
			{
				LogException(e);
				Finish(c);
				return;
			}
			if (c._done) return;
			c._resumeFrame = _frame + 1;
			if (y is WaitForSeconds w) c._resumeTime = _time + w._seconds;
			else if (y is WaitForEndOfFrame)
			{
				c._endOfFrame = true;
				c._resumeFrame = _inFrame && !_inEndOfFrame ? _frame : _frame + 1;
			}
			else if (y is IWait a) c._async = a;
			else if (y is IEnumerator e) y = StartCoroutine(c._owner, e);
			if (y is Coroutine inner && !inner._done)
			{
				c._waitFor = inner;
				if (inner._waiters == null) inner._waiters = new List<Coroutine>();
				inner._waiters.Add(c);
			}
		}

		// A finished coroutine lets the one waiting for it go on at once.
		static void Finish(Coroutine c)
		{
			c._done = true;
			c._owner._coroutines?.Remove(c);
			if (c._waiters == null) return;
			foreach (Coroutine w in c._waiters)
				if (!w._done && w._waitFor == c) Advance(w);
		}

		internal static void AddInvoke(MonoBehaviour target, MethodInfo method, float time)
		{
			_invokes.Add(new Invocation { Target = target, Method = method, Time = _time + time });
		}

		// ---------------------------------------------------------------- scenes and prefabs

		// The scripts' component class of that name (a scene's or a prefab's).
		static Type FindType(string name)
		{
			Type type;
			if (_types.TryGetValue(name, out type)) return type;
			type = Search(name);
			if (type == null)
			{
				try { Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
				type = Search(name);
			}
			_types[name] = type;
			return type;
		}

		static Type Search(string name)
		{
			Type found = null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					if (t == null || t.Name != name || t.IsAbstract || t.IsGenericType || !typeof(Component).IsAssignableFrom(t)) continue;
					if (t.Namespace == null) return t;
					if (found == null) found = t;
				}
			}
			return found;
		}

		/// <summary>Loads the scene now: every object but the DontDestroyOnLoad ones goes, the scene's root object is built.</summary>
		public static void LoadScene(string name)
		{
			// A scene here is one new root object carrying the scripts' component class named like
			// the scene, built at once; Unity builds a scene from its saved objects and finishes
			// SceneManager.LoadScene only on the next frame, which QueueScene gives here through
			// the start of the next Step.
			Type type = FindType(name);
			if (type == null)
			{
				Log?.Invoke("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return;
			}
			_pendingScene = null;
			foreach (GameObject go in _objects.ToArray())
				if (!go._destroyed && go._transform._parent == null && !go._dontDestroy) DestroyNow(go);
			_toDestroy.RemoveAll(o => o._destroyed);
			_sceneName = name;
			GameObject root = new GameObject(name, null);
			CreateComponent(root, type, new List<Type>());
			MakeLive(root);
		}

		internal static void QueueScene(string name)
		{
			_pendingScene = name;
		}

		internal static Object Load(string path)
		{
			Object o;
			if (_resources.TryGetValue(path, out o)) return o;
			string[] parts = path.Split('/');
			string name = parts[parts.Length - 1];
			// A prefab here is a bare object holding the scripts' component class named like the
			// path's last part (no component when no such class exists), and a path under neither
			// Prefabs nor Font gives a new 2x2 Texture2D; Unity's Resources.Load returns the saved
			// asset, or null when none is at that path.
			if (parts[0] == "Prefabs")
			{
				GameObject prefab = new GameObject(name, null);
				prefab._template = true;
				Type type = FindType(name);
				if (type != null) CreateComponent(prefab, type, new List<Type>());
				o = prefab;
			}
			else if (parts[0] == "Font") o = new Font();
			else o = new Texture2D(2, 2);
			o._name = name;
			_resources[path] = o;
			return o;
		}

		internal static void Unload(Object asset)
		{
			foreach (KeyValuePair<string, Object> kv in _resources.ToArray())
				if ((object)kv.Value == asset && !(asset is GameObject)) _resources.Remove(kv.Key);
		}

		// A deep copy of the hierarchy; references inside it point at the copies.
		internal static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? (original as Component)?._go;
			if (source == null) return original.CloneAsset();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Copy(source, null, map);
			copy._name = source._name + "(Clone)";
			foreach (KeyValuePair<Object, Object> kv in map.ToArray())
				if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Component)kv.Value, map);
			MakeLive(copy);
			return map[original];
		}

		static GameObject Copy(GameObject source, GameObject parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source._name, parent);
			go._template = false;
			go._activeSelf = source._activeSelf;
			Transform st = source._transform, t = go._transform;
			t._localPosition = st._localPosition;
			t._localScale = st._localScale;
			t._localEulerAngles = st._localEulerAngles;
			map[source] = go;
			map[st] = t;
			foreach (Component c in source._components)
			{
				if (c is Transform || c._destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n._go = go;
				go._components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source._transform._children)
				if (!child._go._destroyed) Copy(child._go, go, map);
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> _copyFields = new Dictionary<Type, FieldInfo[]>();

		static FieldInfo[] CopyFieldsOf(Type type)
		{
			FieldInfo[] fields;
			if (_copyFields.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && (t != typeof(Behaviour) || f.Name == nameof(Behaviour._enabled)))
						list.Add(f);
			}
			fields = list.ToArray();
			_copyFields[type] = fields;
			return fields;
		}

		// Values and public references are copied; the private lists and tables a script makes for itself
		// start fresh, as a script's unserialized state does in Unity.
		static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in CopyFieldsOf(source.GetType()))
			{
				object v = f.GetValue(source);
				// Unity's Instantiate copies only serialized fields; here private value, string
				// and array fields and private engine-object references are copied too, a public
				// List is rebuilt with its engine objects remapped, and a public field of any
				// other reference type ends up shared by original and copy.
				if (v == null || v is string || f.FieldType.IsValueType) { f.SetValue(copy, v); continue; }
				if (v is Object o) { f.SetValue(copy, Remap(o, map)); continue; }
				if (v is Array a)
				{
					Array n = (Array)a.Clone();
					if (typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
						for (int i = 0; i < n.Length; i++) n.SetValue(Remap((Object)n.GetValue(i), map), i);
					f.SetValue(copy, n);
					continue;
				}
				if (!f.IsPublic) continue;
				if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
				{
					IList n = (IList)Activator.CreateInstance(v.GetType());
					foreach (object item in list) n.Add(item is Object io ? Remap(io, map) : item);
					f.SetValue(copy, n);
					continue;
				}
				f.SetValue(copy, v);
			}
		}

		static Object Remap(Object o, Dictionary<Object, Object> map)
		{
			Object n;
			return (object)o != null && map.TryGetValue(o, out n) ? n : o;
		}
	}
}
