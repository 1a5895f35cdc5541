using System;
using System.Collections.Generic;
using System.Linq;
using NeuralNetworks.Neurons;
using NeuralNetworks.Layers;
using NeuralNetworks.Functions;

namespace NeuralNetworks.Networks
{
    /// <summary>
    /// Each hidden layer receives the network inputs plus the outputs of all earlier hidden layers,
    /// and the output layer receives all of these.
    /// </summary>
    public class cascadeNetwork : network
    {
        /// <summary>
        /// Width of the vector fed to the last layer. Example: 3 inputs and 2 hidden layers give 5.
        /// </summary>
        protected int lastHiddenInputs;

        public cascadeNetwork()
        {
        }
        /// <summary>
        /// Creates cascade network with 1 input and 1 output layer 
        /// </summary>
        /// <param name="inputs">Number of input neurons</param>
        /// <param name="outputs">Number of output neurons</param>
        /// <param name="actFunction">Neuron activation function</param>
        public cascadeNetwork(int inputs, int outputs, iActivationFunction actFunction)
        {
            this.createNetwork(inputs, outputs, actFunction);
        }
        /// <summary>
        /// Creates cascadeNetwork with 1 input and 1 output layer. Each layer consists of cascadeNeuron with sigmoidActivationFunction.
        /// </summary>
        /// <param name="inputs">Number of input neurons</param>
        /// <param name="outputs">Number of output neurons</param>
        public cascadeNetwork(int inputs, int outputs)
        {
            this.createNetwork(inputs, outputs, new sigmoidActivationFunction(0.7));
        }

        protected void createNetwork(int inputs, int outputs, iActivationFunction actFunction)
        {
            if(inputs < 1 || outputs < 1)
                throw new Exception("Vrstva musi mat aspon 1 neuron");

            // Template neuron with threshold 0. The output layer is built from it with one input
            // per network input.
            cascadeNeuron neuronTemplate = new cascadeNeuron(inputs, 0.0, actFunction);

            inputLayer inputL = new inputLayer(inputs);
            cascadeLayer outputL = new cascadeLayer(outputs, inputs, neuronTemplate);

            this.addLayer(inputL);
            this.addLayer(outputL);
        }

        public void addHiddenLayer(cascadeLayer layer)
        {
            // The new layer goes just before the output layer. Because Insert bypasses addLayer,
            // the counters are updated by hand below.
            this.layers.Insert(this.nLayers - 1, layer);
            // Each hidden layer adds one position, matching the single-step advance in
            // lastLayerInput.
            this.lastHiddenInputs++;
            this.nLayers++;
            this.nWLayers++;

            ((cascadeLayer)layers[this.nLayers - 1]).addInput();
        }

        public override void addLayer(layer layer)
        {
            this.layers.Add(layer);

            if (layer.GetType() != typeof(inputLayer))
            {
                this.nWLayers++;
            }

            this.nLayers++;

            // When the first layer is added, the last layer's input width starts at the size of
            // that first layer.
            if (this.layers.Count == 1)
                this.lastHiddenInputs = this.layers[0].getSize();
        }

        public override void saveNetwork()
        {
            this.saveLayers();
        }
        /// <summary>
        /// Computes output value of network for given input
        /// </summary>
        /// <param name="inputs"></param>
        /// <returns></returns>
        public override double[] output(double[] inputs)
        {
            // Only the last layer is evaluated here. The hidden layers are evaluated inside
            // lastLayerInput.
            return this.lastLayer().output(this.lastLayerInput(inputs));
        }
        /// <summary>
        /// Gets the correct <i>lastLayer</i> input (probably not the best solution)
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public double[] lastLayerInput(double[] input)
        {
            double[] pom = new double[this.lastHiddenInputs];
            int pom_incr = 0;

            this.layers[0].output(input).CopyTo(pom, 0);
            // The write position advances by input.Length, so the input layer is expected to
            // return as many values as it receives.
            pom_incr += input.Length;

            for (int i = 1; i < this.nLayers - 1; i++)
            {
                // Each hidden layer sees only the prefix filled so far. With 3 inputs, the first
                // hidden layer reads 3 values and writes at index 3; the second reads 4 and writes
                // at index 4.
                this.layers[i].output(pom.Take(pom_incr).ToArray()).CopyTo(pom, pom_incr);
                pom_incr++;
            }

            return pom;
        }

        public int LastHiddenInputs
        {
            get { return this.lastHiddenInputs; }
        }
        /// <summary>
        /// Returns last layer
        /// </summary>
        /// <returns></returns>
        public cascadeLayer lastLayer()
        {
            return (cascadeLayer)this.layers[this.layers.Count - 1];
        }
    }
}
