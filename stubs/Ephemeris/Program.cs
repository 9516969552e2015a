Ephemeris.Create(args).Run();
