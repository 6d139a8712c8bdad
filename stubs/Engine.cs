// A stand-in for the part of Unity that runs the scripts: each frame it calls the messages of the
// scripts on active objects, by name whether public or private, and runs coroutines and Invoke in
// scaled time. The host builds the scene, sets the input and calls Frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public IEnumerator steps;
			public float wait;
		}

		static readonly List<Routine> routines = new List<Routine>();

		// Unloads the scene, as loading a level does.
		public static void Reset()
		{
			GameObject.live.Clear();
			routines.Clear();
			Input.touches = new Touch[0];
			Application.levelToLoad = -1;
		}

		// One frame of step seconds; a click, in screen pixels from the bottom left, reaches the
		// OnGUI buttons and the OnMouseUp of the scripts whose GUITexture it hits.
		public static void Frame(float step = 0.02f, Vector2? click = null)
		{
			Time.deltaTime = step * Time.timeScale;
			foreach (MonoBehaviour behaviour in Live())
				if (!behaviour.awake) {
					behaviour.awake = true;
					Call(behaviour, "Awake");
				}
			foreach (MonoBehaviour behaviour in Live())
				if (!behaviour.started) {
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			foreach (MonoBehaviour behaviour in Live()) {
				GUITexture texture = behaviour.gameObject.GetComponent<GUITexture>();
				if (click.HasValue && texture != null && texture.HitTest(click.Value))
					Call(behaviour, "OnMouseUp");
			}
			Broadcast("FixedUpdate");
			Broadcast("Update");
			foreach (Routine routine in routines.ToArray()) {
				routine.wait -= Time.deltaTime;
				if (routine.wait <= 0)
					Step(routine);
			}
			GUI.shown.Clear();
			GUI.click = click;
			Broadcast("OnGUI");
			GUI.click = null;
		}

		// The scripts on active objects, each checked as it comes, since a message may hide an object.
		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject gameObject in GameObject.live.ToArray())
				foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
					if (gameObject.active)
						yield return behaviour;
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour behaviour in Live())
				if (behaviour.started)
					Call(behaviour, message);
		}

		internal static void Call(MonoBehaviour behaviour, string message, params object[] args)
		{
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				return;
			IEnumerator steps = method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null) as IEnumerator;
			if (steps != null)
				StartCoroutine(steps);
		}

		internal static void StartCoroutine(IEnumerator steps)
		{
			Routine routine = new Routine { steps = steps };
			routines.Add(routine);
			Step(routine);
		}

		static void Step(Routine routine)
		{
			if (routine.steps.MoveNext()) {
				WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
				routine.wait = wait == null ? 0 : wait.seconds;
			} else {
				routines.Remove(routine);
			}
		}
	}
}
