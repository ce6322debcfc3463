// Stand-in for the Android device: the console entry point (see Device).
using System;
using System.Reflection;

namespace Android.Host
{
    public static class Program
    {
        /// <summary>Runs the app (NewLoyalty.Droid, or the assembly at the path given) with commands from standard input.</summary>
        public static int Main(string[] args)
        {
            Assembly app;
            try
            {
                app = args.Length > 0 ? Assembly.LoadFrom(args[0]) : Assembly.Load("NewLoyalty.Droid");
            }
            catch (System.IO.IOException e)
            {
                Console.Error.WriteLine("error: cannot load the app assembly: " + e.Message);
                return 2;
            }
            return new Device(app).Run(Console.In, Console.Out);
        }
    }
}
