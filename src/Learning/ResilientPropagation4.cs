/*
 * Variant of resilient propagation that changes only the per-weight adaptation rule and keeps the
 * base training loop.
 */
using System;
using System.Linq;
using NeuralNetworks.Networks;

namespace NeuralNetworks.Learning
{
    public class resilientPropagation4 : resilientPropagation
    {
        public resilientPropagation4(feedForwardNetwork network): base(network)
        { }
        /// <summary>
        /// Unlike the base rule, a sign change does not undo the last change: the step shrinks and
        /// the weight moves by the new gradient's sign times it, e.g. step 0.1 becomes 0.05 and the
        /// change is ±0.05. The last branch also covers a zero gradient, where Math.Sign gives 0.
        /// </summary>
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
                oldWeightUpdates[L][N][W] = 0;

                weightUpdates[L][N][W] = Math.Sign(weightUpdates[L][N][W]) * updateFactor[L][N][W];
            }
            else
            {
                weightUpdates[L][N][W] = Math.Sign(weightUpdates[L][N][W]) * updateFactor[L][N][W];
                oldWeightUpdates[L][N][W] = weightUpdates[L][N][W];
            }
        }
    }
}
