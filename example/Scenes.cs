// The scenes "Main" and "LevelPicker", built in code as the scene files would: objects, their components and the
// links set in the inspector. Art is blank placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;
using DigIt;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scenes are registered by name as builder methods, so the host can rebuild a scene each time it
/// loads by that name.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		SceneManager.scenes["Main"] = BuildMain;
		SceneManager.scenes["LevelPicker"] = BuildLevelPicker;
	}

	static void BuildMain()
	{
		// The Camera constructor makes this Camera.main.
		Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
		camera.transform.position = new Vector3(20, 35, -80);
		GameObject gradient = new GameObject("Gradient");
		gradient.transform.parent = camera.transform;
		gradient.AddComponent<MeshRenderer>();
		gradient.AddComponent<GradientSprite>();

		new GameObject("Canvas").AddComponent<Canvas>().gameObject.AddComponent<UIManager>();

		GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
		// The first theme, Desert, is active at launch. Its warm 0.95 and cold 0.6 give
		// backgroundColor1 (0.95, 0.8, 0.6).
		game.themePack = new ThemePack { themeList = new List<Theme> { NewTheme("Desert", 0.95f, 0.6f), NewTheme("Glacier", 0.6f, 0.95f) } };
		game.theme = game.themePack.themeList[0];
		// The part names must be public GameObject fields of the script, which Prefab fills by
		// name.
		game.obstaclePrefab = Prefab<ObstacleScript>("Obstacle");
		game.heavyButtonPrefab = Prefab<HeavyButtonScript>("HeavyButton", "leftCylinder", "rightCylinder", "midCube");
		game.logoDigPrefab = Prefab<LogoDigScript>("Logo_dig");
		game.logoItPrefab = Prefab<LogoItScript>("Logo_it");

		// Objects go into Host.objects in this order, and Program.Do takes the first component
		// whose type name matches.
		Add<AnalyticsManager>();
		Add<SettingsView>();
		Add<StageView>();
		Add<MainView>().buttons = new List<Button> { NewButton("PlayButton", new Color(0.2f, 0.8f, 0.3f)), NewButton("SettingsButton", new Color(0.9f, 0.5f, 0.1f)) };
		// levelPlate is not null here, because Add fills each empty component link with a child
		// object.
		Add<GameView>().levelPlate.sprites = new[] { new Sprite { name = "easy" }, new Sprite { name = "medium" }, new Sprite { name = "hard" } };
		Add<LevelCompleteView>();
		Add<AdminSettingsView>().ball.materials = new[] { new Material { name = "Steel", color = new Color(0.7f, 0.7f, 0.75f) }, new Material { name = "Gold", color = new Color(1, 0.8f, 0.2f) } };
		Add<AlertView>();
		Add<GDPRView>();

		// Text is not a MonoBehaviour, so this object gets no CanvasGroup.
		LocalizedText playText = Add<Text>("PlayText").gameObject.AddComponent<LocalizedText>();
		playText.key = "play";
		playText.defaultEnglish = "Play";
		Add<LocalizationManager>();
	}

	static void BuildLevelPicker()
	{
		new GameObject("Main Camera").AddComponent<Camera>();
		Add<LevelPicker>();
	}

	/// <summary>
	/// The object is named after the type unless named otherwise: Add&lt;MainView&gt;() makes
	/// "MainView".
	/// </summary>
	static T Add<T>(string name = null) where T : Component
	{
		return (T)Add(typeof(T), name ?? typeof(T).Name, null);
	}

	// A new object with the component; each empty link of the component to an object, sprite or component gets a
	// new child of that name, as the scene's inspector links would
	static Component Add(Type type, string name, Transform parent)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = parent;
		// Button.image looks up an Image on the same object, so one is added first.
		if (type == typeof(Button))
		{
			gameObject.AddComponent<Image>();
		}
		// Each script gets a CanvasGroup, which ViewScript and SkipButton look up in Awake.
		if (typeof(MonoBehaviour).IsAssignableFrom(type))
		{
			gameObject.AddComponent<CanvasGroup>();
		}
		Component component = gameObject.AddComponent(type);
		foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			// Links already set by field initializers and value fields (ints, colors) are kept.
			// String and list fields stay null.
			if (field.GetValue(component) != null || field.FieldType.IsValueType)
			{
			}
			else if (field.FieldType == typeof(GameObject))
			{
				GameObject child = new GameObject(field.Name);
				child.transform.parent = gameObject.transform;
				field.SetValue(component, child);
			}
			else if (field.FieldType == typeof(Sprite))
			{
				field.SetValue(component, new Sprite { name = field.Name });
			}
			else if (typeof(Component).IsAssignableFrom(field.FieldType))
			{
				// Recursion builds the linked component on its own child object, and its own links
				// are filled in turn.
				field.SetValue(component, Add(field.FieldType, field.Name, gameObject.transform));
			}
		}
		return component;
	}

	static Button NewButton(string name, Color color)
	{
		Button button = Add<Button>(name);
		button.image.color = color;
		return button;
	}

	static Theme NewTheme(string title, float warm, float cold)
	{
		// Desert's backgroundColor2 is (0.95 × 0.6, 0.5, 0.6 × 0.6) = (0.57, 0.5, 0.36), and its
		// sandColor is (0.95, 0.7, 0.3).
		return new Theme
		{
			title = title,
			background = new Sprite { name = title },
			texture = new Texture2D { name = title },
			backgroundColor1 = new Color(warm, 0.8f, cold),
			backgroundColor2 = new Color(warm * 0.6f, 0.5f, cold * 0.6f),
			frameColor = new Color(0.3f, 0.2f, 0.1f),
			sandColor = new Color(warm, 0.7f, cold * 0.5f),
		};
	}

	// An obstacle prefab: an asset, not in the scene, with its rendered parts
	static T Prefab<T>(string name, params string[] parts) where T : ObstacleScript
	{
		T prefab = new GameObject(name).AddComponent<T>();
		foreach (string part in parts)
		{
			GameObject gameObject = new GameObject(part);
			gameObject.transform.parent = prefab.transform;
			gameObject.AddComponent<MeshRenderer>();
			// GetField needs a public field of this exact name, or the call on null throws.
			typeof(T).GetField(part).SetValue(prefab, gameObject);
		}
		Host.Remove(prefab.gameObject, false);
		return prefab;
	}
}
