/*
 * Tests start-up against TypeDetector's assembly: running its entry point with the console
 * redirected checks that task messages appear in the expected order, and direct
 * DetectClassesOfType calls check which classes discovery returns. Discovery must skip interfaces,
 * abstract and open generic classes, and files that are not .NET assemblies.
 */
using System;
using System.IO;
using System.Linq;
using CommonProject;
using StartupProject;
using Xunit;

namespace StartupProject.Tests
{
    public class StartupTests
    {
        [Fact]
        public void MainRunsEveryTaskByOrderThenWaitsForEnter()
        {
            var output = new StringWriter();
            Console.SetOut(output);
            // One newline on standard input lets the final wait for Enter return instead of
            // blocking the test.
            Console.SetIn(new StringReader(Environment.NewLine));

            // The empty string array fills Main's args parameter.
            typeof(TypeDetector).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });

            // RemoveEmptyEntries drops blank lines, so exactly these two messages must appear, the
            // ANOTHER one first.
            Assert.Equal(
                new[] { "This message is from ANOTHER project!", "This message is from STARTUP project!" },
                output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void DetectClassesOfTypeFindsTheTasksButNotTheInterface()
        {
            // A file that is not a .NET assembly, as a native DLL, lies in the folder too.
            var nativeDll = Path.Combine(AppContext.BaseDirectory, "Native.dll");
            File.WriteAllText(nativeDll, "not a .NET assembly");
            // By name: AnotherProject is not referenced here, so it comes only from the folder.
            var names = new TypeDetector().DetectClassesOfType(typeof(IStartTask)).Select(t => t.FullName).ToList();
            File.Delete(nativeDll);

            Assert.Contains("AnotherProject.AnotherStartTask", names);
            Assert.Contains("StartupProject.StartupStartTask", names);
            Assert.DoesNotContain("CommonProject.IStartTask", names);
        }

        [Fact]
        public void DetectClassesOfTypeSkipsAbstractAndOpenGenericClasses()
        {
            // DetectedBase, AbstractDetected and GenericDetected<T> all fall under the base type,
            // yet only ConcreteDetected is expected.
            Assert.Equal(new[] { typeof(ConcreteDetected) }, new TypeDetector().DetectClassesOfType(typeof(DetectedBase)));
        }
    }

    public abstract class DetectedBase
    {
    }

    public abstract class AbstractDetected : DetectedBase
    {
    }

    public class GenericDetected<T> : DetectedBase
    {
    }

    public class ConcreteDetected : DetectedBase
    {
    }
}
