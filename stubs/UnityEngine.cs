// Stand-in for the Unity engine and the Android player behind it, which cannot run here: only the
// members that src/ calls. What the engine or the Java side would do with a call is written as one
// console line through Debug.Log; the Java side never answers by itself.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class GameObject
	{
		public string name;

		public T AddComponent<T>() where T : MonoBehaviour, new()
		{
			T component = new T();
			component.gameObject = this;
			return component;
		}
	}

#pragma warning disable 660, 661
	// As in the engine, a component that AddComponent did not make (one made with new) compares
	// equal to null.
	public class MonoBehaviour
	{
		public GameObject gameObject { get; internal set; }

		public static bool operator ==(MonoBehaviour a, MonoBehaviour b)
		{
			bool aNull = (object)a == null || a.gameObject == null;
			bool bNull = (object)b == null || b.gameObject == null;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(MonoBehaviour a, MonoBehaviour b)
		{
			return !(a == b);
		}

		public static void DontDestroyOnLoad(object target)
		{
		}

		public static void Destroy(object obj)
		{
		}
	}

	public static class Application
	{
		public static void LoadLevel(string name)
		{
			Debug.Log("LoadLevel(" + name + ")");
		}

		public static void Quit()
		{
			Debug.Log("Quit()");
		}
	}

	public enum ScreenOrientation
	{
		Landscape
	}

	public static class Screen
	{
		public static ScreenOrientation orientation { get; set; }
	}

	public class AndroidJavaObject : IDisposable
	{
		public void Call(string methodName, params object[] args)
		{
			Debug.Log(methodName + "(" + string.Join(", ", args) + ")");
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}

		public T GetStatic<T>(string fieldName) where T : new()
		{
			return new T();
		}
	}
}
