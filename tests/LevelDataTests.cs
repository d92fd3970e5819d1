using UnityEngine;
using Xunit;

public class LevelDataTests
{
	[Fact]
	public void DefaultsByTypeAndTheCopyEightLower()
	{
		LevelData level = new LevelData(1, 0);
		Assert.Equal(GameGlobals.soilRows * GameGlobals.soilColumns, level.soilItems.Count);
		// Soil is stored row by row, soilColumns per row: the third row from the bottom is filled
		// and the second is empty.
		Assert.True(level.soilItems[(GameGlobals.soilRows - 3) * GameGlobals.soilColumns]);
		Assert.False(level.soilItems[(GameGlobals.soilRows - 2) * GameGlobals.soilColumns]);

		// A ball's default radius depends on its type, and an explicit value replaces it.
		Assert.Equal(2.1f, new Obstacle { type = LevelData.ObstacleType.IronBall }.ballRadius);
		Assert.Equal(2.5f, new Obstacle { type = LevelData.ObstacleType.Bomb }.ballRadius);
		Assert.Equal(0f, new Obstacle { type = LevelData.ObstacleType.Wall }.ballRadius);
		Assert.Equal(1f, new Obstacle { type = LevelData.ObstacleType.Bomb, ballRadius = 1f }.ballRadius);
		Assert.Equal(0f, new Obstacle { type = LevelData.ObstacleType.CutHole }.height);
		// Height defaults to the length, except for a cut hole, where it is 0.
		Assert.Equal(4f, new Obstacle { length = 4f }.height);

		// The copy moves the position 8 lower, from y 30 to 22, and takes the height from the
		// length of 3.
		Obstacle copy = new Obstacle(new Obstacle { type = LevelData.ObstacleType.Box, pos = new Vector2(5, 30), length = 3f, rotation = 45 });
		Assert.Equal((LevelData.ObstacleType.Box, 5f, 22f, 3f, 3f, 45f), (copy.type, copy.pos.x, copy.pos.y, copy.length, copy.height, copy.rotation));
	}
}
