/*
 * Builds a button obstacle from two end cylinders and a middle cube, all sized from the obstacle
 * data and tinted from the matching UI button. On each LateUpdate it moves that UI button onto
 * itself through MainView.
 */
using UnityEngine;

public class HeavyButtonScript : ObstacleScript
{

	public GameObject leftCylinder;
	public GameObject rightCylinder;
	public GameObject midCube;
	public int buttonIndex;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	void LateUpdate()
	{		
		MainView.instance.UpdateButton(gameObject, buttonIndex);
	}
	
	public override void Setup(Obstacle obstacle, int index)
	{
		buttonIndex = index;

		base.Setup(obstacle, index);
		
		// Left cylinder
		leftCylinder.transform.localPosition = new Vector3(-0.5f * obstacle.length, 0, 0);
		// Diameter is 2·radius. With length 6 and radius 3, the cylinders sit at x ±3 and are 6
		// wide, and the cube is 6 by 6.
		leftCylinder.transform.localScale = new Vector3(2 * obstacle.radius, leftCylinder.transform.localScale.y, 2 * obstacle.radius);
		
		// Right cylinder
		rightCylinder.transform.localPosition = new Vector3(0.5f * obstacle.length, 0, 0);
		rightCylinder.transform.localScale = new Vector3(2 * obstacle.radius, rightCylinder.transform.localScale.y, 2 * obstacle.radius);

		// Mid cube
		midCube.transform.localPosition = Vector3.zero;
		midCube.transform.localScale = new Vector3(obstacle.length, 2 * obstacle.radius, midCube.transform.localScale.z);

		// Colors
		Color color = MainView.instance.GetButtonColor(index);
		// Multiplying a Color scales alpha as well, so an opaque button color turns darker and
		// also drops to 0.7 alpha.
		color *= 0.7f;
		leftCylinder.GetComponent<Renderer>().material.color = color;
		rightCylinder.GetComponent<Renderer>().material.color = color;
		midCube.GetComponent<Renderer>().material.color = color;
		
	}
}
