/*
 * Carries a voice line from the master client to every player and plays it on the enemy. SyncSound
 * sends an RPC with the enemy kind, the list key and a clip index. PlaySoundRPC runs on each
 * client, including the sender; it uses the two keys to pick that enemy's AudioSource and clip
 * list, then plays the clip. Only the index crosses the network, so each client looks it up in its
 * own loaded lists.
 */
using Photon.Pun;
using UnityEngine;
using HarmonyLib;

namespace NorviVel.Patches {
    public class mySync : MonoBehaviourPun {
        /// <summary>
        /// The GetOrSetSync helper that creates this component sets the matching one of these
        /// references.
        /// </summary>
        public EnemyDuck duck;
        public EnemyHunter hunter;
        public EnemyTick tick;

        /// <summary>
        /// Reassigned on each call that finds an enemy reference; otherwise it keeps its previous
        /// value.
        /// </summary>
        private AudioSource audioSource;

        /// <summary>
        /// Callers pass the index from myHelper.GetRandomSound. A -1 is still sent, and each
        /// receiver drops it.
        /// </summary>
        public void SyncSound(string enemy, string list, int clip) {
            //Explicacion:
            /*
             * Envia a todos los jugadores: (RpcTarget.All)
             * Esta función: (photonView.RPC)
             * Llamandose PlaySoundRPC: ("PlaySoundRPC")
             * Y enviando la información útil: (enemy, list, clip)
             */
            photonView.RPC("PlaySoundRPC", RpcTarget.All, enemy, list, clip);
        }

        /// <summary>
        /// The index picks the same clip only if every client loaded the same bundles with their
        /// clips in the same order, because each receiver indexes its own static lists.
        /// </summary>
        [PunRPC]
        public void PlaySoundRPC(string enemy, string list, int clip) {


            //If para no mostrar si no coincide nada.
            if (clip == -1)
                return;

            //Asignar al player que sea necesario
            switch (enemy) {
                #region Duck (Switch Duck)
                // The enemy and list strings must match the keys the patches send; an unknown one
                // falls through to a silent return.
                case "duck":
                    if (duck != null)
                        audioSource = myHelper.GetOrSetEnemyAS_Duck(duck);

                    switch (list) {
                        case "angry":
                            // A line that arrives while the source is still playing is dropped
                            // rather than layered, which also absorbs repeated sends of the same
                            // event.
                            if (!audioSource.isPlaying)
                                audioSource.PlayOneShot(EnemyDuckPatch.AngryClips[clip]);
                            return;
                        case "calm":
                            if (!audioSource.isPlaying)
                                audioSource.PlayOneShot(EnemyDuckPatch.DestranClips[clip]);
                            return;
                        case "roto":
                            if (!audioSource.isPlaying)
                                audioSource.PlayOneShot(EnemyDuckPatch.ValRotoClips[clip]);
                            return;
                        case "stun":
                            if (!audioSource.isPlaying)
                                audioSource.PlayOneShot(EnemyDuckPatch.StunClips[clip]);
                            return;
                        case "cachado":
                            if (!audioSource.isPlaying)
                                audioSource.PlayOneShot(EnemyDuckPatch.CachadoClips[clip]);
                            return;
                        case "atrapado":
                            if (!audioSource.isPlaying)
                                audioSource.PlayOneShot(EnemyDuckPatch.AtrapadoClips[clip]);
                            return;
                        case "libertad":
                            if (!audioSource.isPlaying)
                                audioSource.PlayOneShot(EnemyDuckPatch.LibertadClips[clip]);
                            return;
                        default:
                            return;
                    }
                #endregion

                #region Hunter (Switch Hunter)
                case "hunter":
                    if (hunter != null)
                        audioSource = myHelper.GetOrSetEnemyAS_Hunter(hunter);

                    switch (list) {
                        case "miss":
                            if (!audioSource.isPlaying)
                                audioSource.PlayOneShot(EnemyHunterPatch.ClipsMiss[clip]);
                            return;
                        case "hit":
                            if (!audioSource.isPlaying)
                                audioSource.PlayOneShot(EnemyHunterPatch.ClipsHitPlayer[clip]);
                            return;
                        case "playerred":
                            if (!audioSource.isPlaying)
                                audioSource.PlayOneShot(EnemyHunterPatch.ClipsHitChapita[clip]);
                            return;
                        case "joker":
                            if (!audioSource.isPlaying)
                                audioSource.PlayOneShot(EnemyHunterPatch.ClipsHitJoker[clip]);
                            return;
                        default:
                            return;
                    }
                #endregion

                #region Tick (Switch Tick)
                case "tick":
                    if (tick != null)
                        audioSource = myHelper.GetOrSetEnemyAS_Tick(tick);

                    switch (list) {
                        case "ataque":
                            if (!audioSource.isPlaying)
                                audioSource.PlayOneShot(EnemyTickPatch.AtaqueClips[clip]);
                            return;
                        case "irse":
                            if (!audioSource.isPlaying)
                                audioSource.PlayOneShot(EnemyTickPatch.IrseClips[clip]);
                            return;
                        case "dead":
                            // Unlike the other lines, the death line cuts off whatever is playing
                            // and is never dropped.
                            if (audioSource.isPlaying)
                                audioSource.Stop();
                            // PlayClipAtPoint plays through its own temporary object at the tick's
                            // position, so the line can continue after the tick is gone.
                            AudioSource.PlayClipAtPoint(EnemyTickPatch.DeadClips[clip], audioSource.transform.position);
                            return;
                        default:
                            return;
                    }
                #endregion

                default:
                    return;
            }
        }
    }
}
