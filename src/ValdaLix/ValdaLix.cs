/*
 * BepInEx plugin entry point. On Awake it fills the static clip lists of the enemy patches from
 * asset bundles next to the plugin assembly, then applies every Harmony patch in the assembly.
 * Loading comes first so the lists are filled before any patched method can run.
 */
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using UnityEngine;

namespace ValdaLix;

[BepInPlugin("Desay1.ValdaLix", "ValdaLix", "1.0")]
public class ValdaLix : BaseUnityPlugin
{
	internal static new ManualLogSource Logger => Instance._logger;
	private ManualLogSource _logger => base.Logger;
	internal Harmony? Harmony { get; set; }
	internal static ValdaLix Instance { get; private set; } = null!;

    private static string modFolder = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

	private void Awake()
	{
		// Instance must be set first, because the static Logger reads through it.
		Instance = this;
		this.gameObject.transform.parent = null;
		this.gameObject.hideFlags = HideFlags.HideAndDontSave;

		// Each bundle's clips are appended to its own list, and the order of the loaded assets
		// sets the indices that mySync sends.
		LoadSounds("snipermissbundle", NorviVel.Patches.EnemyHunterPatch.ClipsMiss);
		LoadSounds("sniperhitbundle", NorviVel.Patches.EnemyHunterPatch.ClipsHitPlayer);
		LoadSounds("sniperplayerred", NorviVel.Patches.EnemyHunterPatch.ClipsHitChapita);
		LoadSounds("sniperjoker", NorviVel.Patches.EnemyHunterPatch.ClipsHitJoker);

		LoadSounds("demoangry", NorviVel.Patches.EnemyDuckPatch.AngryClips);
		LoadSounds("democalm", NorviVel.Patches.EnemyDuckPatch.DestranClips);
		LoadSounds("demoroto", NorviVel.Patches.EnemyDuckPatch.ValRotoClips);
		LoadSounds("demostun", NorviVel.Patches.EnemyDuckPatch.StunClips);
		LoadSounds("democachado", NorviVel.Patches.EnemyDuckPatch.CachadoClips);
		LoadSounds("demoatrapado", NorviVel.Patches.EnemyDuckPatch.AtrapadoClips);
		LoadSounds("demolibertad", NorviVel.Patches.EnemyDuckPatch.LibertadClips);

		LoadSounds("pulgaAtaque", NorviVel.Patches.EnemyTickPatch.AtaqueClips);
		LoadSounds("pulgaIrse", NorviVel.Patches.EnemyTickPatch.IrseClips);
		LoadSounds("pulgaDead", NorviVel.Patches.EnemyTickPatch.DeadClips);

		Patch();

		Logger.LogInfo($"{Info.Metadata.GUID} v{Info.Metadata.Version} has loaded!");
	}

	private void LoadSounds(string bundleName, System.Collections.Generic.List<UnityEngine.AudioClip> loadedClips)
    {
        string TargetBundlePath = System.IO.Path.Combine(modFolder, bundleName);
        var bundle = UnityEngine.AssetBundle.LoadFromFile(TargetBundlePath);
        // A missing bundle file or one with no clips leaves its list empty, which
        // myHelper.GetRandomSound turns into silence.
        if (bundle == null)
            return;

        var clips = bundle.LoadAllAssets<UnityEngine.AudioClip>();
        if (clips.Length == 0)
            return;

        foreach(AudioClip clip in clips)
        {
            loadedClips.Add(clip);
        }
    }

	internal void Patch()
	{
		// The Harmony instance is created once under the plugin GUID and reused, and Unpatch
		// removes the patches made under that same id.
		Harmony ??= new Harmony(Info.Metadata.GUID);
		Harmony.PatchAll();
	}

	internal void Unpatch()
	{
		Harmony?.UnpatchSelf();
	}

	private void Update()
	{
	}
}
