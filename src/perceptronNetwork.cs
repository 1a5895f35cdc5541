/*
 * Builds a single-layer perceptron from a pattern of exactly two entries: an input layer plus one
 * weighted layer of neurons using the perceptron activation function.
 */
using System;
using NeuralNetworks.Neurons;
using NeuralNetworks.Functions;
using NeuralNetworks.Layers;

namespace NeuralNetworks.Networks
{
    public class perceptronNetwork : feedForwardNetwork
    {
        public perceptronNetwork(int[] pattern)
        {
            if (pattern.Length != 2)
                throw new Exception("Siet musi mat presne 2 vrstvy (Vstupna a skryta)");

            foreach (int i in pattern)
                if (i < 1)
                    throw new Exception("Vrstva musi mat aspon 1 neuron");

            feedForwardNeuron neuronTemplate = new feedForwardNeuron(1, 0, new perceptronActivationFunction());

            this.addLayer(new inputLayer(pattern[0]));

            for (int i = 1; i < pattern.Length; i++)
            {
                // With exactly two entries the loop runs once; for {3,2} it makes 2 neurons with 3
                // inputs each.
                this.addLayer(new feedForwardLayer(pattern[i], pattern[i - 1], neuronTemplate));
            }
        }
    }
}
