/*
 * Holds string settings in a key–value dictionary that derived classes read through GetSetting and
 * write through AddSetting. Both helpers tolerate the dictionary having been replaced with null
 * through the Settings setter: a read then yields an empty string, and a write creates a fresh
 * dictionary.
 */
using System;
using System.Collections.Generic;

namespace FormConversion.Shared.Configuration
{
    public class ConfigurationBase: System.IDisposable
    {
        private Dictionary<string, string> _settings;

        public ConfigurationBase()
        {
            _settings = new Dictionary<string, string>();
        }

        ~ConfigurationBase()
        {
            Dispose(false);

        }

        /// <summary>
        /// The setter accepts null, which is why GetSetting and AddSetting both check the field
        /// before using it.
        /// </summary>
        public Dictionary<string, string> Settings { get => _settings; set => _settings = value; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only clears the entries. The dictionary object stays in place, so the instance can still
        /// be read from afterwards.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _settings?.Clear();
            }
        }

        /// <summary>
        /// Returns string.Empty both for a missing key and for a null dictionary, so callers cannot
        /// tell an absent setting from one stored as empty.
        /// </summary>
        protected string GetSetting(string key)
        {
            var result = string.Empty;

            if (_settings != null)
            {
                if (_settings.ContainsKey(key))
                {
                    result = _settings[key];
                }   
            }
            
            return result;
        }

        /// <summary>
        /// Adding an existing key overwrites its value instead of throwing, so the last write wins.
        /// </summary>
        protected void AddSetting(string key, string value)
        {
            if (_settings == null)
            {
                _settings = new Dictionary<string, string>();
            }

            if (_settings.ContainsKey(key))
            {
                _settings[key] = value;
            }
            else
            {
                _settings.Add(key, value);
            }
        }
    }
}
