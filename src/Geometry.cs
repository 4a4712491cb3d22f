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

	/// <summary>
	/// Spherical to Cartesian, the inverse of ToSphericalCoords: theta is the angle from +z and phi
	/// the angle in the x-y plane, so x = r·sinθ·cosφ, y = r·sinθ·sinφ and z = r·cosθ. A phi from
	/// the x &lt; 0 branch (π − asin) has a negative cosine and so gives back a negative x.
	/// </summary>
	internal static void FromSphericalCoords(Vector3d* a, SphericalCoords sph)
	{
		double sinTheta = Math.Sin(sph.theta);
		a->x = (float)(sph.r * sinTheta * Math.Cos(sph.phi));
		a->y = (float)(sph.r * sinTheta * Math.Sin(sph.phi));
		a->z = (float)(sph.r * Math.Cos(sph.theta));
	}

	/// <summary>
	/// Maps a window point onto the arcball's unit sphere. AdjustWidth and AdjustHeight scale the
	/// window to [-1, 1] on both axes, with y turned to point up, so the window centre maps to
	/// (0, 0, 1). A point outside the ball lands on its rim (z = 0); one inside is lifted onto
	/// the sphere. NewVec may be the arcball's own first Tuple3f_t, since only +24 and +28 are read.
	/// </summary>
	internal static void ArcBallMapToSphere(ArcBall_t* a, Tuple2f_t* NewPt, Tuple3f_t* NewVec)
	{
		float x = (float)((double)NewPt->x * a->AdjustWidth - 1.0);
		float y = (float)(1.0 - (double)NewPt->y * a->AdjustHeight);
		float length = (float)((double)x * x + (double)y * y);
		if (length > 1f)
		{
			float norm = (float)(1.0 / Math.Sqrt(length));
			NewVec->x = (float)((double)x * norm);
			NewVec->y = (float)((double)y * norm);
			NewVec->z = 0f;
		}
		else
		{
			NewVec->x = x;
			NewVec->y = y;
			NewVec->z = (float)Math.Sqrt(1.0 - length);
		}
	}

	/// <summary>
	/// Hoare partition of the 8-byte DistanceInfo elements top..bottom (whole numbers held in
	/// floats) by the squared distance, the float that SquaredDistance gives, at +0 of each
	/// element; the other 4 bytes move with it. The pivot is the first key. It returns p with
	/// top ≤ p &lt; bottom, every key in top..p no greater than every key in p+1..bottom, as
	/// SortDistances needs: it recurses on [top, p] and goes on with [p+1, bottom], so both parts
	/// are smaller than the range and the sort ends, in ascending order.
	/// </summary>
	internal static float PartitionDistances(DistanceInfo* list, float top, float bottom)
	{
		byte* first = (byte*)list;
		float pivot = *(float*)(first + (int)top * 8);
		int i = (int)top - 1;
		int j = (int)bottom + 1;
		while (true)
		{
			do
			{
				j--;
			}
			while (*(float*)(first + j * 8) > pivot);
			do
			{
				i++;
			}
			while (*(float*)(first + i * 8) < pivot);
			if (i >= j)
			{
				return j;
			}
			long swap = *(long*)(first + i * 8);
			*(long*)(first + i * 8) = *(long*)(first + j * 8);
			*(long*)(first + j * 8) = swap;
		}
	}

	/// <summary>
	/// The same partition on the elements of a vector&lt;DistanceInfo&gt;, from its first pointer.
	/// </summary>
	internal static float PartitionDistances(std.DistanceVector* list, float top, float bottom)
	{
		return PartitionDistances((DistanceInfo*)ReadPointer(list, FirstOffset), top, bottom);
	}
}
