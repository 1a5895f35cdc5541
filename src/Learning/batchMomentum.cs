/*
 * Batch back-propagation with momentum. updateWeights only adds each pattern's step into
 * weightUpdates, and setWeights later turns those sums into a velocity that keeps a fraction of
 * the previous velocity, applies it to the weights and zeroes the sums. initializeDeltaMatrix must
 * run before either method, because it allocates deltas, weightUpdates and momentumMatrix with one
 * row per neuron and one column per input, and the last column is the bias.
 */
using NeuralNetworks.Networks;
using NeuralNetworks.Neurons;
using NeuralNetworks.Layers;

namespace NeuralNetworks.Learning
{
    /// <summary>
    /// Davkove ucenie spatneho sirenia chyby s momentom.
    /// </summary>
    public class batchMomentum : batchBackPropagation
    {
        /// <summary>
        /// Parameter momentu.
        /// </summary>
        private double momentum;

        /// <summary>
        /// Zmeny vah z predchadzajuceho kroku.
        /// </summary>
        private double[][][] momentumMatrix;

        public batchMomentum(feedForwardNetwork network)
            : base(network)
        {
            // Default momentum; the Momentum property changes it later.
            momentum = 0.4;
        }

        /// <summary>
        /// Nascita zmeny vah pre aktualny vzor.
        /// </summary>
        protected override void updateWeights()
        {
            layer L;
            feedForwardNeuron n;
            double delta, update;

            for (int l = 1; l <= outputN; l++)
            {
                L = network.getLayer(l);

                for (int i = 0; i < L.getSize(); i++)
                {
                    n = (feedForwardNeuron)L.getNeuron(i);
                    // One factor per neuron: learning rate × back-propagated error of neuron i ×
                    // activation derivative. Each weight's step is this factor times the input
                    // arriving on that weight.
                    delta = LearningRate * deltas[l - 1][i] * n.derivedOutput();

                    // Stops one short because the last input slot is the bias, whose input counts
                    // as 1 below; networkOutputs[l - 1] holds the outputs of the layer feeding
                    // layer l.
                    for (int j = 0; j < n.getNInputs() - 1; j++)
                    {
                        update = delta * networkOutputs[l - 1][j];
                        weightUpdates[l - 1][i][j] += update;
                    }

                    //bias
                    weightUpdates[l - 1][i][n.getNInputs() - 1] += delta;
                }
            }
        }

        /// <summary>
        /// Inicializuje matice chyb, zmien vah a momentu.
        /// </summary>
        protected override void initializeDeltaMatrix()
        {
            deltas = new double[network.NWLayers][];
            momentumMatrix = new double[network.NWLayers][][];
            weightUpdates = new double[network.NWLayers][][];

            // Fills layers NLayers - 1 down to 1 and stores each at index l - 1, since layer 0 has
            // no weights. The zeroing loop below visits every slot up to NWLayers, so each of
            // those slots must be allocated here.
            for (int l = network.NLayers - 1; l > 0; l--)
            {
                momentumMatrix[l - 1] = new double[network.getLayer(l).getSize()][];
                weightUpdates[l - 1] = new double[network.getLayer(l).getSize()][];
                deltas[l - 1] = new double[network.getLayer(l).getSize()];

                for (int i = 0; i < network.getLayer(l).getSize(); i++)
                {
                    weightUpdates[l - 1][i] = new double[network.getLayer(l).getNeuron(i).getNInputs()];
                    momentumMatrix[l - 1][i] = new double[network.getLayer(l).getNeuron(i).getNInputs()];
                }

                for (int i = 0; i < deltas[l - 1].Length; i++)
                {
                    deltas[l - 1][i] = 0;
                }
            }

            // Zero velocities make the first setWeights apply only the accumulated sums.
            for (int l = 0; l < weightUpdates.Length; l++)
            {
                for (int i = 0; i < weightUpdates[l].Length; i++)
                {
                    for (int j = 0; j < weightUpdates[l][i].Length; j++)
                    {
                        momentumMatrix[l][i][j] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Nastavi nascitane zmeny vah spolu s momentom a vynuluje zmeny.
        /// </summary>
        protected override void setWeights()
        {
            layer L;
            feedForwardNeuron n;

            for (int l = 1; l <= outputN; l++)
            {
                L = network.getLayer(l);

                for (int i = 0; i < L.getSize(); i++)
                {
                    n = (feedForwardNeuron)L.getNeuron(i);

                    for (int j = 0; j < n.getNInputs() - 1; j++)
                    {
                        // Velocity = accumulated sum + momentum × previous velocity; for example,
                        // sum 0.1, previous 0.05 and momentum 0.4 give 0.12, which is added to the
                        // weight and kept for the next call.
                        momentumMatrix[l - 1][i][j] = weightUpdates[l - 1][i][j] + momentum * momentumMatrix[l - 1][i][j];
                        n.setWeight(j, n.getWeight(j) + momentumMatrix[l - 1][i][j]);
                        // Clearing the sum lets the next batch accumulate from zero instead of
                        // re-applying old steps.
                        weightUpdates[l - 1][i][j] = 0;
                    }

                    //bias
                    momentumMatrix[l - 1][i][n.getNInputs() - 1] = weightUpdates[l - 1][i][n.getNInputs() - 1] + momentum * momentumMatrix[l - 1][i][n.getNInputs() - 1];
                    n.setWeight(n.getNInputs() - 1, n.getWeight(n.getNInputs() - 1) + momentumMatrix[l - 1][i][n.getNInputs() - 1]);
                    weightUpdates[l - 1][i][n.getNInputs() - 1] = 0;
                }
            }
        }

        /// <summary>
        /// Parameter momentu v intervale [0, 1].
        /// </summary>
        public double Momentum
        {
            get { return momentum; }
            set
            {
                // Values outside [0, 1], and NaN, are ignored and the old momentum stays.
                if (value >= 0 && value <= 1) momentum = value;
            }
        }
    }
}
