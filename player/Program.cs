using System;

public static class Program
{
	public static void Main(string[] args)
	{
		Console.WriteLine("player: not yet");
	}
}
