using UnityEngine;
using System;

public static class TextLineBreak{


	public static string CheckLineBreak(string labelText,int maxSize){
		
		string breakedLabelText = String.Empty;
		
		if (labelText != null && labelText.Length > maxSize) {
			
			string[] stringsToBreak = labelText.Split(new char []{' ','\n'});			
			
			string aux = String.Empty;

			for (int i = 0; i < stringsToBreak.Length; i++)
			{
				if(aux.Length + stringsToBreak[i].Length < maxSize)
				{
					aux += stringsToBreak[i] + " ";
				}
				else
				{
					breakedLabelText += aux + "\n";
					aux = stringsToBreak[i] + " "; 
				}
			}

			breakedLabelText += aux;
		
		} else {
			breakedLabelText = labelText;
		}
		
		return breakedLabelText;
		
	}
}
