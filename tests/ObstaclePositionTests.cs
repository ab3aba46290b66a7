/*
 * Checks how GenerateObstaclePositions rewrites a list of obstacles, passed by ref, into a framed
 * section. It adds a trigger before the obstacles and one after them, then sets each z from the
 * one before. The helper builds plain walls from the given distances, all 6.5 high.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ObstaclePositionTests {
    static List<Obstacle> Obstacles(params float[] distances) {
        var list = new List<Obstacle>();
        foreach (float d in distances) {
            list.Add(new Obstacle { obstacleType = "Wall", distanceToNextObstacle = d, obstacleHeight = 6.5f });
        }
        return list;
    }

    [Fact]
    public void TriggersFrameTheSectionAndEachObstacleFollowsItsPredecessor() {
        var obstacles = Obstacles(10, 30);
        ObstaclePositionGenerator.GenerateObstaclePositions(new Vector3(0, 0, 100), ref obstacles, false, true);

        Assert.Equal(new[] { "SectionStartTrigger", "Wall", "Wall", "SectionEndTrigger" }, obstacles.ConvertAll(o => o.obstacleType));
        // Start at the player's z plus 40, a 20 lead-in for the first section, the last obstacle's
        // distance replaced by the 5 before the end trigger.
        Assert.Equal(new[] { 140f, 160f, 170f, 175f }, obstacles.ConvertAll(o => o.obstaclePosition.z));
        // The obstacle's height becomes the y of its position. Index 1 is the first wall, after
        // the start trigger.
        Assert.Equal(6.5f, obstacles[1].obstaclePosition.y);
    }

    [Fact]
    public void ATimedSectionStartsTheTimerWithLongerLeadInAndOut() {
        var obstacles = Obstacles(10);
        ObstaclePositionGenerator.GenerateObstaclePositions(Vector3.zero, ref obstacles, true, false);

        Assert.Equal("TimerStartTrigger", obstacles[0].obstacleType);
        // Traced: the start is 0 + 40 = 40, and a 25 lead-in puts the wall at 65. The wall's own
        // distance of 10 is replaced by 25 more, putting the end trigger at 90.
        Assert.Equal(new[] { 40f, 65f, 90f }, obstacles.ConvertAll(o => o.obstaclePosition.z));
    }
}
