/*
 * Places an obstacle from its level data: local x and y from pos, z rotation, and its index.
 */
using UnityEngine;

public class ObstacleScript : MonoBehaviour
{
	public Obstacle obstacle;
	public int index;

	public virtual void Setup(Obstacle obstacle, int index)
	{
		this.obstacle = obstacle;
		this.index = index;

		transform.localPosition = new Vector3(obstacle.pos.x, obstacle.pos.y, 0);
		transform.eulerAngles = new Vector3(0, 0, obstacle.rotation);
	}
}
