/*
 * Gives the duck enemy voice lines for getting angry, calming down, being stunned, and being
 * caught in, stuck in and freed from a bucket. Each hook runs only on the master client or in
 * singleplayer and uses the duck's attached data to decide whether a line is due. It then hands a
 * random clip index to the duck's mySync component, which plays the line on every client.
 */
using UnityEngine;
using System.Collections.Generic;
using HarmonyLib;
using Photon.Pun;
using static EnemyDuck;

namespace NorviVel.Patches {
    [HarmonyPatch(typeof(EnemyDuck))]
    public class EnemyDuckPatch {
        #region Clips
        public static List<AudioClip> AngryClips = new List<AudioClip>();
        public static List<AudioClip> DestranClips = new List<AudioClip>();
        public static List<AudioClip> ValRotoClips = new List<AudioClip>();
        public static List<AudioClip> StunClips = new List<AudioClip>();
        public static List<AudioClip> CachadoClips = new List<AudioClip>();
        public static List<AudioClip> AtrapadoClips = new List<AudioClip>();
        public static List<AudioClip> LibertadClips = new List<AudioClip>();
        #endregion


        [HarmonyPatch("Awake")]
        [HarmonyPrefix]
        private static void AwakePatch(EnemyDuck __instance)
        {

            // Offline, no component is added here, and the hooks create mySync on first use
            // instead.
            if (!PhotonNetwork.IsConnected)
                return;

            // The PhotonView is added before mySync, whose RPC sending goes through the object's
            // view.
            _ = __instance.gameObject.GetComponent<PhotonView>() ?? __instance.gameObject.AddComponent<PhotonView>();
            myHelper.GetOrSetSync_Duck(__instance);
        }

        // RPCs
        [HarmonyPatch("StateAttackStart")]
        [HarmonyPrefix]
        static void GritoEnojo(EnemyDuck __instance) {
            if (!SemiFunc.IsMasterClientOrSingleplayer())
                return;

            if (__instance.stateImpulse) {
                // The valuable-destroyed hook checks this flag, so an attacking duck does not
                // react to broken valuables.
                __instance.GetDuckData().angry = true;

                mySync gameObjectsSync = myHelper.GetOrSetSync_Duck(__instance);
                gameObjectsSync.SyncSound("duck", "angry", myHelper.GetRandomSound(AngryClips));
            }
        }

        [HarmonyPatch("StateDeTransform")]
        [HarmonyPostfix]
        static void GritoDestr(EnemyDuck __instance) {
            if (!SemiFunc.IsMasterClientOrSingleplayer())
                return;

            // A detransform timer that has run out ends the transform, so the angry flag is
            // cleared and the calm line plays.
            if (__instance.stateTimer <= 0) {
                __instance.GetDuckData().angry = false;

                mySync gameObjectsSync = myHelper.GetOrSetSync_Duck(__instance);
                gameObjectsSync.SyncSound("duck", "calm", myHelper.GetRandomSound(DestranClips));
            }
        }

        [HarmonyPatch("StateStun")]
        [HarmonyPostfix]
        static void Stuneado(EnemyDuck __instance) {
            if (!SemiFunc.IsMasterClientOrSingleplayer())
                return;

            // The stun window checks, covering 6 to 7 and 12 to 13 seconds, catch a fresh 6 or 12
            // second stun; the line plays on its first frame in a window only, so one line plays
            // per stun instead of one every frame.
            if (__instance.enemy.IsStunned()) {
                // A timer that went up since the last frame is a fresh stun.
                if (__instance.enemy.StateStunned.stunTimer > __instance.GetDuckData().stunTimer)
                    __instance.GetDuckData().stunLine = false;
                __instance.GetDuckData().stunTimer = __instance.enemy.StateStunned.stunTimer;

                //Si el stun es de 12 segundos o de 6
                if (!__instance.GetDuckData().stunLine && ((__instance.enemy.StateStunned.stunTimer >= 6 && __instance.enemy.StateStunned.stunTimer <=7) ||
                    (__instance.enemy.StateStunned.stunTimer >= 12 && __instance.enemy.StateStunned.stunTimer <=13))) {
                    __instance.GetDuckData().stunLine = true;

                    mySync gameObjectsSync = myHelper.GetOrSetSync_Duck(__instance);
                    gameObjectsSync.SyncSound("duck", "stun", myHelper.GetRandomSound(StunClips));
                }
            }
        }

        [HarmonyPatch("DuckBucketLogic")]
        [HarmonyPostfix]
        static void Bucket(EnemyDuck __instance) {
            if (!SemiFunc.IsMasterClientOrSingleplayer())
                return;

            if (__instance.duckBucketActive) {
                // The trapped value counts bucket calls, and 0 means free. The first call in a
                // bucket plays the caught line and starts the count at 1.
                if (__instance.GetDuckData().trapped == 0) {

                    mySync gameObjectsSync = myHelper.GetOrSetSync_Duck(__instance);
                    gameObjectsSync.SyncSound("duck", "cachado", myHelper.GetRandomSound(CachadoClips));
                    __instance.GetDuckData().trapped = 1;

                }
                else if (__instance.GetDuckData().trapped >= 550) {
                    mySync gameObjectsSync = myHelper.GetOrSetSync_Duck(__instance);
                    gameObjectsSync.SyncSound("duck", "atrapado", myHelper.GetRandomSound(AtrapadoClips));
                    __instance.GetDuckData().trapped = 1;
                }
                else
                    __instance.GetDuckData().trapped++;
            }
            else {

                // Only a duck counted as trapped plays the freed line, and only once, because the
                // count goes back to 0.
                if (__instance.GetDuckData().trapped > 0) {
                    mySync gameObjectsSync = myHelper.GetOrSetSync_Duck(__instance);
                    gameObjectsSync.SyncSound("duck", "libertad", myHelper.GetRandomSound(LibertadClips));
                    __instance.GetDuckData().trapped = 0;
                }
            }
        }
    }
}
