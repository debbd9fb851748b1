// The host: starts the game in "Main" and plays the player's part from standard input, one command a
// line, printing after each what changed and what the stand-ins printed.
//   wait S                 S seconds of frames
//   key NAME               a key (Escape, T) pressed for one frame
//   Object.Method [arg]    a script's public method, as a button or another object calls it;
//                          arg is a number, or the name of an object whose Button is passed
//   Object.field=value     a script's field, as the game's other scripts set it
//   Class.field=value      a static field
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Console.Write(Host.Start());
		string line;
		while (!Engine.Quit && (line = Console.ReadLine()) != null)
			if (line.Trim().Length > 0)
				Console.Write(Host.Run(line));
	}
}

public static class Host
{
	public const float FrameLength = 0.02f;
	static Dictionary<GameObject, string> shown = new Dictionary<GameObject, string>();

	/// <summary>Builds "Main" and runs its first frame.</summary>
	public static string Start()
	{
		Scenes.Register();
		Engine.Loaded = () =>
		{
			Console.WriteLine("scene " + Engine.Scene);
			shown = Snapshot();
		};
		UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
		return Run("wait " + (FrameLength * 2).ToString(CultureInfo.InvariantCulture));
	}

	/// <summary>Runs one command and tells what it printed and changed.</summary>
	public static string Run(string command)
	{
		var printed = new StringWriter();
		var output = Console.Out;
		Console.SetOut(printed);
		try
		{
			Do(command.Trim());
		}
		catch (Exception e)
		{
			Console.WriteLine("? " + (e.InnerException ?? e).Message);
		}
		finally
		{
			Console.SetOut(output);
		}
		var now = Snapshot();
		foreach (var change in now.Where(o => !shown.TryGetValue(o.Key, out var was) || was != o.Value))
			printed.WriteLine(change.Key.name + ": " + change.Value);
		shown = now;
		return Collapse(printed.ToString());
	}

	static void Do(string command)
	{
		var words = command.Split(' ', 2);
		if (words[0] == "wait")
		{
			for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameLength); i > 0 && !Engine.Quit; i--)
				Engine.Frame(FrameLength);
			return;
		}
		if (words[0] == "key")
		{
			Engine.Frame(FrameLength, Enum.Parse<KeyCode>(words[1]));
			return;
		}
		int equals = command.IndexOf('=');
		string target = equals < 0 ? words[0] : command.Substring(0, equals).Trim();
		string owner = target.Substring(0, target.LastIndexOf('.')), member = target.Substring(owner.Length + 1);
		if (equals > 0)
		{
			string value = command.Substring(equals + 1).Trim();
			var type = typeof(GlobalGameHandler).Assembly.GetType(owner);
			var field = type?.GetField(member);
			object component = null;
			if (field == null)
			{
				component = With(owner, type => type.GetField(member) != null, "field " + member);
				field = component.GetType().GetField(member);
			}
			field.SetValue(component, Convert(value, field.FieldType));
		}
		else
		{
			var component = With(owner, type => type.GetMethod(member) != null, "method " + member);
			var method = component.GetType().GetMethod(member);
			method.Invoke(component, method.GetParameters().Select(p => Convert(words[1], p.ParameterType)).ToArray());
		}
		Engine.Frame(FrameLength);
	}

	static object Convert(string value, Type type) =>
		typeof(Component).IsAssignableFrom(type) ? Find(value).GetComponent(type)
		: type.IsEnum ? Enum.Parse(type, value)
		: System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);

	/// <summary>The component of that object whose type has the member.</summary>
	static Component With(string owner, Func<Type, bool> has, string member) =>
		Find(owner).GetComponents(typeof(Component)).FirstOrDefault(c => has(c.GetType()))
			?? throw new ArgumentException(owner + " has no " + member);

	/// <summary>The object of that name in the scene, an active one first.</summary>
	public static GameObject Find(string name) =>
		Engine.Objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault()
			?? throw new ArgumentException("no object " + name);

	static Dictionary<GameObject, string> Snapshot() => Engine.Objects.ToDictionary(o => o, Describe);

	static string Describe(GameObject o) => (o.activeSelf ? "on" : "off")
		+ (o.GetComponent<Text>() is Text label ? " \"" + label.text + "\"" : "")
		+ (o.GetComponent<Image>() is Image image ? " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "")
		+ (o.GetComponent<Button>() is Button button && !button.interactable ? " not interactable" : "");

	/// <summary>Repeated lines once, with their count.</summary>
	static string Collapse(string text)
	{
		var result = new StringBuilder();
		var lines = text.Split('\n', StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0, count; i < lines.Length; i += count)
		{
			for (count = 1; i + count < lines.Length && lines[i + count] == lines[i]; count++) { }
			result.AppendLine(count > 1 ? $"{lines[i]} (x{count})" : lines[i]);
		}
		return result.ToString();
	}
}
