/*
 * Online backpropagation with momentum, where after each sample every weight moves by its gradient
 * step plus momentum times its previous move. momentumMatrix holds each weight's last move and
 * carries from sample to sample, so initializeDeltaMatrix must run before updateWeights.
 */
using NeuralNetworks.Networks;
using NeuralNetworks.Layers;
using NeuralNetworks.Neurons;
using NeuralNetworks.Functions;

namespace NeuralNetworks.Learning
{
    public class momentumLearning : backPropagationLearning
    {
        double momentum;

        /// <summary>
        /// Last applied change per weight, shaped layer x neuron x input, with the threshold weight
        /// last.
        /// </summary>
        double[][][] momentumMatrix;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="network">Simulovana sit</param>
        public momentumLearning(feedForwardNetwork network)
            : base(network) {
            momentum = 0.4;
        }

        public double Momentum {
            get { return momentum; }
            // Values outside [0,1] are ignored and the old momentum stays.
            set { if (value >= 0 && value <= 1) momentum = value; }
        }

        /// <summary>
        /// Aktualizacia vah pre jeden vstup
        /// </summary>
        protected override void updateWeights() {
            layer layer;
            feedForwardNeuron neuron;
            double weight, factor, update;
            for (int l = 1; l <= outputN; l++) {   // Prejdeme vsetky vrstvy okrem vstupnej
                layer = network.getLayer(l);
                for (int n = 0; n < layer.getSize(); n++) {
                    neuron = (feedForwardNeuron)layer.getNeuron(n);
                    // Learning rate times error term times derivative, shared by this neuron's
                    // weights.
                    factor = LearningRate * deltas[l - 1][n] * neuron.derivedOutput();
                    for (int i = 0; i < neuron.getNInputs() - 1; i++) {
                        // With factor*input 0.1, a last move of 0.05 and momentum 0.4, the move is
                        // 0.1 + 0.02 = 0.12, which is both applied and stored as the new last
                        // move.
                        update = factor * networkOutputs[l - 1][i] + this.momentum * momentumMatrix[l - 1][n][i];
                        momentumMatrix[l - 1][n][i] = update;
                        weight = neuron.getWeight(i) + update;
                        neuron.setWeight(i, weight);
                    }
                    // Threshold weight, whose input counts as 1, so the gradient part is the
                    // factor alone.
                    update = factor + this.momentum * momentumMatrix[l - 1][n][neuron.getNInputs() - 1];
                    momentumMatrix[l - 1][n][neuron.getNInputs() - 1] = update;
                    weight = neuron.getWeight(neuron.getNInputs() - 1) + update;
                    neuron.setWeight(neuron.getNInputs() - 1, weight);
                }
            }
        }

        /// <summary>
        /// Metoda inicialiuje maticu deltas
        /// </summary>
        protected override void initializeDeltaMatrix() {
            deltas = new double[network.NWLayers][];
            momentumMatrix = new double[network.NWLayers][][];

            // Works from the output layer down, with slot i-1 holding layer i; each neuron's row
            // length is getNInputs, matching its weight count including the threshold.
            for (int i = network.NLayers - 1; i > 0; i--) {
                momentumMatrix[i - 1] = new double[network.getLayer(i).getSize()][];
                deltas[i - 1] = new double[network.getLayer(i).getSize()];
                for (int j = 0; j < network.getLayer(i).getSize(); j++) {
                    momentumMatrix[i - 1][j] = new double[network.getLayer(i).getNeuron(j).getNInputs()];
                }
                for (int j = 0; j < deltas[i - 1].Length; j++) {
                    deltas[i - 1][j] = 0;
                }
            }
            // Nulovanie matice
            for (int i = 0; i < momentumMatrix.Length; i++) {
                for (int j = 0; j < momentumMatrix[i].Length; j++) {
                    for (int l = 0; l < momentumMatrix[i][j].Length; l++) {
                        // A zero history makes the first update a plain gradient step.
                        momentumMatrix[i][j][l] = 0;
                    }
                }
            }
        }
    }
}
