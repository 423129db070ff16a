/*
 * Makes nearby calm ducks comment when a valuable is destroyed. Just before the game destroys a
 * valuable, the master client scans a 15 unit sphere on the PhysGrabObject layer for enemies. Each
 * duck it finds that is neither stunned nor angry sends its broken-valuable line.
 */
using HarmonyLib;
using UnityEngine;

namespace NorviVel.Patches {
    [HarmonyPatch(typeof(PhysGrabObjectImpactDetector))]
    class PhysGrabObjectImpactDetectorPatch {

        [HarmonyPatch("DestroyObject")]
        [HarmonyPrefix]
        static void ValDestroyed(ValuableObject ___valuableObject)
        {
            if(___valuableObject == null)
                return;

            if (!SemiFunc.IsMasterClientOrSingleplayer())
                return;

            LayerMask layers = LayerMask.GetMask("PhysGrabObject");
            Collider[] hits = Physics.OverlapSphere(___valuableObject.transform.position, 15f, layers);
            foreach (Collider collider in hits)
            {
                EnemyParent enemyParent = collider.GetComponentInParent<EnemyParent>();
                if (enemyParent)
                {
                    // Ducks are recognised by the spawned object's name, so a duck object with any
                    // other name is ignored.
                    if (enemyParent.name == "Enemy - Duck(Clone)")
                    {
                        EnemyDuck duck = enemyParent.Enemy.GetComponentInParent<EnemyDuck>();
                        // A null here leaves the whole method, so later colliders are not checked.
                        if (duck == null)
                            return;

                        if (!duck.enemy.IsStunned() && duck.GetDuckData().angry == false)
                        {
                            // Only an existing mySync is used; none is created here.
                            mySync duckSync = duck.GetComponent<mySync>();
                            if (duckSync != null){
                                duckSync.SyncSound("duck", "roto", myHelper.GetRandomSound(EnemyDuckPatch.ValRotoClips));
                            }
                        }
                    }
                }
            }
        }
    }
}
