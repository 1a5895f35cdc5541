/*
 * Holds copies of one position neuron template and reports each neuron's output for an input, with
 * no bias slot appended. BMU scans those outputs and returns the index of the smallest one.
 */
using NeuralNetworks.Neurons;
using NeuralNetworks.Networks;

namespace NeuralNetworks.Layers
{
    class positionLayer : layer
    {
        public positionLayer(int nNeurons, int nInputs, positionNeuron neuronTemplate)
        {
            this.nNeurons = nNeurons;
            this.nInputs = nInputs;
            this.neurons = new positionNeuron[nNeurons];
            for (int i = 0; i < nNeurons; i++)
            {
                neurons[i] = neuronTemplate.Copy(nInputs);
            }
        }
        public override double[] output(double[] inputs)
        {
            double[] outputs = new double[nNeurons];
            for (int i = 0; i < nNeurons; i++)
            {
                outputs[i] = neurons[i].output(inputs);
            }
            return outputs;
        }

        /// <summary>
        /// Ties keep the earlier index because only a strictly smaller output replaces the minimum,
        /// e.g. outputs 0.4, 0.2, 0.2 give index 1. At least one neuron is required, since
        /// neurons[0] is read first.
        /// </summary>
        public int BMU(double[] inputs)
        {
            double tmpOutput;
            double minOutput = neurons[0].output(inputs);
            int minIndex = 0;
            for (int i = 1; i < nNeurons; i++)
            {
                tmpOutput = neurons[i].output(inputs);
                if (tmpOutput < minOutput)
                {
                    minOutput = tmpOutput;
                    minIndex = i;
                }
            }
            return minIndex;
        }
    }
}
