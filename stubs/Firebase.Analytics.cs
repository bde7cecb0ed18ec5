// Stand-in for Firebase Analytics (a service): no server; each event is printed and kept in
// FirebaseAnalytics.loggedEvents for the host to read.
using System;
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public class Parameter
    {
        /// <summary>
        /// Only the long constructor is public in this stub; Firebase's Parameter also has public
        /// constructors taking string and double values.
        /// </summary>
        public Parameter(string parameterName, long parameterValue) : this(parameterName, (object)parameterValue) { }

        internal Parameter(string parameterName, object parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        public string name { get; }
        public object value { get; }

        public override string ToString() => name + "=" + value;
    }

    public static class FirebaseAnalytics
    {
        public const string EventLevelUp = "level_up";
        public const string ParameterLevel = "level";

        public static readonly List<KeyValuePair<string, Parameter[]>> loggedEvents = new List<KeyValuePair<string, Parameter[]>>();

        public static void LogEvent(string name) => LogEvent(name, new Parameter[0]);
        public static void LogEvent(string name, string parameterName, long parameterValue) => LogEvent(name, new Parameter(parameterName, parameterValue));
        public static void LogEvent(string name, string parameterName, double parameterValue) => LogEvent(name, new Parameter(parameterName, (object)parameterValue));
        public static void LogEvent(string name, string parameterName, string parameterValue) => LogEvent(name, new Parameter(parameterName, (object)parameterValue));

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            loggedEvents.Add(new KeyValuePair<string, Parameter[]>(name, parameters));
            Console.WriteLine("[Analytics] " + name + "(" + string.Join<Parameter>(", ", parameters) + ")");
        }
    }
}
