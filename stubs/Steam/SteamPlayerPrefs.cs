// Stands in for Steam (not Steam): the player's settings and progress, kept in a plain text file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

public static class SteamPlayerPrefs
{
    private const string FileVariable = "STEAM_PREFS_FILE";
    private const string DefaultFile = "steam-prefs.txt";
    private const string LanguageVariable = "STEAM_LANGUAGE";
    private const string DefaultLanguage = "english";

    private static Dictionary<string, object> _values;
    private static string _path;

    public static bool HasKey(string key)
    {
        return Values.ContainsKey(key);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        object value = Get(key);
        return value is int ? (int) value : defaultValue;
    }

    public static void SetInt(string key, int value)
    {
        Set(key, value);
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        object value = Get(key);
        return value is float ? (float) value : defaultValue;
    }

    public static void SetFloat(string key, float value)
    {
        Set(key, value);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        object value = Get(key);
        return value is string ? (string) value : defaultValue;
    }

    public static void SetString(string key, string value)
    {
        Set(key, value ?? string.Empty);
    }

    // Steam may come up after the game; here there is only the file to load, if it is not loaded yet.
    public static void TryToReinitializeIfNeeded()
    {
        Load();
    }

    public static Locale.Locales GetDefaultLocale()
    {
        string language = Environment.GetEnvironmentVariable(LanguageVariable);
        language = string.IsNullOrWhiteSpace(language) ? DefaultLanguage : language.Trim();

        foreach (KeyValuePair<Locale.Locales, Dictionary<string, string>> pair in Locale.translation)
        {
            string steamId;
            if (pair.Value.TryGetValue("STEAM_ID", out steamId) && string.Equals(steamId, language, StringComparison.OrdinalIgnoreCase))
            {
                return pair.Key;
            }
        }
        return Locale.Locales.English;
    }

    private static Dictionary<string, object> Values
    {
        get
        {
            Load();
            return _values;
        }
    }

    private static object Get(string key)
    {
        object value;
        return Values.TryGetValue(key, out value) ? value : null;
    }

    private static void Set(string key, object value)
    {
        Values[key] = value;
        Write();
    }

    private static void Load()
    {
        if (_values != null)
        {
            return;
        }
        _values = new Dictionary<string, object>();
        string path = FilePath;
        if (!File.Exists(path))
        {
            return;
        }
        // One value a line: type (i, f or s), key and value, separated by tabs.
        foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
        {
            string[] parts = line.Split('\t');
            if (parts.Length != 3)
            {
                continue;
            }
            string key = parts[1];
            string text = parts[2];
            int intValue;
            float floatValue;
            switch (parts[0])
            {
                case "i":
                    if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out intValue))
                    {
                        _values[key] = intValue;
                    }
                    break;
                case "f":
                    if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue))
                    {
                        _values[key] = floatValue;
                    }
                    break;
                case "s":
                    _values[key] = text;
                    break;
            }
        }
    }

    private static void Write()
    {
        StringBuilder builder = new StringBuilder();
        foreach (KeyValuePair<string, object> pair in _values)
        {
            string type;
            string text;
            if (pair.Value is int)
            {
                type = "i";
                text = ((int) pair.Value).ToString(CultureInfo.InvariantCulture);
            }
            else if (pair.Value is float)
            {
                type = "f";
                text = ((float) pair.Value).ToString("R", CultureInfo.InvariantCulture);
            }
            else
            {
                type = "s";
                text = (string) pair.Value;
            }
            builder.Append(type).Append('\t').Append(pair.Key).Append('\t').Append(text).Append('\n');
        }

        string path = FilePath;
        string directory = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path));
        if (!string.IsNullOrEmpty(directory))
        {
            Directory.CreateDirectory(directory);
        }
        File.WriteAllText(path, builder.ToString(), new UTF8Encoding(false));
    }

    private static string FilePath
    {
        get
        {
            if (_path == null)
            {
                string path = Environment.GetEnvironmentVariable(FileVariable);
                _path = string.IsNullOrEmpty(path) ? System.IO.Path.Combine(Directory.GetCurrentDirectory(), DefaultFile) : path;
            }
            return _path;
        }
    }
}
