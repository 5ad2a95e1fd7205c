using System;

// Starts the game and reads one command a line until the end of input.
GameHost.Start();
string line;
while ((line = Console.ReadLine()) != null)
{
    if (Console.IsInputRedirected)
        Console.WriteLine("> " + line);
    GameHost.Execute(line);
}
