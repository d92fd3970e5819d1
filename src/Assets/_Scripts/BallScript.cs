using UnityEngine;

public class BallScript : MonoBehaviour
{
	public Material[] materials;
}
