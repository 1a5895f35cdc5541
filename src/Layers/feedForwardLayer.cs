/*
 * Builds a layer from copies of feed-forward neurons and computes its outputs by giving every
 * neuron the same input vector, extended with a trailing 1 for the bias weight. The first
 * constructor sizes each copy for nInputs plus that bias input, while the second copies the given
 * neurons as they are.
 */
using System;
using System.Collections.Generic;
using NeuralNetworks.Neurons;
using NeuralNetworks.Networks;

namespace NeuralNetworks.Layers
{
    public class feedForwardLayer : layer
    {
        public feedForwardLayer(int nNeurons, int nInputs, feedForwardNeuron neuronTemplate)
        {
            this.nNeurons = nNeurons;
            this.nInputs = nInputs;
            this.neurons = new feedForwardNeuron[nNeurons];
            for (int i = 0; i < nNeurons; i++)
            {
                // The extra input slot holds the bias weight that output pairs with the appended
                // 1.
                neurons[i] = neuronTemplate.Copy(nInputs + 1);
            }
        }
        public feedForwardLayer(feedForwardNeuron[] neuronList)
        {
            this.nNeurons = neuronList.Length;
            this.neurons = new feedForwardNeuron[nNeurons];
            for (int i = 0; i < nNeurons; i++)
            {
                neurons[i] = neuronList[i].Copy();
            }
        }

        public override double[] output(double[] inputs)
        {
            // Rozsirenie vektoru vstupov o jednotkove hodnotu prahu
            double[] fullInputs = new double[inputs.Length + 1];
            inputs.CopyTo(fullInputs, 0);
            fullInputs[fullInputs.Length - 1] = 1;

            double[] outputs = new double[nNeurons];
            for (int i = 0; i < nNeurons; i++)
                outputs[i] = neurons[i].output(fullInputs);

            return outputs;
        }


    }
}
