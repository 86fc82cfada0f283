// Stand-in for UnityEngine.YieldInstruction, Coroutine and WaitForSeconds (Unity engine, not available here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // A running coroutine; the frame loop (Engine) resumes it.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal int resumeFrame;
        internal double resumeTime = double.NegativeInfinity;
        internal Coroutine waitingOn;   // a coroutine this one waits for
        internal Coroutine nested;      // the nested IEnumerator it runs (stopped with it)
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
