// Stand-in of Unity's static services (time, screen, application, prefs, input, web): only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public static class Time
	{
		public static float time => (float)Host.now;
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 1920, height = 1080;
	}

	public static class Application
	{
		public static int loadedLevel;
		public static int levelCount => Host.scenes.Count;
		public static int targetFrameRate;

		/// <summary>The level loads at the end of the frame.</summary>
		public static void LoadLevel(int index)
		{
			if (Host.scenes.ContainsKey(index))
				Host.pendingLevel = index;
			else
				Host.Say("error: level " + index + " couldn't be loaded");
		}

		public static void Quit() => Host.Say("quit");
		public static void OpenURL(string url) => Host.Say("open URL " + url);
	}

	public static class SystemInfo
	{
		public static string deviceName => Environment.MachineName;
		public static string deviceUniqueIdentifier => File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : deviceName;
	}

	/// <summary>Kept in memory for the process.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
		static T Get<T>(string key, T defaultValue) => prefs.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void SetFloat(string key, float value) => prefs[key] = value;
		public static void SetString(string key, string value) => prefs[key] = value;
		public static void DeleteKey(string key) => prefs.Remove(key);
		public static void DeleteAll() => prefs.Clear();
		/// <summary>
		/// This does nothing, so prefs end with the process, while Unity writes them to disk.
		/// </summary>
		public static void Save() { }
	}

	public enum KeyCode { A, D, R, LeftArrow, RightArrow, Escape }

	public enum TouchPhase { Began }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>The host sets the input; a "down" or "up" lasts one frame.</summary>
	public static class Input
	{
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static HashSet<string> buttons = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static bool mouseDown, mouseUp, mouseHeld;
		internal static List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition;

		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName);
		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
		/// <summary>
		/// Only button 0 is reported, and other mouse buttons are always false here, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
		public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
	}

	/// <summary>
	/// Posts the form over HTTP and is done when it returns. With the setting WWW_HOST (host:port), every
	/// request goes there with the URL's path, so no run reaches the hosts that the scripts name.
	/// </summary>
	public class WWW
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string text = "";
		public string error;

		public WWW(string url, WWWForm form)
		{
			var host = Environment.GetEnvironmentVariable("WWW_HOST");
			if (!string.IsNullOrEmpty(host))
				url = "http://" + host + new Uri(url).PathAndQuery;
			try
			{
				// The request blocks until it answers or the 10 s timeout passes, whereas Unity's
				// WWW returns at once and fills text later; a failure or a non-success status
				// leaves text empty and sets error.
				var answer = http.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
				text = answer.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}
	}
}
