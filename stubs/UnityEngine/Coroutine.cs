// Stand-in for Unity's engine: a running coroutine. yield null resumes next frame, WaitForSeconds
// after its time, a Coroutine once it has finished.
using System.Collections;

namespace UnityEngine
{
	public class Coroutine
	{
		internal IEnumerator routine;
		internal bool done;
		private int frame;
		private float resumeAt;
		private Coroutine waitFor;

		internal Coroutine(IEnumerator routine)
		{
			this.routine = routine;
		}

		internal bool Due
		{
			get { return !done && Time.frameCount > frame && Time.time >= resumeAt && (waitFor == null || waitFor.done); }
		}

		internal void Step()
		{
			if (!routine.MoveNext())
			{
				done = true;
				return;
			}
			frame = Time.frameCount;
			resumeAt = 0f;
			waitFor = routine.Current as Coroutine;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			if (wait != null)
				resumeAt = Time.time + wait.seconds;
		}
	}
}
