// Working replacement for the outside asset BayatGames.SaveGameFree.SaveGame: one JSON file per key
// under Application.persistentDataPath, written and read with Newtonsoft.Json.
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace BayatGames.SaveGameFree {

    public static class SaveGame {

        static string PathOf (string identifier) {
            return Path.Combine (Application.persistentDataPath, identifier + ".json");
        }

        public static void Save<T> (string identifier, T obj) {
            Directory.CreateDirectory (Application.persistentDataPath);
            File.WriteAllText (PathOf (identifier), JsonConvert.SerializeObject (obj));
        }

        public static T Load<T> (string identifier) {
            return Load<T> (identifier, default (T));
        }

        public static T Load<T> (string identifier, T defaultValue) {
            return Exists (identifier) ? JsonConvert.DeserializeObject<T> (File.ReadAllText (PathOf (identifier))) : defaultValue;
        }

        public static bool Exists (string identifier) {
            return File.Exists (PathOf (identifier));
        }

        public static void DeleteAll () {
            if (Directory.Exists (Application.persistentDataPath))
                foreach (string file in Directory.GetFiles (Application.persistentDataPath, "*.json"))
                    File.Delete (file);
        }
    }
}
