/*
 * Measures how far a neuron's weight vector lies from an input sample, with interchangeable
 * metrics behind one abstract method; both loops run over weights.Length, so sample must be at
 * least that long.
 */
using System;

namespace NeuralNetworks.Functions
{
    public abstract class distanceFunction
    {
        protected distanceFunction() {
        }

        /// <summary>
        /// Vypocet vzdialenosti vector a weights
        /// </summary>
        /// <param name="weights">Vektor vah neuronu</param>
        /// <param name="sample">Vstupny vektor vzorky</param>
        public abstract double distance(double[] weights, double[] sample);
    }

    class euclideanDistance : distanceFunction
    {
        /// <summary>
        /// Square root of the summed squared differences; weights {0,0} and sample {3,4} give 25,
        /// then 5.
        /// </summary>
        public override double distance(double[] weights, double[] sample) {
            double sum = 0;

            for (int i = 0; i < weights.Length; i++) {
                sum += Math.Pow(sample[i] - weights[i], 2);
            }

            return Math.Sqrt(sum);
        }
    }

    class manhattanDistance : distanceFunction
    {
        /// <summary>
        /// Sum of absolute differences; the same {0,0} and {3,4} give 7.
        /// </summary>
        public override double distance(double[] weights, double[] sample) {
            double sum = 0;

            for (int i = 0; i < weights.Length; i++) {
                sum += Math.Abs(sample[i] - weights[i]);
            }

            return sum;
        }
    }
}
