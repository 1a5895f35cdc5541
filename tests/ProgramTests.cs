/*
 * Runs the console program's private static Main through reflection with a demo name. It captures
 * Console output, supplies empty input, and checks the printed lines of two demos.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace NeuralNetworks.Tests
{
    [Collection("konzola")]
    public class ProgramTests
    {
        static string[] run(params string[] args)
        {
            TextWriter oldOut = Console.Out;
            TextReader oldIn = Console.In;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            Console.SetIn(new StringReader(""));
            try
            {
                // Main is looked up as non-public and static. An exception thrown inside it
                // arrives wrapped in TargetInvocationException.
                typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(oldOut);
                Console.SetIn(oldIn);
            }
            // Splitting on '\n' and trimming each line also strips '\r' from CRLF line endings.
            return output.ToString().Split('\n').Select(l => l.Trim()).ToArray();
        }

        [Fact]
        public void PerceptronDemoLearnsOr()
        {
            string[] outputs = run("perceptron").Where(l => l.StartsWith("Vystup:")).ToArray();
            // The first four "Vystup:" lines are skipped, and the last four must be the OR outputs
            // 0,1,1,1.
            Assert.Equal(new[] { "Vystup:  0", "Vystup:  1", "Vystup:  1", "Vystup:  1" }, outputs.Skip(4));
        }

        [Fact]
        public void UnknownDemoListsNamesAndRunsNothing()
        {
            string[] lines = run("nic");
            Assert.Contains(lines, l => l.Contains("cascadeCorrelation, learningTest, SOM, deltaRule, sinus, xor, perceptron, perceptron3DXOR, vysokyVystup, hopfield"));
            // An unknown name prints the list of demos and runs none, so no line starts with
            // "Vstup".
            Assert.DoesNotContain(lines, l => l.StartsWith("Vstup"));
        }
    }
}
