/*
 * Console demo runner that selects one training task by its first command-line argument and then
 * waits for a line of input. Each task builds a network and a small in-memory data set, trains it
 * with one of the learning classes, and prints errors, timings or network outputs through
 * testSiete and helper. Some tasks also write weights to text files in the working directory.
 * learningTest differs from the others: it times six learners, each over twenty runs, on a single
 * shared network whose weights are re-randomized before every run.
 */
using System;
using NeuralNetworks.Networks;
using NeuralNetworks.Functions;
using NeuralNetworks.Neurons;
using NeuralNetworks.Layers;
using NeuralNetworks.Learning;

namespace NeuralNetworks
{
    class Program
    {
        static void Main(string[] args)
        {
            // With no argument the cascade-correlation demo runs; an unknown name only prints the
            // list of known tasks.
            switch (args.Length > 0 ? args[0] : "cascadeCorrelation")
            {
                case "cascadeCorrelation": cascadeCorrelation(); break;
                case "learningTest": learningTest(); break;
                case "SOM": SOM(); break;
                case "deltaRule": deltaRule(); break;
                case "sinus": sinus(); break;
                case "xor": xor(); break;
                case "perceptron": perceptron(); break;
                case "perceptron3DXOR": perceptron3DXOR(); break;
                case "vysokyVystup": vysokyVystup(); break;
                case "hopfield": hopfield(); break;
                default:
                    Console.WriteLine("Neznama uloha. Zname ulohy: cascadeCorrelation, learningTest, SOM, deltaRule, sinus, xor, perceptron, perceptron3DXOR, vysokyVystup, hopfield");
                    break;
            }
            Console.WriteLine("Press any key to continue...");
            // ReadLine keeps the console window open until Enter is pressed.
            Console.ReadLine();
        }


        #region statické metody pre riešenie problémov

        static void cascadeCorrelation()
        {
            sigmoidActivationFunction sig = new sigmoidActivationFunction(0.7);

            // Two inputs and one output, trained below on the XOR truth table.
            cascadeNetwork cnetwork = new cascadeNetwork(2, 1, sig);
            NeuralNetworks.Learning.cascadeCorrelation cc = new NeuralNetworks.Learning.cascadeCorrelation(cnetwork);
            cnetwork.randomize(-1, 1);

            //data na ucenie siete
            int iterations = 10000;
            double minError = 0.001;

            const int N = 4;
            double[][] inputs = new double[N][]{
            new double[]{1,1},
            new double[]{1,0},
            new double[]{0,1},
            new double[]{0,0}
            };

            double[][] outputs = new double[N][]{
                new double[]{0},
                new double[]{1},
                new double[]{1},
                new double[]{0}
            };


            testSiete(inputs,cnetwork);
            // Weights are saved before and after learning to before.txt and after.txt, relative to
            // the working directory, so the two files can be compared.
            helper.saveWeights(helper.getWeights(cnetwork), @".\before.txt");

            // Receives a cycle limit of 10000 and a target error of 0.001; the returned error is
            // printed.
            double error = cc.learn(inputs, outputs, iterations, minError);

            Console.WriteLine("Chyba siete: " + error);
            // Read after learning, because cascade learning may change the number of layers.
            Console.WriteLine("Pocet vrstiev siete: " + cnetwork.NLayers);

            testSiete(inputs, cnetwork);
            helper.saveWeights(helper.getWeights(cnetwork), @".\after.txt");

        }

        static void learningTest()
        {
            DateTime time1 = DateTime.Now;
            DateTime time2 = DateTime.Now;


            // One input, 20 hidden neurons and one output; every learner below trains this same
            // network object.
            int[] nNeurons = new int[]{1,20,1};
            double a = 0.2;

            sigmoidActivationFunction sig = new sigmoidActivationFunction(a);
            backPropagationNetwork network = new backPropagationNetwork(nNeurons, sig);


            int iterations = 25000;
            double learningRate = 0.25;

            int maxN = 20;
            double error = 0;
            int nRuns = 20;



            double[][] inputs = new double[maxN][];
            double[][] outputs = new double[maxN][];

            double max = Math.PI;
            double step = max / maxN;
            double v = 0;
            // Builds 20 sine samples: x runs 0, π/20, 2π/20 … 19π/20 (about 2.985), so π itself is
            // never sampled.
            for (int i = 0; i < maxN; i++)
            {
                inputs[i] = new double[] { v };
                outputs[i] = new double[] { Math.Sin(v)};
                v += step;
            }


            //intializácie váh
            double minWeight = 0.01;
            double maxWeight = 0.5;

            double avarageError = 0;
            double maxErrorObserved = 0;
            double minErrorObserved = 0;
            double sumErrorObserved = 0;
        

            variableLearningRate VLR;
            backPropagationLearning BP;
            momentumLearning M;
            batchBackPropagation BBP;
            batchMomentum BM;
            deltaBarDelta DBD;



            //adaptive learning rate
            Console.WriteLine("Variable learning rate");
            maxErrorObserved = 0;
            // Starts at double.MaxValue so the first run's error always replaces it; the four
            // statistics are reset before each learner.
            minErrorObserved = double.MaxValue;
            avarageError = 0;
            sumErrorObserved = 0;
            // Gives VLR a definite value for the compiler, because VLR.LearningRate is read after
            // the loop, which the compiler cannot prove runs.
            VLR = new variableLearningRate(network);
            time1 = DateTime.Now;
            for (int i = 0; i < nRuns; i++)
            {
                VLR = new variableLearningRate(network);
                VLR.LearningRate = learningRate;
                // Re-randomizing in [0.01, 0.5] before each run is needed because the network is
                // shared; without it, each run would continue from the previous learner's trained
                // weights.
                network.randomize(minWeight, maxWeight);
                // A target error of 0 is passed with 25000 cycles; the returned error feeds min,
                // max and the running sum.
                error = VLR.learn(inputs, outputs, iterations, 0);

                if (error > maxErrorObserved) maxErrorObserved = error;
                if (error < minErrorObserved) minErrorObserved = error;
                sumErrorObserved += error;
            }
            // The measured span covers all 20 runs, including randomization and learner
            // construction, not a single run.
            time2 = DateTime.Now;
            Console.WriteLine("Pocet cyklov ucenia: {0}\nCas ucenia: ", iterations);
            Console.WriteLine(time2 - time1);
            Console.WriteLine("min error: " + minErrorObserved);
            Console.WriteLine("max error: " + maxErrorObserved);
            // Mean over nRuns = 20 final errors.
            avarageError = sumErrorObserved / nRuns;
            Console.WriteLine("mean error: " + avarageError);
            // Prints the rate held by the last run's learner after its training; this line is
            // printed only for this learner.
            Console.WriteLine("Learning rate: " + VLR.LearningRate);
            Console.WriteLine();


            //back propagation
            Console.WriteLine("Back propagation");
            maxErrorObserved = 0;
            minErrorObserved = double.MaxValue;
            avarageError = 0;
            sumErrorObserved = 0;
            time1 = DateTime.Now;
            for (int i = 0; i < nRuns; i++)
            {
                // Each run gets a new learner object as well as new weights.
                BP = new backPropagationLearning(network);
                BP.LearningRate = learningRate;
                network.randomize(minWeight, maxWeight);
                error = BP.learn(inputs, outputs, iterations, 0);

                if (error > maxErrorObserved) maxErrorObserved = error;
                if (error < minErrorObserved) minErrorObserved = error;
                sumErrorObserved += error;
            }
            time2 = DateTime.Now;
            Console.WriteLine("Pocet cyklov ucenia: {0}\nCas ucenia: ", iterations);
            Console.WriteLine(time2 - time1);
            Console.WriteLine("min error: " + minErrorObserved);
            Console.WriteLine("max error: " + maxErrorObserved);
            avarageError = sumErrorObserved / nRuns;
            Console.WriteLine("mean error: " + avarageError);
            Console.WriteLine();


            //momentum back propagation
            Console.WriteLine("Momentum learning");
            maxErrorObserved = 0;
            minErrorObserved = double.MaxValue;
            avarageError = 0;
            sumErrorObserved = 0;
            time1 = DateTime.Now;
            for (int i = 0; i < nRuns; i++)
            {
                // Momentum learning with the same rate, data and cycle count, so only the learning
                // rule differs between blocks.
                M = new momentumLearning(network);
                M.LearningRate = learningRate;
                network.randomize(minWeight, maxWeight);
                error = M.learn(inputs, outputs, iterations, 0);

                if (error > maxErrorObserved) maxErrorObserved = error;
                if (error < minErrorObserved) minErrorObserved = error;
                sumErrorObserved += error;
            }
            time2 = DateTime.Now;
            Console.WriteLine("Pocet cyklov ucenia: {0}\nCas ucenia: ", iterations);
            Console.WriteLine(time2 - time1);
            Console.WriteLine("min error: " + minErrorObserved);
            Console.WriteLine("max error: " + maxErrorObserved);
            avarageError = sumErrorObserved / nRuns;
            Console.WriteLine("mean error: " + avarageError);
            Console.WriteLine();


            //batchBackpropagation
            Console.WriteLine("Batch back propagation");
            maxErrorObserved = 0;
            minErrorObserved = double.MaxValue;
            avarageError = 0;
            sumErrorObserved = 0;
            time1 = DateTime.Now;
            for (int i = 0; i < nRuns; i++)
            {
                // Batch variant: weights change from accumulated sums instead of after every
                // pattern.
                BBP = new batchBackPropagation(network);
                BBP.LearningRate = learningRate;
                network.randomize(minWeight, maxWeight);
                error = BBP.learn(inputs, outputs, iterations, 0);

                if (error > maxErrorObserved) maxErrorObserved = error;
                if (error < minErrorObserved) minErrorObserved = error;
                sumErrorObserved += error;
            }
            time2 = DateTime.Now;
            Console.WriteLine("Pocet cyklov ucenia: {0}\nCas ucenia: ", iterations);
            Console.WriteLine(time2 - time1);
            Console.WriteLine("min error: " + minErrorObserved);
            Console.WriteLine("max error: " + maxErrorObserved);
            avarageError = sumErrorObserved / nRuns;
            Console.WriteLine("mean error: " + avarageError);
            Console.WriteLine();


            //batchMomentum
            Console.WriteLine("Batch momentum");
            maxErrorObserved = 0;
            minErrorObserved = double.MaxValue;
            avarageError = 0;
            sumErrorObserved = 0;
            time1 = DateTime.Now;
            for (int i = 0; i < nRuns; i++)
            {
                // Only LearningRate is set, so batchMomentum keeps its default momentum of 0.4.
                BM = new batchMomentum(network);
                BM.LearningRate = learningRate;
                network.randomize(minWeight, maxWeight);
                error = BM.learn(inputs, outputs, iterations, 0);

                if (error > maxErrorObserved) maxErrorObserved = error;
                if (error < minErrorObserved) minErrorObserved = error;
                sumErrorObserved += error;
            }
            time2 = DateTime.Now;
            Console.WriteLine("Pocet cyklov ucenia: {0}\nCas ucenia: ", iterations);
            Console.WriteLine(time2 - time1);
            Console.WriteLine("min error: " + minErrorObserved);
            Console.WriteLine("max error: " + maxErrorObserved);
            avarageError = sumErrorObserved / nRuns;
            Console.WriteLine("mean error: " + avarageError);
            Console.WriteLine();

            //deltaBarDelta
            Console.WriteLine("Delta-bar-delta");
            maxErrorObserved = 0;
            minErrorObserved = double.MaxValue;
            avarageError = 0;
            sumErrorObserved = 0;

            time1 = DateTime.Now;
            for (int i = 0; i < nRuns; i++)
            {
                // Delta-bar-delta closes the comparison under the same settings.
                DBD = new deltaBarDelta(network);
                DBD.LearningRate = learningRate;
                network.randomize(minWeight, maxWeight);
                error = DBD.learn(inputs, outputs, iterations, 0);

                if (error > maxErrorObserved) maxErrorObserved = error;
                if (error < minErrorObserved) minErrorObserved = error;
                sumErrorObserved += error;
            }
            time2 = DateTime.Now;
            Console.WriteLine("Pocet cyklov ucenia: {0}\nCas ucenia: ", iterations);
            Console.WriteLine(time2 - time1);
            Console.WriteLine("min error: " + minErrorObserved);
            Console.WriteLine("max error: " + maxErrorObserved);
            avarageError = sumErrorObserved / nRuns;
            Console.WriteLine("mean error: " + avarageError);
            Console.WriteLine();
        }

        static void SOM()
        {
            // p1 is passed to positionLayer as the neuron for a layer of 100 neurons with 3 inputs
            // each; distances use the Euclidean metric.
            positionNeuron p1 = new positionNeuron(3, new euclideanDistance());
            positionLayer pl = new positionLayer(100, 3, p1);

            inputLayer inL = new inputLayer(3);
            SOMNetwork som = new SOMNetwork();

            som.addLayer(inL);
            som.addLayer(pl);
            // Weights start in [0, 1], the same range as the colour components below.
            som.randomize(0, 1);

            //farby na ucenie mapy
            double[][] inputs = new double[][]{
                new double[]{1,0,0},
                new double[]{0,1,0},
                new double[]{0,0,1},
                new double[]{1,1,0},
                new double[]{0,1,1},
                new double[]{1,0,1}
            };

            SOMLearning learn = new SOMLearning(som);
            learn.LearningRate = 0.5;
            // 1000 learning cycles at rate 0.5; the printed value is what learn returns.
            Console.WriteLine("Chyba siete: {0}", learn.learn(inputs, 1000));

            for (int i = 0; i < inputs.Length; i++)
            {
                // The returned index selects the neuron whose weights are printed beside the
                // input, which shows how closely the map matches each colour.
                int bmu = pl.BMU(inputs[i]);
                Console.Write("Vstup:  ");
                helper.printArray(inputs[i]);
                Console.Write("BMU {0}: ", bmu);
                helper.printArray(pl.getNeuron(bmu).getWeights());
            }
        }

        static void deltaRule()
        {
            feedForwardNetwork network = new feedForwardNetwork();

            inputLayer input = new inputLayer(2);
            // A single neuron with 2 inputs and a tanh activation forms the only non-input layer.
            feedForwardNeuron n = new feedForwardNeuron(2, 0, new hyperbolicTangensActivationFunction(0.7));
            feedForwardLayer fl = new feedForwardLayer(1, 2, n);

            network.addLayer(input);
            network.addLayer(fl);
            // randomize(0, 0) starts every weight at zero.
            network.randomize(0, 0);

            deltaRuleLearning perc = new deltaRuleLearning(network);

            //data na ucenie siete
            const int N = 4;
            double[][] inputs = new double[N][]{
            new double[]{0,0},
            new double[]{0,1},
            new double[]{1,1},
            new double[]{1,0}
            };

            // Targets are the logical OR of the two inputs.
            double[][] outputs = new double[N][]{
                new double[]{0},
                new double[]{1},
                new double[]{1},
                new double[]{1}
            };

            int iterations = 2000;

            testSiete(inputs, network);
            perc.LearningRate = 0.4;
            // 2000 cycles at rate 0.4 with target error 0; outputs are printed before and after to
            // show the effect.
            perc.learn(inputs, outputs, iterations, 0);
            testSiete(inputs, network);
        }

        static void sinus()
        {
            DateTime time1 = DateTime.Now;
            DateTime time2 = DateTime.Now;


            int[] nNeurons = new int[] { 1, 20, 1 };
            double a = 0.2;

            sigmoidActivationFunction sig = new sigmoidActivationFunction(a);
            backPropagationNetwork network = new backPropagationNetwork(nNeurons, sig);
            network.randomize(0.01, 0.5);


            int iterations = 15000;
            double learningRate = 0.25;

            int maxN = 20;
            double[][] inputs = new double[maxN][];
            double[][] outputs = new double[maxN][];

            double max = Math.PI;
            double step = max / maxN;
            double v = 0;
            for (int i = 0; i < maxN; i++)
            {
                inputs[i] = new double[] { v };
                outputs[i] = new double[] { Math.Sin(v) };
                v += step;
            }


            // Improved resilient propagation on the same sine samples as learningTest, with 15000
            // cycles.
            improvedResilientPropagation irprop = new improvedResilientPropagation(network);
            irprop.LearningRate = learningRate;
            time1 = DateTime.Now;
            Console.WriteLine("Chyba siete: {0}", irprop.learn(inputs, outputs, iterations, 0));
            time2 = DateTime.Now;
            Console.WriteLine("Pocet cyklov ucenia: {0}\nCas ucenia: ", iterations);
            Console.WriteLine(time2 - time1);
            Console.WriteLine();

            Console.WriteLine("       x        output     Sin(x)      E    ");
            Console.WriteLine("-------------------------------------------------");
            double networkOutput = 0;
            double OutputSin = 0;
            // Tests 100 points x = i·π/100 from 0 to 0.99π, denser than the 20 training points, so
            // the table also shows the fit between samples; E is |output − sin(x)|.
            for (int i = 0; i < 100; i++)
            {
                networkOutput = network.output(new double[] { i * (max / 100) })[0];
                OutputSin = Math.Sin(i * (max / 100));
                // Each column is right-aligned in 10 characters; x is shown with up to 2 decimals
                // and the rest with up to 4.
                Console.WriteLine("{0,10:0.##} {1,10:0.####} {2,10:0.####} {3,10:0.####}",
                    i * (max / 100),
                    networkOutput,
                    OutputSin,
                    Math.Abs(networkOutput - OutputSin)
                    );
            }
        }

        static void xor()
        {
            DateTime time1 = DateTime.Now;
            DateTime time2 = DateTime.Now;


            int[] nNeurons = new int[] { 2, 2, 1 };

            // A 2-2-1 network built without an explicit activation function.
            backPropagationNetwork network = new backPropagationNetwork(nNeurons);
            network.randomize(-1, 1);


            int iterations = 10000;
            double learningRate = 0.25;
            double minError = 0.001;

            const int N = 4;
            double[][] inputs = new double[N][]{
            new double[]{1,1},
            new double[]{1,0},
            new double[]{0,1},
            new double[]{0,0}
            };

            double[][] outputs = new double[N][]{
                new double[]{0},
                new double[]{1},
                new double[]{1},
                new double[]{0}
            };
            

            // Batch back-propagation with a target error of 0.001.
            batchBackPropagation learn = new batchBackPropagation(network);
            learn.LearningRate = learningRate;

            time1 = DateTime.Now;
            Console.WriteLine("Chyba siete: {0}", learn.learn(inputs, outputs, iterations, minError));
            time2 = DateTime.Now;
            Console.WriteLine("Pocet cyklov ucenia: {0}\nCas ucenia: ", iterations);
            Console.WriteLine(time2 - time1);
            // Iteration is printed next to the 10000 limit to show how many cycles were actually
            // performed.
            Console.WriteLine("Pocet vykonanych cyklov: " +  learn.Iteration);

            testSiete(inputs, network);

            // Final weights go to weights.txt in the working directory.
            helper.saveWeights(helper.getWeights(network), @".\weights.txt");
        }

        static void perceptron()
        {
            // Two inputs and one output; weights start in [0, 0.1].
            perceptronNetwork network = new perceptronNetwork(new int[] { 2, 1 });
            network.randomize(0, 0.1);

            double[][] inputs= new double[4][];
            inputs[0] = new double[] { 0, 0 };
            inputs[1] = new double[] { 0, 1 };
            inputs[2] = new double[] { 1, 1 };
            inputs[3] = new double[] { 1, 0 };
                    
            // Targets are OR again, which a single linear threshold can separate.
            double[][] outputs = new double[4][];
            outputs[0] = new double[]{0};
            outputs[1] = new double[]{1};
            outputs[2] = new double[] { 1 };
            outputs[3] = new double[] { 1 };


            testSiete(inputs, network);
            Console.WriteLine("\n****************************************************\n");

            perceptronLearning PL = new perceptronLearning(network);
            PL.LearningRate = 0.3;
            // 150 cycles at rate 0.3, target error 0.001.
            Console.WriteLine("Chyba siete: {0}", PL.learn(inputs, outputs, 150, 0.001));

            testSiete(inputs, network);
        }
         
        static void perceptron3DXOR()
        {
            perceptronNetwork network = new perceptronNetwork(new int[] { 3, 1 });
            network.randomize(0, 0.1);

            // The first two components follow XOR; the third is set only for (1,1,1), which makes
            // the classes linearly separable. For example, weights (1, 1, −3) with bias −0.5 give
            // −1.5, 0.5, 0.5 and −0.5 for the four patterns, matching targets 0, 1, 1, 0 by sign.
            double[][] inputs = new double[4][];
            
            inputs[0] = new double[] { 1, 1, 1 };                                          
            inputs[1] = new double[] { 1, 0, 0 };
            inputs[2] = new double[] { 0, 1, 0 };
            inputs[3] = new double[] { 0, 0, 0 };

            double[][] outputs = new double[4][];
            outputs[0] = new double[] { 0 };
            outputs[1] = new double[] { 1 };
            outputs[2] = new double[] { 1 };
            outputs[3] = new double[] { 0 };


            testSiete(inputs, network);
            Console.WriteLine("\n****************************************************\n");

            perceptronLearning PL = new perceptronLearning(network);
            PL.LearningRate = 0.3;
            Console.WriteLine("Chyba siete: {0}", PL.learn(inputs, outputs, 150, 0.001));

            testSiete(inputs, network);
        }

        static void vysokyVystup()
        {
            DateTime time1 = DateTime.Now;
            DateTime time2 = DateTime.Now;


            int[] nNeurons = new int[] { 1, 6, 1 };
            

            // Bipolar sigmoid and a linear function with steepness 0.8 are passed to the network
            // below. Targets of -20 and 40 lie outside the (-1, 1) range of a bipolar sigmoid, so
            // only the linear output can reach them.
            bipolarSigmoidActivationFunction bi = new bipolarSigmoidActivationFunction(0.1);
            linearActivationFunction linear = new linearActivationFunction();
            linear.Steepness = 0.8;
            linearOutputBackPropagationNetwork network = new linearOutputBackPropagationNetwork(nNeurons, bi, linear);
            // Weights start in [0, 0.1].
            network.randomize(0, 0.1);

            int iterations = 15000;
            double learningRate = 0.3;

            int N = 3;
            double[][] inputs = new double[N][];
            double[][] outputs = new double[N][];

            inputs[0] = new double[] { 1 };
            inputs[1] = new double[] { 2 };
            inputs[2] = new double[] { 3 };

            outputs[0] = new double[] { 1 };
            outputs[1] = new double[] { -20 };
            outputs[2] = new double[] { 40 };


            backPropagationLearning learn = new backPropagationLearning(network);
            learn.LearningRate = learningRate;

            time1 = DateTime.Now;
            // Per-pattern back-propagation, 15000 cycles, target error 0.001.
            Console.WriteLine("Chyba siete: {0}", learn.learn(inputs, outputs, iterations, 0.001));
            time2 = DateTime.Now;
            Console.WriteLine("Pocet cyklov ucenia: {0}\nCas ucenia: ", iterations);
            Console.WriteLine(time2 - time1);

            testSiete(inputs, network);
        }

        static void hopfield()
        {
            int numNeurons = 5;
            hopfieldNetwork network = new hopfieldNetwork(numNeurons);

            network.OutputThreshold = 20;

            //natrenujeme 2 vstupy do Hopfieldovej siete
            int numL = 2;
            // The two stored patterns are exact sign negatives of each other.
            double[][] train = new double[numL][];
            train[0] = new double[]{
                    1,  1, -1,  1,  1
            };
            train[1] = new double[]{
                    -1, -1, 1, -1, -1
            };

            hopfieldLearning h = new hopfieldLearning(network);
            // The first test below matches train[0] in sign except at the third component and uses
            // magnitudes other than 1.
            h.learn(train);
            
            //testujeme schopnost rozpoznavat chybny vstupy
            helper.printArray(network.output(new double[] {1.3,1.1,1.2,1,1}));

            // By sign, this input differs from train[0] in two places (2nd and 4th) and from
            // train[1] in three, so it lies nearer the first pattern.
            helper.printArray(network.output(new double[] { 1, -1, -1, -1, 1 }));

        }

        #endregion




        #region pomocne metody

        /// <summary>
        /// Metoda pre pomocu u testovania siete. Vypise vstupy a vystupy siete.
        /// </summary>
        static void testSiete(double[][] inputs, network siet)
        {
            Console.WriteLine("\n||||||||||||||||||||||||||||||\n");
            // On a jagged array GetLength(0) is the number of patterns; one block is printed per
            // pattern.
            for (int i = 0; i < inputs.GetLength(0); i++)
            {
                Console.Write("Vstup:  ");
                helper.printArray(inputs[i]);
                Console.Write("Vystup: ");
                // Runs the network on the pattern, so calling this before and after learning shows
                // the change in outputs.
                helper.printArray(siet.output(inputs[i]));
                Console.WriteLine("---------------------------");
            }
        }

        /// <summary>
        /// Vypise vahy neuronov siete.
        /// </summary>
        /// <param name="siet"></param>
        static void vahyNeuronov(feedForwardNetwork siet)
        {
            Console.WriteLine(" ********* vahy neuronov ********* ");
            layer L;

            //vrstvy
            for (int l = 1; l < siet.NLayers; l++)
            {
                // The loop starts at layer 1 and skips layer 0, as the learners do; each row is
                // tagged [layer,neuron] before its weights.
                L = siet.getLayer(l);

                //neurony
                for (int n = 0; n < L.getSize(); n++)
                {
                    Console.Write("[{0},{1}]", l, n);
                    helper.printArray(L.getNeuron(n).getWeights());
                }
            }
            Console.WriteLine(" ********* vahy neuronov ********* ");
        }
        #endregion
    }
}
