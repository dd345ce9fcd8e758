/*
 * Reads options for screen size (default 1136 by 640), data directory (default "data"), starting
 * scene and offline mode, then starts a GameHost. It then passes standard input to Execute one
 * line at a time, stopping when input ends or Execute returns false. An unknown option prints
 * usage and returns 2.
 */
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        int width = 1136, height = 640;
        string data = "data", scene = null;
        bool online = true;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--screen":
                    // "--screen 1280x720" gives width 1280 and height 720.
                    string[] wh = args[++i].Split('x');
                    width = int.Parse(wh[0]); height = int.Parse(wh[1]);
                    break;
                case "--data": data = args[++i]; break;
                case "--scene": scene = args[++i]; break;
                case "--offline": online = false; break;
                default: Console.Error.WriteLine("usage: Host [--screen WxH] [--data DIR] [--scene NAME] [--offline]"); return 2;
            }
        }
        GameHost host = new GameHost(width, height, data, online);
        host.Start(scene);
        string line;
        while ((line = Console.ReadLine()) != null && host.Execute(line)) { }
        return 0;
    }
}
