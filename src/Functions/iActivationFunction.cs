/*
 * Base for activation functions, where subclasses supply an output and its derivative and share a
 * steepness that starts at 0.7 unless a subclass constructor overwrites it.
 */
namespace NeuralNetworks.Functions
{
    public abstract class iActivationFunction
    {
        /// <summary>
        /// Strmost funkcie
        /// </summary>
        protected double steepness;

        public iActivationFunction() {
            steepness = 0.7;
        }

        public abstract double output(double arg, double threshold);

        public abstract double derivation(double arg);

        /// <summary>
        /// Returns 1 unless overridden.
        /// </summary>
        public virtual double derivationFromOutput(double arg) {
            return 1;
        }

        /// <summary>
        /// Metoda vrati alebo nastavi strmost sigmoidy
        /// </summary>
        public double Steepness {
            get { return steepness; }
            set { steepness = value; }
        }
    }
}
