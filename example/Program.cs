using System;
using System.IO;

// The start: `dotnet run --project example < FILE` plays the commands in FILE (or typed ones).
// PlayerPrefs are kept in playerprefs.json in the current folder, so the next start goes on.
Runner.Start(Directory.GetCurrentDirectory());
Runner.Play(Console.In);
Runner.Quit();
