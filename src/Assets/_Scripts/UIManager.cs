/*
 * Holds the screen state in a static field that GameManager sets on each view change.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public static UIManager instance;
	public static GameState state;

	void Awake()
	{
		instance = this;
	}
}
