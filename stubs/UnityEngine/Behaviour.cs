// Stand-in for UnityEngine's Behaviour, MonoBehaviour, Coroutine and the yield instructions (engine stand-in, not the real engine).
using System.Collections;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                if (gameObject != null)
                {
                    EngineHost.Sync(gameObject);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledFlag && gameObject != null && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Player-loop state, kept by EngineHost.
        internal bool awoken;
        internal bool onEnableCalled;
        internal bool started;
        internal bool startQueued;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = EngineHost.CallMessage(this, methodName) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: no coroutine " + methodName + " on " + GetType().Name);
                return null;
            }
            return EngineHost.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this)
            {
                routine.Stop();
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            EngineHost.StopCoroutines(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // A running coroutine: a stack of enumerators (nested ones on top) and what the top one waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly System.Collections.Generic.List<IEnumerator> stack = new System.Collections.Generic.List<IEnumerator>();
        internal object waitingFor;
        internal float resumeTime;
        internal int lastStepFrame;
        internal bool finished;

        internal Coroutine()
        {
        }

        internal void Stop()
        {
            finished = true;
            stack.Clear();
        }
    }
}
