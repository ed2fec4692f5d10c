// Starts the arena and plays it from typed lines: a frame count and the keys held for those frames.
using System;
using UnityEngine;

int seed = 1;
if (args.Length > 0 && !int.TryParse(args[0], out seed))
{
	Console.Error.WriteLine("usage: dotnet run --project example [seed]");
	return 2;
}
Arena.Load(seed);
Console.WriteLine(Arena.Status());
string line;
while ((line = Console.ReadLine()) != null)
{
	int frames = Arena.Hold(line);
	if (frames == 0)
	{
		Console.WriteLine("can't read \"" + line + "\": type a frame count and the keys held (w a s d j k ; l), e.g. 60 w j");
		continue;
	}
	for (int i = 0; i < frames; i++)
		Host.Step();
	Console.WriteLine(Arena.Status());
}
return 0;
