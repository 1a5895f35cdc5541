/*
 * Builds a fully connected feed-forward network from a list of layer sizes: an input layer of
 * pattern[0] values, then one weighted layer per remaining entry, with every neuron copied from a
 * single template.
 */
using System;
using NeuralNetworks.Neurons;
using NeuralNetworks.Functions;
using NeuralNetworks.Layers;

namespace NeuralNetworks.Networks
{
    public class backPropagationNetwork : feedForwardNetwork
    {
        public backPropagationNetwork(int[] pattern)
        {
            // Default template is a sigmoid with parameter 1 and threshold 0; each layer receives
            // its real input count separately from the template.
            feedForwardNeuron neuronTemplate = new feedForwardNeuron(1, 0, new sigmoidActivationFunction(1));

            this.createBackPropagationNetwork(pattern, neuronTemplate);
        }
        public backPropagationNetwork(int[] pattern, iActivationFunction actFunction)
        {
            feedForwardNeuron neuronTemplate = new feedForwardNeuron(1, 0, actFunction);

            this.createBackPropagationNetwork(pattern, neuronTemplate);
        }

        private void createBackPropagationNetwork(int[] pattern, feedForwardNeuron neuron)
        {
            // Checks run before any layer is added, so a rejected pattern leaves the network with
            // no layers.
            if (pattern.Length < 2)
                throw new Exception("Siet musi mat aspon 2 vrstvy (Vstupna a skryta)");

            foreach (int i in pattern)
                if (i < 1)
                    throw new Exception("Vrstva musi mat aspon 1 neuron");

            this.addLayer(new inputLayer(pattern[0]));

            for (int i = 1; i < pattern.Length; i++)
            {
                // For pattern {2,3,1}: 3 neurons with 2 inputs each, then 1 neuron with 3 inputs.
                this.addLayer(new feedForwardLayer(pattern[i], pattern[i - 1], neuron));
            }
        }
    }
}
