// The start: does Unity's part. It starts the records server stand-in on a free loopback port and points
// WWW_HOST at it, starts scene 0, then reads one command a line from standard input and prints what it did.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// The records server opens a free loopback port and starts answering in its constructor.
		// Setting WWW_HOST to its host:port before any scene is built means the value is already
		// in place when scene 0's scripts first run.
		Environment.SetEnvironmentVariable("WWW_HOST", new RecordsServer().Host);
		Scenes.Register();
		// Reset clears the scene, timers, input and prefs, seeds Random with 1 and sets the screen
		// to 1920x1080. That is why the screen size from the arguments is applied after it; the
		// other way round, Reset would overwrite it.
		Host.Reset();
		// Only exactly two arguments are taken, as width and height; any other count keeps
		// 1920x1080. A non-number throws here, outside the command loop's catch.
		if (args.Length == 2)
		{
			Screen.width = int.Parse(args[0]);
			Screen.height = int.Parse(args[1]);
			// Re-centres the mouse for the new size, e.g. 800 600 puts it at (400, 300).
			Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
		}
		Host.Start(0);
		string line;
		// Input ends at end of stream or at a line that trims to "quit".
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with # are skipped without being echoed.
			if (words.Length == 0 || words[0].StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			try
			{
				Run(words);
				// The done line comes only when Run returns; any exception prints an error line
				// instead and the loop goes on to the next command.
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "done: {0} (scene {1}, time {2:F2})", line, Application.loadedLevel, Time.time));
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	/// <summary>
	/// Invariant culture makes "0.5" parse the same under any locale; a non-number throws
	/// FormatException, which Main reports.
	/// </summary>
	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>
	/// Host.Find prefers an active object of that name and also takes a path such as
	/// "stage1/BtnStage". A miss throws, so the command fails with a readable message rather than a
	/// null reference.
	/// </summary>
	static GameObject Find(string name) => Host.Find(name) ?? throw new ArgumentException("no object named " + name);

	static void Run(string[] w)
	{
		// A command with too few words throws IndexOutOfRangeException on w[n], which Main reports
		// as an error.
		switch (w[0])
		{
			case "wait": Host.Wait(Number(w[1])); break;
			case "click": Host.Click(Find(w[1])); break;
			// Enum.Parse is case-sensitive, so the word must match a KeyCode name exactly.
			case "key": Host.Key(Enum.Parse<KeyCode>(w[1])); break;
			case "button": Host.Button(w[1]); break;
			case "axis": Host.Axis(w[1], Number(w[2])); break;
			case "touch": Host.Touch(Number(w[1]), Number(w[2])); break;
			case "touches": Host.Touch(0.5f, 0.5f, int.Parse(w[1])); break;
			// Arguments are name, fromX fromY, toX toY as viewport fractions, then seconds, e.g.
			// "drag swipe 0.8 0.5 0.2 0.5 0.5" moves over 30 frames.
			case "drag": Host.Drag(Find(w[1]), new Vector2(Number(w[2]), Number(w[3])), new Vector2(Number(w[4]), Number(w[5])), Number(w[6])); break;
			// When Contact finds no usable colliders it prints a no-contact line and runs no
			// frame, yet the command still reports done.
			case "enter": Host.Contact(Find(w[1]), Find(w[2]), "OnTriggerEnter2D"); break;
			case "exit": Host.Contact(Find(w[1]), Find(w[2]), "OnTriggerExit2D"); break;
			case "hit": Host.Contact(Find(w[1]), Find(w[2]), "OnCollisionEnter2D", new Vector2(Number(w[3]), Number(w[4]))); break;
			case "send": Find(w[1]).SendMessage(w[2]); break;
			case "show": Show(Find(w[1])); break;
			case "prefs":
				// The prefix is optional: with no second word ElementAtOrDefault gives null, "" is
				// used and every key matches. Sorting by key keeps the output stable.
				foreach (var p in PlayerPrefs.prefs.Where(p => p.Key.StartsWith(w.ElementAtOrDefault(1) ?? "")).OrderBy(p => p.Key))
					Console.WriteLine(p.Key + " = " + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
				break;
			default: throw new ArgumentException("unknown command " + w[0]);
		}
	}

	static void Show(GameObject o)
	{
		var line = o.name + ": position " + o.transform.position + " scale " + o.transform.localScale + " active " + o.activeInHierarchy;
		if (o.renderer)
			line += " renderer " + o.renderer.enabled;
		// Alpha is printed only when it is not fully opaque.
		if (o.renderer && o.renderer.material.color.a != 1)
			line += " alpha " + o.renderer.material.color.a.ToString("0.00", CultureInfo.InvariantCulture);
		if (o.renderer is SpriteRenderer s && s.sprite)
			line += " sprite " + s.sprite.name;
		// Folds any angle into [0, 360), e.g. -90 gives (-90 + 360) % 360 = 270, so a full turn
		// prints nothing.
		float z = (o.transform.localEulerAngles.z % 360 + 360) % 360;
		if (z != 0)
			line += " rotation " + z.ToString("0.0", CultureInfo.InvariantCulture);
		if (o.renderer && o.renderer.material.mainTextureOffset.x != 0)
			line += " offset " + o.renderer.material.mainTextureOffset.x.ToString("0.00", CultureInfo.InvariantCulture);
		if (o.GetComponent<Camera>())
			line += " size " + o.GetComponent<Camera>().orthographicSize.ToString(CultureInfo.InvariantCulture);
		// A SpriteText's text wins over a TextMesh's. Newlines are escaped so each object stays on
		// one output line.
		var text = o.GetComponent<SpriteText>()?.text ?? o.GetComponent<TextMesh>()?.text;
		if (text != null)
			line += " text \"" + text.Replace("\n", "\\n") + "\"";
		Console.WriteLine(line);
	}
}
