/*
 * Computes kVoeg from a KTopVoegData by building two coefficients, Aspleet and Bspleet, and
 * passing them to BlockRevetmentFunctions.CalculateKVoeg. Each call first fills the private state
 * (a_s, b_s, Rmin, Aspleet, Bspleet) with a laminar setup. If kVoeg / Aro * S / nu then exceeds
 * 5000, a_s is zeroed, b_s is taken from a chezy value, and both coefficients and kVoeg are
 * computed again. That state lives on the instance and is rewritten on every call, and log
 * messages can be passed to an optional LogAppender delegate.
 */
using System;
using Steentoets.Infrastructure;
namespace Steentoets.Data
{
	[System.Serializable]
	public class KTopVoeg : Steentoets.Infrastructure.ILogAppender
	{
		private readonly double e;
		/// <summary>
		/// Marked NonSerialized, so a deserialized instance has no appender until one is assigned
		/// again.
		/// </summary>
		[System.NonSerialized]
		private System.Action<Steentoets.Infrastructure.LogMessage> logAppender;
		private readonly double nu;
		private readonly double pi;
		public System.Action<Steentoets.Infrastructure.LogMessage> LogAppender
		{
			get
			{
				return this.logAppender;
			}
			set
			{
				this.logAppender = value;
			}
		}
		private double a_s
		{
			get;
			set;
		}
		private double b_s
		{
			get;
			set;
		}
		private double Rmin
		{
			get;
			set;
		}
		private double Aspleet
		{
			get;
			set;
		}
		private double Bspleet
		{
			get;
			set;
		}
		public KTopVoeg()
		{
			this.pi = Math.PI;
			this.e = Math.E;
			// Used in the laminar slit resistance and in the 5000 threshold check.
			this.nu = 1.2000000000000001E-06;
		}
		public double CalculateKTopLangs(KTopVoeg.KTopVoegData data)
		{
			// Both public entry points run the same CalculateKTopVoeg; only the data passed in
			// tells them apart.
			return this.CalculateKTopVoeg(data);
		}
		public double CalculateKTopStoot(KTopVoeg.KTopVoegData data)
		{
			return this.CalculateKTopVoeg(data);
		}
		private double CalculateKTopVoeg(KTopVoeg.KTopVoegData data)
		{
			if (data == null)
			{
				throw new System.ArgumentNullException("data");
			}
			// Must come first: it sets Rmin, which CalculateASpleet and CalculateBSpleet read, and
			// gives CalculateKVoeg its laminar Aspleet and Bspleet.
			this.InitializeParams(data);
			double kVoeg = this.CalculateKVoeg(data);
			if (kVoeg / data.Aro * data.S / this.nu > 5000.0)
			{
				// Example: S = 0.002 gives 6 * 0.002 / 0.0001 = 120, and log10 120 is about 2.08,
				// so chezy is about 37.4. Rmin is kept from InitializeParams; only a_s and b_s
				// change before both coefficients are rebuilt.
				double chezy = 18.0 * System.Math.Log10(6.0 * data.S / System.Math.Pow(10.0, -4.0));
				this.b_s = 2.0 / (data.S * System.Math.Pow(chezy, 2.0) * System.Math.Pow(data.Aro, 2.0));
				this.a_s = 0.0;
				this.Aspleet = this.CalculateASpleet(data);
				this.Bspleet = this.CalculateBSpleet(data);
				kVoeg = this.CalculateKVoeg(data);
			}
			return kVoeg;
		}
		private double CalculateSpleetweerstandLaminair(KTopVoeg.KTopVoegData data)
		{
			return 12.0 * this.nu / (9.8 * System.Math.Pow(data.S, 2.0) * data.Aro);
		}
		private double CalculateRmin(KTopVoeg.KTopVoegData data)
		{
			// Takes the larger of 0.8 * D15 and 0.5 * S; for example, D15 = 0.005 and S = 0.002
			// give max(0.004, 0.001) = 0.004.
			double a = 0.8 * data.D15;
			double b = 0.5 * data.S;
			return System.Math.Max(a, b);
		}
		private double CalculateASpleet(KTopVoeg.KTopVoegData data)
		{
			double slitTerm = this.a_s;
			// The logarithm term divides by Rmin, so Rmin has to be set before this runs.
			double afTopTerm = data.S * data.AfTop / (this.pi * data.D * data.Aro) * System.Math.Log(data.S / (this.pi * this.e * data.Aro * this.Rmin));
			double agTgTerm = data.AgTg / (data.D * data.Aro);
			double aiTerm = data.Ai / (2.0 * data.Aro);
			return slitTerm + afTopTerm + agTgTerm + aiTerm;
		}
		private double CalculateBSpleet(KTopVoeg.KTopVoegData data)
		{
			// The first term carries b_s, which is 0 in the laminar pass and the chezy-based value
			// in the second pass.
			double slitTerm = this.b_s + 1.0 / (9.8 * data.D * System.Math.Pow(data.Aro, 2.0)) * (1.0 - 1.0 / data.NInwasInstroom + (1.0 - System.Math.Pow(data.Aro, 2.0)) / (2.0 * System.Math.Pow(data.NInstroom, 2.0))) + 1.0 / (9.8 * data.D) * (1.0 - 1.0 / data.Aro);
			double bfTopTerm = data.S * data.BfTop / (this.pi * data.D * data.Aro) * (data.S / (this.pi * this.Rmin * data.Aro) - 2.0);
			double bgTgTerm = data.BgTg / (data.D * System.Math.Pow(data.Aro, 2.0));
			double biTerm = data.Bi / (2.0 * System.Math.Pow(data.Aro, 2.0));
			return slitTerm + bfTopTerm + bgTgTerm + biTerm;
		}
		private double CalculateKVoeg(KTopVoeg.KTopVoegData data)
		{
			return BlockRevetmentFunctions.CalculateKVoeg(this.Aspleet, this.Bspleet);
		}
		private void InitializeParams(KTopVoeg.KTopVoegData data)
		{
			this.a_s = this.CalculateSpleetweerstandLaminair(data);
			this.b_s = 0.0;
			this.Rmin = this.CalculateRmin(data);
			this.Aspleet = this.CalculateASpleet(data);
			this.Bspleet = this.CalculateBSpleet(data);
		}
		public class KTopVoegData
		{
			public double Ai
			{
				get;
				set;
			}
			public double Bi
			{
				get;
				set;
			}
			public double AgTg
			{
				get;
				set;
			}
			public double BgTg
			{
				get;
				set;
			}
			public double AfTop
			{
				get;
				set;
			}
			public double BfTop
			{
				get;
				set;
			}
			public double S
			{
				get;
				set;
			}
			public double Aro
			{
				get;
				set;
			}
			public double D
			{
				get;
				set;
			}
			public double D15
			{
				get;
				set;
			}
			public double NInwasInstroom
			{
				get;
				set;
			}
			public double NInstroom
			{
				get;
				set;
			}
			public KTopVoegData()
			{
			}
		}
	}
}
