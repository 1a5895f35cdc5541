using NeuralNetworks.Networks;

namespace NeuralNetworks.Learning
{
    /// <summary>
    /// Hebbian storage: w_ij is the sum over patterns of x_i * x_j, with a zero diagonal. For
    /// example, patterns (1,-1) and (1,1) give w_01 = -1 + 1 = 0.
    /// </summary>
    public class hopfieldLearning : iUnsupervisedLearning
    {
        /// <summary>
        /// Hopfieldova siet
        /// </summary>
        hopfieldNetwork network;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public hopfieldLearning(hopfieldNetwork network) {
            this.network = network;
        }

        /// <summary>
        /// Metoda, zabezpecujuca ucenie
        /// </summary>
        public double learn(double[][] inputs) {
            // Nacitame informacie o sieti
            int NInputs = network.NInputs;
            // Every pattern needs at least NInputs entries.
            int nPatterns = inputs.GetLength(0);

            double weight;

            // Vypocet vah
            for (int i = 0; i < NInputs; i++) {
                for (int j = 0; j < NInputs; j++) {
                    weight = 0;
                    // The diagonal is written as 0 rather than skipped, so any earlier self-weight
                    // is cleared.
                    if (i != j) { // Nastavit vahu i-j na 0
                        for (int s = 0; s < nPatterns; s++) {
                            weight += inputs[s][i] * inputs[s][j];
                        }
                    }
                    network.setWeight(i, j, weight);    // Nastavenie vahy v sieti
                }
            }
            // Returns the energy summed over the stored patterns, computed with the new weights.
            return energyFunction(inputs);
        }


        /// <summary>
        /// Energia siete E = -1/2 * suma w_ij * x_i * x_j, scitana cez vsetky ulozene vzory
        /// </summary>
        private double energyFunction(double[][] inputs) {
            double result = 0;
            foreach (double[] x in inputs) {
                for (int i = 0; i < network.NInputs; i++) {
                    for (int j = 0; j < network.NInputs; j++) {
                        result -= 0.5 * network.getWeight(i, j) * x[i] * x[j];
                    }
                }
            }
            return result;
        }
    }
}
