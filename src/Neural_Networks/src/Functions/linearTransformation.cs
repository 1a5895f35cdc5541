namespace NeuralNetworks.Functions
{
    public class linearTransformation : transformationFunction
    {
        double factor;

        public linearTransformation(double factor) {
            this.factor = factor;
        }

        public override double[] transform(double[] inputs) {
            for (int i = 0; i < inputs.Length; i++) {
                inputs[i] *= factor;
            }
            return inputs;
        }
    }
}
