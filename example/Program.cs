// The start: loads the scene that the argument names (default Main), runs a second of frames, then carries out
// typed lines, each what a tap or a field would do in Unity (see README), with a frame after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		Host.Load(args.Length > 0 ? args[0] : "Main");
		Host.Run(1);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				Do(line);
			}
			catch (Exception e)
			{
				Console.WriteLine(line + ": " + e.GetBaseException().Message);
			}
		}
	}

	// "Type.Method [args]" calls it (a UI-typed argument names a field of the target), "Type.field value" sets an
	// input field's text or a slider's value, "Type.field" prints what the screen shows of it, "wait S" runs S seconds
	public static void Do(string line)
	{
		string[] words = line.Trim().Split(' ');
		if (words[0] == "")
		{
			return;
		}
		if (words[0] == "wait")
		{
			Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			return;
		}

		string[] target = words[0].Split('.');
		Component component = Host.objects.SelectMany(o => o.GetComponents<Component>()).First(c => c.GetType().Name == target[0]);
		Type type = component.GetType();
		string[] args = words.Skip(1).ToArray();
		MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == target[1] && args.Length <= m.GetParameters().Length
			&& m.GetParameters().Count(p => !p.IsOptional) <= args.Length);

		if (method != null)
		{
			object result = method.Invoke(component, method.GetParameters().Select((p, i) => i >= args.Length ? p.DefaultValue
				: typeof(UnityEngine.Object).IsAssignableFrom(p.ParameterType) ? Member(component, args[i])
				: Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
			if (method.ReturnType != typeof(void))
			{
				Console.WriteLine(words[0] + ": " + Show(result));
			}
		}
		else if (args.Length > 0)
		{
			string value = string.Join(" ", args);
			if (Member(component, target[1]) is InputField field)
			{
				field.text = value;
			}
			else
			{
				((Slider)Member(component, target[1])).value = float.Parse(value, CultureInfo.InvariantCulture);
			}
		}
		else
		{
			Console.WriteLine(words[0] + ": " + Show(Member(component, target[1])));
		}
		Host.Frame();
	}

	static object Member(Component component, string name)
	{
		Type type = component.GetType();
		return type.GetField(name) != null ? type.GetField(name).GetValue(component) : type.GetProperty(name).GetValue(component);
	}

	static string Show(object value)
	{
		switch (value)
		{
		case Text text:
			return text.text;
		case InputField field:
			return field.text;
		case Slider slider:
			return slider.value.ToString(CultureInfo.InvariantCulture);
		case Image image:
			return image.color + " " + image.sprite + " " + Show(image.gameObject);
		case Button button:
			return Show(button.image);
		case Renderer renderer:
			return renderer.ToString();
		case Component component:
			return Show(component.gameObject);
		case GameObject gameObject:
			CanvasGroup group = gameObject.GetComponent<CanvasGroup>();
			Text label = gameObject.GetComponent<Text>();
			return "active " + gameObject.activeSelf + (group == null ? "" : " alpha " + group.alpha.ToString(CultureInfo.InvariantCulture)) + (label == null ? "" : " text " + label.text);
		default:
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
