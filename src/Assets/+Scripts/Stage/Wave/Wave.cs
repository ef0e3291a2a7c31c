/*
 * Serializable wave definition, keyed by ID through EL_IDMapValue. It holds a list of operations,
 * each with a start time, a type and a float parameter array. The accessors read the array
 * according to the type: spawn operations use slots 0 to 3 for enemy ID, area ID, count and span,
 * while production and wait operations read slot 0. The integer accessors truncate the float
 * values by casting.
 */
using UnityEngine;

[System.Serializable]
public class Wave : EL_IDMapValue<int>
{
    public int ID;
    public Operation[] Operations;

    public Wave() : base()
    {
    }

    public int GetID()
    {
        return this.ID;
    }

    [System.Serializable]
    public class Operation
    {
        public float Seconds;
        public OperationType Type;
        public float[] Parameters;

        public Operation() : base()
        {
        }

        // Production
        public int GetProductionID()
        {
            // The (int) cast truncates toward zero, so 7.9 yields 7.
            return (int)this.Parameters[0];
        }

        // SpawnEnemy
        public int GetSpawnEnemyID()
        {
            return (int)this.Parameters[0];
        }
        public int GetSpawnAreaID()
        {
            return (int)this.Parameters[1];
        }
        public int GetSpawnCount()
        {
            // Summed by WaveController.SetUp into the wave's enemy total.
            return (int)this.Parameters[2];
        }
        public float GetSpawnSpan()
        {
            // Kept as a float because it is compared against accumulated seconds.
            return this.Parameters[3];
        }

        // WaitEnemyCount
        public int GetWaitCount()
        {
            return (int)this.Parameters[0];
        }

        // WaitEnemyTarget
        public int GetWaitTargetID()
        {
            return (int)this.Parameters[0];
        }
    }

    /// <summary>
    /// WaveController creates controllers only for PRODUCTION and SPAWN_ENEMY; the other types are
    /// passed over when their time comes.
    /// </summary>
    public enum OperationType : int
    {
        PRODUCTION      = 0,
        SPAWN_ENEMY     = 1,
        SPAWN_BOSS      = 2,
        SPAWN_ITEM      = 3,
        WAIT_ENEMY_COUNT    = 4,
        WAIT_ENEMY_TARGET   = 5,
    }
}
