using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, in a load context of its own (so the game's statics start fresh) and with a
/// prefs file of its own, and carries out host commands.
/// </summary>
public sealed class GameRun
{
	private sealed class GameContext : AssemblyLoadContext
	{
		/// <summary>
		/// true makes the context collectible.
		/// </summary>
		public GameContext() : base(true) {}

		protected override Assembly Load(AssemblyName iName)
		{
			string lPath = Path.Combine(AppContext.BaseDirectory, iName.Name + ".dll");
			// Only these three load here; for any other name, null lets the default context serve
			// it, so the game and the test share framework types such as the TextWriter passed to
			// the host.
			bool lIsGame = iName.Name == "Host" || iName.Name == "Game" || iName.Name == "UnityEngine";
			return lIsGame && File.Exists(lPath) ? LoadFromAssemblyPath(lPath) : null;
		}
	}

	private readonly GameContext mContext = new GameContext();
	private readonly StringWriter mOutput = new StringWriter();
	private readonly object mHost;
	private bool mIsRunning = true;

	public string PrefsPath { get; }

	/// <param name="iPrefsPath">the prefs file of an earlier run, or null for a new player</param>
	public GameRun(string iPrefsPath = null)
	{
		// A new temp file per run, so two new players never share saves.
		PrefsPath = iPrefsPath ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		// One variable for the whole process, read when the host boots, so runs must not overlap;
		// test parallelization is off.
		Environment.SetEnvironmentVariable("UNITY_PREFS_PATH", PrefsPath);
		Type lType = mContext.LoadFromAssemblyName(new AssemblyName("Host")).GetType("GameHost");
		// The cast picks the constructor that takes a TextWriter.
		mHost = Activator.CreateInstance(lType, (TextWriter)mOutput);
		lType.GetMethod("Boot").Invoke(mHost, null);
	}

	/// <summary>
	/// Saved values of a player who has answered the language question, finished the tutorial and had today's daily bonus.
	/// </summary>
	public static IEnumerable<string> Veteran()
	{
		yield return "int\tIsLanguageQuestion\t1";
		yield return "int\tTutorialEnabled\t0";
		// TutorialID_000 to TutorialID_012, 13 entries.
		for(int i = 0; i <= 12; i++) { yield return string.Format("int\tTutorialID_{0:000}\t1", i); }
		yield return "string\tDB_LastDate\t" + DateTime.Now.Date.ToString(CultureInfo.InvariantCulture);
		yield return "int\tDB_Count\t0";
	}

	/// <summary>
	/// Starts a player with these saved values (type TAB key TAB value; a later line wins over an earlier one).
	/// </summary>
	public static GameRun WithPrefs(IEnumerable<string> iLines)
	{
		string lPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		File.WriteAllLines(lPath, iLines);
		return new GameRun(lPath);
	}

	/// <summary>
	/// Starts a player past the tutorial and today's daily bonus, with other saved values.
	/// </summary>
	public static GameRun StartVeteran(params string[] iLines)
	{
		return WithPrefs(Veteran().Concat(iLines));
	}

	/// <summary>
	/// Carries out the commands and returns what they printed. Stops at quit or when the game ends.
	/// </summary>
	public string Run(params string[] iCommands)
	{
		// The writer keeps the whole run's output; only what these commands add is returned.
		int lStart = mOutput.GetStringBuilder().Length;
		MethodInfo lExecute = mHost.GetType().GetMethod("Execute");
		foreach(string lCommand in iCommands)
		{
			// Once Execute returns false (quit or game end), the rest are skipped.
			if(!mIsRunning) { break; }
			mIsRunning = (bool)lExecute.Invoke(mHost, new object[] { lCommand });
		}
		return mOutput.ToString().Substring(lStart);
	}

	public bool IsRunning { get { return mIsRunning; } }

	/// <summary>
	/// Calls a public static method of the game (or of its stand-ins) inside this run.
	/// </summary>
	public object Call(string iType, string iMethod, params object[] iArguments)
	{
		foreach(Assembly lAssembly in mContext.Assemblies)
		{
			Type lType = lAssembly.GetType(iType);
			// The method is found by name alone, so an overloaded name throws
			// AmbiguousMatchException.
			if(lType != null) { return lType.GetMethod(iMethod).Invoke(null, iArguments); }
		}
		throw new ArgumentException("no type " + iType);
	}

	/// <summary>
	/// The shown game object at a path (or of a name), or null.
	/// </summary>
	public dynamic Find(string iPath)
	{
		return Call("UnityEngine.GameObject", "Find", iPath);
	}

	/// <summary>
	/// The first shown object of a class of the game.
	/// </summary>
	public dynamic FindOfType(string iType)
	{
		// First throws when no assembly of the run has the type.
		Type lType = mContext.Assemblies.Select(a => a.GetType(iType)).First(t => t != null);
		return Call("UnityEngine.Object", "FindObjectOfType", lType);
	}

	/// <summary>
	/// The Android activity's methods called so far (the stand-in's record).
	/// </summary>
	public List<string> AndroidCalls
	{
		// Read on each access, so the list is the one the run keeps filling.
		get { return (List<string>)mContext.Assemblies.Select(a => a.GetType("UnityEngine.AndroidJNI")).First(t => t != null).GetField("Calls").GetValue(null); }
	}

	/// <summary>
	/// Errors logged and exceptions thrown by the game so far.
	/// </summary>
	public int Errors { get { return (int)Call("UnityEngine.Engine", "get_ErrorCount"); } }

	/// <summary>
	/// The saved prefs (after the game saved them).
	/// </summary>
	public string Prefs { get { return File.Exists(PrefsPath) ? File.ReadAllText(PrefsPath) : string.Empty; } }
}
