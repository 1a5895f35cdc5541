using System.Collections.Generic;

namespace NeuralNetworks
{
    /// <summary>
    /// Neuron con i suoi dendriti (pesi verso il layer precedente), bias, delta e valore
    /// </summary>
    public class Neuron
    {
        public List<Dendrite> Dendrites { get; set; }
        public double Bias { get; set; }
        public double Delta { get; set; }
        public double Value { get; set; }

        public Neuron()
        {
            Dendrites = new List<Dendrite>();
            Bias = CryptoRandom.NextDouble();
        }
    }
}
