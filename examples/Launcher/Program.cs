// Does Android's part in starting the app: launches it on the stand-in device, with the key=value
// arguments as the launch Intent's extras, then prints what a user would have seen.
using System;
using System.Linq;
using StandIn;

namespace Launcher
{
	static class Program
	{
		static void Main(string[] args)
		{
			Phone.Launch(typeof(DrasaTia.Droid.MainActivity).Assembly, args.Select(a => a.Split('=', 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : ""));
			foreach (string line in Phone.Shown)
				Console.WriteLine(line);
			Console.WriteLine("Showing: " + Phone.Foreground?.GetType().Name);
		}
	}
}
