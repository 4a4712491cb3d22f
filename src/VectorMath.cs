/*
 * Float vector and matrix helpers that work through raw pointers: 2D, 3D and 4D vector arithmetic,
 * an arcball that maps screen points onto a sphere, spherical coordinate conversion, a 16-float
 * matrix with axis-angle rotation, and a descending sort of eigenvalues that moves matching matrix
 * columns along with them. Most operations read input structs, write into a caller-supplied output
 * struct and return that output pointer so calls can be chained. Intermediate arithmetic is done
 * in double and rounded to float on store. For the arcball, InitArcBall or SetArcBallBounds must
 * set the scale factors before ArcBallClick maps any point.
 */
using System;
using System.Windows.Forms;

internal partial class Module1
{
	/// <summary>
	/// These three externs bind the C runtime's double routines with cdecl. The float overloads
	/// below share the names atan2 and atan, so a call with float arguments resolves to the managed
	/// Math wrapper and a call with double arguments reaches the native function.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint="atan2", SetLastError=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern double atan2(double p0, double p1);

	[global::System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint="fabs", SetLastError=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern double fabs(double p0);

	[global::System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint="atan", SetLastError=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	public static extern double atan(double p0);

	/// <summary>
	/// Narrows Math.Atan's double result to float, so callers passing floats stay in single
	/// precision without touching the native import.
	/// </summary>
	internal static float atan(float _X)
	{
		return (float)Math.Atan(_X);
	}

	internal static float atan2f(float _Y, float _X)
	{
		return (float)Math.Atan2(_Y, _X);
	}

	internal static float atan2(float _Y, float _X)
	{
		return (float)Math.Atan2(_Y, _X);
	}

	/// <summary>
	/// Sorts d[1..n] into descending order with a selection sort, using 1-based indexing, so d
	/// needs n+1 slots. Each swap of two eigenvalues also swaps the matching columns of v, an
	/// (n+1)-stride square array whose rows and columns start at 1. Example: d = {_, 2, 5, 3} with
	/// n = 3; pass 1 finds 5 at index 2 and swaps columns 1 and 2, giving {5, 2, 3}; pass 2 finds 3
	/// at index 3, giving {5, 3, 2}. When n is 1 or less nothing changes.
	/// </summary>
	internal static unsafe void SortEigenvalues(double* d, double* v, int n)
	{
		int num = 1;
		if (1 < n)
		{
			// ptr addresses row 1 of column num (offset 1*(n+1)+num) and moves one column right
			// with each outer pass, staying in step with num.
			double* ptr = v + n + 2;
			do
			{
				int num2 = num;
				double num3 = d[num];
				int num4 = num + 1;
				if (num + 1 <= n)
				{
					do
					{
						// Because the test is >=, ties pick the later index, so equal values may
						// still swap places along with their columns.
						if (d[num4] >= num3)
						{
							num2 = num4;
							num3 = d[num4];
						}
						num4++;
					}
					while (num4 <= n);
					if (num2 != num)
					{
						d[num2] = d[num];
						d[num] = num3;
						// ptr2 is row 1 of column num2. Both pointers then walk down their columns
						// in step.
						double* ptr2 = v + num2 + n + 1;
						double* ptr3 = ptr;
						int num5 = n;
						do
						{
							num3 = *ptr3;
							*ptr3 = *ptr2;
							*ptr2 = num3;
							// Adding the stride n+1 moves to the same column in the next row, and
							// the n iterations cover rows 1 through n.
							ptr3 += n + 1;
							ptr2 += n + 1;
							num5--;
						}
						while (num5 > 0);
					}
				}
				num++;
				ptr++;
			}
			while (num < n);
		}
	}

	/// <summary>
	/// The struct begins with two consecutive Tuple3f_t values, the click vector and the drag
	/// vector, and both are zeroed here. The adjust factors are the reciprocal of half of (size −
	/// 1). For example, a width of 641 gives 1/320 = 0.003125, so pixel x from 0 to 640 scales onto
	/// 0 to 2. A size of 1 makes the divisor zero.
	/// </summary>
	internal static unsafe ArcBall_t* InitArcBall(ArcBall_t *a, float NewWidth, float NewHeight)
	{
		Tuple3f_t* start = (Tuple3f_t*)a;
		Tuple3f_t* end = start + 1;
		start->x = 0f;
		start->y = 0f;
		start->z = 0f;
		end->x = 0f;
		end->y = 0f;
		end->z = 0f;
		a->AdjustWidth = (float)(1.0 / (((double)NewWidth - 1.0) * 0.5));
		a->AdjustHeight = (float)(1.0 / (((double)NewHeight - 1.0) * 0.5));
		return a;
	}

	/// <summary>
	/// Maps the screen point onto the sphere and writes the result into the first Tuple3f_t of the
	/// arcball, which is the slot InitArcBall zeroes. The adjust factors must already be set.
	/// </summary>
	internal static unsafe void ArcBallClick(ArcBall_t *a, Tuple2f_t *NewPt)
	{
		ArcBallMapToSphere(a, NewPt, (Tuple3f_t *)a);
	}

	internal static unsafe float DotTuple3f(Tuple3f_t* NewObj, Tuple3f_t* v1)
	{
		return (float)((double)NewObj->y * (double)v1->y + (double)NewObj->x * (double)v1->x + (double)NewObj->z * (double)v1->z);
	}

	internal static unsafe float LengthSquaredTuple3f(Tuple3f_t *NewObj)
	{
		double y = NewObj->y;
		double x = NewObj->x;
		double z = NewObj->z;
		return (float)(x * x + y * y + z * z);
	}

	internal static unsafe float LengthTuple3f(Tuple3f_t *NewObj)
	{
		double y = NewObj->y;
		double x = NewObj->x;
		double z = NewObj->z;
		return (float)Math.Sqrt((double)(float)(x * x + y * y + z * z));
	}

	/// <summary>
	/// Uses the same scaling formula as InitArcBall but keeps the stored vectors, so the viewport
	/// can be resized during a drag.
	/// </summary>
	internal static unsafe void SetArcBallBounds(ArcBall_t* a, float NewWidth, float NewHeight)
	{
		a->AdjustWidth = (float)(1.0 / (((double)NewWidth - 1.0) * 0.5));
		a->AdjustHeight = (float)(1.0 / (((double)NewHeight - 1.0) * 0.5));
	}

	internal static unsafe Vector2d* InitVector2d(Vector2d* a)
	{
		a->x = 0f;
		a->y = 0f;
		return a;
	}

	internal static unsafe Vector2d* InitVector2d(Vector2d* a, float* input)
	{
		a->x = *input;
		a->y = input[1];
		return a;
	}

	internal static unsafe Vector2d* InitVector2d(Vector2d* a, float newX, float newY)
	{
		a->x = newX;
		a->y = newY;
		return a;
	}

	internal static unsafe Vector2d* ScaleVector2d(Vector2d* a, Vector2d* b, float scale)
	{
		b->x = (float)((double)a->x * (double)scale);
		b->y = (float)((double)a->y * (double)scale);
		return b;
	}

	/// <summary>
	/// The output is the middle argument, so b = a + c. Each component is read before it is
	/// written, so b may be the same struct as a or c. SubtractVector2d follows the same order and
	/// computes b = a − c.
	/// </summary>
	internal static unsafe Vector2d* AddVector2d(Vector2d* a, Vector2d* b, Vector2d* c)
	{
		b->x = (float)((double)c->x + (double)a->x);
		b->y = (float)((double)c->y + (double)a->y);
		return b;
	}

	internal static unsafe Vector2d* SubtractVector2d(Vector2d* a, Vector2d* b, Vector2d* c)
	{
		b->x = (float)((double)a->x - (double)c->x);
		b->y = (float)((double)a->y - (double)c->y);
		return b;
	}

	/// <summary>
	/// Acos of the normalized dot product gives an angle from 0 to π. The side test against the
	/// origin then replaces it with 2π − angle, so the result covers 0 up to 2π. Example: first =
	/// (1,0), second = (0,1) gives π/2, or 3π/2 if the side test fails. A zero-length vector makes
	/// 0/0, and the result is NaN.
	/// </summary>
	internal static unsafe float AngleBetweenVector2d(Vector2d* first, Vector2d* second)
	{
		double y = first->y;
		double x = first->x;
		float firstLength = (float)Math.Sqrt((double)(float)(x * x + y * y));
		double y2 = second->y;
		double x2 = second->x;
		float angle = (float)Math.Acos((double)(float)((double)(float)((double)second->y * (double)first->y + (double)first->x * (double)second->x) / (double)(float)((double)(float)Math.Sqrt((double)(float)(y2 * y2 + x2 * x2)) * (double)firstLength)));
		if (!IsPointLeftOfEdge(0f, 0f, first->x, first->y, second->x, second->y))
		{
			angle = (float)(2 * Math.PI - angle);
		}
		return angle;
	}

	/// <summary>
	/// Computes b = d − 2(d·normal)·normal, written as the negation of (normal·twiceDot − d). It is
	/// a true mirror only when normal has unit length. Example: d = (1,−1), normal = (0,1) gives
	/// twiceDot = −2 and b = (1,1).
	/// </summary>
	internal static unsafe Vector2d* ReflectVector2d(Vector2d* a, Vector2d* b, Vector2d* d, Vector2d* normal)
	{
		float twiceDot = (float)((double)d->x * (double)normal->x + (double)d->y * (double)normal->y) * 2f;
		b->x = (float)(0.0 - (float)((double)((float)((double)normal->x * (double)twiceDot) - (double)d->x)));
		b->y = (float)(0.0 - (float)((double)((float)((double)twiceDot * (double)normal->y) - (double)d->y)));
		return b;
	}

	internal static unsafe float DotVector2d(Vector2d* first, Vector2d* second)
	{
		return (float)((double)first->y * (double)second->y + (double)first->x * (double)second->x);
	}

	internal static unsafe float LengthVector2d(Vector2d* a)
	{
		double y = a->y;
		double x = a->x;
		return (float)Math.Sqrt((double)(float)(x * x + y * y));
	}

	/// <summary>
	/// Unlike NormalizeVector3d, there is no zero-length check, so a zero vector ends up with NaN
	/// components.
	/// </summary>
	internal static unsafe void NormalizeVector2d(Vector2d* a)
	{
		double y = a->y;
		double x = a->x;
		float length = (float)Math.Sqrt((double)(float)(x * x + y * y));
		a->x = (float)((double)a->x / length);
		a->y = (float)((double)a->y / length);
	}

	/// <summary>
	/// The returned pointer aliases a itself, so writing through it changes the vector.
	/// </summary>
	internal static unsafe float* Vector2dToArray(Vector2d* a)
	{
		return (float *)a;
	}

	internal static unsafe Vector3d *InitVector3d(Vector3d *a)
	{
		a->x = 0f;
		a->y = 0f;
		a->z = 0f;
		return a;
	}

	internal static unsafe Vector3d *InitVector3d(Vector3d *a, float newX, float newY, float newZ)
	{
		a->x = newX;
		a->y = newY;
		a->z = newZ;
		return a;
	}

	internal static unsafe Vector3d *InitVector3d(Vector3d *a, SphericalCoords sph)
	{
		FromSphericalCoords(a, sph);
		return a;
	}

	internal static unsafe Vector3d *InitVector3d(Vector3d *a, float *input)
	{
		a->x = *input;
		a->y = input[1];
		a->z = input[2];
		return a;
	}

	/// <summary>
	/// Computes b = a × c. Example: a = (1,0,0) and c = (0,1,0) give b = (0,0,1). Later components
	/// read a and c after b-&gt;x is written, so b must not be the same struct as either input.
	/// </summary>
	internal static unsafe Vector3d *CrossVector3d(Vector3d *a, Vector3d *b, Vector3d *c)
	{
		b->x = (float)((double)c->z * (double)a->y - (double)c->y * (double)a->z);
		b->y = (float)((double)a->z * (double)c->x - (double)a->x * (double)c->z);
		b->z = (float)((double)c->y * (double)a->x - (double)c->x * (double)a->y);
		return b;
	}

	internal static unsafe Vector3d *ScaleVector3d(Vector3d *a, Vector3d *b, float scale)
	{
		b->x = (float)((double)a->x * (double)scale);
		b->y = (float)((double)a->y * (double)scale);
		b->z = (float)((double)a->z * (double)scale);
		return b;
	}

	internal static unsafe Vector3d *DivideVector3d(Vector3d *a, Vector3d *b, float scale)
	{
		b->x = (float)((double)a->x / (double)scale);
		b->y = (float)((double)a->y / (double)scale);
		b->z = (float)((double)a->z / (double)scale);
		return b;
	}

	internal static unsafe Vector3d *SubtractVector3d(Vector3d *a, Vector3d *b, Vector3d *c)
	{
		b->x = (float)((double)a->x - (double)c->x);
		b->y = (float)((double)a->y - (double)c->y);
		b->z = (float)((double)a->z - (double)c->z);
		return b;
	}

	internal static unsafe Vector3d *AddVector3d(Vector3d *a, Vector3d *b, Vector3d *c)
	{
		b->x = (float)((double)c->x + (double)a->x);
		b->y = (float)((double)c->y + (double)a->y);
		b->z = (float)((double)c->z + (double)a->z);
		return b;
	}

	internal static unsafe bool NotEqualVector3d(Vector3d *a, Vector3d *b)
	{
		return a->x != b->x || a->y != b->y || a->z != b->z;
	}

	internal static unsafe bool EqualVector3d(Vector3d *a, Vector3d *b)
	{
		return a->x == b->x && a->y == b->y && a->z == b->z;
	}

	/// <summary>
	/// An index above 2 returns 0 and does not fail.
	/// </summary>
	internal static unsafe float GetVector3dComponent(Vector3d *a, uint index)
	{
		switch (index)
		{
		case 0u:
			return a->x;
		case 1u:
			return a->y;
		case 2u:
			return a->z;
		default:
			return 0f;
		}
	}

	/// <summary>
	/// The negated values go into locals first, so b may be the same struct as a.
	/// </summary>
	internal static unsafe Vector3d *NegateVector3d(Vector3d *a, Vector3d *b)
	{
		float x = -a->x;
		float y = -a->y;
		float z = -a->z;
		b->x = x;
		b->y = y;
		b->z = z;
		return b;
	}

	internal static unsafe float DistanceVector3d(Vector3d *a, Vector3d *toDo)
	{
		double dy = (double)toDo->y - a->y;
		double dx = (double)toDo->x - a->x;
		double dz = (double)toDo->z - a->z;
		return (float)Math.Sqrt((double)(float)(dx * dx + dy * dy + dz * dz));
	}

	/// <summary>
	/// Returns the full double sum without rounding it to float, which keeps precision when
	/// comparing large or close distances.
	/// </summary>
	internal static unsafe double SquaredDistanceVector3dDouble(Vector3d* a, Vector3d* toDo)
	{
		double dy = (double)toDo->y - a->y;
		double dx = (double)toDo->x - a->x;
		double dz = (double)toDo->z - a->z;
		return dx * dx + dy * dy + dz * dz;
	}

	internal static unsafe float SquaredDistanceVector3d(Vector3d *a, Vector3d *toDo)
	{
		double dy = (double)toDo->y - a->y;
		double dx = (double)toDo->x - a->x;
		double dz = (double)toDo->z - a->z;
		return (float)(dx * dx + dy * dy + dz * dz);
	}

	internal static unsafe Vector3d *ReflectVector3d(Vector3d *a, Vector3d *b, Vector3d *d, Vector3d *normal)
	{
		float twiceDot = (float)((double)d->x * (double)normal->x + (double)d->y * (double)normal->y + (double)d->z * (double)normal->z) * 2f;
		b->x = (float)(0.0 - (float)((double)((float)((double)normal->x * (double)twiceDot) - (double)d->x)));
		b->y = (float)(0.0 - (float)((double)((float)((double)twiceDot * (double)normal->y) - (double)d->y)));
		b->z = (float)(0.0 - (float)((double)((float)((double)normal->z * (double)twiceDot) - (double)d->z)));
		return b;
	}

	/// <summary>
	/// Each component difference must be strictly below threshold. A threshold of 0 therefore never
	/// matches. Example: differences of 0.001 against a threshold of 0.01 give true.
	/// </summary>
	internal static unsafe bool NearlyEqualVector3d(Vector3d *vector1, Vector3d *vector2, float threshold)
	{
		return ((float)Math.Abs((double)((float)((double)vector1->x - (double)vector2->x))) < (double)threshold) && ((float)Math.Abs((double)((float)((double)vector1->y - (double)vector2->y))) < (double)threshold) && ((float)Math.Abs((double)((float)((double)vector1->z - (double)vector2->z))) < (double)threshold);
	}

	internal static unsafe bool SameVector3d(Vector3d *toBeTested1, Vector3d *toBeTested2)
	{
		return toBeTested1->x == toBeTested2->x && toBeTested1->y == toBeTested2->y && toBeTested1->z == toBeTested2->z;
	}

	/// <summary>
	/// A zero-length vector is left unchanged instead of being divided by zero.
	/// </summary>
	internal static unsafe void NormalizeVector3d(Vector3d *a)
	{
		double y = a->y;
		double x = a->x;
		double z = a->z;
		float length = (float)Math.Sqrt((double)(float)(x * x + y * y + z * z));
		if (length != 0f)
		{
			a->x = (float)((double)a->x / length);
			a->y = (float)((double)a->y / length);
			a->z = (float)((double)a->z / length);
		}
	}

	internal static unsafe float LengthVector3d(Vector3d *a)
	{
		double y = a->y;
		double x = a->x;
		double z = a->z;
		return (float)Math.Sqrt((double)(float)(x * x + y * y + z * z));
	}

	internal static unsafe float LengthSquaredVector3d(Vector3d *a)
	{
		double y = a->y;
		double x = a->x;
		double z = a->z;
		return (float)((float)(x * x) + y * y + z * z);
	}

	/// <summary>
	/// Without the side test used in the 2D version, the result stays between 0 and π.
	/// </summary>
	internal static unsafe float AngleBetweenVector3d(Vector3d *first, Vector3d *second)
	{
		double y = first->y;
		double x = first->x;
		double z = first->z;
		float firstLength = (float)Math.Sqrt((double)(float)(x * x + y * y + z * z));
		double y2 = second->y;
		double x2 = second->x;
		double z2 = second->z;
		float angle = (float)Math.Acos((double)(float)((double)(float)((double)second->y * (double)first->y + (double)first->x * (double)second->x + (double)second->z * (double)first->z) / (double)(float)((double)(float)Math.Sqrt((double)(float)(y2 * y2 + x2 * x2 + z2 * z2)) * (double)firstLength)));
		return angle;
	}

	internal static unsafe float DotVector3d(Vector3d *first, Vector3d *second)
	{
		return (float)((double)first->y * (double)second->y + (double)first->x * (double)second->x + (double)first->z * (double)second->z);
	}

	internal static unsafe Vector3d *SetCrossVector3d(Vector3d *a, Vector3d *first, Vector3d *second)
	{
		a->x = (float)((double)first->y * (double)second->z - (double)first->z * (double)second->y);
		a->y = (float)((double)first->z * (double)second->x - (double)first->x * (double)second->z);
		a->z = (float)((double)second->y * (double)first->x - (double)second->x * (double)first->y);
		return a;
	}

	/// <summary>
	/// r is the full length. theta = acos(z/r) is the angle from +z, between 0 and π. rho is the
	/// distance from the z axis, and asin(y/rho) only covers −π/2 to π/2, so for negative x phi is
	/// reflected to π − asin. Example: (−1,0,0) gives r = 1, theta = π/2, phi = π. On the z axis
	/// rho is 0 and phi becomes NaN.
	/// </summary>
	internal static unsafe SphericalCoords* ToSphericalCoords(Vector3d *a, SphericalCoords *b)
	{
		b->phi = 0f;
		double y = a->y;
		double x = a->x;
		double xSquared = x * x;
		double z = a->z;
		float r = (float)Math.Sqrt((double)(float)(y * y + xSquared + z * z));
		b->r = r;
		double planeY = a->y;
		float rho = (float)Math.Sqrt((double)(float)(planeY * planeY + xSquared));
		b->theta = (float)Math.Acos((double)(float)((double)a->z / (double)r));
		if (a->x >= 0f)
		{
			b->phi = (float)Math.Asin((double)(float)((double)a->y / (double)rho));
		}
		else
		{
			b->phi = (float)(Math.PI - (float)Math.Asin((double)(float)((double)a->y / (double)rho)));
		}
		return b;
	}

	/// <summary>
	/// Maps each component from the range −1..1 onto 0..1. For example, −1 becomes 0, 0 becomes 0.5
	/// and 1 becomes 1.
	/// </summary>
	internal static unsafe Vector3d *PackToUnitRange(Vector3d *a, Vector3d *b)
	{
		b->x = (float)(((double)a->x + 1.0) * 0.5);
		b->y = (float)(((double)a->y + 1.0) * 0.5);
		b->z = (float)(((double)a->z + 1.0) * 0.5);
		return b;
	}

	internal static unsafe float* Vector3dToArray(Vector3d *a)
	{
		return (float *)a;
	}

	internal static unsafe SphericalCoords* InitSphericalCoords(SphericalCoords *a)
	{
		a->theta = 0f;
		a->phi = 0f;
		a->r = 0f;
		return a;
	}

	internal static float fabsf(float _X)
	{
		return Math.Abs(_X);
	}

	internal static float fabs(float _X)
	{
		return Math.Abs(_X);
	}

	/// <summary>
	/// Unlike the 3D default, w starts at 1.
	/// </summary>
	internal static unsafe Vector4d *InitVector4d(Vector4d *a)
	{
		a->x = 0f;
		a->y = 0f;
		a->z = 0f;
		a->w = 1f;
		return a;
	}

	internal static unsafe Vector4d *InitVector4d(Vector4d *a, float newX, float newY, float newZ, float newW)
	{
		a->x = newX;
		a->y = newY;
		a->z = newZ;
		a->w = newW;
		return a;
	}

	internal static unsafe Vector4d *ScaleVector4d(Vector4d *a, Vector4d *b, float scale)
	{
		b->x = (float)((double)a->x * (double)scale);
		b->y = (float)((double)a->y * (double)scale);
		b->z = (float)((double)a->z * (double)scale);
		b->w = (float)((double)a->w * (double)scale);
		return b;
	}

	internal static unsafe Vector4d *SubtractVector4d(Vector4d *a, Vector4d *b, Vector4d *c)
	{
		b->x = (float)((double)a->x - (double)c->x);
		b->y = (float)((double)a->y - (double)c->y);
		b->z = (float)((double)a->z - (double)c->z);
		b->w = (float)((double)a->w - (double)c->w);
		return b;
	}

	internal static unsafe Vector4d *AddVector4d(Vector4d *a, Vector4d *b, Vector4d *c)
	{
		b->x = (float)((double)c->x + (double)a->x);
		b->y = (float)((double)c->y + (double)a->y);
		b->z = (float)((double)c->z + (double)a->z);
		b->w = (float)((double)c->w + (double)a->w);
		return b;
	}

	internal static unsafe bool NotEqualVector4d(Vector4d *a, Vector4d *b)
	{
		return a->x != b->x || a->y != b->y || a->z != b->z || a->w != b->w;
	}

	internal static unsafe float GetVector4dComponent(Vector4d *a, uint index)
	{
		switch (index)
		{
		case 0u:
			return a->x;
		case 1u:
			return a->y;
		case 2u:
			return a->z;
		case 3u:
			return a->w;
		default:
			return 0f;
		}
	}

	internal static unsafe Vector4d* NegateVector4d(Vector4d *a, Vector4d *b)
	{
		float x = -a->x;
		float y = -a->y;
		float z = -a->z;
		float w = -a->w;
		b->x = x;
		b->y = y;
		b->z = z;
		b->w = w;
		return b;
	}

	internal static unsafe bool NearlyEqualVector4d(Vector4d *vector1, Vector4d *vector2, float threshold)
	{
		return ((float)Math.Abs((double)((float)((double)vector1->x - (double)vector2->x))) < (double)threshold) && ((float)Math.Abs((double)((float)((double)vector1->y - (double)vector2->y))) < (double)threshold) && ((float)Math.Abs((double)((float)((double)vector1->z - (double)vector2->z))) < (double)threshold) && ((float)Math.Abs((double)((float)((double)vector1->w - (double)vector2->w))) < (double)threshold);
	}

	/// <summary>
	/// w is included in both the length and the division, and a zero-length vector is left
	/// unchanged.
	/// </summary>
	internal static unsafe void NormalizeVector4d(Vector4d *a)
	{
		double y = a->y;
		double x = a->x;
		double z = a->z;
		double wSquared = (double)a->w * a->w;
		float length = (float)Math.Sqrt((double)(float)(x * x + y * y + z * z + wSquared));
		if (length != 0f)
		{
			a->x = (float)((double)a->x / length);
			a->y = (float)((double)a->y / length);
			a->z = (float)((double)a->z / length);
			a->w = (float)((double)a->w / length);
		}
	}

	internal static unsafe float LengthVector4d(Vector4d *a)
	{
		double y = a->y;
		double x = a->x;
		double z = a->z;
		double wSquared = (double)a->w * a->w;
		return (float)Math.Sqrt((double)(float)(x * x + y * y + z * z + wSquared));
	}

	internal static unsafe float DotVector4d(Vector4d *first, Vector4d *second)
	{
		return (float)((double)first->y * (double)second->y + (double)first->x * (double)second->x + (double)first->z * (double)second->z + (double)first->w * (double)second->w);
	}

	/// <summary>
	/// Despite the name, the struct is handled as 16 contiguous floats, a 4×4 matrix with stride 4.
	/// </summary>
	internal static unsafe Matrix2d *InitMatrix2d(Matrix2d *a)
	{
		float* values = (float*)a;
		int num = 0;
		do
		{
			values[num] = 0f;
			num++;
		}
		while (num < 16);
		return a;
	}

	internal static unsafe Matrix2d *InitMatrix2d(Matrix2d *a, double *newVals)
	{
		float* values = (float*)a;
		int num = 0;
		do
		{
			values[num] = (float)newVals[num];
			num++;
		}
		while (num < 16);
		return a;
	}

	/// <summary>
	/// The index is not range-checked, so callers must stay within 0..15. The result is a pointer
	/// so callers can also write the element.
	/// </summary>
	internal static unsafe float* GetMatrix2dElement(Matrix2d *a, int index)
	{
		return (float *)a + index;
	}

	internal static unsafe void ZeroMatrix2d(Matrix2d *a)
	{
		float* values = (float*)a;
		int num = 0;
		do
		{
			values[num] = 0f;
			num++;
		}
		while (num < 16);
	}

	/// <summary>
	/// Indices 0, 5, 10 and 15 are the diagonal of the stride-4 layout.
	/// </summary>
	internal static unsafe void IdentityMatrix2d(Matrix2d *a)
	{
		float* values = (float*)a;
		int num = 0;
		do
		{
			values[num] = 0f;
			num++;
		}
		while (num < 16);
		values[0] = 1f;
		values[5] = 1f;
		values[10] = 1f;
		values[15] = 1f;
	}

	/// <summary>
	/// Builds an axis-angle rotation in the upper 3×3 of the matrix, stored row-major, after
	/// normalizing the axis. An axis shorter than 1e-6 leaves the matrix untouched. Elements 3, 7
	/// and 11 are zeroed, but 12 to 15 are never written, so callers should start from
	/// IdentityMatrix2d. Example: axis (0,0,1) with θ = π/2 gives values[1] = −1, values[4] = 1 and
	/// values[10] = 1, which turns (1,0,0) into (0,1,0).
	/// </summary>
	internal static unsafe void SetRotationMatrix2d(Matrix2d *a, float x, float y, float z, float theta)
	{
		double num = x;
		double num2 = y;
		double num3 = z;
		float num4 = (float)Math.Sqrt((double)(float)(num2 * num2 + num * num + num3 * num3));
		if (!((double)num4 < 1E-06))
		{
			float* values = (float*)a;
			x /= num4;
			y /= num4;
			z /= num4;
			float num5 = (float)Math.Cos((double)theta);
			float num6 = (float)Math.Sin((double)theta);
			float num7 = (float)(1.0 - (double)num5);
			double num8 = (double)num7 * (double)x;
			values[0] = (float)((double)x * num8 + (double)num5);
			double num9 = (double)y * num8;
			double num10 = (double)num6 * (double)z;
			values[1] = (float)(num9 - num10);
			double num11 = (double)z * num8;
			double num12 = (double)num6 * (double)y;
			values[2] = (float)(num12 + num11);
			values[3] = 0f;
			values[4] = (float)(num10 + num9);
			double num13 = (double)num7 * (double)y;
			values[5] = (float)((double)y * num13 + (double)num5);
			double num14 = (double)z * num13;
			double num15 = (double)num6 * (double)x;
			values[6] = (float)(num14 - num15);
			values[7] = 0f;
			values[8] = (float)(num11 - num12);
			values[9] = (float)(num15 + num14);
			values[10] = (float)((double)num7 * (double)z * (double)z + (double)num5);
			values[11] = 0f;
		}
	}
}
