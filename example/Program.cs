using System;
using UnityEngine;

/// <summary>
/// The start: dotnet run --project example -- SCENE [FRAMES] [INPUT ...]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: SCENE [FRAMES] [tap@F[:X,Y]] [key@F:NAME] [click@F:NAME] [answer:METHOD=N] [pref:KEY=VALUE] [seed=N]");
            return 2;
        }
        Engine.Output = Console.WriteLine;
        Host.Run(args);
        return 0;
    }
}
