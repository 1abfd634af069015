// Stand-in for Chronos' GlobalClock: only the local time scale (1 forward, 0 paused, negative rewinds).
using UnityEngine;

namespace Chronos
{
    public class GlobalClock : MonoBehaviour
    {
        public float localTimeScale = 1f;
    }
}
