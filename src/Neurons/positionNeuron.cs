using System;
using NeuralNetworks.Functions;

namespace NeuralNetworks.Neurons
{
    /// <summary>
    /// Neuron s poziciou. Dolezity pre unsupervised ucenie typu SOM.
    /// </summary>
    class positionNeuron : neuron
    {
        /// <summary>
        /// Funkcia definujuca vzdialenost neuronu od ineho neuronu. Moze byt euclidean, manhattan, ...
        /// </summary>
        private distanceFunction distanceFunction;

        /// <summary>
        /// Vytvori novi neuron s definovanim funkcie pre pocitanie vzdialenosti s daneho neuronu
        /// </summary>
        /// <param name="inputs">Pocet vstupupov na neuron </param>
        /// <param name="distanceFunction">Metoda vracajuca vzdialenost medzi neuronmi</param>
        public positionNeuron(int inputs, distanceFunction distanceFunction)
        {
            weights = new double[inputs];
            this.nInputs = inputs;
            this.distanceFunction = distanceFunction;
            rander = new Random((int)DateTime.Now.Ticks);
        }

        /// <summary>
        /// Skopiruje neuron.
        /// </summary>
        public override neuron Copy(int inputs)
        {
            return new positionNeuron(inputs, this.distanceFunction);
        }

        /// <summary>
        /// Vypocita vzdialenost od neuronu.
        /// </summary>
        public override double output(double[] inputs)
        {
            this.lastOutput = this.distanceFunction.distance(this.weights, inputs);
            return this.lastOutput;
        }
    }
}
