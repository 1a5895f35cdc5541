using System;
using NeuralNetworks.Networks;
using NeuralNetworks.Learning;
using System.IO;

namespace NeuralNetworks.Functions
{
    public class helper
    {
        /// <summary>
        /// Vypis pola
        /// </summary>
        public static void printArray(double[] pole) {
            // Separates values with " | " and leaves the separator off after the last one, so {1,
            // 2} prints " 1 |  2 ". An empty array prints only the newline.
            for (int i = 0; i < pole.Length; i++) {
                if (i == pole.Length - 1) {
                    Console.Write(" {0} ", pole[i]);
                }
                else Console.Write(" {0} | ", pole[i]);
            }
            Console.WriteLine();
        }

        /// <summary>
        /// Zmesa poradie prvkov pomocou generatora
        /// nahodnych hodnot. 
        /// </summary>
        public static double[] shuffle(double[] ar) {
            // Seeded from the clock, so two calls that read the same tick count get the same seed
            // and produce the same order.
            Random r = new Random(unchecked((int)DateTime.Now.Ticks));
            double[] rand = new double[ar.Length];
            for (int i = 0; i < ar.Length; i++) {
                rand[i] = r.Next();
            }
            // Sorting ar by random keys permutes it in place, so the returned array is the
            // caller's own array.
            Array.Sort(rand, ar);
            return ar;
        }

        /// <summary>
        /// Zmesa poradie prvkov pomocou generatora
        /// nahodnych hodnot. 
        /// </summary>
        public static double[][] shuffle(double[][] ar) {
            Random r = new Random(unchecked((int)DateTime.Now.Ticks));
            double[] rand = new double[ar.Length];
            for (int i = 0; i < ar.Length; i++) {
                rand[i] = r.Next();
            }
            Array.Sort(rand, ar);
            return ar;
        }

        /// <summary>
        /// Zmesa poradie prvkov pomocou generatora
        /// nahodnych hodnot. 
        /// </summary>
        public static void shuffle(ref double[][] ar1, ref double[][] ar2) {
            Random r = new Random(unchecked((int)DateTime.Now.Ticks));
            double[] rand = new double[ar1.Length];
            for (int i = 0; i < ar1.Length; i++) {
                rand[i] = r.Next();
            }
            // The first sort reorders rand, so ar2 is sorted by an untouched copy of the same
            // keys. Both arrays get the same permutation, which keeps input and output pairs
            // matched. ar2 needs at least as many elements as ar1.
            double[] newRand = (double[])rand.Clone();
            Array.Sort(rand, ar1);
            Array.Sort(newRand, ar2);
        }

        /// <summary>
        /// Ziska vahy v sieti
        /// </summary>
        public static double[][][] getWeights(network network) {
            // Vytvorim premennu na ulozenie vah siete
            double[][][] weights = new double[network.NWLayers][][];
            NeuralNetworks.Layers.layer layer;
            NeuralNetworks.Neurons.neuron neuron;
            // Prejdem vsetky vrstvy
            for (int l = 1; l < network.NLayers; l++) {
                layer = network.getLayer(l);
                weights[l - 1] = new double[layer.getSize()][];

                // Prejdem vsetky neurony v danej vrstve
                for (int n = 0; n < layer.getSize(); n++) {
                    neuron = layer.getNeuron(n);
                    weights[l - 1][n] = neuron.getWeights();
                }
            }
            return weights;
        }

        /// <summary>
        /// Nastavi vahy v sieti
        /// </summary>
        /// <param name="weights">Vahy v sieti</param>
        /// <param name="network">Siet</param>
        public static void setWeights(double[][][] weights, feedForwardNetwork network) {
            NeuralNetworks.Layers.layer layer;
            NeuralNetworks.Neurons.neuron neuron;
            // Prejdem vsetky vrstvy
            for (int l = 1; l < network.NLayers; l++) {
                layer = network.getLayer(l);

                // Prejdem vsetky neurony v danej vrstve
                for (int n = 0; n < layer.getSize(); n++) {
                    neuron = layer.getNeuron(n);
                    neuron.setWeights(weights[l - 1][n]);
                }
            }
        }

        /// <summary>
        /// Ulozi vahy v sieti do textoveho suboru
        /// </summary>
        public static void saveWeights(double[][][] weights, string filePath) {
            // FileMode.Create overwrites an existing file. Layers are labelled from 1, neurons
            // from 0, and each weight goes on its own line.
            FileStream fs = new FileStream(filePath, FileMode.Create);
            StreamWriter wstream = new StreamWriter(fs);
            // Ulozenie vah
            for (int l = 0; l < weights.Length; l++) {
                wstream.WriteLine("------VRSTVA: " + (l + 1));
                for (int n = 0; n < weights[l].Length; n++) {
                    wstream.WriteLine("Neuron: " + n);
                    for (int w = 0; w < weights[l][n].Length; w++) {
                        wstream.WriteLine(weights[l][n][w]);
                    }
                }
            }
            wstream.Close();
            fs.Close();
        }

        /// <summary>
        /// Vrati index s maximalnou hodnotou
        /// </summary>
        public static int max(double[] ar) {
            // Strict > keeps the first index among equal maxima, e.g. {0.2, 0.9, 0.9} gives 1. An
            // empty array returns 0.
            int index = 0;
            for (int i = 0; i < ar.Length; i++) {
                if (ar[i] > ar[index]) index = i;
            }
            return index;
        }

    }
}
