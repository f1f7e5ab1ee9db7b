/*
 * Adds K2-suffixed integer and double values to the inherited parameter set as unchecked
 * auto-properties, and clones itself through ObjectCopier.
 */
using Steentoets.Infrastructure;
namespace Steentoets.Data
{
	[System.Serializable]
	public class GolfKlapIIData : MaatgevendeStijghoogteParameters
	{
		public int i_K2_min1
		{
			get;
			set;
		}
		public int i_K2_plus1
		{
			get;
			set;
		}
		public int i_K2min
		{
			get;
			set;
		}
		public double Fi_wmax_K2
		{
			get;
			set;
		}
		public double Fi_wmin_K2
		{
			get;
			set;
		}
		public double x_fiwmax_K2
		{
			get;
			set;
		}
		public double x_fiwmin_K2
		{
			get;
			set;
		}
		public double Fi_trog_K2
		{
			get;
			set;
		}
		public double L1_K2
		{
			get;
			set;
		}
		public double L_K2
		{
			get;
			set;
		}
		public double L2_K2
		{
			get;
			set;
		}
		/// <summary>
		/// Hides the base Copy via new, so the result is typed GolfKlapIIData only when called
		/// through a reference of this type.
		/// </summary>
		public new GolfKlapIIData Copy()
		{
			return ObjectCopier.Clone<GolfKlapIIData>(this);
		}
	}
}
