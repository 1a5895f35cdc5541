/*
 * Batch backpropagation with one global learning rate that is tuned after each epoch by comparing
 * that epoch's summed error with the previous epoch's. oldError carries between epochs and starts
 * at Double.MaxValue, so the first epoch never lowers the rate and raises it whenever its error is
 * below that value. Weights are applied before the rate changes, so a new rate affects only the
 * next epoch.
 */
using System;
using NeuralNetworks.Networks;
using NeuralNetworks.Layers;
using NeuralNetworks.Neurons;
using NeuralNetworks.Functions;

namespace NeuralNetworks.Learning
{
    public class variableLearningRate : batchBackPropagation
    {
        double oldError;

        double learningRateDecrease;

        double learningRateIncrease;

        double minLearningRate;

        double maxLearningRate;

        double maxErrorChange;

        public variableLearningRate(feedForwardNetwork network)
            : base(network) {
            oldError = Double.MaxValue;
            learningRateDecrease = 0.7;
            learningRateIncrease = 1.05;
            // The error may grow by up to 4 percent before the rate is cut.
            maxErrorChange = 1.04;
            minLearningRate = 0.000001;
            maxLearningRate = 1.0;
        }

        protected override double learnEpoch(double[][] inputs, double[][] outputs) {
            initializeWeightUpdates();
            double error = 0;
            for (int i = 0; i < inputs.GetLength(0); i++) {
                // Feed forward
                networkOutputs = network.BPOutput(inputs[i]);

                // Calculating deltas
                calculateDelta(networkOutputs[outputN], outputs[i]);

                // Updating weights
                updateWeights();

                error += squareError(networkOutputs[outputN], outputs[i]);
            }

            // Setting weights
            setWeights();

            // Updating learning rate
            if (error / oldError > maxErrorChange) {
                // With oldError 1.0 and error 1.1, the ratio 1.1 exceeds 1.04, so a rate of 0.2
                // drops to 0.14, with a floor at minLearningRate.
                learningRate = Math.Max(minLearningRate, learningRateDecrease * learningRate);
            }
            else if (error < oldError) {
                // Any decrease in error raises the rate 5 percent, capped at maxLearningRate,
                // while equal error or growth of up to 4 percent leaves it unchanged.
                learningRate = Math.Min(maxLearningRate, learningRateIncrease * learningRate);
            }

            // Stored after the rate update so the next epoch compares against this error.
            oldError = error;
            return error;
        }

        public double LearningRateDecrease {
            get { return learningRateDecrease; }
            set { if (value > 0) learningRateDecrease = value; }
        }

        public double LearningRateIncrease {
            get { return learningRateIncrease; }
            // Accepted only when above 1 and above the decrease factor; other values are ignored.
            set { if (value > 1 && value > learningRateDecrease) learningRateIncrease = value; }
        }

        double MinLearningRate {
            get { return minLearningRate; }
            set { minLearningRate = Math.Max(0.000001, value); }
        }

        double MaxLearningRate {
            get { return maxLearningRate; }
            set { maxLearningRate = value; }
        }

        double MaxErrorChange {
            get { return maxErrorChange; }
            set { if (value > 1) maxErrorChange = value; }
        }

    }
}
