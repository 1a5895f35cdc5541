using System;
using NeuralNetworks.Layers;
using NeuralNetworks.Functions;
using NeuralNetworks.Neurons;

namespace NeuralNetworks.Networks
{
    public class feedForwardNetwork : network
    {

        /// <summary>
        /// Creates empty feedForward network
        /// </summary>
        public feedForwardNetwork()
        {
        }

        /// <summary>
        /// Appends layer to the end of network
        /// </summary>
        /// <param name="layer"></param>
        public override void addLayer(layer layer)
        {
            this.layers.Add(layer);

            // Input layers have no weights, so they are left out of NWLayers, which sizes the
            // learning arrays.
            if (layer.GetType() != typeof(inputLayer))
            {
                this.nWLayers++;
            }
            this.nLayers++;
        }

        /// <summary>
        /// Computes output of all layers for given input
        /// </summary>
        /// <param name="inputs"></param>
        /// <returns></returns>
        public override double[] output(double[] inputs)
        {
            // Only this method checks the input size. BPOutput does not.
            if (inputs.Length != this.layers[0].getSize())
            {
                throw new Exception("Velkost vstupneho vektora nezodpoveda velkosti vstupnej vrstvy siete.");
            }
            double[] tmp = inputs;

            for (int i = 0; i < this.nLayers; i++)
            {
                tmp = this.layers[i].output(tmp);
            }
            return tmp;
        }

        /// <summary>
        /// Computes output of all layers for given input
        /// </summary>
        /// <param name="inputs"></param>
        /// <returns></returns>
        public double[][] BPOutput(double[] inputs)
        {
            // Keeps every layer's output, with tmp[i] holding the output of layer i.
            // Backpropagation needs the previous layer's outputs, whereas output() returns only
            // the last one.
            double[][] tmp = new double[this.nLayers][];
            tmp[0] = this.layers[0].output(inputs);

            for (int i = 1; i < this.nLayers; i++)
            {
                tmp[i] = this.layers[i].output(tmp[i-1]);
            }
            return tmp;
        }

        public override void saveNetwork()
        {
            this.saveLayers();
        }




    }
}
