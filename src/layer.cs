/*
 * Defines the layers a network stacks: a base holding a neuron array, an input layer that passes
 * or transforms values and owns no neurons, and a cascade layer whose neurons get an extra
 * constant input of 1.0 on each call. Callers that walk neurons, such as saveLayers, recognise the
 * input layer by its null neuron array and write only its size.
 */
using System;
using System.Collections.Generic;
using NeuralNetworks.Neurons;
using NeuralNetworks.Functions;

namespace NeuralNetworks.Layers
{
    public abstract class layer 
    {
        protected neuron[] neurons;
        protected int nNeurons;
        protected int nInputs;

        public abstract double[] output(double[] inputs);
        /// <summary>
        /// Forwards the range to every neuron; with a null neuron array the foreach would throw, so
        /// layers without neurons override this.
        /// </summary>
        public virtual void randomize(double min, double max)
        {
            foreach (neuron neuron in this.neurons)
            {
                neuron.randomize(min, max);
            }
        }

        /// <summary>
        /// Returns neurons in layer
        /// </summary>
        /// <returns></returns>
        public virtual neuron[] getNeurons()
        {
            return this.neurons;
        }
        /// <summary>
        /// Returns neuron at given position
        /// </summary>
        /// <param name="index">int 0..n</param>
        /// <returns></returns>
        public virtual neuron getNeuron(int index)
        {
            // The index is not checked here; an out-of-range value throws from the array access.
            return this.neurons[index];
        }
    
        public int getSize()
        {
            // Reports the declared size, which for an input layer is the number of values it
            // accepts rather than neurons held.
            return this.nNeurons;
        }
    }

    /// <summary>
    /// Input layer, which applies TransformationFunction to its inputs 
    /// </summary>
    public class inputLayer : layer
    {
        private transformationFunction transformation;

        public inputLayer(int nNeurons)
        {
            this.nNeurons = nNeurons;
            this.transformation = null;
        }
        public inputLayer(int nNeurons, transformationFunction transformation)
        {
            this.nNeurons = nNeurons;
            this.transformation = transformation;
        }

        public override double[] output(double[] inputs)
        {
            // Without a transformation the same array instance is returned, so a caller's later
            // changes reach the original input.
            if (this.transformation != null)
                return this.transformation.transform(inputs);
            return inputs;
        }

        /// <summary>
        /// Nothing to randomize, since this layer keeps no neurons.
        /// </summary>
        public override void randomize(double min, double max)
        {
        }

        public override neuron[] getNeurons()
        {
            return null;
        }

        public override neuron getNeuron(int index)
        {
            return null;
        }

        public transformationFunction Transformation 
        {
            set { this.transformation = value; }
        }
    }

    /// <summary>
    /// Cascade layer implementation. With correct usage of cascadeNetwork, has only 1 neuron.
    /// </summary>
    public class cascadeLayer : layer
    {
        public cascadeLayer(int nInputs, cascadeNeuron neuronTemplate)
        {
            this.nNeurons = 1;
            this.nInputs = nInputs;

            // The array is typed cascadeNeuron[], so by array covariance storing any other neuron
            // type throws; cascadeNeuron.Copy returns a cascadeNeuron.
            this.neurons = new cascadeNeuron[nNeurons];

            for (int i = 0; i < nNeurons; i++)
            {
                // Each copy gets nInputs + 1 weights, the extra one for the constant 1.0 that
                // output appends.
                this.neurons[i] = neuronTemplate.Copy(nInputs + 1);
            }
        }
        public cascadeLayer(int nNeurons, int nInputs, cascadeNeuron neuronTemplate)
        {
            this.nNeurons = nNeurons;
            this.nInputs = nInputs;

            this.neurons = new cascadeNeuron[nNeurons];

            for (int i = 0; i < nNeurons; i++)
            {
                this.neurons[i] = neuronTemplate.Copy(nInputs + 1);
            }
        }

        public void addInput()
        {
            // After this call each neuron expects one more input value than before.
            foreach (cascadeNeuron neuron in this.neurons)
                neuron.addInput();
        }


        public override double[] output(double[] inputs)
        {
            double[] pom = new double[inputs.Length + 1];

            inputs.CopyTo(pom, 0);
            // Example: inputs {0.2, 0.5} become {0.2, 0.5, 1.0}.
            pom[pom.Length - 1] = 1.0;

            double[] res = new double[nNeurons];

            for (int i = 0; i < this.nNeurons; i++)
                res[i] = this.neurons[i].output(pom);

            return res;
        }
    }
}
