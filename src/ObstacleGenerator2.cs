/*
 * Drops a prepared list of pooled obstacles into place as the player approaches and despawns
 * obstacles left behind. setObstaclesToGenerate must run first: it passes the list to
 * ObstaclePositionGenerator to fill in positions, rewinds the index and turns generating on. Every
 * eighth frame GenerateObstacle then spawns obstacles in list order once player z plus
 * GenerationDistance passes the next obstacle's z, and it stops when the list is used up.
 */
using UnityEngine;
using System.Collections.Generic;
using HellTap.PoolKit;
using DG.Tweening;

public class ObstacleGenerator2 : MonoBehaviour
{
    public static ObstacleGenerator2 Instance;
    public int GenerationDistance, DestructionDistance;
    public List<Obstacle> obstaclesToGenerate = new List<Obstacle>();
    public List<GameObject> generatedObjects = new List<GameObject>();
    public GameObject generatedGameObject;
    public GameObject player;
    public float generationPoint, destructionPoint;
    public float generationTrigger;
    public bool editorMode;
    /// <summary>
    /// Index in obstaclesToGenerate of the next obstacle to spawn.
    /// </summary>
    private int currentObstacleIndex;
    private Pool levelItemsPool;
    private bool generating;
    private bool tutorial;
    private bool firstObstacleSection;

    // Use this for initialization
    void Start ()
    {
        Instance = this;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(Time.frameCount %8 == 0)
        {
            GenerateObstacle();
        }
    }

    public void setObstaclesToGenerate(List<Obstacle> obstacles, Vector3 playerPosition,bool timed, bool firstObstacleSection,bool tutorial=false)
    {
        ObstaclePositionGenerator.GenerateObstaclePositions(playerPosition, ref obstacles, timed,firstObstacleSection);
        currentObstacleIndex = 0;
        obstaclesToGenerate = obstacles;
        // The list must not be empty, because index 0 is read here; generationPoint holds the z of
        // the next obstacle to spawn.
        generationPoint = obstacles[currentObstacleIndex].obstaclePosition.z;
        this.firstObstacleSection = firstObstacleSection;
        this.tutorial = tutorial;
        generating = true;
    }

    void GenerateObstacle()
    {
        if (generating == true)
        {
            if (levelItemsPool == null)
            {
                levelItemsPool = PoolKit.GetPool("LevelItemsPool");
            }

            Vector3 playerPosition = player.transform.position;
            generationTrigger = playerPosition.z + GenerationDistance;
            destructionPoint = playerPosition.z - DestructionDistance;

            if (generationTrigger > generationPoint)
            {
                GameObject go = (levelItemsPool.SpawnGO(obstaclesToGenerate[currentObstacleIndex].obstacleType, obstaclesToGenerate[currentObstacleIndex].obstaclePosition, Quaternion.identity, null));
                // Spawns the obstacle 80 units above its position and tweens it back down over 0.5
                // seconds with an easing curve, so each obstacle drops into place.
                go.transform.position = new Vector3(go.transform.position.x,go.transform.position.y+80,go.transform.position.z);

                go.transform.DOLocalMove(new Vector3(go.transform.position.x, go.transform.position.y - 80, go.transform.position.z), 0.5f).SetEase(Ease.OutCubic);
                generatedObjects.Add(go);
                // Child 0 of a section start trigger is shown only for the first section outside
                // the tutorial. Every branch sets it explicitly so that a reused pooled instance
                // does not carry over an earlier setting.
                if (obstaclesToGenerate[currentObstacleIndex].obstacleType == "SectionStartTrigger")
                {
                    if (firstObstacleSection)
                    {
                        if (!tutorial)
                        {
                            go.transform.GetChild(0).gameObject.SetActive(true);
                        }
                        else
                        {
                            go.transform.GetChild(0).gameObject.SetActive(false);
                        }

                    }
                    else
                    {
                        go.transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
                currentObstacleIndex++;
                if (currentObstacleIndex >= obstaclesToGenerate.Count)
                {
                    generating = false;
                }
                else
                {
                    generationPoint = obstaclesToGenerate[currentObstacleIndex].obstaclePosition.z;
                    // Several obstacles may already be within range, so recursion spawns them all
                    // in the same frame, and each call rechecks the trigger.
                    if (generationTrigger > generationPoint)
                    {
                        GenerateObstacle();
                    }
                }
            }

            // Runs only while generating is true, because it sits inside that check; the reverse
            // order keeps indexes valid during removal.
            if (!editorMode)
            {
                for (int i = generatedObjects.Count - 1; i >= 0; i--)
                {
                    if (generatedObjects[i].transform.position.z < destructionPoint)
                    {
                        levelItemsPool.Despawn(generatedObjects[i]);
                        generatedObjects.Remove(generatedObjects[i]);
                    }
                }
            }
        }
    }
}
