/*
 * Creates the Environment, runs it until Run returns, and disposes it; any exception thrown there
 * is caught and discarded, so the program simply ends.
 */
using System;

static class Program
{
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    static void Main(string[] args)
    {
        try
        {
            using (Environment environment = new Environment())
            {
                environment.Components.Add(new VirtualGamePads(environment));
                environment.Run();
            }
        }
        catch { }
    }
}
