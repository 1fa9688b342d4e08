// Stand-in for the Spine runtime's Animation, Event and EventData. The skeletons' art is blank, so an
// animation lasts StandInDuration seconds and carries the events the game's art keys by name:
// attacks hit (ATK_EVT) halfway, skills show their effect (EFF_EVT) then hit (SK_EVT), the rebirth
// "niepan" shows its effect, and a skeleton's default animation "animation" fires "baozha".
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public const float StandInDuration = 1f;

        static readonly string[][] standInEvents =
        {
            new[] { "attack", "ATK_EVT" },
            new[] { "skill", "EFF_EVT", "SK_EVT" },
            new[] { "niepan", "EFF_EVT" },
            new[] { "animation", "baozha" },
        };

        public string name;
        public float duration = StandInDuration;
        internal readonly List<Event> events = new List<Event>();

        public Animation(string name)
        {
            this.name = name;
            foreach (string[] rule in standInEvents)
            {
                if (name == null || !name.StartsWith(rule[0]))
                    continue;
                for (int i = 1; i < rule.Length; i++)
                    events.Add(new Event(new EventData(rule[i]), duration * i / rule.Length));
            }
        }
    }

    public class EventData
    {
        public string name;

        public EventData(string name)
        {
            this.name = name;
        }
    }

    public class Event
    {
        public EventData Data;
        public float Time;

        public Event(EventData data, float time)
        {
            Data = data;
            Time = time;
        }
    }
}
