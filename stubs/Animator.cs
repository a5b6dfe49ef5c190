// Stand-in for the Unity engine's Animator. There are no clips: a trigger raises, after the time the
// host gives it, the animation event (a message to the object) that its clip would raise.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, List<(float Time, string Message)>> _events = new Dictionary<string, List<(float, string)>>();
        readonly Dictionary<string, List<EngineHost.Timer>> _pending = new Dictionary<string, List<EngineHost.Timer>>();

        /// <summary>Host hook: the clip that trigger starts sends message to the object after time.</summary>
        public void OnTrigger(string trigger, float time, string message)
        {
            if (!_events.ContainsKey(trigger))
            {
                _events[trigger] = new List<(float, string)>();
            }
            _events[trigger].Add((time, message));
        }

        public void SetTrigger(string name)
        {
            if (!_events.TryGetValue(name, out var events))
            {
                return;
            }
            var timers = _pending[name] = new List<EngineHost.Timer>();
            foreach (var e in events)
            {
                timers.Add(EngineHost.Schedule(this, e.Time, () => gameObject.SendMessage(e.Message)));
            }
        }

        public void ResetTrigger(string name)
        {
            if (_pending.TryGetValue(name, out var timers))
            {
                EngineHost.Timers.RemoveAll(timers.Contains);
            }
        }
    }
}
