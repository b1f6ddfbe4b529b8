// The host's part: the commands the example reads, one a line, and what it prints of them.
using System;
using System.Collections;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Commands
{
	public const string Help = "frames N [dt] | seconds S | send OBJECT|CLASS [MEMBER.]METHOD [ARGS...] | key KEY | touch [x,y,dx,dy,PHASE ...] | axis NAME VALUE | pref KEY [VALUE|now+SECONDS] | reload | console stats CHURN SPEND PURCHASES | console milestone QUEST | console pick RESULT [QUEST] | show OBJECT | quit";
	/// <summary>
	/// One frame at 30 frames a second, about 0.0333 s; "seconds" sleeps (int)(33.33) = 33 ms after
	/// each such frame.
	/// </summary>
	private const float FrameTime = 1f / 30f;
	/// <summary>
	/// The last non-void result of a "send"; a later argument written as "last" gets it when its
	/// type fits. A method that returns null also sets it to null.
	/// </summary>
	private static object last;

	/// <summary>
	/// Splits the line and dispatches on its first word. Missing words (an
	/// IndexOutOfRangeException) and failed parses are caught below and printed as "Error: …", so
	/// one bad line never ends the loop that feeds commands.
	/// </summary>
	public static void Execute(string line)
	{
		string[] words = Split(line);
		// A blank or all-whitespace line yields no words and is ignored.
		if (words.Length == 0)
			return;
		try
		{
			switch (words[0])
			{
			case "frames":
				// "frames 10" runs ten frames of FrameTime each; "frames 10 0.1" passes 0.1 s as
				// the frame time instead.
				SceneHost.Run(int.Parse(words[1]), words.Length > 2 ? Number(words[2]) : FrameTime);
				break;
			case "seconds":
				// Runs frames of FrameTime until t reaches S, sleeping for each one so that code
				// which reads the clock sees real time pass. "seconds 1" gives about 30 frames.
				for (float t = 0f; t < Number(words[1]); t += FrameTime)
				{
					SceneHost.Frame(FrameTime);
					Thread.Sleep((int)(FrameTime * 1000f));
				}
				break;
			case "send":
				Send(words[1], words[2], words);
				break;
			case "reload":
				Scene.Build();
				break;
			case "console":
				Console(words);
				break;
			case "key":
				// The name must match a KeyCode member exactly, because Enum.Parse is
				// case-sensitive here.
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				break;
			case "touch":
				// Each word after "touch" is "x,y,dx,dy,PHASE", and its place in the list becomes
				// fingerId. "touch 10,20,1,0,Moved" gives finger 0 at (10,20), moved by (1,0). A
				// bare "touch" sets an empty array.
				Touch[] touches = new Touch[words.Length - 1];
				for (int i = 1; i < words.Length; ++i)
				{
					string[] v = words[i].Split(',');
					touches[i - 1].fingerId = i - 1;
					touches[i - 1].position = new Vector3(Number(v[0]), Number(v[1]), 0f);
					touches[i - 1].deltaPosition = new Vector3(Number(v[2]), Number(v[3]), 0f);
					touches[i - 1].phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), v[4]);
				}
				Input.SetTouches(touches);
				break;
			case "axis":
				Input.SetAxis(words[1], Number(words[2]));
				break;
			case "pref":
				// With only a key, prints the stored string, or the int when no string is stored.
				// "now+60" parses "+60" after the "now" and stores the current time plus 60 s as a
				// DateTime.ToBinary string, the form Configuration reads dates in. An integer
				// value is stored as an int; any other value is stored as a string.
				int number;
				if (words.Length == 2)
					System.Console.WriteLine(words[1] + " = " + (PlayerPrefs.GetString(words[1], null) ?? PlayerPrefs.GetInt(words[1]).ToString()));
				else if (words[2].StartsWith("now"))
					PlayerPrefs.SetString(words[1], DateTime.Now.AddSeconds(Number(words[2].Substring(3))).ToBinary().ToString());
				else if (int.TryParse(words[2], out number))
					PlayerPrefs.SetInt(words[1], number);
				else
					PlayerPrefs.SetString(words[1], words[2]);
				break;
			case "show":
				// A name that Scene.Find does not know makes Show throw, and that exception is
				// printed as an error.
				Show(Scene.Find(words[1]), string.Empty);
				break;
			default:
				System.Console.WriteLine(Help);
				break;
			}
		}
		catch (Exception e)
		{
			// Methods called through reflection throw TargetInvocationException, so the game's own
			// exception is unwrapped to show its message.
			System.Console.WriteLine("Error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
		}
	}

	/// <summary>
	/// Splits on whitespace. Double quotes group words that contain spaces and are themselves
	/// dropped: `send Menu Say "a b" ""` gives send, Menu, Say, "a b" and an empty word. An
	/// unclosed quote makes the rest of the line one word.
	/// </summary>
	private static string[] Split(string line)
	{
		System.Collections.Generic.List<string> words = new System.Collections.Generic.List<string>();
		StringBuilder word = null;
		bool quoted = false;
		foreach (char c in line)
		{
			if (c == '"')
			{
				quoted = !quoted;
				// The word starts at the quote, so "" still yields an empty word rather than none.
				if (word == null)
					word = new StringBuilder();
			}
			else if (char.IsWhiteSpace(c) && !quoted)
			{
				if (word != null)
					words.Add(word.ToString());
				word = null;
			}
			else
			{
				if (word == null)
					word = new StringBuilder();
				word.Append(c);
			}
		}
		if (word != null)
			words.Add(word.ToString());
		return words.ToArray();
	}

	private static float Number(string word)
	{
		// The invariant culture makes "0.5" read the same whatever the machine's locale.
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// What the games service's console would set: the player's stats, a quest's milestone
	/// completed, the player's pick in the quests screen.
	/// </summary>
	private static void Console(string[] words)
	{
		GooglePlayGames.PlayGamesPlatform service = GooglePlayGames.PlayGamesPlatform.Instance;
		// "stats" replaces the whole Stats object. A "-" leaves that value unset, so its Has…
		// check stays false. Example: "console stats 0.8 - 3" sets churn 0.8, purchases 3 and no
		// spend percentile.
		if (words[1] == "stats")
		{
			service.Stats = new GooglePlayGames.BasicApi.PlayerStats();
			if (words[2] != "-")
				service.Stats.ChurnProbability = Number(words[2]);
			if (words[3] != "-")
				service.Stats.SpendPercentile = Number(words[3]);
			if (words[4] != "-")
				service.Stats.NumberOfPurchases = int.Parse(words[4]);
		}
		else if (words[1] == "milestone")
			FindQuest(words[2]).Milestone.State = GooglePlayGames.BasicApi.Quests.MilestoneState.CompletedNotClaimed;
		else
		{
			// Any other subcommand is taken as "pick". Without a QUEST, the quest and milestone
			// the quests screen answers with are cleared to null.
			service.QuestScreenResult = (GooglePlayGames.BasicApi.Quests.QuestUiResult)Enum.Parse(typeof(GooglePlayGames.BasicApi.Quests.QuestUiResult), words[2]);
			service.QuestScreenQuest = words.Length > 3 ? FindQuest(words[3]) : null;
			service.QuestScreenMilestone = words.Length > 3 ? FindQuest(words[3]).Milestone : null;
		}
	}

	/// <summary>
	/// Matches a quest's id or its milestone's id, so "milestone1" finds quest1. The first match
	/// wins, and null means no match, which callers then dereference into an error.
	/// </summary>
	private static GooglePlayGames.BasicApi.Quests.Quest FindQuest(string id)
	{
		foreach (GooglePlayGames.BasicApi.Quests.Quest quest in GooglePlayGames.PlayGamesPlatform.Instance.AllQuests)
		{
			if (quest.Id == id || quest.Milestone.Id == id)
				return quest;
		}
		return null;
	}

	/// <summary>
	/// Calls the method by name on the object's components (or a class's static method), at any
	/// visibility, as the game's buttons do: the first form whose parameters the arguments convert
	/// to; optional ones left out. "Member.Method" calls it on what that member holds.
	/// </summary>
	private static void Send(string name, string method, string[] words)
	{
		// Counts the arguments after "send OBJECT METHOD".
		int given = words.Length - 3;
		GameObject target = Scene.Find(name);
		System.Collections.Generic.List<object> owners = new System.Collections.Generic.List<object>();
		// When no scene object has that name, it is looked up as a class in the game's assembly.
		// An unknown class adds null, which the loop below skips.
		if (target == null)
			owners.Add(typeof(GuiBehaviour).Assembly.GetType(name));
		else
			owners.AddRange(target.GetComponentsInChildren<Component>(true));
		// "storeController.Show" reads the property storeController on each owner and calls Show
		// on its value. Only properties are followed, not fields; a null along the way skips that
		// owner.
		string[] path = method.Split('.');
		method = path[path.Length - 1];
		foreach (object owner in owners)
		{
			object c = owner;
			for (int i = 0; i < path.Length - 1 && c != null; ++i)
			{
				PropertyInfo member = c.GetType().GetProperty(path[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				c = member == null ? null : member.GetValue(c);
			}
			// GetComponentsInChildren also returns the children's components, so only the named
			// object's own components count. A member path that leads to a component of another
			// object is skipped as well.
			if (c == null || (c is Component && ((Component)c).gameObject != target))
				continue;
			// For a class name, the Type itself is searched, so its static methods are found. Each
			// level lists only its own methods, and the first fit returns, so a derived class's
			// method is tried before a base one of the same name.
			for (Type t = c as Type ?? c.GetType(); t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] parameters = m.GetParameters();
					// At most as many arguments as parameters, and the first parameter left out
					// must be optional. M(int a, bool b = false) takes one argument (b gets false)
					// or two, but not zero.
					if (m.Name != method || given > parameters.Length || (given < parameters.Length && !parameters[given].IsOptional))
						continue;
					object[] args = new object[parameters.Length];
					bool converted = true;
					for (int i = 0; i < parameters.Length && converted; ++i)
						converted = i < given ? Convert(words[3 + i], parameters[i], out args[i]) : (args[i] = parameters[i].DefaultValue) != null || true;
					if (!converted)
						continue;
					// A class has no instance, so only its static methods can be called.
					if (c is Type && !m.IsStatic)
						continue;
					object result = m.Invoke(m.IsStatic ? null : c, args);
					if (m.ReturnType != typeof(void))
						last = result;
					// Prints "METHOD done", or the result formatted two levels deep.
					System.Console.WriteLine(method + (m.ReturnType == typeof(void) ? " done" : " returned " + Format(result, 2)));
					return;
				}
			}
		}
		// Reached when no owner has a form whose parameters all converted.
		System.Console.WriteLine("No method " + method + " on " + name + " takes those arguments");
	}

	/// <summary>
	/// True only when a non-null value came out; a product, object or quest that is not found
	/// counts as a failure, so Send moves on to the next form. Parse errors also give false. The
	/// branches run in order, so "last" wins over every other reading.
	/// </summary>
	private static bool Convert(string word, ParameterInfo parameter, out object value)
	{
		Type type = parameter.ParameterType;
		value = null;
		try
		{
			if (word == "last" && type.IsInstanceOfType(last))
				value = last;
			else if (type == typeof(string))
				value = word;
			else if (type == typeof(string[]))
				value = word.Split(',');
			else if (typeof(Market.Product).IsAssignableFrom(type))
				value = ZombieStore.instance.FindProduct(word);
			else if (type == typeof(Market.Currency))
				value = ZombieStore.instance.FindCurrency(word);
			else if (type.IsEnum)
				value = Enum.Parse(type, word);
			else if (type == typeof(bool))
				value = bool.Parse(word);
			else if (type.IsPrimitive)
				value = System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
			else if (typeof(Delegate).IsAssignableFrom(type))
				value = Printer(type, parameter.Name);
			else if (type == typeof(GameObject))
				value = Scene.Find(word);
			else if (type == typeof(Transform))
				value = Scene.Find(word).transform;
			else if (type == typeof(TimeSpan))
				value = TimeSpan.Parse(word, CultureInfo.InvariantCulture);
			else if (type == typeof(byte[]))
				value = Encoding.UTF8.GetBytes(word);
			else if (type == typeof(Vector3) || type == typeof(Quaternion))
			{
				// "x,y,z" gives a vector; for a Quaternion it is taken as Euler angles in degrees,
				// so "0,90,0" turns 90° about y.
				string[] v = word.Split(',');
				Vector3 vector = new Vector3(Number(v[0]), Number(v[1]), Number(v[2]));
				value = type == typeof(Vector3) ? (object)vector : Quaternion.Euler(vector);
			}
			else if (type == typeof(GooglePlayGames.BasicApi.Quests.IQuest))
				value = FindQuest(word);
			else if (type == typeof(GooglePlayGames.BasicApi.Quests.IQuestMilestone))
				value = FindQuest(word).Milestone;
			else if (type == typeof(DragEventArgs))
			{
				DragEventArgs drag = new DragEventArgs();
				drag.deltaPosition = new Vector3(Number(word), 0f, 0f);
				value = drag;
			}
			return value != null;
		}
		catch (Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// A callback that prints what it receives.
	/// </summary>
	private static Delegate Printer(Type type, string name)
	{
		// Builds a lambda with the delegate's own signature that boxes each argument into an
		// object[] for Received. An Action<bool> parameter named callback prints "callback
		// received True".
		ParameterInfo[] parameters = type.GetMethod("Invoke").GetParameters();
		ParameterExpression[] inputs = new ParameterExpression[parameters.Length];
		Expression[] boxed = new Expression[parameters.Length];
		for (int i = 0; i < parameters.Length; ++i)
		{
			inputs[i] = Expression.Parameter(parameters[i].ParameterType);
			boxed[i] = Expression.Convert(inputs[i], typeof(object));
		}
		MethodInfo received = typeof(Commands).GetMethod("Received", BindingFlags.Static | BindingFlags.NonPublic);
		Expression body = Expression.Call(received, Expression.Constant(name), Expression.NewArrayInit(typeof(object), boxed));
		return Expression.Lambda(type, body, inputs).Compile();
	}

	private static void Received(string name, object[] values)
	{
		string[] shown = new string[values.Length];
		for (int i = 0; i < values.Length; ++i)
			shown[i] = Format(values[i], 2);
		System.Console.WriteLine(name + " received " + string.Join(", ", shown));
	}

	/// <summary>
	/// Depth bounds the nesting: both callers pass 2, so fields of fields show only their type
	/// names. Strings, primitives, enums, TimeSpan and DateTime print as invariant text, and byte
	/// arrays as UTF-8 text. Unity objects print their name, which comes before IEnumerable so that
	/// a Transform is not listed as its children. Collections print as "[a, b]" or "[]". Other
	/// objects print their public fields, then their public non-indexed properties, as
	/// "{Name=value, …}", or just their type name when they have none.
	/// </summary>
	private static string Format(object value, int depth)
	{
		if (value == null)
			return "null";
		Type type = value.GetType();
		if (value is string || type.IsPrimitive || type.IsEnum || value is TimeSpan || value is DateTime)
			return System.Convert.ToString(value, CultureInfo.InvariantCulture);
		if (value is byte[])
			return "bytes \"" + Encoding.UTF8.GetString((byte[])value) + "\"";
		if (value is UnityEngine.Object)
			return ((UnityEngine.Object)value).name;
		if (depth == 0)
			return type.Name;
		StringBuilder text = new StringBuilder();
		if (value is IEnumerable)
		{
			foreach (object item in (IEnumerable)value)
				text.Append(text.Length == 0 ? "[" : ", ").Append(Format(item, depth - 1));
			return text.Length == 0 ? "[]" : text.Append("]").ToString();
		}
		foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
			text.Append(text.Length == 0 ? "{" : ", ").Append(field.Name).Append('=').Append(Format(field.GetValue(value), depth - 1));
		foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
		{
			if (property.GetIndexParameters().Length == 0)
				text.Append(text.Length == 0 ? "{" : ", ").Append(property.Name).Append('=').Append(Format(property.GetValue(value), depth - 1));
		}
		return text.Length == 0 ? type.Name : text.Append("}").ToString();
	}

	/// <summary>
	/// Prints the object and, below it, every descendant, two more spaces of indent per level. Only
	/// what differs from plain is shown: inactive, rotated (as world Euler angles), text and
	/// colour, sprite name, or a disabled collider.
	/// </summary>
	private static void Show(GameObject go, string indent)
	{
		StringBuilder line = new StringBuilder(indent).Append(go.name);
		if (!go.activeSelf)
			line.Append(" (inactive)");
		line.Append(' ').Append(go.transform.localPosition);
		if (go.transform.localRotation != Quaternion.identity)
			line.Append(" rotation ").Append(go.transform.eulerAngles);
		TextMesh text = go.GetComponent<TextMesh>();
		if (text != null)
			line.Append(" text \"").Append(text.text).Append("\" ").Append(text.color);
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		if (sprite != null && sprite.sprite != null)
			line.Append(" sprite ").Append(sprite.sprite.name);
		Collider collider = go.GetComponent<Collider>();
		if (collider != null && !collider.enabled)
			line.Append(" collider off");
		System.Console.WriteLine(line);
		for (int i = 0; i < go.transform.childCount; ++i)
			Show(go.transform.GetChild(i).gameObject, indent + "  ");
	}
}
