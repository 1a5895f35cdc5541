/*
 * Concrete activation functions, each pairing an output formula with its derivative, so learners
 * can call derivation on a raw argument or derivationFromOutput on a value already produced by
 * output. The step functions compare against the threshold and throw on any derivative request, so
 * they only suit rules that never ask for a slope. Sigmoid variants add threshold to the argument,
 * while the tanh, Gaussian and Elliot variants subtract it. The Gaussian and both Elliot classes
 * keep the base derivationFromOutput, which returns 1.
 */
using System;

namespace NeuralNetworks.Functions
{
    /// <summary>
    /// Skoková aktivacna funkcia
    /// </summary>
    public class perceptronActivationFunction : iActivationFunction
    {
        /// <summary>
        /// Returns 1 only when arg strictly exceeds threshold, so an arg equal to threshold gives
        /// 0.
        /// </summary>
        public override double output(double arg, double threshold) {
            if (arg > threshold) return 1;
            else return 0;
        }

        /// <summary>
        /// A step has no usable slope, so any learner that asks for a derivative stops with this
        /// exception.
        /// </summary>
        public override double derivation(double arg) {
            throw new Exception("Derivacia skokovej funkcie nie je mozna");
        }

        public override double derivationFromOutput(double arg) {
            throw new Exception("Derivacia skokovej funkcie nie je mozna");
        }
    }

    /// <summary>
    /// Bipolarna perceptronova aktivacna
    /// </summary>
    public class bipolarPerceptronActivationFunction : iActivationFunction
    {
        /// <summary>
        /// Same strict comparison as the unipolar step, but the low value is -1 instead of 0.
        /// </summary>
        public override double output(double arg, double threshold) {
            if (arg > threshold) return 1;
            else return -1;
        }

        public override double derivation(double arg) {
            throw new Exception("Derivacia skokovej funkcie nie je mozna");
        }

        public override double derivationFromOutput(double arg) {
            throw new Exception("Derivacia skokovej funkcie nie je mozna");
        }
    }

    /// <summary>
    /// Sigmoidova aktivacna funkcia
    /// </summary>
    public class sigmoidActivationFunction : iActivationFunction
    {
        public sigmoidActivationFunction(double steepness) {
            this.steepness = steepness;
        }

        /// <summary>
        /// Logistic curve in (0,1) shifted by threshold; with steepness 1 and arg plus threshold
        /// equal to 0, the result is 0.5.
        /// </summary>
        public override double output(double arg, double threshold) {
            arg += threshold;
            return 1 / (1 + Math.Exp((-1) * steepness * arg));
        }

        public override double derivation(double arg) {
            double output = this.output(arg,0);
            // Uses s*o*(1-o), so an output of 0.5 with steepness 1 gives 0.25.
            return steepness * output * (1 - output);
        }

        public override double derivationFromOutput(double arg) {
            // Here arg must already be an output of this function, not a raw sum.
            return steepness * arg * (1 - arg);
        }
    }

    /// <summary>
    /// Bipolarna sigmoidova aktivacna funkcia
    /// </summary>
    public class bipolarSigmoidActivationFunction : iActivationFunction
    {
        public bipolarSigmoidActivationFunction(double steepness) {
            this.steepness = steepness;
        }

        public override double output(double arg, double threshold) {
            arg += threshold;
            // Maps to (-1,1) as 2/(1+e^(-s*x)) - 1, so x = 0 gives 0.
            return (-1) + (2 / (1 + Math.Exp((-1) * steepness * arg)));
        }

        public override double derivation(double arg) {
            double output = this.output(arg,0);
            // Uses s/2*(1+o)*(1-o), which is 0.5 at o = 0 with steepness 1.
            return steepness * 0.5 * (1 + output) * (1 - output);
        }

        public override double derivationFromOutput(double arg) {
            return steepness * 0.5 * (1 + arg) * (1 - arg);
        }
    }

    /// <summary>
    /// Hyperbolicka tangensova aktivacna funkcia
    /// </summary>
    public class hyperbolicTangensActivationFunction : iActivationFunction
    {

        public hyperbolicTangensActivationFunction(double steepness) {
            this.steepness = steepness;
        }

        public override double output(double arg, double threshold) {
            arg -= threshold;
            // Computes tanh(s*(arg - threshold)), with range (-1,1).
            return Math.Tanh(steepness * arg);
        }

        public override double derivation(double arg) {
            double output = this.output(arg,0);
            return steepness * (1 - (output * output));
        }

        public override double derivationFromOutput(double arg) {
            // Uses s*(1 - o^2), so o = 0.5 with s = 1 gives 0.75.
            return steepness * (1 - (arg * arg));
        }
    }

    /// <summary>
    /// Gaussova aktivacna funkcia
    /// </summary>
    public class gaussianActivationFunction : iActivationFunction
    {
        public gaussianActivationFunction(double steepness) {
            this.steepness = steepness;
        }

        public override double output(double arg, double threshold) {
            arg -= threshold;
            // Bell curve exp(-(s*x)^2) that peaks at 1 when arg equals threshold and falls toward
            // 0 on both sides.
            return Math.Exp((-(arg * steepness) * (arg * steepness)));
        }

        public override double derivation(double arg) {
            double o = output(arg, 0);
            // Uses -2*s^2*x*o at zero threshold, so the slope is 0 at arg 0 and negative for
            // positive arg.
            return -2 * arg * steepness * o * steepness;
        }
    }

    /// <summary>
    /// Elliotova aktivacna funkcia
    /// </summary>
    public class elliotActivationFunction : iActivationFunction
    {
        public elliotActivationFunction(double steepness) {
            this.steepness = steepness;
        }

        public override double output(double arg, double threshold) {
            arg -= threshold;
            // Computes s*x/(2(1+|s*x|)) + 0.5, which stays in (0,1) without an exponential; x = 0
            // gives 0.5.
            return ((arg * steepness) / 2 / (1 + (Math.Abs(arg * steepness))) + 0.5);
        }

        public override double derivation(double arg) {
            // Uses s/(2(1+|s*x|)^2) at zero threshold, so x = 0 with s = 1 gives 0.5.
            return steepness * 1 /
                (2 * (1 + Math.Abs(arg * steepness)) * (1 + Math.Abs(arg * steepness)));
        }
    }

    /// <summary>
    /// Bipolarna elliotova aktivacna funkcia
    /// </summary>
    public class bipolarElliotActivationFunction : iActivationFunction
    {
        public bipolarElliotActivationFunction(double steepness) {
            this.steepness = steepness;
        }

        public override double output(double arg, double threshold) {
            arg -= threshold;
            // Computes s*x/(1+|s*x|), with range (-1,1); x = 1 with s = 1 gives 0.5.
            return ((arg * steepness) / (1 + (Math.Abs(arg * steepness))));
        }

        public override double derivation(double arg) {
            double o = output(arg, 0);
            // Uses s/(1+|s*x|)^2, which is 1 at x = 0 with s = 1.
            return steepness * 1 /
                ((1 + Math.Abs(arg * steepness)) * (1 + Math.Abs(arg * steepness)));
        }
    }
}
