// Stand-in for the game's own classes: only the members that the patches name. The game's logic is
// not rebuilt: the hooked methods do nothing of their own, and the host sets the fields and calls
// them as the game's loop would. NoInlining keeps every call going through Harmony's patch.
using System.Runtime.CompilerServices;
using Photon.Pun;
using UnityEngine;
using static System.Runtime.CompilerServices.MethodImplOptions;

public static class SemiFunc
{
    public static bool IsMasterClientOrSingleplayer() => !PhotonNetwork.IsConnected || PhotonNetwork.IsMasterClient;

    public static LayerMask LayerMaskGetPhysGrabObject() => LayerMask.GetMask("PhysGrabObject");
}

public class EnemyStateStunned
{
    public float stunTimer;
}

public class Enemy : MonoBehaviour
{
    public EnemyStateStunned StateStunned = new EnemyStateStunned();

    public bool IsStunned() => StateStunned.stunTimer > 0;
}

public class EnemyParent : MonoBehaviour
{
    public Enemy Enemy;
}

public class EnemyDuck : MonoBehaviour
{
    public Enemy enemy;
    public bool stateImpulse, duckBucketActive;
    public float stateTimer;

    [MethodImpl(NoInlining)] void Awake() { }
    [MethodImpl(NoInlining)] public void StateAttackStart() { }
    [MethodImpl(NoInlining)] public void StateDeTransform() { }
    [MethodImpl(NoInlining)] public void StateStun() { }
    [MethodImpl(NoInlining)] public void DuckBucketLogic() { }
}

public class EnemyHunter : MonoBehaviour
{
    [MethodImpl(NoInlining)] void Awake() { }
    [MethodImpl(NoInlining)] public void ShootRPC(Vector3 _hitPosition) { }
}

public class EnemyTick : MonoBehaviour
{
    [MethodImpl(NoInlining)] void Awake() { }
    [MethodImpl(NoInlining)] public void Suck() { }
    [MethodImpl(NoInlining)] public void StateRunAway() { }
    [MethodImpl(NoInlining)] public void OnDeath() { }
}

public class EnemyBombThrowerHead : MonoBehaviour
{
    public enum State { Idle, Chasing }

    // Set before Awake, as a prefab's field is.
    public Sound soundLaugh = new Sound();
    public State currentState;

    [MethodImpl(NoInlining)] void Awake() { }
    [MethodImpl(NoInlining)] public void SoundLoopLogic() { }
}

public class Sound
{
    public AudioSource Source;
    public float Doppler, LoopFalloffMax;

    // Starts the source while playing and stops it when not; the other values don't matter here.
    public void PlayLoop(bool playing, float fadeIn, float fadeOut, float pitch, float volume)
    {
        if (playing && !Source.isPlaying)
            Source.Play();
        else if (!playing && Source.isPlaying)
            Source.Stop();
    }
}

public class PhysGrabObjectImpactDetector : MonoBehaviour
{
    public ValuableObject valuableObject;

    [MethodImpl(NoInlining)] public void DestroyObject() { }
}

public class ValuableObject : MonoBehaviour { }

public class EnemyRigidbody : MonoBehaviour { }

public class PlayerTumble : MonoBehaviour { }

public class PlayerController : MonoBehaviour
{
    public string playerName;
}
