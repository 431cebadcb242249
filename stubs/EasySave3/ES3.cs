// Stand-in for the Easy Save 3 asset (ES3): values kept as JSON under their keys in one save file,
// read and written on every call so the data survives a restart of the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

public static partial class ES3
{
    // The save file: environment variable ES3_SAVE_PATH, else SaveFile.es3 in the current directory.
    public static string SavePath = Environment.GetEnvironmentVariable("ES3_SAVE_PATH") ?? "SaveFile.es3";

    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new PairsConverter() } };

    static JsonObject Read() => File.Exists(SavePath) ? JsonNode.Parse(File.ReadAllText(SavePath)).AsObject() : new JsonObject();

    public static void Save<T>(string key, T value)
    {
        var file = Read();
        file[key] = JsonSerializer.SerializeToNode(value, options);
        File.WriteAllText(SavePath, file.ToJsonString());
    }

    // A missing key gives default(T).
    public static T Load<T>(string key) => Load(key, default(T));

    public static T Load<T>(string key, T defaultValue) =>
        Read().TryGetPropertyValue(key, out var node) ? node.Deserialize<T>(options) : defaultValue;

    public static bool KeyExists(string key) => Read().ContainsKey(key);

    public static void DeleteFile() => File.Delete(SavePath);

    // Dictionaries are written as lists of key/value pairs, so keys may be structs.
    class PairsConverter : JsonConverterFactory
    {
        public override bool CanConvert(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>);

        public override JsonConverter CreateConverter(Type t, JsonSerializerOptions o) =>
            (JsonConverter)Activator.CreateInstance(typeof(Pairs<,>).MakeGenericType(t.GetGenericArguments()));
    }

    class Pairs<K, V> : JsonConverter<Dictionary<K, V>>
    {
        public override Dictionary<K, V> Read(ref Utf8JsonReader r, Type t, JsonSerializerOptions o) =>
            JsonSerializer.Deserialize<List<KeyValuePair<K, V>>>(ref r, o).ToDictionary(p => p.Key, p => p.Value);

        public override void Write(Utf8JsonWriter w, Dictionary<K, V> d, JsonSerializerOptions o) =>
            JsonSerializer.Serialize(w, d.ToList(), o);
    }
}
