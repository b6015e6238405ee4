/*
 * Turns option inputs into intrinsic values and Greeks, exposed as public properties. OptionCalc
 * converts days to years and percents to fractions, stores them, then derives d1 and d2, which
 * feed NormDist and a normal density for every Greek, each passed through Round6. Outputs stay
 * zero until OptionCalc runs, and each call overwrites all of them.
 */
using System;
using System.Linq;


namespace ProTrade
{
    /// <summary>
    /// An instance keeps the last inputs, d1, d2 and every result between calls.
    /// </summary>
    public class CoxRossFormula
    {
        #region Property

        /// <summary>
        /// Option 現價
        /// </summary>
        private double S { get; set; }
        /// <summary>
        /// Option 履約價
        /// </summary>
        private double X { get; set; }
        /// <summary>
        /// Option 到期天數
        /// </summary>
        private double T { get; set; }
        /// <summary>
        /// Option 無風險利率
        /// </summary>
        private double Rf { get; set; }
        /// <summary>
        /// Option 波動率
        /// </summary>
        private double sigma { get; set; }
        /// <summary>
        /// Option 標的按年收益率(股利殖利率)
        /// </summary>
        private double Q { get; set; }

        /// <summary>
        /// Option d1
        /// </summary>
        private double d1 { get; set; }
        /// <summary>
        /// Option d2
        /// </summary>
        private double d2 { get; set; }

        /// <summary>
        /// Call 的內含價值
        /// </summary>
        public double Call { get; set; }
        /// <summary>
        /// Put 的內含價值
        /// </summary>
        public double Put { get; set; }

        /// <summary>
        /// Call Delta
        /// </summary>
        public double delta_C { get; set; }
        /// <summary>
        /// Put Delta
        /// </summary>
        public double delta_P { get; set; }
        /// <summary>
        /// Gamma
        /// </summary>
        public double gamma { get; set; }
        /// <summary>
        /// Vega 注意:以1為單位
        /// </summary>
        public double vega { get; set; }

        /// <summary>
        /// Call Theta 注意:以一天為單位
        /// </summary>
        public double theta_C { get; set; }

        /// <summary>
        /// Put Theta 注意:以一天為單位
        /// </summary>
        public double theta_P { get; set; }

        /// <summary>
        /// Call Rho 注意:以1%為單位
        /// </summary>
        public double rho_C { get; set; }

        /// <summary>
        /// Put Rho 注意:以1%為單位
        /// </summary>
        public double rho_P { get; set; }


        #endregion

        /// <summary>
        /// 數學工具
        /// 計算 Option 內含價值與 Greeks
        /// </summary>
        public CoxRossFormula()
        { }

        /// <summary>
        /// 四捨五入至小數第4位
        /// </summary>
        public double Round6(double n)
        {
            double tmp;
            // Scaling by 10000 keeps four decimals; Math.Round without a mode sends midpoints to
            // the even neighbour, so a scaled 2.5 becomes 2 and 3.5 becomes 4.
            tmp = n * (double)10000;
            tmp = System.Math.Round(tmp);
            return tmp / (double)10000;
        }

        /// <summary>
        /// x以下標準常態分配的累積機率密度函數
        /// </summary>
        public double NormDist(double x) // Z
        {
            double p, t, tmp, exp;
            // In the polynomial below, ppara[0] multiplies |x| and ppara[5] multiplies |x| to the
            // sixth.
            double[] ppara = { 0.049867347, 0.0211410061, 0.0032776263, 0.0000380036, 0.0000488906,
            0.000005383};

            t = System.Math.Abs(x);
            tmp = (((((ppara[5] * t + ppara[4]) * t + ppara[3]) * t + ppara[2]) * t + ppara[1]) * t
            + ppara[0]) * t + 1;
            // Four squarings raise the polynomial to the 16th power, and halving its reciprocal
            // gives the tail probability beyond |x|.
            exp = tmp * tmp;
            exp = exp * exp;
            exp = exp * exp;
            exp = exp * exp;
            exp = 1 / (exp + exp);
            // By symmetry a negative x takes the tail and a non-negative x its complement, so x of
            // 0 gives 1 - 1/(1+1) = 0.5.
            p = x < 0 ? exp : 1 - exp;
            return (p);
        }

        public void OptionCalc(double S, double X, double T, double Rf, double sigma, double Q)
        {
            this.S = S;
            this.X = X;
            // For example, 30 days become about 0.0822 years; a T or sigma of zero makes the d1
            // divisor zero, so d1 and d2 become infinite or NaN.
            this.T = T/365; //輸入單位為天(convert to year)
            this.Rf = Rf/100; //輸入單位為%(convert to percentage)
            this.sigma = sigma/100; //輸入單位為%(convert to percentage)
            this.Q = Q/100; //輸入單位為%(convert to percentage)
            #region Formula 
            // d1、d2
            d1 = ((System.Math.Log(this.S / this.X) + (((this.Rf - this.Q) + System.Math.Pow(this.sigma, 2) / 2) * this.T))) / (this.sigma * System.Math.Sqrt(this.T));
            // d2 depends on d1, so it must come after it.
            d2 = d1 - (this.sigma * System.Math.Sqrt(this.T));
            // 連續股利折現
            double Div = System.Math.Exp(-1 * this.Q * this.T);
            // Payoff
            Call = System.Math.Max(this.S - this.X, 0);
            // Payoffs are neither discounted nor rounded: S of 100 and X of 95 give Call 5 and Put
            // 0.
            Put = System.Math.Max(this.X - this.S, 0);
            // Delta
            delta_C = Round6(Div * this.NormDist(d1));
            // Derived from the rounded delta_C: an N(d1) of 0.6 with Div of 1 gives 0.6 and -0.4.
            delta_P = Round6(delta_C - Div);
            // Rho
            rho_C = Round6((this.X * this.T * System.Math.Exp(-1 * this.Rf * this.T) * this.NormDist(d2)) / 100);
            rho_P = Round6((-1 * this.X * this.T * System.Math.Exp(-1 * this.Rf * this.T) * this.NormDist(-d2)) / 100);
            // Gamma
            double dn = System.Math.Exp(-System.Math.Pow(d1, 2) / 2) / System.Math.Sqrt(2 * System.Math.PI);
            // dn, the standard normal density at d1, is shared by gamma, vega and both thetas.
            gamma = Round6(dn * Div / (this.S * this.sigma * (System.Math.Sqrt(this.T))));
            // Vega
            vega = Round6(((this.S * Div) * System.Math.Sqrt(this.T) * dn) / 100);
            // Theta
            theta_C = Round6(((-1 * ((this.S * dn * Div * this.sigma) / (2 * (System.Math.Sqrt(this.T)))) - this.Rf * this.X * System.Math.Exp(-1 * this.Rf * this.T) * this.NormDist(d2) + this.S * this.Q * Div * this.NormDist(d1)) / 365));
            // The put form swaps the signs of the rate and dividend terms and uses -d1 and -d2;
            // dividing by 365 turns the yearly rate into a daily one.
            theta_P = Round6(((-1 * ((this.S * dn * Div * this.sigma) / (2 * (System.Math.Sqrt(this.T)))) + this.Rf * this.X * System.Math.Exp(-1 * this.Rf * this.T) * this.NormDist(-d2) - this.S * this.Q * Div * this.NormDist(-d1)) / 365));
            #endregion
        }

    }

}
