// Stand-in for the Anti-Cheat Toolkit's ObscuredPrefs (not served by any registry): a store kept on
// PlayerPrefs under keys of its own, so a value set through one is not read through the other. It
// does not encrypt.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        const string Prefix = "ObscuredPrefs.";

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(Prefix + key, defaultValue); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(Prefix + key, value); }
        public static bool GetBool(string key, bool defaultValue) { return GetInt(key, defaultValue ? 1 : 0) == 1; }
        public static void SetBool(string key, bool value) { SetInt(key, value ? 1 : 0); }
        public static bool HasKey(string key) { return PlayerPrefs.HasKey(Prefix + key); }
        public static void Save() { PlayerPrefs.Save(); }
    }
}
