// Stand-in for the MovementEffects coroutine package: coroutines that yield the time to resume at.
// Nothing drives it but the host, whose frames call Timing.Update.
using System.Collections.Generic;
using System.Linq;

namespace MovementEffects
{
    public struct CoroutineHandle
    {
        internal int m_id;
    }

    public static class Timing
    {
        private static readonly Dictionary<int, IEnumerator<float>> s_coroutines = new Dictionary<int, IEnumerator<float>>();
        private static float s_time;
        private static int s_lastId;

        /// <summary>
        /// Runs the first step at once.
        /// </summary>
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            CoroutineHandle handle = new CoroutineHandle { m_id = ++s_lastId };
            s_coroutines[handle.m_id] = coroutine;
            Step(handle.m_id);
            return handle;
        }

        /// <summary>
        /// Harmless on a default or finished handle.
        /// </summary>
        public static void KillCoroutines(CoroutineHandle handle)
        {
            s_coroutines.Remove(handle.m_id);
        }

        /// <summary>
        /// The time to resume at.
        /// </summary>
        public static float WaitForSeconds(float waitTime)
        {
            return s_time + waitTime;
        }

        /// <summary>
        /// Host hook for one frame: moves the clock on and resumes every coroutine that is due.
        /// </summary>
        public static void Update(float deltaTime)
        {
            s_time += deltaTime;
            foreach (int id in s_coroutines.Keys.ToArray())
            {
                if (s_coroutines.TryGetValue(id, out IEnumerator<float> coroutine) && coroutine.Current <= s_time)
                {
                    Step(id);
                }
            }
        }

        private static void Step(int id)
        {
            if (!s_coroutines[id].MoveNext())
            {
                s_coroutines.Remove(id);
            }
        }
    }
}
