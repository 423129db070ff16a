/*
 * Attaches mutable per-enemy state to duck and tick instances without changing their classes. Each
 * GetDuckData or GetTickData call returns the same data object for a given enemy, and creates a
 * default one on first use.
 */
using System.Runtime.CompilerServices;
using NorviVel.Patches;

public static class EnemyDuckExtension
{
    private static readonly ConditionalWeakTable<EnemyDuck, EnemyDuckData> data = new ConditionalWeakTable<EnemyDuck, EnemyDuckData>();

    public static EnemyDuckData GetDuckData(this EnemyDuck instance) {
        return EnemyDuckExtension.data.GetOrCreateValue(instance);
    }
}

public static class EnemyTickExtension
{
    private static readonly ConditionalWeakTable<EnemyTick, EnemyTickData> data = new ConditionalWeakTable<EnemyTick, EnemyTickData>();

    public static EnemyTickData GetTickData(this EnemyTick instance) {
        return EnemyTickExtension.data.GetOrCreateValue(instance);
    }
}
