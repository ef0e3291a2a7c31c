using System;
using System.IO;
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
		public GameContext() : base(true) {}

		protected override Assembly Load(AssemblyName iName)
		{
			string lPath = Path.Combine(AppContext.BaseDirectory, iName.Name + ".dll");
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
		PrefsPath = iPrefsPath ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		Environment.SetEnvironmentVariable("UNITY_PREFS_PATH", PrefsPath);
		Type lType = mContext.LoadFromAssemblyName(new AssemblyName("Host")).GetType("GameHost");
		mHost = Activator.CreateInstance(lType, (TextWriter)mOutput);
		lType.GetMethod("Boot").Invoke(mHost, null);
	}

	/// <summary>
	/// Carries out the commands and returns what they printed. Stops at quit or when the game ends.
	/// </summary>
	public string Run(params string[] iCommands)
	{
		int lStart = mOutput.GetStringBuilder().Length;
		MethodInfo lExecute = mHost.GetType().GetMethod("Execute");
		foreach(string lCommand in iCommands)
		{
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
			if(lType != null) { return lType.GetMethod(iMethod).Invoke(null, iArguments); }
		}
		throw new ArgumentException("no type " + iType);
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
