/*
 * Runs a Hopfield-style recall: starting from an input pattern, it recomputes one randomly chosen
 * neuron at a time from the weighted sum of the current state and that neuron's threshold, until a
 * run of unchanged picks ends it. Weights and thresholds start at zero, and only weights change,
 * through setWeight; saveNetwork writes each weight row with its threshold.
 */
using System;
using System.Xml;
using NeuralNetworks.Functions;

namespace NeuralNetworks.Networks
{
    public class hopfieldNetwork
    {
        private int nInputs;
        private double[][] weights;
        private double[] thresholds;
        private Random rander;
        private int outputThreshold;
        private double[] lastOutput;
        private iActivationFunction activationFunction;
        
        #region Zostavenie siete
        public hopfieldNetwork(int nInputs)
        {
            this.nInputs = nInputs;
            weights = new double[nInputs][];
            for (int i = 0; i < nInputs; i++)
            {
                weights[i] = new double[nInputs];
            }
            for (int i = 0; i < nInputs; i++)
                for (int j = 0; j < nInputs; j++)
                    weights[i][j] = 0;
            
            thresholds = new double[nInputs];
            for (int i = 0; i < thresholds.Length; i++)
                thresholds[i] = 0;
            // Seeded from the clock ticks cast to int, so the picking order differs between runs.
            rander = new Random((int)DateTime.Now.Ticks);
            // Number of consecutive picks that must leave the state unchanged before output stops.
            outputThreshold = 10;
            activationFunction = new bipolarPerceptronActivationFunction();
        }
        #endregion
        
        public double[] output(double[] input)
        {
            // lastOutput refers to the caller's array, not a copy, so the input array is updated
            // in place and returned.
            lastOutput = input;
            int q = 0;
            // Neurons are picked at random with repeats, so ten quiet picks do not guarantee that
            // every neuron was checked; any change resets the count.
            while (q < outputThreshold)
            {
                int i = rander.Next(nInputs);
                if (!outputNeuron(i))
                    q++;
                else
                    q = 0;
            }
            return lastOutput;
        }

        private bool outputNeuron(int index)
        {
            bool hasChanged = false;
            double p = 0;
            double newO;
            for (int j = 0; j < nInputs; j++)
            {
                // The sum includes weights[index][index], and setWeight enforces neither symmetry
                // nor a zero diagonal.
                p += weights[index][j] * lastOutput[j];
            }
            newO = activationFunction.output(p, thresholds[index]);
            if (lastOutput[index] != newO)
            {
                hasChanged = true;
                lastOutput[index] = newO;
            }
            return hasChanged;
        }

        public void setWeight(int index1, int index2, double newWeight)
        {
            weights[index1][index2] = newWeight;
        }

        public double getWeight(int index1, int index2)
        {
            return weights[index1][index2];
        }

        #region Vlastnosti
        public int NInputs
        {
            get
            {
                return nInputs;
            }
        }
        public int OutputThreshold
        {
            get
            {
                return outputThreshold;
            }
            set
            {
                if (value < 1)
                    throw new Exception("Prah vystupu musi byt vecsi ako 0.");
                outputThreshold = value;
            }
        }
        #endregion
        #region Ostatne
        public void saveNetwork()
        {
            using (XmlWriter writer = network.createXml("hopfieldNetwork"))
            {
                for (int i = 0; i < nInputs; i++)
                    network.writeNeuron(writer, weights[i], thresholds[i]);
            }
        }
        #endregion
    }
}
