/*
 * A start task that writes one console line, with Order 1 for sorting.
 */
using CommonProject;

namespace StartupProject
{
    public class StartupStartTask : IStartTask
    {
        public void Run()
        {
            System.Console.WriteLine("This message is from STARTUP project!");
        }

        public int Order => 1;
    }
}
