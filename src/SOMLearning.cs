/*
 * Trains a self-organizing map by pulling neuron weights toward each input sample over a number of
 * cycles. Both the step size and the neighbourhood width shrink exponentially as the cycles go on.
 * The winner comes from BMU on the network's SLayer layer, and every neuron's update is scaled by
 * a Gaussian of its index distance from that winner. LearningRate should be set before learn,
 * since the rate decays from it.
 */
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

            // With maxRadius 10, Math.Log10 gives 1, so the time constant equals cycles and the
            // radius shrinks to about 10·e^-1 ≈ 3.68 by the end; cycles of 0 skips the loop and
            // returns 0.
            this.timeConstant = cycles / Math.Log10(this.maxRadius);

            // The cast throws if the layer at SLayer is not a positionLayer.
            positionLayer layer = (positionLayer)this.network.getLayer(this.network.SLayer);
            double error = 0;
            for (int step = 0; step < cycles; step++)
            {
                error = 0;
                double rate = this.learningRateDecayFunction(step);
                foreach (double[] input in inputs)
                {
                    // Najblizsi neuron a jeho vzdialenost od vstupu
                    int bmu = layer.BMU(input);
                    // Because error is reset each cycle, the returned value is the largest
                    // LastOutput of the winners seen in the final cycle only.
                    error = Math.Max(error, layer.getNeuron(bmu).LastOutput);

                    // Posun vah neuronov k vstupu podla vzdialenosti od BMU na mape
                    for (int n = 0; n < layer.getSize(); n++)
                    {
                        neuron neuron = layer.getNeuron(n);
                        // Distance is the difference of neuron indices, so the map is treated as a
                        // line; at step 0 a neuron 10 places away gets theta = exp(-100/200) ≈
                        // 0.61.
                        double influence = rate * this.theta(Math.Abs(n - bmu), step);
                        for (int w = 0; w < neuron.getNInputs(); w++)
                        {
                            // With rate and theta both within 0..1, each weight moves part way
                            // toward input[w] without passing it; input needs at least getNInputs
                            // values.
                            neuron.setWeight(w, neuron.getWeight(w) + influence * (input[w] - neuron.getWeight(w)));
                        }
                    }
                }
            }
            return error;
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
                // Bounds are inclusive, so 0 and 1 are accepted.
                if (value < 0.0 || value > 1.0)
                {
                    throw new Exception("Learning rate musi byt v intervale <0,1>");
                }
                this.learningRate = value;
            }
        }
    }
}
