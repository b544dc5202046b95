/*
 * Drives the game from typed lines. Start resets the engine with a seed and loads the logo scene.
 * Each Run call then splits one line on spaces and turns its first word into input, passing time,
 * reflection calls or printed state. Call, Tap and key each end with one engine frame, and move
 * and fire end after running for their seconds, so effects show before the next line. Inspect
 * walks dotted paths from a live object of a named type, both the inspect command and Call rely on
 * it, and Format prints what comes back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start's command language: each command becomes the taps, stick pushes and keys a player
/// gives, or time passing, and what happens is printed as it happens.
/// </summary>
public static class Commands
{
	/// <summary>
	/// Printed whenever a line cannot be understood: an unknown first word, a missing word, a
	/// number that will not parse or a member that cannot be found all fall back to it.
	/// </summary>
	public const string Help = "commands: wait S | call Type.Method [n] | tap NAME | key KEY | move left|right|up|down S | fire S | show | inspect Type.member | quit";

	/// <summary>Starts the game at the logo scene; prefs are kept in the file when one is given.</summary>
	public static void Start(int seed, string prefsFile = null)
	{
		// The engine is reset before anything else, and the builders are registered before the
		// first LoadScene asks for one by name.
		Engine.Reset(seed);
		if (prefsFile != null) PlayerPrefs.UseFile(prefsFile);
		Scenes.Register();
		Engine.LoadScene(Scenes.Logo);
	}

	/// <summary>Runs one command; false once the player has quit.</summary>
	public static bool Run(string line)
	{
		// Splitting drops runs of spaces, so "wait   2" still gives two words; a blank line does
		// nothing and keeps the session going.
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		try
		{
			// Cases read words[1] or words[2] directly, so a missing argument throws
			// IndexOutOfRangeException, which the help handler below catches instead of ending the
			// session.
			switch (words[0])
			{
				case "wait": Engine.Run(Seconds(words[1])); break;
				case "call": Call(words[1], words.Skip(2).ToArray()); break;
				case "tap": Tap(words[1]); break;
				case "key":
					// Key names match KeyCode members without regard to case; an unknown name
					// throws ArgumentException and prints help.
					Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
					Engine.Frame();
					break;
				case "move": Move(words[1], Seconds(words[2])); break;
				case "fire": Fire(Seconds(words[1])); break;
				case "show": Show(); break;
				case "inspect": Engine.Print(words[1] + " = " + Format(Inspect(words[1]))); break;
				case "quit": return false;
				default: Engine.Print(Help); break;
			}
		}
		catch (TargetException)
		{
			// Reflection throws TargetException when an instance member is reached with no object,
			// which happens when no live instance of the type exists in the loaded scene.
			Engine.Print(words[1] + ": not in this scene");
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is InvalidOperationException)
		{
			// Only these parse and lookup failures become help; other exceptions reach the caller.
			// InvalidOperationException comes from First when no method of that name takes that
			// many arguments.
			Engine.Print(Help);
		}
		// A quit the game requested during this command ends the session just as the quit command
		// does.
		return !Engine.QuitRequested;
	}

	/// <summary>
	/// Invariant culture keeps the decimal point a dot whatever the machine's locale; Position
	/// reuses this for coordinates.
	/// </summary>
	static float Seconds(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	/// <summary>A position typed as x,y.</summary>
	static Vector3 Position(string word)
	{
		// "1.5,-2" gives (1.5, -2, 0); a word without a comma throws IndexOutOfRangeException and
		// prints help.
		string[] xy = word.Split(',');
		return new Vector3(Seconds(xy[0]), Seconds(xy[1]), 0);
	}

	/// <summary>
	/// Taps the button on screen wired to Type.Method; a method no button is wired to (a service or
	/// a script's own call) runs on the live instance.
	/// </summary>
	static void Call(string target, string[] args)
	{
		// For "TitleController.ClickContinue" parts[0] is the type and name the method; for a
		// longer path such as "Controller_Game.player.model.Jump" the middle words lead to the
		// object the method is called on.
		string[] parts = target.Split('.');
		string name = parts[parts.Length - 1];
		// Buttons are matched by their target's runtime type name and the method string they
		// carry, as Scenes.Button sets them.
		List<SceneButton> buttons = Engine.FindObjects<SceneButton>(true).FindAll(b => b.target.GetType().Name == parts[0] && b.method == name);
		// A wired button is used only for the plain two-word form, and then only while it is on
		// screen, so a hidden button refuses the call instead of running it.
		if (buttons.Count > 0 && parts.Length == 2)
		{
			SceneButton button = buttons.Find(b => b.OnScreen);
			if (button == null) Engine.Print(target + ": its button is not on screen");
			else Invoke(button.target, button.Method, args);
		}
		else
		{
			// Everything before the last dot goes through Inspect; for a two-word target that is
			// the type's live instance, which is null when there is none.
			object owner = Inspect(target.Substring(0, target.Length - name.Length - 1));
			Type type = owner == null ? FindType(parts[0]) : owner.GetType();
			// The first public method with this name and at least as many parameters as typed
			// arguments wins; Invoke fills the rest with their defaults.
			MethodInfo method = type.GetMethods().First(m => m.Name == name && m.GetParameters().Length >= args.Length);
			object result = Invoke(method.IsStatic ? null : owner, method, args);
			if (method.ReturnType != typeof(void)) Engine.Print(target + " = " + Format(result));
		}
		// One frame after every call lets what the method started show before the next command.
		Engine.Frame();
	}

	/// <summary>
	/// Missing trailing arguments take the declared default, Vector3 parameters are read as x,y,
	/// and the rest are converted with invariant culture, so "3" becomes 3 for an int parameter; a
	/// failed conversion throws FormatException and prints help.
	/// </summary>
	static object Invoke(object target, MethodInfo method, string[] args)
	{
		ParameterInfo[] parameters = method.GetParameters();
		object[] values = new object[parameters.Length];
		for (int i = 0; i < parameters.Length; i++)
			values[i] = i >= args.Length ? parameters[i].DefaultValue
				: parameters[i].ParameterType == typeof(Vector3) ? Position(args[i])
				: Convert.ChangeType(args[i], parameters[i].ParameterType, CultureInfo.InvariantCulture);
		// An exception inside the game method is logged with its inner exception and the call
		// yields null, so the session carries on.
		try
		{
			return method.Invoke(target, values);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException);
			return null;
		}
	}

	/// <summary>Pointer down and up on the named object on screen; a button is clicked.</summary>
	static void Tap(string name)
	{
		// GameObject.Find only returns active objects, so anything under a hidden panel counts as
		// not on screen.
		GameObject go = GameObject.Find(name);
		if (go == null)
		{
			Engine.Print("no " + name + " on screen");
			return;
		}
		// Every pointer handler gets a down, then an up, each with an empty event, in the order a
		// real tap delivers them.
		foreach (IPointerDownHandler handler in go.GetComponents<IPointerDownHandler>()) handler.OnPointerDown(new PointerEventData(null));
		foreach (IPointerUpHandler handler in go.GetComponents<IPointerUpHandler>()) handler.OnPointerUp(new PointerEventData(null));
		ETCButton held = go.GetComponent<ETCButton>();
		if (held != null)
		{
			held.Press();
			held.Release();
		}
		SceneButton button = go.GetComponent<SceneButton>();
		// A SceneButton's method gets no arguments and runs only while the button is on screen.
		if (button != null && button.OnScreen) Invoke(button.target, button.Method, new string[0]);
		Engine.Frame();
	}

	static void Move(string direction, float seconds)
	{
		ETCJoystick joystick = Engine.FindObjects<ETCJoystick>().FirstOrDefault();
		// The direction word is checked before anything is pushed; any other word throws
		// ArgumentException and prints help.
		Vector2 push = direction == "left" ? Vector2.left : direction == "right" ? Vector2.right : direction == "up" ? Vector2.up : direction == "down" ? new Vector2(0, -1) : throw new ArgumentException(direction);
		if (joystick == null) Engine.Print("no joystick on screen");
		else joystick.Push(push);
		// The stick stays pushed while the engine runs for the given seconds, then is released;
		// with no joystick, time still passes.
		Engine.Run(seconds);
		if (joystick != null) joystick.Release();
	}

	static void Fire(float seconds)
	{
		// Only the button named FireButton counts, since the knife button is an ETCButton too; it
		// is held down for the given seconds and then released.
		ETCButton button = Engine.FindObjects<ETCButton>().FirstOrDefault(b => b.name == "FireButton");
		if (button == null) Engine.Print("no fire button on screen");
		else button.Press();
		Engine.Run(seconds);
		if (button != null) button.Release();
	}

	/// <summary>The scene, the time and every visible text.</summary>
	static void Show()
	{
		// Time is printed with two decimals in invariant culture, such as "time 1.50".
		Engine.Print(string.Format(CultureInfo.InvariantCulture, "scene {0}, time {1:F2}", Engine.SceneName, Time.time));
		// A text is listed only when enabled, non-empty and visible through its canvas groups;
		// line breaks print as " / " so each text stays on one line.
		foreach (Text text in Engine.FindObjects<Text>())
			if (text.enabled && text.text.Length > 0 && Alpha(text) > 0.01f)
				Engine.Print("  " + text.name + ": " + text.text.Replace("\n", " / "));
	}

	/// <summary>
	/// Multiplies the graphic's own alpha by every CanvasGroup alpha up to the root; a label in the
	/// upgrade menu, whose group starts at 0, gives 0 and is left out of Show.
	/// </summary>
	static float Alpha(Graphic graphic)
	{
		float alpha = graphic.color.a;
		for (Transform t = graphic.transform; t != null; t = t.parent)
		{
			CanvasGroup group = t.GetComponent<CanvasGroup>();
			if (group != null) alpha *= group.alpha;
		}
		return alpha;
	}

	/// <summary>The value of Type.member, or of a longer path of members and list indexes.</summary>
	public static object Inspect(string path)
	{
		// The first word names a type whose live object starts the walk; "Manager_Map.objMaps.1"
		// goes from the map manager to its array and then to element 1, because an array is an
		// IList.
		string[] parts = path.Split('.');
		Type type = FindType(parts[0]);
		object value = Instance(type);
		for (int i = 1; i < parts.Length; i++)
		{
			int index;
			if (value is IList && int.TryParse(parts[i], out index))
			{
				value = ((IList)value)[index];
				continue;
			}
			// When the walk holds null, members are looked up on the starting type, so only static
			// ones can be read; an instance member then throws TargetException.
			Type owner = value == null ? type : value.GetType();
			BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
			FieldInfo field = owner.GetField(parts[i], flags);
			// A field wins over a property of the same name, and private and inherited static
			// members are found too.
			PropertyInfo property = field == null ? owner.GetProperty(parts[i], flags) : null;
			if (field == null && property == null) throw new ArgumentException(path);
			value = field != null ? field.GetValue(value) : property.GetValue(value);
		}
		return value;
	}

	static string Format(object value)
	{
		// Collections print in brackets, item by item and recursively, so a bool[] of true and
		// false prints "[True, False]"; strings are left out because they would enumerate as
		// characters.
		if (value is IEnumerable && !(value is string))
			return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Format)) + "]";
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	static Type FindType(string name)
	{
		// Types are matched by short name only, searching the game's assembly first; the first
		// match wins if two namespaces share a name.
		Type type = typeof(Controller_Game).Assembly.GetTypes().Concat(typeof(Commands).Assembly.GetTypes()).FirstOrDefault(t => t.Name == name);
		if (type == null) throw new ArgumentException(name);
		return type;
	}

	/// <summary>The live object of a type: a scene component, active ones first, or the type's Instance.</summary>
	static object Instance(Type type)
	{
		List<Component> all = Engine.FindObjects<Component>(true);
		// An object active in the hierarchy wins over an inactive one of the same type.
		object found = all.FirstOrDefault(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) ?? all.FirstOrDefault(type.IsInstanceOfType);
		if (found != null) return found;
		// Objects that are not components are reached through a public static Instance property,
		// then a field of that name; without either the result is null and only static members can
		// be inspected.
		BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
		PropertyInfo property = type.GetProperty("Instance", flags);
		if (property != null) return property.GetValue(null);
		FieldInfo field = type.GetField("Instance", flags);
		return field == null ? null : field.GetValue(null);
	}
}
