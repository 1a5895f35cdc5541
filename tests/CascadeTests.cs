/*
 * Tests cascade-correlation training on small logic tables. They cover the full learn loop on XOR,
 * a two-output run, the direction of one candidate weight step, the patience stop of candidate
 * training, how an added hidden layer feeds every output neuron, and the size checks on patterns.
 * Pattern helpers come from FeedForwardTests. Trained outputs are judged against 0.5. The class
 * shares the "konzola" xUnit collection with ProgramTests, which redirects Console, so xUnit does
 * not run their tests in parallel.
 */
using System;
using System.Linq;
using NeuralNetworks.Functions;
using NeuralNetworks.Layers;
using NeuralNetworks.Learning;
using NeuralNetworks.Networks;
using NeuralNetworks.Neurons;
using Xunit;

namespace NeuralNetworks.Tests
{
    [Collection("konzola")]
    public class CascadeTests
    {
        [Fact]
        public void StartLearnsXor()
        {
            // nastavenie ako v cascadeCorrelation() programu
            sigmoidActivationFunction sig = new sigmoidActivationFunction(0.7);
            cascadeNetwork net = new cascadeNetwork(2, 1, sig);
            cascadeCorrelation cc = new cascadeCorrelation(net);
            // The output neuron gets three fixed weights for its two inputs, so training always
            // starts from the same point.
            net.lastLayer().getNeuron(0).setWeights(new double[] { 0.3, -0.2, 0.1 });

            // The arguments are the XOR inputs, one-column targets 0,1,1,0, a cap of 10000 and an
            // error goal of 0.001. The returned error must not exceed that goal.
            double error = cc.learn(FeedForwardTests.xorInputs(), FeedForwardTests.column(0, 1, 1, 0), 10000, 0.001);

            Assert.InRange(error, 0, 0.001);
            // More than two layers means the network grew beyond its input and output layers while
            // learning.
            Assert.True(net.NLayers > 2);
            double[] outputs = FeedForwardTests.xorInputs().Select(i => net.output(i)[0]).ToArray();
            // Each output is judged only by which side of 0.5 it falls on. The joined outputs
            // serve as the failure message.
            Assert.True(outputs[0] < 0.5 && outputs[1] > 0.5 && outputs[2] > 0.5 && outputs[3] < 0.5, string.Join(" ", outputs));
        }

        [Fact]
        public void TwoOutputsLearnXorAndAnd()
        {
            cascadeNetwork net = new cascadeNetwork(2, 2, new sigmoidActivationFunction(0.7));
            net.lastLayer().getNeuron(0).setWeights(new double[] { 0.3, -0.2, 0.1 });
            net.lastLayer().getNeuron(1).setWeights(new double[] { -0.1, 0.2, 0.3 });
            // Row p holds XOR then AND for input p, in xorInputs order. So {1,1} expects 0 and 1,
            // and {0,0} expects 0 and 0.
            double[][] outputs = { new double[] { 0, 1 }, new double[] { 1, 0 }, new double[] { 1, 0 }, new double[] { 0, 0 } };

            Assert.InRange(new cascadeCorrelation(net).learn(FeedForwardTests.xorInputs(), outputs, 10000, 0.001), 0, 0.001);
            double[][] inputs = FeedForwardTests.xorInputs();
            for (int p = 0; p < 4; p++)
                for (int o = 0; o < 2; o++)
                    Assert.InRange(Math.Abs(net.output(inputs[p])[o] - outputs[p][o]), 0, 0.5);
        }

        [Fact]
        public void CandidateWeightsClimbCorrelation()
        {
            // vystup daleko od ziadanych hodnot, priemer rezidua nie je nula
            cascadeNetwork net = new cascadeNetwork(2, 1, new sigmoidActivationFunction(0.7));
            net.lastLayer().getNeuron(0).setWeights(new double[] { 0, 0, -3 });
            cascadeLayer candidate = new cascadeLayer(2, new cascadeNeuron(2, 0, new sigmoidActivationFunction(0.7)));
            double[][] inputs = FeedForwardTests.xorInputs(), outputs = FeedForwardTests.column(0, 1, 1, 0);
            // E[p] is the residual for pattern p: the network output minus its target.
            double[] E = inputs.Select((x, p) => net.output(x)[0] - outputs[p][0]).ToArray();
            // correlation loads w into the candidate and feeds it the output layer's input for
            // each pattern. It returns the absolute sum of products of candidate-value deviations
            // and residual deviations from their means. Candidate training is expected to raise
            // this score.
            Func<double[], double> correlation = w =>
            {
                candidate.getNeuron(0).setWeights(w);
                double[] V = inputs.Select(x => candidate.output(net.lastLayerInput(x))[0]).ToArray();
                return Math.Abs(V.Select((v, p) => (v - V.Average()) * (E[p] - E.Average())).Sum());
            };
            double[] start = { 0.5, -0.8, 0.2 };
            // This is a central difference per weight: the score at w_i + 1e-6 minus the score at
            // w_i - 1e-6. Only its sign is compared, so the division by 2e-6 is left out.
            double[] gradient = start.Select((s, i) =>
                correlation(start.Select((t, j) => j == i ? t + 1e-6 : t).ToArray()) - correlation(start.Select((t, j) => j == i ? t - 1e-6 : t).ToArray())).ToArray();
            // The correlation calls left other weights in the candidate, so the start values are
            // loaded again. The array is cloned so start keeps the original values even if the
            // neuron holds on to the array.
            candidate.getNeuron(0).setWeights((double[])start.Clone());

            new resilientInputLearning(net, candidate, inputs, outputs).learnEpoch();
            double[] after = candidate.getNeuron(0).getWeights();
            for (int i = 0; i < start.Length; i++)
                Assert.Equal(Math.Sign(gradient[i]), Math.Sign(after[i] - start[i]));
        }

        [Fact]
        public void CandidateStopsWhenCorrelationStalls()
        {
            // kazda zmena korelacie je mensia ako 10: po prvej epoche este 3 epochy trpezlivosti
            cascadeNetwork net = new cascadeNetwork(2, 1, new sigmoidActivationFunction(0.7));
            net.lastLayer().getNeuron(0).setWeights(new double[] { 0, 0, -3 });
            double[][] inputs = FeedForwardTests.xorInputs(), outputs = FeedForwardTests.column(0, 1, 1, 0);
            cascadeLayer stalled = new cascadeLayer(2, new cascadeNeuron(2, 0, new sigmoidActivationFunction(0.7)));
            cascadeLayer counted = new cascadeLayer(2, new cascadeNeuron(2, 0, new sigmoidActivationFunction(0.7)));
            stalled.getNeuron(0).setWeights(new double[] { 0.5, -0.8, 0.2 });
            counted.getNeuron(0).setWeights(new double[] { 0.5, -0.8, 0.2 });

            // The same network, patterns and starting weights are trained through learn(1000, 10,
            // 3).
            new resilientInputLearning(net, stalled, inputs, outputs).learn(1000, 10, 3);
            resilientInputLearning epochs = new resilientInputLearning(net, counted, inputs, outputs);
            for (int n = 0; n < 4; n++)
                epochs.learnEpoch();
            // Equal weights from the same start show that learn stopped after exactly the four
            // epochs run by hand.
            Assert.Equal(counted.getNeuron(0).getWeights(), stalled.getNeuron(0).getWeights());
        }

        [Fact]
        public void HiddenLayerReadsItsBiasAndEveryOutputGetsItsValue()
        {
            cascadeNetwork net = new cascadeNetwork(2, 2, new sigmoidActivationFunction(0.7));
            cascadeLayer hidden = new cascadeLayer(2, new cascadeNeuron(2, 0, new sigmoidActivationFunction(0.7)));
            hidden.getNeuron(0).setWeights(new double[] { 0.5, -0.5, 2 });
            net.addHiddenLayer(hidden);

            double[] x = { 1, 1 };
            // lastLayerInput puts the hidden neuron's output right after the two network inputs,
            // at index 2.
            Assert.Equal(hidden.output(x)[0], net.lastLayerInput(x)[2]);
            Assert.Equal(4, net.lastLayer().getNeuron(0).getNInputs());
            // Both output neurons report 4 inputs, so the new hidden value reached the second
            // output as well as the first.
            Assert.Equal(4, net.lastLayer().getNeuron(1).getNInputs());
        }

        [Fact]
        public void ChecksSizesOfPatterns()
        {
            cascadeCorrelation cc = new cascadeCorrelation(new cascadeNetwork(2, 1));
            // Two-wide targets for a one-output network trip the output width check. Assert.Throws
            // demands exactly System.Exception, not a subclass.
            Exception e = Assert.Throws<Exception>(() => cc.learn(FeedForwardTests.xorInputs(), FeedForwardTests.xorInputs(), 10, 0.001));
            Assert.StartsWith("Velkost pozadovaneho vystupu", e.Message);
            // One-wide inputs against two network inputs trip the input width check. The one-wide
            // targets are valid here, so only the input check can fire.
            e = Assert.Throws<Exception>(() => cc.learn(FeedForwardTests.column(0, 1), FeedForwardTests.column(0, 1), 10, 0.001));
            Assert.StartsWith("Velkost pozadovaneho vstupu", e.Message);
        }
    }
}
