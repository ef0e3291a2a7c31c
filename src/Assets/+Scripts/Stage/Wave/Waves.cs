/*
 * XML-imported singleton that holds every Wave. Initialize copies the serialized List into static
 * storage and builds an ID map, so the static getters work without an instance. GetWave needs
 * Initialize to have run, because sWaveMap is only assigned there.
 */
using UnityEngine;

public class Waves : XMLImportSingleton<Waves>
{
    public Wave[] List;

    private static EL_IDMap<int, Wave> sWaveMap;

    public Waves() : base()
    {
    }

    // XMLStart==============================

    // ステージ一覧
    private static Wave[] sWaves = null;
    public static Wave[] GetWaves()
    {
        return sWaves;
    }

    // Wave === Start ===
    public static Wave GetWave(int iWaveID)
    {
        // Returns null for an ID that is not in the map instead of throwing.
        return sWaveMap.ContainsKey(iWaveID) ? sWaveMap[iWaveID] : null;
    }
    // Wave === End ===

    protected override void Initialize()
    {
        sWaves = this.List;
        sWaveMap = new EL_IDMap<int, Wave>(sWaves, 0);
    }

    // XMLEnd================================
}
