// The start: builds scene N (0 unless given), then runs one command a line from standard input.
using System;

Shell.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
string line;
while (!Shell.ended && (line = Console.ReadLine()) != null) Shell.Run(line);
