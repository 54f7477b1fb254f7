using UnityEngine;
using System.Collections.Generic;
//main game-agnostic class holding various reusable object pools.
public class GlobalPools
{
    /// <summary>
    /// Pools start empty and grow as they are needed.
    /// </summary>
    public static ManagedObjectPool<SoundWave> soundWavePool = new ManagedObjectPool<SoundWave>(0);
    public static ManagedObjectPool<SoundWaveLine> soundWaveLinePool = new ManagedObjectPool<SoundWaveLine>(0);

    /// <summary>
    /// Meshes are queued here for reuse at run time so new ones are not created over and over.
    /// </summary>
    public static Queue<Mesh> batcherMeshPool = new Queue<Mesh>(20);//used for polygon batchers, which need custom meshes at run-time for caching purposes.
    public static Queue<Mesh> cornerMeshPool = new Queue<Mesh>(10);//used for corner meshes

}
