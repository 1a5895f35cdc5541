namespace NeuralNetworks
{
    /// <summary>
    /// Dendrite is WEIGHT for connections between (Axon/Cells/Neurons)
    /// </summary>
    public class Dendrite
    {
        public double Weight { get; set; }
        public Dendrite()
        {
            Weight = CryptoRandom.NextDouble();
        }
    }
}
