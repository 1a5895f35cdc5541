/*
 * Tests the list-based NeuralNetwork and the Utilities helpers that move data between it and
 * WinForms controls. They cover XOR training through Train and Run, argument checks, writing and
 * reading DataGridView cells, rule rows, stepping through training rows, and drawing on a
 * PictureBox. Grids are built in code.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NeuralNetworks;
using Xunit;

namespace NeuralNetworks.Tests
{
    public class NeuralNetworkTests
    {
        static readonly double[][] xorIn = { new double[] { 0, 0 }, new double[] { 0, 1 }, new double[] { 1, 0 }, new double[] { 1, 1 } };
        static readonly double[] xorOut = { 0, 1, 1, 0 };

        /// <summary>
        /// Builds a 2-2-1 network with learning rate 0.5 and fixed weights and biases. Layers[1] is
        /// the hidden layer, and Dendrites[k] holds a neuron's weight from neuron k of the layer
        /// before.
        /// </summary>
        static NeuralNetwork xorNetwork()
        {
            NeuralNetwork net = new NeuralNetwork(0.5, new int[] { 2, 2, 1 });
            double[][] hidden = { new double[] { 1, -0.8 }, new double[] { 0.6, -0.1 } };
            double[] hiddenBias = { -0.7, -0.4 };
            for (int j = 0; j < 2; j++)
            {
                net.Layers[1].Neurons[j].Bias = hiddenBias[j];
                for (int k = 0; k < 2; k++)
                    net.Layers[1].Neurons[j].Dendrites[k].Weight = hidden[j][k];
                net.Layers[2].Neurons[0].Dendrites[j].Weight = j == 0 ? -1 : 0.5;
            }
            net.Layers[2].Neurons[0].Bias = -0.6;
            return net;
        }

        [Fact]
        public void LearnsXorThroughTrainAndRun()
        {
            NeuralNetwork net = xorNetwork();
            // Runs 10000 epochs of per-pattern Train calls. Each Run output must then lie within
            // 0.1 of its target.
            for (int epoch = 0; epoch < 10000; epoch++)
                for (int p = 0; p < 4; p++)
                    net.Train(new List<double>(xorIn[p]), new List<double> { xorOut[p] });

            for (int p = 0; p < 4; p++)
                Assert.InRange(Math.Abs(net.Run(new List<double>(xorIn[p]))[0] - xorOut[p]), 0, 0.1);
        }

        [Fact]
        public void RejectsWrongShapesAndLearningRate()
        {
            Assert.Throws<ArgumentException>(() => new NeuralNetwork(0.5, new int[] { 2 }));
            Assert.Throws<ArgumentException>(() => new NeuralNetwork(0, new int[] { 2, 1 }));
            Assert.Throws<ArgumentException>(() => new NeuralNetwork(1.5, new int[] { 2, 1 }));
            // Rates 0 and 1.5 are rejected and 1 is accepted. A single layer is rejected as well.
            new NeuralNetwork(1, new int[] { 2, 1 });

            NeuralNetwork net = new NeuralNetwork(0.5, new int[] { 2, 1 });
            // Run and Train reject a null list and any list whose length differs from the input or
            // output layer size.
            Assert.Throws<ArgumentException>(() => net.Run(null));
            Assert.Throws<ArgumentException>(() => net.Run(new List<double> { 1 }));
            Assert.Throws<ArgumentException>(() => net.Train(new List<double> { 1 }, new List<double> { 1 }));
            Assert.Throws<ArgumentException>(() => net.Train(null, new List<double> { 1 }));
            Assert.Throws<ArgumentException>(() => net.Train(new List<double> { 1, 0 }, new List<double> { 1, 0 }));
            Assert.Throws<ArgumentException>(() => net.Train(new List<double> { 1, 0 }, null));
        }

        /// <summary>
        /// Builds a one-column grid. Turning off AllowUserToAddRows keeps out the empty new-row
        /// line, so RowCount equals the number of cells given.
        /// </summary>
        static DataGridView grid(params object[] cells)
        {
            DataGridView dgv = new DataGridView();
            dgv.AllowUserToAddRows = false;
            dgv.ColumnCount = 1;
            foreach (object c in cells)
                dgv.Rows.Add(c);
            return dgv;
        }

        [Fact]
        public void FillsGridWithNeuronValues()
        {
            List<Neuron> neurons = new List<Neuron> { new Neuron { Value = 0.25 }, new Neuron { Value = 0.75 } };
            DataGridView dgv = grid();
            Utilities.NeuronListToDataGridView(neurons, dgv);

            Assert.Equal(2, dgv.RowCount);
            Assert.Equal(0.25, dgv[0, 0].Value);
            Assert.Equal(0.75, dgv[0, 1].Value);
            // The row header holds the zero-based row index as text, so the second row shows "1".
            Assert.Equal("1", dgv.Rows[1].HeaderCell.Value);
        }

        [Fact]
        public void ReadsNumbersAndRandomFromGrid()
        {
            DataGridView dgv = grid("2", "RANDOM", "-1");
            List<double> list = null;
            // A null list passed by ref comes back created. "RANDOM" becomes a number the test
            // expects between 0 and just under 1.
            Utilities.DataGridViewToDoubleList(dgv, ref list);
            Assert.Equal(3, list.Count);
            Assert.Equal(2.0, list[0]);
            Assert.InRange(list[1], 0.0, 0.9999999999);
            Assert.Equal(-1.0, list[2]);

            List<double> existing = new List<double> { 9, 9, 9 };
            List<double> same = existing;
            dgv[0, 0].Value = "5";
            // An existing list is reused as the same object and overwritten in place: 9,9,9
            // becomes 5, a random value, -1.
            Utilities.DataGridViewToDoubleList(dgv, ref existing);
            Assert.Same(same, existing);
            Assert.Equal(5.0, existing[0]);
            Assert.Equal(-1.0, existing[2]);
        }

        [Fact]
        public void ReadsRulesAndRejectsUnreadableOnes()
        {
            List<double> input = new List<double> { 1, 2, 3 };
            // A plain number reads the input at that index, so "2" gives input[2] = 3. "a op b"
            // combines the inputs at a and b: "0 + 1" gives 1+2 = 3, "1*2" gives 2*3 = 6, and
            // "0-1" gives 1-2 = -1.
            Assert.Equal(new List<double> { 3, 3, 6, -1 }, Utilities.RulesToDoubleList(input, grid("2", "0 + 1", "1*2", "0-1")));

            // Division and non-numeric operands are refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => Utilities.RulesToDoubleList(input, grid("1/2")));
            Assert.Throws<ArgumentException>(() => Utilities.RulesToDoubleList(input, grid("a+1")));
        }

        [Fact]
        public void ReadsTrainingSetsSkippingEmptyRowsAndWrapping()
        {
            DataGridView dgv = new DataGridView();
            dgv.ColumnCount = 2;
            dgv.Rows.Add("1;0", "1");
            dgv.Rows.Add();
            dgv.Rows.Add("0;1", "0");
            List<double> input = null, output = null;

            // Cells hold ';'-separated inputs and the targets. Each call moves to the next
            // non-empty row and skips the empty middle row.
            Utilities.SetInOutToDoubleLists(dgv, ref input, ref output);
            Assert.Equal(new List<double> { 1, 0 }, input);
            Assert.Equal(new List<double> { 1 }, output);

            Utilities.SetInOutToDoubleLists(dgv, ref input, ref output);
            Assert.Equal(new List<double> { 0, 1 }, input);
            Assert.Equal(new List<double> { 0 }, output);

            // After the last filled row, reading starts over from the top.
            Utilities.SetInOutToDoubleLists(dgv, ref input, ref output);
            Assert.Equal(new List<double> { 1, 0 }, input);

            // prvy riadok je teraz prazdny: po pretoceni sa preskakuje tiez
            dgv[0, 0].Value = null;
            // The first call moves on to row 2. The second wraps, passes the now-empty row 0 and
            // the empty row 1, and lands on row 2 again.
            Utilities.SetInOutToDoubleLists(dgv, ref input, ref output);
            Utilities.SetInOutToDoubleLists(dgv, ref input, ref output);
            Assert.Equal(new List<double> { 0, 1 }, input);
        }

        [Fact]
        public void DrawsTrainedNetworkOnShownForm()
        {
            NeuralNetwork net = xorNetwork();
            net.Train(new List<double> { 1, 0 }, new List<double> { 1 });
            using (Form form = new Form())
            {
                PictureBox pbx = new PictureBox { Width = 400, Height = 300 };
                form.Controls.Add(pbx);
                form.Show();
                // There are no assertions: drawing with the flags set and unset only has to finish
                // without throwing on a shown form.
                Utilities.NeuralNetworkToPictureBox(net, pbx, true, 40, true);
                Utilities.NeuralNetworkToPictureBox(net, pbx, false, 30);
            }
        }
    }
}
