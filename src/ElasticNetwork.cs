using System;
using System.Windows.Forms;

/// <summary>
/// The elastic network model's calculation and reset, and the mass buffer release.
/// </summary>
/// <remarks>
/// The calculation keeps the model's nodes and springs in one member, "the network", at bytes
/// 48..83, a stretch that nothing else uses:
/// +48 Vector3d* the N (+324) node positions, set by the program before a calculation;
/// +52 Mass* the N masses, 88 bytes each in one block, each with +84 pointing at its node;
/// +56 vector&lt;SpringDirect*&gt; (24 bytes: +12 first, +16 last, +20 end), the springs;
/// +80 Vector3d* the 3N-6 eigenvectors of CalculateModes, N Vector3d each, in one block.
/// </remarks>
internal unsafe partial class Module1
{
	/// <summary>
	/// The full calculation, as CalculateModesAndGetSpringCount shows its progress: the network,
	/// then its normal modes (anisotropic network model). +1212 receives all 3N eigenvalues in
	/// ascending order, +1168 the 3N-6 that follow the six zero (rigid-body) modes, and +80 their
	/// eigenvectors, each normalised to unit length. +828 is the spring count.
	/// </summary>
	internal static void CalculateModes(ElasticNetworkModel* a, ProgressBar ELNcalcProgBar)
	{
		int nodes = GetNodeCount(a);
		int threeN = 3 * nodes;
		SetModeCount(a, threeN);
		InitializeModeBuffers(a);
		BuildNetwork(a, ELNcalcProgBar, nodes + 2);
		// The Hessian, 1-based with stride 3N + 1 as ComputeSingularValueDecomposition takes it.
		// Each spring of constant k along d gives the off-diagonal blocks -k d dT / |d|^2, and each
		// diagonal block is minus the sum of the other blocks in its row.
		int stride = threeN + 1;
		double* hessian = (double*)NewZeroed((uint)(stride * stride * 8));
		double* d = stackalloc double[3];
		byte* springs = (byte*)a + 56;
		for (SpringDirect** p = *(SpringDirect***)(springs + 12); p < *(SpringDirect***)(springs + 16); p++)
		{
			byte* spring = (byte*)*p;
			float* start = (float*)GetMassVector(*(Mass**)(spring + 12));
			float* end = (float*)GetMassVector(*(Mass**)(spring + 16));
			double squared = 0d;
			for (int u = 0; u < 3; u++)
			{
				d[u] = end[u] - start[u];
				squared += d[u] * d[u];
			}
			double k = *(float*)(spring + 8);
			int s = 3 * *(int*)(spring + 20) + 1;
			int e = 3 * *(int*)(spring + 24) + 1;
			for (int u = 0; u < 3; u++)
			{
				for (int v = 0; v < 3; v++)
				{
					double h = -k * d[u] * d[v] / squared;
					hessian[(s + u) * stride + e + v] = h;
					hessian[(e + u) * stride + s + v] = h;
					hessian[(s + u) * stride + s + v] -= h;
					hessian[(e + u) * stride + e + v] -= h;
				}
			}
		}
		// +1212 holds 3N doubles, so one before it is the 1-based d[1..3N].
		double* values = *(double**)((byte*)a + 1212) - 1;
		double* offDiagonal = (double*)@new((uint)(stride * 8));
		ComputeSingularValueDecomposition(hessian, threeN, values, offDiagonal);
		ELNcalcProgBar.Value = nodes + 1;
		SolveTridiagonal(values, offDiagonal, threeN, hessian);
		SortSingularValues(values, hessian, threeN);
		int modes = GetModeCount(a);
		double* modeValues = *(double**)((byte*)a + 1168);
		float* vectors = (float*)@new((uint)(modes * threeN * 4));
		*(int*)((byte*)a + 80) = (int)vectors;
		for (int m = 0; m < modes; m++)
		{
			modeValues[m] = values[m + 7];
			float* vector = vectors + m * threeN;
			for (int r = 0; r < threeN; r++)
			{
				vector[r] = (float)hessian[(r + 1) * stride + m + 7];
			}
			NormalizeEigenVectors(a, (Vector3d*)vector);
		}
		delete(offDiagonal);
		delete(hessian);
		ELNcalcProgBar.Value = nodes + 2;
	}

	/// <summary>
	/// The network alone, as CalculateNetworkAndGetSpringCount counts it: masses and springs, no modes. +828
	/// is the spring count.
	/// </summary>
	internal static void CalculateNetwork(ElasticNetworkModel* a, ProgressBar ELNcalcProgBar)
	{
		BuildNetwork(a, ELNcalcProgBar, GetNodeCount(a));
	}

	/// <summary>
	/// One mass per node, and a spring (InitSpringIndexed: rest length the distance, k 0.01)
	/// between every two nodes closer than GetCutoffRadius; +828 becomes the spring count. The
	/// bar's maximum becomes steps, and it moves one step per node.
	/// </summary>
	private static void BuildNetwork(ElasticNetworkModel* a, ProgressBar bar, int steps)
	{
		int nodes = GetNodeCount(a);
		float* positions = *(float**)((byte*)a + 48);
		float cutoff = GetCutoffRadius(a);
		byte* masses = (byte*)NewZeroed((uint)(nodes * 88));
		*(int*)((byte*)a + 52) = (int)masses;
		std.SpringDirectVector* springs = (std.SpringDirectVector*)((byte*)a + 56);
		AllocateSpringDirectStorage(springs, (uint)(nodes * (nodes - 1) / 2));
		bar.Maximum = steps;
		bar.Value = 0;
		for (int i = 0; i < nodes; i++)
		{
			float* node = positions + 3 * i;
			*(float**)(masses + i * 88 + 84) = node;
			for (int j = 0; j < i; j++)
			{
				float* other = positions + 3 * j;
				double dx = node[0] - other[0], dy = node[1] - other[1], dz = node[2] - other[2];
				double length = Math.Sqrt(dx * dx + dy * dy + dz * dz);
				if (length < cutoff)
				{
					SpringDirect* spring = (SpringDirect*)@new(28);
					InitSpringIndexed(spring, (Mass*)(masses + j * 88), (Mass*)(masses + i * 88), j, i, (float)length);
					SpringDirect** last = *(SpringDirect***)((byte*)springs + 16);
					*last = spring;
					*(int*)((byte*)springs + 16) = (int)(last + 1);
				}
			}
			bar.Value = i + 1;
		}
		*(int*)((byte*)a + 828) = (int)GetSpringDirectVectorSize(springs);
	}

	internal static void* NewZeroed(uint size)
	{
		byte* block = (byte*)@new(size);
		for (uint i = 0; i < size; i++)
		{
			block[i] = 0;
		}
		return block;
	}

	/// <summary>
	/// The QL step with implicit shifts that finishes the eigenproblem after
	/// ComputeSingularValueDecomposition (tred2), 1-based: d (the diagonal) becomes the
	/// eigenvalues, e (the sub-diagonal, e[i] beside d[i - 1]) is used up, and z (stride n + 1)
	/// is turned so that column i holds the eigenvector of d[i].
	/// </summary>
	private static void SolveTridiagonal(double* d, double* e, int n, double* z)
	{
		int stride = n + 1;
		for (int i = 2; i <= n; i++)
		{
			e[i - 1] = e[i];
		}
		e[n] = 0d;
		for (int l = 1; l <= n; l++)
		{
			int iterations = 0;
			int m;
			do
			{
				// m is the first index from l on whose off-diagonal element is negligible beside
				// its two diagonal neighbours. The cast keeps the test in double precision.
				for (m = l; m < n; m++)
				{
					double dd = Math.Abs(d[m]) + Math.Abs(d[m + 1]);
					if ((double)(Math.Abs(e[m]) + dd) == dd)
					{
						break;
					}
				}
				if (m != l)
				{
					if (iterations++ == 30)
					{
						throw new InvalidOperationException("QL iteration does not converge");
					}
					// The shift is the eigenvalue of the leading 2x2 block nearer to d[l].
					double g = (d[l + 1] - d[l]) / (2d * e[l]);
					double r = Hypot(g, 1d);
					g = d[m] - d[l] + e[l] / (g + (g >= 0d ? r : -r));
					double s = 1d, c = 1d, p = 0d;
					int i;
					for (i = m - 1; i >= l; i--)
					{
						double f = s * e[i];
						double b = c * e[i];
						e[i + 1] = r = Hypot(f, g);
						// A zero rotation splits the matrix: the step ends early.
						if (r == 0d)
						{
							d[i + 1] -= p;
							e[m] = 0d;
							break;
						}
						s = f / r;
						c = g / r;
						g = d[i + 1] - p;
						r = (d[i] - g) * s + 2d * c * b;
						p = s * r;
						d[i + 1] = g + p;
						g = c * r - b;
						for (int k = 1; k <= n; k++)
						{
							double* row = z + k * stride;
							f = row[i + 1];
							row[i + 1] = s * row[i] + c * f;
							row[i] = c * row[i] - s * f;
						}
					}
					if (r == 0d && i >= l)
					{
						continue;
					}
					d[l] -= p;
					e[l] = g;
					e[m] = 0d;
				}
			}
			while (m != l);
		}
	}

	/// <summary>
	/// ResetModel, first: deletes the springs and frees the spring vector's storage.
	/// </summary>
	internal static void DeleteSprings(ElasticNetworkModel* a)
	{
		std.SpringDirectVector* springs = (std.SpringDirectVector*)((byte*)a + 56);
		for (SpringDirect** p = *(SpringDirect***)((byte*)springs + 12); p < *(SpringDirect***)((byte*)springs + 16); p++)
		{
			delete(*p);
		}
		FreeSpringDirectStorage(springs);
	}

	/// <summary>
	/// ResetModel, second: releases each mass (ReleaseMassBuffer), then frees their block. The
	/// node count must still be the one they were built for.
	/// </summary>
	internal static void ReleaseMasses(ElasticNetworkModel* a)
	{
		byte* masses = *(byte**)((byte*)a + 52);
		if (masses != null)
		{
			for (int i = 0; i < GetNodeCount(a); i++)
			{
				ReleaseMassBuffer((Mass*)(masses + i * 88));
			}
			delete(masses);
		}
		*(int*)((byte*)a + 52) = 0;
	}

	/// <summary>
	/// ResetModel, third: frees the eigenvectors.
	/// </summary>
	internal static void FreeEigenVectors(ElasticNetworkModel* a)
	{
		delete(*(void**)((byte*)a + 80));
		*(int*)((byte*)a + 80) = 0;
	}

	/// <summary>
	/// ResetModel, fourth: frees the mode buffers of InitializeModeBuffers (operator new[], so
	/// operator delete[]).
	/// </summary>
	internal static void FreeModeBuffers(ElasticNetworkModel* a)
	{
		DeleteArray(*(int*)((byte*)a + 1168));
		DeleteArray(*(int*)((byte*)a + 1212));
		*(int*)((byte*)a + 1168) = 0;
		*(int*)((byte*)a + 1212) = 0;
	}

	/// <summary>
	/// ResetModel, last: the counters return to "no result": the count at +828 to -1, as
	/// InitializeModeBuffers sets it, the mode counts to 0 and the buffers' flag at +817 to 0.
	/// </summary>
	internal static void ResetCounts(ElasticNetworkModel* a)
	{
		*(int*)((byte*)a + 828) = -1;
		*(int*)((byte*)a + 1084) = 0;
		*(int*)((byte*)a + 1088) = 0;
		*(sbyte*)((byte*)a + 817) = 0;
	}

	/// <summary>
	/// operator delete[] for blocks that @new allocated: as in VC9, it is operator delete. A null
	/// block is left alone.
	/// </summary>
	internal static void DeleteArray(int block)
	{
		delete((void*)block);
	}
}
