using System;
using System.Windows.Forms;

/// <summary>
/// The elastic network model's calculation and reset, and the mass buffer release.
/// </summary>
internal unsafe partial class Module1
{
	// Issue #7 (elastic network model) fills these.
	internal static void frc(ElasticNetworkModel* a, ProgressBar ELNcalcProgBar) { throw new NotImplementedException("issue #7"); }
	internal static void frb(ElasticNetworkModel* a, ProgressBar ELNcalcProgBar) { throw new NotImplementedException("issue #7"); }
	internal static void fro(ElasticNetworkModel* a) { throw new NotImplementedException("issue #7"); }
	internal static void fto(ElasticNetworkModel* a) { throw new NotImplementedException("issue #7"); }
	internal static void frr(ElasticNetworkModel* a) { throw new NotImplementedException("issue #7"); }
	internal static void fri(ElasticNetworkModel* a) { throw new NotImplementedException("issue #7"); }
	internal static void frp(ElasticNetworkModel* a) { throw new NotImplementedException("issue #7"); }
	internal static void gci(int block) { throw new NotImplementedException("issue #7"); }
}
