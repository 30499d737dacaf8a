// Part of the plain stand-in for Unity (see UnityEngine.cs): the engine's frame loop on a simulated
// clock, and the trigger messages that its physics would send.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// A frame moves the clock one step, calls Awake on new behaviours, then Start, then Update,
	/// resumes the coroutines whose wait is over, calls LateUpdate, then OnGUI, then carries out the
	/// Destroy calls that are due. The start sets click, hold and touch for the next frame.
	/// </summary>
	public static class Engine {
		public const double step = 1.0 / 60;
		public static double time;
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly List<(string kind, Rect rect, string text)> drawn = new List<(string, Rect, string)>();
		public static string click;
		public static string hold;
		public static bool touch;
		internal static readonly List<MonoBehaviour> fresh = new List<MonoBehaviour>();
		internal static readonly List<(Object target, double due)> doomed = new List<(Object, double)>();
		private static readonly List<(MonoBehaviour owner, IEnumerator routine, double due)> waiting = new List<(MonoBehaviour, IEnumerator, double)>();

		public static void Reset (){
			objects.Clear();
			drawn.Clear();
			fresh.Clear();
			doomed.Clear();
			waiting.Clear();
			time = 0;
			click = hold = null;
			touch = false;
			Application.loadedLevelName = null;
		}

		public static void Frame (){
			time += step;
			Input.touchCount = touch ? 1 : 0;
			touch = false;
			var born = fresh.ToList();
			fresh.Clear();
			foreach(var b in born) Send(b, "Awake");
			foreach(var b in born) Send(b, "Start");
			foreach(var b in Behaviours()) Send(b, "Update");
			foreach(var w in waiting.Where(w => Due(w.due)).ToList()){
				waiting.Remove(w);
				if(objects.Contains(w.owner.gameObject)) Resume(w.owner, w.routine);
			}
			foreach(var b in Behaviours()) Send(b, "LateUpdate");
			drawn.Clear();
			foreach(var b in Behaviours()) Send(b, "OnGUI");
			click = null;
			foreach(var d in doomed.Where(d => Due(d.due)).ToList()){
				doomed.Remove(d);
				if(d.target is GameObject g) objects.Remove(g);
				else if(d.target is Component c) c.gameObject.components.Remove(c);
			}
		}

		/// <summary>The other collider enters the triggers of the live objects with this name.</summary>
		public static void Enter (Collider other, string name){
			foreach(var b in Behaviours().Where(b => b.name == name)) Send(b, "OnTriggerEnter", other);
		}

		/// <summary>Runs a coroutine up to its next yield, a WaitForSeconds.</summary>
		internal static void Resume (MonoBehaviour owner, IEnumerator routine){
			if(routine.MoveNext()) waiting.Add((owner, routine, time + ((WaitForSeconds)routine.Current).seconds));
		}

		private static bool Due (double due){ return due <= time + 1e-6; }

		private static List<MonoBehaviour> Behaviours (){
			return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => !fresh.Contains(b)).ToList();
		}

		private static void Send (MonoBehaviour b, string message, params object[] args){
			b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
		}
	}
}
