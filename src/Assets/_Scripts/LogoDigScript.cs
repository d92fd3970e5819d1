/*
 * Obstacle that passes its object to the main view each frame and sets scale to one on setup.
 */
using UnityEngine;

public class LogoDigScript : ObstacleScript
{
	void Update()
	{		
		MainView.instance.UpdateLogoDig(gameObject);
	}
	
	public override void Setup(Obstacle obstacle, int index)
	{
		base.Setup(obstacle, index);
		
		gameObject.transform.localScale = Vector3.one * 1.0f;
	}
}
