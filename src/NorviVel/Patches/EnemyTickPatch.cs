/*
 * Voices the tick enemy with a line when it starts sucking, one when it runs away after a bite,
 * and one on death. The attack and leave lines alternate through the bite flag in the tick's
 * attached data. Every line is chosen and sent only by the master client or in singleplayer, and
 * mySync plays it on all clients.
 */
using System.Collections.Generic;
using HarmonyLib;
using UnityEngine;
using Photon.Pun;

namespace NorviVel.Patches {
    [HarmonyPatch(typeof(EnemyTick))]
    public class EnemyTickPatch {
        #region Clips
        //Ataques Si yo fuese tu pondria los sonidos de Ataques/Irse aquí.

        public static List<AudioClip> AtaqueClips = new List<AudioClip>();
        public static List<AudioClip> IrseClips = new List<AudioClip>();

        //Sonido Muerto
        public static List<AudioClip> DeadClips = new List<AudioClip>();
        #endregion

        [HarmonyPatch("Awake")]
        [HarmonyPrefix]
        private static void AwakePatch(EnemyTick __instance)
        {
            if (!PhotonNetwork.IsConnected)
                return;
            _ = __instance.gameObject.GetComponent<PhotonView>() ?? __instance.gameObject.AddComponent<PhotonView>();
            myHelper.GetOrSetSync_Tick(__instance);
        }

        [HarmonyPatch("Suck")]
        [HarmonyPostfix]
        static void Ataque(EnemyTick __instance)
        {
            if (!SemiFunc.IsMasterClientOrSingleplayer())
                return;

            //Si bite = 0, mete el sonido y pon bite = 1
            if (__instance.GetTickData().bite == false)
            {
                // If Suck runs again during the same bite, the latch keeps it silent until
                // StateRunAway clears it, so each bite gets one attack line.
                __instance.GetTickData().bite = true;
                
                mySync gameObjectsSync = myHelper.GetOrSetSync_Tick(__instance);
                gameObjectsSync.SyncSound("tick", "ataque", myHelper.GetRandomSound(AtaqueClips));
            }
        }

        [HarmonyPatch("StateRunAway")]
        [HarmonyPostfix]
        static void Huida(EnemyTick __instance)
        {
            if (!SemiFunc.IsMasterClientOrSingleplayer())
                return;
            
            //Si bite = 1, mete el sonido y pon bite = 0
            if (__instance.GetTickData().bite == true) {
                // Clearing the latch re-arms the attack line for the next bite. A run away with no
                // bite before it stays silent.
                __instance.GetTickData().bite = false;
                
                mySync gameObjectsSync = myHelper.GetOrSetSync_Tick(__instance);
                gameObjectsSync.SyncSound("tick", "irse", myHelper.GetRandomSound(IrseClips));
            }
        }

        [HarmonyPatch("OnDeath")]
        [HarmonyPrefix]
        static void Muerto(EnemyTick __instance)
        {
            if (!SemiFunc.IsMasterClientOrSingleplayer())
                return;

            // The death line has no latch and is sent on every OnDeath call.
            mySync gameObjectsSync = myHelper.GetOrSetSync_Tick(__instance);
            gameObjectsSync.SyncSound("tick", "dead", myHelper.GetRandomSound(DeadClips));
        }
    }
}
