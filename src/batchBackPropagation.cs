/*
 * Batch backpropagation: unlike the base class, weights are not changed after each training pair.
 * Each pair's weight changes are added into weightUpdates, and setWeights applies the sums once at
 * the end of the epoch. Because the weights stay fixed during an epoch, every pair's deltas are
 * computed against the same weights. The base learn method calls initializeDeltaMatrix before the
 * first epoch, which allocates the arrays that updateWeights and setWeights index into.
 */
using NeuralNetworks.Networks;
using NeuralNetworks.Layers;
using NeuralNetworks.Neurons;

namespace NeuralNetworks.Learning
{
    public class batchBackPropagation : backPropagationLearning
    {
        /// <summary>
        /// Stores weight updates for each weight in network
        /// </summary>
        protected double[][][] weightUpdates;

        /// <summary>
        /// Creates batchBackPropagation learning algorithm
        /// </summary>
        /// <param name="network"></param>
        public batchBackPropagation(feedForwardNetwork network)
            : base(network)
        {
        }

        /// <summary>
        /// Pairs are used in the order given, with no shuffling as in the base class, since summed
        /// updates do not depend on order. It returns the epoch's total square error, which the
        /// base learn compares with minError.
        /// </summary>
        protected override double learnEpoch(double[][] inputs, double[][] outputs)
        {
            double tmp = 0;

            for (int i = 0; i < inputs.GetLength(0); i++)
            {
                this.networkOutputs = this.network.BPOutput(inputs[i]);
                this.calculateDelta(this.networkOutputs[this.outputN], outputs[i]);
                this.updateWeights();

                tmp += this.squareError(this.networkOutputs[outputN], outputs[i]);
            }
            // This applies the accumulated sums once, after all pairs have been seen.
            this.setWeights();
            return tmp;
        }

        /// <summary>
        /// This adds to the running sums instead of writing weights. For example, with learningRate
        /// 0.2, delta 0.5 and derived output 0.25, lValue is 0.025, so an input of 2 adds 0.05 to
        /// its sum.
        /// </summary>
        protected override void updateWeights()
        {
            layer l;
            feedForwardNeuron n;
            double lValue;
            double newW;

            for (int i = 1; i <= this.outputN; i++)
            {
                l = this.network.getLayer(i);
                for (int j = 0; j < l.getSize(); j++)
                {
                    n = (feedForwardNeuron)l.getNeuron(j);
                    lValue = this.learningRate * this.deltas[i - 1][j] * n.derivedOutput();

                    for (int k = 0; k < n.getNInputs() - 1; k++)
                    {
                        newW = lValue * this.networkOutputs[i - 1][k];
                        this.weightUpdates[i - 1][j][k] += newW;
                    }
                    // The last weight is given lValue alone, as if its input were always 1.
                    this.weightUpdates[i - 1][j][n.getNInputs() - 1] += lValue;
                }
            }
        }

        /// <summary>
        /// Each slot is reset to zero right after it is applied, so the next epoch starts from
        /// empty sums.
        /// </summary>
        protected virtual void setWeights()
        {
            layer l;
            feedForwardNeuron n;

            for (int i = 1; i <= this.outputN; i++)
            {
                l = this.network.getLayer(i);
                for (int j = 0; j < l.getSize(); j++)
                {
                    n = (feedForwardNeuron)l.getNeuron(j);

                    for (int k = 0; k < n.getNInputs() -1; k++)
                    {
                        n.setWeight(k, n.getWeight(k) + this.weightUpdates[i - 1][j][k]);
                        this.weightUpdates[i - 1][j][k] = 0;
                    }
                    n.setWeight(
                        n.getNInputs() - 1, 
                        n.getWeight(n.getNInputs() - 1) + this.weightUpdates[i - 1][j][n.getNInputs() - 1]);
                    this.weightUpdates[i - 1][j][n.getNInputs() - 1] = 0;
                }
            }
        }

        /// <summary>
        /// Layer i maps to index i - 1 because the input layer has no weights. Each neuron's sum
        /// array has getNInputs slots, so the last weight's slot is included.
        /// </summary>
        protected override void initializeDeltaMatrix()
        {
            this.deltas = new double[this.network.NWLayers][];
            this.weightUpdates = new double[this.network.NWLayers][][];

            for (int i = network.NLayers - 1; i > 0; i--)
            {
                this.weightUpdates[i - 1] = new double[network.getLayer(i).getSize()][];
                this.deltas[i - 1] = new double[network.getLayer(i).getSize()];

                for (int j = 0; j < network.getLayer(i).getSize(); j++)
                {
                    this.weightUpdates[i - 1][j] = new double[network.getLayer(i).getNeuron(j).getNInputs()];
                }


                for (int j = 0; j < this.deltas[i - 1].Length; j++)
                {
                    this.deltas[i - 1][j] = 0.0;
                }
            }
        }

        protected virtual void initializeWeightUpdates()
        {
            for (int i = 0; i < this.weightUpdates.Length; i++)
            {
                for (int j = 0; j < this.weightUpdates[i].Length; j++)
                {
                    for (int k = 0; k < this.weightUpdates[i][j].Length; k++)
                    {
                        this.weightUpdates[i][j][k] = 0;
                    }
                }
            }
        }
    }
}
