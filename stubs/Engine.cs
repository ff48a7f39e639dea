// Stand-in for the Unity engine's player loop: scenes built by a builder registered for their
// build index, Awake, Start and Update found by name, Invoke and coroutines on scaled time, and a
// fixed frame time. The host calls Register, Load and Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public const float FrameTime = 0.02f;
		/// <summary>Set by Application.Quit.</summary>
		public static bool quitting;
		internal static int loaded = -1, pending = -1;
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly Dictionary<int, Action> builders = new Dictionary<int, Action> ();
		/// <summary>Scaled seconds since the start: a time scale of 0 stalls it.</summary>
		static double clock;
		/// <summary>Invokes and coroutines waiting for their time.</summary>
		static readonly List<(Action run, double due)> timers = new List<(Action, double)> ();

		public static void Register (int index, Action build) { builders [index] = build; }

		/// <summary>Drops the last scene's objects, invokes and coroutines, builds the scene and wakes it.</summary>
		public static void Load (int index) {
			objects.Clear ();
			timers.Clear ();
			loaded = index;
			pending = -1;
			builders [index] ();
			Wake ();
		}

		public static void Frame () {
			Time.frameCount++;
			clock += Time.deltaTime;
			Wake ();
			foreach (MonoBehaviour b in Behaviours ().Where (b => !b.started)) {
				b.started = true;
				Call (b, "Start");
			}
			foreach (MonoBehaviour b in Behaviours ())
				Call (b, "Update");
			foreach (var timer in timers.Where (t => t.due <= clock + 1e-6).ToList ()) {
				timers.Remove (timer);
				timer.run ();
			}
			Input.EndFrame ();
			if (pending >= 0)
				Load (pending);
		}

		static MonoBehaviour[] Behaviours () { return Object.FindObjectsOfType (typeof (MonoBehaviour)).Cast<MonoBehaviour> ().ToArray (); }

		static void Wake () {
			foreach (MonoBehaviour b in Behaviours ().Where (b => !b.awoken)) {
				b.awoken = true;
				Call (b, "Awake");
			}
		}

		internal static void Schedule (MonoBehaviour target, string method, float delay) { timers.Add ((() => Call (target, method), clock + delay)); }

		/// <summary>Runs a coroutine to its next yield, and resumes it when its wait is over.</summary>
		internal static void Step (IEnumerator routine) {
			Guard (() => {
				if (routine.MoveNext ())
					timers.Add ((() => Step (routine), clock + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
			});
		}

		/// <summary>Calls the named method, public or not, if the target has it; an exception is logged, as Unity logs it.</summary>
		public static void Call (object target, string method, object value = null) {
			MethodInfo m = target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				Guard (() => m.Invoke (target, m.GetParameters ().Length == 0 ? null : new [] { value }));
		}

		static void Guard (Action action) {
			try {
				action ();
			} catch (Exception e) {
				Console.Error.WriteLine (e is TargetInvocationException ? e.InnerException : e);
			}
		}
	}
}
