/*
 * Abstract base for functions that map an input vector to an output vector.
 */
namespace NeuralNetworks.Functions
{
    public abstract class transformationFunction
    {
        public abstract double[] transform(double[] inputs);
    }
}
