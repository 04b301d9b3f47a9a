// Stand-in for Unity Analytics: a custom event is logged as one line "Analytics: <name> k=v k=v".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    /// <summary>Analytics events.</summary>
    public static class AnalyticsEvent
    {
        /// <summary>Logs the event with its parameters.</summary>
        public static void Custom(string customEventName, IDictionary<string, object> eventData = null)
        {
            IEnumerable<string> pairs = (eventData ?? new Dictionary<string, object>())
                .Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
            Debug.Log(string.Join(" ", new[] { "Analytics:", customEventName }.Concat(pairs)));
        }
    }
}
