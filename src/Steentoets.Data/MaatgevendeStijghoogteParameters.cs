/*
 * Serializable base of GolfKlapIData, GolfKlapIIData, HoogStijghoogteFrontData and
 * SteilStijghoogteFrontData. It holds public array fields and a long list of scalar and integer
 * auto-properties, none of them checked. Copy clones the instance through ObjectCopier, and the
 * derived classes declare their own Copy with new so that it returns their own type.
 */
using Steentoets.Infrastructure;
namespace Steentoets.Data
{
	[System.Serializable]
	public class MaatgevendeStijghoogteParameters
	{
		public double f_od_front;
		public double f_talud;
		/// <summary>
		/// These arrays are public fields sized 8 (8 by 8 for a and b) when the object is built.
		/// Valid indices run 0 to 7, and a larger index throws IndexOutOfRangeException.
		/// </summary>
		public double[] Fi_op = new double[8];
		public double[] Fi_w = new double[8];
		public double[,] a = new double[8, 8];
		public double[,] b = new double[8, 8];
		public double[] x = new double[8];
		/// <summary>
		/// Both flags start false, and nothing in this class sets them.
		/// </summary>
		public bool isBerekend
		{
			get;
			set;
		}
		public bool isGeldigType
		{
			get;
			set;
		}
		public double gamma_bermfik
		{
			get;
			set;
		}
		public double tan_theta_k50_80pk
		{
			get;
			set;
		}
		public double x_fimax
		{
			get;
			set;
		}
		public double fi_k
		{
			get;
			set;
		}
		public double Fi_minklap
		{
			get;
			set;
		}
		public double fi_bklap
		{
			get;
			set;
		}
		public double tana_fi_fklap
		{
			get;
			set;
		}
		public double tan_theta_k20_50pL
		{
			get;
			set;
		}
		public double B_trog20p
		{
			get;
			set;
		}
		public double B_klap50p
		{
			get;
			set;
		}
		public double d_l
		{
			get;
			set;
		}
		public double Fi_b2p
		{
			get;
			set;
		}
		public double tan_thetafklap
		{
			get;
			set;
		}
		public double tan_thetaf
		{
			get;
			set;
		}
		public double fi_min
		{
			get;
			set;
		}
		public double x_s
		{
			get;
			set;
		}
		public double x_m
		{
			get;
			set;
		}
		public double Hs
		{
			get;
			set;
		}
		public double Tp
		{
			get;
			set;
		}
		public double s_op
		{
			get;
			set;
		}
		public double sigmaw_i
		{
			get;
			set;
		}
		public double ksi_i
		{
			get;
			set;
		}
		public double Fi_eg
		{
			get;
			set;
		}
		public double x_Lb
		{
			get;
			set;
		}
		public double x_Le
		{
			get;
			set;
		}
		public double x_Rl
		{
			get;
			set;
		}
		/// <summary>
		/// Integer properties default to 0 until a caller assigns them.
		/// </summary>
		public int i_K1Z_0
		{
			get;
			set;
		}
		public int i_K1Z_min1
		{
			get;
			set;
		}
		public int i_K1Z_min2
		{
			get;
			set;
		}
		public int i_K1Z_plus1
		{
			get;
			set;
		}
		public int i_K1Zmin
		{
			get;
			set;
		}
		public int i_K1L_0
		{
			get;
			set;
		}
		public int i_K1L_min1
		{
			get;
			set;
		}
		public int i_K1L_plus1
		{
			get;
			set;
		}
		public int i_K1Lmin
		{
			get;
			set;
		}
		public int i_K2_0
		{
			get;
			set;
		}
		public int i_HF_0
		{
			get;
			set;
		}
		public int i_SF_0
		{
			get;
			set;
		}
		/// <summary>
		/// Not virtual: a call through a base-typed reference always runs this method and passes
		/// MaatgevendeStijghoogteParameters as the type argument to ObjectCopier.Clone, even when
		/// the object is a derived type.
		/// </summary>
		public MaatgevendeStijghoogteParameters Copy()
		{
			return ObjectCopier.Clone<MaatgevendeStijghoogteParameters>(this);
		}
	}
}
