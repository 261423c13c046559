using System;
using System.Collections;
using System.IO;

namespace Cyrarel.Unite.Wizards 
{
	/// <summary>
	/// Replaces tags in a file with their values.
	/// </summary>
	public class FileTagReplacer
	{
		public static void ReplaceTags(string filePath, ref ArrayList substitutionList)
		{
			//  remove any attribute before you try to change the file
			FileAttributes attr = File.GetAttributes(filePath);
			if ((attr & FileAttributes.Hidden) != 0)
			{
				//  There are no attribute constants for "not hidden" so
				//  you must AND it with the inverse of the constant
				attr &= ~FileAttributes.Hidden;
				File.SetAttributes(filePath, attr);
			}
 
			// read a string out of the original file
			string contents;
			using (StreamReader fsrc = new StreamReader(filePath)) 
			{
				contents = fsrc.ReadToEnd();
				fsrc.Close();
			}
 
			// replace keys in the string
			foreach (TParamValue item in substitutionList) 
			{
				contents = contents.Replace(item.param, item.value);
			}

			// write new contents to the file
			using (StreamWriter fsrc = new StreamWriter(filePath, false)) 
			{
				fsrc.Write(contents);
				fsrc.Close();
			}
		}
	}
}
