/*
 * Wraps a text reader and keeps every character read in a string builder, so Position can be set
 * back to an earlier point and reading replays from the cache before pulling more from the source.
 * Read and Peek serve from the cache first, then take one character at a time from the wrapped
 * reader and append it. ReleaseCacheBefore drops or fences off consumed text, after which Position
 * may not go below the release point. Position can only move within text already cached.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;

namespace Authentic.Utile.IO
{
	public sealed class CachedTextReader : TextReader
	{
		#region Champs

		private Int32 StreamSize;
		private StringBuilder _stringBuilder;

		#region FastBuffer

		private const Int32 FastBufferHalfLength = 10;
		private char[] _fastBufferArriere;
		private Int32 _fastBufferArrierePosition;
		private Int32 _fastBufferArriereLength;
		private char[] _fastBufferAvant;
		private Int32 _fastBufferAvantLength;
		private Int32 _fastBufferAvantPosition;
		private Int64 _fastBufferStartPosition;
		private Int64 _fastBufferLength;


		#endregion



		private Boolean _endOfCachedStream = false;


		/// <summary>
		/// Absolute position of builder index 0; Read keeps _absolutePosition equal to this plus
		/// _memoryPosition, the builder index of the next character.
		/// </summary>
		private Int64 _memoryStartPosition = 0;
		/// <summary>
		/// Lowest value the Position setter accepts.
		/// </summary>
		private Int64 _cacheReleaseAbsolutePosition = 0;
		private Int64 _memoryPosition = 0;

		private Int64 _absolutePosition = 0;

		/// <summary>
		/// Counts only characters taken from the wrapped reader, not those replayed from the cache.
		/// </summary>
		public UInt64 ReadCount { get; private set; } = 0;


		#endregion
		#region Propriétés

		/// <summary>
		/// Kept equal to the builder's length by every append and removal.
		/// </summary>
		private Int32 _cachedDataLength = 0;

		#endregion
		#region Constructeurs

		/// <summary>
		/// The whole text is cached at once and the end flag is set, so the absent wrapped reader
		/// is never consulted.
		/// </summary>
		public CachedTextReader(String text)
		{
			this.TextReader = null;
			this._stringBuilder = new StringBuilder(text);
			this._cachedDataLength = this._stringBuilder.Length;
			this._memoryPosition = 0;
			this._memoryStartPosition = this._absolutePosition;
			this._endOfCachedStream = true;
		}
		/// <summary>
		/// Without readOnceToEnd, the builder stays null until the first Peek or Read, which
		/// creates it at the current position.
		/// </summary>
		public CachedTextReader(TextReader reader, Boolean readOnceToEnd = false)
		{
			this.TextReader = reader;

			if (readOnceToEnd == true)
			{
				this._stringBuilder = new StringBuilder(reader.ReadToEnd());
				this._cachedDataLength = this._stringBuilder.Length;
				this._memoryPosition = 0;
				this._memoryStartPosition = this._absolutePosition;
				this._endOfCachedStream = true;
			}
		}
		public CachedTextReader(StreamReader reader, Boolean readOnceToEnd = false)
		{
			this.TextReader = reader;

			if (readOnceToEnd == true)
			{
				this._stringBuilder = new StringBuilder(reader.ReadToEnd());
				this._cachedDataLength = this._stringBuilder.Length;
				this._memoryPosition = 0;
				this._memoryStartPosition = this._absolutePosition;
				this._endOfCachedStream = true;
			}
		}

		#endregion


		#region Méthodes

		private TextReader TextReader { get; set; }

		public void ReleaseCacheBefore(Int64 position)
		{
			// The buffer is trimmed only when the release point is the current position: what lies
			// before it is dropped and what is cached after it is kept, so reading goes on unchanged.
			// Any other later position just raises the floor that Position may not go below.
			if (position == this._absolutePosition)
			{
				this._cacheReleaseAbsolutePosition = position;
				// The builder holds _memoryPosition characters before Position; e.g. with the
				// cache starting at 100 and Position 130, 30 are removed and the cache then starts
				// at 130.
				this._stringBuilder?.Remove(0, (Int32)this._memoryPosition);
				this._cachedDataLength -= (Int32)this._memoryPosition;
				this._memoryPosition = 0;
				this._memoryStartPosition = this._absolutePosition;
			}
			else if (position >= this._cacheReleaseAbsolutePosition)
			{
				this._cacheReleaseAbsolutePosition = position;
			}
		}

		protected override void Dispose(Boolean disposing)
		{
			// The wrapped reader is disposed along with this one.
			this.TextReader?.Dispose();
			this.TextReader = null;
			this._stringBuilder = null;

			base.Dispose(disposing);
		}
		#endregion

		public Int64 Position
		{
			get
			{
				return this._absolutePosition;
			}
			set
			{
				if (value < this._cacheReleaseAbsolutePosition)
					throw new IndexOutOfRangeException("Le cache à été libéré. Position doit-être supérieur à " + this._cacheReleaseAbsolutePosition.ToString());

				// EndPosition itself is allowed, so forward seeks stay within cached text; e.g.
				// start 100 with 50 cached gives at most 150, and Position 120 maps to builder
				// index 20.
				if (value > this.EndPosition)
					throw new IndexOutOfRangeException("Position(" + value.ToString() + ") doit-être inférieur à EndPosition(" + this.EndPosition.ToString() + ")");

				

				this._absolutePosition = value;
				this._memoryPosition = this._absolutePosition - this._memoryStartPosition;
			}
		}
		public Int64 EndPosition
		{
			get
			{
				return this._memoryStartPosition + this._cachedDataLength;
			}
		}

		public override Int32 Peek()
		{
			if (this._stringBuilder == null)
			{
				this._stringBuilder = new StringBuilder();
				this._cachedDataLength = 0;
				this._memoryPosition = 0;
				this._memoryStartPosition = this._absolutePosition;
			}

			if (this._memoryPosition < this._cachedDataLength)
			{
				Char c = this._stringBuilder[(Int32)this._memoryPosition];
				return c;
			}
			else if ((this._endOfCachedStream == false) && (this.TextReader.Peek() != -1))
			{
				// The character is cached but the position is unchanged, so the next Read returns
				// it from the cache.
				Char c = Convert.ToChar(this.TextReader.Read());
				++this.ReadCount;
				this._cachedDataLength += 1;
				this._stringBuilder.Append(c);


				return c;
			}
			else
			{
				// Once the source is exhausted, this flag stops any further reads from it.
				this._endOfCachedStream = true;
				return -1;
			}
		}

		public override Int32 Read()
		{
			if (this._stringBuilder == null)
			{
				this._stringBuilder = new StringBuilder();
				this._cachedDataLength = 0;
				this._memoryPosition = 0;
				this._memoryStartPosition = this._absolutePosition;
			}

			if (this._memoryPosition < this._cachedDataLength)
			{
				Char c = this._stringBuilder[(Int32)this._memoryPosition];
				this._memoryPosition += 1;
				this._absolutePosition = this._memoryStartPosition + this._memoryPosition;
				

				return c;
			}
			else if ((this._endOfCachedStream == false) && (this.TextReader.Peek() != -1))
			{
				Char c = Convert.ToChar(this.TextReader.Read());
				++this.ReadCount;
				this._cachedDataLength += 1;
				this._memoryPosition += 1;
				this._absolutePosition = this._memoryStartPosition + this._memoryPosition;
				this._stringBuilder.Append(c);

				return c;
			}
			else
			{
				this._endOfCachedStream = true;
				return -1;
			}

		}

		public String ReadSlice(Int32 count)
		{
			// The base block read calls Read per character; the string always has count
			// characters, with slots past the end left as '\0'.
			char[] charBuf = new char[count];
			this.Read(charBuf, 0, count);

			StringBuilder sb = new StringBuilder();
			sb.Append(charBuf);

			return sb.ToString();
		}
	}
}
