using System;
using System.Collections.Generic;
using NeuralNetworks.Networks;
using NeuralNetworks.Layers;
using NeuralNetworks.Neurons;
using NeuralNetworks.Functions;


namespace NeuralNetworks.Learning
{
    /// <summary>
    /// Supervised learning base class containing some of attributes witch could be used in all supervised learning methods
    /// </summary>
    public abstract class supervisedLearning
    {
       #region Attributes
        protected feedForwardNetwork network;

        protected double learningRate;

        protected int outputN;
        
        /// <summary>
        /// List of error of all epoch
        /// </summary>
        protected List<double> errorList;

        protected int iteration;
        #endregion
        /// <summary>
        /// Holds general learning algorithm
        /// </summary>
        /// <param name="inputs"></param>
        /// <param name="outputs"></param>
        /// <param name="cycles"></param>
        /// <param name="minError"></param>
        /// <returns></returns>
        public abstract double learn(double[][] inputs, double[][] outputs, int cycles, double minError);

        /// <summary>
        /// Checks if dimensions of vectors are OK
        /// </summary>
        /// <param name="inputs"></param>
        /// <param name="outputs"></param>
        protected virtual void check(double[][] inputs, double[][] outputs)
        {
            // Only the sample counts are compared here. If both arrays are empty the counts match,
            // and the next check then throws IndexOutOfRangeException on outputs[0].
            if (inputs.GetLength(0) != outputs.GetLength(0))
            {
                throw new Exception("Pocet prvkov vo vstupnych a vystupnych vektoroch nie je rovnaky.");
            }
            // Only the first row of each array is measured, so every later row is assumed to have
            // the same length.
            if (outputs[0].Length != this.network.getLayer(this.outputN).getSize())
            {
                throw new Exception("Velkost pozadovaneho vystupu nezodpoveda poctu vystupnych neuronov.");
            }
            if (inputs[0].Length != this.network.getLayer(0).getSize())
            {
                throw new Exception("Velkost pozadovaneho vstupu nezodpoveda poctu vstupnych neuronov.");
            }
        }

        public double LearningRate
        {
            get{return this.learningRate;}
            set
            {
                // Values outside the open interval (0, 1) are ignored silently and the previous
                // rate stays in effect.
                if (value > 0 && value < 1)
                {
                    this.learningRate = value;
                }
            }
        }

        /// <summary>
        /// Computes square network error for given output vector
        /// </summary>
        /// <param name="output"></param>
        /// <param name="desiredOutput"></param>
        /// <returns></returns>
        protected double squareError(double[] output, double[] desiredOutput)
        {
            // Half the sum of squared differences. For desired {1, 0} and output {0.5, 0.5} this
            // gives 0.5 * (0.25 + 0.25) = 0.25. The 0.5 makes the derivative equal the plain
            // difference that pairError returns.
            double tmp = 0;

            for (int i = 0; i < desiredOutput.Length; i++)
            {
                tmp += (desiredOutput[i] - output[i]) * (desiredOutput[i] - output[i]);
            }
            return 0.5 * tmp;
        }

        /// <summary>
        /// Gives desired minus output, so a value is positive when the output is too low. For this
        /// reason weight updates add rather than subtract. desiredOutput must be at least as long
        /// as output.
        /// </summary>
        protected double[] pairError(double[] output, double[] desiredOutput)
        {
            double[] tmp = new double[output.Length];
            for (int i = 0; i < output.Length; i++)
            {
                tmp[i] = desiredOutput[i] - output[i];
            }
            return tmp;
        }

        public List<double> ErrorList 
        {
            get { return this.errorList; }
        }

        public int Iteration
        {
            get { return this.iteration; }
        }
    }
}
