/*
 * Serializable obstacle entry holding a type, spacing to the next obstacle, height and a world
 * position. ObstaclePositionGenerator fills that position from the height and the accumulated
 * spacing.
 */
using UnityEngine;

[System.Serializable]
public class Obstacle
{
    public string obstacleType;
    public float distanceToNextObstacle;
    public Vector3 obstaclePosition;
    public float obstacleHeight;
}
