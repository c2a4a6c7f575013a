/*
 * Finds every concrete IStartTask type through TypeDetector and creates each one with its
 * parameterless constructor. It then runs the tasks in ascending Order and waits for a line of
 * input before exiting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonProject;

namespace StartupProject
{
    class Program
    {
        static void Main(string[] args)
        {
            TypeDetector typeDetector = new TypeDetector();

            var classes = typeDetector.DetectClassesOfType(typeof(IStartTask)).ToList();

            var startTasks = new List<IStartTask>();

            foreach (var theClass in classes)
            {
                var startTask = (IStartTask) Activator.CreateInstance(theClass);
                startTasks.Add(startTask);
            }

            // OrderBy is a stable sort, so tasks with equal Order values keep the order in which
            // they were detected.
            startTasks = startTasks.OrderBy(t => t.Order).ToList();

            foreach (var startTask in startTasks)
            {
                startTask.Run();
            }

            Console.ReadLine();
        }
    }
}
