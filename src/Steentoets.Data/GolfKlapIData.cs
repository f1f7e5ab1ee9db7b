/*
 * Holds values for two parallel variants, suffixed K1Z and K1L, on top of the inherited parameter
 * set: matching doubles per suffix plus one validity flag per suffix, all unchecked
 * auto-properties. Copy hands the whole object to ObjectCopier, so the inherited fields are
 * included.
 */
using Steentoets.Infrastructure;
namespace Steentoets.Data
{
	[System.Serializable]
	public class GolfKlapIData : MaatgevendeStijghoogteParameters
	{
		public double Fi_wmax_K1L
		{
			get;
			set;
		}
		public double Fi_wmin_K1Z
		{
			get;
			set;
		}
		public double Fi_wmin_K1L
		{
			get;
			set;
		}
		public double x_fiwmax_K1Z
		{
			get;
			set;
		}
		public double x_fiwmax_K1L
		{
			get;
			set;
		}
		public double x_fiwmin_K1Z
		{
			get;
			set;
		}
		public double x_fiwmin_K1L
		{
			get;
			set;
		}
		public double Fi_trog_K1Z
		{
			get;
			set;
		}
		public double Fi_trog_K1L
		{
			get;
			set;
		}
		public double L1_K1Z
		{
			get;
			set;
		}
		public double L1_K1L
		{
			get;
			set;
		}
		public double L_K1Z
		{
			get;
			set;
		}
		public double L_K1L
		{
			get;
			set;
		}
		public double L2_K1Z
		{
			get;
			set;
		}
		public double L2_K1L
		{
			get;
			set;
		}
		public bool isGeldigTypeK1Z
		{
			get;
			set;
		}
		public bool isGeldigTypeK1L
		{
			get;
			set;
		}
		public double Fi_wmax_K1Z
		{
			get;
			set;
		}
		/// <summary>
		/// Declared with new, so this hides rather than overrides the base Copy; code holding a
		/// MaatgevendeStijghoogteParameters reference still runs the base version.
		/// </summary>
		public new GolfKlapIData Copy()
		{
			return ObjectCopier.Clone<GolfKlapIData>(this);
		}
	}
}
