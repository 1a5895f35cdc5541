/*
 * Tests layered feed-forward networks and their supervised learning rules. They cover the
 * perceptron and the delta rule on OR, ten backpropagation variants on XOR from shared fixed
 * weights, and numeric-gradient checks of a single step and of momentum. They also cover a linear
 * output layer reaching large targets, input transformations, layer insertion, the weight helpers
 * and XML saving. Most tests fix every weight through helper.setWeights, so results don't rest on
 * random starts. Weight arrays are indexed [weight layer][neuron][weight], and each neuron has one
 * more weight than it has inputs. The helpers xorInputs, column and weightsOf are shared with the
 * other test classes.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NeuralNetworks.Functions;
using NeuralNetworks.Layers;
using NeuralNetworks.Learning;
using NeuralNetworks.Networks;
using NeuralNetworks.Neurons;
using Xunit;

namespace NeuralNetworks.Tests
{
    public class FeedForwardTests
    {
        /// <summary>
        /// The order {1,1},{1,0},{0,1},{0,0} makes the XOR targets 0,1,1,0 and the AND targets
        /// 1,0,0,0.
        /// </summary>
        internal static double[][] xorInputs()
        {
            return new double[][] { new double[] { 1, 1 }, new double[] { 1, 0 }, new double[] { 0, 1 }, new double[] { 0, 0 } };
        }

        /// <summary>
        /// Wraps each value in its own one-element row, giving single-output targets. For example,
        /// column(0,1,1,0) gives {{0},{1},{1},{0}}.
        /// </summary>
        internal static double[][] column(params double[] values)
        {
            return values.Select(v => new double[] { v }).ToArray();
        }

        /// <summary>
        /// Uses a different order from xorInputs, so the OR targets here are 0,1,1,1.
        /// </summary>
        static double[][] orInputs()
        {
            return new double[][] { new double[] { 0, 0 }, new double[] { 0, 1 }, new double[] { 1, 1 }, new double[] { 1, 0 } };
        }

        static double[] outputsOf(network net, double[][] inputs)
        {
            return inputs.Select(i => net.output(i)[0]).ToArray();
        }

        [Fact]
        public void PerceptronLearnsOr()
        {
            perceptronNetwork net = new perceptronNetwork(new int[] { 2, 1 });
            // One weight layer holding one neuron with three weights for its two inputs.
            helper.setWeights(new double[][][] { new double[][] { new double[] { 0.05, 0.02, 0.01 } } }, net);
            perceptronLearning learning = new perceptronLearning(net);
            learning.LearningRate = 0.3;

            // The returned error must be exactly 0 within 150 cycles. The next line then compares
            // outputs exactly to 0 and 1.
            Assert.Equal(0, learning.learn(orInputs(), column(0, 1, 1, 1), 150, 0.001));
            Assert.Equal(new double[] { 0, 1, 1, 1 }, outputsOf(net, orInputs()));
        }

        [Fact]
        public void DeltaRuleReturnsErrorOfNetwork()
        {
            // nastavenie ako v ukazke deltaRule
            feedForwardNetwork net = new feedForwardNetwork();
            net.addLayer(new inputLayer(2));
            net.addLayer(new feedForwardLayer(1, 2, new feedForwardNeuron(2, 0, new hyperbolicTangensActivationFunction(0.7))));
            net.randomize(0, 0);
            deltaRuleLearning learning = new deltaRuleLearning(net);
            learning.LearningRate = 0.4;

            // The error after one cycle is the baseline. The second call continues from the
            // weights the first call left.
            double first = learning.learn(orInputs(), column(0, 1, 1, 1), 1, 0);
            double last = learning.learn(orInputs(), column(0, 1, 1, 1), 2000, 0);

            Assert.InRange(last, 0, 0.01);
            // Besides the absolute bound, the error must drop at least tenfold from the one-cycle
            // baseline.
            Assert.True(last < first / 10);
            double[] outputs = outputsOf(net, orInputs());
            Assert.True(outputs[0] < 0.1 && outputs.Skip(1).All(o => o > 0.9));
        }

        /// <summary>
        /// Asserts that the action throws exactly System.Exception and that the message begins with
        /// start. Text after that beginning is ignored.
        /// </summary>
        static void throwsMessage(string start, Action action)
        {
            Exception e = Assert.Throws<Exception>(action);
            Assert.StartsWith(start, e.Message);
        }

        [Fact]
        public void NetworksRejectBadPatterns()
        {
            // Together these calls require at least two layers, exactly two for perceptronNetwork,
            // and at least one neuron in every layer, including the input layer.
            throwsMessage("Siet musi mat aspon 2 vrstvy", () => new backPropagationNetwork(new int[] { 2 }));
            throwsMessage("Vrstva musi mat aspon 1 neuron", () => new backPropagationNetwork(new int[] { 2, 0, 1 }));
            throwsMessage("Siet musi mat presne 2 vrstvy", () => new perceptronNetwork(new int[] { 2, 2, 1 }));
            throwsMessage("Vrstva musi mat aspon 1 neuron", () => new perceptronNetwork(new int[] { 0, 1 }));
            throwsMessage("Siet musi mat aspon 2 vrstvy", () => new linearOutputBackPropagationNetwork(new int[] { 1 }));
            throwsMessage("Vrstva musi mat aspon 1 neuron", () => new linearOutputBackPropagationNetwork(new int[] { 1, 2, 0 }));
        }

        [Fact]
        public void SingleLayerLearningRejectsDeeperNetwork()
        {
            backPropagationNetwork net = new backPropagationNetwork(new int[] { 2, 2, 1 });
            // Both single-layer rules refuse a three-layer network as soon as they are
            // constructed.
            throwsMessage("Chybny pocet vrstiev v sieti.", () => new perceptronLearning(net));
            throwsMessage("Chybny pocet vrstiev v sieti.", () => new deltaRuleLearning(net));
        }

        [Fact]
        public void LearningChecksSizesOfPatterns()
        {
            backPropagationLearning learning = new backPropagationLearning(new backPropagationNetwork(new int[] { 2, 2, 1 }));
            // Four inputs against three targets trip the count check. The next two calls have
            // matching counts and reach the width checks: two-wide targets for one output, then
            // one-wide inputs for two network inputs.
            throwsMessage("Pocet prvkov vo vstupnych a vystupnych", () => learning.learn(xorInputs(), column(0, 1, 1), 10, 0));
            throwsMessage("Velkost pozadovaneho vystupu", () => learning.learn(xorInputs(), xorInputs(), 10, 0));
            throwsMessage("Velkost pozadovaneho vstupu", () => learning.learn(column(0, 1, 1, 0), column(0, 1, 1, 0), 10, 0));
        }

        [Theory]
        [InlineData(typeof(backPropagationLearning))]
        [InlineData(typeof(batchBackPropagation))]
        [InlineData(typeof(batchMomentum))]
        [InlineData(typeof(momentumLearning))]
        [InlineData(typeof(deltaBarDelta))]
        [InlineData(typeof(variableLearningRate))]
        [InlineData(typeof(quickPropagation))]
        [InlineData(typeof(resilientPropagation))]
        [InlineData(typeof(resilientPropagation4))]
        [InlineData(typeof(improvedResilientPropagation))]
        public void LearningMethodLearnsXor(Type method)
        {
            backPropagationNetwork net = new backPropagationNetwork(new int[] { 2, 3, 1 });
            // Each hidden neuron gets 3 weights for 2 inputs, and the output neuron gets 4 for the
            // 3 hidden values.
            helper.setWeights(new double[][][] {
                new double[][] { new double[] { -0.4, 0.4, 0.7 }, new double[] { -0.6, 0.1, -0.6 }, new double[] { -0.5, 0.9, -0.3 } },
                new double[][] { new double[] { -0.2, 0, 0.6, 0.4 } } }, net);
            // Every method is created by reflection through a constructor that takes only the
            // network. Each must bring XOR below 0.01 within 5000 cycles, and then put each output
            // past 0.1 or 0.9.
            supervisedLearning learning = (supervisedLearning)Activator.CreateInstance(method, net);
            learning.LearningRate = 0.5;

            Assert.InRange(learning.learn(xorInputs(), column(0, 1, 1, 0), 5000, 0.001), 0, 0.01);
            double[] outputs = outputsOf(net, xorInputs());
            Assert.True(outputs[0] < 0.1 && outputs[1] > 0.9 && outputs[2] > 0.9 && outputs[3] < 0.1, string.Join(" ", outputs));
        }

        [Fact]
        public void BackPropagationStepsHiddenWeightAgainstGradient()
        {
            // jeden krok meni vahu skrytej vrstvy o -rychlost * dE/dw, E = 0.5 (d - o)^2
            backPropagationNetwork net = new backPropagationNetwork(new int[] { 2, 2, 1 });
            double[][][] w = { new double[][] { new double[] { 0.4, -0.3, 0.2 }, new double[] { -0.5, 0.6, 0.1 } },
                new double[][] { new double[] { 1.5, -1.2, 0.3 } } };
            double[] x = { 1, 0 };
            // error writes v into the first weight of the first hidden neuron, reloads all weights
            // and returns 0.5(1-o)^2 for input {1,0}. Because w is shared, the value from the last
            // call stays in the array.
            Func<double, double> error = v => { w[0][0][0] = v; helper.setWeights(w, net); double o = net.output(x)[0]; return 0.5 * (1 - o) * (1 - o); };
            // Central difference: (E(0.4+1e-6) - E(0.4-1e-6)) / 2e-6.
            double gradient = (error(0.4 + 1e-6) - error(0.4 - 1e-6)) / 2e-6;
            // The last call left 0.4 - 1e-6 in the network, so 0.4 is loaded back before training.
            error(0.4);
            backPropagationLearning learning = new backPropagationLearning(net);
            learning.LearningRate = 0.5;

            learning.learn(new double[][] { x }, column(1), 1, 0);
            // After one update on the single pattern, the weight must equal 0.4 - 0.5 * gradient
            // to 6 decimal places.
            Assert.Equal(0.4 - 0.5 * gradient, helper.getWeights(net)[0][0][0], 6);
        }

        [Fact]
        public void BatchMomentumAddsPreviousAppliedChange()
        {
            // zmena v 3. epoche = zmena bez momentu + 0.4 * cela zmena v 2. epoche
            double[][][] start = { new double[][] { new double[] { 0.4, -0.3, 0.2 }, new double[] { -0.5, 0.6, 0.1 } },
                new double[][] { new double[] { 1.5, -1.2, 0.3 } } };
            // Builds a fresh 2-2-1 network from a deep copy of w and trains it for the given
            // number of XOR epochs with the given method. It returns the resulting weights. The
            // copy keeps start and w2 intact even if setWeights holds on to the arrays.
            Func<Type, double[][][], int, double[][][]> after = (method, w, cycles) =>
            {
                backPropagationNetwork net = new backPropagationNetwork(new int[] { 2, 2, 1 });
                helper.setWeights(w.Select(l => l.Select(n => (double[])n.Clone()).ToArray()).ToArray(), net);
                supervisedLearning learning = (supervisedLearning)Activator.CreateInstance(method, net);
                learning.LearningRate = 0.5;
                learning.learn(xorInputs(), column(0, 1, 1, 0), cycles, 0);
                return helper.getWeights(net);
            };
            double[][][] w1 = after(typeof(batchMomentum), start, 1), w2 = after(typeof(batchMomentum), start, 2);
            // w1, w2 and w3 are batchMomentum weights after 1, 2 and 3 epochs from one start.
            // plain is one momentum-free batch epoch from w2, which is the gradient part of epoch
            // 3.
            double[][][] w3 = after(typeof(batchMomentum), start, 3), plain = after(typeof(batchBackPropagation), w2, 1);
            for (int l = 0; l < 2; l++)
                for (int i = 0; i < w3[l].Length; i++)
                    for (int j = 0; j < 3; j++)
                        Assert.Equal(plain[l][i][j] + 0.4 * (w2[l][i][j] - w1[l][i][j]), w3[l][i][j], 12);
        }

        [Fact]
        public void LinearOutputNetworkReachesLargeTargets()
        {
            // nastavenie ako v ukazke vysokyVystup
            linearActivationFunction linear = new linearActivationFunction();
            linear.Steepness = 0.8;
            // This is a 1-6-1 network with a bipolar sigmoid in the hidden layer and a linear
            // output with steepness 0.8. The linear output can reach targets such as -20 and 40.
            linearOutputBackPropagationNetwork net = new linearOutputBackPropagationNetwork(new int[] { 1, 6, 1 }, new bipolarSigmoidActivationFunction(0.1), linear);
            helper.setWeights(new double[][][] {
                Enumerable.Range(0, 6).Select(i => new double[] { 0.01 * (i + 1), 0.1 - 0.015 * i }).ToArray(),
                new double[][] { new double[] { 0.03, 0.08, 0.01, 0.06, 0.02, 0.09, 0.05 } } }, net);
            backPropagationLearning learning = new backPropagationLearning(net);
            learning.LearningRate = 0.3;

            learning.learn(column(1, 2, 3), column(1, -20, 40), 15000, 0.001);
            double[] outputs = outputsOf(net, column(1, 2, 3));
            // This Assert.Equal overload uses a tolerance: each output must lie within 0.5 of its
            // target.
            Assert.Equal(1, outputs[0], 0.5);
            Assert.Equal(-20, outputs[1], 0.5);
            Assert.Equal(40, outputs[2], 0.5);
        }

        [Fact]
        public void TransformationLeavesArgumentAlone()
        {
            feedForwardNetwork net = new feedForwardNetwork();
            net.addLayer(new inputLayer(2, new linearTransformation(0.5)));
            net.addLayer(new feedForwardLayer(1, 2, new feedForwardNeuron(2, 0, new linearActivationFunction())));
            helper.setWeights(new double[][][] { new double[][] { new double[] { 1, 1, 0 } } }, net);

            double[] x = { 2, 4 };
            // The expected 3 equals (2 + 4) * 0.5 with weights 1, 1, 0 and a linear output.
            Assert.Equal(3, net.output(x)[0]);
            // A second run must still give 3. If the transformation had scaled x in place, this
            // run would see {1,2} and return 1.5. The next assert checks x directly.
            Assert.Equal(3, net.output(x)[0]);
            Assert.Equal(new double[] { 2, 4 }, x);
        }

        [Fact]
        public void TrainingSeesTransformedInputs()
        {
            feedForwardNetwork net = new feedForwardNetwork();
            net.addLayer(new inputLayer(1, new linearTransformation(10)));
            net.addLayer(new feedForwardLayer(1, 1, new feedForwardNeuron(1, 0, new sigmoidActivationFunction(1))));
            net.getLayer(1).getNeuron(0).setWeights(new double[] { 0.1, 0.1 });
            // The first array from BPOutput is the transformed input, 0.1 * 10 = 1. This shows
            // training works on the scaled values.
            Assert.Equal(new double[] { 1 }, net.BPOutput(new double[] { 0.1 })[0]);

            backPropagationLearning learning = new backPropagationLearning(net);
            learning.LearningRate = 0.5;
            // Training uses targets 0.2 and 0.8 for raw inputs 0 and 0.1. output() on the same raw
            // inputs must then land within 0.05 of each target.
            learning.learn(column(0, 0.1), column(0.2, 0.8), 5000, 0);
            Assert.InRange(net.output(new double[] { 0 })[0], 0.15, 0.25);
            Assert.InRange(net.output(new double[] { 0.1 })[0], 0.75, 0.85);
        }

        [Fact]
        public void SetLayerInsertsCountedLayer()
        {
            feedForwardNetwork net = new feedForwardNetwork();
            net.addLayer(new inputLayer(2));
            net.addLayer(new feedForwardLayer(1, 3, new feedForwardNeuron(3, 0, new linearActivationFunction())));
            // Layer index 1 receives a 3-neuron layer that takes the 2 inputs. The earlier
            // 1-neuron layer, which takes 3 inputs, ends up after it.
            net.setLayer(1, new feedForwardLayer(3, 2, new feedForwardNeuron(2, 0, new linearActivationFunction())));
            helper.setWeights(new double[][][] {
                new double[][] { new double[] { 1, 1, 0 }, new double[] { 1, 1, 0 }, new double[] { 1, 1, 0 } },
                new double[][] { new double[] { 1, 1, 1, 0 } } }, net);

            // Three layers and two weight layers show the new layer was inserted rather than
            // swapped in.
            Assert.Equal(3, net.NLayers);
            Assert.Equal(2, net.NWLayers);
            // Input {1,2} gives each hidden neuron 1+2 = 3, and the output then sums 3+3+3 = 9.
            Assert.Equal(new double[] { 9 }, net.output(new double[] { 1, 2 }));
            // Index 4 lies outside the range accepted for this three-layer network.
            throwsMessage("Chybny index vrstvy.", () => net.setLayer(4, new inputLayer(2)));
        }

        [Fact]
        public void HelperSetsGetsAndSavesWeights()
        {
            backPropagationNetwork net = new backPropagationNetwork(new int[] { 2, 1 });
            double[][][] weights = { new double[][] { new double[] { 0.5, -1.5, 2 } } };
            helper.setWeights(weights, net);
            Assert.Equal(weights, helper.getWeights(net));

            string path = Path.GetTempFileName();
            helper.saveWeights(helper.getWeights(net), path);
            // The file holds a layer header, a neuron header and one weight per line. Expected
            // numbers go through ToString, so the test holds under any decimal separator. 2 is
            // written without decimals.
            Assert.Equal(new[] { "------VRSTVA: 1", "Neuron: 0", 0.5.ToString(), (-1.5).ToString(), "2" }, File.ReadAllLines(path));
            File.Delete(path);
        }

        [Fact]
        public void SavesLayersAndWeightsToXml()
        {
            backPropagationNetwork net = new backPropagationNetwork(new int[] { 2, 2, 1 });
            helper.setWeights(new double[][][] {
                new double[][] { new double[] { 0.1, 0.2, 0.3 }, new double[] { 0.4, 0.5, 0.6 } },
                new double[][] { new double[] { 0.7, 0.8, 0.9 } } }, net);
            // saveNetwork writes backPropagationNetwork.xml to the working directory, and the test
            // reads that file back.
            net.saveNetwork();

            XElement[] layers = XDocument.Load("backPropagationNetwork.xml").Root.Elements("layer").ToArray();
            // There is one layer element per layer with its size. The input layer has no children
            // because it has no weights.
            Assert.Equal(new[] { "2", "2", "1" }, layers.Select(l => (string)l.Attribute("size")));
            Assert.Empty(layers[0].Elements());
            Assert.Equal(new[] { "0.1 0.2 0.3", "0.4 0.5 0.6" }, layers[1].Elements("neuron").Select(weightsOf));
            Assert.Equal(new[] { "0.7 0.8 0.9" }, layers[2].Elements("neuron").Select(weightsOf));
            // The output neuron carries a threshold attribute of "0" apart from its three weight
            // elements.
            Assert.Equal("0", (string)layers[2].Element("neuron").Attribute("threshold"));
        }

        /// <summary>
        /// Joins a neuron element's weight children with spaces, for example "0.1 0.2 0.3".
        /// </summary>
        internal static string weightsOf(XElement neuron)
        {
            return string.Join(" ", neuron.Elements("weight").Select(w => w.Value));
        }
    }
}
