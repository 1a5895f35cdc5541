using NeuralNetworks.Functions;

namespace NeuralNetworks.Neurons
{
    public class feedForwardNeuron : neuron
    {
        protected double lastDerivedOutput;
        protected double threshold;
        protected double lastInput;

        /// <summary>
        /// Activation function used as output of neuron
        /// </summary>
        protected iActivationFunction activationFunction;

        /// <summary>
        /// Creates feedForwardNeuron with given number of inputs, given <i>threshold</i> and given <i>activationFunction</i>.
        /// </summary>
        /// <param name="inputs"></param>
        /// <param name="treshold"></param>
        /// <param name="activationFunction"></param>
        public feedForwardNeuron(int inputs, double treshold, iActivationFunction activationFunction)
        {
            // Weights start at zero until randomize or setWeights is called.
            this.weights = new double[inputs];
            this.nInputs = inputs;
            this.threshold = treshold;
            this.activationFunction = activationFunction;
        }

        /// <summary>
        /// The copy refers to the same activation function instance and gets a fresh zero-weight
        /// array.
        /// </summary>
        public override neuron Copy(int inputs)
        {
            return new feedForwardNeuron(inputs, this.threshold, this.activationFunction);
        }

        public neuron Copy()
        {
            return new feedForwardNeuron(this.nInputs, this.threshold, this.activationFunction);
        }

        /// <summary>
        /// Computes output of neuron for given input vector
        /// </summary>
        /// <param name="inputs">Input vector - has to have the same size as number of neuron inputs</param>
        /// <returns></returns>
        public override double output(double[] inputs)
        {
            double sum = 0;

            for (int i = 0; i < this.nInputs; i++)
            {
                sum += this.weights[i] * inputs[i];
            }

            // Net input minus threshold, kept for the activation functions whose derivative is
            // taken from the net input.
            this.lastInput = sum - this.threshold;
            // The threshold is passed separately, and the activation function applies it itself.
            this.lastOutput = this.activationFunction.output(sum, this.threshold);

            return this.lastOutput;
        }
        /// <summary>
        /// Gets derived output value
        /// </summary>
        /// <returns></returns>
        public double derivedOutput()
        {
            // The derivative is recalculated on every call from the stored values, so it reflects
            // the most recent output() call on this neuron.
            this.calculateDerivedOutput();
            return this.lastDerivedOutput;
        }
        /// <summary>
        /// Calculates derived output for last output value
        /// </summary>
        public void calculateDerivedOutput()
        {
            // Exact type match, so subclasses of these three functions take the output-based
            // branch. These three are differentiated from the net input; all others are
            // differentiated from the last output value.
            if (this.activationFunction.GetType() == typeof(gaussianActivationFunction) || this.activationFunction.GetType() == typeof(elliotActivationFunction)|| this.activationFunction.GetType() == typeof(bipolarElliotActivationFunction))
            {
                this.lastDerivedOutput = this.activationFunction.derivation(this.lastInput);
            }
            else
                this.lastDerivedOutput = this.activationFunction.derivationFromOutput(this.lastOutput);
        }

        public double Threshold
        {
            get { return this.threshold; }
            set { this.threshold = value; }
        }
    }
}
