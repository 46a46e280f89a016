// Stand-in for Unity's engine (UnityEngine): Coroutine and the yield instructions the scripts wait on.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal float resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool ReadyInUpdate()
        {
            switch (wait)
            {
                case null:
                    return true;
                case WaitForSeconds _:
                    return Time.time >= resumeAt - 1e-5f;
                case Coroutine other:
                    return other.done;
                case WaitForEndOfFrame _:
                case WaitForFixedUpdate _:
                    return false;
                default:
                    // Any other yielded object resumes on the next frame here, whereas Unity waits
                    // for an AsyncOperation to finish.
                    return true;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
