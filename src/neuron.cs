using System;
using System.Linq;
using NeuralNetworks.Functions;

namespace NeuralNetworks.Neurons
{
    public abstract class neuron
    {
        /// <summary>
        /// Shared by all neurons. Every neuron constructor replaces it with a new instance seeded
        /// from the current time.
        /// </summary>
        protected static Random rander;

        protected double lastOutput;

        protected int nInputs;
        /// <summary>
        /// Input weights
        /// </summary>
        protected double[] weights;


        public neuron()
        {
            rander = new Random((int)(DateTime.Now.Ticks >> 4));
        }

        public double LastOutput
        {
            get { return this.lastOutput; }
        }

        /// <summary>
        /// Computes output returns output value of activation function
        /// </summary>
        /// <param name="inputs">Input vector - has to have the same size as number of neuron inputs</param>
        /// <returns></returns>
        public abstract double output(double[] inputs);
        
        public abstract neuron Copy(int inputs);

        /// <summary>
        /// Sets random weights to all inputs
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        public void randomize(double min, double max)
        {
            // Covers all nInputs weights, including the last one.
            for (int i = 0; i < this.nInputs; i++)
            {
                this.weights[i] = this.randomValue(min, max);
            }
        }

        /// <summary>
        /// Generates random double value in interval (min,max) or (max,min)
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        protected double randomValue(double min, double max)
        {
            // The order of the bounds does not matter. Example: min 1 and max -1 give -1 + r * 2,
            // with r in [0, 1), so the upper bound is never reached.
            return (Math.Min(min, max) + (rander.NextDouble() * Math.Abs(max - min)));
        }

        /// <summary>
        /// Sets new weights to all inputs
        /// </summary>
        /// <param name="newWeights"></param>
        public void setWeights(double[] newWeights)
        {
            if (newWeights.Length != this.nInputs)
            {
                throw new Exception("Pocet novych vah nezodpoveda poctu vah neuronu.");
            }
            // The array is stored, not copied, so later changes by the caller show up in this
            // neuron.
            this.weights = newWeights;
        }
        /// <summary>
        /// Sets new weight of input with given index
        /// </summary>
        /// <param name="index"></param>
        /// <param name="newWeight"></param>
        public void setWeight(int index, double newWeight)
        {
            // An index outside the weights array throws IndexOutOfRangeException.
            this.weights[index] = newWeight;
        }
        /// <summary>
        /// Gets all weights of neuron
        /// </summary>
        /// <returns></returns>
        public double[] getWeights()
        {
            // Returns the internal array, so writes to it change the neuron's weights directly.
            return this.weights;
        }
        /// <summary>
        /// Gets weight of input with given index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public double getWeight(int index)
        {
            return this.weights[index];
        }
        /// <summary>
        /// Gets number of neuron input's
        /// </summary>
        /// <returns></returns>
        public int getNInputs()
        {
            return this.nInputs;
        }
    }
}
