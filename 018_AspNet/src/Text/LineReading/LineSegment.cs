namespace Text.LineReading {
	using System.Text;

	/// <summary>
	/// One line handed out by LineReader: a slice of the reader's byte array, without its CR/LF.
	/// The bytes are shared, not copied.
	/// </summary>
	internal sealed class LineSegment {
		internal LineSegment(byte[] data, int position, int length) {
			Data = data;
			Offset = position;
			Length = length;
		}

		internal byte[] Data { get; }

		internal int Offset { get; }

		internal int Length { get; }

		/// <summary>The line's bytes read as UTF-8 text.</summary>
		public override string ToString() {
			return Encoding.UTF8.GetString(Data, Offset, Length);
		}
	}
}
