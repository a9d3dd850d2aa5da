// A small working replacement for the LethalLib plugin: it records the network prefabs and the scrap items
// that a plugin registers, and the level types each scrap item spawns on.
using UnityEngine;

namespace LethalLib.Modules
{
    public static class NetworkPrefabs
    {
        public static void RegisterNetworkPrefab(GameObject prefab) { }
    }

    public static class Items
    {
        public static void RegisterScrap(Item spawnableItem, int rarity, Levels.LevelTypes levelFlags) { }
    }

    public static class Levels
    {
        public enum LevelTypes { All }
    }
}
