/*
 * Extends the shared parameter set with SF-suffixed integer and double values, stored as
 * auto-properties without checks. Its layout mirrors HoogStijghoogteFrontData, with SF in place of
 * HF, and Copy clones it through ObjectCopier.
 */
using Steentoets.Infrastructure;
namespace Steentoets.Data
{
	[System.Serializable]
	public class SteilStijghoogteFrontData : MaatgevendeStijghoogteParameters
	{
		public int i_SF_min1
		{
			get;
			set;
		}
		public int i_SF_plus1
		{
			get;
			set;
		}
		public int i_SFmin1
		{
			get;
			set;
		}
		public int i_SFmin2
		{
			get;
			set;
		}
		public int i_SFmin3
		{
			get;
			set;
		}
		public double Fi_wmax_SF
		{
			get;
			set;
		}
		public double Fi_wmin_SF
		{
			get;
			set;
		}
		public int i_SFMin
		{
			get;
			set;
		}
		public double x_fiwmax_SF
		{
			get;
			set;
		}
		public double x_fiwmin_SF
		{
			get;
			set;
		}
		public double Fi_trog_SF
		{
			get;
			set;
		}
		public double L1_SF
		{
			get;
			set;
		}
		public double L_SF
		{
			get;
			set;
		}
		public double L2_SF
		{
			get;
			set;
		}
		/// <summary>
		/// Hides the base Copy via new, so the SteilStijghoogteFrontData-typed clone is returned
		/// only through a reference of this type.
		/// </summary>
		public new SteilStijghoogteFrontData Copy()
		{
			return ObjectCopier.Clone<SteilStijghoogteFrontData>(this);
		}
	}
}
