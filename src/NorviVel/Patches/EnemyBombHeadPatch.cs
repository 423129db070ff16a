/*
 * Makes the bomb thrower head's laugh a non-positional sound that loops only while the head is
 * chasing. The Awake prefix sets up the audio source before the game's own Awake runs, and the
 * SoundLoopLogic prefix replaces the game's loop logic outright.
 */
using HarmonyLib;
using UnityEngine;

namespace NorviVel.Patches {
    [HarmonyPatch(typeof(EnemyBombThrowerHead))]
    public class EnemyBombHeadPatch {
        [HarmonyPatch("Awake")]
        [HarmonyPrefix]
        private static void AwakePatch(EnemyBombThrowerHead __instance)
        {
            AudioSource audios = __instance.gameObject.GetComponent<AudioSource>() ?? __instance.gameObject.AddComponent<AudioSource>();

            audios.dopplerLevel = 0f;
            audios.spatialBlend = 0f;
            audios.maxDistance = 800f;

            __instance.soundLaugh.Source = audios;
            __instance.soundLaugh.Doppler = 0f;
            __instance.soundLaugh.LoopFalloffMax = 800f;
        }

        [HarmonyPatch("SoundLoopLogic")]
        [HarmonyPrefix]
        private static bool SoundLoopLogicPatch(EnemyBombThrowerHead __instance)
        {
            __instance.soundLaugh.PlayLoop(__instance.currentState == EnemyBombThrowerHead.State.Chasing, 1f, 1f, 1f, 1f);
            // Returning false makes Harmony skip the original SoundLoopLogic.
            return false;
        }
    }
}
