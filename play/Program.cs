// The host example: boots the game and reads typed commands, one a line, from standard input
// (tap NAME, down NAME, up, drag NAME, wait SECONDS, back, pause, resume, show, quit).
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		Host host = Host.Boot(Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!host.Run(line)) break;
		return 0;
	}
}
