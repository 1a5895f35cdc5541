using System;
using System.Collections.Generic;
using NeuralNetworks.Functions;
using NeuralNetworks.Networks;
using NeuralNetworks.Layers;
using NeuralNetworks.Neurons;

namespace NeuralNetworks.Learning
{
    /// <summary>
    /// Delta rule for a single weight layer, trained pattern by pattern. Weights change right after
    /// each pair, so later pairs in the same epoch see the updated network.
    /// </summary>
    public class deltaRuleLearning : supervisedLearning
    {
        public deltaRuleLearning(feedForwardNetwork network) {
            this.network = network;
            // Only networks with exactly one weight layer are accepted, which makes outputN equal
            // to 1.
            if (network.NWLayers != 1)
                throw new Exception("Chybny pocet vrstiev v sieti.\nUcenie perceptron vyzaduje len 1 skrytu vrstvu v sieti.");
            learningRate = 0.2;
            outputN = network.NLayers - 1;
        }

        /// <summary>
        /// Metoda zabezpecuje ucenie Perceptronu
        /// </summary>
        /// <param name="inputs">Vstupne data</param>
        /// <param name="outputs">Vystupne data</param>
        /// <param name="cycles">Maximalny pocet cyklov</param>
        public override double learn(double[][] inputs, double[][] outputs, int cycles, double minError) {
            // Kontrola
            check(inputs, outputs);

            // Only the row counts are compared. Each input and target vector must still match the
            // layer sizes.
            if (inputs.GetLength(0) != outputs.GetLength(0))
                throw new Exception("Pocet prvkov vo vstupnych a vystupnych vektoroch nie je rovnaky.");

            double error = 0;
            for (int i = 0; i < cycles; i++) {
                error = learnEpoch(inputs, outputs);
                // Stops early once an epoch's summed error reaches minError. With cycles of 0 or
                // less, it returns 0 without training.
                if (error <= minError) {
                    break;
                }
            }
            return error;
        }

        /// <summary>
        /// Metoda zabezpecuje uceni Perceptronu v 1-nej epoche
        /// </summary>
        protected double learnEpoch(double[][] inputs, double[][] outputs) {
            double error = 0;
            for (int i = 0; i < inputs.GetLength(0); i++) {
                error += learnPair(inputs[i], outputs[i]);
            }
            return error;
        }

        /// <summary>
        /// Metoda zabezpecuje uceni Perceptronu pre jednu dvojicu
        /// vstupneho a vystupneho vektoru
        /// </summary>
        /// <param name="input">Vstupny vektor</param>
        /// <param name="output">Vypocitany vystupny vektor</param>
        protected double learnPair(double[] input, double[] output) {
            // Premenne
            layer layer = network.getLayer(network.NLayers - 1);
            feedForwardNeuron neuron;
            double[] weights;
            double delta;

            // FeedForward input
            double[] newInput = new double[input.Length + 1];
            input.CopyTo(newInput, 0);
            // The constant 1 in the last slot drives the bias, which is the neuron's last weight.
            newInput[newInput.Length - 1] = 1;  // Prah

            // Backpropagation & feedback
            // Prejdem vsetky neurony v dalsej vrstve
            for (int n = 0; n < layer.getSize(); n++) {
                neuron = (feedForwardNeuron)layer.getNeuron(n);
                weights = neuron.getWeights();
                // derivedOutput below is read right after this call for the same input.
                delta = output[n] - neuron.output(newInput);

                for (int f = 0; f < weights.Length - 1; f++) {
                    weights[f] += learningRate * delta * neuron.derivedOutput() * input[f];
                }
                // Uprava nastaveni prahu
                weights[weights.Length - 1] += learningRate * delta * neuron.derivedOutput();

                // Nastavenie hodnot neuronu
                neuron.setWeights(weights);
            }

            // Measured after every neuron of the layer has been updated. The plain input is used
            // here, not newInput.
            return squareError(network.output(input), output);
        }
    }
}
