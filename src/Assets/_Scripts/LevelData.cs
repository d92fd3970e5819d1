/*
 * Describes one level: ball items, obstacles and a flat grid of soil cells. Obstacle derives an
 * unset ballRadius and height from its type and length, and its copy constructor copies a template
 * 8 units lower in y.
 */
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class LevelData 
{
	/// <summary>
	/// Unity serializes enums by integer value, noted beside each member, so inserting a member
	/// mid-list would renumber every member after it.
	/// </summary>
	public enum ObstacleType
	{
		Wall,		// 0
		Box,		// 1
		IronBall,	// 2
		Board,		// 3
		Trapdoor,	// 4
		Peg,		// 5
		CutHole,	// 6
		Bomb,		// 7
		Star,		// 8
		HeavyButton,// 9
		Logo_dig,	// 10
		Logo_it,	// 11
		SeeSaw,		// 12
		Turbine,	// 13
		Bumper,		// 14
		Cross,		// 15
		StoneBox,	// 16
		ArcWall,	// 17
	}

	public List<BallItem> ballItems;
	public List<Obstacle> obstacles;
	public List<bool> soilItems;
	
	public int level_id;
	public int difficulty;
	
	public bool bannerAd;

	public LevelData(int level, int stageIndex)
	{
		Reset();
	}
	
	public void Reset()
	{		
		ballItems = new List<BallItem>();
		obstacles = new List<Obstacle>();
		soilItems = new List<bool>();

		for (int row = 0; row < GameGlobals.soilRows; row++)
		{
			for (int col = 0; col < GameGlobals.soilColumns; col++)
			{
				// Cells go row by row, soilColumns per row, so cell (row, col) sits at
				// row*soilColumns+col. Every row but the last two starts filled; with 10 rows,
				// rows 8 and 9 start empty.
				soilItems.Add(row < GameGlobals.soilRows-2);
			}
		}
	}
}

[System.Serializable]
public class BallItem
{	
	public BallColor ballColor;

	public Vector2 startPos;
	public Vector2 basketPos;

	public bool isFull;
}

[System.Serializable]
public class Obstacle
{
	public LevelData.ObstacleType type;
	public Vector2 pos = new Vector2(20f, 20f);
	public float rotation;
	public float length = 6f;
	public float offset;
	public float radius = 3f;

	public float _ballRadius = 0f;
	public float ballRadius
	{
		get
		{
			// Zero means unset: iron balls default to 2.1, bombs to 2.5 and other types to 0.
			// Setting 0 restores the default.
			if (_ballRadius == 0)
			{
				switch (type)
				{
				case LevelData.ObstacleType.IronBall:
					return 2.1f;
				case LevelData.ObstacleType.Bomb:
					return 2.5f;
					
				default:
					return 0f;
				}
			}
			else 
			{
				return _ballRadius;
			}
		}
		set 
		{
			_ballRadius = value;
		}
	}

	public float _height = 0f;
	public float height
	{
		get
		{
			if (_height == 0)
			{
				switch (type)
				{
				case LevelData.ObstacleType.CutHole:
					return _height;
				default:
					return length;
				}
			}
			else 
			{
				return _height;
			}
		}
		set 
		{
			_height = value;
		}
	}

	public Obstacle()
	{ }
	
	public Obstacle(Obstacle template)
	{
		pos = template.pos;
		pos.y -= 8;
		type = template.type;
		// The getter returns the derived value, so the copy stores an explicit height even when
		// the template had none set.
		height = template.height;
		length = template.length;
		rotation = template.rotation;
	}
}
