using System;
using System.Collections.Generic;
using System.Xml;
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

            if (layer.GetType() != typeof(inputLayer))
            {
                this.nWLayers++;
            }
            this.nLayers++;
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

        /// <summary>
        /// Writes layers in order, each with its size and weights of its neurons, to XML file named by network class
        /// </summary>
        protected void saveLayers()
        {
            using (XmlWriter writer = createXml(this.GetType().Name))
            {
                foreach (layer lr in this.layers)
                {
                    writer.WriteStartElement("layer");
                    writer.WriteAttributeString("size", lr.getSize().ToString());
                    if (lr.getNeurons() != null)
                    {
                        foreach (neuron n in lr.getNeurons())
                        {
                            feedForwardNeuron ffn = n as feedForwardNeuron;
                            writeNeuron(writer, n.getWeights(), ffn == null ? (double?)null : ffn.Threshold);
                        }
                    }
                    writer.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Creates XML file <i>name</i>.xml in current folder and opens its root element <i>name</i>
        /// </summary>
        internal static XmlWriter createXml(string name)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            XmlWriter writer = XmlWriter.Create(name + ".xml", settings);
            writer.WriteStartElement(name);
            return writer;
        }

        /// <summary>
        /// Writes neuron element with its weights and threshold (null when neuron has none)
        /// </summary>
        internal static void writeNeuron(XmlWriter writer, double[] weights, double? threshold)
        {
            writer.WriteStartElement("neuron");
            if (threshold.HasValue)
                writer.WriteAttributeString("threshold", XmlConvert.ToString(threshold.Value));
            foreach (double w in weights)
                writer.WriteElementString("weight", XmlConvert.ToString(w));
            writer.WriteEndElement();
        }

    }
}
