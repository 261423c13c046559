/*
 * Serializable file name and line pair for a frame on the current call stack, empty when no debug
 * symbols supply them.
 */
using System; 
using System.Diagnostics; 

namespace Cyrarel.Unite
{
	[Serializable]
	public class SrcLocation
	{
		private string fileName;
		private int lineNumber;

		public string FileName
		{
			get { return fileName; }
		}

		public int LineNumber
		{
			get { return lineNumber; }
		}

		public bool NotEmpty
		{
			// A location counts only when both a file name and a nonzero line are known.
			get { return ((fileName != null) && (fileName.Length != 0)) && (lineNumber != 0); }
		}

		public static SrcLocation GetSourceLocation(int skipFrames) 
		{ 
			SrcLocation sl = new SrcLocation(); 
			StackFrame sframe = new StackFrame(skipFrames + 1, true); 
			sl.fileName = sframe.GetFileName(); 
			sl.lineNumber = sframe.GetFileLineNumber(); 
			return sl; 
		} 
	}
}
