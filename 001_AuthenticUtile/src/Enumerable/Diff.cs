using System;
using System.Collections.Generic;
using System.Linq;
using Authentic.Utile.Collections;


namespace Authentic.Utile.Enumerable
{
	/// <summary>
	/// Implements Myers Diff algorithm.
	/// Based on DiffPlex, itself ported from the nodeJs diff utility library.
	/// </summary>
	/// <typeparam name="D">Sequence element type</typeparam>
	public class Diff<D>
	{
		/// <summary>
		/// After the search, each side goes through Optimize, so runs of changes move as late as
		/// possible among equal elements. The result alternates unchanged and changed runs covering
		/// both sequences from start to end.
		/// </summary>
		public static DiffSequence[] Myers(IReadOnlyList<D> TextA, IReadOnlyList<D> TextB, Func<D, D, Boolean> equivalence)
		{
			DiffData DataA = new DiffData(TextA);
			DiffData DataB = new DiffData(TextB);

			int MAX = (DataA.Length + DataB.Length + 1); //Maximum possible edit length
			// Diagonals k run from -MAX to MAX, shifted by an offset so they index from 0. With A
			// of length 3 and B of length 2, MAX is 6 and each vector holds 14 entries. Both
			// vectors are shared by every recursive step.
			int[] DownVector = new Int32[2 * MAX + 2];
			int[] UpVector = new Int32[2 * MAX + 2];

			LCS(DataA, 0, DataA.Length, DataB, 0, DataB.Length, DownVector, UpVector, equivalence);
			Optimize(DataA, equivalence);
			Optimize(DataB, equivalence);
			return CreateDiffs(DataA, DataB);
		}
		/// <summary>
		/// Here a comparer result of 0 means equal. No Optimize pass follows, so changed runs stay
		/// where the search put them.
		/// </summary>
		public static DiffSequence[] Myers(IReadOnlyList<D> TextA, IReadOnlyList<D> TextB, Func<D, D, Int32> equivalence)
		{
			DiffData DataA = new DiffData(TextA);
			DiffData DataB = new DiffData(TextB);

			int MAX = (DataA.Length + DataB.Length + 1); //Maximum possible edit length
			int[] DownVector = new Int32[2 * MAX + 2];
			int[] UpVector = new Int32[2 * MAX + 2];

			LCS(DataA, 0, DataA.Length, DataB, 0, DataB.Length, DownVector, UpVector, equivalence);
			return CreateDiffs(DataA, DataB);
		}

		/// <summary>
		/// Slides each run of modified elements one step later while its first element equals the
		/// element just after it. For A = a b a with positions 0–1 changed, the run moves to 1–2,
		/// leaving b a as the changed part. startPos is left in place so the same run can slide
		/// again.
		/// </summary>
		private static void Optimize(DiffData data, Func<D, D, Boolean> equivalence)
		{
			int startPos = 0;
			while (startPos < data.Length)
			{
				while ((startPos < data.Length) && (data.Modified[startPos] == false))
					startPos++;
				int endPos = startPos;
				while ((endPos < data.Length) && (data.Modified[endPos] == true))
					endPos++;

				if ((endPos < data.Length) && (equivalence.Invoke(data.Data[startPos], data.Data[endPos]) == true))
				{
					data.Modified[startPos] = false;
					data.Modified[endPos] = true;
				}
				else
				{
					startPos = endPos; // Go on to examine the next diff region
				}
			}
		}

		/// <summary>
		/// Finds the middle snake. It searches forward from the lower corner and backward from the
		/// upper corner, one edit count D at a time, and returns the point where the two paths
		/// meet; LCS splits the range there.
		/// </summary>
		private static SMSRD SMS(DiffData DataA, int LowerA, int UpperA, DiffData DataB, int LowerB, int UpperB, Int32[] DownVector, Int32[] UpVector, Func<D, D, Boolean> equivalence)
		{
			SMSRD ret;
			int MAX = DataA.Length + DataB.Length + 1;

			int DownK = LowerA - LowerB; // the k-line to start the forward search
			int UpK = UpperA - UpperB; // the k-line to start the reverse search

			int Delta = (UpperA - LowerA) - (UpperB - LowerB);
			// With an odd size difference the paths can only meet during a forward pass, and with
			// an even one only during a reverse pass. That is why each pass tests for overlap
			// under the opposite parity.
			bool oddDelta = (Delta & 1) != 0;

			// The vectors in the publication accepts negative indexes. the vectors implemented here are 0-based
			// and are access using a specific offset: UpOffset UpVector and DownOffset for DownVektor
			int DownOffset = MAX - DownK;
			int UpOffset = MAX - UpK;

			// Half the combined length plus one is enough steps for the two searches to meet.
			int MaxD = ((UpperA - LowerA + UpperB - LowerB) / 2) + 1;

			// init vectors
			DownVector[DownOffset + DownK + 1] = LowerA;
			UpVector[UpOffset + UpK - 1] = UpperA;

			for (int D = 0; D <= MaxD; D++)
			{

				// Extend the forward path.
				for (int k = DownK - D; k <= DownK + D; k += 2)
				{
					// find the only or better starting point
					int x, y;
					if (k == DownK - D)
					{
						x = DownVector[DownOffset + k + 1]; // down
					}
					else
					{
						x = DownVector[DownOffset + k - 1] + 1; // a step to the right
						if ((k < DownK + D) && (DownVector[DownOffset + k + 1] >= x))
							x = DownVector[DownOffset + k + 1]; // down
					}
					y = x - k;

					// find the end of the furthest reaching forward D-path in diagonal k.
					while ((x < UpperA) && (y < UpperB) && (equivalence.Invoke(DataA.Data[x], DataB.Data[y]) == true))
					{
						x++; y++;
					}
					DownVector[DownOffset + k] = x;

					// overlap ?
					if (oddDelta && (UpK - D < k) && (k < UpK + D))
					{
						if (UpVector[UpOffset + k] <= DownVector[DownOffset + k])
						{
							ret.x = DownVector[DownOffset + k];
							ret.y = DownVector[DownOffset + k] - k;
							return (ret);
						} // if
					} // if

				} // for k

				// Extend the reverse path.
				for (int k = UpK - D; k <= UpK + D; k += 2)
				{
					// find the only or better starting point
					int x, y;
					if (k == UpK + D)
					{
						x = UpVector[UpOffset + k - 1]; // up
					}
					else
					{
						x = UpVector[UpOffset + k + 1] - 1; // left
						if ((k > UpK - D) && (UpVector[UpOffset + k - 1] < x))
							x = UpVector[UpOffset + k - 1]; // up
					} // if
					y = x - k;

					while ((x > LowerA) && (y > LowerB) && (equivalence.Invoke(DataA.Data[x - 1], DataB.Data[y - 1]) == true))
					{
						x--; y--; // diagonal
					}
					UpVector[UpOffset + k] = x;

					// overlap ?
					if (!oddDelta && (DownK - D <= k) && (k <= DownK + D))
					{
						if (UpVector[UpOffset + k] <= DownVector[DownOffset + k])
						{
							ret.x = DownVector[DownOffset + k];
							ret.y = DownVector[DownOffset + k] - k;
							return (ret);
						} // if
					} // if

				} // for k

			} // for D

			//  should never come here!
			throw (new ApplicationException("the algorithm should never come here."));
		}
		private static SMSRD SMS(DiffData DataA, int LowerA, int UpperA, DiffData DataB, int LowerB, int UpperB, Int32[] DownVector, Int32[] UpVector, Func<D, D, Int32> distance)
		{
			SMSRD ret;
			int MAX = DataA.Length + DataB.Length + 1;

			int DownK = LowerA - LowerB; // the k-line to start the forward search
			int UpK = UpperA - UpperB; // the k-line to start the reverse search

			int Delta = (UpperA - LowerA) - (UpperB - LowerB);
			bool oddDelta = (Delta & 1) != 0;

			// The vectors in the publication accepts negative indexes. the vectors implemented here are 0-based
			// and are access using a specific offset: UpOffset UpVector and DownOffset for DownVektor
			int DownOffset = MAX - DownK;
			int UpOffset = MAX - UpK;

			int MaxD = ((UpperA - LowerA + UpperB - LowerB) / 2) + 1;

			// init vectors
			DownVector[DownOffset + DownK + 1] = LowerA;
			UpVector[UpOffset + UpK - 1] = UpperA;

			for (int D = 0; D <= MaxD; D++)
			{

				// Extend the forward path.
				for (int k = DownK - D; k <= DownK + D; k += 2)
				{
					// find the only or better starting point
					int x, y;
					if (k == DownK - D)
					{
						x = DownVector[DownOffset + k + 1]; // down
					}
					else
					{
						x = DownVector[DownOffset + k - 1] + 1; // a step to the right
						if ((k < DownK + D) && (DownVector[DownOffset + k + 1] >= x))
							x = DownVector[DownOffset + k + 1]; // down
					}
					y = x - k;

					// find the end of the furthest reaching forward D-path in diagonal k.
					while ((x < UpperA) && (y < UpperB) && (distance.Invoke(DataA.Data[x], DataB.Data[y]) == 0))
					{
						x++; y++;
					}
					DownVector[DownOffset + k] = x;

					// overlap ?
					if (oddDelta && (UpK - D < k) && (k < UpK + D))
					{
						if (UpVector[UpOffset + k] <= DownVector[DownOffset + k])
						{
							ret.x = DownVector[DownOffset + k];
							ret.y = DownVector[DownOffset + k] - k;
							return (ret);
						} // if
					} // if

				} // for k

				// Extend the reverse path.
				for (int k = UpK - D; k <= UpK + D; k += 2)
				{
					// find the only or better starting point
					int x, y;
					if (k == UpK + D)
					{
						x = UpVector[UpOffset + k - 1]; // up
					}
					else
					{
						x = UpVector[UpOffset + k + 1] - 1; // left
						if ((k > UpK - D) && (UpVector[UpOffset + k - 1] < x))
							x = UpVector[UpOffset + k - 1]; // up
					} // if
					y = x - k;

					while ((x > LowerA) && (y > LowerB) && (distance.Invoke(DataA.Data[x - 1], DataB.Data[y - 1]) == 0))
					{
						x--; y--; // diagonal
					}
					UpVector[UpOffset + k] = x;

					// overlap ?
					if (!oddDelta && (DownK - D <= k) && (k <= DownK + D))
					{
						if (UpVector[UpOffset + k] <= DownVector[DownOffset + k])
						{
							ret.x = DownVector[DownOffset + k];
							ret.y = DownVector[DownOffset + k] - k;
							return (ret);
						} // if
					} // if

				} // for k

			} // for D

			//  should never come here!
			throw (new ApplicationException("the algorithm should never come here."));
		}
		/// <summary>
		/// Trims the common prefix and suffix. It then either marks the rest of one side as changed
		/// when the other side is empty, or splits at the middle snake and recurses on both halves.
		/// </summary>
		private static void LCS(DiffData DataA, int LowerA, int UpperA, DiffData DataB, int LowerB, int UpperB, Int32[] DownVector, Int32[] UpVector, Func<D, D, Boolean> equivalence)
		{
			// Fast walk through equal lines at the start
			while (LowerA < UpperA && LowerB < UpperB && equivalence.Invoke(DataA.Data[LowerA], DataB.Data[LowerB]) == true)
			{
				LowerA++; LowerB++;
			}

			// Fast walk through equal lines at the end
			while (LowerA < UpperA && LowerB < UpperB && equivalence.Invoke(DataA.Data[UpperA - 1], DataB.Data[UpperB - 1]) == true)
			{
				--UpperA; --UpperB;
			}

			// With A exhausted, everything left in B is an insertion; with B exhausted, everything
			// left in A is a deletion.
			if (LowerA == UpperA)
			{
				// mark as inserted lines.
				while (LowerB < UpperB)
					DataB.Modified[LowerB++] = true;

			}
			else if (LowerB == UpperB)
			{
				// mark as deleted lines.
				while (LowerA < UpperA)
					DataA.Modified[LowerA++] = true;

			}
			else
			{
				// Find the middle snake and length of an optimal path for A and B
				SMSRD smsrd = SMS(DataA, LowerA, UpperA, DataB, LowerB, UpperB, DownVector, UpVector, equivalence);

				// The path is from LowerX to (x,y) and (x,y) to UpperX
				LCS(DataA, LowerA, smsrd.x, DataB, LowerB, smsrd.y, DownVector, UpVector, equivalence);
				LCS(DataA, smsrd.x, UpperA, DataB, smsrd.y, UpperB, DownVector, UpVector, equivalence);
			}
		}
		/// <summary>
		/// Same as the Boolean overload, with a distance of 0 taken as equality.
		/// </summary>
		private static void LCS(DiffData DataA, int LowerA, int UpperA, DiffData DataB, int LowerB, int UpperB, Int32[] DownVector, Int32[] UpVector, Func<D, D, Int32> distance)
		{
			// Fast walk through equal lines at the start
			while (LowerA < UpperA && LowerB < UpperB && distance.Invoke(DataA.Data[LowerA], DataB.Data[LowerB]) == 0)
			{
				LowerA++; LowerB++;
			}

			// Fast walk through equal lines at the end
			while (LowerA < UpperA && LowerB < UpperB && distance.Invoke(DataA.Data[UpperA - 1], DataB.Data[UpperB - 1]) == 0)
			{
				--UpperA; --UpperB;
			}

			if (LowerA == UpperA)
			{
				// mark as inserted lines.
				while (LowerB < UpperB)
					DataB.Modified[LowerB++] = true;

			}
			else if (LowerB == UpperB)
			{
				// mark as deleted lines.
				while (LowerA < UpperA)
					DataA.Modified[LowerA++] = true;

			}
			else
			{
				// Find the middle snake and length of an optimal path for A and B
				SMSRD smsrd = SMS(DataA, LowerA, UpperA, DataB, LowerB, UpperB, DownVector, UpVector, distance);

				// The path is from LowerX to (x,y) and (x,y) to UpperX
				LCS(DataA, LowerA, smsrd.x, DataB, LowerB, smsrd.y, DownVector, UpVector, distance);
				LCS(DataA, smsrd.x, UpperA, DataB, smsrd.y, UpperB, DownVector, UpVector, distance);
			}
		}

		/// <summary>
		/// Walks both flag arrays together. A pair of unmodified elements extends an unchanged run;
		/// otherwise the modified elements on each side are gathered into one block.
		/// </summary>
		private static DiffSequence[] CreateDiffs(DiffData DataA, DiffData DataB)
		{
			List<DiffSequence> diffs = new List<DiffSequence>();
			DiffSequence tDiff;
			DiffSequence[] ret;
			Int32 StartA;
			Int32 StartB;
			Int32 LineA = 0;
			Int32 LineB = 0;
			while (LineA < DataA.Length || LineB < DataB.Length)
			{
				if ((LineA < DataA.Length) && (!DataA.Modified[LineA])
					&& (LineB < DataB.Length) && (!DataB.Modified[LineB]))
				{
					// equal lines
					StartA = LineA;
					StartB = LineB;

					LineA++;
					LineB++;

					while ((LineA < DataA.Length) && (!DataA.Modified[LineA])
							&& (LineB < DataB.Length) && (!DataB.Modified[LineB]))
					{
						LineA++;
						LineB++;
					}

					tDiff = new DiffSequence()
					{
						StartA = StartA,
						StartB = StartB,
						Modified = false,
						LengthA = (LineA - StartA),
						LengthB = (LineB - StartB)
					};
					diffs.Add(tDiff);
				}
				else
				{
					// maybe deleted and/or inserted lines
					StartA = LineA;
					StartB = LineB;

					// Once one side is exhausted, everything left on the other side joins the
					// changed block even if it is unmarked.
					while (LineA < DataA.Length && (LineB >= DataB.Length || DataA.Modified[LineA]))
						LineA++;

					while (LineB < DataB.Length && (LineA >= DataA.Length || DataB.Modified[LineB]))
						LineB++;

					if ((StartA < LineA) || (StartB < LineB))
					{
						// store a new difference-item
						tDiff = new DiffSequence()
						{
							StartA = StartA,
							StartB = StartB,
							Modified = true,
							LengthA = (LineA - StartA),
							LengthB = (LineB - StartB),
							NbDeletedA = (LineA - StartA),
							NbInsertedB = (LineB - StartB)
						};
						diffs.Add(tDiff);
					} // if
				} // if
			} // while

			ret = new DiffSequence[diffs.Count];
		   diffs.CopyTo(ret);

			return (ret);
		}


		/// <summary>
		/// For an unchanged run LengthA equals LengthB, and NbDeletedA and NbInsertedB stay 0. For
		/// a changed run those counts equal LengthA and LengthB.
		/// </summary>
		public struct DiffSequence
		{
			public Int32 StartA;
			public Int32 StartB;
			public Int32 LengthA;
			public Int32 LengthB;
			public Boolean Modified;
			public Int32 NbDeletedA;
			public Int32 NbInsertedB;
		}

		private struct SMSRD
		{
			internal int x;
			internal int y;
		} // struct SMSRD

		internal class DiffData
		{
			internal Int32 Length;
			internal IReadOnlyList<D> Data;
			internal Boolean[] Modified;

			internal DiffData(IReadOnlyList<D> initData)
			{
				Data = initData;
				Length = initData.Count;
				// Flags are indexed like Data and all start false, meaning unchanged.
				Modified = new Boolean[Length + 2];
			}
		}

		public Diff() { }
	}
}
