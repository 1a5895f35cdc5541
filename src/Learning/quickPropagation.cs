/*
 * Batch quickprop, where each epoch sums per-weight gradients over all samples and then moves
 * every weight by a step estimated from this and the previous epoch's gradient, as if the error
 * curve were a parabola. On iteration 1, setFirstWeights takes a plain step of learningRate times
 * the gradient; later epochs use setWeights. Both methods record each gradient and step for the
 * next epoch. initializeDeltaMatrix must size the arrays before the first epoch.
 */
using NeuralNetworks.Networks;
using NeuralNetworks.Layers;
using NeuralNetworks.Neurons;
using NeuralNetworks.Functions;

namespace NeuralNetworks.Learning
{
    public class quickPropagation : batchBackPropagation
    {
        /// <summary>
        /// Limits how far a step may grow relative to the previous step.
        /// </summary>
        double growFactor;

        /// <summary>
        /// Step applied to each weight in the previous epoch, whose sign picks the branch in
        /// setWeights.
        /// </summary>
        protected double[][][] oldWeightUpdates;

        /// <summary>
        /// Summed gradient of the previous epoch, the second point of the parabola estimate.
        /// </summary>
        double[][][] oldDerivations;

        public quickPropagation(feedForwardNetwork network)
            : base(network) {
            growFactor = 1.75;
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

                // The error uses outputs from before the weights change, because weights are set
                // only after the sample loop.
                error += squareError(networkOutputs[outputN], outputs[i]);
            }

            // Setting weights
            if (iteration == 1) setFirstWeights();
            else setWeights();

            return error;
        }

        protected override void initializeDeltaMatrix() {
            deltas = new double[network.NWLayers][];
            oldDerivations = new double[network.NWLayers][][];
            weightUpdates = new double[network.NWLayers][][];
            oldWeightUpdates = new double[network.NWLayers][][];

            for (int i = network.NLayers - 1; i > 0; i--) {
                oldDerivations[i - 1] = new double[network.getLayer(i).getSize()][];
                weightUpdates[i - 1] = new double[network.getLayer(i).getSize()][];
                oldWeightUpdates[i - 1] = new double[network.getLayer(i).getSize()][];

                deltas[i - 1] = new double[network.getLayer(i).getSize()];
                for (int j = 0; j < network.getLayer(i).getSize(); j++) {
                    weightUpdates[i - 1][j] = new double[network.getLayer(i).getNeuron(j).getNInputs()];
                    oldDerivations[i - 1][j] = new double[network.getLayer(i).getNeuron(j).getNInputs()];
                    oldWeightUpdates[i - 1][j] = new double[network.getLayer(i).getNeuron(j).getNInputs()];
                }
                for (int j = 0; j < deltas[i - 1].Length; j++) {
                    deltas[i - 1][j] = 0;
                }
            }
            for (int i = 0; i < oldDerivations.Length; i++) {
                for (int j = 0; j < oldDerivations[i].Length; j++) {
                    for (int l = 0; l < oldDerivations[i][j].Length; l++) {
                        // When the first iteration goes through setFirstWeights, these seeds are
                        // overwritten before setWeights reads them.
                        oldDerivations[i][j][l] = learningRate;
                        oldWeightUpdates[i][j][l] = 1;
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
                    // No learning rate is applied here; the raw summed gradient is kept so
                    // setWeights can compare it with the previous one.
                    deltaTemp = deltas[l - 1][n] * neuron.derivedOutput();
                    for (int i = 0; i < neuron.getNInputs() - 1; i++) {
                        newWeightUpdate = deltaTemp * networkOutputs[l - 1][i];
                        weightUpdates[l - 1][n][i] += newWeightUpdate;
                    }
                    // Threshold weight, with an implied input of 1.
                    weightUpdates[l - 1][n][neuron.getNInputs() - 1] += deltaTemp;
                }
            }
        }

        protected void setFirstWeights() {
            layer layer;
            feedForwardNeuron neuron;
            for (int l = 1; l <= outputN; l++)  // Prejdeme vsetky vrstvy okrem vstupnej
            {
                layer = network.getLayer(l);
                for (int n = 0; n < layer.getSize(); n++) {
                    neuron = (feedForwardNeuron)layer.getNeuron(n);
                    for (int i = 0; i < neuron.getNInputs() - 1; i++) {
                        oldDerivations[l - 1][n][i] = weightUpdates[l - 1][n][i];
                        // The first step is plain gradient descent, so a summed gradient of 0.4
                        // with learningRate 0.2 moves the weight by 0.08, and both values are
                        // stored for the next epoch.
                        oldWeightUpdates[l - 1][n][i] = oldDerivations[l - 1][n][i] * learningRate;
                        neuron.setWeight(i, neuron.getWeight(i) + oldWeightUpdates[l - 1][n][i]);
                    }
                    oldDerivations[l - 1][n][neuron.getNInputs() - 1] = weightUpdates[l - 1][n][neuron.getNInputs() - 1];
                    oldWeightUpdates[l - 1][n][neuron.getNInputs() - 1] = oldDerivations[l - 1][n][neuron.getNInputs() - 1] * learningRate;
                    neuron.setWeight(neuron.getNInputs() - 1, neuron.getWeight(neuron.getNInputs() - 1) + oldWeightUpdates[l - 1][n][neuron.getNInputs() - 1]);
                }
            }
        }

        protected override void setWeights() {
            layer layer;
            feedForwardNeuron neuron;
            int l, i, n;
            double newWeightUpdate;
            // With the default growFactor 1.75 this is 1.75/2.75, about 0.636; a gradient above
            // that fraction of the previous one means the parabola jump would exceed growFactor
            // times the last step, so the capped step is taken instead.
            double shrinkFactor = growFactor / (1 + growFactor);

            for (l = 1; l <= outputN; l++) { // Prejdeme vsetky vrstvy okrem vstupnej
                layer = network.getLayer(l);
                for (n = 0; n < layer.getSize(); n++) {
                    neuron = (feedForwardNeuron)layer.getNeuron(n);
                    // Runs to getNInputs, so the threshold weight goes through the same rule as
                    // the others.
                    for (i = 0; i < neuron.getNInputs(); i++) {
                        newWeightUpdate = 0.0;
                        // When the previous step is above 0.001, the rule adds learningRate times
                        // the gradient only while the gradient stays positive, then either grows
                        // the step or jumps to old*g/(gOld-g). For old step 0.1, gOld 0.5, g 0.2
                        // and learningRate 0.2, g is under 0.318, so the step is 0.04 +
                        // 0.1*0.2/0.3, about 0.107.
                        if (oldWeightUpdates[l - 1][n][i] > 0.001) {
                            if (weightUpdates[l - 1][n][i] > 0)
                                newWeightUpdate += learningRate * weightUpdates[l - 1][n][i];
                            if (weightUpdates[l - 1][n][i] > shrinkFactor * oldDerivations[l - 1][n][i])
                                newWeightUpdate += growFactor * oldWeightUpdates[l - 1][n][i];
                            else
                                newWeightUpdate += oldWeightUpdates[l - 1][n][i] * weightUpdates[l - 1][n][i]
                                                 / (oldDerivations[l - 1][n][i] - weightUpdates[l - 1][n][i]);
                        }
                        else if (oldWeightUpdates[l - 1][n][i] < -0.001) {
                            // Mirror case for a negative previous step, with the comparisons
                            // reversed; a previous step within ±0.001 falls to the plain gradient
                            // step below.
                            if (weightUpdates[l - 1][n][i] < 0)
                                newWeightUpdate += learningRate * weightUpdates[l - 1][n][i];
                            if (weightUpdates[l - 1][n][i] < shrinkFactor * oldDerivations[l - 1][n][i])
                                newWeightUpdate += growFactor * oldWeightUpdates[l - 1][n][i];
                            else
                                newWeightUpdate += oldWeightUpdates[l - 1][n][i] * weightUpdates[l - 1][n][i]
                                                 / (oldDerivations[l - 1][n][i] - weightUpdates[l - 1][n][i]);
                        }
                        else
                            newWeightUpdate += learningRate * weightUpdates[l - 1][n][i];
                        // The gradient and step are stored as the previous ones only after the new
                        // step has used the old values.
                        oldDerivations[l - 1][n][i] = weightUpdates[l - 1][n][i];
                        oldWeightUpdates[l - 1][n][i] = newWeightUpdate;
                        neuron.setWeight(i, neuron.getWeight(i) + newWeightUpdate);
                    }
                }
            }
        }

        public double GrowFactor {
            get { return growFactor; }
            // Values of 1 or less are ignored.
            set { if (value > 1) growFactor = value; }
        }
    }
}
