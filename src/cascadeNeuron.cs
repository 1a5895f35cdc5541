/*
 * A feed-forward neuron whose input count can grow after creation, one weight at a time, and whose
 * Copy returns another cascadeNeuron so cascade layers keep that type.
 */
using System;
using System.Collections.Generic;
using NeuralNetworks.Functions;

namespace NeuralNetworks.Neurons
{
    public class cascadeNeuron : feedForwardNeuron
    {
        public cascadeNeuron(int inputs, double treshold, iActivationFunction activationFunction) 
            : base(inputs, treshold, activationFunction) { }
        /// <summary>
        /// Adds new input weighted with random value
        /// </summary>
        public void addInput()
        {
            this.nInputs++;
            double[] pom = new double[this.nInputs];
            this.weights.CopyTo(pom, 0);
            pom[this.nInputs - 1] = this.randomValue(0.01, 0.15);
            // The weights array is replaced, not resized: old weights keep their positions and the
            // new random one goes last.
            this.weights = pom;
        }

        public override neuron Copy(int inputs)
        {
            // Weights are not passed along; only the threshold and activation function are reused.
            return new cascadeNeuron(inputs, this.threshold, this.activationFunction);
        }
    }
}
