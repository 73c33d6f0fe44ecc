/*
 * Stand-in for the Unity 3 engine: the host's side. EngineLoop plays the part of the player and
 * its scene files: it registers and builds scenes, runs frames (fixed steps, Update, coroutines,
 * Invoke timers, LateUpdate, then destroys and level loads) and calls the scripts' messages by
 * name, as Unity 3 did. It is not Unity's API; the example and the tests drive the game with it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal sealed class Timer
		{
			internal readonly MonoBehaviour owner;
			internal readonly string method;
			internal readonly float time;

			internal Timer(MonoBehaviour owner, string method, float time)
			{
				this.owner = owner;
				this.method = method;
				this.time = time;
			}
		}

		internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroys = new List<Object>();
		internal static readonly List<Timer> invokes = new List<Timer>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		private static bool building;
		internal static string pendingLevel;
		internal static int frameCount;
		internal static double fixedTime;

		/// <summary>Tells that Application.Quit was called.</summary>
		public static bool HasQuit { get; internal set; }

		/// <summary>Registers a scene as the build settings list it; its index is its place in the order.</summary>
		public static void AddScene(string name, Action build)
		{
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		/// <summary>Loads the scene at once: the old scene's objects go, the new one is built, then Awake runs.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject gameObject in sceneObjects.ToArray())
			{
				if (gameObject.transform.parent == null)
				{
					DestroyNow(gameObject);
				}
			}
			int index = scenes.FindIndex(s => s.Key == name);
			Application.loadedLevelName = name;
			// Here a name that is not listed still clears the old scene and gets an index equal to
			// the scene count. Unity instead logs an error and does not load a level that is
			// missing from the build settings.
			Application.loadedLevel = index >= 0 ? index : scenes.Count;
			if (index >= 0)
			{
				building = true;
				try
				{
					scenes[index].Value();
				}
				finally
				{
					building = false;
				}
			}
			foreach (GameObject gameObject in sceneObjects.ToArray())
			{
				if (gameObject.active)
				{
					AwakeObject(gameObject);
				}
			}
		}

		/// <summary>Turns a built object, with its children, into a prefab asset.</summary>
		public static void MakePrefab(GameObject gameObject)
		{
			gameObject.isPrefab = true;
			sceneObjects.Remove(gameObject);
			foreach (Transform child in gameObject.transform.Children())
			{
				MakePrefab(child.gameObject);
			}
		}

		/// <summary>Gives a fresh engine: no objects, prefabs, scenes, time or input.</summary>
		public static void Reset()
		{
			sceneObjects.Clear();
			pendingDestroys.Clear();
			invokes.Clear();
			coroutines.Clear();
			scenes.Clear();
			pendingLevel = null;
			frameCount = 0;
			fixedTime = 0;
			HasQuit = false;
			Time.time = 0;
			Time.deltaTime = 0;
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
			Input.Clear();
			Screen.showCursor = true;
			Screen.width = 1024;
			Screen.height = 768;
			QualitySettings.currentLevel = QualityLevel.Fantastic;
		}

		public static void Step()
		{
			Step(0.02f);
		}

		/// <summary>Runs one frame.</summary>
		public static void Step(float deltaTime)
		{
			frameCount++;
			Time.time += deltaTime;
			foreach (MonoBehaviour behaviour in Live())
			{
				if (!behaviour.started)
				{
					behaviour.started = true;
					Message(behaviour, "Start", null);
				}
			}
			while (fixedTime + Time.fixedDeltaTime <= Time.time + 0.0001)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				foreach (GameObject gameObject in sceneObjects.ToArray())
				{
					Rigidbody body = gameObject.rigidbody;
					if (gameObject.active && body != null && !body.sleeping)
					{
						// Here a body moves only by its velocity on each fixed step, whereas
						// Unity's physics also applies gravity and collisions.
						gameObject.transform.position += body.velocity * Time.fixedDeltaTime;
					}
				}
				Resume(c => c.waitsForFixed);
			}
			Time.deltaTime = deltaTime;
			Broadcast("Update");
			foreach (Timer timer in invokes.ToArray())
			{
				if (timer.time <= Time.time)
				{
					invokes.Remove(timer);
					if (timer.owner)
					{
						Message(timer.owner, timer.method, null);
					}
				}
			}
			Resume(c => !c.waitsForFixed && c.readyFrame <= frameCount && c.resumeTime <= Time.time);
			Broadcast("LateUpdate");
			foreach (Object obj in pendingDestroys.ToArray())
			{
				DestroyNow(obj);
			}
			pendingDestroys.Clear();
			Input.EndFrame();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
		}

		/// <summary>Runs frames until that much game time has passed.</summary>
		public static void Run(float seconds)
		{
			float end = Time.time + seconds - 0.0001f;
			while (Time.time < end && !HasQuit)
			{
				Step();
			}
		}

		internal static void Register(GameObject gameObject)
		{
			sceneObjects.Add(gameObject);
		}

		internal static Type FindType(string className)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				foreach (Type type in SafeTypes(assembly))
				{
					if (type.Name == className && typeof(Component).IsAssignableFrom(type))
					{
						return type;
					}
				}
			}
			throw new ArgumentException("No component class named " + className);
		}

		private static Type[] SafeTypes(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return e.Types.Where(t => t != null).ToArray();
			}
		}

		/// <summary>Adds a new component to its object, as Unity's serializer would leave it.</summary>
		internal static void Attach(GameObject gameObject, Component component)
		{
			component.gameObject = gameObject;
			if (component is MonoBehaviour)
			{
				foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					if (field.FieldType == typeof(string) && field.GetValue(component) == null)
					{
						field.SetValue(component, "");
					}
				}
			}
			gameObject.components.Add(component);
			if (!building && !gameObject.isPrefab && gameObject.active && sceneObjects.Contains(gameObject))
			{
				AwakeObject(gameObject);
			}
		}

		/// <summary>Awake (then a UnityScript behaviour's Main) for every behaviour of the object not yet awake.</summary>
		internal static void AwakeObject(GameObject gameObject)
		{
			foreach (Component component in gameObject.components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null && !behaviour.awoken && gameObject.active && !gameObject.destroyed)
				{
					behaviour.awoken = true;
					Message(behaviour, "Awake", null);
					Message(behaviour, "Main", null);
				}
			}
		}

		private static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject gameObject in sceneObjects.ToArray())
			{
				if (gameObject.active && !gameObject.destroyed)
				{
					foreach (Component component in gameObject.components.ToArray())
					{
						MonoBehaviour behaviour = component as MonoBehaviour;
						if (behaviour != null && behaviour.enabled && behaviour.awoken)
						{
							live.Add(behaviour);
						}
					}
				}
			}
			return live;
		}

		private static void Broadcast(string message)
		{
			foreach (MonoBehaviour behaviour in Live())
			{
				if (behaviour.started && behaviour.owner.active && !behaviour.destroyed && behaviour.enabled)
				{
					Message(behaviour, message, null);
				}
			}
		}

		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		private static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			MethodInfo found;
			if (!methods.TryGetValue(key, out found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				}
				methods[key] = found;
			}
			return found;
		}

		/// <summary>Calls a method by name (private and inherited ones too) and returns its result.</summary>
		internal static object Call(MonoBehaviour behaviour, string name, object value)
		{
			MethodInfo method = FindMethod(behaviour.GetType(), name);
			if (method == null)
			{
				return null;
			}
			try
			{
				return method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				// Here the script's exception leaves Step and ends the frame. Unity instead logs
				// an exception thrown from a script message and carries on with the frame.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		/// <summary>Sends a message: a method returning IEnumerator runs as a coroutine, as Start can in Unity.</summary>
		internal static void Message(MonoBehaviour behaviour, string name, object value)
		{
			IEnumerator routine = Call(behaviour, name, value) as IEnumerator;
			if (routine != null)
			{
				StartCoroutine(behaviour, null, routine);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string name, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine();
			coroutine.owner = owner;
			coroutine.name = name;
			coroutine.routine = routine;
			coroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		private static void Advance(Coroutine coroutine)
		{
			if (!coroutine.routine.MoveNext())
			{
				Finish(coroutine);
				return;
			}
			object yielded = coroutine.routine.Current;
			coroutine.readyFrame = frameCount + 1;
			coroutine.resumeTime = 0;
			coroutine.waitsForFixed = yielded is WaitForFixedUpdate;
			WaitForSeconds wait = yielded as WaitForSeconds;
			if (wait != null)
			{
				coroutine.resumeTime = Time.time + wait.seconds;
			}
		}

		private static void Finish(Coroutine coroutine)
		{
			coroutine.done = true;
			coroutines.Remove(coroutine);
		}

		private static void Resume(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (!coroutine.done && ready(coroutine))
				{
					Advance(coroutine);
				}
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutine.owner == owner && (name == null || coroutine.name == name))
				{
					Finish(coroutine);
				}
			}
		}

		internal static void StopCoroutinesOf(GameObject gameObject)
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (ReferenceEquals(coroutine.owner.owner, gameObject))
				{
					Finish(coroutine);
				}
			}
		}

		private static void DestroyNow(Object obj)
		{
			GameObject gameObject = obj as GameObject;
			Component component = obj as Component;
			if (gameObject != null)
			{
				foreach (Transform child in gameObject.transform.Children())
				{
					DestroyNow(child.gameObject);
				}
				gameObject.transform.Detach();
				StopCoroutinesOf(gameObject);
				sceneObjects.Remove(gameObject);
				foreach (Component part in gameObject.components)
				{
					part.destroyed = true;
				}
			}
			else if (component != null && !(component is Transform))
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null)
				{
					StopCoroutines(behaviour, null);
				}
				component.gameObject.components.Remove(component);
			}
			obj.destroyed = true;
		}

		/// <summary>Instantiate: copies the object and its children, references into the copy pointing at the copies.</summary>
		internal static Object Copy(Object original, Vector3? position, Quaternion? rotation)
		{
			Component originalComponent = original as Component;
			GameObject source = originalComponent != null ? originalComponent.gameObject : original as GameObject;
			if (source == null)
			{
				throw new ArgumentException("Only GameObjects and components can be instantiated here");
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool wasBuilding = building;
			building = true;
			GameObject copy;
			try
			{
				copy = CopyTree(source, null, map);
				foreach (KeyValuePair<object, object> pair in map.ToArray())
				{
					if (pair.Key is Component && !(pair.Key is Transform))
					{
						CopyFields((Component)pair.Key, (Component)pair.Value, map);
					}
				}
			}
			finally
			{
				building = wasBuilding;
			}
			copy.name = source.name + "(Clone)";
			if (source.isPrefab)
			{
				copy.SetActiveFlag(true);
			}
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localRotation = rotation ?? source.transform.rotation;
			if (!building)
			{
				foreach (object made in map.Values)
				{
					if (made is GameObject && ((GameObject)made).active)
					{
						AwakeObject((GameObject)made);
					}
				}
			}
			return originalComponent != null ? (Object)map[originalComponent] : copy;
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.SetActiveFlag(source.active);
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null)
			{
				copy.transform.parent = parent;
			}
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component component in source.components)
			{
				if (!(component is Transform))
				{
					Component made = (Component)Activator.CreateInstance(component.GetType());
					made.gameObject = copy;
					copy.components.Add(made);
					map[component] = made;
				}
			}
			foreach (Transform child in source.transform.Children())
			{
				CopyTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		private static void CopyFields(Component source, Component copy, Dictionary<object, object> map)
		{
			bool engineType = source.GetType().Assembly == typeof(EngineLoop).Assembly;
			for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Here only the public fields of game scripts are copied, so a private field
					// marked SerializeField keeps its default, although Unity's Instantiate copies
					// it.
					if ((field.IsPublic || engineType) && !field.IsInitOnly && type != typeof(MonoBehaviour))
					{
						object value = field.GetValue(source);
						object mapped;
						if (value != null && map.TryGetValue(value, out mapped))
						{
							value = mapped;
						}
						// A list or array is handed over as the same object, so the original and
						// the copy share it. Unity's Instantiate gives the copy its own copy of a
						// serialized array or list.
						field.SetValue(copy, value);
					}
				}
			}
			copy.Copied();
		}
	}
}
