/*
 * Holds map layers in the order they are added and answers output from the layer at index 1
 * (SLayer), so a layer at index 0 must exist before output or SOMLearning can reach it; saving
 * writes every layer through saveLayers.
 */
using System.Collections.Generic;
using NeuralNetworks.Layers;
using NeuralNetworks.Neurons;
using NeuralNetworks.Functions;

namespace NeuralNetworks.Networks
{
    class SOMNetwork : network
    {
        private int sLayer;

        public SOMNetwork()
        {
            this.layers = new List<layer>();
            this.nLayers = 0;
            this.sLayer = 1;
        }


        public override void addLayer(layer layer)
        {
            this.layers.Add(layer);
            this.nLayers++;
        }

        public override double[] output(double[] inputs)
        {
            return this.getLayer(this.sLayer).output(inputs);
        }

        public override void saveNetwork()
        {
            this.saveLayers();
        }

        public int SLayer
        {
            get { return this.sLayer; }
        }

    }
}
