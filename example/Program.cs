// Starts the game as the Unity player would, then takes the player's commands, one a line.
Host.Start();
for (string line; (line = System.Console.ReadLine()) != null;) Host.Run(line, System.Console.Out);
