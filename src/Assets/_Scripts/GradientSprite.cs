/*
 * Stretches a mesh backdrop across the camera's far view and paints it with the game's two
 * background colors through a MaterialPropertyBlock, which sets them on this renderer only,
 * without editing the shared material.
 */
using UnityEngine;

using DigIt;

public class GradientSprite : MonoBehaviour
{
	public static GradientSprite instance;
				
	public MeshRenderer canvasRenderer;
	public RectTransform rectTransform;
	public Color topColor;
	public Color bottomColor;
	
	float aspect;
	
	Camera cam;

	MaterialPropertyBlock block;

	void Awake()
	{
		instance = this;
		
		canvasRenderer = transform.GetComponent<MeshRenderer>();
		cam = Camera.main;
	}
	
	void Start ()
	{
		// Zero matches no real aspect, so the first call below always resizes.
		aspect = 0;
		
		UpdateCameraAspect();
	}

	public void UpdateGradient()
	{
		block = new MaterialPropertyBlock();
		
		block.SetColor("_TopColor", GameManager.instance.backgroundColor1);
		block.SetColor("_BottomColor", GameManager.instance.backgroundColor2);
		
		canvasRenderer.SetPropertyBlock(block);
	}
	
	void Update ()
	{
		
	}
	
	void UpdateCameraAspect()
	{		
		float newAspect = cam.aspect;

		// 9:16 portrait mode, use full size gradient
		newAspect = Mathf.Min(newAspect, 0.5625f);

		if (aspect != newAspect) 
		{
			aspect = newAspect;

			transform.localPosition = Vector3.forward * (Camera.main.farClipPlane - 1);
			
			// Frustum height at distance z is 2·z·tan(fov/2). With far plane 100 (z 99) and fov 60
			// it is about 114.3; width is that height times the unclamped camera aspect.
			float height = 2.0f * transform.localPosition.z * Mathf.Tan(Camera.main.fieldOfView * 0.5f * Mathf.Deg2Rad);
			
			float width = height * Camera.main.aspect;
			
			//scale up backdrop backgrounds depending on aspect ratio
			float heightRatio = (width / Camera.main.aspect);
			transform.localScale = new Vector3(width, heightRatio, 1);
		} 
	}
}
