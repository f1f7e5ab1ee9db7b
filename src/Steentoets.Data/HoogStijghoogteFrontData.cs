/*
 * Extends the shared parameter set with HF-suffixed integer and double values, stored as
 * auto-properties without any checks. Its layout mirrors SteilStijghoogteFrontData, with HF in
 * place of SF, and Copy clones it through ObjectCopier.
 */
using Steentoets.Infrastructure;
namespace Steentoets.Data
{
	[System.Serializable]
	public class HoogStijghoogteFrontData : MaatgevendeStijghoogteParameters
	{
		public int i_HF_min1
		{
			get;
			set;
		}
		public int i_HF_plus1
		{
			get;
			set;
		}
		public int i_HFmin1
		{
			get;
			set;
		}
		public int i_HFmin2
		{
			get;
			set;
		}
		public int i_HFmin3
		{
			get;
			set;
		}
		public double Fi_wmax_HF
		{
			get;
			set;
		}
		public double Fi_wmin_HF
		{
			get;
			set;
		}
		public int i_HFMin
		{
			get;
			set;
		}
		public double x_fiwmax_HF
		{
			get;
			set;
		}
		public double x_fiwmin_HF
		{
			get;
			set;
		}
		public double Fi_trog_HF
		{
			get;
			set;
		}
		public double L1_HF
		{
			get;
			set;
		}
		public double L_HF
		{
			get;
			set;
		}
		public double L2_HF
		{
			get;
			set;
		}
		/// <summary>
		/// Hides, not overrides, the base Copy, so a call through a
		/// MaatgevendeStijghoogteParameters reference never reaches this method.
		/// </summary>
		public new HoogStijghoogteFrontData Copy()
		{
			return ObjectCopier.Clone<HoogStijghoogteFrontData>(this);
		}
	}
}
