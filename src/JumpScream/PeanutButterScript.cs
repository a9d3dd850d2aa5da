using BepInEx.Logging;
using GameNetcodeStuff;
using moose.dev;
using System.Collections.Generic;
using System.Linq;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine;

namespace JumpScream
{
    internal class PeanutButterScript : PhysicsProp
    {
        internal static ManualLogSource Log;
        /// <summary>
        /// The chance is measured out of 1000, so 10 means 1%.
        /// </summary>
        int spawnChance = 10;
        internal int NextMessage = 0;

        internal string[] SpawnMessages = new string[]
        {
            "The smell of peanut butter permeates the air.",
            "Holding the peanut butter, you hear a faint rumble. Was that your stomach?",
            "The magical aroma of peanut butter entices you, and maybe someone else."
        };

        /// <summary>
        /// The first instance creates the shared static log source, and every later one reuses it.
        /// </summary>
        public PeanutButterScript()
        {
            Log ??= BepInEx.Logging.Logger.CreateLogSource(JumpScreamPlugin.modGUID);
        }

        /// <summary>
        /// The spawn roll happens each time this client takes ownership, for example when picking
        /// the jar up.
        /// </summary>
        public override void OnGainedOwnership()
        {
            CheckSpawn();
            base.OnGainedOwnership();
        }

        private void CheckSpawn()
        {
            if (UnityEngine.Random.Range(0, 1000) < spawnChance)
            {
                var networkManager = Object.FindAnyObjectByType<NetworkManager>();

                var outsideDangerNodes = GameObject.FindGameObjectsWithTag("OutsideAINode");

                // Int Range excludes the upper bound, so every node can be chosen, and an empty
                // node array throws.
                var position = outsideDangerNodes[UnityEngine.Random.Range(0, outsideDangerNodes.Length)].transform.position;

                var enemies = GetEnemies();

                var mouthDog = enemies.Where(enemy => enemy.enemyType.enemyName.Contains("mouthdog", System.StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                // Only the server may spawn on the network, so a client's roll spawns nothing.
                if (mouthDog != null && networkManager.IsServer)
                {
                    GameObject newObject = Object.Instantiate(mouthDog.enemyType.enemyPrefab, position, Quaternion.Euler(Vector3.zero));
                    newObject.gameObject.GetComponentInChildren<NetworkObject>().Spawn(true);
                    JumpScreamPlugin.Instance.DisplayText(SpawnMessages[NextMessage]);
                    // A successful spawn halves the chance (10 to 5), and the doubling below then
                    // brings it back to 10. A failed roll doubles it, e.g. 10, 20, 40, up to 500.
                    spawnChance /= 2;
                    NextMessage++;
                    // The messages cycle in order and wrap around after the last one.
                    NextMessage %= SpawnMessages.Length;
                }
            }
            // The value is floored at 1 so that the doubling can bring it back up after repeated
            // halving, and capped at 500, one pickup in two, so that no pickup spawns for certain.
            if (spawnChance < 1)
            {
                spawnChance = 1;
            }
            spawnChance = System.Math.Min(spawnChance * 2, 500);
        }

        /// <summary>
        /// Each enemy type appears once even if several moons list it; the first entry found wins.
        /// </summary>
        private static List<SpawnableEnemyWithRarity> GetEnemies() => GameObject.Find("Terminal")
            .GetComponentInChildren<Terminal>()
            .moonsCatalogueList.SelectMany(x => x.Enemies.Concat(x.DaytimeEnemies).Concat(x.OutsideEnemies)) // Retrieve all enemies on all planets
            .Where(x => x != null && x.enemyType != null && x.enemyType.name != null) // Filter out empty references
            .GroupBy(x => x.enemyType.name) // Group by the type of enemy
            .Select(group => group.First())
            .ToList();
    }
}
