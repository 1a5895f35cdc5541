/*
 * Grows a cascade network by alternating two training phases that share one iteration budget.
 * Output training adjusts only the weights of the network's last layer with resilient steps, epoch
 * by epoch, until the error stalls or the budget runs out. Input training builds several one-unit
 * candidate layers and trains each to maximize the summed absolute covariance between its output
 * and the network's residual errors, then inserts the chosen one as a new hidden layer. The helper
 * learners keep their own step sizes and are rebuilt for every phase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NeuralNetworks.Networks;
using NeuralNetworks.Functions;
using NeuralNetworks.Neurons;
using NeuralNetworks.Layers;

namespace NeuralNetworks.Learning
{
    public class cascadeCorrelation: supervisedLearning
    {
        /// <summary>
        /// Declared with new, so code in this class uses this cascadeNetwork field rather than the
        /// base one.
        /// </summary>
        protected new cascadeNetwork network;
        protected int candidateUnits;
        private int maxCycles;
        protected double[][] inputs;
        protected double[][] desiredOutputs;
        protected double minError;
        /// <summary>
        /// Number of consecutive epochs with negligible change that ends a training phase; it is
        /// also passed to candidate training.
        /// </summary>
        protected int patience;

        public cascadeCorrelation(cascadeNetwork network)
        {
            this.network = network;
            this.learningRate = 0.2;
            this.errorList = new List<double>();
            this.candidateUnits = 4;
            this.outputN = network.NLayers - 1;
            this.patience = 137;
        }

        /// <summary>
        /// Repeats cycles until the error reaches minError or iteration reaches cycles; cycles
        /// counts output-training epochs across all phases, not passes of this loop. Shapes are
        /// checked before any training, and the value returned is the last output-training error.
        /// </summary>
        public override double learn(double[][] inputs, double[][] outputs, int cycles, double minError)
        {
            double error = 0;
            iteration = 0;
            maxCycles = cycles;
            this.inputs = inputs;
            this.desiredOutputs = outputs;
            this.minError = minError;
            
            

            check(inputs, desiredOutputs);           
            
            do
            {
                error = learnCycle();
            }
            while (error > minError && iteration < maxCycles);

            
            return error;
        }

        /// <summary>
        /// Example with cycles 1000: if output training leaves iteration at 850, a candidate is
        /// added and outputs retrained because 850 &lt; 900; at 950 no candidate is added and
        /// iteration is set to 1000, so learn ends.
        /// </summary>
        protected double learnCycle()
        {
            double error = outputTraining();
            if (error <= minError || iteration >= maxCycles)
                return error;
            
            else if (iteration < maxCycles - 100)
            {
                inputTraining();
                return outputTraining();
            }
            else
            {
                iteration = maxCycles;
                return error;
            }
        }

        protected double outputTraining()
        {
            // A fresh learner on each call means step sizes restart at their initial value and its
            // arrays are sized from the last layer as it is now.
            resilientOutputLearning outLearn = new resilientOutputLearning(network);

            double error = 0;
            double oldError = double.MaxValue;
            int p = 0;

            while (iteration < maxCycles)
            {
                error = outLearn.learnEpoch(inputs, desiredOutputs);
                // p counts consecutive epochs whose error moved by less than 0.000001; the first
                // epoch never counts because oldError starts at MaxValue.
                if (Math.Abs(error - oldError) < 0.000001)
                    p++;
                else
                    p = 0;

                // Leaving here skips the increment, so the epoch that triggers patience is not
                // charged to the budget.
                if (p >= patience)
                    break;

                oldError = error;
                iteration++;
            }

            return error;
        }

        protected void inputTraining()
        {
            // A copy of the first output neuron, sized for one input by Copy(1), serves as the
            // template for each candidate unit.
            cascadeNeuron outN = (cascadeNeuron)network.lastLayer().getNeuron(0).Copy(1);

            cascadeLayer[] layers = new cascadeLayer[candidateUnits];
            double[] corrs = new double[candidateUnits];
            for (int i = 0; i < candidateUnits; i++)
            {
                layers[i] = new cascadeLayer(network.LastHiddenInputs, outN);
                layers[i].randomize(-1.0, 1.0);
                // Each candidate gets its own learner over the same patterns; learn returns its
                // final summed absolute covariance after up to 1000 epochs with change threshold
                // 0.00001.
                resilientInputLearning inLearn = new resilientInputLearning(this.network, layers[i], this.inputs, this.desiredOutputs);
                corrs[i] = inLearn.learn(1000, 0.00001, this.patience);
            }
            // Only the candidate at the index helper.max returns for the scores is inserted; the
            // others are dropped.
            int ind = helper.max(corrs);

            this.network.addHiddenLayer(layers[ind]);
        }
        /// <summary>
        /// Only the first pattern's input and output lengths are compared with layer sizes; with
        /// zero patterns the count check passes and outputs[0] throws an index error.
        /// </summary>
        protected override void check(double[][]inputs, double[][] outputs)
        {
            if (inputs.GetLength(0) != outputs.GetLength(0))
            {
                throw new Exception("Pocet prvkov vo vstupnych a vystupnych vektoroch nie je rovnaky.");
            }
            if (outputs[0].Length != network.getLayer(outputN).getSize())
            {
                throw new Exception("Velkost pozadovaneho vystupu nezodpoveda poctu vystupnych neuronov.");
            }
            if (inputs[0].Length != network.getLayer(0).getSize())
            {
                throw new Exception("Velkost pozadovaneho vstupu nezodpoveda poctu vstupnych neuronov.");
            }
        }
        #region Vlastnosti
        /// <summary>
        /// Both setters raise values below 1 to 1 instead of rejecting them.
        /// </summary>
        public int CandidateUnits
        {
            get
            {
                return candidateUnits;
            }
            set
            {
                candidateUnits = Math.Max(1, value);
            }
        }
        public int Patience
        {
            get { return patience; }
            set { patience = Math.Max(1, value); }
        }
        #endregion
    }
    /// <summary>
    /// Shared state and error measure for learners of the cascade network's last layer.
    /// </summary>
    internal abstract class outputLearning
    {
        protected double learningRate;
        protected cascadeNetwork network;

        public abstract double learnEpoch(double[][] inputs, double[][] desiredOutputs);

        public double LearningRate
        {
            get
            {
                return learningRate;
            }
            // Values outside the open range 0 to 1 are ignored.
            set
            {
                if (value > 0 && value < 1)
                {
                    learningRate = value;
                }
            }
        }
        /// <summary>
        /// Half the sum of squared differences, e.g. outputs 0.2 and 0.9 against 0 and 1 give 0.5 ×
        /// (0.04 + 0.01) = 0.025.
        /// </summary>
        protected double squareError(double[] output, double[] desiredOutput)
        {
            double error = 0;
            for (int i = 0; i < desiredOutput.Length; i++)
            {
                error += (desiredOutput[i] - output[i]) *
                        (desiredOutput[i] - output[i]);
            }
            return 0.5 * error;
        }
    }
    /// <summary>
    /// Batch resilient training of the weights feeding the network's last layer: learnEpoch sums
    /// each pattern's gradient with updateWeights, then setWeights turns the sums into adaptive
    /// steps.
    /// </summary>
    internal class resilientOutputLearning : outputLearning
    {
        protected double[][] weightUpdates;
        protected double[][] oldWeightUpdates;
        protected double[][] updateFactor;
        protected double positiveChange;
        protected double negativeChange;
        protected double updateMin;
        protected double updateMax;

        public resilientOutputLearning(cascadeNetwork network)
        {
            this.network = network;
            // Set before initializeMatrix, which copies it into every starting step size.
            this.learningRate = 0.3;
            positiveChange = 1.2;
            negativeChange = 0.5;
            updateMax = 50;
            updateMin = 0.000001;
            this.initializeMatrix();
        }
        protected void initializeMatrix()
        {
            cascadeLayer layer = network.lastLayer();
            this.oldWeightUpdates = new double[layer.getSize()][];
            this.updateFactor = new double[layer.getSize()][];
            this.weightUpdates = new double[layer.getSize()][];

            for (int n = 0; n < layer.getSize(); n++)
            {
                cascadeNeuron neuron = (cascadeNeuron)layer.getNeuron(n);
                this.oldWeightUpdates[n] = new double[neuron.getNInputs()];
                this.weightUpdates[n] = new double[neuron.getNInputs()];
                this.updateFactor[n] = new double[neuron.getNInputs()];
                for (int i = 0; i < neuron.getNInputs(); i++)
                {
                    this.oldWeightUpdates[n][i] = 0;
                    this.weightUpdates[n][i] = 0;
                    this.updateFactor[n][i] = learningRate;
                }
            }
        }

        public override double learnEpoch(double[][] inputs, double[][] desiredOutputs)
        {
            double error = 0;
            for (int n = 0; n < inputs.GetLength(0); n++)
            {
                error += this.updateWeights(inputs[n], desiredOutputs[n]);
            }

            this.setWeights();
            return error;
        }
        public double updateWeights(double[] input, double[] desiredOutput)
        {
            cascadeLayer layer = network.lastLayer();
            cascadeNeuron neuron;
            // lastLayerInput gives the values that feed the last layer for this pattern; the
            // trailing 1 pairs with each neuron's bias weight at the last index.
            double[] networkO = network.lastLayerInput(input);
            double[] fullInputs = new double[networkO.Length + 1];
            networkO.CopyTo(fullInputs, 0);
            fullInputs[fullInputs.Length - 1] = 1;
            double error, delta;

            for (int i = 0; i < layer.getSize(); i++)
            {
                neuron = (cascadeNeuron)layer.getNeuron(i);
                error = desiredOutput[i] - neuron.output(fullInputs);
                // derivedOutput takes no argument, so it is read right after output for the same
                // inputs.
                delta = error * neuron.derivedOutput();
                for (int j = 0; j < neuron.getNInputs() - 1; j++)
                {
                    weightUpdates[i][j] += delta * networkO[j];
                }
                weightUpdates[i][neuron.getNInputs() - 1] += delta;
            }
            // The returned error comes from a full forward pass with the weights as they were
            // before this epoch, since setWeights runs only after all patterns.
            return squareError(network.output(input), desiredOutput);
        }

        protected void setWeights()
        {
            cascadeLayer layer = network.lastLayer();
            cascadeNeuron neuron;
            double[] w;
            for (int n = 0; n < layer.getSize(); n++)
            {
                neuron = (cascadeNeuron)layer.getNeuron(n);
                w = neuron.getWeights();
                for (int i = 0; i < w.Length; i++)
                {
                    // The step must replace the summed gradient before it is added, and clearing
                    // the sum afterwards starts the next epoch at zero; setWeights then passes the
                    // new values back to the neuron.
                    adaptValues(n, i);
                    w[i] += weightUpdates[n][i];
                    weightUpdates[n][i] = 0;
                }
                neuron.setWeights(w);
            }
        }

        /// <summary>
        /// Same per-weight rule as resilientPropagation: matching signs grow the step by
        /// positiveChange up to updateMax, a flip shrinks it by negativeChange down to updateMin
        /// and applies the negative of the last change, and a zero product applies sign times step.
        /// </summary>
        protected virtual void adaptValues(int N, int W)
        {
            if (oldWeightUpdates[N][W] * weightUpdates[N][W] > 0)
            {
                updateFactor[N][W] = Math.Min(updateFactor[N][W] * positiveChange, updateMax);
                weightUpdates[N][W] = Math.Sign(weightUpdates[N][W]) * updateFactor[N][W];

                oldWeightUpdates[N][W] = weightUpdates[N][W];
            }
            else if (oldWeightUpdates[N][W] * weightUpdates[N][W] < 0)
            {
                updateFactor[N][W] = Math.Max(updateFactor[N][W] * negativeChange, updateMin);
                weightUpdates[N][W] = -1.0 * oldWeightUpdates[N][W];

                oldWeightUpdates[N][W] = 0;
            }
            else if (oldWeightUpdates[N][W] * weightUpdates[N][W] == 0)
            {
                if (weightUpdates[N][W] != 0)
                    weightUpdates[N][W] = Math.Sign(weightUpdates[N][W]) * updateFactor[N][W];
                oldWeightUpdates[N][W] = weightUpdates[N][W];
            }
        }

        #region Vlastnosti
        /// <summary>
        /// These setters ignore out-of-range values.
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
    /// <summary>
    /// Trains a candidate layer against the network's current residuals. Its score uses two cached
    /// means, meanError per output and meanValue of the candidate's first neuron, which
    /// networkCorrelation recomputes before scoring and the epoch loop refreshes after weights
    /// change.
    /// </summary>
    internal abstract class inputLearning
    {
        protected double learningRate;
        protected cascadeNetwork network;
        protected double[][] desiredOutputs;
        protected double[][] inputs;
        protected int nPatterns;
        protected cascadeLayer layer;
        protected double[] meanError;
        protected double meanValue;

        public abstract double learn(int nCycles, double minUpdate, int patience);
        
        public abstract double learnEpoch();

        public inputLearning(cascadeNetwork network, cascadeLayer layer, double[][] inputs, double[][] desiredOutputs)
        {
            this.network = network;
            this.layer = layer;
            this.desiredOutputs = desiredOutputs;
            this.inputs = inputs;
            // The pattern count comes from desiredOutputs, and the loops index inputs with this
            // same count.
            this.nPatterns = desiredOutputs.GetLength(0);
        }

        public double LearningRate
        {
            get
            {
                return learningRate;
            }
            set
            {
                if (value > 0 && value < 1)
                {
                    learningRate = value;
                }
            }
        }
        protected double squareError(double[] output, double[] desiredOutput)
        {
            double error = 0;
            for (int i = 0; i < desiredOutput.Length; i++)
            {
                error += (desiredOutput[i] - output[i]) *
                        (desiredOutput[i] - output[i]);
            }
            return 0.5 * error;
        }
        /// <summary>
        /// For each output n, averages output minus desired over all patterns; the full network
        /// runs once per output per pattern, e.g. 3 outputs and 100 patterns mean 300 forward
        /// passes. Zero patterns divide zero by zero and give NaN.
        /// </summary>
        protected void calculateMeanError()
        {
            int outN = network.lastLayer().getSize();
            int PCount = desiredOutputs.GetLength(0);
            double[] errors = new double[outN];
            for (int n = 0; n < outN; n++)
            {
                errors[n] = 0;
                for (int p = 0; p < PCount; p++)
                {
                    double output = network.output(inputs[p])[n];
                    errors[n] += (output - desiredOutputs[p][n]);
                }
                errors[n] /= PCount;
            }
            this.meanError = errors;
        }
        /// <summary>
        /// Averages the candidate's first output over all patterns, feeding it the same last-layer
        /// inputs the output neurons receive.
        /// </summary>
        protected void calculateMeanValue()
        {
            meanValue = 0;
            for (int i = 0; i < nPatterns; i++)
            {
                meanValue += (layer.output(network.lastLayerInput(inputs[i])))[0];
            }
            meanValue /= nPatterns;
        }
        /// <summary>
        /// Refreshes both means, then adds the absolute covariance for each output, so a candidate
        /// scores high whether it follows an error positively or negatively.
        /// </summary>
        protected double networkCorrelation()
        {
            int nOuts = network.lastLayer().getSize();

            double total = 0;

            calculateMeanError();
            calculateMeanValue();

            for (int n = 0; n < nOuts; n++)
            {
                total += Math.Abs(neuronCorrelation(n));
            }
            return total;
        }

        /// <summary>
        /// Returns an unnormalized covariance sum: candidate outputs 0.2 and 0.6 (mean 0.4) with
        /// errors -0.1 and 0.3 (mean 0.1) give (-0.2)(-0.2) + (0.2)(0.2) = 0.08. The error is
        /// output minus desired, matching meanError.
        /// </summary>
        protected double neuronCorrelation(int neuron)
        {
            double correlation = 0;
            double actualValue;
            double actualError;

            for (int i = 0; i < this.nPatterns; i++)
            {
                actualValue = layer.output(network.lastLayerInput(inputs[i]))[0];
                actualError = network.output(inputs[i])[neuron] - desiredOutputs[i][neuron];
                correlation += (actualValue - this.meanValue)
                        * (actualError - this.meanError[neuron]);
            }
            return correlation;
        }
    }
    /// <summary>
    /// Maximizes the candidate's correlation score with resilient steps; each epoch accumulates
    /// gradients over all patterns, applies them in setWeights and rescores.
    /// </summary>
    internal class resilientInputLearning : inputLearning
    {
        protected double[][] weightUpdates;
        protected double[][] oldWeightUpdates;
        protected double[][] updateFactor;
        protected double positiveChange;
        protected double negativeChange;
        protected double updateMin;
        protected double updateMax;

        public resilientInputLearning(cascadeNetwork network, cascadeLayer layer, double[][] inputs, double[][] desiredOutputs)
            : base(network, layer, inputs, desiredOutputs)
        {
            this.learningRate = 0.3;
            positiveChange = 1.2;
            negativeChange = 0.5;
            updateMax = 50;
            updateMin = 0.000001;
            // Means are computed before training so the first updateWeights call can use them.
            this.calculateMeanError();
            this.calculateMeanValue();
            initializeMatrix();
        }
        protected void initializeMatrix()
        {
            cascadeLayer layer = network.lastLayer();
            this.oldWeightUpdates = new double[layer.getSize()][];
            this.updateFactor = new double[layer.getSize()][];
            this.weightUpdates = new double[layer.getSize()][];
            for (int n = 0; n < layer.getSize(); n++)
            {
                cascadeNeuron neuron = (cascadeNeuron)layer.getNeuron(n);
                this.oldWeightUpdates[n] = new double[neuron.getNInputs()];
                this.weightUpdates[n] = new double[neuron.getNInputs()];
                this.updateFactor[n] = new double[neuron.getNInputs()];
                for (int i = 0; i < neuron.getNInputs(); i++)
                {
                    this.oldWeightUpdates[n][i] = 0;
                    this.weightUpdates[n][i] = 0;
                    this.updateFactor[n][i] = learningRate;
                }
            }
        }

        /// <summary>
        /// Runs up to nCycles epochs and stops early after patience consecutive epochs whose score
        /// changed by less than minUpdate; returns the last score, or 0 if nCycles is not positive.
        /// Scores before and after training are written to the console.
        /// </summary>
        public override double learn(int nCycles, double minUpdate, int patience)
        {
            double newCorr = 0;
            double oldCorr = double.MaxValue;
            int p = 0;

            Console.WriteLine("Zaciatok: "+this.networkCorrelation());

            calculateMeanError();
            calculateMeanValue();
            
            for (int n = 0; n < nCycles; n++)
            {                
                newCorr = learnEpoch();
                if (Math.Abs(newCorr - oldCorr) < minUpdate)
                    p++;
                else
                    p = 0;

                if (p >= patience)
                    break;

                oldCorr = newCorr;
            }
            
            Console.WriteLine("Koniec  : " + this.networkCorrelation());
            return newCorr;
        }

        /// <summary>
        /// Means are refreshed after the weights change, so the next epoch's gradients are centered
        /// on the new values.
        /// </summary>
        public override double learnEpoch()
        {
            for (int n = 0; n < inputs.GetLength(0); n++)
            {
                this.updateWeights(inputs[n], desiredOutputs[n]);
            }
            this.setWeights();
            this.calculateMeanError();
            this.calculateMeanValue();
            return this.networkCorrelation();
        }

        public void updateWeights(double[] input, double[] desiredOutput)
        {
            cascadeNeuron neuron;
            double[] networkO = network.lastLayerInput(input);
            double[] fullInputs = new double[networkO.Length + 1];
            networkO.CopyTo(fullInputs, 0);
            fullInputs[fullInputs.Length - 1] = 1;
            int numOut = network.lastLayer().getSize();
            double derOut;

            double[] errors = new double[numOut];
            // outputs is reused to hold desired minus actual for each output.
            double[] outputs = network.output(input);
            for (int n = 0; n < numOut; n++)
            {
                outputs[n] = (desiredOutput[n] - outputs[n]);
                // meanError je priemer (vystup - ziadany), teda priemer rezidua je -meanError
                errors[n] = outputs[n] + meanError[n];
            }

            double[] corrs = new double[numOut];
            for (int n = 0; n < numOut; n++)
            {
                // neuronCorrelation loops over every pattern, so each updateWeights call costs a
                // full pass per output and an epoch grows with the square of the pattern count.
                corrs[n] = this.neuronCorrelation(n);
            }

            double x = 0;
            for (int n = 0; n < numOut; n++)
            {
                // x sums the centered errors, each signed by its correlation, e.g. correlations
                // 0.5 and -0.2 with errors 0.1 and 0.3 give 0.1 - 0.3 = -0.2.
                x += Math.Sign(corrs[n]) * errors[n];
            }
            // The returned values are not used; the call comes right before derivedOutput, which
            // takes no argument, for this pattern.
            layer.output(networkO);

            for (int i = 0; i < layer.getSize(); i++)
            {
                neuron = (cascadeNeuron)layer.getNeuron(i);
                derOut = neuron.derivedOutput();
                for (int j = 0; j < neuron.getNInputs(); j++)
                {
                    // Each term uses fullInputs, whose last slot is the bias input 1.
                    weightUpdates[i][j] += x * derOut * fullInputs[j];
                }                
            }
        }
        protected void setWeights()
        {
            cascadeNeuron neuron;
            double[] w;
            for (int n = 0; n < layer.getSize(); n++)
            {
                neuron = (cascadeNeuron)layer.getNeuron(n);
                w = neuron.getWeights();
                for (int i = 0; i < w.Length; i++)
                {
                    adaptValues(n, i);
                    // The adapted step is subtracted here, whereas output training adds it.
                    w[i] -= weightUpdates[n][i];
                    weightUpdates[n][i] = 0;
                }
                neuron.setWeights(w);
            }
        }

        /// <summary>
        /// Same sign-based step rule as in resilientOutputLearning, applied to the candidate's
        /// weights.
        /// </summary>
        protected virtual void adaptValues(int N, int W)
        {
            if (oldWeightUpdates[N][W] * weightUpdates[N][W] > 0)
            {
                updateFactor[N][W] = Math.Min(updateFactor[N][W] * positiveChange, updateMax);
                weightUpdates[N][W] = Math.Sign(weightUpdates[N][W]) * updateFactor[N][W];

                oldWeightUpdates[N][W] = weightUpdates[N][W];
            }
            else if (oldWeightUpdates[N][W] * weightUpdates[N][W] < 0)
            {
                updateFactor[N][W] = Math.Max(updateFactor[N][W] * negativeChange, updateMin);
                weightUpdates[N][W] = -1.0 * oldWeightUpdates[N][W];

                oldWeightUpdates[N][W] = 0;
            }
            else if (oldWeightUpdates[N][W] * weightUpdates[N][W] == 0)
            {
                if (weightUpdates[N][W] != 0)
                    weightUpdates[N][W] = Math.Sign(weightUpdates[N][W]) * updateFactor[N][W];
                oldWeightUpdates[N][W] = weightUpdates[N][W];
            }
        }
        #region Vlastnosti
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
