using System;
using System.Collections.Generic;

namespace QuaneniaSoftware.Text.Implementation {

	/// <summary>Translates offsets and ranges between versions of a document through the changes that link them.</summary>
	internal static class TextVersionTranslator {

		/// <summary>Returns the operations leading from <paramref name="from"/> to <paramref name="to"/>; <paramref name="reverse"/> tells that <paramref name="to"/> is older.</summary>
		private static List<ITextChangeRangedOperation> GetOperations(ITextVersion from, ITextVersion to, out bool reverse) {
			if ((from == null) || (to == null) || (from.Document != to.Document))
				throw new ArgumentException("The versions belong to different documents.");
			reverse = (to.Number < from.Number);
			ITextVersion version = (reverse ? to : from);
			ITextVersion last = (reverse ? from : to);
			List<ITextChangeRangedOperation> operations = new List<ITextChangeRangedOperation>();
			while (version != last) {
				foreach (ITextChangeOperation operation in version.Change.Operations)
					operations.Add((ITextChangeRangedOperation)operation);
				version = version.Next;
			}
			if (reverse)
				operations.Reverse();
			return operations;
		}

		/// <summary>Maps an offset through one operation; <paramref name="stickRight"/> moves it past text inserted at it.</summary>
		private static int TranslateOffset(int offset, int start, int deletionEnd, int insertedLength, bool stickRight) {
			if (offset < start)
				return offset;
			if (offset > deletionEnd)
				return offset + insertedLength - (deletionEnd - start);
			if (start == deletionEnd)
				return (stickRight ? offset + insertedLength : offset);
			if (offset == start)
				return start;
			if (offset == deletionEnd)
				return start + insertedLength;
			return (stickRight ? start + insertedLength : start);
		}

		/// <summary>Returns an offset of <paramref name="from"/> translated to <paramref name="to"/>.</summary>
		internal static int TranslateOffset(ITextSnapshot from, ITextSnapshot to, int offset, bool stickRight) {
			bool reverse;
			foreach (ITextChangeRangedOperation operation in GetOperations(from.Version, to.Version, out reverse)) {
				if (reverse)
					offset = TranslateOffset(offset, operation.StartOffset, operation.StartOffset + operation.InsertedText.Length, operation.DeletedText.Length, stickRight);
				else
					offset = TranslateOffset(offset, operation.StartOffset, operation.DeletionEndOffset, operation.InsertedText.Length, stickRight);
			}
			return offset;
		}

		/// <summary>Returns a range of <paramref name="from"/> translated to <paramref name="to"/>, or <see cref="TextRange.Deleted"/> when lost.</summary>
		internal static TextRange TranslateRange(ITextSnapshot from, ITextSnapshot to, TextRange textRange, TextRangeTrackingModes trackingModes) {
			return TranslateRange(from.Version, to.Version, textRange, trackingModes);
		}

		/// <summary>Returns a range of version <paramref name="from"/> translated to version <paramref name="to"/>, or <see cref="TextRange.Deleted"/> when lost.</summary>
		internal static TextRange TranslateRange(ITextVersion from, ITextVersion to, TextRange textRange, TextRangeTrackingModes trackingModes) {
			bool reverse;
			bool swapped = (textRange.StartOffset > textRange.EndOffset);
			int start = textRange.FirstOffset;
			int end = textRange.LastOffset;
			foreach (ITextChangeRangedOperation operation in GetOperations(from, to, out reverse)) {
				int opStart = operation.StartOffset;
				int opEnd = (reverse ? opStart + operation.InsertedText.Length : operation.DeletionEndOffset);
				int insertedLength = (reverse ? operation.DeletedText.Length : operation.InsertedText.Length);

				if (((trackingModes & TextRangeTrackingModes.DeleteWhenEdgeChanged) != 0) && (opStart != opEnd)
					&& (((opStart < start) && (opEnd > start) && (opEnd < end)) || ((opStart > start) && (opStart < end) && (opEnd > end))))
					return TextRange.Deleted;

				bool wasZeroLength = (start == end);
				start = TranslateOffset(start, opStart, opEnd, insertedLength, (trackingModes & TextRangeTrackingModes.ExpandLeftEdge) == 0);
				end = Math.Max(start, TranslateOffset(end, opStart, opEnd, insertedLength, (trackingModes & TextRangeTrackingModes.ExpandRightEdge) != 0));
				if (((trackingModes & TextRangeTrackingModes.DeleteWhenZeroLength) != 0) && !wasZeroLength && (start == end))
					return TextRange.Deleted;
			}
			return (swapped ? new TextRange(end, start) : new TextRange(start, end));
		}
	}
}
