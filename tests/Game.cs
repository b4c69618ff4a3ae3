// What the tests share: each starts the game at scene 0 through the example's scenes, with a records
// server stand-in of its own, as the example does.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game
{
	protected Game()
	{
		Environment.SetEnvironmentVariable("WWW_HOST", new RecordsServer().Host);
		Scenes.Register();
		Host.Reset();
		Host.Start(0);
		Host.Frame();
	}

	protected static GameObject Go(string name) => Host.Find(name);
	protected static T Get<T>(string name) where T : Component => Go(name).GetComponent<T>();
	protected static string Text(string name) => Get<SpriteText>(name).text;
	protected static bool Shown(string name) => Go(name).renderer.enabled;
	protected static bool Heard(string line) => Host.log.Contains(line);
	protected static void Click(string name) => Host.Click(Go(name));
	protected static bool Enter(string a, string b) => Host.Contact(Go(a), Go(b), "OnTriggerEnter2D");

	/// <summary>Posts to the records server stand-in as the scripts do.</summary>
	protected static string Ask(string page, int level, string record = null)
	{
		var form = new WWWForm();
		form.AddField("levelId", level);
		if (record != null)
			form.AddField("record", record);
		return new WWW("http://records.example/panel/" + page, form).text;
	}

	/// <summary>Loads a level for a slot and runs its Start.</summary>
	protected static void Load(int level, int slot = 1)
	{
		PlayerPrefs.SetInt("currentSlot", slot);
		Application.LoadLevel(level);
		Host.Frame();
		Host.Frame();
	}
}
