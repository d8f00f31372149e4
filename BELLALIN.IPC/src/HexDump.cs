using System;
using System.Text;
using System.Linq;

namespace BELLALIN.IPC
{
	internal class HexDump
	{
		/// <summary>
		/// HexDump overload taking a byte array as its input and returning a string.
		/// </summary>
		public static string Dump(byte[] bytes)
		{
			if (bytes == null) return "<null>";
			int bytesLength = bytes.Length;
			var HexChars = "0123456789ABCDEF";
			var firstHexColumn =
				8                   // 8 characters for the address
				+ 3;                // 3 spaces

			var firstCharColumn = firstHexColumn
				+ 16 * 3            // - 16 bytes * 3 characters for the hex
				+ 1;                // - 1 extra space after the ninth byte

			var lineLength = firstCharColumn
				+ 16                // - 16 characters for the ASCII
				+ Environment.NewLine.Length; // - Carriage return and line feed (should normally be 2)

			// One reusable line buffer, overwritten for each row. Every row is full width, so a
			// short final row is padded with spaces rather than cut off.
			var line = (new String(' ', lineLength - Environment.NewLine.Length) + Environment.NewLine).ToArray();
			// Rounds up, so 17 bytes give 2 lines and 0 bytes give an empty string.
			var expectedLines = (bytesLength + 15) / 16;
			var result = new StringBuilder(expectedLines * lineLength);

			for (var i = 0; i < bytesLength; i += 16)
			{
				// Eight hex digits of the row's starting offset, for example i = 32 gives
				// "00000020".
				line[0] = HexChars[(i >> 28) & 0xF];
				line[1] = HexChars[(i >> 24) & 0xF];
				line[2] = HexChars[(i >> 20) & 0xF];
				line[3] = HexChars[(i >> 16) & 0xF];
				line[4] = HexChars[(i >> 12) & 0xF];
				line[5] = HexChars[(i >> 8) & 0xF];
				line[6] = HexChars[(i >> 4) & 0xF];
				line[7] = HexChars[(i >> 0) & 0xF];

				var hexColumn = firstHexColumn;
				var charColumn = firstCharColumn;

				for (var j = 0; j < 16; j++)
				{
					if (i + j >= bytesLength)
					{
						line[hexColumn] = ' ';
						line[hexColumn + 1] = ' ';
						line[charColumn] = ' ';
					}
					else
					{
						var b = bytes[i + j];
						line[hexColumn] = HexChars[(b >> 4) & 0xF];
						line[hexColumn + 1] = HexChars[b & 0xF];
						// Control bytes below 32 are shown as a middle dot so the column stays
						// aligned. Bytes from 128 upward are cast straight to char.
						line[charColumn] = (b < 32 ? '·' : (char)b);
					}
					// The extra column after the ninth byte (j == 8) matches the one space added
					// to firstCharColumn.
					hexColumn += j == 8 ? 4 : 3;
					charColumn++;
				}
				result.Append(line);
			}
			return result.ToString();
		}

		private static char HexChar(int value)
		{
			value &= 0xF;
			return (value < 0 || value > 9) ? (char) (0x41 + (value - 0xA)) : (char) (0x30 + value);
		}

	}
}
