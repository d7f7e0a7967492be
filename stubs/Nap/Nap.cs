// Stand-in for the Nap preferences library, which no package registry serves: only the members
// that Peldazo.Preferences calls. Each node is a key under HKEY_CURRENT_USER\Software\Nap, and its
// values are kept there as text (Mono keeps that registry in files).
using System;
using System.Globalization;
using Microsoft.Win32;
using Nap.Event;
using Nap.Store;

namespace Nap
{
    public interface IPreferencesNode
    {
        event PreferenceChangeEventHandler PreferenceChanged;
        IPreferencesNode GetNodeForPath(string path);
        bool GetBoolean(string key, bool defaultValue);
        string GetString(string key, string defaultValue);
        int GetInt32(string key, int defaultValue);
        void set_Value(string key, object value);
        void RemoveAllPreferences();
    }

    public static class PreferencesFactory
    {
        public static IPreferencesNode GetUserRootNode(RegistryStore store)
        {
            return store.GetNode(string.Empty);
        }
    }
}

namespace Nap.Event
{
    public class PreferenceChangeEventArgs : EventArgs
    {
        public PreferenceChangeEventArgs(string key, object value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; private set; }
        public object Value { get; private set; }
    }

    public delegate void PreferenceChangeEventHandler(object sender, PreferenceChangeEventArgs e);
}

namespace Nap.Store
{
    public class RegistryStore
    {
        public static readonly RegistryStore Instance = new RegistryStore();

        internal IPreferencesNode GetNode(string path)
        {
            return new RegistryNode(path);
        }

        private class RegistryNode : IPreferencesNode
        {
            private readonly string path;

            public RegistryNode(string path)
            {
                this.path = path;
            }

            public event PreferenceChangeEventHandler PreferenceChanged;

            private string KeyName
            {
                get { return @"Software\Nap" + (path.Length > 0 ? @"\" + path : string.Empty); }
            }

            public IPreferencesNode GetNodeForPath(string childPath)
            {
                return new RegistryNode(path.Length > 0 ? path + @"\" + childPath : childPath);
            }

            public bool GetBoolean(string key, bool defaultValue)
            {
                string value = Read(key);
                return value == null ? defaultValue : bool.Parse(value);
            }

            public string GetString(string key, string defaultValue)
            {
                return Read(key) ?? defaultValue;
            }

            public int GetInt32(string key, int defaultValue)
            {
                string value = Read(key);
                return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
            }

            public void set_Value(string key, object value)
            {
                using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(KeyName))
                {
                    registryKey.SetValue(key, Convert.ToString(value, CultureInfo.InvariantCulture));
                }
                if (PreferenceChanged != null)
                    PreferenceChanged(this, new PreferenceChangeEventArgs(key, value));
            }

            public void RemoveAllPreferences()
            {
                using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(KeyName, true))
                {
                    if (registryKey == null)
                        return;
                    foreach (string name in registryKey.GetValueNames())
                        registryKey.DeleteValue(name);
                }
            }

            private string Read(string key)
            {
                using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(KeyName))
                {
                    return registryKey == null ? null : (string)registryKey.GetValue(key);
                }
            }
        }
    }
}
