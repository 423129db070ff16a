/*
 * Shared helpers for the enemy patches: they pick a random clip index and get or add the
 * AudioSource and mySync components an enemy needs. Each getter adds a component only when none
 * exists and sets it up only at that moment.
 */
using System.Collections.Generic;
using UnityEngine;
using HarmonyLib;

namespace NorviVel.Patches {
    public static class myHelper {
        public static int GetRandomSound(List<AudioClip> clipsList)
        {
            // The value -1 is the no-sound index that mySync.PlaySoundRPC ignores, so a missing or
            // empty bundle just stays silent.
            if (clipsList == null || clipsList.Count == 0) return -1;
            // The integer overload excludes its upper bound, so with 3 clips the result is 0, 1 or
            // 2.
            return Random.Range(0, clipsList.Count);
        }

        public static AudioSource GetOrSetEnemyAS_Hunter(EnemyHunter instance)
        {
            AudioSource audios = instance.GetComponent<AudioSource>();
            // An AudioSource already on the enemy is returned as it is, with its own settings.
            // Only a newly added one gets full 3D blend, a 1000 unit range and no Doppler.
            if (audios == null)
            {
                audios = instance.gameObject.AddComponent<AudioSource>();
                audios.spatialBlend = 1f;
                audios.maxDistance = 1000f;
                audios.dopplerLevel = 0f;
            }
            return audios;
        }

        public static AudioSource GetOrSetEnemyAS_Duck(EnemyDuck instance)
        {
            AudioSource audios = instance.GetComponent<AudioSource>();
            // Ducks and ticks get an 800 unit range instead of the hunter's 1000.
            if (audios == null)
            {
                audios = instance.gameObject.AddComponent<AudioSource>();
                audios.spatialBlend = 1f;
                audios.maxDistance = 800f;
                audios.dopplerLevel = 0f;
            }
            return audios;
        }

        public static AudioSource GetOrSetEnemyAS_Tick(EnemyTick instance)
        {
            AudioSource audios = instance.GetComponent<AudioSource>();
            if (audios == null)
            {
                audios = instance.gameObject.AddComponent<AudioSource>();
                audios.spatialBlend = 1f;
                audios.maxDistance = 800f;
                audios.dopplerLevel = 0f;
            }
            return audios;
        }

        public static mySync GetOrSetSync_Hunter(EnemyHunter __instance) {
            mySync gameObjectsSync = __instance.GetComponent<mySync>();
            // The enemy reference is set only when mySync is created, and mySync.PlaySoundRPC
            // reads it to find the source to play on.
            if (gameObjectsSync == null) {
                gameObjectsSync = __instance.gameObject.AddComponent<mySync>();
                gameObjectsSync.hunter = __instance;
            }
            return gameObjectsSync;
        }

        public static mySync GetOrSetSync_Duck(EnemyDuck __instance) {
            mySync gameObjectsSync = __instance.GetComponent<mySync>();
            if (gameObjectsSync == null) {
                gameObjectsSync = __instance.gameObject.AddComponent<mySync>();
                gameObjectsSync.duck = __instance;
            }
            return gameObjectsSync;
        }

        public static mySync GetOrSetSync_Tick(EnemyTick __instance) {
            mySync gameObjectsSync = __instance.GetComponent<mySync>();
            if (gameObjectsSync == null) {
                gameObjectsSync = __instance.gameObject.AddComponent<mySync>();
                gameObjectsSync.tick = __instance;
            }
            return gameObjectsSync;
        }
    }
}
