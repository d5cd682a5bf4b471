using System;

namespace Elsewhere.Host
{
	/// <summary>
	/// The host start program: it will build the project data, call ORK.Initialize() and run
	/// frames once the core's start path compiles (issue 6).
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			Console.WriteLine("Host: the core's start path is not in the build yet.");
			return 0;
		}
	}
}
