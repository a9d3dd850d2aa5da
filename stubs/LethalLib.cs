// A small working replacement for the LethalLib plugin: it records the network prefabs and the scrap items
// that a plugin registers, and the level types each scrap item spawns on.
using System.Collections.Generic;
using UnityEngine;

namespace LethalLib.Modules
{
    public static class NetworkPrefabs
    {
        public static readonly List<GameObject> prefabs = new List<GameObject>();

        public static void RegisterNetworkPrefab(GameObject prefab) => prefabs.Add(prefab);
    }

    public static class Items
    {
        // The host spawns scrap from these records.
        public static readonly List<(Item item, int rarity, Levels.LevelTypes levels)> scrapItems = new List<(Item, int, Levels.LevelTypes)>();

        public static void RegisterScrap(Item spawnableItem, int rarity, Levels.LevelTypes levelFlags) => scrapItems.Add((spawnableItem, rarity, levelFlags));
    }

    public static class Levels
    {
        public enum LevelTypes { All }
    }
}
