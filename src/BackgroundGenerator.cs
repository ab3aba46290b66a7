using UnityEngine;
using HellTap.PoolKit;
using System.Collections.Generic;

/// <summary>
/// Lays the current theme's environment objects on both sides of the track ahead of the player and
/// sends those behind the player back to the environment pool, in the manner of FloorGenerator.
/// </summary>
public class BackgroundGenerator : MonoBehaviour
{
    public static BackgroundGenerator Instance;
    public int GenerationDistance, DestructionDistance;
    // Height of the objects above the track and their distance to each side of it.
    public int initialGenerationHeight, generationDepth;
    public string objectToGenerateName;
    public GameObject player;
    public float generationPoint, destructionPoint;
    public List<GameObject> generatedObjects = new List<GameObject>();
    private bool generating;
    private Pool environmentPool;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Returns the objects of an earlier theme to the pool and starts laying the current one from
    /// the player's position.
    /// </summary>
    public void StartGeneration()
    {
        if (environmentPool == null)
        {
            environmentPool = PoolKit.GetPool("EnvironmentPool");
        }

        for (int i = 0; i < generatedObjects.Count; i++)
        {
            environmentPool.Despawn(generatedObjects[i]);
        }
        generatedObjects.Clear();
        generationPoint = player.transform.position.z;
        generating = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Like the floor, runs only every ninth frame.
        if (!generating || Time.frameCount % 9 != 0)
        {
            return;
        }

        Vector3 playerPosition = player.transform.position;
        destructionPoint = playerPosition.z - DestructionDistance;

        // One object each side per step, each step as long as the object.
        while (generationPoint < playerPosition.z + GenerationDistance)
        {
            float length = 0;
            for (int side = -1; side <= 1; side += 2)
            {
                GameObject environmentObject = environmentPool.SpawnGO(objectToGenerateName);
                environmentObject.transform.position = new Vector3(side * generationDepth, initialGenerationHeight, generationPoint);
                generatedObjects.Add(environmentObject);
                length = environmentObject.GetComponent<Renderer>().bounds.size.z;
            }
            generationPoint += length;
        }

        for (int i = generatedObjects.Count - 1; i >= 0; i--)
        {
            if (generatedObjects[i].transform.position.z < destructionPoint)
            {
                environmentPool.Despawn(generatedObjects[i]);
                generatedObjects.RemoveAt(i);
            }
        }
    }
}
