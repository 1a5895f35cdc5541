using System.Collections.Generic;
using System.Linq;
using NeuralNetworks.Networks;
using NeuralNetworks.Layers;
using NeuralNetworks.Functions;
using NeuralNetworks.Neurons;

namespace NeuralNetworks.Learning
{
    public class backPropagationLearning : supervisedLearning
    {
        #region Attributes
        /// <summary>
        /// Error <i>deltas</i> of all layers
        /// </summary>
        protected double[][] deltas;

        /// <summary>
        /// Network outputs of all layers
        /// </summary>
        protected double[][] networkOutputs;
        #endregion
        /// <summary>
        /// Creates backPropagation supervised learning
        /// </summary>
        /// <param name="network"></param>
        public backPropagationLearning(feedForwardNetwork network)
        {
            this.network = network;
            this.learningRate = 0.2;
            // Index of the output layer. Layer 0 is the input layer and has no deltas, so layer i
            // uses deltas[i - 1].
            this.outputN = network.NLayers - 1;
            this.errorList = new List<double>();
        }

        public override double learn(double[][] inputs, double[][] outputs, int cycles, double minError)
        {
            // The delta matrix is rebuilt on every call, so layer sizes are read fresh each time
            // learn runs.
            this.check(inputs, outputs);
            this.initializeDeltaMatrix();

            double err = 0;
            // The iteration count restarts on every call, but errorList is never cleared and keeps
            // growing across calls.
            this.iteration = 0;
            for (int i = 0; i < cycles; i++)
            {
                this.iteration++;
                err = this.learnEpoch(inputs, outputs);
                this.errorList.Add(err);

                // err is the sum of per-sample errors over the epoch, not their mean. With cycles
                // <= 0 the loop never runs and 0 is returned.
                if (err <= minError)
                {
                    break;
                }
                
            }
            return err;
        }

        /// <summary>
        /// Learning algorithm for one epoch
        /// </summary>
        /// <param name="inputs"></param>
        /// <param name="outputs"></param>
        /// <returns></returns>
        protected virtual double learnEpoch(double[][] inputs, double[][] outputs)
        {
            double tmp = 0;
            helper.shuffle(ref inputs, ref outputs);
            for (int i = 0; i < inputs.GetLength(0); i++)
            {
                tmp += this.learnPair(inputs[i], outputs[i]);
            }
            return tmp;
        }

        /// <summary>
        /// Learning agorithm for input vector and desired output vector 
        /// </summary>
        /// <param name="input"></param>
        /// <param name="output"></param>
        /// <returns></returns>
        protected double learnPair(double[] input, double[] output)
        {
            // The forward pass must come first. calculateDelta reads the neurons' last outputs
            // through derivedOutput, and updateWeights reads the previous layer's outputs from
            // networkOutputs.
            this.networkOutputs = this.network.BPOutput(input);
            this.calculateDelta(this.networkOutputs[this.outputN], output);
            this.updateWeights();

            // The error is measured on the outputs from before this sample's weight update.
            return this.squareError(this.networkOutputs[this.outputN], output);
        }

        /// <summary>
        /// Calculates all deltas
        /// </summary>
        /// <param name="output"></param>
        /// <param name="desiredOutput"></param>
        protected virtual void calculateDelta(double[] output, double[] desiredOutput)
        {
            double tmp;
            // Error of last layer == desiredOutput - output
            // deltas [last][i] = error_i = des_i - out_i
            int last = deltas.Length - 1;
            // The raw output error is stored without the activation derivative. The derivative is
            // applied later, when propagating and when updating weights.
            deltas[last] = this.pairError(output, desiredOutput);

            layer l;
            // Go from output layer to first hidden
            layer outl = network.getLayer(outputN);
            // deltas[i] belongs to layer i + 1 and is used to fill deltas[i - 1] for layer i. The
            // loop stops before the input layer.
            for (int i = outputN - 1; i > 0; i--)
            {
                l = network.getLayer(i);
                // Derived outputs of the following layer, once for all neurons in layer l
                double[] derived = new double[outl.getSize()];
                for (int j = 0; j < derived.Length; j++)
                {
                    derived[j] = ((feedForwardNeuron)outl.getNeuron(j)).derivedOutput();
                }
                // First go neuron by neuron in layer l
                for (int n = 0; n < l.getSize(); n++)
                {
                    tmp = 0;
                    // Go neuron by neuron in the following layer
                    for (int j = 0; j < outl.getSize(); j++)
                    {
                        // Calculate sum of weighted deltas, each times derived output of its neuron
                        tmp += this.deltas[i][j] * derived[j] * outl.getNeuron(j).getWeight(n);
                    }
                    this.deltas[i - 1][n] = tmp;
                }
                outl = l;
            }
        }

        /// <summary>
        /// Initializes delta matrix base on network layer sizes
        /// </summary>
        protected virtual void initializeDeltaMatrix()
        {
            // NWLayers counts only layers with weights, so there is one entry per non-input layer.
            this.deltas = new double[this.network.NWLayers][];

            // Goint layer by layer
            for (int j = network.NLayers - 1; j > 0; j--)
            {
                this.deltas[j - 1] = new double[network.getLayer(j).getSize()];
                for (int i = 0; i < this.deltas[j - 1].Length; i++)
                {
                    this.deltas[j - 1][i] = 0.0;
                }
            }

        }

        /// <summary>
        /// Updates network weights using deltas and networkOutputs
        /// </summary>
        protected virtual void updateWeights()
        {
            layer l;
            feedForwardNeuron n;
            double newWeight;
            double learningValue;
            // Start at first hidden
            for (int i = 1; i <= outputN; i++)
            {
                l = this.network.getLayer(i);
                for (int j = 0; j < l.getSize(); j++)
                {
                    n = (feedForwardNeuron)l.getNeuron(j);
                    // Example: rate 0.2, delta 0.5 and derivative 0.25 give 0.2 * 0.5 * 0.25 =
                    // 0.025.
                    learningValue = this.LearningRate * this.deltas[i - 1][j] * n.derivedOutput();

                    // Go neuron by neuron and weight by weight
                    for (int k = 0; k < n.getNInputs() - 1; k++)
                    {
                        newWeight = n.getWeight(k) + learningValue * this.networkOutputs[i - 1][k];
                        n.setWeight(k, newWeight);
                    }

                    newWeight = n.getWeight(n.getNInputs() - 1) + learningValue;
                    n.setWeight(n.getNInputs() - 1, newWeight);
                }
            }
        }
    }
}
