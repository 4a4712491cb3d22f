/*
 * Provides float and double math helpers, a Householder reduction to tridiagonal form with a
 * matching eigenvalue sort, and container operations that work on raw memory. Each container
 * stores 32-bit addresses for its first element, its last element and the end of its storage at
 * fixed byte offsets, and size and capacity are computed from those addresses. The assign methods
 * share one plan: clear when the source is empty, overwrite in place when the target is already
 * long enough, fill the spare capacity when it is large enough, and otherwise free and reallocate.
 * Hypot writes the shared static SquareArgument on every call with a nonzero input.
 */
using System;

/// <summary>
/// Native math and container helpers shared by the simulation code
/// </summary>
internal unsafe partial class Module1
{
    /// <summary>
    /// Byte offset of the address of the first element; element i lives at that address plus i
    /// times the element size.
    /// </summary>
    private const int FirstOffset = 12;
    /// <summary>
    /// Byte offset of the address just past the last live element, so the size is (last - first)
    /// divided by the element size.
    /// </summary>
    private const int LastOffset = 16;
    /// <summary>
    /// Byte offset of the address just past the allocated storage, so capacity is (end - first)
    /// divided by the element size.
    /// </summary>
    private const int EndOffset = 20;
    /// <summary>
    /// Upper bound on the point count: MaxSize and MaxAllocatorSize return it, and ReserveCapacity
    /// raises a length error above it.
    /// </summary>
    private const uint MaxPointCount = 357913941u;

    /// <summary>
    /// The address is stored as a 32-bit int and widened back into a pointer, so every offset-based
    /// accessor here depends on addresses fitting in 32 bits.
    /// </summary>
    private static byte* ReadPointer(void* owner, int offset)
    {
        return (byte*)*(int*)((byte*)owner + offset);
    }

    /// <summary>
    /// Stores the address truncated to an int, which is the same layout that ReadPointer reads.
    /// </summary>
    private static void WritePointer(void* owner, int offset, void* value)
    {
        *(int*)((byte*)owner + offset) = (int)value;
    }

    /// <summary>
    /// Double overload that only forwards to Math.Pow; the float/int overload below uses PowInt
    /// instead.
    /// </summary>
    public static double pow(double x, double y)
    {
        return Math.Pow(x, y);
    }

    /// <summary>
    /// Checks that every row of the matrix has a squared length of at least 0.9;
    /// otherwise the matrix is reset to identity
    /// </summary>
    internal static bool TryNormalizeMatrix(Matrix2d* matrix)
    {
        // Treats the matrix as 16 contiguous floats, four rows of four, where row r starts at
        // float index 4r.
        float* values = (float*)matrix;
        float row0 = RowLengthSquared(values);
        float row1 = RowLengthSquared(values + 4);
        float row2 = RowLengthSquared(values + 8);
        float row3 = RowLengthSquared(values + 12);

        // Returns true only when all four squared lengths are at least 0.9; a NaN length also
        // passes because a comparison with NaN is false. No row is scaled in either case.
        if (!(abs(row0) < 0.9) && !(abs(row1) < 0.9) && !(abs(row2) < 0.9) && !(abs(row3) < 0.9))
        {
            return true;
        }
        // One short row is enough to replace the whole matrix with identity, and the false result
        // tells the caller that this reset happened.
        IdentityMatrix2d(matrix);
        return false;
    }

    /// <summary>
    /// Sums the squares of all four components, the fourth included; for rows written by
    /// SetMatrixRow that component is 0. Example: (0.6, 0.6, 0.6, 0) gives 1.08, which passes the
    /// 0.9 test.
    /// </summary>
    private static float RowLengthSquared(float* row)
    {
        return (float)((double)PowInt(row[1], 2) + PowInt(row[0], 2) + PowInt(row[2], 2) + PowInt(row[3], 2));
    }

    /// <summary>
    /// Row `which` starts 16 bytes (four floats) after the previous row; the code does not check
    /// that which is 0 to 3. Three floats are copied and the fourth is forced to 0.
    /// </summary>
    internal static void SetMatrixRow(Matrix2d* matrix, int which, Vector3d* vals)
    {
        float* row = (float*)((byte*)matrix + which * 16);
        float* source = (float*)vals;
        row[0] = source[0];
        row[1] = source[1];
        row[2] = source[2];
        row[3] = 0f;
    }

    /// <summary>
    /// Computed through the double overload of Math.Abs and narrowed back to float.
    /// </summary>
    internal static float abs(float _X)
    {
        return (float)Math.Abs((double)_X);
    }

    /// <summary>
    ///  Takes the power of a number efficiently (Exact)
    /// </summary>
    /// <param name="_X"></param>
    /// <param name="_Y"></param>
    /// <returns></returns>
    internal static float PowInt(float _X, int _Y)
    {
        // Exponentiation by squaring on the magnitude of _Y; the code takes the reciprocal only at
        // the end when _Y is negative.
        uint exponent;
        if (_Y >= 0)
        {
            exponent = (uint)_Y;
        }
        else
        {
            // For int.MinValue the negation wraps back to int.MinValue, and the cast to uint then
            // gives 2147483648, which is the correct magnitude.
            exponent = (uint)(-_Y);
        }
        // Starts at 1, so _Y == 0 returns 1 for any _X, including 0.
        float product = 1f;
        while (true)
        {
            // Multiplies in the current power of _X for each set bit. For _Y = 5 (binary 101) the
            // trace is: product = x, then x becomes x², then x⁴, then product = x·x⁴ = x⁵.
            if ((exponent & 1u) != 0u)
            {
                product = (float)((double)product * _X);
            }
            exponent >>= 1;
            // Exits before squaring again, so no unused power is computed after the highest bit.
            if (exponent == 0u)
            {
                break;
            }
            _X = (float)((double)_X * _X);
        }
        // For a negative exponent the result is 1/product, so _X = 0 with _Y < 0 gives infinity.
        return _Y < 0 ? (float)(1.0 / product) : product;
    }

    /// <summary>
    /// Float overload that gives callers writing pow(x, n) the exact integer-power routine.
    /// </summary>
    internal static float pow(float _X, int _Y)
    {
        return PowInt(_X, _Y);
    }

    /// <summary>
    /// Returns its argument unchanged; ReleaseSorter below has an empty body, so the pair does not
    /// allocate or release anything.
    /// </summary>
    internal static SphereSorter* GetSorter(SphereSorter* sorter)
    {
        return sorter;
    }

    internal static void ReleaseSorter(SphereSorter* sorter)
    {
    }

    /// <summary>
    /// Squared distance between two points
    /// </summary>
    /// <param name="moving_point"></param>
    /// <param name="atomCoord"></param>
    /// <returns></returns>
    internal static float SquaredDistance(Vector3d* moving_point, Vector3d* atomCoord)
    {
        // Reads the first three floats of each vector and forms the differences in double before
        // narrowing the result once. No square root is taken, so the result is in squared units.
        float* point = (float*)moving_point;
        float* atom = (float*)atomCoord;
        double dy = (double)point[1] - atom[1];
        double dx = (double)point[0] - atom[0];
        double dz = (double)point[2] - atom[2];

        return (float)(dx * dx + dy * dy + dz * dz);
    }

    /// <summary>
    /// Quicksort driver: it partitions the range, recurses on the left part [top, startHalf], then
    /// loops on the right part instead of recursing. The bounds are passed as floats, and the loop
    /// ends when top is no longer below bottom.
    /// </summary>
    internal static void SortDistances(DistanceInfo* list, float top, float bottom)
    {
        float startHalf;

        if (top < bottom)
        {
            do
            {
                startHalf = PartitionDistances(list, top, bottom);
                SortDistances(list, top, startHalf);
                top = startHalf + 1f;
            } while (top < bottom);
        }
    }

    /// <summary>
    /// Same partition, recurse-left, loop-right scheme for the vector overload; termination depends
    /// on the split point that PartitionDistances returns.
    /// </summary>
    internal static void SortDistances(std.DistanceVector* list, float top, float bottom)
    {
        float startHalf;

        if (top < bottom)
        {
            do
            {
                startHalf = PartitionDistances(list, top, bottom);
                SortDistances(list, top, startHalf);
                top = startHalf + 1f;
            } while (top < bottom);
        }
    }

    /// <summary>
    /// Copy-assigns 8-byte elements (hence &gt;&gt; 3). Self-assignment is skipped so that the
    /// source is not read after the target has been changed.
    /// </summary>
    internal static std.DistanceVector* AssignFrom(std.DistanceVector* target, std.DistanceVector* _Right)
    {
        if (target != _Right)
        {
            byte* sourceFirst = ReadPointer(_Right, FirstOffset);
            byte* sourceLast = ReadPointer(_Right, LastOffset);
            int count = (int)(sourceLast - sourceFirst) >> 3;

            // An empty source leaves the target handled by TidyDistances, whatever the target held
            // before.
            if (count == 0)
            {
                TidyDistances(target);
            }
            else
            {
                byte* targetFirst = ReadPointer(target, FirstOffset);
                int size = (int)(ReadPointer(target, LastOffset) - targetFirst) >> 3;
                // The target already holds at least count elements: the code overwrites the first
                // count and moves last back. Example: target size 5, source 3, giving last = first
                // + 24.
                if ((uint)count <= (uint)size)
                {
                    MoveMemoryRange((double*)sourceFirst, (double*)sourceLast, (double*)targetFirst);
                    WritePointer(target, LastOffset, ReadPointer(target, FirstOffset) + count * 8);
                }
                else
                {
                    int capacity;
                    if (targetFirst == null)
                    {
                        capacity = 0;
                    }
                    else
                    {
                        // A null first address means that no storage exists, so capacity is 0 and
                        // the code goes straight to reallocation.
                        capacity = (int)(ReadPointer(target, EndOffset) - targetFirst) >> 3;
                    }

                    // Spare capacity is enough: the first `size` elements are overwritten in place
                    // and the rest are copied starting at the old last. Example: size 2, count 4,
                    // capacity 6, so elements 0–1 are moved and 2–3 are appended.
                    if ((uint)count <= (uint)capacity)
                    {
                        byte* sourceMiddle = ReadPointer(_Right, FirstOffset) + size * 8;
                        MoveMemoryRange((double*)ReadPointer(_Right, FirstOffset), (double*)sourceMiddle, (double*)targetFirst);
                        WritePointer(target, LastOffset, CopyDoubleRange((std.DoubleVector*)target, (double*)sourceMiddle, (double*)ReadPointer(_Right, LastOffset), (double*)ReadPointer(target, LastOffset)));
                    }
                    else
                    {
                        // Capacity is too small: the old block is freed before the new allocation,
                        // and the whole source is then copied to the new first.
                        if (targetFirst != null)
                        {
                            delete(targetFirst);
                        }
                        if (AllocateDoubleStorage((std.DoubleVector*)target, (uint)count))
                        {
                            WritePointer(target, LastOffset, CopyDoubleRange((std.DoubleVector*)target, (double*)ReadPointer(_Right, FirstOffset), (double*)ReadPointer(_Right, LastOffset), (double*)ReadPointer(target, FirstOffset)));
                        }
                    }
                }
            }
        }
        return target;
    }

    /// <summary>
    /// Clears all three addresses first, so a zero request leaves a valid empty container and
    /// returns false without allocating.
    /// </summary>
    internal static bool ReserveCapacity(std.PointVector* points, uint _Capacity)
    {
        WritePointer(points, FirstOffset, null);
        WritePointer(points, LastOffset, null);
        WritePointer(points, EndOffset, null);
        if (_Capacity == 0u)
        {
            return false;
        }
        if (MaxPointCount < _Capacity)
        {
            ThrowLengthError();
        }
        // The allocator lives at byte offset 8 of the container, and each point takes 12 bytes.
        Vector3d* buffer = AllocatePoints((std.Allocator*)((byte*)points + 8), _Capacity);
        WritePointer(points, FirstOffset, buffer);
        // first == last means that the new container is empty. End marks the capacity; for example
        // 4 points place end at buffer + 48.
        WritePointer(points, LastOffset, buffer);
        WritePointer(points, EndOffset, (byte*)buffer + (int)_Capacity * 12);
        return true;
    }

    internal static std.ContainerBase* InitWithAllocator(std.ContainerBase* container, std.Allocator* _Al)
    {
        void* block = @new(4u);
        std._Aux_cont* proxy = null;
        if (block != null)
        {
            *(int*)block = (int)container;
            proxy = (std._Aux_cont*)block;
        }
        *(int*)container = (int)proxy;
        return container;
    }

    /// <summary>
    /// Returns its argument unchanged; AssignAllocator below also returns the left argument and
    /// copies nothing from the other allocator.
    /// </summary>
    internal static std.Allocator* GetAllocator(std.Allocator* allocator)
    {
        return allocator;
    }

    internal static std.Allocator* AssignAllocator(std.Allocator* allocator, std.Allocator* other)
    {
        return allocator;
    }

    /// <summary>
    /// Returns the fixed point limit whatever the vector's state; MaxAllocatorSize below returns
    /// the same value.
    /// </summary>
    internal static uint MaxSize(std.PointVector* points)
    {
        return MaxPointCount;
    }

    /// <summary>
    /// Same proxy setup as InitWithAllocator: a 4-byte block points back to the container, and the
    /// container's first word points to the block.
    /// </summary>
    internal static std.SequenceBase* InitSequenceBaseWithAllocator(std.SequenceBase* container, std.Allocator* _Al)
    {
        void* block = @new(4u);
        std._Aux_cont* proxy = null;
        if (block != null)
        {
            *(int*)block = (int)container;
            proxy = (std._Aux_cont*)block;
        }
        *(int*)container = (int)proxy;
        return container;
    }

    internal static uint MaxAllocatorSize(std.Allocator* allocator)
    {
        return MaxPointCount;
    }

    /// <summary>
    /// Word 0 of a checked iterator identifies its container and word 1 holds its position. Both
    /// iterators must name the same nonzero container before the positions are compared; otherwise
    /// _invalid_parameter_noinfo is called.
    /// </summary>
    internal static bool IsNotEqual(std.CheckedIterator* left, std.CheckedIterator* _Right)
    {
        int container = *(int*)left;
        if (container == 0 || container != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *((int*)left + 1) != *((int*)_Right + 1);
    }

    /// <summary>
    /// Same container check as IsNotEqual, followed by an equality test on the position words.
    /// </summary>
    internal static bool IsEqual(std.CheckedIterator* left, std.CheckedIterator* _Right)
    {
        int container = *(int*)left;
        if (container == 0 || container != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *((int*)left + 1) == *((int*)_Right + 1);
    }

    /// <summary>
    /// Returns the adapter unchanged and reads nothing from the allocator.
    /// </summary>
    internal static std.AllocatorAdapter* InitAllocator(std.AllocatorAdapter* adapter, std.Allocator* allocator)
    {
        return adapter;
    }

    /// <summary>
    /// Writes the flag directly at byte 834 of the model. These setters depend on the fixed field
    /// offsets of the model and atom layouts.
    /// </summary>
    internal static void SetUsingNMR(ElasticNetworkModel* model, bool setUsingNMR)
    {
        *(bool*)((byte*)model + 834) = setUsingNMR;
    }

    /// <summary>
    /// Writes a bool at byte 644 of the model.
    /// </summary>
    internal static void SetState(ElasticNetworkModel* model, bool state)
    {
        *(bool*)((byte*)model + 644) = state;
    }

    /// <summary>
    /// Writes a 32-bit int at byte 612 of the model.
    /// </summary>
    internal static void SetAmount(ElasticNetworkModel* model, int newAmount)
    {
        *(int*)((byte*)model + 612) = newAmount;
    }

    /// <summary>
    /// Writes a bool at byte 8 of the atom.
    /// </summary>
    internal static void SetActiveFlag(SuperAtom* atom, bool newState)
    {
        *(bool*)((byte*)atom + 8) = newState;
    }

    /// <summary>
    /// Writes a bool at byte 0, the very start of the atom.
    /// </summary>
    internal static void SetPrimaryFlag(SuperAtom* atom, bool newState)
    {
        *(bool*)atom = newState;
    }

    /// <summary>
    /// Writes a double at byte 8720 of the atom.
    /// </summary>
    internal static void SetScalar(SuperAtom* atom, double value)
    {
        *(double*)((byte*)atom + 8720) = value;
    }

    /// <summary>
    /// Computes sqrt(first^2 + second^2) without destructive overflow
    /// </summary>
    internal static double Hypot(double first, double second)
    {
        // Divides by the larger magnitude so that the value squared is at most 1. Example: 3 and 4
        // give a ratio of 0.75, sqrt(1 + 0.5625) = 1.25, and 1.25 · 4 = 5.
        double absFirst = Math.Abs(first);
        double absSecond = Math.Abs(second);
        if (absFirst > absSecond)
        {
            // SquareArgument is a static field shared by every caller, and after each call it
            // holds the ratio from that call.
            SquareArgument = absSecond / absFirst;
            double square = SquareArgument == 0d ? 0d : SquareArgument * SquareArgument;
            return Math.Sqrt(square + 1d) * absFirst;
        }
        // Both inputs are zero here; returning early avoids computing 0/0.
        if (absSecond == 0d)
        {
            return 0d;
        }
        SquareArgument = absFirst / absSecond;
        double ratioSquare = SquareArgument == 0d ? 0d : SquareArgument * SquareArgument;
        return Math.Sqrt(ratioSquare + 1d) * absSecond;
    }

    /// <summary>
    /// Householder reduction of a symmetric matrix (1-based, row stride n + 1) to tridiagonal form,
    /// accumulating the transformations in the matrix. d receives the diagonal, e the off-diagonal.
    /// </summary>
    internal static void ComputeSingularValueDecomposition(double* matrix, int n, double* d, double* e)
    {
        // Uses 1-based indexing, with element (r, c) at matrix[r * stride + c], so the matrix
        // needs (n + 1)² doubles and d and e need n + 1 each. The code reads and updates only the
        // lower triangle.
        int stride = n + 1;
        // Processes rows from n down to 2; each pass reduces row i to the left of its subdiagonal
        // element.
        for (int i = n; i >= 2; i--)
        {
            int l = i - 1;
            double h = 0d;
            double scale = 0d;
            double* row = matrix + i * stride;
            // When l == 1 only one element remains, so there is nothing to reduce: e[i] takes it
            // and h stays 0.
            if (l > 1)
            {
                // Scaling by the sum of absolute values keeps the sum of squares h from
                // overflowing or underflowing.
                for (int k = 1; k <= l; k++)
                {
                    scale = Math.Abs(row[k]) + scale;
                }
                // A zero scale means that the row is already zero left of the diagonal. The
                // transform is skipped and d[i] = 0 tells the second phase the same.
                if (scale == 0d)
                {
                    e[i] = row[l];
                }
                else
                {
                    for (int k = 1; k <= l; k++)
                    {
                        row[k] = row[k] / scale;
                        h = row[k] * row[k] + h;
                    }
                    double f = row[l];
                    // g takes the sign opposite to f, so row[l] = f - g adds the two magnitudes
                    // instead of cancelling them.
                    double g = f >= 0d ? -Math.Sqrt(h) : Math.Sqrt(h);
                    e[i] = g * scale;
                    // h becomes half the squared length of the Householder vector u, which is now
                    // stored in row i.
                    h = h - g * f;
                    row[l] = f - g;
                    f = 0d;
                    // For each j, stores u[j]/h in column i for the accumulation phase and puts
                    // (A·u)[j]/h into e[j]. The inner loops read A[j][k] from the lower triangle
                    // on both sides of the diagonal.
                    for (int j = 1; j <= l; j++)
                    {
                        double* rowJ = matrix + j * stride;
                        rowJ[i] = row[j] / h;
                        g = 0d;
                        for (int k = 1; k <= j; k++)
                        {
                            g = rowJ[k] * row[k] + g;
                        }
                        for (int k = j + 1; k <= l; k++)
                        {
                            g = row[k] * matrix[k * stride + j] + g;
                        }
                        e[j] = g / h;
                        f = e[j] * row[j] + f;
                    }
                    // hh = u·p / 2h; the next loop replaces e with q = p - hh·u and subtracts q·uᵀ
                    // + u·qᵀ from the lower triangle.
                    double hh = f / (h + h);
                    for (int j = 1; j <= l; j++)
                    {
                        f = row[j];
                        g = e[j] - hh * f;
                        e[j] = g;
                        double* rowJ = matrix + j * stride;
                        for (int k = 1; k <= j; k++)
                        {
                            rowJ[k] = rowJ[k] - (e[k] * f + row[k] * g);
                        }
                    }
                }
            }
            else
            {
                e[i] = row[l];
            }
            // Saves h for this row; the second phase uses a nonzero value to recognise rows that
            // were transformed.
            d[i] = h;
        }
        // Row 1 is never transformed and has no subdiagonal element, so both entries are set to
        // zero.
        d[1] = 0d;
        e[1] = 0d;
        // Builds the accumulated orthogonal matrix from the top left. Each transformed row applies
        // its stored u (row i) and u/h (column i) to the leading l-by-l block.
        for (int i = 1; i <= n; i++)
        {
            int l = i - 1;
            double* row = matrix + i * stride;
            if (d[i] != 0d && 1 <= l)
            {
                for (int j = 1; j <= l; j++)
                {
                    double g = 0d;
                    for (int k = 1; k <= l; k++)
                    {
                        g = row[k] * matrix[k * stride + j] + g;
                    }
                    for (int k = 1; k <= l; k++)
                    {
                        matrix[k * stride + j] = matrix[k * stride + j] - matrix[k * stride + i] * g;
                    }
                }
            }
            // Reads the diagonal element before row i and column i are overwritten with the
            // identity pattern. After the loop d holds the diagonal, and e[i] couples rows i-1 and
            // i.
            d[i] = row[i];
            row[i] = 1d;
            for (int j = 1; j <= l; j++)
            {
                row[j] = 0d;
                matrix[j * stride + i] = 0d;
            }
        }
    }

    /// <summary>
    /// Sorts the values in d ascending (1-based) and swaps the matching columns of v
    /// </summary>
    internal static void SortSingularValues(double* d, double* v, int n)
    {
        // Selection sort: for each i it finds the smallest remaining value. Because the test is
        // <=, equal values select the last index.
        int stride = n + 1;
        for (int i = 1; i < n; i++)
        {
            int k = i;
            double p = d[i];
            for (int j = i + 1; j <= n; j++)
            {
                if (d[j] <= p)
                {
                    k = j;
                    p = d[j];
                }
            }
            // Swaps column i with column k of v, which is indexed v[row * stride + column] and
            // 1-based. Example: d = 3, 1, 2 swaps columns 1 and 2, then columns 2 and 3, giving 1,
            // 2, 3.
            if (k != i)
            {
                d[k] = d[i];
                d[i] = p;
                for (int j = 1; j <= n; j++)
                {
                    double swap = v[j * stride + i];
                    v[j * stride + i] = v[j * stride + k];
                    v[j * stride + k] = swap;
                }
            }
        }
    }

    /// <summary>
    /// Both state-assign helpers pass their objects through the shared StateBase layout and return
    /// the left operand.
    /// </summary>
    internal static boost.algorithm.detail.FinderState* AssignFinderState(boost.algorithm.detail.FinderState* left, boost.algorithm.detail.FinderState* rightHand)
    {
        AssignShared((std.StateBase*)left, (std.StateBase*)rightHand);
        return left;
    }

    internal static std.RangeState* AssignRangeState(std.RangeState* left, std.RangeState* rightHand)
    {
        AssignShared((std.StateBase*)left, (std.StateBase*)rightHand);
        return left;
    }

    /// <summary>
    /// Copies the three leading doubles (24 bytes) directly, then hands the vector that starts at
    /// byte 24 to AssignAtomVector.
    /// </summary>
    internal static FileHandle.CoordData* AssignCoordData(FileHandle.CoordData* left, FileHandle.CoordData* moveFrom)
    {
        double* target = (double*)left;
        double* source = (double*)moveFrom;
        target[0] = source[0];
        target[1] = source[1];
        target[2] = source[2];

        AssignAtomVector((std.CopyHelper*)((byte*)left + 24), (std.CopyHelper*)((byte*)moveFrom + 24));

        return left;
    }

    /// <summary>
    /// Only the int vector at byte 24 owns memory; the three leading doubles need no cleanup.
    /// </summary>
    internal static FileHandle.CoordData* DestroyCoordData(FileHandle.CoordData* coord)
    {
        DestroyIntVector((std.IntVector*)((byte*)coord + 24));
        return coord;
    }

    /// <summary>
    /// Releases a line buffer
    /// </summary>
    /// <param name="handle"></param>
    /// <param name="line"></param>
    /// <param name="amIAnAtom"></param>
    internal static void ReleaseLine(FileHandle* handle, std.ScratchBuffer* line, bool amIAnAtom)
    {
        DestroyString(line);
    }

    /// <summary>
    /// Zeroes both 32-bit words, the container link and the position, and returns the same pointer.
    /// </summary>
    internal static std.ListContainer.iterator* ResetIterator(std.ListContainer.iterator* position)
    {
        *(int*)position = 0;
        *((int*)position + 1) = 0;
        return position;
    }

    /// <summary>
    /// Copy-assigns 4-byte floats (hence &gt;&gt; 2) with the same four cases as AssignFrom.
    /// Self-assignment is skipped.
    /// </summary>
    internal static std.FloatVector* AssignFloats(std.FloatVector* left, std.FloatVector* _Right)
    {
        if (left != _Right)
        {
            byte* sourceFirst = ReadPointer(_Right, FirstOffset);
            byte* sourceLast = ReadPointer(_Right, LastOffset);
            int count = (int)(sourceLast - sourceFirst) >> 2;

            if (count == 0)
            {
                TidyFloats(left);
            }
            else
            {
                byte* targetFirst = ReadPointer(left, FirstOffset);
                int size = (int)(ReadPointer(left, LastOffset) - targetFirst) >> 2;

                // Overwrites the first count floats and moves last back. Example: size 6 and count
                // 2 give last = first + 8.
                if ((uint)count <= (uint)size)
                {
                    CopyFloatRange((float*)sourceFirst, (float*)sourceLast, (float*)targetFirst, null, default, default);
                    WritePointer(left, LastOffset, ReadPointer(left, FirstOffset) + count * 4);
                }
                else
                {
                    int capacity;
                    if (targetFirst == null)
                    {
                        capacity = 0;
                    }
                    else
                    {
                        capacity = (int)(ReadPointer(left, EndOffset) - targetFirst) >> 2;
                    }

                    // The first `size` floats are overwritten in place; the remainder is copied
                    // after the old last using the allocator at byte 8.
                    if ((uint)count <= (uint)capacity)
                    {
                        byte* sourceMiddle = ReadPointer(_Right, FirstOffset) + size * 4;
                        CopyFloatRange((float*)ReadPointer(_Right, FirstOffset), (float*)sourceMiddle, (float*)targetFirst, null, default, default);
                        WritePointer(left, LastOffset, CopyFloatRange((float*)sourceMiddle, (float*)ReadPointer(_Right, LastOffset), (float*)ReadPointer(left, LastOffset), (std.NoOpAllocator*)((byte*)left + 8), default, default));
                    }
                    else
                    {
                        // The old block is freed before AllocateIntVectorStorage sizes new storage
                        // for count 4-byte elements.
                        if (targetFirst != null)
                        {
                            delete(targetFirst);
                        }
                        if (AllocateIntVectorStorage((std.IntVector*)left, (uint)count))
                        {
                            WritePointer(left, LastOffset, CopyFloatRange((float*)ReadPointer(_Right, FirstOffset), (float*)ReadPointer(_Right, LastOffset), (float*)ReadPointer(left, FirstOffset), (std.NoOpAllocator*)((byte*)left + 8), default, default));
                        }
                    }
                }
            }
        }
        return left;
    }

    /// <summary>
    /// The bounds test is unsigned, so any position at or beyond the current size calls
    /// _invalid_parameter_noinfo before the address is formed.
    /// </summary>
    internal static float* FloatAt(std.FloatVector* container, uint _Pos)
    {
        byte* first = ReadPointer(container, FirstOffset);
        if (_Pos >= (uint)((int)(ReadPointer(container, LastOffset) - first) >> 2))
        {
            _invalid_parameter_noinfo();
        }
        return (float*)(ReadPointer(container, FirstOffset) + _Pos * 4u);
    }

    /// <summary>
    /// Records are 24 bytes, so the code divides instead of shifting. Example: a 72-byte span holds
    /// 3 records, and position 2 is at first + 48.
    /// </summary>
    internal static std.RecordVector* RecordAt(std.EntryVector* container, uint _Pos)
    {
        byte* first = ReadPointer(container, FirstOffset);
        if (_Pos >= (uint)((int)(ReadPointer(container, LastOffset) - first) / 24))
        {
            _invalid_parameter_noinfo();
        }
        return (std.RecordVector*)(ReadPointer(container, FirstOffset) + _Pos * 24u);
    }

    internal static std.TripleVector* AssignLines(std.TripleVector* destinationList, std.TripleVector* _Right)
    {
        if (destinationList != _Right)
        {
            byte* sourceLast = ReadPointer(_Right, LastOffset);
            byte* sourceFirst = ReadPointer(_Right, FirstOffset);
            // Lines are 28 bytes each, and each needs DestroyString before its storage is reused or freed.
            int count = (int)(sourceLast - sourceFirst) / 28;

            if (count == 0)
            {
                TidyLines(destinationList);
            }
            else
            {
                // targetLast is read here because the reallocation branch below destroys lines up
                // to this old end.
                byte* targetLast = ReadPointer(destinationList, LastOffset);
                byte* targetFirst = ReadPointer(destinationList, FirstOffset);
                int size = (int)(targetLast - targetFirst) / 28;

                if ((uint)count <= (uint)size)
                {
                    byte* newLast = (byte*)CopyLines((std.ScratchBuffer*)sourceFirst, (std.ScratchBuffer*)sourceLast, (std.ScratchBuffer*)targetFirst);
                    byte* oldLast = ReadPointer(destinationList, LastOffset);
                    for (byte* line = newLast; line != oldLast; line += 28)
                    {
                        DestroyString((std.ScratchBuffer*)line);
                    }
                    WritePointer(destinationList, LastOffset, ReadPointer(destinationList, FirstOffset) + count * 28);
                }
                else
                {
                    int capacity;
                    if (targetFirst == null)
                    {
                        capacity = 0;
                    }
                    else
                    {
                        capacity = (int)(ReadPointer(destinationList, EndOffset) - targetFirst) / 28;
                    }

                    if ((uint)count <= (uint)capacity)
                    {
                        // The first `size` lines are assigned over live strings; the rest are
                        // constructed in raw capacity by UninitializedCopyLines, which returns the
                        // new last.
                        byte* sourceMiddle = ReadPointer(_Right, FirstOffset) + size * 28;
                        CopyLines((std.ScratchBuffer*)ReadPointer(_Right, FirstOffset), (std.ScratchBuffer*)sourceMiddle, (std.ScratchBuffer*)targetFirst);
                        WritePointer(destinationList, LastOffset, UninitializedCopyLines(destinationList, (std.ScratchBuffer*)sourceMiddle, (std.ScratchBuffer*)ReadPointer(_Right, LastOffset), (std.ScratchBuffer*)ReadPointer(destinationList, LastOffset)));
                    }
                    else
                    {
                        // Every live line is destroyed before the block is freed, and
                        // ReserveTriples then provides storage for count lines.
                        if (targetFirst != null)
                        {
                            for (byte* line = targetFirst; line != targetLast; line += 28)
                            {
                                DestroyString((std.ScratchBuffer*)line);
                            }
                            delete(ReadPointer(destinationList, FirstOffset));
                        }
                        if (ReserveTriples(destinationList, (uint)count))
                        {
                            WritePointer(destinationList, LastOffset, UninitializedCopyLines(destinationList, (std.ScratchBuffer*)ReadPointer(_Right, FirstOffset), (std.ScratchBuffer*)ReadPointer(_Right, LastOffset), (std.ScratchBuffer*)ReadPointer(destinationList, FirstOffset)));
                        }
                    }
                }
            }
        }
        return destinationList;
    }

    /// <summary>
    /// Clears the container word first, checks that first does not exceed last, then links the
    /// iterator to the container's first word and sets its position to the first address.
    /// </summary>
    internal static std.LineIterator* BeginIterator(std.TripleVector* container, std.LineIterator* pos)
    {
        byte* first = ReadPointer(container, FirstOffset);
        *(int*)pos = 0;
        if (first > ReadPointer(container, LastOffset))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)pos = *(int*)container;
        WritePointer(pos, 4, first);
        return pos;
    }

    /// <summary>
    /// Same sequence as BeginIterator, but the position is set to the last address, so the end
    /// iterator points just past the final line.
    /// </summary>
    internal static std.LineIterator* EndIterator(std.TripleVector* container, std.LineIterator* destination)
    {
        byte* last = ReadPointer(container, LastOffset);
        *(int*)destination = 0;
        if (ReadPointer(container, FirstOffset) > last)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)destination = *(int*)container;
        WritePointer(destination, 4, last);
        return destination;
    }

    /// <summary>
    /// Number of 28-byte lines between first and last.
    /// </summary>
    internal static uint GetSize(std.TripleVector* container)
    {
        return (uint)((int)(ReadPointer(container, LastOffset) - ReadPointer(container, FirstOffset)) / 28);
    }

    /// <summary>
    /// Calls _invalid_parameter_noinfo for any position at or beyond the size, then returns first +
    /// 28 · _Pos.
    /// </summary>
    internal static std.ScratchBuffer* LineAt(std.TripleVector* container, uint _Pos)
    {
        byte* first = ReadPointer(container, FirstOffset);
        if (_Pos >= (uint)((int)(ReadPointer(container, LastOffset) - first) / 28))
        {
            _invalid_parameter_noinfo();
        }
        return (std.ScratchBuffer*)(ReadPointer(container, FirstOffset) + _Pos * 28u);
    }
}
