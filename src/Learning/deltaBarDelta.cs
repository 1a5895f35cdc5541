/*
 * Batch backpropagation in which every weight keeps its own learning rate. Each epoch,
 * updateWeights sums per-sample updates already scaled by each weight's rate. setWeights then
 * compares each summed update's sign with the previous epoch's through updateDeltaBars, adapts the
 * rate, stores the update and applies it. initializeDeltaMatrix must run first so the rate and
 * history arrays exist; rates begin at learningRate and the history at zero.
 */
using System;
using NeuralNetworks.Networks;
using NeuralNetworks.Layers;
using NeuralNetworks.Neurons;
using NeuralNetworks.Functions;

namespace NeuralNetworks.Learning
{
    public class deltaBarDelta : batchBackPropagation
    {
        /// <summary>
        /// Per-weight learning rates, shaped layer x neuron x input like the weights, and kept
        /// between minLearningRate and maxLearningRate by updateDeltaBars.
        /// </summary>
        protected double[][][] deltaBarMatrix;

        protected double learningRateDecrease;

        protected double learningRateIncrease;

        protected double minLearningRate;

        protected double maxLearningRate;

        /// <summary>
        /// Summed update applied in the previous epoch, read only for its sign against the current
        /// one.
        /// </summary>
        protected double[][][] oldWeightUpdates;

        public deltaBarDelta(feedForwardNetwork network)
            : base(network) {
            // With these defaults, a sign change halves a rate and a repeated sign raises it 5
            // percent, within [0.000001, 1].
            learningRateDecrease = 0.5;
            learningRateIncrease = 1.05;
            minLearningRate = 0.000001;
            maxLearningRate = 1.0;
        }

        protected override double learnEpoch(double[][] inputs, double[][] outputs) {
            initializeWeightUpdates();
            double error = 0;

            for (int i = 0; i < inputs.GetLength(0); i++) {

                // Feed forward
                networkOutputs = network.BPOutput(inputs[i]);

                // Calculating deltas
                calculateDelta(networkOutputs[outputN], outputs[i]);

                // Updating weights
                updateWeights();

                // The error comes from outputs computed before this epoch's weight change, since
                // setWeights runs only after the loop.
                error += squareError(networkOutputs[outputN], outputs[i]);
            }

            // Setting weights
            setWeights();
            return error;
        }

        /// <summary>
        /// Halves every per-weight rate, with no lower bound applied.
        /// </summary>
        protected void stepBack() {
            for (int i = 0; i < deltaBarMatrix.Length; i++) {
                for (int j = 0; j < deltaBarMatrix[i].Length; j++) {
                    for (int l = 0; l < deltaBarMatrix[i][j].Length; l++) {
                        deltaBarMatrix[i][j][l] /= 2;
                    }
                }
            }
        }

        protected override void initializeDeltaMatrix() {
            deltas = new double[network.NWLayers][];
            deltaBarMatrix = new double[network.NWLayers][][];
            weightUpdates = new double[network.NWLayers][][];
            oldWeightUpdates = new double[network.NWLayers][][];

            // Walks from the output layer down, with weight layer i stored in slot i-1; each
            // neuron's row has getNInputs entries, and the last one belongs to the threshold.
            for (int i = network.NLayers - 1; i > 0; i--) {
                deltaBarMatrix[i - 1] = new double[network.getLayer(i).getSize()][];
                weightUpdates[i - 1] = new double[network.getLayer(i).getSize()][];
                oldWeightUpdates[i - 1] = new double[network.getLayer(i).getSize()][];

                deltas[i - 1] = new double[network.getLayer(i).getSize()];
                for (int j = 0; j < network.getLayer(i).getSize(); j++) {
                    weightUpdates[i - 1][j] = new double[network.getLayer(i).getNeuron(j).getNInputs()];
                    deltaBarMatrix[i - 1][j] = new double[network.getLayer(i).getNeuron(j).getNInputs()];
                    oldWeightUpdates[i - 1][j] = new double[network.getLayer(i).getNeuron(j).getNInputs()];
                }
                for (int j = 0; j < deltas[i - 1].Length; j++) {
                    deltas[i - 1][j] = 0;
                }
            }
            for (int i = 0; i < deltaBarMatrix.Length; i++) {
                for (int j = 0; j < deltaBarMatrix[i].Length; j++) {
                    for (int l = 0; l < deltaBarMatrix[i][j].Length; l++) {
                        // A zero history makes the first epoch's product in updateDeltaBars 0, so
                        // no rate changes before the second epoch.
                        deltaBarMatrix[i][j][l] = learningRate;
                        oldWeightUpdates[i][j][l] = 0;
                    }
                }
            }
        }

        protected override void updateWeights() {
            layer layer;
            feedForwardNeuron neuron;
            double deltaTemp, newWeightUpdate;
            for (int l = 1; l <= outputN; l++) {   // Prejdeme vsetky vrstvy okrem vstupnej
                layer = network.getLayer(l);
                for (int n = 0; n < layer.getSize(); n++) {
                    neuron = (feedForwardNeuron)layer.getNeuron(n);
                    // Error term times the neuron's derivative, shared by all of its weights.
                    deltaTemp = deltas[l - 1][n] * neuron.derivedOutput();
                    for (int i = 0; i < neuron.getNInputs() - 1; i++) {
                        // Each input weight adds its own rate times the error term times the
                        // previous layer's output for input i.
                        newWeightUpdate = deltaBarMatrix[l - 1][n][i] * deltaTemp * networkOutputs[l - 1][i];
                        weightUpdates[l - 1][n][i] += newWeightUpdate;
                    }
                    // The last weight is the threshold, whose input counts as 1, so it has no
                    // output factor.
                    weightUpdates[l - 1][n][neuron.getNInputs() - 1] += deltaBarMatrix[l - 1][n][neuron.getNInputs() - 1] * deltaTemp;
                }
            }
        }

        protected override void setWeights() {
            layer layer;
            feedForwardNeuron neuron;
            for (int l = 1; l <= outputN; l++) {  // Prejdeme vsetky vrstvy okrem vstupnej
                layer = network.getLayer(l);
                for (int n = 0; n < layer.getSize(); n++) {
                    neuron = (feedForwardNeuron)layer.getNeuron(n);
                    for (int i = 0; i < neuron.getNInputs() - 1; i++) {
                        // The rate is adapted before the history is overwritten, because
                        // updateDeltaBars compares the new sum with the old one; the new rate
                        // scales updates from the next epoch on.
                        updateDeltaBars(l - 1, n, i);
                        oldWeightUpdates[l - 1][n][i] = weightUpdates[l - 1][n][i];
                        neuron.setWeight(i, neuron.getWeight(i) + weightUpdates[l - 1][n][i]);
                    }
                    updateDeltaBars(l - 1, n, neuron.getNInputs() - 1);
                    oldWeightUpdates[l - 1][n][neuron.getNInputs() - 1] = weightUpdates[l - 1][n][neuron.getNInputs() - 1];
                    neuron.setWeight(neuron.getNInputs() - 1, neuron.getWeight(neuron.getNInputs() - 1) + weightUpdates[l - 1][n][neuron.getNInputs() - 1]);
                }
            }
        }

        protected void updateDeltaBars(int layer, int neuron, int weight) {
            // Matching signs raise the rate, so 0.01 becomes 0.0105, capped at maxLearningRate.
            // Opposite signs halve it, with a floor at minLearningRate. A zero product leaves it
            // unchanged.
            if (weightUpdates[layer][neuron][weight] * oldWeightUpdates[layer][neuron][weight] > 0) {
                deltaBarMatrix[layer][neuron][weight] = Math.Min(maxLearningRate, deltaBarMatrix[layer][neuron][weight] * learningRateIncrease);
            }
            if (weightUpdates[layer][neuron][weight] * oldWeightUpdates[layer][neuron][weight] < 0) {
                deltaBarMatrix[layer][neuron][weight] = Math.Max(minLearningRate, deltaBarMatrix[layer][neuron][weight] * learningRateDecrease);
            }
        }

        public double LearningRateDecrease {
            get { return learningRateDecrease; }
            set { if (value > 0) learningRateDecrease = value; }
        }

        public double LearningRateIncrease {
            get { return learningRateIncrease; }
            // Accepted only when above 1 and above the current decrease factor; other values are
            // ignored.
            set { if (value > 1 && value > learningRateDecrease) learningRateIncrease = value; }
        }

        protected double MinLearningRate {
            get { return minLearningRate; }
            // Values below 0.000001 are raised to it.
            set { minLearningRate = Math.Max(0.000001, value); }
        }

        protected double MaxLearningRate {
            get { return maxLearningRate; }
            set { maxLearningRate = value; }
        }

    }
}
