/*
 * Scales its argument by steepness, set to 1 here, and ignores threshold, so both derivatives are
 * the constant steepness.
 */
namespace NeuralNetworks.Functions
{
    /// <summary>
    /// Lienearna aktivacna funkcia
    /// </summary>
	public class linearActivationFunction : iActivationFunction
	{
		public linearActivationFunction()
            :base() {
            steepness = 1.0;
		}

		public override double output(double arg, double threshold) {
			return steepness * arg;
		}

        public override double derivation(double arg) {
            return steepness;
        }

		public override double derivationFromOutput(double arg) {
            return steepness;
		}
	}
}
