using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace NeuralNetworks
{
    public class Utilities
    {

        public static void NeuronListToDataGridView(List<Neuron> neuronList, DataGridView dgv)
        {
            //aggiorno il numero di righe di dgv con quello di neuronList
            dgv.RowCount = neuronList.Count;

            for (int i = 0; i < dgv.RowCount; i++)
            {
                dgv.Rows[i].HeaderCell.Value = i.ToString();
                dgv[0, i].Value = neuronList[i].Value;
            }

        }

        public static void DataGridViewToDoubleList(DataGridView dgv, ref List<double> list)
        {
            // A null list is created and filled with Add. A list passed in is overwritten by
            // index, so it must already hold at least RowCount items.
            bool firstTime = list == null;
            if (firstTime)
            {
                list = new List<double>(dgv.RowCount);
            }
            double value = 0;
            for (int i = 0; i < dgv.RowCount; i++)
            {
                // Lower-casing makes "Random" or "RANDOM" count as random too. Every cell must
                // hold a value.
                string s = dgv[0, i].Value.ToString().ToLower();
                //se il campo è random generare randomicamente (crypto) un numero da 0 a 1
                if (s == "random")
                {
                    value = CryptoRandom.NextDouble();
                }
                else
                {
                    value = Convert.ToDouble(s);
                }
                if (firstTime)
                {
                    list.Add(value);
                }
                else
                {
                    list[i] = value;
                }
            }
        }

        public static List<double> RulesToDoubleList(List<double> input, DataGridView dgvRules)
        {
            //lista di ritorno della funzione
            List<double> doubleList = new List<double>();
            //parso la griglia delle regole
            for (int i = 0; i < dgvRules.RowCount; i++)
            {
                //rimozione degli spazi vuoti
                string s = dgvRules[0, i].Value.ToString().Replace(" ", "");
                //intero rappresentante la posizione di un elemento
                //nel vettore di ingresso
                int value;
                //se la stringa è composta da soli numeri, trattasi di regola del tipo X
                if (int.TryParse(s, out value))
                {
                    // A plain number is an index into input, e.g. rule "2" yields input[2].
                    doubleList.Add(input[value]);
                }
                else
                {
                    //intero rappresentante la posizione del secondo
                    //elemento nel vettore di input
                    int value1;
                    //indice dove si trova l'operazione
                    int n = s.IndexOfAny(new char[] { '+', '-', '*' });
                    // IndexOfAny takes the first operator found, so "0+1" yields input[0] +
                    // input[1]. Spaces were removed above, so "0 + 1" works the same.
                    if (n >= 0)
                    {
                        //riempio value e value1
                        if (int.TryParse(s.Substring(0, n), out value) &&
                            int.TryParse(s.Substring(n + 1), out value1))
                        {
                            // No default is needed, since only these three characters can be found
                            // at n.
                            switch (s[n])
                            {
                                case '+':
                                    doubleList.Add(input[value] + input[value1]);
                                    break;
                                case '-':
                                    doubleList.Add(input[value] - input[value1]);
                                    break;
                                case '*':
                                    doubleList.Add(input[value] * input[value1]);
                                    break;
                            }

                        }
                        //se le regole non sono rispettate -> errore
                        else
                        {
                            throw new ArgumentException("Regola non valida");
                        }
                    }
                    //se le regole non coincidono -> eccezione di argomento
                    else
                    {
                        throw new ArgumentException("Regola non valida");
                    }
                }
            }
            return doubleList;
        }

        private static List<double> StringToDoubleList(string s)
        {
            List<double> dl = new List<double>();
            // Values are separated by semicolons, e.g. "0;1" gives [0, 1]. Trim only strips the
            // outer whitespace, and each item must convert to a double.
            string[] items = s.Trim().Split(';');

            foreach (string item in items)
            {
                dl.Add(Convert.ToDouble(item));
            }
            return dl;

        }
        private static int contaSet;
        /// <summary>
        /// contaSet is a static cursor shared by every call. Each call takes the next row with both
        /// cells filled and wraps to the first row after the last, so the samples are used in
        /// rotation. Rows with an empty cell are skipped.
        /// </summary>
        public static void SetInOutToDoubleLists(DataGridView dgvSetInOut, ref List<double> input, ref List<double> output)
        {
            //eventuali righe saltate
            while (contaSet < dgvSetInOut.RowCount &&
                (dgvSetInOut[0, contaSet].Value == null || dgvSetInOut[1, contaSet].Value == null))
            {
                contaSet++;
            }
            //se il conto dei sets è arrivato fino alla fine
            //si riparte da 0 (a continuare la rotazione dei campioni del set)
            if (contaSet >= dgvSetInOut.RowCount)
            {
                contaSet = 0;
                //di nuovo eventuali righe saltate, ora dall'inizio
                while (contaSet < dgvSetInOut.RowCount &&
                    (dgvSetInOut[0, contaSet].Value == null || dgvSetInOut[1, contaSet].Value == null))
                {
                    contaSet++;
                }
            }
            //assegno alle liste input e output quelle del set
            input = StringToDoubleList(dgvSetInOut[0, contaSet].Value.ToString());
            output = StringToDoubleList(dgvSetInOut[1, contaSet].Value.ToString());

            // Advance after reading, so the next call starts from the following row.
            contaSet++;
        }

        public static void NeuralNetworkToPictureBox(NeuralNetwork net, PictureBox pbx, bool viewWeight, float diametro, bool markOutput = false)
        {
            if (net == null) return;

            float last_x = 0;
            float last_y = 0;

            float radius = diametro / 2;

            // Drawing goes straight to the control surface, so a repaint of the PictureBox clears
            // it.
            Graphics g = pbx.CreateGraphics();
            Font font_layer = new Font("Arial", 11f, FontStyle.Bold);
            Font font_weight = new Font("Arial", 8f);
            Font font_value = new Font("Arial", diametro / 5, FontStyle.Bold);
            g.Clear(Color.White);
            g.SmoothingMode = SmoothingMode.HighQuality;

            int num_layer = net.Layers.Count;

            //calcolo dello spazio orizzontale tra 2 layer contigui
            float spacing_layer = (pbx.ClientSize.Width - (diametro * 2)) / (num_layer - 1);
            float spacing_neuron;
            if (viewWeight) spacing_neuron = radius * 4;
            else spacing_neuron = radius * 3;
            last_x = radius;
            //scorrimento e stampa dell'NN layer per layer
            for (int i = 0; i < num_layer; i++)
            {
                Layer layer = net.Layers[i];

                Brush sb = Brushes.Lavender;
                if (i == 0) sb = Brushes.OldLace;
                else if (i == num_layer - 1) sb = Brushes.Honeydew;

                // A new pen is created for each layer and disposed at the end of that layer.
                Pen pen = markOutput && (i == num_layer - 1) ? new Pen(Color.Red, 5) : new Pen(Color.Black, 2);

                g.DrawString("Layer " + i, font_layer, Brushes.Blue, last_x, radius);
                //posizione y-esima per primo neurone del layer
                last_y = ((pbx.Height - spacing_neuron * layer.Neurons.Count) / 2) + (diametro);
                for (int j = 0; j < layer.Neurons.Count; j++)
                {
                    //stampa linee di collegamento ai neuroni del layer successivo
                    if (i < num_layer - 1)
                    {

                        // The extra radius makes l_y the centre of the first neuron in the next
                        // layer, matching y1 computed from this layer.
                        float l_y = ((pbx.Height - spacing_neuron * net.Layers[i + 1].Neurons.Count) / 2) + (diametro) + radius;
                        for (int k = 0; k < net.Layers[i + 1].Neurons.Count; k++)
                        {
                            float x1 = last_x + radius;
                            float y1 = last_y + radius;
                            float x2 = last_x + radius + spacing_layer;
                            float y2 = l_y + spacing_neuron * k;
                            g.DrawLine(Pens.Black, x1, y1, x2, y2);

                            if (viewWeight)
                            {
                                // x2 - x1 equals spacing_layer, so the slope is finite whenever
                                // there is more than one layer. The label sits back along the line
                                // from the target end.
                                double angolo = Math.Atan((y2 - y1) / (x2 - x1));
                                // Dendrites[j] of neuron k in the next layer holds the weight of
                                // the link coming from neuron j of this layer.
                                string weight = net.Layers[i + 1].Neurons[k].Dendrites[j].Weight.ToString("0.00");
                                g.DrawString(weight, font_weight, Brushes.Brown,
                                    (float)(x2 - ((diametro + 12) * Math.Cos(angolo))),
                                    (float)(y2 - (diametro * Math.Sin(angolo)) - 8));
                            }
                        }

                    }
                    g.DrawEllipse(pen, last_x, last_y, diametro, diametro);
                    // Filling after the outline paints over the inner half of the pen stroke.
                    g.FillEllipse(sb, last_x, last_y, diametro, diametro);
                    g.DrawString(layer.Neurons[j].Value.ToString("0.00"), font_value, Brushes.Black,
                        (last_x + radius - diametro / 3.3f), (last_y + radius - diametro / 6));



                    //aggiorno posizione y del neurone
                    last_y += spacing_neuron;

                }
                //aggiorno posizione x del layer
                last_x += spacing_layer;
                pen.Dispose();
            }
            font_layer.Dispose();
            font_weight.Dispose();
            font_value.Dispose();
            g.Dispose();
        }
    }

}
