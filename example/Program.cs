// Plays the loader's and the game's part: loads the plugin as BepInEx does, spawns one of each enemy
// as the game's prefabs are laid out, then calls each hooked method once as the game's loop would.
// The audio stand-in writes every clip played to the console.
using Photon.Pun;
using UnityEngine;

PhotonNetwork.IsConnected = true;
PhotonNetwork.IsMasterClient = true;
new GameObject("Plugin").AddComponent<ValdaLix.ValdaLix>();

// A duck: its EnemyParent, and under it the object with Enemy, EnemyDuck and a collider.
var duckParent = new GameObject("Enemy - Duck(Clone)").AddComponent<EnemyParent>();
var duckObject = new GameObject("duck") { layer = LayerMask.NameToLayer("PhysGrabObject") };
duckObject.transform.parent = duckParent.transform;
duckParent.Enemy = duckObject.AddComponent<Enemy>();
var duck = duckObject.AddComponent<EnemyDuck>();
duck.enemy = duckParent.Enemy;
duckObject.AddComponent<Collider>();
var hunter = new GameObject("hunter").AddComponent<EnemyHunter>();
var tick = new GameObject("tick").AddComponent<EnemyTick>();
tick.transform.position = new Vector3(0, 0, 30);
var head = new GameObject("bomb thrower head").AddComponent<EnemyBombThrowerHead>();

var valuable = new GameObject("valuable").AddComponent<ValuableObject>();
valuable.transform.position = new Vector3(5, 0, 0);
var detector = valuable.gameObject.AddComponent<PhysGrabObjectImpactDetector>();
detector.valuableObject = valuable;
detector.DestroyObject();

duck.stateImpulse = true;
duck.StateAttackStart();
duck.stateTimer = 0;
duck.StateDeTransform();
duck.enemy.StateStunned.stunTimer = 6;
duck.StateStun();
duck.duckBucketActive = true;
for (int frame = 0; frame < 551; frame++)
    duck.DuckBucketLogic();
duck.duckBucketActive = false;
duck.DuckBucketLogic();

float x = 100;
foreach (var playerName in new[] { "PlayerRed", "PlayerBlue", "Player" })
{
    Place(playerName, "Player", x).AddComponent<PlayerController>().playerName = playerName;
    hunter.ShootRPC(new Vector3(x++, 0, 0));
}
Place("wall", "Default", x);
hunter.ShootRPC(new Vector3(x, 0, 0));

tick.Suck();
tick.Suck();
tick.StateRunAway();
tick.OnDeath();

head.currentState = EnemyBombThrowerHead.State.Chasing;
head.SoundLoopLogic();
head.currentState = EnemyBombThrowerHead.State.Idle;
head.SoundLoopLogic();

static GameObject Place(string name, string layer, float x)
{
    var placed = new GameObject(name) { layer = LayerMask.NameToLayer(layer) };
    placed.transform.position = new Vector3(x, 0, 0);
    placed.AddComponent<Collider>();
    return placed;
}
