/*
 * Builds a feed-forward network from a list of layer sizes, in which hidden layers use one
 * activation function and the last layer another, by default linear. Each layer's input count is
 * the previous entry in the pattern, and the size checks run before any layer is added.
 */
using System;
using NeuralNetworks.Layers;
using NeuralNetworks.Functions;
using NeuralNetworks.Neurons;

namespace NeuralNetworks.Networks
{
    public class linearOutputBackPropagationNetwork : feedForwardNetwork
    {
        public linearOutputBackPropagationNetwork(int[] pattern)
        {
            // The default hidden sigmoid uses parameter 0.1, unlike the 1 used by
            // backPropagationNetwork.
            feedForwardNeuron neuron = new feedForwardNeuron(1, 0.0, new sigmoidActivationFunction(0.1));
            feedForwardNeuron linNeuron = new feedForwardNeuron(1, 0.0, new linearActivationFunction());

            this.createLinearOutputBackPropagationNetwork(pattern, neuron, linNeuron);
        }
        public linearOutputBackPropagationNetwork(int[] pattern, iActivationFunction actFunction)
        {
            feedForwardNeuron neuron = new feedForwardNeuron(1, 0.0, actFunction);
            feedForwardNeuron linNeuron = new feedForwardNeuron(1, 0, new linearActivationFunction());

            this.createLinearOutputBackPropagationNetwork(pattern,neuron, linNeuron);
        }
        /// <summary>
        /// Despite the class name, linActFunction may be any function; it is applied only to the
        /// final layer.
        /// </summary>
        public linearOutputBackPropagationNetwork(int[] pattern, iActivationFunction actFunction, iActivationFunction linActFunction)
        {
            feedForwardNeuron neuron = new feedForwardNeuron(1, 0.0, actFunction);
            feedForwardNeuron linNeuron = new feedForwardNeuron(1, 0, linActFunction);

            this.createLinearOutputBackPropagationNetwork(pattern, neuron, linNeuron);
        }

        private void createLinearOutputBackPropagationNetwork(int[] pattern, feedForwardNeuron neuron, feedForwardNeuron linNeuron)
        {
            if (pattern.Length < 2)
                throw new Exception("Siet musi mat aspon 2 vrstvy (Vstupna a skryta)");

            foreach (int i in pattern)
                if (i < 1)
                    throw new Exception("Vrstva musi mat aspon 1 neuron");

            this.addLayer(new inputLayer(pattern[0]));

            // Stops one short of the end, so a two-entry pattern makes no hidden layer and the
            // input layer feeds the output layer directly.
            for (int i = 1; i < pattern.Length - 1; i++)
            {
                this.addLayer(new feedForwardLayer(pattern[i], pattern[i - 1], neuron));
            }
            // For pattern {4,5,2}: a hidden layer of 5 neurons with 4 inputs each, then 2 output
            // neurons with 5 inputs each.
            this.addLayer(new feedForwardLayer(pattern[pattern.Length -1], pattern[pattern.Length - 2], linNeuron));

        }
       
    }

    
}
