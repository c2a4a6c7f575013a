/*
 * Provides a start task that prints a fixed console message when run and reports order 0.
 */
using System;
using CommonProject;

namespace AnotherProject
{
    public class AnotherStartTask : IStartTask
    {
        public void Run()
        {
            Console.WriteLine("This message is from ANOTHER project!");
        }

        public int Order
        {
            get { return 0; }
        }
    }
}
