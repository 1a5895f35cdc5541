/*
 * Multiplies every element of an input vector by a fixed factor into a new array, so factor 0.5
 * turns {2,4} into {1,2}.
 */
namespace NeuralNetworks.Functions
{
    public class linearTransformation : transformationFunction
    {
        double factor;

        public linearTransformation(double factor) {
            this.factor = factor;
        }

        public override double[] transform(double[] inputs) {
            double[] outputs = new double[inputs.Length];
            for (int i = 0; i < inputs.Length; i++) {
                outputs[i] = inputs[i] * factor;
            }
            return outputs;
        }
    }
}
