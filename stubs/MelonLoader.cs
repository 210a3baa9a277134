// Stand-in for MelonLoader, the mod loader: the mod base class, its registration attribute, the console
// log and preferences saved as TOML in UserData/MelonPreferences.cfg under the current folder.
using System;
using System.Collections.Generic;
using System.IO;
using Tomlet;
using Tomlet.Models;

namespace MelonLoader
{
    public class MelonInfoAttribute : Attribute
    {
        public readonly Type SystemType;

        /// <summary>
        /// Only the type is kept. The name, version and author, which MelonLoader's attribute
        /// exposes, are dropped here.
        /// </summary>
        public MelonInfoAttribute(Type type, string name, string version, string author) => SystemType = type;
    }

    public abstract class MelonMod
    {
        public readonly MelonLogger.Instance LoggerInstance = new MelonLogger.Instance();

        public virtual void OnInitializeMelon() { }

        public virtual void OnUpdate() { }
    }

    public static class MelonLogger
    {
        public static void Msg(string text) => Console.WriteLine(text);

        public static void Error(string text) => Console.WriteLine("Error: " + text);

        public class Instance
        {
            /// <summary>
            /// Prints the bare text, whereas MelonLoader prefixes each line with a timestamp and
            /// the mod's name.
            /// </summary>
            public void Msg(string text) => MelonLogger.Msg(text);
        }
    }

    public static class MelonPreferences
    {
        internal static readonly string FilePath = Path.Combine("UserData", "MelonPreferences.cfg");

        internal static TomlDocument Load() => File.Exists(FilePath) ? TomlParser.ParseFile(FilePath) : TomlDocument.CreateEmpty();

        public static MelonPreferences_Category CreateCategory(string identifier, string displayName) => new MelonPreferences_Category(identifier);
    }

    public class MelonPreferences_Category
    {
        private readonly string _identifier;
        private readonly Dictionary<string, Func<TomlValue>> _entries = new Dictionary<string, Func<TomlValue>>();

        internal MelonPreferences_Category(string identifier) => _identifier = identifier;

        public MelonPreferences_Entry<T> CreateEntry<T>(string identifier, T defaultValue, string displayName)
        {
            var entry = new MelonPreferences_Entry<T> { Value = defaultValue };
            if (MelonPreferences.Load().TryGetValue(_identifier, out TomlValue table) && ((TomlTable)table).TryGetValue(identifier, out TomlValue saved))
            {
                entry.Value = TomletMain.To<T>(saved);
            }
            _entries[identifier] = () => TomletMain.ValueFrom(entry.Value);
            return entry;
        }

        public void SaveToFile()
        {
            TomlDocument document = MelonPreferences.Load();
            if (!document.TryGetValue(_identifier, out TomlValue value))
            {
                document.PutValue(_identifier, value = new TomlTable());
            }
            var table = (TomlTable)value;
            table.ForceNoInline = true;
            foreach (var entry in _entries)
            {
                table.PutValue(entry.Key, entry.Value());
            }
            Directory.CreateDirectory("UserData");
            File.WriteAllText(MelonPreferences.FilePath, document.SerializedValue);
        }
    }

    public class MelonPreferences_Entry<T>
    {
        public T Value { get; set; }
    }
}
