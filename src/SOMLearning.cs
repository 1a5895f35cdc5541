using System;
using NeuralNetworks.Networks;
using NeuralNetworks.Neurons;
using NeuralNetworks.Layers;
using NeuralNetworks.Functions;

namespace NeuralNetworks.Learning
{
    class SOMLearning
    {
        private double maxRadius;
        private double timeConstant;
        private SOMNetwork network;
        private double learningRate;
        private double nCycles;

        public SOMLearning(SOMNetwork network)
        {
            this.network = network;
            this.maxRadius = 10;
        }

        public double learn(double[][] inputs, int cycles)
        {
            this.nCycles = cycles;

            this.timeConstant = cycles / Math.Log10(this.maxRadius);

            return 1.0;
        }

        private double radiusDecayFunction(int step)
        {
            return this.maxRadius * Math.Exp(-step/this.timeConstant);
        }
        private double learningRateDecayFunction(int step)
        {
            return this.learningRate * Math.Exp(-step/this.nCycles);
        }

        private double theta(double distance,int step)
        {
            return Math.Exp(-Math.Pow(distance, 2.0)/(2*Math.Pow(this.radiusDecayFunction(step),2.0)));
        }

        public double LearningRate
        {
            get { return this.learningRate; }
            set
            {
                if (value < 0.0 || value > 1.0)
                {
                    throw new Exception("Learning rate musi byt v intervale <0,1>");
                }
                this.learningRate = value;
            }
        }
    }
}
