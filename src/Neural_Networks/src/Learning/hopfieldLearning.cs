using NeuralNetworks.Networks;

namespace NeuralNetworks.Learning
{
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
            int ninputs = inputs.GetLength(0);

            double weight;

            // Vypocet vah
            for (int i = 0; i < NInputs; i++) {
                for (int j = 0; j < NInputs; j++) {
                    weight = 0;
                    if (i != j) { // Nastavit vahu i-j na 0
                        for (int s = 0; s < ninputs; s++) {
                            weight += inputs[s][i] * inputs[s][j];
                        }
                    }
                    network.setWeight(i, j, weight);    // Nastavenie vahy v sieti
                }
            }
            return energyFunction();
        }


        private double energyFunction() {
            double result = 0;
            return result;
        }
    }
}
