using System.Collections.Generic;

namespace NeuralNetworks
{
    /// <summary>
    /// classe che rappresenta un layer con la lista dei suoi neuroni
    /// </summary>
    public class Layer
    {
        /// <summary>
        /// lista dei neuroni del layer
        /// </summary>
        public List<Neuron> Neurons { get; set; }

        /// <summary>
        /// Costruttore che alloca il vettore dei neuroni settando la capacità iniziale della lista per prestazioni
        /// </summary>
        /// <param name="numNeurons">numeri di neuroni del layer</param>
        public Layer(int numNeurons)
        {
            Neurons = new List<Neuron>(numNeurons);
        }
    }
}
