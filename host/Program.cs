// The start: boots the game as Unity would and reads the host's commands from standard input.
public static class Program
{
	public static int Main()
	{
		GameHost lHost = new GameHost(System.Console.Out);
		lHost.Boot();
		string lLine;
		while((lLine = System.Console.ReadLine()) != null)
		{
			if(!lHost.Execute(lLine)) { return 0; }
		}
		lHost.Quit();
		return 0;
	}
}
