using System;
using System.IO;
using System.Linq;
using HarmonyLib;
using NorviVel.Patches;
using Photon.Pun;
using UnityEngine;
using Xunit;

// The plugin, its patches, its clip lists and the network flags are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test goes through the plugin as the loader loads it once, with the placeholder bundles, and
// reads what the audio stand-in played.
public class JobTests
{
    /// <summary>
    /// Created once in the static constructor; every test shares it and the patches it applied.
    /// </summary>
    static readonly ValdaLix.ValdaLix plugin;
    /// <summary>
    /// Everything written to the console while the plugin's Awake ran, including its Logger's load
    /// line.
    /// </summary>
    static readonly string loadLog;
    /// <summary>
    /// Each new instance adds 1000: the first test's spot is x = 1000, the next 2000. OverlapSphere
    /// searches every collider made in the run, so without this spacing one test's targets would
    /// answer another's shots.
    /// </summary>
    static float nextX;
    // Each test places its colliders around its own spot, far from every other test's.
    readonly float x = nextX += 1000;

    static JobTests()
    {
        var pluginObject = new GameObject("Plugin");
        // The plugin starts under a Loader object so the load test can check that loading cleared
        // its parent.
        pluginObject.transform.parent = new GameObject("Loader").transform;
        var stdout = Console.Out;
        var log = new StringWriter();
        // Redirected only around AddComponent, so loadLog holds just the load output and later
        // clip lines go to the real console.
        Console.SetOut(log);
        plugin = pluginObject.AddComponent<ValdaLix.ValdaLix>();
        Console.SetOut(stdout);
        loadLog = log.ToString();
    }

    /// <summary>
    /// Some tests clear IsConnected or IsMasterClient and leave it cleared, so both are set again
    /// here. Clearing Played drops lines from earlier tests.
    /// </summary>
    public JobTests()
    {
        PhotonNetwork.IsConnected = true;
        PhotonNetwork.IsMasterClient = true;
        AudioSource.Played.Clear();
    }

    static T Spawn<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    /// <summary>
    /// Clears as it reads, so each assertion sees only the lines since the previous call.
    /// </summary>
    static string[] Played()
    {
        var played = AudioSource.Played.ToArray();
        AudioSource.Played.Clear();
        return played;
    }

    // As the game's prefab is laid out: an EnemyParent, and under it Enemy, EnemyDuck and a collider.
    EnemyDuck SpawnDuck(float distance = 0)
    {
        var parent = Spawn<EnemyParent>("Enemy - Duck(Clone)");
        var duckObject = new GameObject("duck") { layer = LayerMask.NameToLayer("PhysGrabObject") };
        duckObject.transform.parent = parent.transform;
        // Only the duck object is moved; the parent stays at the origin, since a parent's position
        // does not carry to its children here.
        duckObject.transform.position = new Vector3(x + distance, 0, 0);
        duckObject.AddComponent<Collider>();
        parent.Enemy = duckObject.AddComponent<Enemy>();
        // EnemyDuck's Awake runs inside AddComponent, before its enemy field is set below.
        var duck = duckObject.AddComponent<EnemyDuck>();
        duck.enemy = parent.Enemy;
        return duck;
    }

    GameObject Place(string name, string layer, float distance)
    {
        // The layer decides whether a masked OverlapSphere sees this collider.
        var placed = new GameObject(name) { layer = LayerMask.NameToLayer(layer) };
        placed.transform.position = new Vector3(x + distance, 0, 0);
        placed.AddComponent<Collider>();
        return placed;
    }

    [Fact]
    public void LoadDetachesHidesFillsEveryListAndPatches()
    {
        Assert.Null(plugin.transform.parent);
        Assert.Equal(HideFlags.HideAndDontSave, plugin.gameObject.hideFlags);
        var lists = new[] {
            (EnemyHunterPatch.ClipsMiss, "snipermissbundle"), (EnemyHunterPatch.ClipsHitPlayer, "sniperhitbundle"),
            (EnemyHunterPatch.ClipsHitChapita, "sniperplayerred"), (EnemyHunterPatch.ClipsHitJoker, "sniperjoker"),
            (EnemyDuckPatch.AngryClips, "demoangry"), (EnemyDuckPatch.DestranClips, "democalm"),
            (EnemyDuckPatch.ValRotoClips, "demoroto"), (EnemyDuckPatch.StunClips, "demostun"),
            (EnemyDuckPatch.CachadoClips, "democachado"), (EnemyDuckPatch.AtrapadoClips, "demoatrapado"),
            (EnemyDuckPatch.LibertadClips, "demolibertad"), (EnemyTickPatch.AtaqueClips, "pulgaAtaque"),
            (EnemyTickPatch.IrseClips, "pulgaIrse"), (EnemyTickPatch.DeadClips, "pulgaDead") };
        // Assert.Single fails unless the list holds exactly one clip, the one-line placeholder
        // bundle, whose clip name must match.
        Assert.All(lists, list => Assert.Equal(list.Item2, Assert.Single(list.Item1).name));
        Assert.Equal(14, Harmony.GetAllPatchedMethods().Count());
        // The prefix is the plugin's Logger, whose source name comes from its BepInPlugin
        // attribute.
        Assert.Contains("[Info: ValdaLix] Desay1.ValdaLix v1.0 has loaded!", loadLog);
    }

    [Fact]
    public void ConnectedEnemiesGetAPhotonViewAndTheirSync()
    {
        var duck = SpawnDuck();
        var hunter = Spawn<EnemyHunter>("hunter");
        var tick = Spawn<EnemyTick>("tick");
        // The sync added next to each enemy holds a reference back to that same enemy component.
        Assert.Same(duck, duck.GetComponent<mySync>().duck);
        Assert.Same(hunter, hunter.GetComponent<mySync>().hunter);
        Assert.Same(tick, tick.GetComponent<mySync>().tick);
        Assert.All(new Component[] { duck, hunter, tick }, enemy => Assert.NotNull(enemy.GetComponent<mySync>().photonView));
    }

    [Fact]
    public void OfflineEnemiesGetNeither()
    {
        PhotonNetwork.IsConnected = false;
        Assert.All(new Component[] { SpawnDuck(), Spawn<EnemyHunter>("hunter"), Spawn<EnemyTick>("tick") }, enemy =>
        {
            Assert.Null(enemy.GetComponent<PhotonView>());
            Assert.Null(enemy.GetComponent<mySync>());
        });
    }

    [Fact]
    public void SyncSoundPlaysTheClipOnTheEnemysSetUpSource()
    {
        var duck = SpawnDuck();
        var hunter = Spawn<EnemyHunter>("hunter");
        // Index 0 picks a list's first and only clip. A line reads source name, then clip name.
        duck.GetComponent<mySync>().SyncSound("duck", "angry", 0);
        hunter.GetComponent<mySync>().SyncSound("hunter", "joker", 0);
        Assert.Equal(new[] { "duck: demoangry", "hunter: sniperjoker" }, Played());
        var duckSource = duck.GetComponent<AudioSource>();
        var hunterSource = hunter.GetComponent<AudioSource>();
        // The sync gave the duck's source an 800 range and the hunter's 1000, both fully 3D with
        // no Doppler.
        Assert.Equal((1f, 0f, 800f), (duckSource.spatialBlend, duckSource.dopplerLevel, duckSource.maxDistance));
        Assert.Equal((1f, 0f, 1000f), (hunterSource.spatialBlend, hunterSource.dopplerLevel, hunterSource.maxDistance));
    }

    [Fact]
    public void NoClipUnknownNamesAPlayingSourceAndTheTicksDeathAtItsPosition()
    {
        var duck = SpawnDuck();
        var sync = duck.GetComponent<mySync>();
        // An index out of range, an unknown line and an unknown enemy each play nothing.
        sync.SyncSound("duck", "angry", -1);
        sync.SyncSound("duck", "song", 0);
        sync.SyncSound("goose", "angry", 0);
        Assert.Empty(Played());
        duck.GetComponent<AudioSource>().Play();
        // The source is already playing, so calm adds nothing; the only line is Play's own.
        sync.SyncSound("duck", "calm", 0);
        Assert.Equal(new[] { "duck: play" }, Played());

        var tick = Spawn<EnemyTick>("tick");
        tick.transform.position = new Vector3(1, 2, 3);
        tick.GetComponent<mySync>().SyncSound("tick", "dead", 0);
        // The tick's death line comes from PlayClipAtPoint at the tick's position, not from a
        // source, so it carries no source name.
        Assert.Equal(new[] { "pulgaDead at (1, 2, 3)" }, Played());
    }

    [Fact]
    public void DuckAngryCalmAndStunLines()
    {
        var duck = SpawnDuck();
        // Without this flag StateAttackStart plays no angry line, as the next test shows.
        duck.stateImpulse = true;
        duck.StateAttackStart();
        Assert.True(duck.GetDuckData().angry);
        duck.stateTimer = 0;
        duck.StateDeTransform();
        Assert.False(duck.GetDuckData().angry);
        // 6.5 gives the first stun line; 9 in the next test gives none.
        duck.enemy.StateStunned.stunTimer = 6.5f;
        duck.StateStun();
        // A fresh 12 s stun, then each of its frames: still one line for it.
        for (float timer = 12.5f; timer > 0; timer -= 0.25f)
        {
            duck.enemy.StateStunned.stunTimer = timer;
            duck.StateStun();
        }
        Assert.Equal(new[] { "duck: demoangry", "duck: democalm", "duck: demostun", "duck: demostun" }, Played());
    }

    [Fact]
    public void NoLineWithoutImpulseWhileTheTimerRunsOrOutsideTheStunWindows()
    {
        var duck = SpawnDuck();
        duck.StateAttackStart();
        // A timer still running means no calm line.
        duck.stateTimer = 0.5f;
        duck.StateDeTransform();
        duck.enemy.StateStunned.stunTimer = 9;
        duck.StateStun();
        Assert.Empty(Played());
        Assert.False(duck.GetDuckData().angry);
    }

    [Fact]
    public void BucketCaughtThenTrappedEvery550FramesThenFreedOnce()
    {
        var duck = SpawnDuck();
        duck.duckBucketActive = true;
        // The first active frame plays the caught line.
        duck.DuckBucketLogic();
        Assert.Equal(new[] { "duck: democachado" }, Played());
        for (int frame = 2; frame <= 550; frame++)
            duck.DuckBucketLogic();
        Assert.Empty(Played());
        // Frame 551 of the same bucket plays the trapped line.
        duck.DuckBucketLogic();
        Assert.Equal(new[] { "duck: demoatrapado" }, Played());
        duck.duckBucketActive = false;
        // Two inactive frames give one freed line.
        duck.DuckBucketLogic();
        duck.DuckBucketLogic();
        Assert.Equal(new[] { "duck: demolibertad" }, Played());
    }

    void BreakValuable(float distance, bool valuable = true)
    {
        var valuableObject = Spawn<ValuableObject>("valuable");
        valuableObject.transform.position = new Vector3(x + distance, 0, 0);
        var detector = valuableObject.gameObject.AddComponent<PhysGrabObjectImpactDetector>();
        // Without a valuable, the detector's valuableObject is null.
        detector.valuableObject = valuable ? valuableObject : null;
        detector.DestroyObject();
    }

    [Fact]
    public void CalmDuckNearABrokenValuablePlaysTheBrokenLine()
    {
        SpawnDuck();
        // Five units from the duck at the test's spot.
        BreakValuable(5);
        Assert.Equal(new[] { "duck: demoroto" }, Played());
    }

    [Fact]
    public void NoLineForAnAngryStunnedFarOrUnsyncedDuckOrWithoutAValuable()
    {
        // Four ducks, none of which may speak: angry, stunned, 25 units away, and one spawned
        // offline without a sync.
        SpawnDuck().GetDuckData().angry = true;
        SpawnDuck().enemy.StateStunned.stunTimer = 3;
        SpawnDuck(-20);
        PhotonNetwork.IsConnected = false;
        SpawnDuck();
        PhotonNetwork.IsConnected = true;
        BreakValuable(5);
        Assert.Empty(Played());
        // A duck that would speak, but the broken object has no valuable.
        SpawnDuck();
        BreakValuable(5, valuable: false);
        Assert.Empty(Played());
    }

    [Fact]
    public void HunterShotsPlayALineByWhatWasHit()
    {
        var hunter = Spawn<EnemyHunter>("hunter");
        var targets = new (Action<GameObject> make, string layer, string line)[] {
            (o => o.AddComponent<PlayerController>().playerName = "PlayerRed", "Player", "hunter: sniperplayerred"),
            (o => o.AddComponent<PlayerController>().playerName = "PlayerBlue", "Player", "hunter: sniperjoker"),
            (o => o.AddComponent<PlayerController>().playerName = "Someone", "Player", "hunter: sniperhitbundle"),
            (o => o.AddComponent<PlayerTumble>(), "Player", "hunter: sniperhitbundle"),
            (o => o.AddComponent<EnemyRigidbody>(), "Enemy", "hunter: sniperhitbundle"),
            (o => { }, "Default", "hunter: snipermissbundle") };
        for (int i = 0; i < targets.Length; i++)
        {
            // Earlier targets stay, one or more units from each later shot.
            targets[i].make(Place("target", targets[i].layer, i));
            hunter.ShootRPC(new Vector3(x + i, 0, 0));
            Assert.Equal(new[] { targets[i].line }, Played());
        }
        // Halfway between the first two targets: no line at all, not even the miss line.
        hunter.ShootRPC(new Vector3(x + 0.5f, 0, 0));
        Assert.Empty(Played());
        // A wall and a floor beside a player: one line, by the player alone.
        Place("wall", "Default", 10);
        Place("floor", "Default", 10);
        Place("player", "Player", 10).AddComponent<PlayerController>();
        hunter.ShootRPC(new Vector3(x + 10, 0, 0));
        Assert.Equal(new[] { "hunter: sniperhitbundle" }, Played());
    }

    [Fact]
    public void TickAttackLeaveAndDeadLines()
    {
        var tick = Spawn<EnemyTick>("tick");
        // The second Suck and the second StateRunAway add nothing.
        tick.Suck();
        tick.Suck();
        tick.StateRunAway();
        tick.StateRunAway();
        tick.OnDeath();
        // The tick stays at the origin, which the death line shows.
        Assert.Equal(new[] { "tick: pulgaAtaque", "tick: pulgaIrse", "pulgaDead at (0, 0, 0)" }, Played());
    }

    [Fact]
    public void HeadLaughsOnlyWhileChasingOnItsOwn2DSource()
    {
        // A head on an object without an AudioSource still gets a source.
        Assert.NotNull(Spawn<EnemyBombThrowerHead>("head").soundLaugh.Source);
        var source = new GameObject("head").AddComponent<AudioSource>();
        (source.spatialBlend, source.dopplerLevel, source.maxDistance) = (1, 1, 500);
        var head = source.gameObject.AddComponent<EnemyBombThrowerHead>();
        Assert.Same(source, head.soundLaugh.Source);
        Assert.Equal((0f, 0f, 800f, 0f, 800f), (source.spatialBlend, source.dopplerLevel, source.maxDistance, head.soundLaugh.Doppler, head.soundLaugh.LoopFalloffMax));
        head.currentState = EnemyBombThrowerHead.State.Chasing;
        head.SoundLoopLogic();
        head.SoundLoopLogic();
        head.currentState = EnemyBombThrowerHead.State.Idle;
        head.SoundLoopLogic();
        // Two chasing frames start the loop once, and the idle frame stops it.
        Assert.Equal(new[] { "head: play", "head: stop" }, Played());
    }

    [Fact]
    public void ConnectedClientThatIsNotTheMasterDecidesNoLine()
    {
        var duck = SpawnDuck();
        var hunter = Spawn<EnemyHunter>("hunter");
        var tick = Spawn<EnemyTick>("tick");
        Place("player", "Player", 30).AddComponent<PlayerController>();
        // Connected but not master: SemiFunc.IsMasterClientOrSingleplayer is false.
        PhotonNetwork.IsMasterClient = false;
        duck.stateImpulse = duck.duckBucketActive = true;
        duck.enemy.StateStunned.stunTimer = 6;
        duck.StateAttackStart();
        duck.StateDeTransform();
        duck.StateStun();
        duck.DuckBucketLogic();
        // No longer stunned, so only the client check can keep the broken-valuable line from
        // playing.
        duck.enemy.StateStunned.stunTimer = 0;
        BreakValuable(5);
        hunter.ShootRPC(new Vector3(x + 30, 0, 0));
        tick.Suck();
        tick.OnDeath();
        Assert.Empty(Played());
    }
}
