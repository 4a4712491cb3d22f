using System;

/// <summary>
/// The geometry and numeric pieces that the vector, arcball, Hypot and distance-sorting code calls.
/// </summary>
internal unsafe partial class Module1
{
	/// <summary>
	/// Hypot's scratch value: the ratio of the smaller to the larger argument, which it squares.
	/// </summary>
	internal static double SquareArgument;

	// Issue #6 (geometry and numerics) fills these.
	internal static void dsi(Vector3d* a, SphericalCoords sph) { throw new NotImplementedException("issue #6"); }
	internal static void dqr(ArcBall_t* a, Tuple2f_t* NewPt, Tuple3f_t* NewVec) { throw new NotImplementedException("issue #6"); }
	internal static float PartitionDistances(DistanceInfo* list, float top, float bottom) { throw new NotImplementedException("issue #6"); }
	internal static float PartitionDistances(std.DistanceVector* list, float top, float bottom) { throw new NotImplementedException("issue #6"); }
}
