namespace NeuralNetworks.Learning
{
    /// <summary>
    /// Rozhranie pre unsupervised ucenie.
    /// </summary>
    interface iUnsupervisedLearning
    {
        /// <summary>
        /// iba natrenuje siet
        /// </summary>
        /// <returns>Vraciame priestorovu chybu lubovolneho neuronu v absolutnej hodnote v danom ucebnom cykle</returns>
        double learn(double[][] inputs);
    }
}
