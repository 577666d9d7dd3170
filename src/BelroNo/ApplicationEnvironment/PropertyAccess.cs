/*
 * Takes a one-time snapshot of an owner object's public properties at construction and serves the
 * values by property name, as strings or typed values, with caller-supplied fallbacks. Load is
 * called only from the constructor, so later changes to the owner are not seen.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

using BelroNo.Globals;

namespace BelroNo.ApplicationEnvironment
{
    public class PropertyAccess : IGetStringValue
    {
        private object _owner;
        private Dictionary<string, object> _loadedProperties;

        public string GetStringValue(string key, string defaultValue)
        {
            string result = defaultValue;
            // A property that exists but holds null gives defaultValue, not null.
            if (_loadedProperties.ContainsKey(key) && _loadedProperties[key] != null)
            {
                result = _loadedProperties[key]?.ToString();
            }
            return result;
        }

        public string[] GetStringValues(string key, string[] defaultValues)
        {
            // Gives back at most one element; a missing or null property gives defaultValues.
            string? singleValue = GetStringValue(key, null);
            if (singleValue is not null)
            {
                return new string[] { singleValue };
            }
            else
            {
                return defaultValues;
            }
        }

        public string Description { get; set; }

        public T GetValue<T>(string key, T defaultValue)
        {
            object? result = defaultValue;
            if (_loadedProperties.ContainsKey(key))
            {
                result = _loadedProperties[key];
                // Types must match exactly. A stored int read as long, or a derived object read as
                // its base type, falls back to defaultValue, and so does a stored null.
                if (typeof(T) != result?.GetType())
                {
                    result = defaultValue;
                }
            }
            return (T)result;
        }

        public PropertyAccess(object owner)
        {
            this._owner = owner;
            this.Description = "Properties";
            this._loadedProperties = new Dictionary<string, object>();
            Load();
        }

        private void Load()
        {
            this._loadedProperties.Clear();
            // GetProperties returns public instance and static properties; an indexer holds no
            // single value, so it is passed over.
            foreach (PropertyInfo propertyInfo in _owner.GetType().GetProperties())
            {
                if (propertyInfo.GetIndexParameters().Length == 0)
                {
                    // GetValue runs each getter, so a getter that throws makes the constructor
                    // throw.
                    this._loadedProperties.Add(propertyInfo.Name, propertyInfo.GetValue(_owner, null));
                }
            }
        }
    }
}
