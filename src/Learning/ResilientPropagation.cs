/*
 * Trains a feed-forward network in batch mode with a separate adaptive step size for each weight.
 * Each epoch runs every pattern forward with BPOutput, lets calculateDelta fill the deltas, and
 * has updateWeights add that pattern's gradient terms into weightUpdates. After all patterns,
 * setWeights calls adaptValues for each weight, which turns the summed gradient into a signed step
 * from updateFactor and records it in oldWeightUpdates for the next epoch. The three jagged arrays
 * share the shape weight layer, neuron, input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NeuralNetworks.Learning;
using NeuralNetworks.Networks;
using NeuralNetworks.Layers;
using NeuralNetworks.Neurons;

namespace NeuralNetworks.Learning
{
    public class resilientPropagation : batchBackPropagation
    {
        /// <summary>
        /// Change applied to each weight in the previous epoch; its sign against the new sum
        /// decides whether the step grows or shrinks.
        /// </summary>
        protected double[][][] oldWeightUpdates;
        /// <summary>
        /// Current step size per weight, kept between updateMin and updateMax once adapted.
        /// </summary>
        protected double[][][] updateFactor;
        protected double positiveChange;
        protected double negativeChange;
        protected double updateMin;
        protected double updateMax;


        #region Costruktory
        /// <summary>
        /// outputN indexes the output layer, and the arrays are built last so they match the
        /// network's present layer sizes.
        /// </summary>
        public resilientPropagation(feedForwardNetwork network) : base(network)
        {
            outputN = network.NLayers - 1;
            errorList = new List<double>();
            positiveChange = 1.2;
            negativeChange = 0.5;
            updateMax = 50;
            updateMin = 0.000001;
            this.network = network;
            this.initializeDeltaMatrix();
        }
        #endregion        

        /// <summary>
        /// Weights change once per epoch, after all patterns, and the returned error sums each
        /// pattern's squareError measured before that change.
        /// </summary>
        protected override double learnEpoch(double[][] inputs, double[][] outputs)
        {
            double error = 0;
            for (int p = 0; p < inputs.GetLength(0); p++)
            {
                networkOutputs = network.BPOutput(inputs[p]);

                calculateDelta(networkOutputs[outputN], outputs[p]);

                updateWeights();
                error += squareError(networkOutputs[outputN], outputs[p]);
            }
            
            setWeights();
            return error;
        }

        /// <summary>
        /// Arrays use index L - 1 for network layer L because layer 0 has no incoming weights; each
        /// row has one entry per neuron input, bias included. Every step size starts at
        /// learningRate as it stands when this runs.
        /// </summary>
        protected override void initializeDeltaMatrix()
        {
            deltas = new double[network.NWLayers][];
            updateFactor = new double[network.NWLayers][][];
            weightUpdates = new double[network.NWLayers][][];
            oldWeightUpdates = new double[network.NWLayers][][];
            for (int L = network.NLayers - 1; L > 0; L--)
            {
                updateFactor[L - 1] = new double[network.getLayer(L).getSize()][];
                weightUpdates[L - 1] = new double[network.getLayer(L).getSize()][];
                oldWeightUpdates[L - 1] = new double[network.getLayer(L).getSize()][];
                deltas[L - 1] = new double[network.getLayer(L).getSize()];                
                for (int n = 0; n < network.getLayer(L).getSize(); n++)
                {
                    weightUpdates[L-1][n] = new double[network.getLayer(L).getNeuron(n).getNInputs()];
                    updateFactor[L - 1][n] = new double[network.getLayer(L).getNeuron(n).getNInputs()];
                    oldWeightUpdates[L-1][n] = new double[network.getLayer(L).getNeuron(n).getNInputs()];
                }
                for (int i = 0; i < deltas[L - 1].Length; i++) 
                { 
                    deltas[L-1][i] = 0; 
                }
            }
            for (int L = 0; L < updateFactor.Length; L++)
            {
                for (int N = 0; N < updateFactor[L].Length; N++)
                {
                    for (int w = 0; w < updateFactor[L][N].Length; w++)
                    {
                        updateFactor[L][N][w] = learningRate;
                        oldWeightUpdates[L][N][w] = 0;
                    }
                }
            }
        }

        protected override void updateWeights()
        {
            layer L;
            feedForwardNeuron neuron;
            double derOutput;
            double update;
            for (int l = 1; l <= outputN; l++)
            {
                L = network.getLayer(l);                
                for (int i = 0; i < L.getSize(); i++)
                {
                    neuron = (feedForwardNeuron) L.getNeuron(i);
                    // The delta times the neuron's derivative gives the error term that scales
                    // every incoming input.
                    derOutput = this.deltas[l-1][i] * neuron.derivedOutput();
                    // The loop stops before the last input, the bias, whose term uses the implicit
                    // input 1 below; the other inputs take the previous layer's outputs.
                    for (int j = 0; j < neuron.getNInputs() - 1; j++)
                    {
                        update = derOutput * networkOutputs[l-1][j];
                        weightUpdates[l-1][i][j] += update;
                    }
                    weightUpdates[l-1][i][neuron.getNInputs() - 1] += derOutput;
                }
            }
        }
        protected override void setWeights()
        {
            layer L;
            feedForwardNeuron neuron;
            for (int l = 1; l <= outputN; l++)
            {
                L = network.getLayer(l);
                int WCount;
                for (int n = 0; n < L.getSize(); n++)
                {
                    neuron = (feedForwardNeuron)L.getNeuron(n);
                    WCount = neuron.getNInputs();
                    for (int w = 0; w < WCount; w++)
                    {
                        // adaptValues has to run before the addition because it replaces the
                        // summed gradient with the actual step; clearing afterwards starts the
                        // next epoch's sum at zero.
                        adaptValues(l - 1, n, w);

                        neuron.setWeight(w, neuron.getWeight(w) + weightUpdates[l - 1][n][w]);
                        weightUpdates[l - 1][n][w] = 0;
                    }
                }
            }
        }        

        /// <summary>
        /// Example with step 0.1: the same sign as the last change gives step 0.12 and a change of
        /// ±0.12; an opposite sign halves the step to 0.05, applies the negative of the last change
        /// and zeroes the memory, so the next epoch takes the zero branch; a zero product applies
        /// sign times the current step, or nothing for a zero gradient.
        /// </summary>
        protected virtual void adaptValues(int L, int N, int W)
        {
            if (oldWeightUpdates[L][N][W] * weightUpdates[L][N][W] > 0)
            {
                updateFactor[L][N][W] = Math.Min(updateFactor[L][N][W] * positiveChange, updateMax);
                weightUpdates[L][N][W] = Math.Sign(weightUpdates[L][N][W]) * updateFactor[L][N][W];

                oldWeightUpdates[L][N][W] = weightUpdates[L][N][W];
            }
            else if (oldWeightUpdates[L][N][W] * weightUpdates[L][N][W] < 0)
            {
                updateFactor[L][N][W] = Math.Max(updateFactor[L][N][W] * negativeChange, updateMin);
                weightUpdates[L][N][W] = -1.0 * oldWeightUpdates[L][N][W];

                oldWeightUpdates[L][N][W] = 0;
            }
            else if (oldWeightUpdates[L][N][W] * weightUpdates[L][N][W] == 0)
            {
                if (weightUpdates[L][N][W] != 0)
                    weightUpdates[L][N][W] = Math.Sign(weightUpdates[L][N][W]) * updateFactor[L][N][W];
                oldWeightUpdates[L][N][W] = weightUpdates[L][N][W];
            }
        }

        #region Vlastnosti
        /// <summary>
        /// These setters ignore values outside their ranges instead of throwing.
        /// </summary>
        public double PositiveChange
        {
            get
            {
                return positiveChange;
            }

            set
            {
                if (value > 1)
                    positiveChange = value;
            }
        }
        public double NegativeChange
        {
            get
            {
                return negativeChange;
            }
            set
            {
                if (value > 0 && value < 1)
                    negativeChange = value;
            }
        }
        public double UpdateMin
        {
            get
            {
                return updateMin;
            }
            set
            {
                if (value > 0)
                    updateMin = value;
            }
        }
        public double UpdateMax
        {
            get
            {
                return updateMax;
            }
            set
            {
                if (value > 1 && value > updateMin)
                    updateMax = value;
            }
        }
        #endregion
    }
}
