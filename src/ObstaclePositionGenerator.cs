using System.Collections.Generic;
using UnityEngine;

public class ObstaclePositionGenerator
{

    /// <summary>
    /// Mutates the list in place, adding a start trigger at the front and an end trigger at the
    /// back, then assigning every z position.
    /// </summary>
    public static void GenerateObstaclePositions(Vector3 initialPlayerPosition, ref List<Obstacle> obstacles, bool timed, bool firstObstacleSection)
    {
        //See the level designer's guide for more information about this
        int forwardDistanceAfterEndTrigger = timed ? 25 : 5;
        // Timed sections get 25 units of lead-in; the first untimed obstacle section gets 20,
        // later ones 5.
        int forwardDistanceAfterStartTrigger = timed ? 25 : firstObstacleSection ? 20 : 5;

        //Create section start trigger
        Obstacle sectionStartTriggerObstacle = new Obstacle();
        sectionStartTriggerObstacle.obstacleType = timed ? "TimerStartTrigger" : "SectionStartTrigger";
        sectionStartTriggerObstacle.obstacleHeight = 0;
        sectionStartTriggerObstacle.distanceToNextObstacle = forwardDistanceAfterStartTrigger;

        //Create section end trigger
        Obstacle sectionEndTriggerObstacle = new Obstacle();
        sectionEndTriggerObstacle.obstacleType = timed ? "TimerEndTrigger" : "SectionEndTrigger";
        sectionEndTriggerObstacle.obstacleHeight = 0;
        sectionEndTriggerObstacle.distanceToNextObstacle = 0;

        //Insert section start trigger at beginning of section
        obstacles.Insert(0, sectionStartTriggerObstacle);

        //Update the distanceToNextObstacle for the last obstacle in list to include distance from obstacle to section end trigger
        obstacles[obstacles.Count - 1].distanceToNextObstacle = forwardDistanceAfterEndTrigger;

        //Insert section end trigger at the end of section
        obstacles.Insert(obstacles.Count, sectionEndTriggerObstacle);

        //Get the starting position of the level
        int firstObstacleDistance = 40;
        //The starting position is offset from the player's current position, so don't reset the position to 0, 0, 0
        float playerZPosition = initialPlayerPosition.z;

        // Example: player at z 100 puts the start trigger at 140, then each obstacle sits its
        // predecessor's distanceToNextObstacle further on.
        float sectionZPosition = playerZPosition + firstObstacleDistance;

        //Set positions for all obstacles
        for (int newObstacleIndex = 0; newObstacleIndex < obstacles.Count; newObstacleIndex++)
        {
            // Only y (height) and z are set; x is always 0.
            obstacles[newObstacleIndex].obstaclePosition = new Vector3(0, obstacles[newObstacleIndex].obstacleHeight, sectionZPosition);

            sectionZPosition = sectionZPosition + obstacles[newObstacleIndex].distanceToNextObstacle;
        }
    }

}
