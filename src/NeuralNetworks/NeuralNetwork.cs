using System;
using System.Collections.Generic;
using System.Linq;

namespace NeuralNetworks
{
    /// <summary>
    /// Classe che rappresenta la NeuralNetwork come una lista di Layer
    /// </summary>
    public class NeuralNetwork
    {
        /// <summary>
        /// lista di layer che compongono la rete
        /// </summary>
        public List<Layer> Layers { get; set; }
        /// <summary>
        /// fattore più o meno costante che determina quanto la rete può variare di errore quando viene addestrata
        /// </summary>
        public double LearningRate { get; set; }

        /// <summary>
        /// Costruttore di una rete neurale
        /// </summary>
        /// <param name="learningRate">tasso di apprendimento, nell'intervallo (0,1]</param>
        /// <param name="layersNeuronsNumber">array che indica il numero di neuroni di ogni layer</param>
        public NeuralNetwork(double learningRate, int[] layersNeuronsNumber)
        {
            //controllo della richiesta di avere un numero minimo di due layers
            if (layersNeuronsNumber.Length < 2)
            {
                throw new ArgumentException("Una rete richiede almeno due layer");
            }
            //controllo sul range di Learning Rate
            if (learningRate <= 0 || learningRate > 1)
            {
                throw new ArgumentException("Il tasso di apprendimento deve rientrare nell'intervallo (0,1]");
            }
            LearningRate = learningRate;
            Layers = new List<Layer>();

            for (int i = 0; i < layersNeuronsNumber.Length; i++)
            {
                Layer layer = new Layer(layersNeuronsNumber[i]);
                Layers.Add(layer);
                for (int j = 0; j < layersNeuronsNumber[i]; j++)
                {
                    Neuron neuron = new Neuron();
                    //controllo se non sono nel Layer di input di riempire il vettore dei pesi
                    if (i == 0)
                    {
                        //nessun peso e bias per il Layer di input di solito
                        neuron.Bias = 0;
                    }
                    else
                    {
                        //aggiunta num neuroni del layer precedente di dendriti al neurone
                        for (int k = 0; k < layersNeuronsNumber[i - 1]; k++)
                        {
                            neuron.Dendrites.Add(new Dendrite());
                        }
                    }
                    layer.Neurons.Add(neuron);
                }
            }
        }

        /// <summary>
        /// metodo che implementa la sigmoid
        /// </summary>
        /// <param name="x">valore in input alla sigmoid</param>
        /// <returns>valore della sigmoid</returns>
        private double Sigmoid(double x)
        {

            return 1.0 / (1.0 + Math.Exp(-x));
        }

        public List<double> Run(List<double> inputLayerValues)
        {
            //controllo se il valore di input corrisponde 
            //con il dimensionamento del layer di input
            if (inputLayerValues == null ||
                inputLayerValues.Count != Layers[0].Neurons.Count)
            {
                throw new ArgumentException("I valori forniti per l'input non corrispondono in numero alla dimensione del layer di input");
            }
            //ciclo di calcolo per ogni layer
            for (int i = 0; i < Layers.Count; i++)
            {
                Layer layer = Layers[i];
                //aggiorno i valori nell'input layer
                if (i == 0)
                {
                    for (int j = 0; j < layer.Neurons.Count; j++)
                    {
                        layer.Neurons[j].Value = inputLayerValues[j];
                    }
                }
                //calcolo valore di ogni neurone del layer in funzione
                //dei valori dei neuroni del layer precedenti, dei suoi pesi e del suo bias
                if (i > 0)
                {
                    for (int j = 0; j < layer.Neurons.Count; j++)
                    {
                        Neuron neuron = layer.Neurons[j];
                        neuron.Value = 0;
                        for (int k = 0; k < Layers[i - 1].Neurons.Count; k++)
                        {
                            neuron.Value += Layers[i - 1].Neurons[k].Value * neuron.Dendrites[k].Weight;
                        }
                        neuron.Value = Sigmoid(neuron.Value + neuron.Bias);
                    }
                }
            }
            //lettura e ritorno dei risultati del layer di output
            List<double> result = new List<double>(Layers[Layers.Count - 1].Neurons.Count);
            foreach (Neuron n in Layers[Layers.Count - 1].Neurons)
            {
                result.Add(n.Value);
            }
            return result;
        }

        public void Train(List<double> inputLayerValues, List<double> outputLayerValues)
        {
            //controllo se il valore di input corrisponde 
            //con il dimensionamento del layer di input
            if (inputLayerValues == null ||
                inputLayerValues.Count != Layers[0].Neurons.Count)
            {
                throw new ArgumentException("I valori forniti per l'input non corrispondono in numero alla dimensione del layer di input");
            }
            //controllo se il valore di output corrisponde 
            //con il dimensionamento del layer di output
            if (outputLayerValues == null ||
                outputLayerValues.Count != Layers[Layers.Count - 1].Neurons.Count)
            {
                throw new ArgumentException("I valori forniti per l'output non corrispondono in numero alla dimensione del layer di output");
            }

            Run(inputLayerValues);

            //calcolo del delta e aggiornamento bias e pesi della rete
            //dal layer di output fino a quello di input

            Layer outputLayer = Layers[Layers.Count - 1];
            //nel layer di output il valore delta dipende unicamente
            //dal valore di output dato per la specifica del training (training)
            for (int i = 0; i < outputLayer.Neurons.Count; i++)
            {
                Neuron neuron = outputLayer.Neurons[i];
                neuron.Delta = neuron.Value * (1 - neuron.Value) * (outputLayerValues[i] - neuron.Value);
            }
            //per i layers interni il valore delta dipende necessariamente dal delta 
            //del neurone nel layer successivo
            for (int i = Layers.Count - 2; i >= 1; i--)
            {
                Layer layer = Layers[i];
                //j = indice neurone del layer corrente
                for (int j = 0; j < layer.Neurons.Count; j++)
                {
                    Neuron neuron = layer.Neurons[j];
                    //somma dei delta dei neuroni del layer successivo pesati per il 
                    //peso del dendrite corrispondente al neurone attuale (j)
                    double sum = 0;
                    for (int k = 0; k < Layers[i + 1].Neurons.Count; k++)
                    {
                        sum += Layers[i + 1].Neurons[k].Dendrites[j].Weight *
                            Layers[i + 1].Neurons[k].Delta;
                    }
                    neuron.Delta = neuron.Value * (1 - neuron.Value) * sum;
                }
            }
            //una volta calcolati ricorsivamente tutti i delta (dall'alto verso il basso)
            //aggiornamento dei pesi e dei bias di tutti i layer e neuroni
            for (int i = Layers.Count - 1; i >= 1; i--)
            {
                Layer layer = Layers[i];
                for (int j = 0; j < layer.Neurons.Count; j++)
                {
                    Neuron neuron = layer.Neurons[j];
                    neuron.Bias += LearningRate * neuron.Delta;

                    for (int k = 0; k < neuron.Dendrites.Count; k++)
                    {
                        neuron.Dendrites[k].Weight += LearningRate * Layers[i - 1].Neurons[k].Value * neuron.Delta;
                    }
                }
            }
        }
    }
}
