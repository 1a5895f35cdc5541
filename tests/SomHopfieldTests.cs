/*
 * Tests a self-organizing map on six three-component vectors, the nearest-unit search and the SOM
 * learning-rate bounds. They also test a Hopfield network's recall, energy sum, threshold check
 * and XML saving.
 */
using System;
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
    public class SomHopfieldTests
    {
        [Fact]
        public void SomMapsColoursToDistinctNearUnits()
        {
            // nastavenie ako v ukazke SOM
            positionLayer pl = new positionLayer(100, 3, new positionNeuron(3, new euclideanDistance()));
            SOMNetwork som = new SOMNetwork();
            som.addLayer(new inputLayer(3));
            som.addLayer(pl);
            // Each of the 100 units gets fixed, repeatable starting weights in [0,1).
            for (int n = 0; n < 100; n++)
                pl.getNeuron(n).setWeights(new double[] { (n * 0.37) % 1, (n * 0.61) % 1, (n * 0.13) % 1 });
            double[][] inputs = {
                new double[] { 1, 0, 0 }, new double[] { 0, 1, 0 }, new double[] { 0, 0, 1 },
                new double[] { 1, 1, 0 }, new double[] { 0, 1, 1 }, new double[] { 1, 0, 1 } };
            SOMLearning learning = new SOMLearning(som);
            learning.LearningRate = 0.5;

            // learn must return at most 0.05 after 300 cycles. After that, the six inputs need six
            // different best-matching units, each within 0.05 of its input.
            Assert.InRange(learning.learn(inputs, 300), 0, 0.05);
            int[] bmus = inputs.Select(i => pl.BMU(i)).ToArray();
            Assert.Equal(6, bmus.Distinct().Count());
            for (int i = 0; i < inputs.Length; i++)
                Assert.InRange(new euclideanDistance().distance(pl.getNeuron(bmus[i]).getWeights(), inputs[i]), 0, 0.05);
        }

        [Fact]
        public void BmuIsNearestNeuron()
        {
            positionLayer pl = new positionLayer(3, 2, new positionNeuron(2, new euclideanDistance()));
            pl.getNeuron(0).setWeights(new double[] { 0, 0 });
            pl.getNeuron(1).setWeights(new double[] { 1, 1 });
            pl.getNeuron(2).setWeights(new double[] { 5, 5 });
            // {0.9,1.6} lies sqrt(0.01+0.36) ≈ 0.61 from (1,1), about 1.84 from (0,0) and farther
            // from (5,5), so unit 1 wins.
            Assert.Equal(1, pl.BMU(new double[] { 0.9, 1.6 }));
        }

        [Fact]
        public void SomLearningRateOutsideUnitIntervalThrows()
        {
            SOMLearning learning = new SOMLearning(new SOMNetwork());
            // Rates below 0 or above 1 make the setter throw exactly Exception.
            Assert.Throws<Exception>(() => learning.LearningRate = -0.1);
            Assert.Throws<Exception>(() => learning.LearningRate = 1.1);
        }

        [Fact]
        public void HopfieldRecallsStoredPattern()
        {
            // nastavenie ako v ukazke hopfield
            hopfieldNetwork network = new hopfieldNetwork(5);
            network.OutputThreshold = 20;
            // The two stored patterns are negatives of each other.
            new hopfieldLearning(network).learn(new double[][] { new double[] { 1, 1, -1, 1, 1 }, new double[] { -1, -1, 1, -1, -1 } });

            // An all-positive noisy probe recalls the first pattern, including its -1 in third
            // place.
            Assert.Equal(new double[] { 1, 1, -1, 1, 1 }, network.output(new double[] { 1.3, 1.1, 1.2, 1, 1 }));
        }

        [Fact]
        public void HopfieldLearningReturnsEnergy()
        {
            // w01 = 0, w02 = 0, w12 = -2: E kazdeho vzoru = -(-2) * x1 * x2 = -2
            hopfieldNetwork network = new hopfieldNetwork(3);
            // The returned value is the sum of both pattern energies, -2 + -2, compared to 10
            // places.
            Assert.Equal(-4, new hopfieldLearning(network).learn(new double[][] { new double[] { 1, 1, -1 }, new double[] { 1, -1, 1 } }), 10);
        }

        [Fact]
        public void HopfieldOutputThresholdBelowOneThrows()
        {
            Assert.Throws<Exception>(() => new hopfieldNetwork(2).OutputThreshold = 0);
        }

        [Fact]
        public void HopfieldSavesWeights()
        {
            hopfieldNetwork network = new hopfieldNetwork(3);
            network.setWeight(0, 1, 0.5);
            network.saveNetwork();

            XElement[] neurons = XDocument.Load("hopfieldNetwork.xml").Root.Elements("neuron").ToArray();
            // Only row 0 holds 0.5, at position 1, and row 1 stays zero, so setWeight(0, 1, ...)
            // does not also write weight (1, 0).
            Assert.Equal(new[] { "0 0.5 0", "0 0 0", "0 0 0" }, neurons.Select(FeedForwardTests.weightsOf));
            Assert.Equal("0", (string)neurons[0].Attribute("threshold"));
        }
    }
}
