/*
 * Gives the hunter enemy spoken reactions to its own shots. After each ShootRPC, the master client
 * probes a small sphere at the hit point, works out what was struck, and broadcasts a matching
 * random line through the hunter's mySync component. Players named PlayerRed and PlayerBlue get
 * their own line lists. Any other player, a tumbling player or an enemy body gets the general hit
 * line.
 */
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;
using HarmonyLib;

namespace NorviVel.Patches {
    [HarmonyPatch(typeof(EnemyHunter))]
    public class EnemyHunterPatch {


        #region Clips
        //Si yo fuese tu pondria los sonidos de Miss/Joker aquí.
        public static List<AudioClip> ClipsMiss = new List<AudioClip>();
        public static List<AudioClip> ClipsHitPlayer = new List<AudioClip>();
        public static List<AudioClip> ClipsHitChapita = new List<AudioClip>();
        public static List<AudioClip> ClipsHitJoker = new List<AudioClip>();
        #endregion

        [HarmonyPatch("Awake")]
        [HarmonyPrefix]
        private static void AwakePatch(EnemyHunter __instance) {

            if (!PhotonNetwork.IsConnected)
                return;
            _ = __instance.gameObject.GetComponent<PhotonView>() ?? __instance.gameObject.AddComponent<PhotonView>();
            myHelper.GetOrSetSync_Hunter(__instance);
        }

        /// <summary>
        /// Maps a hit kind to the list key and clip list that mySync expects. The keys sent must
        /// match the cases in mySync.PlaySoundRPC, and an unknown kind sends nothing.
        /// </summary>
        static void PlayRandomLine(EnemyHunter __instance, string hit) {
            if (!SemiFunc.IsMasterClientOrSingleplayer())
                return;

            mySync gameObjectsSync = myHelper.GetOrSetSync_Hunter(__instance);

            switch (hit) {
                case "miss":
                    gameObjectsSync.SyncSound("hunter", "miss", myHelper.GetRandomSound(ClipsMiss));
                    break;
                // The player kind is sent under the key hit, not player.
                case "player":
                    gameObjectsSync.SyncSound("hunter", "hit", myHelper.GetRandomSound(ClipsHitPlayer));
                    break;
                case "playerred":
                    gameObjectsSync.SyncSound("hunter", "playerred", myHelper.GetRandomSound(ClipsHitChapita));
                    break;
                case "joker":
                    gameObjectsSync.SyncSound("hunter", "joker", myHelper.GetRandomSound(ClipsHitJoker));
                    break;
                default:
                    break;
            }
        }

        // RPC down here

        [HarmonyPatch(typeof(EnemyHunter), "ShootRPC")]
        public static class ShootRPCPatch {
            static void Postfix(Vector3 _hitPosition, EnemyHunter __instance) {
                if (SemiFunc.IsMasterClientOrSingleplayer()) {

                    float radius = 0.1f;
                    LayerMask layers = SemiFunc.LayerMaskGetPhysGrabObject() + LayerMask.GetMask("Player") + LayerMask.GetMask("Default") + LayerMask.GetMask("Enemy");
                    // A 0.1 radius only catches colliders touching the hit point, so a shot that
                    // lands beside a player is not treated as hitting that player.
                    Collider[] hits = Physics.OverlapSphere(_hitPosition, radius, layers);
                    // Colliders are tried in the order OverlapSphere returns them, and the first
                    // one that belongs to a player, a tumble or an enemy decides the line.
                    foreach (Collider collider in hits) {
                        PlayerController controller = collider.GetComponentInParent<PlayerController>();
                        if (controller != null) {
                            // Players are identified by the playerName string, so any other name
                            // falls back to the general hit line.
                            if (controller.playerName == "PlayerRed") {
                                PlayRandomLine(__instance, "playerred");
                            }
                            else if (controller.playerName == "PlayerBlue") {
                                PlayRandomLine(__instance, "joker");
                            }
                            else {
                                PlayRandomLine(__instance, "player");
                            }

                            // Returning here ends the postfix, so one shot sends at most one line.
                            return;
                        }

                        PlayerTumble tumble = collider.GetComponentInParent<PlayerTumble>();
                        if (tumble != null) {
                            PlayRandomLine(__instance, "player");
                            return;
                        }

                        var enemyRigidbody = collider.GetComponentInParent<EnemyRigidbody>();
                        if (enemyRigidbody != null) {
                            PlayRandomLine(__instance, "player");
                            return;
                        }
                    }

                    // Colliders that belong to none of the above play the miss line once. If
                    // nothing at all overlaps, no line plays.
                    if (hits.Length > 0)
                        PlayRandomLine(__instance, "miss");
                }
            }
        }
    }
}
