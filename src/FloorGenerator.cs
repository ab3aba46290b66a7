/*
 * Lays ground tiles end to end along the z axis ahead of the player and returns tiles far behind
 * it to a pool. Every ninth frame GenerateFloorTile compares a trigger (player z plus
 * GenerationDistance) with generationPoint, the far edge of the last tile. While the trigger is
 * ahead, it spawns a "Ground" tile from "EnvironmentPool", and resetGenerationPoint moves the edge
 * to that tile's far end.
 */
using UnityEngine;
using HellTap.PoolKit;
using System.Collections.Generic;

public class FloorGenerator : MonoBehaviour
{
    public static FloorGenerator Instance;
    public int GenerationDistance, DestructionDistance;
    public GameObject currentGameObject;
    public GameObject generatedGameObject;
    public List<GameObject> generatedObjects = new List<GameObject>();
    public GameObject player;
    public float generationPoint, destructionPoint;
    public float generationTrigger;
    public bool editorMode;
    private Pool environmentPool;

    // Use this for initialization
    void Start ()
    {
        Instance = this;
        // The near edge of the first tile starts at z = -160.
        generationPoint = -160;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Time.frameCount % 9 == 0)
        {
            GenerateFloorTile();
        }
    }

    void GenerateFloorTile()
    {
        if (environmentPool == null)
        {
            environmentPool = PoolKit.GetPool("EnvironmentPool");
        }

        Vector3 playerPosition = player.transform.position;
        generationTrigger = playerPosition.z + GenerationDistance;
        destructionPoint = playerPosition.z - DestructionDistance;

        if (generationTrigger > generationPoint)
        {
            GameObject tileObject = environmentPool.SpawnGO("Ground");
            Vector3 size = tileObject.GetComponent<Renderer>().bounds.size;
            // Centres the tile half its length past generationPoint so its near edge meets the
            // previous tile; a 40-long tile at -160 is centred at -140, and the next edge becomes
            // -120.
            tileObject.transform.position = new Vector3(0, 0, generationPoint + (size.z / 2));
            generatedObjects.Add(tileObject);
            currentGameObject = tileObject;
            resetGenerationPoint();
        }

        if(!editorMode)
        {
            // Walks backwards so that removing an entry does not shift the entries still to be
            // checked.
            for (int i = generatedObjects.Count - 1; i >= 0; i--)
            {
                if(generatedObjects[i].transform.position.z < destructionPoint)
                {
                    environmentPool.Despawn(generatedObjects[i]);
                    generatedObjects.Remove(generatedObjects[i]);
                }
            }
        }

        // Calls itself again until the tiles reach the trigger, so a large jump in player position
        // is filled within one frame.
        if(generationTrigger > generationPoint)
        {
            GenerateFloorTile();
        }
    }

    void resetGenerationPoint()
    {
        Vector3 currentPos = currentGameObject.transform.position;
        Vector3 size = currentGameObject.GetComponent<Renderer>().bounds.size;
        generationPoint = currentPos.z + (size.z/2);
    }
}
