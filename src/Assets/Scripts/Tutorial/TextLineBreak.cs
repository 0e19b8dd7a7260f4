/*
 * Wraps text at spaces so that lines stay under maxSize characters. Null text, or text no longer
 * than maxSize, is returned unchanged.
 */
using UnityEngine;
using System;

public static class TextLineBreak{


	public static string CheckLineBreak(string labelText,int maxSize){
		
		string breakedLabelText = String.Empty;
		
		if (labelText != null && labelText.Length > maxSize) {
			
			string[] stringsToBreak = labelText.Split(new char []{' ','\n'});			
			
			string line = String.Empty;

			for (int i = 0; i < stringsToBreak.Length; i++)
			{
				// The check is strict. With maxSize 10, "hello " (6) plus "world" (5) is 11, so
				// "world" starts a new line. Existing newlines are treated as spaces.
				if(line.Length + stringsToBreak[i].Length < maxSize)
				{
					line += stringsToBreak[i] + " ";
				}
				else
				{
					breakedLabelText += line + "\n";
					line = stringsToBreak[i] + " "; 
				}
			}

			breakedLabelText += line;
		
		} else {
			breakedLabelText = labelText;
		}
		
		return breakedLabelText;
		
	}
}
