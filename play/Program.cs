// The host example: it does the part of the engine's host that the first scene and the device would do,
// and no more (see README).
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		return 0;
	}
}
