using System;
using System.Collections.Generic;
using NeuralNetworks.Layers;
using NeuralNetworks.Functions;
using NeuralNetworks.Neurons;

namespace NeuralNetworks.Networks
{
    public abstract class network
    {
        protected List<layer> layers;

        protected int nLayers;
        protected int nWLayers;

        public network()
        {
            this.layers = new List<layer>();
            this.nLayers = 0;
            this.nWLayers = 0;
        }
        /// <summary>
        /// Appends layer to the end of network
        /// </summary>
        /// <param name="layer"></param>
        public abstract void addLayer(layer layer);
        /// <summary>
        /// Computes output of all layers for given input
        /// </summary>
        /// <param name="inputs"></param>
        /// <returns></returns>
        public abstract double[] output(double[] inputs);
        /// <summary>
        /// Saves network to XML file
        /// </summary>
        public abstract void saveNetwork();

        /// <summary>
        /// Sets layer at given position; Throws excteption when position is bigger then no. layers
        /// </summary>
        /// <param name="position">int 0..inf</param>
        /// <param name="layer">Layer</param>
        public void setLayer(int position, layer layer)
        {
            if (position > this.nLayers)
            {
                throw new Exception("Chybny index vrstvy.");
            }
            this.layers.Insert(position, layer);
        }

        /// <summary>
        /// Sets all neuron weights to random values
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        public void randomize(double min, double max)
        {
            foreach (layer lr in this.layers)
                lr.randomize(min, max);
        }

        /// <summary>
        /// Returns layer at given position
        /// </summary>
        /// <param name="index">int 0..inf</param>
        /// <returns></returns>
        public layer getLayer(int index)
        {
            return this.layers[index];
        }

        /// <summary>
        /// Number of layers
        /// </summary>
        public int NLayers
        {
            get { return this.nLayers; }
        }
        /// <summary>
        /// Number of weighted layer
        /// </summary>
        public int NWLayers
        {
            get { return this.nWLayers; }
        }

    }
}
