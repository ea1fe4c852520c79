// Stand-in for the maker's framework (Ixlelin.Framework), which can't be had: only the members that src/ calls.
using System;
using System.Collections.Generic;

namespace Ixlelin.Framework
{
    /// <summary>A bag of strings; a missing key reads as "".</summary>
    public class VContexts
    {
        private Dictionary<string, string> _Values = new Dictionary<string, string>();

        public string this[string key]
        {
            get { return getValue(key); }
            set { _Values[key] = value ?? ""; }
        }

        public string getValue(string key)
        {
            string value;
            return _Values.TryGetValue(key, out value) ? value : "";
        }

        public int getInteger(string key)
        {
            int value;
            int.TryParse(getValue(key), out value);
            return value;
        }

        public bool getBoolean(string key)
        {
            string value = getValue(key).ToUpperInvariant();
            return value == "YES" || value == "TRUE" || value == "1";
        }

        public int Count { get { return _Values.Count; } }

        internal IEnumerable<string> Keys { get { return _Values.Keys; } }
    }

    /// <summary>A business error of one field: its name, the error code and a reference value.</summary>
    public class LogisticException : Exception
    {
        public LogisticException(string name, string logistic, string refx)
            : base(name + " " + logistic + " " + refx)
        {
            Name = name;
            Logistic = logistic;
            Refx = refx;
        }

        public string Name { get; private set; }
        public string Logistic { get; private set; }
        public string Refx { get; private set; }
    }
}
