/*
 * Resilient propagation variant that undoes a weight's last change after a gradient sign flip only
 * when the epoch's total error has risen. learnEpoch stores this epoch's error before setWeights
 * runs adaptValues and records it as oldError afterwards, so each comparison is against the
 * previous epoch.
 */
using System;
using System.Linq;
using NeuralNetworks.Networks;

namespace NeuralNetworks.Learning
{
    public class improvedResilientPropagation : resilientPropagation
    {
        protected double oldError;
        protected double error;

        public improvedResilientPropagation(feedForwardNetwork network) : base(network)
        {
            // Starting at MaxValue means the first epoch never counts as an error increase.
            oldError = double.MaxValue;
        }

        protected override double learnEpoch(double[][] inputs, double[][] outputs)
        {
            initializeWeightUpdates();
            error = 0;
            for (int n = 0; n < inputs.GetLength(0); n++)
            {
                networkOutputs = network.BPOutput(inputs[n]);
                calculateDelta(networkOutputs[outputN], outputs[n]);
                updateWeights();
                error += squareError(networkOutputs[outputN], outputs[n]);
            }
            setWeights();
            oldError = error;
            return error;
        }

        protected override void adaptValues(int L, int N, int W)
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
                // Example: error 3.2 after 3.0 undoes the previous change, while 2.8 after 3.0
                // does not; in both cases the step shrinks and the memory is cleared.
                if (error > oldError)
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
    }
}
